/*
 * Builds the text of an NFC-e consumer receipt (DANFE) from header, product and payment data and
 * sends it to a Bematech printer in pieces. ImprimirNota65 stores the lists in fields and calls
 * ImprimirNFCeBematech. That method walks each header and appends lines to the shared
 * saidaBematech buffer through the ImprimirTexto*B methods. At fixed points it moves the buffer
 * into parte1 to parte7 and clears it. The printer then gets parte1 to parte6 as one text, the QR
 * code from valorQRCode, and parte7 last, laid out for a 66-column width by CentralizaTextoB and
 * TextoEsquerdaDireitaB.
 */
using WelreVo.ModelDANFE;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TesteDll
{
    public class ImpressaoNFCeBematech
    {
        /// <summary>
        /// Input lists set by ImprimirNota65. ImprimirNFCeBematech iterates cabecalhos and
        /// produtos, so both must be assigned before it runs, or the foreach over a null list
        /// throws.
        /// </summary>
        List<ImpresaoNFeCab> cabecalhos;
        List<DuplicatasNFeCAB> duplicatas;
        List<ProdutosNFeCAB> produtos;
        byte[] logoMarca;

        /// <summary>
        /// The text build must run first, because it fills parte1 to parte7 and valorQRCode. With
        /// several headers each pass overwrites the parts, so only the last header's receipt
        /// reaches the printer. The bool returned by the build is not checked.
        /// </summary>
        public void ImprimirNota65(List<WelreVo.ModelDANFE.ImpresaoNFeCab> cabecalhos, List<WelreVo.ModelDANFE.DuplicatasNFeCAB> duplicatas, List<WelreVo.ModelDANFE.ProdutosNFeCAB> produtos, byte[] logoMarca,
                         string porta, int modelo)
        {
            this.cabecalhos = cabecalhos;
            this.duplicatas = duplicatas;
            this.produtos = produtos;
            this.logoMarca = logoMarca;

            ImprimirNFCeBematech(null);

            /*Impressão não fiscal*/
            WelreVo.Entidades.ImpressoraBemtech ImpNaoFiscal = new WelreVo.Entidades.ImpressoraBemtech();

            // Sections parte1 to parte6 are joined in order and printed before the QR code.
            ImpNaoFiscal.ImprimirTextoMenor(parte1 + parte2 + parte3 + parte4 + parte5 + parte6, modelo, porta, true);


            #region QRCode            
            try
            {
                // The return code of each MP2032 call lands in Ret and is never inspected. Only an
                // exception reaches the message box below, and printing continues with parte7
                // either way. The model number here is fixed and independent of the modelo
                // argument.
                int Ret = 0;                
                Ret = MP2032.ConfiguraModeloImpressora(7);
                Ret = MP2032.IniciaPorta(porta);
                // valorQRCode is empty when the last header had no qrCode.
                Ret = MP2032.ImprimeCodigoQRCODE(1, 5, 0, 10, 1, valorQRCode);
                Ret = MP2032.FechaPorta();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Dificuldade ao imprimir QRCode: " + ex.Message);
            }
            #endregion


            /*Impressão não fiscal*/
            ImpNaoFiscal.ImprimirTextoMenor(parte7, modelo, porta, false);

        }
        /// <summary>
        /// Acrescenta um texto à saída que será impressa na bematech
        /// </summary>
        /// <param name="texto">texto a ser acrescentado</param>
        /// <param name="e">não utilizado</param>
        /// <returns>Sempre retorna true</returns>
        public bool ImprimirTexto1B(string texto, string e)
        {
            // The buffer grows by string concatenation, one newline-terminated line per call. A
            // null texto adds just the newline.
            saidaBematech += texto + "\n";
            return true;
        }

        /// <summary>
        /// Same body as ImprimirTexto1B. The 1B to 5B variants differ only in name, so the choice
        /// of variant in the build does not change the output.
        /// </summary>
        public bool ImprimirTexto2B(string texto, string e)
        {
            saidaBematech += texto + "\n";
            return true;
        }

        public bool ImprimirTexto3B(string texto, string e)
        {
            saidaBematech += texto + "\n";
            return true;
        }

        public bool ImprimirTexto4B(string texto, string e)
        {
            saidaBematech += texto + "\n";
            return true;
        }

        public bool ImprimirTexto5B(string texto, string e)
        {
            saidaBematech += texto + "\n";
            return true;
        }

        /// <summary>
        /// Centraliza um texto que será impresso na bematech
        /// </summary>
        /// <param name="texto">texto de entrada</param>
        /// <returns>Texto saída formatado</returns>
        public string CentralizaTextoB(string texto, int tamLinha = 0)
        {
            // Null or empty input is treated as an empty string, which on 66 columns comes back as
            // 33 spaces.
            string textoSaida = "";

            if (!string.IsNullOrEmpty(texto))
            {
                textoSaida = texto;
            }

            int tam = textoSaida.Length;

            if (tamLinha == 0)
            {
                tamLinha = tamanhoLinhaB;
            }

            // Only left padding is added: padL is the text length plus half the free space,
            // rounded down by integer division. Example on 66 columns: "CHAVE DE ACESSO" (15)
            // gives 15 + 51/2 = 40, so 25 spaces precede it. For a text longer than the line the
            // half is negative, padL drops below the length, and PadLeft returns the text
            // unchanged.
            int padL = tam + Convert.ToInt32((tamLinha - tam) / 2);

            string textoSaida2 = textoSaida.PadLeft(padL, ' ');

            return textoSaida2;
        }
        /// <summary>
        /// Texto será impresso com alinhamento a esquerda e direita
        /// </summary>
        /// <param name="textoEsq">Texto esquerda</param>
        /// <param name="textoDir">Texto direita</param>
        public string TextoEsquerdaDireitaB(string textoEsq, string textoDir, int tamLn = 0)
        {
            // Neither textoEsq nor textoDir may be null, since reading the length and calling
            // PadLeft on them would throw.
            string saidaTextoE = textoEsq;

            if (tamLn == 0)
            {
                tamLn = tamanhoLinhaB;
            }

            // If textoEsq is longer than the line, padL is held at 0 and the right text follows it
            // directly. Example: "VALOR TOTAL" (11) on 66 pads the right text to 55. A right text
            // over 55 makes the line longer than 66.
            int padL = Math.Max(tamLn - textoEsq.Length, 0);

            saidaTextoE += textoDir.PadLeft(padL, ' ');

            return saidaTextoE;
        }
        /// <summary>
        /// Receipt sections filled by ImprimirNFCeBematech and printed by ImprimirNota65. Each
        /// holds newline-terminated lines, except parte7.
        /// </summary>
        private string parte1 = "", parte2 = "", parte3 = "", parte4 = "", parte5 = "", parte6 = "", parte7 = "";
        /// <summary>
        /// saidaBematech is the working buffer that the ImprimirTexto*B methods append to.
        /// valorQRCode carries the QR text from the build to the printer call.
        /// </summary>
        string saidaBematech = "", saidaFinalBematech = "", valorQRCode = "";
        /// <summary>
        /// Both widths are 66, so calls passing tamanhoLinhaMenorB or tamanhoLinhaB lay out the
        /// same as calls using the default 0.
        /// </summary>
        int tamanhoLinhaB = 66, tamanhoLinhaMenorB = 66;
        /// <summary>
        /// Each step returns false as soon as an append reports failure, keeping the parts filled
        /// so far. The append methods shown always return true, so the method ends with true unless
        /// an exception is thrown. e is passed through untouched.
        /// </summary>
        public bool ImprimirNFCeBematech(string e)
        {
            string Altrac = "";
            // Dash rule as wide as the line (66 characters), reused as a separator.
            for (int i = 0; i < tamanhoLinhaB; i++)
            {
                Altrac += "-";
            }

            // Products are matched to the header by IdNota. A product whose IdNota matches no
            // header is never printed.
            foreach (ImpresaoNFeCab c in cabecalhos)
            {
                List<ProdutosNFeCAB> listProd = new List<ProdutosNFeCAB>();

                foreach (ProdutosNFeCAB p in produtos)
                {
                    if (p.IdNota == c.IdNota)
                    {
                        listProd.Add(p);
                    }
                }


                // The trade name is used first, and the legal name is the fallback when it is null
                // or empty.
                if (!string.IsNullOrEmpty(c.NomeFantasia))
                {
                    if (!ImprimirTexto2B(CentralizaTextoB(c.NomeFantasia), e))
                    {
                        return false;
                    }
                }
                else 
                {
                    if (!ImprimirTexto2B(CentralizaTextoB(c.NomeEmpresa), e))
                    {
                        return false;
                    }
                }

                if (!ImprimirTexto2B(CentralizaTextoB("CNPJ: " + c.CNPJEmpresa + " IE: " + c.Empresa_Inscricao_estadual), e))
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(c.ISSQNInsc_Municip))
                {
                    if (!ImprimirTexto2B(CentralizaTextoB("IM: " + c.ISSQNInsc_Municip), e))
                    {
                        return false;
                    }
                }
                if (!ImprimirTexto2B(CentralizaTextoB(c.EnderecoEmpresaNFCe), e)) { return false; }
                if (!ImprimirTexto2B(Altrac, e)) { return false; }
                // First cut: store name, tax IDs, address and a rule become parte1. Clearing the
                // buffer starts the next part.
                parte1 = saidaBematech;
                saidaBematech = "";

                if (!ImprimirTexto4B(CentralizaTextoB("DANFE NFC-e - Documento Auxiliar", tamanhoLinhaMenorB), e)) { return false; }
                if (!ImprimirTexto4B(CentralizaTextoB("da Nota Fiscal de Consumidor Eletrônica", tamanhoLinhaMenorB), e)) { return false; }
                if (!ImprimirTexto4B(CentralizaTextoB("Não permite aproveitamento de crédito de ICMS", tamanhoLinhaMenorB), e)) { return false; }
                parte2 = saidaBematech;
                saidaBematech = "";

                // When tipoDANFE is 5 the item list is left out, but the totals below still print.
                if (c.tipoDANFE != 5)
                {
                    if (!ImprimirTexto2B(Altrac, e)) { return false; }
                    string cabecalho = "Código    Descrição     Qtde    Und.    Vl.Unit    Total";
                    if (!ImprimirTexto2B(cabecalho, e)) { return false; }
                    if (!ImprimirTexto2B(Altrac, e)) { return false; }

                    foreach (ProdutosNFeCAB it in listProd)
                    {
                        decimal quant = Convert.ToDecimal(it.Quantidade);
                        string item = Convert.ToInt32(it.item).ToString("000");
                        string prod = it.Cod_Prod + " " + it.Desc_Prod;
                        string quantprod = it.Quantidade + "  " + it.Unidade + " X " + it.ValUnit;
                        if (!ImprimirTexto2B(prod, e)) { return false; }
                        // Each item takes two lines: code and description, then "quantity  unit X
                        // unit price" with the item total right-aligned. The "c2" format prints
                        // currency in the current culture.
                        if (!ImprimirTexto2B(TextoEsquerdaDireitaB(quantprod, it.ValTotal.ToString("c2")), e)) { return false; }
                    }
                }

                // The total quantity is taken from the quant property of the note's products.
                decimal qTProd = listProd.Sum(it => it.quant);

                if (!ImprimirTexto2B(TextoEsquerdaDireitaB("QTD. TOTAL ITENS", qTProd.ToString()), e)) { return false; }
                if (!ImprimirTexto2B(TextoEsquerdaDireitaB("TOTAL DOS PRODUTOS", c.totProd.ToString("c2")), e)) { return false; }

                // decimal.Parse uses the current culture. A value it cannot parse throws into the
                // empty catch, which drops that line and any later line in this block, so an
                // unreadable discount also hides the surcharge. Only amounts above zero print.
                try
                {
                    if (!string.IsNullOrEmpty(c.Valor_desconto1))
                    {
                        if (decimal.Parse(c.Valor_desconto1) > 0)
                        {
                            if (!ImprimirTexto2B(TextoEsquerdaDireitaB("DESCONTO", decimal.Parse(c.Valor_desconto1).ToString("c2")), e)) { return false; }
                        }
                    }
                    if (!string.IsNullOrEmpty(c.Outras_despesas))
                    {
                        if (decimal.Parse(c.Outras_despesas) > 0)
                        {
                            if (!ImprimirTexto2B(TextoEsquerdaDireitaB("ACRÉSCIMO", decimal.Parse(c.Outras_despesas).ToString("c2")), e)) { return false; }
                        }
                    }
                }
                catch
                {
                }

                if (!ImprimirTexto2B(TextoEsquerdaDireitaB("VALOR TOTAL", c.totNota.ToString("c2")), e)) { return false; }

                if (c.listaPag.Any())
                {
                    if (!ImprimirTexto2B(TextoEsquerdaDireitaB("FORMA PAGAMENTO", "VALOR PAGO"), e)) { return false; }

                    foreach (ImpressaoPagCab p in c.listaPag)
                    {
                        if (!ImprimirTexto2B(TextoEsquerdaDireitaB(p.descricao, p.valorPago.ToString("c2")), e)) { return false; }
                    }
                }

                // When the note's tax total is zero or negative, totICMS is printed under the same
                // label instead.
                if (c.totTributosNota <= 0)
                {
                    if (!ImprimirTexto1B(TextoEsquerdaDireitaB("Valor Total Tributos (Lei 12.741/2012)", c.totICMS.ToString("c2"), tamanhoLinhaB), e)) { return false; }
                }
                else
                {
                    if (!ImprimirTexto1B(TextoEsquerdaDireitaB("Valor Total Tributos (Lei 12.741/2012)", c.totTributosNota.ToString("c2"), tamanhoLinhaB), e)) { return false; }
                }
                // Third cut: item list, totals, payments and the tax line form parte3.
                parte3 = saidaBematech;
                saidaBematech = "";


                if (!string.IsNullOrEmpty(c.inf_complementarNFCe))
                {
                    if (!ImprimirTexto2B(Altrac, e)) { return false; }
                    // Each hyphen in the complementary text becomes a line break, so every
                    // hyphen-separated segment prints on its own line.
                    if (!ImprimirTexto1B((c.inf_complementarNFCe ?? "").Replace("-", "\n"), e)) { return false; }
                }
                if (!ImprimirTexto2B(Altrac, e)) { return false; }

                if (c.homologacao)
                {
                    if (!ImprimirTexto2B("EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL", e)) { return false; }
                }

                if (c.contingencia)
                {
                    if (!ImprimirTexto2B(CentralizaTextoB("EMITIDA EM CONTINGÊNCIA"), e)) { return false; }
                }

                // The number is padded to nine digits and the series to three, so 123 and 1 become
                // "000000123" and "001". A null emission date falls back to the current time.
                int nNF = Convert.ToInt32(Util.ExtraiNumeros(c.numero));
                int serie = Convert.ToInt32(Util.ExtraiNumeros(c.Nr_serie1));
                string dataNF = "Número " + nNF.ToString("000000000") + " Série " + serie.ToString("000") + " Emissão " + (c.Data_emissao ?? DateTime.Now).ToString("dd/MM/yyyy HH:mm:ss");
                if (!ImprimirTexto1B(CentralizaTextoB(dataNF), e)) { return false; }
                if (!ImprimirTexto2B(CentralizaTextoB("Via Consumidor"), e)) { return false; }

                // 1 by default and 2 for homologation. Together with ufNota, this selects the URL
                // returned by Util.GetUrlUF.
                int IdAmbiente = 1;

                if (c.homologacao == true)
                {
                    IdAmbiente = 2;
                }

                if (!ImprimirTexto1B(CentralizaTextoB("Consulta pela Chave de Acesso em", tamanhoLinhaB), e)) { return false; }
                if (!ImprimirTexto1B(CentralizaTextoB(Util.GetUrlUF(c.ufNota, IdAmbiente), tamanhoLinhaB), e)) { return false; }
                if (!ImprimirTexto2B(CentralizaTextoB("CHAVE DE ACESSO"), e)) { return false; }
                if (!ImprimirTexto1B(CentralizaTextoB(c.Chave_acesso, tamanhoLinhaB), e)) { return false; }

                // Everything from the complementary info to the access key forms parte5.
                parte5 = saidaBematech;
                saidaBematech = "";

                if (c.comDestinatario)
                {
                    string textoCli = "";

                    // tipoDocCli values 1, 2 and 3 select the CNPJ, CPF or foreign-ID label. Any
                    // other value leaves only a space before the customer name.
                    if (c.tipoDocCli == 1)
                    {
                        textoCli = "CNPJ: " + c.Cpf_cnpj_cliente;
                    }
                    else if (c.tipoDocCli == 2)
                    {
                        textoCli = "CPF: " + c.Cpf_cnpj_cliente;
                    }
                    else if (c.tipoDocCli == 3)
                    {
                        textoCli = "Id. Estrangeiro " + c.Cpf_cnpj_cliente;
                    }
                    textoCli += " " + c.NomeCliente;

                    if (!ImprimirTexto2B(CentralizaTextoB(textoCli), e)) { return false; }

                    // Neighbourhood and city are appended with commas only when present. Without a
                    // street address, none of them prints.
                    if (!string.IsNullOrEmpty(c.Endereco_cli))
                    {
                        string textoEndereco = c.Endereco_cli;

                        if (!string.IsNullOrEmpty(c.Cli_bairro))
                        {
                            textoEndereco += ", " + c.Cli_bairro;
                        }
                        if (!string.IsNullOrEmpty(c.MunicipioCli))
                        {
                            textoEndereco += ", " + c.MunicipioCli;
                        }

                        if (!ImprimirTexto2B(CentralizaTextoB(textoEndereco), e)) { return false; }
                    }
                }
                else
                {
                    if (!ImprimirTexto2B(CentralizaTextoB("CONSUMIDOR NÃO IDENTIFICADO"), e)) { return false; }
                }

                // With no QR code text, valorQRCode stays empty, not the previous note's.
                valorQRCode = "";
                if (!string.IsNullOrEmpty(c.qrCode))
                {
                    if (!ImprimirTexto2B(CentralizaTextoB("Consulta via leitor de QR Code"), e)) { return false; }
                    string urlConsulta = c.qrCode;

                    valorQRCode = urlConsulta;
                }

                // parte6 holds the customer block and the QR caption.
                parte6 = saidaBematech;
                saidaBematech = "";

                if (!string.IsNullOrEmpty(c.protocolo))
                {
                    // parte7 is a single protocol line with no trailing newline, or empty when
                    // there is no protocol.
                    saidaBematech = "Protocolo de autorização: " + c.protocolo;
                }

                parte7 = saidaBematech;
                saidaBematech = "";
            }

            return true;
        }
    }
}

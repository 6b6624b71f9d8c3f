/*
 * Prints consumer receipts through System.Drawing.Printing in two layouts, one for NFC-e and one
 * for SAT. ImprimirNota65 or ImprimirNota59SAT stores the job data in fields, picks the printer
 * from impNaoFiscal.txt and calls Print. The page handler then rebuilds the whole receipt from the
 * first note on every page. Each row goes through one of the ImprimirTexto methods or
 * ImprimirImagem, and these share the row counters: a row that does not fit returns false up the
 * chain, the handler records how many rows are done and asks for another page, and on that page
 * the earlier rows are counted but not drawn. CentralizaTexto and TextoEsquerdaDireita pad text to
 * a fixed column count before it is printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SiNetWeb.ModelDANFE;
using System.Drawing.Printing;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using MessagingToolkit.QRCode.Codec;
using iTextSharp.text.pdf;
using System.Windows.Forms;

namespace TesteDll
{
    /// <summary>
    /// Keeps the paging state and data of one print job in fields. Jobs on the same instance share
    /// these fields, so they run one after another, and each handler resets the counters when its
    /// last page is done.
    /// </summary>
    public  class ImpressaoNova
    {

        /// <summary>
        /// Top of the row being placed. It is recomputed before each row as margemSuperior plus
        /// contador times the height of fonteImpressao2, whatever font the row is actually drawn
        /// with.
        /// </summary>
        private float yPosicao = 0;
        /// <summary>
        /// Rows drawn on the current page. It sets where the next row goes and is reset to 0 when a
        /// page ends, so each page starts at the top.
        /// </summary>
        private int contador = 0;
        /// <summary>
        /// Offsets for every row. Both stay 0 in the shown code, so rows start at x = 0 and the
        /// first row of each page at y = 0.
        /// </summary>
        private float margemEsquerda = 0;
        private float margemSuperior = 0;
        private string linha = null;
        /// <summary>
        /// Column counts used for wrapping and padding: 41 for ImprimirTexto2 (8 pt Courier New),
        /// 55 for ImprimirTexto1 (6 pt), 65 for ImprimirTexto3 (7 pt Times New Roman) and 47 for
        /// ImprimirTexto4 (7 pt Courier New). Each count is tied to its font, because it sets how
        /// many characters fit across the paper.
        /// </summary>
        private int tamanhoLinha = 41;
        private int tamanhoLinha2 = 55;
        private int tamanhoLinha3 = 65;
        private int tamanhoLinha4 = 47;
        Font fonteImpressao1 = new Font("Courier New", 6, FontStyle.Bold);
        Font fonteImpressao2 = new Font("Courier New", 8, FontStyle.Bold);
        Font fonteImpressao3 = new Font("Times New Roman", 7, FontStyle.Bold);
        Font fonteImpressao4 = new Font("Courier New", 7, FontStyle.Bold);
        SolidBrush mCaneta = new SolidBrush(Color.Black);
        /// <summary>
        /// Usable height, taken from MarginBounds.Height at the start of each page. A row whose top
        /// lies below it, or an image whose bottom does, ends the page.
        /// </summary>
        private int alturaPagina = 0;

        /// <summary>
        /// Number of rows finished on earlier pages. A value of 0 means every row is drawn.
        /// Otherwise, rows whose index in the full receipt is below this value are counted but not
        /// drawn, so the page picks up where the last one stopped.
        /// </summary>
        private int contadorMudaPagina = 0;
        /// <summary>
        /// Index of the next row in the full receipt. It counts from the first row on every pass,
        /// whether the row is drawn or skipped, and when a page fills up it becomes the new
        /// contadorMudaPagina.
        /// </summary>
        private int contadorGeral = 0;

        /// <summary>
        /// Job data set by ImprimirNota65 or ImprimirNota59SAT before Print starts. The page
        /// handlers receive only PrintPageEventArgs, so they read cabecalhos and produtos from here
        /// again on every page.
        /// </summary>
        private List<ImpresaoNFeCab> cabecalhos;
        private List<DuplicatasNFeCAB> duplicatas;
        private List<ProdutosNFeCAB> produtos;
        private byte[] logoMarca;

        /// <summary>
        /// Starts an NFC-e job. Print runs synchronously and raises PrintPage once per page until
        /// PrintDocNFCE_PrintPage sets HasMorePages to false, so the whole job is finished when
        /// this method returns.
        /// </summary>
        public void ImprimirNota65(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos, byte[] logoMarca)
        {
            PrintDocument pd = new PrintDocument();

            this.cabecalhos = cabecalhos;
            this.duplicatas = duplicatas;
            this.produtos = produtos;
            this.logoMarca = logoMarca;
            // The last page disposes the brush, so each job draws with a new one.
            mCaneta = new SolidBrush(Color.Black);
            // With OriginAtMargins false, drawing coordinates are not shifted to MarginBounds.
            // Only the page-full check uses MarginBounds, through its height.
            pd.OriginAtMargins = false;

            // impNaoFiscal.txt in the working directory picks the mode. A missing file leaves this
            // empty and prints on the default printer. Any of the four keywords only reports the
            // default printer's name. Any other content is used as the printer name. The content
            // is compared and used exactly as read, without trimming, so the file must hold the
            // bare word or name.
            string impNaoFiscal = "";
            var diretorioAtual = Directory.GetCurrentDirectory();
            if (diretorioAtual != null)
            {
                if (File.Exists(diretorioAtual + @"\impNaoFiscal.txt"))
                {
                    impNaoFiscal = File.ReadAllText(diretorioAtual + @"\impNaoFiscal.txt");
                }
            }

            // Nothing is printed in this branch and no page handler is attached. The default
            // printer's name goes to the clipboard and to a message box.
            if (impNaoFiscal == "show" || impNaoFiscal == "fala" || impNaoFiscal == "mostra" || impNaoFiscal == "true")
            {
                Clipboard.SetText(pd.PrinterSettings.PrinterName);
                MessageBox.Show("NOME DA IMPRESSORA PADRÃO É <" + pd.PrinterSettings.PrinterName + ">");
            }
            else
            {

                // The handler must be attached before Print, which raises PrintPage for the first
                // page and again while HasMorePages is true.
                pd.PrintPage += new PrintPageEventHandler(PrintDocNFCE_PrintPage);


                if (!string.IsNullOrEmpty(impNaoFiscal))
                {
                    // If this name matches no installed printer, PrinterSettings.IsValid is false
                    // and Print throws InvalidPrinterException.
                    pd.PrinterSettings.PrinterName = impNaoFiscal;
                }

                pd.Print();
            }
        }
        /// <summary>
        /// Same flow as ImprimirNota65, but PrintDocSAT_PrintPage is the page handler. The two jobs
        /// differ only in the layout drawn.
        /// </summary>
        public void ImprimirNota59SAT(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos, byte[] logoMarca)
        {
            PrintDocument pd = new PrintDocument();

            this.cabecalhos = cabecalhos;
            this.duplicatas = duplicatas;
            this.produtos = produtos;
            this.logoMarca = logoMarca;
            mCaneta = new SolidBrush(Color.Black);
            pd.OriginAtMargins = false;

            string impNaoFiscal = "";
            var diretorioAtual = Directory.GetCurrentDirectory();
            if (diretorioAtual != null)
            {
                if (File.Exists(diretorioAtual + @"\impNaoFiscal.txt"))
                {
                    impNaoFiscal = File.ReadAllText(diretorioAtual + @"\impNaoFiscal.txt");
                }
            }

            if (impNaoFiscal == "show" || impNaoFiscal == "fala" || impNaoFiscal == "mostra" || impNaoFiscal == "true")
            {
                Clipboard.SetText(pd.PrinterSettings.PrinterName);
                MessageBox.Show("NOME DA IMPRESSORA PADRÃO É <" + pd.PrinterSettings.PrinterName + ">");
            }
            else
            {


                pd.PrintPage += new PrintPageEventHandler(PrintDocSAT_PrintPage);

                if (!string.IsNullOrEmpty(impNaoFiscal))
                {
                    pd.PrinterSettings.PrinterName = impNaoFiscal;
                }

                pd.Print();
            }
        }

        /// <summary>
        /// Centers by left-padding only, so the trailing columns stay blank. Example with the
        /// default 41 columns: "CHAVE DE ACESSO" has 15 characters, total = 15 + (41 - 15) / 2 =
        /// 28, and PadLeft adds 13 spaces. Null or empty text gives 41 / 2 = 20 spaces, which still
        /// print as one row. Callers that print through ImprimirTexto1 or ImprimirTexto4 pass that
        /// method's width.
        /// </summary>
        public String CentralizaTexto(string texto, int tamLinha = 0)
        {
            string str = "";

            if (!string.IsNullOrEmpty(texto))
            {
                str = texto;
            }

            int tamanho = str.Length;
            if (tamLinha == 0)
            {
                tamLinha = tamanhoLinha;
            }

            // For text longer than the line, the half-difference is negative and total is below the
            // text length. PadLeft then returns the text unchanged, and the wrapping in
            // ImprimirTexto cuts it.
            int total = tamanho + (tamLinha - tamanho) / 2;
            return str.PadLeft(total, ' ');
        }

        /// <summary>
        /// Puts textoEsq at column 0 and right-aligns textoDir to column tamLn by padding it to the
        /// space left. Example with 41 columns: "VALOR TOTAL" (11 characters) plus a 7-character
        /// amount gives total = 30, so the amount is padded to 30 and the row ends exactly at
        /// column 41. Both texts must be non-null, because their Length and PadLeft are used
        /// directly.
        /// </summary>
        public String TextoEsquerdaDireita(string textoEsq, string textoDir, int tamLn = 0)
        {
            string str = textoEsq;
            if (tamLn == 0)
            {
                tamLn = tamanhoLinha;
            }

            // If the left text is longer than the line, total is held at 0 and the right text follows
            // it directly. If the two texts together are longer than the line, the result is
            // longer than tamLn and gets wrapped when printed.
            int total = Math.Max(tamLn - textoEsq.Length, 0);
            str += textoDir.PadLeft(total, ' ');
            return str;
        }

        /// <summary>
        /// Prints each '\n'-separated line of textoParam as rows of at most 55 characters in the 6
        /// pt font, cutting at fixed positions with no regard to words. Example: a 120-character
        /// line gives 120 / 55 = 2 full rows (characters 0-54 and 55-109) and a remainder row of
        /// 10. Before each row it checks the page and returns false without counting that row, so
        /// the row becomes the first one drawn on the next page. It returns true when every row was
        /// placed or skipped.
        /// </summary>
        public bool ImprimirTexto1(string textoParam, PrintPageEventArgs e)
        {
            string[] linhas = textoParam.Split('\n');

            //percorrer todas as linhas do cupom
            foreach (string linha in linhas)
            {
                // A line of exactly 55 characters takes the else branch as a single row; only
                // longer lines are cut.
                if (linha.Length > tamanhoLinha2)
                {
                    int qtLinhas = linha.Length / tamanhoLinha2;
                    int sobraLinha = linha.Length % tamanhoLinha2;

                    for (int ii = 0; ii < qtLinhas; ii++)
                    {
                        // Rows are spaced by the 8 pt font's height, so these 6 pt rows sit as far
                        // apart as ImprimirTexto2 rows.
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        // The row is drawn only when no page has ended yet or it was not printed
                        // on an earlier page. Skipped rows still advance contadorGeral, so the
                        // numbering matches the first pass.
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(ii * tamanhoLinha2, tamanhoLinha2), fonteImpressao1, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }

                        contadorGeral++;
                    }

                    // sobraLinha is 0 when the length is an exact multiple of 55. For example, 110
                    // characters give two full rows and no extra one.
                    if (sobraLinha > 0)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(qtLinhas * tamanhoLinha2, sobraLinha), fonteImpressao1, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    // Empty lines still take a row. These include the single empty line that Split
                    // returns for an empty textoParam and the one after a trailing '\n'.
                    yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                    // é necessario imprimir outra pagina
                    if (yPosicao > alturaPagina) return false;

                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(linha, fonteImpressao1, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        /// <summary>
        /// Same row loop as ImprimirTexto1, with 65-character pieces in 7 pt Times New Roman; here
        /// it prints the protocol line. That font is proportional, so the 65 is a count of
        /// characters, not a measured width.
        /// </summary>
        public bool ImprimirTexto3(string textoParam, PrintPageEventArgs e)
        {
            string[] linhas = textoParam.Split('\n');

            //percorrer todas as linhas do cupom
            foreach (string linha in linhas)
            {
                if (linha.Length > tamanhoLinha3)
                {
                    int qtLinhas = linha.Length / tamanhoLinha3;
                    int sobraLinha = linha.Length % tamanhoLinha3;

                    for (int ii = 0; ii < qtLinhas; ii++)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(ii * tamanhoLinha3, tamanhoLinha3), fonteImpressao3, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }

                        contadorGeral++;
                    }

                    if (sobraLinha > 0)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(qtLinhas * tamanhoLinha3, sobraLinha), fonteImpressao3, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                    // é necessario imprimir outra pagina
                    if (yPosicao > alturaPagina) return false;

                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(linha, fonteImpressao3, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        /// <summary>
        /// Main row printer: 41 columns in 8 pt Courier New. Its font height spaces the rows in all
        /// four methods, so these rows sit exactly one line apart. Example: a 90-character
        /// description gives two rows of 41 and one of 8.
        /// </summary>
        public bool ImprimirTexto2(string textoParam, PrintPageEventArgs e)
        {

            string[] linhas = textoParam.Split('\n');

            //percorrer todas as linhas do cupom
            foreach (string linha in linhas)
            {
                if (linha.Length > tamanhoLinha)
                {
                    int qtLinhas = linha.Length / tamanhoLinha;
                    int sobraLinha = linha.Length % tamanhoLinha;

                    for (int ii = 0; ii < qtLinhas; ii++)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(ii * tamanhoLinha, tamanhoLinha), fonteImpressao2, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }

                        contadorGeral++;
                    }

                    if (sobraLinha > 0)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(qtLinhas * tamanhoLinha, sobraLinha), fonteImpressao2, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                    // é necessario imprimir outra pagina
                    if (yPosicao > alturaPagina) return false;

                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(linha, fonteImpressao2, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }


        /// <summary>
        /// Same row loop with 47 columns in 7 pt Courier New. It is used for the document-title
        /// rows, which callers center with tamanhoLinha4 to match.
        /// </summary>
        public bool ImprimirTexto4(string textoParam, PrintPageEventArgs e)
        {

            string[] linhas = textoParam.Split('\n');

            //percorrer todas as linhas do cupom
            foreach (string linha in linhas)
            {
                if (linha.Length > tamanhoLinha4)
                {
                    int qtLinhas = linha.Length / tamanhoLinha4;
                    int sobraLinha = linha.Length % tamanhoLinha4;

                    for (int ii = 0; ii < qtLinhas; ii++)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(ii * tamanhoLinha4, tamanhoLinha4), fonteImpressao4, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }

                        contadorGeral++;
                    }

                    if (sobraLinha > 0)
                    {
                        yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                        // é necessario imprimir outra pagina
                        if (yPosicao > alturaPagina) return false;

                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(linha.Substring(qtLinhas * tamanhoLinha4, sobraLinha), fonteImpressao4, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));

                    // é necessario imprimir outra pagina
                    if (yPosicao > alturaPagina) return false;

                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(linha, fonteImpressao4, mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        /// <summary>
        /// Draws a code image at y and counts it as one row, under the same paging rules as the
        /// text lines: false when it does not fit on this page, and a replayed page only counts
        /// an image already printed. The image is disposed either way.
        /// </summary>
        private bool ImprimirImagem(Image imagem, int x, float y, int largura, int altura, PrintPageEventArgs e)
        {
            using (imagem)
            {
                // é necessario imprimir outra pagina: a imagem não cabe nesta
                if (y + altura > alturaPagina) return false;

                if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                {
                    // The image is stretched into a largura by altura box, whatever size the
                    // encoder produced, and y is rounded to a whole unit by Convert.ToInt32.
                    e.Graphics.DrawImage(imagem, x, Convert.ToInt32(y), largura, altura);
                    // An image counts as a single row whatever its height, so callers add rows or
                    // offset y themselves to clear it.
                    contador++;
                }
                contadorGeral++;
                return true;
            }
        }

        #region METODOS DE IMPRESSÃO DA NFCE

        /// <summary>
        /// Runs once per page and rebuilds the whole NFC-e from the first note each time. Example:
        /// if rows 0-59 fit on page 1 and row 60 does not, contadorMudaPagina becomes 60, and page
        /// 2 counts rows 0-59 without drawing them, then draws row 60 at the top. If page 2 fills
        /// after row 119, page 3 starts at row 120.
        /// </summary>
        private void PrintDocNFCE_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Read on every page, since the handler does not assume every page has the same
            // height.
            alturaPagina = e.MarginBounds.Height;

            if (!ImprimirNFCe(e))
            {
                // contadorGeral is the index of the row that did not fit, because the failing
                // method returns before counting it.
                contadorMudaPagina = contadorGeral;
                contador = 0; contadorGeral = 0;
                // Another page makes PrintDocument raise PrintPage again, which replays the
                // receipt from its first row.
                e.HasMorePages = true;
            }
            else
            {
                // The counters start again from zero, so a later job on this instance begins at
                // the first line.
                e.HasMorePages = false;
                contadorMudaPagina = 0; contador = 0; contadorGeral = 0;
                mCaneta.Dispose();
            }
        }

        /// <summary>
        /// Lays out every note in cabecalhos one after another as a single stream of rows. It
        /// returns false as soon as a row does not fit, so the handler can start a new page and
        /// call it again from the top. Products are attached to a note by matching IdNota, so a
        /// product whose IdNota matches no header is not printed.
        /// </summary>
        private bool ImprimirNFCe(PrintPageEventArgs e)
        {

            // Separator of 41 dashes, the full ImprimirTexto2 width.
            string LINHA = "";
            for (int ii = 0; ii < tamanhoLinha; ii++)
            {
                LINHA += "-";
            }

            foreach (ImpresaoNFeCab cb in cabecalhos)
            {
                var prods = new List<ProdutosNFeCAB>();
                foreach (ProdutosNFeCAB prd in produtos)
                {
                    if (prd.IdNota == cb.IdNota)
                    {
                        prods.Add(prd);
                    }
                }

                // Company header rows, each centered in 41 columns. The municipal registration row
                // appears only when ISSQNInsc_Municip has text.
                ImprimirTexto2(CentralizaTexto(cb.NomeEmpresa), e);
                ImprimirTexto2(CentralizaTexto("CNPJ: " + cb.CNPJEmpresa + " IE: " + cb.Empresa_Inscricao_estadual), e);

                if (!string.IsNullOrEmpty(cb.ISSQNInsc_Municip))
                {
                    ImprimirTexto2(CentralizaTexto("IM: " + cb.ISSQNInsc_Municip), e);
                }

                ImprimirTexto2(CentralizaTexto(cb.EnderecoEmpresaNFCe), e);
                ImprimirTexto2(LINHA, e);
                // The title rows go through the 47-column ImprimirTexto4, so they are centered
                // with tamanhoLinha4 rather than the default 41.
                ImprimirTexto4(CentralizaTexto("DANFE NFC-e - Documento Auxiliar", tamanhoLinha4), e);
                ImprimirTexto4(CentralizaTexto("da Nota Fiscal de Consumidor Eletrônica", tamanhoLinha4), e);
                ImprimirTexto4(CentralizaTexto("Não permite aproveitamento de crédito de ICMS", tamanhoLinha4), e);

                // tipoDANFE 5 leaves out the column titles and the item rows. The totals below
                // still use this note's products.
                if (cb.tipoDANFE != 5)
                {
                    ImprimirTexto2(LINHA, e);
                    string titulo = "Código Descrição  Qtde Und. Vl.Unit Total";
                    ImprimirTexto2(titulo, e);
                    ImprimirTexto2(LINHA, e);


                    foreach (ProdutosNFeCAB prod in prods)
                    {

                        decimal quantidade = Convert.ToDecimal(prod.Quantidade);
                        string primeira_Linha = prod.Cod_Prod + " " + prod.Desc_Prod;
                        // Each item takes two rows: code and description, then quantity, unit and
                        // unit price on the left with the item total right-aligned. "c2" formats
                        // as currency with two decimals in the current culture.
                        string segunda_linha = prod.Quantidade + "  " + prod.Unidade + " X " + prod.ValUnit;

                        if (!ImprimirTexto2(primeira_Linha, e))
                        {
                            return false;
                        }
                        if (!ImprimirTexto2(TextoEsquerdaDireita(segunda_linha, prod.ValTotal.ToString("c2")), e))
                        {
                            return false;
                        }
                    }
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;
                // Sums the quant field of this note's products, not the Quantidade text printed per
                // item.
                decimal TotalGeral = prods.Sum(it => it.quant);
                if (!ImprimirTexto2(TextoEsquerdaDireita("QTD. TOTAL ITENS", TotalGeral.ToString()), e))
                    return false;

                if (!ImprimirTexto2(TextoEsquerdaDireita("TOTAL DOS PRODUTOS", cb.totProd.ToString("c2")), e))
                    return false;

                //desconto ou acréscimo
                try
                {
                    if (!string.IsNullOrEmpty(cb.Valor_desconto1))
                    {
                        // Only positive amounts get a row; zero or negative values print nothing.
                        if (decimal.Parse(cb.Valor_desconto1) > 0)
                        {
                            if (!ImprimirTexto2(TextoEsquerdaDireita("DESCONTO", decimal.Parse(cb.Valor_desconto1).ToString("c2")), e))
                                return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(cb.Outras_despesas))
                    {
                        if (decimal.Parse(cb.Outras_despesas) > 0)
                        {
                            if (!ImprimirTexto2(TextoEsquerdaDireita("ACRÉSCIMO", decimal.Parse(cb.Outras_despesas).ToString("c2")), e))
                                return false;
                        }
                    }
                }
                catch
                {

                }
                // cb.totNota is printed as given; it is not recomputed from the rows above.
                if (!ImprimirTexto2(TextoEsquerdaDireita("VALOR TOTAL", cb.totNota.ToString("c2")), e))
                    return false;

                // A header row and then one row per payment, with the description on the left and
                // the amount on the right. An empty list prints neither.
                if (cb.listaPag.Any())
                {
                    if (!ImprimirTexto2(TextoEsquerdaDireita("FORMA PAGAMENTO", "VALOR PAGO"), e))
                        return false;

                    foreach (ImpressaoPagCab pg in cb.listaPag)
                    {
                        if (!ImprimirTexto2(TextoEsquerdaDireita(pg.descricao, pg.valorPago.ToString("c2")), e))
                            return false;
                    }
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;

                // Shows totTributosNota when it is positive, otherwise totICMS. The 38-character
                // label plus an amount such as "R$ 12,34" makes 46 characters, too wide for 41
                // columns, so it goes through the 55-column small-font printer.
                if (cb.totTributosNota > 0)
                {
                    if (!ImprimirTexto1(TextoEsquerdaDireita("Valor Total Tributos (Lei 12.741/2012)", cb.totTributosNota.ToString("c2"), tamanhoLinha2), e))
                        return false;
                }
                else
                {
                    if (!ImprimirTexto1(TextoEsquerdaDireita("Valor Total Tributos (Lei 12.741/2012)", cb.totICMS.ToString("c2"), tamanhoLinha2), e))
                        return false;
                }


                if (!string.IsNullOrEmpty(cb.inf_complementarNFCe))
                {
                    if (!ImprimirTexto2(LINHA, e))
                        return false;
                    // Every '-' becomes a line break, so each hyphen-separated part starts a new
                    // 55-column row, including hyphens inside a value.
                    if (!ImprimirTexto1((cb.inf_complementarNFCe ?? "").Replace("-", "\n"), e))
                        return false;
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;

                if (cb.homologacao)
                {
                    // This row is not centered and is 53 characters long, so ImprimirTexto2 splits
                    // it after 41 characters and the second row reads "VALOR FISCAL".
                    if (!ImprimirTexto2("EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL", e))
                        return false;
                }

                if (cb.contingencia)
                {
                    if (!ImprimirTexto2(CentralizaTexto("EMITIDA EM CONTINGÊNCIA"), e))
                        return false;
                }

                // The output of Util.ExtraiNumeros is converted to int and zero-padded below: a
                // number of 123 prints as 000000123 and a series of 1 as 001.
                int nota = Convert.ToInt32(Util.ExtraiNumeros(cb.numero));
                int serie = Convert.ToInt32(Util.ExtraiNumeros(cb.Nr_serie1));

                // A missing Data_emissao prints the current time.
                if (!ImprimirTexto1("Número " + nota.ToString("000000000") + " Série " + serie.ToString("000") + " Emissão " + (cb.Data_emissao ?? DateTime.Now).ToString("dd/MM/yyyy HH:mm:ss"), e))
                    return false;

                //IMPRIME VIA DO CLIENTE
                if (!ImprimirTexto2(CentralizaTexto("Via Consumidor"), e))
                    return false;

                // tpAmb is 2 for homologação and 1 otherwise. It is passed with ufNota to
                // Util.GetUrlUF, whose result is printed centered in 55 columns.
                int tpAmb = 1;
                if (cb.homologacao)
                    tpAmb = 2;

                if (!ImprimirTexto1(CentralizaTexto("Consulta pela Chave de Acesso em", tamanhoLinha2), e))
                    return false;

                if (!ImprimirTexto1(CentralizaTexto(Util.GetUrlUF(cb.ufNota, tpAmb), tamanhoLinha2), e))
                    return false;

                if (!ImprimirTexto2(CentralizaTexto("CHAVE DE ACESSO"), e))
                    return false;

                if (!ImprimirTexto1(CentralizaTexto(cb.Chave_acesso, tamanhoLinha2), e))
                    return false;
                if (!ImprimirTexto2(LINHA, e))
                    return false;

                // tipoDocCli 1, 2 and 3 prefix the document as CNPJ, CPF or foreign id; any other
                // value prints only a space and the name. The address joins street, neighbourhood
                // and city with commas, leaves out the empty parts, and is printed only when the
                // street has text.
                if (cb.comDestinatario)
                {
                    string cliente = "";

                    if (cb.tipoDocCli == 1)
                        cliente = "CNPJ: " + cb.Cpf_cnpj_cliente;
                    else if (cb.tipoDocCli == 2)
                        cliente = "CPF: " + cb.Cpf_cnpj_cliente;
                    else if (cb.tipoDocCli == 3)
                        cliente = "Id. Estrangeiro " + cb.Cpf_cnpj_cliente;
                    cliente += " " + cb.NomeCliente;
                    if (!ImprimirTexto2(CentralizaTexto(cliente), e))
                        return false;
                    if (!string.IsNullOrEmpty(cb.Endereco_cli))
                    {
                        string endereco = cb.Endereco_cli;
                        if (!string.IsNullOrEmpty(cb.Cli_bairro))
                        {
                            endereco += ", " + cb.Cli_bairro;
                        }

                        if (!string.IsNullOrEmpty(cb.MunicipioCli))
                        {
                            endereco += ", " + cb.MunicipioCli;
                        }

                        if (!ImprimirTexto2(CentralizaTexto(endereco), e))
                            return false;
                    }
                }
                else
                {
                    if (!ImprimirTexto2(CentralizaTexto("CONSUMIDOR NÃO IDENTIFICADO"), e))
                        return false;
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;

                if (!string.IsNullOrEmpty(cb.qrCode))
                {
                    if (!ImprimirTexto2(CentralizaTexto("Consulta via leitor de QR Code"), e))
                        return false;

                    // Encodes qrCode as UTF-8 bytes with error correction level M, at one pixel
                    // per module. The image is stretched to 130 by 130 when drawn, so the scale
                    // only sets the source size.
                    QRCodeEncoder qrCodeEncoder = new QRCodeEncoder();
                    qrCodeEncoder.QRCodeBackgroundColor = Color.White;
                    qrCodeEncoder.QRCodeForegroundColor = Color.Black;
                    qrCodeEncoder.CharacterSet = "UTF-8";
                    qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                    qrCodeEncoder.QRCodeScale = 1;
                    qrCodeEncoder.QRCodeVersion = 0;
                    qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                    Image image = qrCodeEncoder.Encode(cb.qrCode);
                    // The QR code's top is placed 9 units below the next row position, leaving a
                    // small gap under its caption row.
                    yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));
                    yPosicao = yPosicao + 9;
                    //codigo centralizado, ja subtraindo o 70 e 130
                    if (!ImprimirImagem(image, 70, yPosicao, 130, 130, e))
                        return false;
                }

                if (!string.IsNullOrEmpty(cb.protocolo))
                {
                    // Skips 10 rows so the protocol text prints below the QR code, which took only
                    // one row when drawn. On a replayed page the skipped rows are only counted, so
                    // the numbering stays the same without blank rows at the top.
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        contador = contador + 10;
                    contadorGeral = contadorGeral + 10;
                    if (!ImprimirTexto3("Protocolo de autorização: " + cb.protocolo, e))
                        return false;
                }
            } // end foreach

            return true;
        }

        #endregion


        #region METODOS DE IMPRESSÃO DO SAT

        /// <summary>
        /// Same paging scheme as PrintDocNFCE_PrintPage, driving ImprimirSAT instead.
        /// </summary>
        private void PrintDocSAT_PrintPage(object sender, PrintPageEventArgs e)
        {
            alturaPagina = e.MarginBounds.Height;

            if (!ImprimirSAT(e))
            {
                contadorMudaPagina = contadorGeral;
                contador = 0; contadorGeral = 0;
                e.HasMorePages = true;
            }
            else
            {
                // The counters start again from zero, so a later job on this instance begins at
                // the first line.
                e.HasMorePages = false;
                contadorMudaPagina = 0; contador = 0; contadorGeral = 0;
                mCaneta.Dispose();
            }
        }

        /// <summary>
        /// Same layout as ImprimirNFCe up to the client block, with these differences: a SAT title,
        /// the SAT number in place of number and series, no consultation address, and the access
        /// key followed by a Code 128 barcode and an optional QR code at the end of each note.
        /// </summary>
        private bool ImprimirSAT(PrintPageEventArgs e)
        {

            string LINHA = "";
            for (int ii = 0; ii < tamanhoLinha; ii++)
            {
                LINHA += "-";
            }

            foreach (ImpresaoNFeCab cb in cabecalhos)
            {
                var prods = new List<ProdutosNFeCAB>();
                foreach (ProdutosNFeCAB prd in produtos)
                {
                    if (prd.IdNota == cb.IdNota)
                    {
                        prods.Add(prd);
                    }
                }

                ImprimirTexto2(CentralizaTexto(cb.NomeEmpresa), e);
                ImprimirTexto2(CentralizaTexto("CNPJ: " + cb.CNPJEmpresa + " IE: " + cb.Empresa_Inscricao_estadual), e);

                if (!string.IsNullOrEmpty(cb.ISSQNInsc_Municip))
                {
                    ImprimirTexto2(CentralizaTexto("IM: " + cb.ISSQNInsc_Municip), e);
                }

                ImprimirTexto2(CentralizaTexto(cb.EnderecoEmpresaNFCe), e);
                ImprimirTexto2(LINHA, e);
                // Prints cb.Numero and a caixa number taken from Nr_serie1, left-padded with zeros
                // to 3 digits, so "7" becomes "007". A value longer than 3 characters stays as it
                // is.
                ImprimirTexto4(CentralizaTexto("Extrato " + cb.Numero + " Caixa " + cb.Nr_serie1.PadLeft(3, '0'), tamanhoLinha4), e);
                ImprimirTexto4(CentralizaTexto("SAT - CUPOM FISCAL ELETRÔNICO", tamanhoLinha4), e);

                if (cb.tipoDANFE != 5)
                {
                    ImprimirTexto2(LINHA, e);
                    string titulo = "Código Descrição  Qtde Und. Vl.Unit Total";
                    ImprimirTexto2(titulo, e);
                    ImprimirTexto2(LINHA, e);
                    foreach (ProdutosNFeCAB prod in prods)
                    {
                        decimal quantidade = Convert.ToDecimal(prod.Quantidade);
                        string primeira_Linha = prod.Cod_Prod + " " + prod.Desc_Prod;
                        string segunda_linha = prod.Quantidade + "  " + prod.Unidade + " X " + prod.ValUnit;
                        if (!ImprimirTexto2(primeira_Linha, e))
                        {
                            return false;
                        }
                        if (!ImprimirTexto2(TextoEsquerdaDireita(segunda_linha, prod.ValTotal.ToString("c2")), e))
                        {
                            return false;
                        }
                    }
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;
                decimal TotalGeral = prods.Sum(it => it.quant);
                if (!ImprimirTexto2(TextoEsquerdaDireita("QTD. TOTAL ITENS", TotalGeral.ToString()), e))
                    return false;

                if (!ImprimirTexto2(TextoEsquerdaDireita("TOTAL DOS PRODUTOS", cb.totProd.ToString("c2")), e))
                    return false;

                //desconto ou acréscimo
                try
                {
                    if (!string.IsNullOrEmpty(cb.Valor_desconto1))
                    {
                        if (decimal.Parse(cb.Valor_desconto1) > 0)
                        {
                            if (!ImprimirTexto2(TextoEsquerdaDireita("DESCONTO", decimal.Parse(cb.Valor_desconto1).ToString("c2")), e))
                                return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(cb.Outras_despesas))
                    {
                        if (decimal.Parse(cb.Outras_despesas) > 0)
                        {
                            if (!ImprimirTexto2(TextoEsquerdaDireita("ACRÉSCIMO", decimal.Parse(cb.Outras_despesas).ToString("c2")), e))
                                return false;
                        }
                    }
                }
                catch
                {

                }
                if (!ImprimirTexto2(TextoEsquerdaDireita("VALOR TOTAL", cb.totNota.ToString("c2")), e))
                    return false;

                if (cb.listaPag.Any())
                {
                    if (!ImprimirTexto2(TextoEsquerdaDireita("FORMA PAGAMENTO", "VALOR PAGO"), e))
                        return false;

                    foreach (ImpressaoPagCab pg in cb.listaPag)
                    {
                        if (!ImprimirTexto2(TextoEsquerdaDireita(pg.descricao, pg.valorPago.ToString("c2")), e))
                            return false;
                    }
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;

                if (cb.totTributosNota > 0)
                {
                    if (!ImprimirTexto1(TextoEsquerdaDireita("Valor Total Tributos (Lei 12.741/2012)", cb.totTributosNota.ToString("c2"), tamanhoLinha2), e))
                        return false;
                }
                else
                {
                    if (!ImprimirTexto1(TextoEsquerdaDireita("Valor Total Tributos (Lei 12.741/2012)", cb.totICMS.ToString("c2"), tamanhoLinha2), e))
                        return false;
                }


                if (!string.IsNullOrEmpty(cb.inf_complementarNFCe))
                {
                    if (!ImprimirTexto2(LINHA, e))
                        return false;
                    if (!ImprimirTexto1((cb.inf_complementarNFCe ?? "").Replace("-", "\n"), e))
                        return false;
                }

                if (!ImprimirTexto2(LINHA, e))
                    return false;

                if (cb.homologacao)
                {
                    if (!ImprimirTexto2("EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL", e))
                        return false;
                }

                if (cb.contingencia)
                {
                    if (!ImprimirTexto2(CentralizaTexto("EMITIDA EM CONTINGÊNCIA"), e))
                        return false;
                }

                int nota = Convert.ToInt32(Util.ExtraiNumeros(cb.numero));
                int serie = Convert.ToInt32(Util.ExtraiNumeros(cb.Nr_serie1));


                // The leading spaces shift the row right within its 55 columns. A missing
                // Data_emissao prints the current time.
                if (!ImprimirTexto1("    Número SAT " + cb.numeroSAT + " Emissão " + (cb.Data_emissao ?? DateTime.Now).ToString("dd/MM/yyyy HH:mm:ss"), e))
                    return false;

                if (!ImprimirTexto2(LINHA, e))
                    return false;

                if (cb.comDestinatario)
                {
                    string cliente = "";

                    if (cb.tipoDocCli == 1)
                        cliente = "CNPJ: " + cb.Cpf_cnpj_cliente;
                    else if (cb.tipoDocCli == 2)
                        cliente = "CPF: " + cb.Cpf_cnpj_cliente;
                    else if (cb.tipoDocCli == 3)
                        cliente = "Id. Estrangeiro " + cb.Cpf_cnpj_cliente;
                    cliente += " " + cb.NomeCliente;
                    if (!ImprimirTexto2(CentralizaTexto(cliente), e))
                        return false;
                    if (!string.IsNullOrEmpty(cb.Endereco_cli))
                    {
                        string endereco = cb.Endereco_cli;
                        if (!string.IsNullOrEmpty(cb.Cli_bairro))
                        {
                            endereco += ", " + cb.Cli_bairro;
                        }

                        if (!string.IsNullOrEmpty(cb.MunicipioCli))
                        {
                            endereco += ", " + cb.MunicipioCli;
                        }

                        if (!ImprimirTexto2(CentralizaTexto(endereco), e))
                            return false;
                    }
                }
                else
                {
                    if (!ImprimirTexto2(CentralizaTexto("CONSUMIDOR NÃO IDENTIFICADO"), e))
                        return false;
                }


                if (!ImprimirTexto2(LINHA, e))
                    return false;

                if (!ImprimirTexto2(CentralizaTexto("CHAVE DE ACESSO"), e))
                    return false;

                if (!ImprimirTexto1(CentralizaTexto(cb.Chave_acesso, tamanhoLinha2), e))
                    return false;

                // iTextSharp builds a Code 128 barcode of Chave_acesso_TRIM with a check
                // character, while the text row above shows Chave_acesso. CreateDrawingImage
                // returns a black-on-white System.Drawing image, which is drawn 250 wide by 25
                // tall at x = 20.
                Barcode128 code128 = new Barcode128();
                code128.CodeType = Barcode.CODE128;
                code128.ChecksumText = true;
                code128.GenerateChecksum = true;
                code128.Code = cb.Chave_acesso_TRIM;
                Image bmp = code128.CreateDrawingImage(Color.Black, Color.White);
                yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));
                if (!ImprimirImagem(bmp, 20, yPosicao, 250, 25, e))
                    return false;

                if (!string.IsNullOrEmpty(cb.qrCode))
                {
                    QRCodeEncoder qrCodeEncoder = new QRCodeEncoder();
                    qrCodeEncoder.QRCodeBackgroundColor = Color.White;
                    qrCodeEncoder.QRCodeForegroundColor = Color.Black;
                    qrCodeEncoder.CharacterSet = "UTF-8";
                    qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                    qrCodeEncoder.QRCodeScale = 1;
                    qrCodeEncoder.QRCodeVersion = 0;
                    qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                    Image image = qrCodeEncoder.Encode(cb.qrCode);
                    // The barcode counted as one row, so the QR code is pushed down by the
                    // barcode's 25-unit height to start below it instead of over it.
                    yPosicao = margemSuperior + (contador * fonteImpressao2.GetHeight(e.Graphics));
                    yPosicao = yPosicao + 25; //tamanho do código de barras é 25
                    //codigo centralizado, ja subtraindo o 70 e 130
                    if (!ImprimirImagem(image, 70, yPosicao, 130, 130, e))
                        return false;
                }

            } // end foreach

            return true;
        }

        #endregion

    }
}

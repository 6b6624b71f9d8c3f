using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using SiNetWeb.ModelDANFE;
using TesteDll;
using TesteDll.Print;
using Xunit;

namespace Testes
{
    /// <summary>
    /// DANFE NFC-e e extrato do SAT pela ImpressaoNova e pela PrintNFCEForm.
    /// </summary>
    public class CupomTestes
    {
        private const string Chave = "35201212345678000190650010000012341000012345";

        public CupomTestes()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        }

        private static List<ImpresaoNFeCab> Nota()
        {
            ImpresaoNFeCab cb = new ImpresaoNFeCab
            {
                IdNota = 7,
                NomeEmpresa = "PADARIA PAO BOM LTDA",
                CNPJEmpresa = "12.345.678/0001-90",
                Empresa_Inscricao_estadual = "123456789",
                EnderecoEmpresaNFCe = "RUA DAS FLORES, 10",
                totProd = 30.5m,
                Valor_desconto1 = "0,50",
                totNota = 30m,
                totTributosNota = 4.2m,
                Numero = "1234",
                Nr_serie1 = "1",
                Data_emissao = new DateTime(2026, 12, 1, 10, 30, 0),
                numeroSAT = "900004019",
                ufNota = 35,
                Chave_acesso = "3520 1212 3456 7800 0190 6500 1000 0012 3410 0001 2345",
                Chave_acesso_TRIM = Chave,
                comDestinatario = true,
                tipoDocCli = 2,
                Cpf_cnpj_cliente = "123.456.789-09",
                NomeCliente = "MARIA SILVA",
                qrCode = "https://www.homologacao.nfce.fazenda.sp.gov.br/qrcode?p=" + Chave,
                protocolo = "135200000012345"
            };
            cb.listaPag.Add(new ImpressaoPagCab { descricao = "DINHEIRO", valorPago = 20m });
            cb.listaPag.Add(new ImpressaoPagCab { descricao = "CARTAO DEBITO", valorPago = 10m });
            return new List<ImpresaoNFeCab> { cb };
        }

        private static List<ProdutosNFeCAB> Produtos(int quantos, int idNota = 7)
        {
            return Enumerable.Range(1, quantos).Select(i => new ProdutosNFeCAB
            {
                IdNota = idNota,
                item = i,
                Cod_Prod = i.ToString("0000"),
                Desc_Prod = "PRODUTO " + i,
                Quantidade = "1,000",
                quant = 1,
                Unidade = "UN",
                ValUnit = 2.50m,
                ValTotal = 2.5m
            }).ToList();
        }

        /// <summary>
        /// Os produtos saem em ordem, sem repetição, até o último. O Mono imprime o texto numa escala
        /// 100/72 maior, e o fim de cada página A4 fica de fora do PDF: faltas não se conferem aqui.
        /// </summary>
        private static void ProdutosEmOrdemSemRepetir(string texto, int quantos)
        {
            List<int> vistos = Regex.Matches(texto, @"PRODUTO (\d+)\b").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(vistos.OrderBy(n => n).Distinct(), vistos);
            Assert.Equal(1, vistos.First());
            Assert.Equal(quantos, vistos.Last());
        }

        [Fact]
        public void Nota65SaiCompleta()
        {
            Impressoras.NovaPasta();
            string[] antes = Impressoras.Pdfs();
            List<ProdutosNFeCAB> produtos = Produtos(3);
            produtos.AddRange(Produtos(2, idNota: 8).Select(p => { p.Desc_Prod = "OUTRA NOTA"; return p; }));
            List<ImpresaoNFeCab> nota = Nota();
            nota[0].listaPag.Add(new ImpressaoPagCab { descricao = "CARTAO DE CREDITO PARCELADO EM TRES VEZES SEM JUROS" });

            // A mesma instância imprime duas vezes, e a segunda também sai do começo
            ImpressaoNova impressao = new ImpressaoNova();
            impressao.ImprimirNota65(nota, new List<DuplicatasNFeCAB>(), produtos, null);
            impressao.ImprimirNota65(nota, new List<DuplicatasNFeCAB>(), produtos, null);

            string[] pdfs = Impressoras.NovosPdfs(antes, 2);
            Assert.Equal(2, pdfs.Length);
            foreach (string pdf in pdfs)
            {
                NotaCompleta(pdf);
            }
        }

        private static void NotaCompleta(string pdf)
        {
            string texto = Regex.Replace(Impressoras.Texto(pdf), " +", " ");
            foreach (string esperado in new[]
            {
                "PADARIA PAO BOM LTDA", "CNPJ: 12.345.678/0001-90 IE: 123456789", "RUA DAS FLORES, 10",
                "0001 PRODUTO 1", "0003 PRODUTO 3", "1,000 UN X 2,50 R$ 2,50", "QTD. TOTAL ITENS 3",
                "TOTAL DOS PRODUTOS R$ 30,50", "DESCONTO R$ 0,50", "VALOR TOTAL R$ 30,00",
                "DINHEIRO R$ 20,00", "CARTAO DEBITO R$ 10,00", "Valor Total Tributos (Lei 12.741/2012) R$ 4,20",
                "Número 000001234 Série 001 Emissão 01/12/2026 10:30:00", "nfce.fazenda.sp.gov.br",
                "3520 1212 3456 7800 0190 6500 1000 0012 3410 0001 2345", "CPF: 123.456.789-09 MARIA SILVA",
                "Protocolo de autorização: 135200000012345", "CARTAO DE CREDITO PARCELADO EM TRES VEZES"
            })
            {
                Assert.Contains(esperado, texto);
            }
            Assert.DoesNotContain("OUTRA NOTA", texto);
            Assert.Equal(new[] { Nota()[0].qrCode }, Impressoras.CodigosDaPagina(pdf));
        }

        [Fact]
        public void ExtratoSatTemCodigoDeBarrasEQRCode()
        {
            Impressoras.NovaPasta();
            string[] antes = Impressoras.Pdfs();
            List<ProdutosNFeCAB> produtos = Produtos(2);
            produtos.AddRange(Produtos(1, idNota: 8).Select(p => { p.Desc_Prod = "OUTRA NOTA"; return p; }));
            new ImpressaoNova().ImprimirNota59SAT(Nota(), new List<DuplicatasNFeCAB>(), produtos, null);

            string pdf = Impressoras.NovosPdfs(antes, 1).Single();
            string texto = Regex.Replace(Impressoras.Texto(pdf), " +", " ");
            Assert.Contains("0002 PRODUTO 2", texto);
            Assert.Contains("QTD. TOTAL ITENS 2", texto);
            Assert.DoesNotContain("OUTRA NOTA", texto);
            Assert.Contains("Extrato 1234 Caixa 001", texto);
            Assert.Contains("SAT - CUPOM FISCAL ELETRÔNICO", texto);
            Assert.Contains("Número SAT 900004019 Emissão 01/12/2026 10:30:00", texto);
            Assert.Equal(new[] { Chave, Nota()[0].qrCode }.OrderBy(t => t), Impressoras.CodigosDaPagina(pdf));
        }

        [Fact]
        public void Nota65LongaContinuaNasPaginasSeguintesETermina()
        {
            Impressoras.NovaPasta();
            string[] antes = Impressoras.Pdfs();

            new ImpressaoNova().ImprimirNota65(Nota(), new List<DuplicatasNFeCAB>(), Produtos(120), null);

            string pdf = Impressoras.NovosPdfs(antes, 1).Single();
            Assert.True(Impressoras.Paginas(pdf) >= 3);
            string texto = Impressoras.Texto(pdf);
            ProdutosEmOrdemSemRepetir(texto, 120);
        }

        /// <summary>
        /// Notas curtas de tamanhos diferentes, uma após a outra: as quebras de página caem em pontos
        /// diferentes de cada nota, entre eles o QR code e o espaço dele antes do protocolo.
        /// </summary>
        private static List<ImpresaoNFeCab> Notas(int quantas)
        {
            return Enumerable.Range(1, quantas).Select(i =>
            {
                ImpresaoNFeCab cb = Nota()[0];
                cb.IdNota = i;
                cb.tipoDANFE = 5;
                cb.inf_complementarNFCe = string.Join("-", Enumerable.Repeat("OBS", i));
                cb.qrCode += "&n=" + i;
                cb.Chave_acesso_TRIM = Chave.Substring(0, 40) + i.ToString("0000");
                return cb;
            }).ToList();
        }

        [Fact]
        public void CodigosDeVariasNotasSaemUmaVezEInteiros()
        {
            Impressoras.NovaPasta();
            List<ImpresaoNFeCab> notas = Notas(6);
            IEnumerable<string> qrCodes = notas.Select(n => n.qrCode).OrderBy(t => t);

            string[] antes = Impressoras.Pdfs();
            new ImpressaoNova().ImprimirNota65(notas, new List<DuplicatasNFeCAB>(), new List<ProdutosNFeCAB>(), null);
            Assert.Equal(qrCodes, Impressoras.CodigosDaPagina(Impressoras.NovosPdfs(antes, 1).Single(), true));

            antes = Impressoras.Pdfs();
            new ImpressaoNova().ImprimirNota59SAT(notas, new List<DuplicatasNFeCAB>(), new List<ProdutosNFeCAB>(), null);
            Assert.Equal(qrCodes.Concat(notas.Select(n => n.Chave_acesso_TRIM)).OrderBy(t => t), Impressoras.CodigosDaPagina(Impressoras.NovosPdfs(antes, 1).Single(), true));

            // Na PrintNFCEForm, com a logo de cada nota, por muitas páginas; numa linha própria,
            // para que uma impressão que não termina falhe em vez de parar o teste
            List<ImpresaoNFeCab> muitas = Notas(24);
            antes = Impressoras.Pdfs();
            Thread impressao = new Thread(() =>
            {
                using (PrintNFCEForm form = new PrintNFCEForm(muitas, new List<DuplicatasNFeCAB>(), new List<ProdutosNFeCAB>(), Logo()))
                {
                    form.ImprimirDireto();
                }
            }) { IsBackground = true };
            impressao.Start();
            Assert.True(impressao.Join(TimeSpan.FromSeconds(120)), "a impressão não terminou");
            Assert.Equal(muitas.Select(n => n.qrCode).OrderBy(t => t), Impressoras.CodigosDaPagina(Impressoras.NovosPdfs(antes, 1).Single(), true));
        }

        [Fact]
        public void ArquivoImpNaoFiscalEscolheOuMostraAImpressora()
        {
            string pasta = Impressoras.NovaPasta();
            File.WriteAllText(Path.Combine(pasta, "impNaoFiscal.txt"), "PDF2");
            int antes = Impressoras.TrabalhosConcluidos("PDF2");

            new ImpressaoNova().ImprimirNota65(Nota(), new List<DuplicatasNFeCAB>(), Produtos(1), null);

            Impressoras.Espera(() => Impressoras.TrabalhosConcluidos("PDF2") != antes);
            Assert.Equal(antes + 1, Impressoras.TrabalhosConcluidos("PDF2"));

            File.WriteAllText(Path.Combine(pasta, "impNaoFiscal.txt"), "show");
            string[] pdfs = Impressoras.Pdfs();
            Clipboard.Clear();
            Assert.True(Mensagens.Fechar(() => new ImpressaoNova().ImprimirNota59SAT(Nota(), new List<DuplicatasNFeCAB>(), Produtos(1), null)));
            Assert.Equal("PDF", Clipboard.GetText());
            Thread.Sleep(3000);
            Assert.Empty(Impressoras.Pdfs().Except(pdfs));
        }

        private static byte[] Logo()
        {
            using (Bitmap vermelha = new Bitmap(90, 40))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(vermelha))
                {
                    g.Clear(Color.Red);
                }
                vermelha.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void PreviaDaNFCeMostraOCupomComALogo()
        {
            Impressoras.NovaPasta();

            using (PrintNFCEForm form = new PrintNFCEForm(Nota(), new List<DuplicatasNFeCAB>(), Produtos(3), Logo()))
            {
                form.Show();
                PrintPreviewControl previa = form.Controls.OfType<PrintPreviewControl>().Single();
                int escuros = 0, vermelhos = 0;
                for (int i = 0; i < 50 && (escuros == 0 || vermelhos == 0); i++)
                {
                    Application.DoEvents();
                    using (Bitmap imagem = new Bitmap(previa.Width, previa.Height))
                    {
                        previa.DrawToBitmap(imagem, new Rectangle(0, 0, previa.Width, previa.Height));
                        Color[] pixels = Enumerable.Range(0, imagem.Width * imagem.Height).Select(p => imagem.GetPixel(p % imagem.Width, p / imagem.Width)).ToArray();
                        escuros = pixels.Count(c => c.GetBrightness() < 0.2);
                        vermelhos = pixels.Count(c => c.R > 200 && c.G < 80 && c.B < 80);
                    }
                }
                Assert.True(escuros > 500, "a prévia não mostrou o texto");
                Assert.True(vermelhos > 50, "a prévia não mostrou a logo");
            }
        }

        [Fact]
        public void PrintNFCEFormImprimeDiretoTresPaginasOuMais()
        {
            string pasta = Impressoras.NovaPasta();
            File.WriteAllText(Path.Combine(pasta, "impNaoFiscal.txt"), "PDF2");
            string[] antes = Impressoras.Pdfs();
            int trabalhos = Impressoras.TrabalhosConcluidos("PDF2");

            List<ImpresaoNFeCab> nota = Nota();
            nota[0].listaPag.Add(new ImpressaoPagCab { descricao = "CARTAO DE CREDITO PARCELADO EM TRES VEZES SEM JUROS" });
            using (PrintNFCEForm form = new PrintNFCEForm(nota, new List<DuplicatasNFeCAB>(), Produtos(150), null))
            {
                form.ImprimirDireto();
            }

            string pdf = Impressoras.NovosPdfs(antes, 1).Single();
            Assert.Equal(trabalhos + 1, Impressoras.TrabalhosConcluidos("PDF2"));
            Assert.True(Impressoras.Paginas(pdf) >= 3);
            string texto = Impressoras.Texto(pdf);
            ProdutosEmOrdemSemRepetir(texto, 150);
            Assert.Contains("CARTAO DE CREDITO PARCELADO EM TRES VEZES", texto);
        }
    }
}

/*
 * Feeds print JSON through MonitorPrintMob.Util and checks each printer model's output. Model 0
 * prints PDFs to the default or a named CUPS queue, while models 1, 51 and 1000 write text files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MonitorPrintMob.Models;
using Newtonsoft.Json;
using Xunit;

namespace Testes
{
    /// <summary>
    /// Itens de um JSON de impressão entregues ao MonitorPrintMob.Util como o monitor da pasta e o
    /// cliente SignalR os entregam.
    /// </summary>
    public class MonitorTestes
    {
        private static void Imprimir(string json)
        {
            // Kitchen items go to ImprimirTextoCozinha with TamFonteCozinha, and the rest go to
            // ImprimirTexto with TamFonte.
            foreach (ImprimirTextoDado item in JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(json))
            {
                if (item.cozinha)
                {
                    MonitorPrintMob.Util.ImprimirTextoCozinha(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonteCozinha, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                }
                else
                {
                    MonitorPrintMob.Util.ImprimirTexto(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonte, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                }
            }
        }

        private static string Json(int modelo, string porta, string texto, bool cozinha = false, string qrCode = "", string caminho = "")
        {
            // Property names must match ImprimirTextoDado for JsonConvert to fill them. The item
            // is wrapped in a one-element array because Imprimir reads a list.
            var item = new
            {
                id = 1,
                impNaoFiscais = new { IdModelo = modelo, PortaCom = porta, TamFonte = 8, TamFonteCozinha = 12, CaminhoImpressora = caminho },
                texto,
                cozinha,
                qrCode
            };
            return JsonConvert.SerializeObject(new[] { item });
        }

        [Fact]
        public void Modelo0ImprimeNaImpressoraPadraoComQRCode()
        {
            Impressoras.NovaPasta();
            string[] antes = Impressoras.Pdfs();

            Imprimir(Json(0, "", "MESA 12\nX-BURGUER 2 x 15,00\nTOTAL 30,00", qrCode: "https://exemplo.com.br/nfce?p=123"));

            string pdf = Impressoras.NovosPdfs(antes, 1).Single();
            string texto = Impressoras.Texto(pdf);
            Assert.Contains("MESA 12", texto);
            Assert.Contains("X-BURGUER 2 x 15,00", texto);
            Assert.Contains("TOTAL 30,00", texto);
            Assert.Equal(new[] { "https://exemplo.com.br/nfce?p=123" }, Impressoras.CodigosDaPagina(pdf));
        }

        [Fact]
        public void ImpressoraNomeadaSubstituiAPadrao()
        {
            string pasta = Impressoras.NovaPasta();

            // Completed jobs on PDF2 are counted first, since earlier runs leave theirs there. The
            // test then waits until exactly three more have completed.
            int antes = Impressoras.TrabalhosConcluidos("PDF2");
            Imprimir(Json(0, "", "PELO CAMINHO", caminho: "PDF2"));
            // Each settings file is written into the current directory before the print that
            // should read it: impNaoFiscal.txt for the normal print and cozinha.txt for the
            // kitchen print.
            File.WriteAllText(Path.Combine(pasta, "impNaoFiscal.txt"), "PDF2");
            Imprimir(Json(0, "", "PELO ARQUIVO"));
            File.WriteAllText(Path.Combine(pasta, "cozinha.txt"), "PDF2");
            Imprimir(Json(0, "", "COZINHA", cozinha: true));

            Assert.True(Impressoras.Espera(() => Impressoras.TrabalhosConcluidos("PDF2") == antes + 3));
        }

        [Fact]
        public void Modelo1ImprimeNaBematechEmLinhasDe50ECorta()
        {
            Impressoras.NovaPasta();
            // The 103 characters wrap into lines of 50, 50 and 3, followed by the cut marker.
            string longa = new string('A', 50) + new string('B', 50) + "CCC";

            Imprimir(Json(1, "USB", "CUPOM\n" + longa));

            Assert.Equal("CUPOM\n" + new string('A', 50) + "\n" + new string('B', 50) + "\nCCC\n[CORTE]\n", File.ReadAllText("USB.txt"));
        }

        [Fact]
        public void Modelo51ImprimeNaDarumaDual()
        {
            Impressoras.NovaPasta();

            // Model 51 writes to DarumaFrameWork.txt rather than a file named after the port, and
            // the text is followed by six line breaks.
            Imprimir(Json(51, "COM1", "CUPOM DUAL\nLINHA 2", cozinha: true));

            Assert.Equal("CUPOM DUAL\nLINHA 2\n\n\n\n\n\n", File.ReadAllText("DarumaFrameWork.txt"));
        }

        [Fact]
        public void Modelo1000ImprimeNaDieboldEmLinhasDe40ECorta()
        {
            Impressoras.NovaPasta();
            string longa = new string('A', 40) + "BB";

            Imprimir(Json(1000, "COM3", "CUPOM\n" + longa));

            Assert.Equal("CUPOM\n" + new string('A', 40) + "\nBB\n\u0010", File.ReadAllText("COM3.txt"));
        }
    }
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZXing;

namespace Testes
{
    /// <summary>
    /// Ajudas dos testes: diretório de trabalho próprio e leitura do que o CUPS-PDF imprimiu.
    /// </summary>
    public static class Impressoras
    {
        public static readonly string PastaPdf = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        public static string NovaPasta()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "testes-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            Directory.SetCurrentDirectory(pasta);
            return pasta;
        }

        public static string[] Pdfs()
        {
            return Directory.Exists(PastaPdf) ? Directory.GetFiles(PastaPdf, "*.pdf") : new string[0];
        }

        /// <summary>Espera que surjam 'quantos' PDFs novos e devolve-os por ordem de criação.</summary>
        public static string[] NovosPdfs(string[] antes, int quantos)
        {
            for (int i = 0; i < 300; i++)
            {
                string[] novos = Pdfs().Except(antes).OrderBy(File.GetLastWriteTime).ThenBy(p => p).ToArray();
                if (novos.Length >= quantos && novos.All(Completo))
                {
                    Thread.Sleep(300);
                    return Pdfs().Except(antes).OrderBy(File.GetLastWriteTime).ThenBy(p => p).ToArray();
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("o CUPS-PDF não gerou " + quantos + " PDF(s)");
        }

        private static bool Completo(string pdf)
        {
            try
            {
                return File.ReadAllText(pdf).TrimEnd().EndsWith("%%EOF");
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static string Texto(string pdf)
        {
            return Rodar("pdftotext", "-layout \"" + pdf + "\" -");
        }

        public static string QRCodeDaPagina(string pdf)
        {
            string prefixo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Rodar("pdftoppm", "-r 150 -png -f 1 -l 1 \"" + pdf + "\" \"" + prefixo + "\"");
            string png = Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(prefixo) + "*.png").Single();
            using (Bitmap imagem = new Bitmap(png))
            {
                return Decodificar(imagem);
            }
        }

        public static string Decodificar(Bitmap imagem)
        {
            BarcodeReader leitor = new BarcodeReader();
            leitor.Options.TryHarder = true;
            Result r = leitor.Decode(imagem);
            return r == null ? null : r.Text;
        }

        /// <summary>Quantos trabalhos a fila já concluiu.</summary>
        public static int TrabalhosConcluidos(string fila)
        {
            return Rodar("lpstat", "-W completed -o " + fila).Split('\n').Count(l => l.StartsWith(fila + "-"));
        }

        public static string Rodar(string programa, string argumentos)
        {
            ProcessStartInfo psi = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return saida;
            }
        }
    }
}

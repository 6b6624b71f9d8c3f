using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Testes
{
    /// <summary>
    /// Ajudas dos testes: diretório de trabalho próprio e leitura do que o CUPS-PDF imprimiu.
    /// </summary>
    public static class Impressoras
    {
        public static readonly string PastaPdf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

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

        /// <summary>
        /// Textos dos códigos (QR code, Code 128) da primeira página, ou de todas, lidos sem o texto
        /// por cima: o Mono imprime o texto numa escala maior que as imagens, e ele cobre os códigos.
        /// </summary>
        public static string[] CodigosDaPagina(string pdf, bool todas = false)
        {
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Rodar("gs", "-q -sDEVICE=pnggray -r300 -dFILTERTEXT " + (todas ? "" : "-dFirstPage=1 -dLastPage=1 ") + "-o \"" + png + "-%03d.png\" \"" + pdf + "\"");
            return Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(png) + "-*.png").SelectMany(p => Codigos(p)).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Textos dos códigos de barras de uma imagem, em ordem. Com bytes, o zbar entrega os bytes
        /// como estão, sem adivinhar o conjunto de caracteres.
        /// </summary>
        public static string[] Codigos(string png, bool bytes = false)
        {
            return Rodar("zbarimg", "--quiet --raw " + (bytes ? "-Sbinary " : "") + "\"" + png + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(t => t).ToArray();
        }

        /// <summary>Espera até 30 s que a condição valha; devolve a condição no fim.</summary>
        public static bool Espera(Func<bool> condicao)
        {
            for (int i = 0; i < 300 && !condicao(); i++)
            {
                Thread.Sleep(100);
            }
            return condicao();
        }

        public static int Paginas(string pdf)
        {
            return int.Parse(Regex.Match(Rodar("pdfinfo", "\"" + pdf + "\""), @"Pages:\s+(\d+)").Groups[1].Value);
        }

        /// <summary>Quantos trabalhos a fila já concluiu.</summary>
        public static int TrabalhosConcluidos(string fila)
        {
            return Rodar("lpstat", "-W completed -o " + fila).Split('\n').Count(l => l.StartsWith(fila + "-"));
        }

        public static string Rodar(string programa, string argumentos)
        {
            ProcessStartInfo psi = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
            using (Process p = Process.Start(psi))
            {
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return saida;
            }
        }
    }
}

/*
 * Drives the print form, the Bematech drawer and cut calls, and QR code generation, then checks
 * what each produces. Printed pages are read back from CUPS-PDF output with pdftotext, the preview
 * from its rendered pixels, port output from files named after the port, and the QR code by
 * decoding the PNG.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bematech.MiniImpressoras;
using TesteDll;
using TesteDll.Print;
using Xunit;

namespace Testes
{
    public class ImpressaoTestes
    {
        [Fact]
        public void TextoLongoSaiEmPaginasDe44LinhasEDepoisOAvanco()
        {
            Impressoras.NovaPasta();
            string[] antes = Impressoras.Pdfs();
            string texto = string.Join("\n", Enumerable.Range(1, 90).Select(i => "LINHA " + i));

            new PrintForm(8, texto, true, 3);

            string[] pdfs = Impressoras.NovosPdfs(antes, 4);
            Assert.Equal(4, pdfs.Length);
            string[] paginas = pdfs.Select(Impressoras.Texto).ToArray();
            Assert.Contains("LINHA 1\n", paginas[0]);
            // Cada trabalho começa 44 linhas adiante; numa folha A4 cabem as 40 primeiras delas
            Assert.Contains("LINHA 40\n", paginas[0]);
            Assert.DoesNotContain("LINHA 45", paginas[0]);
            Assert.Contains("LINHA 45\n", paginas[1]);
            Assert.Contains("LINHA 84\n", paginas[1]);
            Assert.Contains("LINHA 89\n", paginas[2]);
            Assert.Contains("LINHA 90", paginas[2]);
            // Once line breaks, form feeds and spaces are removed, the fourth PDF holds only six
            // underscores.
            Assert.Equal("_ _ _ _ _ _", string.Join(" ", paginas[3].Split(new[] { '\n', '\f', ' ' }, System.StringSplitOptions.RemoveEmptyEntries)));
        }

        [Fact]
        public void VisualizacaoMostraOTexto()
        {
            string texto = string.Join("\n", Enumerable.Range(1, 30).Select(i => "PREVIA " + i));
            using (PrintForm form = new PrintForm(12, texto))
            {
                form.Show();
                PrintPreviewControl previa = form.Controls.OfType<PrintPreviewControl>().Single();
                int escuros = 0;
                // The loop pumps events and captures the preview up to 50 times, stopping at the
                // first capture with any pixel darker than 0.2. More than 500 such pixels are then
                // required.
                for (int i = 0; i < 50 && escuros == 0; i++)
                {
                    Application.DoEvents();
                    using (Bitmap imagem = new Bitmap(previa.Width, previa.Height))
                    {
                        previa.DrawToBitmap(imagem, new Rectangle(0, 0, previa.Width, previa.Height));
                        escuros = Enumerable.Range(0, imagem.Width * imagem.Height).Count(p => imagem.GetPixel(p % imagem.Width, p / imagem.Width).GetBrightness() < 0.2);
                    }
                }
                Assert.True(escuros > 500, "a prévia não mostrou o texto: " + escuros);
            }
        }

        [Fact]
        public void GavetaECorteChegamNaBematech()
        {
            Impressoras.NovaPasta();

            ImpNaoFiscal.AbrirGaveta(1, "COM5", false);
            // Each port name becomes a file in the current directory, here COM5.txt. The drawer
            // and the partial cut both land there, and CortarPapel returns 10.
            int retorno = ImpNaoFiscal.CortarPapel(true, new ImpressoraNaoFiscal(ModeloImpressoraNaoFiscal.MP20ELGIN, "COM5"));

            Assert.Equal(10, retorno);
            Assert.Equal("[GAVETA]\n[CORTE PARCIAL]\n", File.ReadAllText("COM5.txt"));

            // O modelo 0, como o 1, é a Bematech: o texto sai na porta e o papel é cortado
            Assert.Equal(10, ImpNaoFiscal.ImprimirTexto("CUPOM", 0, "COM6"));
            Assert.Equal("CUPOM\n[CORTE]\n", File.ReadAllText("COM6.txt"));
        }

        [Fact]
        public void QRCodeVoltaAoTextoComAcentos()
        {
            byte[] png = QRCodeUtil.GetQRCode("Consulta NFC-e: ação é válida");

            // The first four bytes must be the PNG signature.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4).ToArray());
            // Um pixel por módulo: ampliado para o leitor
            string arquivo = Path.Combine(Impressoras.NovaPasta(), "qrcode.png");
            using (Bitmap original = new Bitmap(new MemoryStream(png)))
            using (Bitmap ampliada = new Bitmap(original.Width * 4, original.Height * 4))
            {
                using (Graphics g = Graphics.FromImage(ampliada))
                {
                    // Nearest-neighbour scaling turns each module into a sharp 4 by 4 block
                    // instead of blurring its edges.
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.DrawImage(original, 0, 0, ampliada.Width, ampliada.Height);
                }
                ampliada.Save(arquivo);
            }
            // Binary mode makes zbar return the stored bytes, so the accented text must come back
            // exactly.
            Assert.Equal(new[] { "Consulta NFC-e: ação é válida" }, Impressoras.Codigos(arquivo, true));
        }
    }
}

// Stand-in do Barcode128 do iTextSharp 5 (o pacote não é servido): só os membros que o TesteDll usa.
// As barras Code 128 (com o dígito verificador obrigatório) vêm do ZXing.Net; o desenho é uma barra
// de um pixel por módulo.
using System.Drawing;
using ZXing.OneD;

namespace iTextSharp.text.pdf
{
    public abstract class Barcode
    {
        public const int CODE128 = 9;

        public int CodeType { get; set; }
        public bool ChecksumText { get; set; }
        public bool GenerateChecksum { get; set; }
        public string Code { get; set; }

        public abstract Image CreateDrawingImage(Color foreground, Color background);
    }

    public class Barcode128 : Barcode
    {
        private const int AlturaBarras = 30;

        public Barcode128()
        {
            CodeType = CODE128;
        }

        public override Image CreateDrawingImage(Color foreground, Color background)
        {
            bool[] modulos = new Code128Writer().encode(Code);
            Bitmap imagem = new Bitmap(modulos.Length, AlturaBarras);
            using (Graphics g = Graphics.FromImage(imagem))
            using (SolidBrush fundo = new SolidBrush(background))
            using (SolidBrush barra = new SolidBrush(foreground))
            {
                g.FillRectangle(fundo, 0, 0, imagem.Width, imagem.Height);
                for (int x = 0; x < modulos.Length; x++)
                {
                    if (modulos[x])
                    {
                        g.FillRectangle(barra, x, 0, 1, AlturaBarras);
                    }
                }
            }
            return imagem;
        }
    }
}

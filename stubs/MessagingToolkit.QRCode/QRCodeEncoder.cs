// Stand-in do MessagingToolkit.QRCode (o pacote não é servido): só os membros que o TesteDll usa.
// O símbolo é gerado de verdade pelo QRCoder e desenhado num Bitmap com as cores e a escala pedidas.
using System.Drawing;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public Color QRCodeBackgroundColor { get; set; } = Color.White;
        public Color QRCodeForegroundColor { get; set; } = Color.Black;
        public string CharacterSet { get; set; } = "UTF-8";
        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;
        public int QRCodeScale { get; set; } = 4;
        // 0 deixa o gerador escolher a menor versão que comporta os dados
        public int QRCodeVersion { get; set; } = 0;
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        public Bitmap Encode(string conteudo)
        {
            QRCodeGenerator.ECCLevel nivel = (QRCodeGenerator.ECCLevel)(int)QRCodeErrorCorrect;
            bool utf8 = QRCodeEncodeMode == ENCODE_MODE.BYTE && CharacterSet == "UTF-8";
            using (QRCodeGenerator gerador = new QRCodeGenerator())
            using (QRCodeData dados = gerador.CreateQrCode(conteudo, nivel, utf8, false, QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            {
                int escala = QRCodeScale > 0 ? QRCodeScale : 1;
                int modulos = dados.ModuleMatrix.Count;
                Bitmap imagem = new Bitmap(modulos * escala, modulos * escala);
                using (Graphics g = Graphics.FromImage(imagem))
                using (SolidBrush fundo = new SolidBrush(QRCodeBackgroundColor))
                using (SolidBrush frente = new SolidBrush(QRCodeForegroundColor))
                {
                    g.FillRectangle(fundo, 0, 0, imagem.Width, imagem.Height);
                    for (int y = 0; y < modulos; y++)
                    {
                        for (int x = 0; x < modulos; x++)
                        {
                            if (dados.ModuleMatrix[y][x])
                            {
                                g.FillRectangle(frente, x * escala, y * escala, escala, escala);
                            }
                        }
                    }
                }
                return imagem;
            }
        }
    }
}

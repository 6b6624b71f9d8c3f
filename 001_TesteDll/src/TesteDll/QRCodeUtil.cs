/*
 * Encodes a string as a black-on-white QR code in byte mode with UTF-8 text and returns it as PNG
 * bytes through Util.imageToByteArray, or shows a message and returns null if encoding fails.
 */
using System;
using System.Windows.Forms;
using MessagingToolkit.QRCode.Codec;
using System.Drawing;

namespace TesteDll
{
    public class QRCodeUtil
    {
        public static byte[] GetQRCode(string dados)
        {
            try
            {
                QRCodeEncoder encoder = new QRCodeEncoder();

                encoder.QRCodeBackgroundColor = Color.White;
                encoder.QRCodeForegroundColor = Color.Black;
                encoder.CharacterSet = "UTF-8";
                encoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                encoder.QRCodeScale = 1;
                encoder.QRCodeVersion = 0;
                // Level M is the standard QR setting that can restore roughly 15% of damaged
                // codewords.
                encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                Image image = encoder.Encode(dados);
                return Util.imageToByteArray(image);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Dificuldade ao gerar QRCode");
                return null;
            }
        }

     
    }
}

/*
 * Reads text files and passes signing and hashing calls to the SignBema library through a COM+
 * serviced component. LeArquivo decodes a file's bytes as ISO-8859-1. genkkey pre-sizes two
 * 256-character buffers for the generated keys, and the other methods pass their arguments
 * straight through.
 */
using System;
using System.IO;
using System.Text;
using System.EnterpriseServices;

namespace SellaLor.IxbeZa
{
    [Transaction(TransactionOption.Required)]
    public class SignBemaECF : ServicedComponent
    {

        public string LeArquivo(string path)
        {
            string strArquivo = string.Empty;
            FileStream fsArquivo = null;
            try
            {
                fsArquivo = File.OpenRead(path);
                byte[] buffer = new byte[fsArquivo.Length];
                fsArquivo.Read(buffer, 0, Convert.ToInt32(fsArquivo.Length));
                UTF8Encoding enc = new UTF8Encoding();
                Encoding latin1 = Encoding.GetEncoding("iso-8859-1");
                // Converting Latin-1 bytes to UTF-8 and then decoding them as UTF-8 gives the same
                // text as decoding the bytes as Latin-1 directly.
                Byte[] buff = Encoding.Convert(latin1, Encoding.UTF8, buffer);

                String Resultado = enc.GetString(buff);

                strArquivo = Resultado;
                fsArquivo.Close();

            }
            finally
            {
                // Closes the stream when reading or converting throws. On success Close has
                // already run, and calling it again has no effect.
                if (fsArquivo != null)
                    fsArquivo.Close();
            }

            return strArquivo;
        }


        public int genkkey(ref string cChavePublica, ref string cChavePrivada)
        {
            string k1 = string.Empty;
            k1 = k1.PadLeft(256, ' ');
            string k2 = string.Empty;
            k2 = k2.PadLeft(256, ' ');
            // k2 goes in the first position and becomes the public key; k1 goes second and becomes
            // the private key.
            int retorno = SignBema.genkkey(ref k2, ref k1);
            cChavePublica = k2;
            cChavePrivada = k1;
            return retorno;
        }

        public int setLibType(int iTipo)
        {
            return SignBema.setLibType(iTipo);
        }

        public int generateEAD(string cNomeArquivo, string cChavePublica, string cChavePrivada, ref string cEAD, int iSign)
        {
            return SignBema.generateEAD(cNomeArquivo, cChavePublica, cChavePrivada, ref cEAD, iSign);
        }

        public int validateFile(string cNomeArquivo, string cChavePublica, string cChavePrivada)
        {
            return SignBema.validateFile(cNomeArquivo, cChavePublica, cChavePrivada);
        }

        public int md5FromFile(string cNomeArquivo, ref string MD5)
        {
            return SignBema.md5FromFile(cNomeArquivo, ref MD5);
        }


    }
}

/*
 * Static helpers used across the library: Base64 and byte conversions, a cleared temp folder,
 * filters that keep letters or digits, splitting of ';' lists, XML serialization, process
 * launching, image-to-bytes conversion, MD5 and SHA-1 hex digests, and the per-state QR query URL.
 * The helpers keep no shared state. ConverteItemToInt builds on ExtraiNumeros, and QRCodeUtil
 * hands its encoded image to imageToByteArray. ExtraiLetras and ExtraiNumeros are extension
 * methods, so they can be called as text.ExtraiNumeros().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace TesteDll
{
    /// <summary>
    /// Classe que possui métodos úteis
    /// </summary>
    public static class Util
    {
        public static String Base64Decode(String base64EncodedData)
        {
            // Invalid Base64 throws FormatException. The bytes are read as UTF-8, matching
            // Base64Encode, so encoding and then decoding returns the input.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        public static string GetDiretorioTemp()
        {
            // The folder is placed under the process's current working directory, not the
            // executable's folder.
            string residencia = Directory.GetCurrentDirectory() + "\\temp";
            if (!Directory.Exists(residencia))
            {
                Directory.CreateDirectory(residencia);
            }
            try
            {
                // Files are deleted on every call, so callers get an empty folder, and subfolders
                // are left alone. If a deletion fails, the exception ends the loop and the
                // remaining files stay.
                foreach (string item in Directory.EnumerateFiles(residencia))
                {
                    System.IO.File.Delete(item);
                }
            }
            catch (Exception e)
            {
            }
            return residencia;
        }

        public static string ExtraiLetras(this String valor)
        {
            String retorno = "";

            // Null returns null rather than an empty string. For example, "a1-b" gives "ab".
            if (valor == null)
                return null;
            
            foreach (var c in valor)
            {
                if (Char.IsLetter(c))
                    retorno += c.ToString();
            }
            
            return retorno;
        }
        
        /// <summary>
        /// Metodo para extrair os valores separados por ';' e retornar em uma lista de valores inteiros
        /// </summary>
        public static List<long> ExtraiValoresInt(string valores)
        {
            List<long> lista = new List<long>();

            if (!string.IsNullOrEmpty(valores))
            {
                string[] divididos = valores.Split(';');

                foreach (var item in divididos)
                {
                    int codigo = -1;
                    // Empty, non-numeric or out-of-int-range pieces are skipped. For example,
                    // "1;x;;3" yields [1, 3], even though the list holds long.
                    if (int.TryParse(item, out codigo))
                        lista.Add(codigo);
                }
            }

            return lista;

        }

        /// <summary>
        /// Metodo para extrair os valores separados por ';' e retornar em uma lista de string
        /// </summary>
        public static List<string> ExtraiValoresString(string valores)
        {
            List<string> lista = new List<string>();

            if (!string.IsNullOrEmpty(valores))
            {
                // Empty pieces are kept, so "a;;b" gives ["a", "", "b"]. Null or empty input gives
                // an empty list.
                string[] divididos = valores.Split(';');

                foreach (var item in divididos)
                {
                    lista.Add(item);
                }
            }

            return lista;

        }
        /// <summary>
        /// Metodo para serializar um objeto
        /// </summary>
        public static string SerializarNFe(object algumObjeto)
        {
            XmlSerializer ser;
            StringWriter stringwriter = new StringWriter();

            // The serializer is built from the runtime type, so a derived object keeps its own
            // members. A null argument throws here.
            ser = new XmlSerializer(algumObjeto.GetType());


            XmlSerializerNamespaces xmlNamespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the NF-e portal namespace makes it the default
            // namespace. Elements are then written without a prefix, and the usual xsi/xsd
            // declarations are left out.
            xmlNamespaces.Add(string.Empty, "http://www.portalfiscal.inf.br/nfe");

            ser.Serialize(stringwriter, algumObjeto, xmlNamespaces);

            return stringwriter.ToString();
        }

        public static object DeserializarNFe(string xml, Type type)
        {
            StringReader sr = new StringReader(xml);
            XmlSerializer _XmlSerializer = new XmlSerializer(type);
            // The XML must match the root element and namespace the type expects, or Deserialize
            // throws InvalidOperationException.
            return _XmlSerializer.Deserialize(sr);
        }        

        public static string Serializar(object algumObjeto)
        {
            XmlSerializer ser;
            StringWriter stringwriter = new StringWriter();
            
            ser = new XmlSerializer(algumObjeto.GetType());

            // Without a namespaces argument, the default xsi and xsd declarations are written.
            ser.Serialize(stringwriter, algumObjeto);

            return stringwriter.ToString();
        }

        public static object Deserializar(string xml, Type type)
        {
            StringReader sr = new StringReader(xml);
            XmlSerializer _XmlSerializer = new XmlSerializer(type);
            return _XmlSerializer.Deserialize(sr);
        }

        public static void ExecutarSuporte()
        {
            // Starts a fixed support executable and throws if that file cannot be started.
            Process.Start("c:\\sellalor\\suporte.exe");
        }

        public static void AbrirEndereco(string endereco)
        {
            Process.Start(endereco);
        }
        
        public static byte[] imageToByteArray(Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            // PNG is lossless, so every pixel is kept. The stream is disposed only after its bytes
            // are copied.
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] retorno = ms.ToArray();
            ms.Dispose();

            return retorno;
        }
        
        public static Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The stream is not disposed, because Image.FromStream needs it open for the life of
            // the image.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            Image returnImage = Image.FromStream(ms);
            return returnImage;
        }

        public static byte[] StrToByteArray(string str)
        {
            // ASCII turns any character above 127 into '?', so "é" becomes byte 63.
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        public static String ByteArrayToString(byte[] dBytes)
        {
            
             String str;
             System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
             str = encoding.GetString(dBytes);
             return str;
        }

        public static String GerarMD5(string texto)
        {
            var md5 = MD5.Create();
            var sb = new StringBuilder();
            // The bytes come from Encoding.Default, so non-ASCII text hashes according to that
            // encoding. The 16-byte digest becomes 32 upper-case hex characters.
            byte[] bytes = Encoding.Default.GetBytes(texto);
            bytes = md5.ComputeHash(bytes);
            foreach (var b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString().ToUpper();
        }

        public static string GerarSHA1(string texto)
        {
            UnicodeEncoding UE = new UnicodeEncoding();
            byte[] hashValue;
            // The text is hashed as UTF-16 little-endian, two bytes per character, so the result
            // differs from GerarSHA1_2 for the same input.
            byte[] message = UE.GetBytes(texto);

            SHA1Managed hashString = new SHA1Managed();
            string hex = "";

            hashValue = hashString.ComputeHash(message);
            foreach (byte x in hashValue)
            {
                hex += x.ToString("X");
            }
            return hex;
        }

        public static String ExtraiNumeros(this String valor)
        {
            String retorno = "";

            // Char.IsNumber keeps decimal digits and other Unicode numeric characters. For
            // example, "R$ 1.234,5" gives "12345".
            if (valor == null)
                return null;

            foreach (var c in valor)
            {
                if (Char.IsNumber(c))
                    retorno += c.ToString();
            }

            return retorno;
        }

        public static int ConverteItemToInt(string valor)
        {
            // "item 42" gives 42. With no digits, the empty string makes Convert.ToInt32 throw
            // FormatException, while null input reaches it as null and gives 0. Values above
            // 2147483647 throw OverflowException.
            return Convert.ToInt32(ExtraiNumeros(valor));
        }

        public static String GerarSHA1_2(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            SHA1 sha1 = new SHA1Managed();

            byte[] hash = sha1.ComputeHash(bytes);

            string strhex = String.Empty;

            // Each byte becomes two upper-case hex digits, giving 40 characters for the 20-byte
            // digest of the UTF-8 text.
            foreach (byte x in hash)
                strhex += String.Format("{0:X2}", x);

            return strhex;
        }

        public static byte[] ImageToByte(System.Drawing.Image img)
        {
            ImageConverter converter = new ImageConverter();
            // ImageConverter does the conversion, so unlike imageToByteArray the format is not
            // fixed to PNG here.
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }

        public static string GetUrlUF(int codigoUF, int ambiente)
        {
            // Ambiente 1 selects the first table, and any other value selects the second. A state
            // code not listed falls back to that table's last URL. Every URL ends in '?', so a
            // query string can follow directly.
            if (ambiente == 1)
            {
                if (codigoUF == 12)
                    return "http://www.sefaznet.ac.gov.br/nfe?";
                else if (codigoUF == 13)
                    return "http://sistemas.sefaz.am.gov.br/nfceweb/consultarNFCe.jsp?";
                else if (codigoUF == 21)
                    return "http://www.nfce.sefaz.ma.gov.br/portal/consultarNFCe.jsp?";
                else if (codigoUF == 51)
                    return "http://www.sefaz.mt.gov.br/nfce/consultanfce?";
                else if (codigoUF == 24)
                    return "http://nfce.set.rn.gov.br/consultarNFCe.aspx?";
                else if (codigoUF == 43)
                    return "https://www.sefaz.rs.gov.br/NFCE/NFCE-COM.aspx?";
                else if (codigoUF == 28)
                    return "http://www.nfce.se.gov.br/portal/consultarNFCe.jsp?";
                else if (codigoUF == 35)
                    return "https://www.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaQRCode.aspx?";
                else
                    return "http://www.nfe.se.gov.br/portal/consultarNFCe.jsp?";
            }
            else
            {
                if (codigoUF == 12)
                    return "http://hml.sefaznet.ac.gov.br/nfce?";
                else if (codigoUF == 13)
                    return "http://homnfce.sefaz.am.gov.br/nfceweb/consultarNFCe.jsp?";
                else if (codigoUF == 21)
                    return "http://www.hom.nfce.sefaz.ma.gov.br/portal/consultarNFCe.jsp?";
                else if (codigoUF == 51)
                    return "http://homologacao.sefaz.mt.gov.br/nfce/consultanfce?";
                else if (codigoUF == 24)
                    return "http://nfce.set.rn.gov.br/consultarNFCe.aspx?";
                else if (codigoUF == 43)
                    return "https://www.sefaz.rs.gov.br/NFCE/NFCE-COM.aspx?";
                else if (codigoUF == 28)
                    return "http://www.hom.nfe.se.gov.br/portal/consultarNFCe.jsp?";
                else if (codigoUF == 35)
                    return "https://www.homologacao.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaQRCode.aspx?";
                else
                    return "http://www.hom.nfe.se.gov.br/portal/consultarNFCe.jsp?";
            }
        }

        public static string ConvertStringToHex(String asciiString)
        {
            // A null argument throws when the loop starts, and an empty string gives an empty
            // result.
            string hex = "";
            foreach (char c in asciiString)
            {
                // The character code is written in hex, so 'A' (65) becomes "41". Codes above 255
                // produce more than two hex digits.
                hex += String.Format("{0:x2}", (int)c);
            }
            return hex;
        }
    }
}

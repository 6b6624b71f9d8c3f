/*
 * Sends MDF-e documents and queries to SOAP web service clients and returns each reply as an XML
 * string. Each public call first sets up TLS and attaches the caller's certificate to the client.
 * It then fills a header with the state code and data version and makes one service call.
 * Transmitir gzips the document through Zip and CopiarPara and sends it as Base64. Consultar
 * builds a receipt query from its arguments, and Evento forwards an event XML unchanged. Every
 * reply goes through XMLConverter.ObterXElement before it is returned.
 */
using mdfe3;
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using TesteDll.Converters;
using TesteDll.MDFeModel;

namespace TesteDll.wsProducaoMDFe
{
    public class MyRecepcao3
    {
        public static string Transmitir(int modelo, string UF, string versaoXML, string XMLNota, string lote, X509Certificate2 certificado)
        {
            Util.ConfigureTlsForWebServices();

            X509Certificate2 certificado2 = certificado;
            XmlNode mdfeRecepcaoLoteResult = new XmlDocument();
            // Only model 58 reaches a service; for any other value the empty XmlDocument created
            // above is what gets converted and returned.
            if (modelo == 58) //mdfe
            {
                var mdfeCabecMsg = new MDFeRecepcao.mdfeCabecMsg();
                mdfeCabecMsg.cUF = UF;
                mdfeCabecMsg.versaoDados = versaoXML;

                var mdfeRecepcao = new MDFeRecepcaoSinc.MDFeRecepcaoSinc();
                mdfeRecepcao.ClientCertificates.Add(certificado2);
                Util.ConfigureTlsForWebServices();
                // The XML is sent as the Base64 text of its gzipped UTF-8 bytes, not as an XML
                // node.
                mdfeRecepcaoLoteResult = mdfeRecepcao.mdfeRecepcao(Convert.ToBase64String(Zip(XMLNota)));

            }
            return XMLConverter.ObterXElement(mdfeRecepcaoLoteResult).ToString();
        }
        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0, so inputs of any length work, including
        /// empty ones.
        /// </summary>
        private static void CopiarPara(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }
        public static byte[] Zip(string str)
        {
            var bytes = Encoding.UTF8.GetBytes(str);

            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                // Disposing the GZipStream writes the gzip footer into mso, so ToArray must come
                // after this block; MemoryStream.ToArray still works after the stream is closed.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    CopiarPara(msi, gs);
                }

                return mso.ToArray();
            }
        }
        /// <summary>
        /// Returns Base64 of a 4-byte prefix holding the uncompressed byte count, followed by the
        /// gzip data, with no XML escaping.
        /// </summary>
        public static string Compacta(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);

            var msi = new MemoryStream();
            // leaveOpen is true, so msi can be rewound and read after disposal flushes the
            // compressed data.
            using (var tinyStream = new GZipStream(msi, CompressionMode.Compress, true))
            {
                tinyStream.Write(bytes, 0, bytes.Length);
            }
            msi.Position = 0;

            var mso = new MemoryStream();
            var buffer = new byte[msi.Length];
            msi.Read(buffer, 0, buffer.Length);

            var buffer2 = new byte[buffer.Length + 4];
            Buffer.BlockCopy(buffer, 0, buffer2, 4, buffer.Length);
            // BitConverter uses machine byte order; on little-endian hardware, 3 input bytes give
            // the prefix 03 00 00 00.
            Buffer.BlockCopy(BitConverter.GetBytes(bytes.Length), 0, buffer2, 0, 4);

            return Convert.ToBase64String(buffer2);
        }
        public static string Consultar(int modelo, string UF, string versaoXML, int tiboAmbiente, string recibo, X509Certificate2 certificado)
        {
            Util.ConfigureTlsForWebServices();
            var consReciMDFe = new mdfe3.TConsReciMDFe();

            consReciMDFe.nRec = recibo;
            // The numeric environment argument is mapped to the tpAmb value by MyConversor.
            consReciMDFe.tpAmb = MyConversor.GetMDFeConsTAmb(tiboAmbiente);

            consReciMDFe.versao = versaoXML;
            string strXmlConsulta = Util.SerializarMDFe(consReciMDFe);

            // The serialized query is parsed and converted to an XmlDocument because the service
            // method takes an XML node.
            var x = System.Xml.Linq.XDocument.Parse(strXmlConsulta);
            var node = XMLConverter.ObterXmlDocument(x);


            var certificado2 = certificado;

            XmlNode mdfeRetRecepcaoResult = new XmlDocument();
            if (modelo == 58)
            {
                MDFeRetRecepcao.mdfeCabecMsg mdfeCabecMsg = new MDFeRetRecepcao.mdfeCabecMsg();
                mdfeCabecMsg.cUF = UF;
                mdfeCabecMsg.versaoDados = versaoXML;

                var mdfeConsultaRecibo = new MDFeRetRecepcao.MDFeRetRecepcao();
                mdfeConsultaRecibo.mdfeCabecMsgValue = mdfeCabecMsg;
                mdfeConsultaRecibo.ClientCertificates.Add(certificado2);
                Util.ConfigureTlsForWebServices();
                mdfeRetRecepcaoResult = mdfeConsultaRecibo.mdfeRetRecepcao(node);

            }

            return XMLConverter.ObterXElement(mdfeRetRecepcaoResult).ToString();


        }
        public static string Evento(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            Util.ConfigureTlsForWebServices();
            X509Certificate2 certificado2 = certificado;
            XmlNode mdfeRecepcaoEventoResult = new XmlDocument();
            var mdfeRecepcaoEvento = new MDFeRecepcaoEvento.MDFeRecepcaoEvento();
            var mdfeCabecMsg = new MDFeRecepcaoEvento.mdfeCabecMsg();
            mdfeCabecMsg.cUF = UF;
            // The header version is fixed at "3.00" whatever versaoXML holds, and unlike the other
            // calls this method has no model check.
            mdfeCabecMsg.versaoDados = "3.00";

            mdfeRecepcaoEvento.mdfeCabecMsgValue = mdfeCabecMsg;
            mdfeRecepcaoEvento.ClientCertificates.Add(certificado2);
            Util.ConfigureTlsForWebServices();
            mdfeRecepcaoEventoResult = mdfeRecepcaoEvento.mdfeRecepcaoEvento(xmlCancelamento);
            string retorno = XMLConverter.ObterXElement(mdfeRecepcaoEventoResult).ToString();

            return retorno;
        }





    }
}

/*
 * Checks the text, hash, URL and XML helpers against fixed inputs. This includes round trips of
 * accented text through Base64 and between LINQ to XML and DOM types.
 */
using System.Xml;
using System.Xml.Linq;
using TesteDll;
using TesteDll.Converters;
using Xunit;

namespace Testes
{
    public class UtilTestes
    {
        [Fact]
        public void AjudasDeTextoEHash()
        {
            Assert.Equal("Ação fiscal", Util.Base64Decode(Util.Base64Encode("Ação fiscal")));
            Assert.Equal("0001234", "NF 0001-234".ExtraiNumeros());
            // Integer parsing skips the non-numeric and empty parts, while the string version
            // keeps the empty middle entry.
            Assert.Equal(new long[] { 1, 3 }, Util.ExtraiValoresInt("1;x;;3"));
            Assert.Equal(new[] { "a", "", "b" }, Util.ExtraiValoresString("a;;b"));
            // Both hashes come back as uppercase hex with no separators.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Util.GerarMD5("abc"));
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", Util.GerarSHA1_2("abc"));
            Assert.Equal("http://www.nfce.sefaz.ma.gov.br/portal/consultarNFCe.jsp?", Util.GetUrlUF(21, 1));
        }

        [Fact]
        public void XmlConverteEntreLinqEDom()
        {
            XElement nota = XElement.Parse("<nota numero=\"12\"><item>café</item></nota>");

            XmlNode documento = nota.ObterXmlNode();
            XElement devolta = ((XmlDocument)documento).DocumentElement.ObterXElement();
            XDocument xdoc = ((XmlDocument)documento).ObterXDocument();

            Assert.Equal("12", ((XmlDocument)documento).DocumentElement.GetAttribute("numero"));
            // DeepEquals confirms the element, its attribute and its child all survive the trip to
            // XmlDocument and back.
            Assert.True(XNode.DeepEquals(nota, devolta));
            Assert.Equal("café", xdoc.Root.Element("item").Value);
            Assert.Equal("café", new XDocument(nota).ObterXmlDocument().SelectSingleNode("/nota/item").InnerText);
        }
    }
}

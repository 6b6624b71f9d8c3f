/*
 * Converts between System.Xml DOM types (XmlNode, XmlDocument) and LINQ to XML types (XElement,
 * XDocument) through extension methods. Each conversion streams the source through a reader or
 * writer into a new target object, and no state is shared between calls.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace TesteDll.Converters
{
    public static class XMLConverter
    {
        /// <summary>
        ///     Converter XElement em XmlNode
        /// </summary>
        public static XmlNode ObterXmlNode(this XElement element)
        {
            // The result is the new XmlDocument itself, not its root element, so callers receive a
            // document node.
            using (XmlReader xmlReader = element.CreateReader())
            {
                XmlDocument document = new XmlDocument();
                document.Load(xmlReader);

                return document;
            }
        }

        public static XElement ObterXElement(this XmlNode node)
        {
            XDocument xDoc = new XDocument();

            // Disposing the writer flushes the written nodes into xDoc, which must happen before
            // Root is read.
            using (XmlWriter xmlWriter = xDoc.CreateWriter())
                node.WriteTo(xmlWriter);

            return xDoc.Root;
        }

        public static XmlDocument ObterXmlDocument(this XDocument xDocument)
        {
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlReader xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }

            return xmlDocument;
        }

        public static XDocument ObterXDocument(this XmlDocument xmlDocument)
        {
            using (XmlNodeReader xmlNodeReader = new XmlNodeReader(xmlDocument))
            {
                // Moves to the root element, so any declaration, comments or processing
                // instructions before it are not carried into the XDocument.
                xmlNodeReader.MoveToContent();

                return XDocument.Load(xmlNodeReader);
            }
        }

        private static XDocument ObterDocumentToXDocument(XmlDocument doc)
        {
            // Round-trips through the serialized text instead of a node reader.
            return XDocument.Parse(doc.OuterXml);
        }

        private static XDocument DocumentToXDocumentNavigator(XmlDocument doc)
        {
            return XDocument.Load(doc.CreateNavigator().ReadSubtree());
        }

        private static XDocument DocumentToXDocumentReader(XmlDocument doc)
        {
            return XDocument.Load(new XmlNodeReader(doc));
        }

    }
}

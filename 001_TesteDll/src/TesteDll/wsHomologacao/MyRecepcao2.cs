/*
 * Sends invoice-related SOAP requests to the NFEWebServiceHomolog proxies and returns each reply
 * as XML text. Every public method is static and keeps no state. Each one builds or receives a
 * request document and picks a generated proxy class from the UF code, and in some groups also
 * from modelo 55 or 65. It then fills that proxy's header with cUF and versaoDados, attaches the
 * caller's certificate, calls the service and turns the XmlNode reply into a string through
 * Converters.XMLConverter.ObterXElement. TransmitirLote builds its own request by deserializing
 * each note, adding QR-code data and reserializing the batch; Consultar serializes a small receipt
 * query, and the other methods forward a caller-built XmlDocument unchanged.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;

namespace TesteDll.wsHomologacao
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing, can be made in any order,
    /// and each call creates its own proxy instance. Inside every method the UF checks are separate
    /// if statements, but their code lists do not overlap, so at most one block runs for a given
    /// UF. A code that appears in no list calls no service, and the empty XmlDocument created at
    /// the start of the method is what gets converted and returned.
    /// </summary>
    public class MyRecepcao2
    {
        /// <summary>
        /// Sends a batch of note XML strings for authorization and returns the service reply as
        /// text. The lote value becomes idLote, and versaoXML serves both as the batch version and
        /// as the header versaoDados. idCSC and csc feed the QR-code generation for notes of model
        /// 65. modelo only chooses between the NFe and NFCe proxies in the SVRS and SP groups; the
        /// other UF blocks ignore it, and a modelo other than 55 or 65 in those two groups sends
        /// nothing.
        /// </summary>
        public static string TransmitirLote(int modelo, string UF, string versaoXML, System.Collections.Generic.List<string> listaXMLNotas, string lote, int idCSC, string csc, X509Certificate2 certificado)
        {
            #region ambiente de homologacao

            // The batch object is filled in memory and serialized only once, after the loop. Every
            // change to a note must therefore be made before Util.SerializarNFe runs; after that
            // only string edits are possible.
            notaNFE3.TEnviNFe enviNfe = new notaNFE3.TEnviNFe();
            enviNfe.versao = versaoXML;
            enviNfe.idLote = lote;

            // A list with exactly one note sets indSinc to Item1. Any other count, including an
            // empty list, sets Item0.
            if (listaXMLNotas.Count == 1)
                enviNfe.indSinc = notaNFE3.TEnviNFeIndSinc.Item1;
            else
                enviNfe.indSinc = notaNFE3.TEnviNFeIndSinc.Item0;

            // The array is sized from the input list, so index i in the loop, the QR-code marker
            // text and the replacement loop after serialization all refer to the same note. An
            // empty list gives a zero-length array and skips both loops.
            enviNfe.NFe = new notaNFE3.TNFe[listaXMLNotas.Count];

            // Collects the CDATA text of each generated QR code in the order the notes are
            // visited. The replacement loop after serialization reads it back by index.
            System.Collections.Generic.List<string> listaUrlsQrCode = new System.Collections.Generic.List<string>();

            // Each string is turned into a TNFe object, optionally given a QR-code block, and
            // stored at the position it had in listaXMLNotas, so the batch keeps the caller's
            // order.
            for (int i = 0; i < enviNfe.NFe.Length; i++)
            {
                // Util.DeserializarNFe returns an object that is cast to TNFe, so each string is
                // expected to hold a single note in that schema; the cast throws
                // InvalidCastException for anything else.
                notaNFE3.TNFe notaDeserializada = (notaNFE3.TNFe)Util.DeserializarNFe(listaXMLNotas[i], typeof(notaNFE3.TNFe));

                //Lote
                if (notaDeserializada.infNFe.ide.mod == notaNFE3.TMod.Item65 && csc != "")
                {
                    // A new infNFeSupl object is assigned here, so any supplementary block that
                    // came in with the note's XML is replaced. The block is only added when the
                    // note's model is Item65 and csc differs from the empty string; every other
                    // note goes into the batch unchanged.
                    notaDeserializada.infNFeSupl = new notaNFE3.TNFeInfNFeSupl();
                    // The serializer would escape CDATA put into the object, so a plain marker
                    // goes in now and is swapped for the CDATA text after serialization. For
                    // example, the note at index 0 carries "@@@@@0@" until then; the closing "@"
                    // keeps the marker of index 1 from matching the start of index 10.
                    notaDeserializada.infNFeSupl.qrCode = "@@@@@" + i + "@";

                    // The QR-code text is generated from the note that was just deserialized,
                    // before it is stored in the batch. It is wrapped in an XCData node only to
                    // get CDATA markup around it.
                    XCData xcDataQRCode = new XCData(ImpressaoNFEUtil.GerarQRCode(idCSC, csc, notaDeserializada));
                    // XCData.ToString returns the whole section including the <![CDATA[ and ]]>
                    // delimiters. The stored string can therefore be pasted straight into the
                    // serialized XML, and XDocument.Parse later reads it as character data rather
                    // than markup.
                    string urlQrCode = xcDataQRCode.ToString();

                    // Entries are appended in note order, one for each note that received a marker
                    // in this iteration.
                    listaUrlsQrCode.Add(urlQrCode);
                }

                // carregando array
                enviNfe.NFe[i] = notaDeserializada;
            }

            //Serializando Objeto
            string xml = Util.SerializarNFe(enviNfe);

            // When no note received a QR code the list is empty, and the serialized text goes on
            // unchanged to the next step.
            if (listaUrlsQrCode != null && listaUrlsQrCode.Any())
            {
                // Walks every index of the batch array and looks for the marker text that index
                // would carry.
                for (int i = 0; i < enviNfe.NFe.Length; i++)
                {
                    // String.Replace swaps every occurrence of marker i for entry i of the
                    // collected CDATA texts. The edit works on the whole serialized string, so it
                    // relies on the marker text not occurring anywhere else in the notes.
                    xml = xml.Replace(("@@@@@" + i + "@").ToString(), listaUrlsQrCode[i]);
                }
            }

            //Hack para assinatura ;)
            xml = xml.Replace("<motDesICMS>0</motDesICMS>", "");

            // Every literal <motDesICMS>0</motDesICMS> element is deleted from the text before
            // this parse, because the parsed document is what gets sent. Parsing also checks that
            // the text with the spliced CDATA sections is well-formed, and XDocument.Parse throws
            // XmlException if it is not.
            XDocument xmlLoteDoc = XDocument.Parse(xml);
            // The proxies take an XmlNode, so the LINQ document is converted by
            // Converters.XMLConverter.ObterXmlDocument. The same docLote is passed to whichever
            // service block matches.
            XmlNode docLote = Converters.XMLConverter.ObterXmlDocument(xmlLoteDoc);

            // The caller's certificate is handed as it is to the ClientCertificates collection of
            // whichever proxy is created below. Nothing in this method checks it.
            X509Certificate2 certificadoDigital = certificado;
            // Starts as an empty XmlDocument so the variable is assigned even when no UF block
            // matches. In that case this empty document is what reaches ObterXElement.
            XmlNode resultado = new XmlDocument();

            ////SVRS
            if (UF == "28" ||
                UF == "11" ||
                UF == "12" ||
                UF == "27" ||
                UF == "16" ||
                UF == "24" ||
                UF == "14" ||
                UF == "42" ||
                UF == "28" ||
								UF == "53" ||
                UF == "25" ||
                UF == "33" ||
                UF == "17")
            {
                // Verificar qual unidade federativa é esta ... pode ser NFE ou NFCE
                if (modelo == 55) //NFE
                {
                    // The header carries the caller's own UF code. versaoDados gets the same
                    // versaoXML value that was written into enviNfe.versao, so the header and body
                    // versions always agree.
                    NFEWebServiceHomolog.NFeAutorizacao_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeAutorizacao_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.NFeAutorizacao_svrs.NfeAutorizacao ws = new NFEWebServiceHomolog.NFeAutorizacao_svrs.NfeAutorizacao();
                    ws.nfeCabecMsgValue = cabMsg;
                    // The header and the certificate are set on the proxy before the call. The
                    // same three steps (header, certificate, call) repeat in every block of this
                    // file, each with a different proxy namespace.
                    ws.ClientCertificates.Add(certificadoDigital);

                    // The reply node replaces the empty document and is what gets converted to
                    // text at the end of the method.
                    resultado = ws.nfeAutorizacaoLote(docLote);
                }
                else if (modelo == 65) // NFCE
                {
                    // Model 65 in this group uses the separate NFCeAutorizacao_svrs proxy classes.
                    // The request body and header values are the same as for model 55.
                    NFEWebServiceHomolog.NFCeAutorizacao_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeAutorizacao_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.NFCeAutorizacao_svrs.NfeAutorizacao ws = new NFEWebServiceHomolog.NFCeAutorizacao_svrs.NfeAutorizacao();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    resultado = ws.nfeAutorizacaoLote(docLote);
                }
            }

            //SVAN
            if (UF == "21" || UF == "15" || UF == "22")
            {
                // The SVAN block has no model check, so notes of either model from these three
                // codes go to the NfeAutorizacao_svan proxy.
                NFEWebServiceHomolog.NfeAutorizacao_svan.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeAutorizacao_svan.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeAutorizacao_svan.NfeAutorizacao ws = new NFEWebServiceHomolog.NfeAutorizacao_svan.NfeAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeAutorizacaoLote(docLote);
            }

            ////AM
            if (UF == "13")
            {
                // Throwing here stops the method before any service call, so the caller gets an
                // Exception instead of a reply string. The serialization and QR-code work above
                // has already been done by this point and is discarded.
                throw new Exception("Não disponível");
            }

            ////BA
            if (UF == "29")
            {
                // Like every block after the SVRS group except SP, BA ignores modelo and always
                // uses its single NfeAutorizacao proxy.
                NFEWebServiceHomolog.NfeAutorizacao_ba.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeAutorizacao_ba.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeAutorizacao_ba.NfeAutorizacao ws = new NFEWebServiceHomolog.NfeAutorizacao_ba.NfeAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeAutorizacaoLote(docLote);
            }

            ////CE
            if (UF == "23")
            {
                NFEWebServiceHomolog.NfeAutorizacao_ce.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeAutorizacao_ce.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeAutorizacao_ce.NfeAutorizacao ws = new NFEWebServiceHomolog.NfeAutorizacao_ce.NfeAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeAutorizacaoLote(docLote);
            }

            //// GO && outros que utilizam o GO neste caso
            if (UF == "52")
            {
                // GO, MS and MG throw the same message as AM, after the batch has already been
                // built.
                throw new Exception("Não disponível");
            }

            ////MS
            if (UF == "50")
            {
                throw new Exception("Não disponível");
            }

            ////MG
            if (UF == "31")
            {
                throw new Exception("Não disponível");
            }

            ////MT
            if (UF == "51")
            {
                // MT has a working authorization proxy here, although the voiding method throws
                // for the same code.
                NFEWebServiceHomolog.NfeAutorizacao_mt.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeAutorizacao_mt.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeAutorizacao_mt.NfeAutorizacao ws = new NFEWebServiceHomolog.NfeAutorizacao_mt.NfeAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeAutorizacaoLote(docLote);
            }

            ////PE
            if (UF == "26")
            {
                NFEWebServiceHomolog.NfeAutorizacao_pe.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeAutorizacao_pe.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeAutorizacao_pe.NfeAutorizacao ws = new NFEWebServiceHomolog.NfeAutorizacao_pe.NfeAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeAutorizacaoLote(docLote);
            }
            ////PR
            if (UF == "41")
            {
                // PR uses the NfeAutorizacao3 proxy class, but its operation keeps the
                // nfeAutorizacaoLote name that the other proxies use.
                NFEWebServiceHomolog.NFeAutorizacao3_pr.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeAutorizacao3_pr.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NFeAutorizacao3_pr.NfeAutorizacao3 ws = new NFEWebServiceHomolog.NFeAutorizacao3_pr.NfeAutorizacao3();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeAutorizacaoLote(docLote);
            }

            ////RS
            if (UF == "43")
            {
							// In the RS block the proxy is created before the header. The header
							// is still assigned before the call, which is the only order that
							// matters.
							NFEWebServiceHomolog.NFeAutorizacao_rs.NfeAutorizacao ws = new NFEWebServiceHomolog.NFeAutorizacao_rs.NfeAutorizacao();
							NFEWebServiceHomolog.NFeAutorizacao_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeAutorizacao_rs.nfeCabecMsg();
							cabMsg.cUF = UF;
							cabMsg.versaoDados = versaoXML;
							ws.nfeCabecMsgValue = cabMsg;
							
							ws.ClientCertificates.Add(certificadoDigital);	
							resultado = ws.nfeAutorizacaoLote(docLote);
            }

            ////SP 
						if (UF == "35")
						{ 
							// SP splits by modelo like the SVRS group, so any other modelo leaves
							// resultado as the empty document.
							if (modelo == 55) // NFe
							{
								NFEWebServiceHomolog.nfeautorizacao_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.nfeautorizacao_sp.nfeCabecMsg();
								cabMsg.cUF = UF;
								cabMsg.versaoDados = versaoXML;

								NFEWebServiceHomolog.nfeautorizacao_sp.NfeAutorizacao ws = new NFEWebServiceHomolog.nfeautorizacao_sp.NfeAutorizacao();
								ws.nfeCabecMsgValue = cabMsg;
								ws.ClientCertificates.Add(certificadoDigital);

								resultado = ws.nfeAutorizacaoLote(docLote);
							}
							else if (modelo == 65) // NFCE 
							{
								NFEWebServiceHomolog.NFCeAutorizacao_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeAutorizacao_sp.nfeCabecMsg();
								cabMsg.cUF = UF;
								cabMsg.versaoDados = versaoXML;

								NFEWebServiceHomolog.NFCeAutorizacao_sp.NfeAutorizacao ws = new NFEWebServiceHomolog.NFCeAutorizacao_sp.NfeAutorizacao();
								ws.nfeCabecMsgValue = cabMsg;
								ws.ClientCertificates.Add(certificadoDigital);

								resultado = ws.nfeAutorizacaoLote(docLote);
							}

						}

            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            // Exceptions thrown by the proxy calls or by the conversions are not caught here and
            // reach the caller unchanged.
            return retorno;
            #endregion
        }

        /// <summary>
        /// Asks the service for the processing result of a previously sent batch, identified by
        /// recibo, and returns the reply as text. Unlike TransmitirLote it builds only a small
        /// TConsReciNFe object. tiboAmbiente is mapped to the body's tpAmb field by
        /// Converters.MyConversor.GetNFEConsTAmb. UF routing mirrors TransmitirLote with receipt
        /// proxies, except that AM has a working block here and no block tests 52, so that code
        /// calls nothing.
        /// </summary>
        public static string Consultar(int modelo, string UF, string versaoXML, int tiboAmbiente, string recibo, X509Certificate2 certificado)
        {
            #region ambiente de homologacao

            // recibo goes into nRec unchanged; nothing here checks that it is present or
            // well-formed.
            notaNFE3.TConsReciNFe consReciNFe = new notaNFE3.TConsReciNFe();
            consReciNFe.nRec = recibo;
            consReciNFe.tpAmb = Converters.MyConversor.GetNFEConsTAmb(tiboAmbiente);
            consReciNFe.versao = versaoXML;

            //Serializando Objeto
            string xml = Util.SerializarNFe(consReciNFe);
            // Serialization and parsing turn the object into the XmlNode form the proxies accept.
            // This is the same conversion TransmitirLote uses, but with no text edits in between.
            XDocument xmlLoteDoc = XDocument.Parse(xml);
            XmlNode docLote = Converters.XMLConverter.ObterXmlDocument(xmlLoteDoc);

            X509Certificate2 certificadoDigital = certificado;
            // As in TransmitirLote, this stays an empty document unless a UF block calls a
            // service.
            XmlNode resultado = new XmlDocument();

            ////SVRS
            if (UF == "28" ||
								UF == "53" ||
                UF == "11" ||
                UF == "12" ||
                UF == "27" ||
                UF == "16" ||
                UF == "24" ||
                UF == "14" ||
                UF == "42" ||
                UF == "28" ||
                UF == "25" ||
                UF == "33" ||
                UF == "17")
            {
                if (modelo == 55) //NFE
                {
                    // The SVRS model-55 branch uses the NFeRetAutorizacao_rs proxy classes, the
                    // same namespace as the RS block below. Model 65 uses NFCeRetAutorizacao_svrs
                    // instead.
                    NFEWebServiceHomolog.NFeRetAutorizacao_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeRetAutorizacao_rs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.NFeRetAutorizacao_rs.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NFeRetAutorizacao_rs.NfeRetAutorizacao();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    resultado = ws.nfeRetAutorizacaoLote(docLote);
                }
                else if (modelo == 65) //NFCE
                {
                    NFEWebServiceHomolog.NFCeRetAutorizacao_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeRetAutorizacao_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.NFCeRetAutorizacao_svrs.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NFCeRetAutorizacao_svrs.NfeRetAutorizacao();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    resultado = ws.nfeRetAutorizacaoLote(docLote);
                }
            }

            //SVAN
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebServiceHomolog.NfeRetAutorizacao_svan.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeRetAutorizacao_svan.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeRetAutorizacao_svan.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NfeRetAutorizacao_svan.NfeRetAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacaoLote(docLote);
            }

            ////AM
            if (UF == "13")
            {
                // AM is served here with its own NfeRetAutorizacao_am proxy, although
                // TransmitirLote throws for the same code.
                NFEWebServiceHomolog.NfeRetAutorizacao_am.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeRetAutorizacao_am.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeRetAutorizacao_am.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NfeRetAutorizacao_am.NfeRetAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacaoLote(docLote);
            }

            ////BA
            if (UF == "29")
            {
                NFEWebServiceHomolog.NfeRetAutorizacao_ba.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeRetAutorizacao_ba.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeRetAutorizacao_ba.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NfeRetAutorizacao_ba.NfeRetAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacaoLote(docLote);
            }

            ////CE
            if (UF == "23")
            {
                NFEWebServiceHomolog.NfeRetAutorizacao_ce.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeRetAutorizacao_ce.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeRetAutorizacao_ce.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NfeRetAutorizacao_ce.NfeRetAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacaoLote(docLote);
            }

            ////MS
            if (UF == "50")
            {
                // MS and MG throw before any call, so no reply string is built for them.
                throw new Exception("Não disponível");
            }

            ////MG
            if (UF == "31")
            {
                throw new Exception("Não disponível");
            }

            ////MT
            if (UF == "51")
            {
                NFEWebServiceHomolog.NfeRetAutorizacao_mt.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeRetAutorizacao_mt.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeRetAutorizacao_mt.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NfeRetAutorizacao_mt.NfeRetAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacaoLote(docLote);
            }

            ////PE
            if (UF == "26")
            {
                NFEWebServiceHomolog.NfeRetAutorizacao_pe.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeRetAutorizacao_pe.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeRetAutorizacao_pe.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NfeRetAutorizacao_pe.NfeRetAutorizacao();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacaoLote(docLote);
            }
            ////PR
            if (UF == "41")
            {
                // PR uses NfeRetAutorizacao3, and its operation is nfeRetAutorizacao, without the
                // Lote suffix that the other receipt proxies use.
                NFEWebServiceHomolog.NFeRetAutorizacao3_pr.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeRetAutorizacao3_pr.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NFeRetAutorizacao3_pr.NfeRetAutorizacao3 ws = new NFEWebServiceHomolog.NFeRetAutorizacao3_pr.NfeRetAutorizacao3();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRetAutorizacao(docLote);
            }

            ////RS
            if (UF == "43")
            {
							// Same proxy namespace as the SVRS model-55 branch; here the header's
							// cUF carries the RS code.
							NFEWebServiceHomolog.NFeRetAutorizacao_rs.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NFeRetAutorizacao_rs.NfeRetAutorizacao();
							NFEWebServiceHomolog.NFeRetAutorizacao_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeRetAutorizacao_rs.nfeCabecMsg();
							cabMsg.cUF = UF;
							cabMsg.versaoDados = versaoXML;
							ws.nfeCabecMsgValue = cabMsg;
							ws.ClientCertificates.Add(certificadoDigital);

							resultado = ws.nfeRetAutorizacaoLote(docLote);
            }

            ////SP
            if (UF == "35")
            {
							// In SP only modelo 55 or 65 reaches a service; any other value falls
							// through with the empty document.
							if (modelo == 55) // NFe
							{
								NFEWebServiceHomolog.nferetautorizacao_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.nferetautorizacao_sp.nfeCabecMsg();
								cabMsg.cUF = UF;
								cabMsg.versaoDados = versaoXML;

								NFEWebServiceHomolog.nferetautorizacao_sp.NfeRetAutorizacao ws = new NFEWebServiceHomolog.nferetautorizacao_sp.NfeRetAutorizacao();
								ws.nfeCabecMsgValue = cabMsg;
								ws.ClientCertificates.Add(certificadoDigital);

								resultado = ws.nfeRetAutorizacaoLote(docLote);
							}
							else if (modelo == 65) // NFCE
							{
								NFEWebServiceHomolog.NFCeRetAutorizacao_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeRetAutorizacao_sp.nfeCabecMsg();
								cabMsg.cUF = UF;
								cabMsg.versaoDados = versaoXML;

								NFEWebServiceHomolog.NFCeRetAutorizacao_sp.NfeRetAutorizacao ws = new NFEWebServiceHomolog.NFCeRetAutorizacao_sp.NfeRetAutorizacao();
								ws.nfeCabecMsgValue = cabMsg;
								ws.ClientCertificates.Add(certificadoDigital);

								resultado = ws.nfeRetAutorizacaoLote(docLote);
							}

            }

            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            // A code that matched no block, such as 52, reaches this line with the initial empty
            // document.
            return retorno;
            #endregion
        }

        /// <summary>
        /// Forwards a caller-built request to void a numbering range, passing xmlInutilizacao to
        /// the service as it is, and returns the reply as text. The method neither builds nor edits
        /// the document, so everything the service expects must already be in it. Routing uses the
        /// same UF lists as the other methods. Here AM and GO have proxies, while BA, MS, MG and MT
        /// throw.
        /// </summary>
        public static string Inutilizar(int modelo, string UF, string versaoXML, XmlDocument xmlInutilizacao, X509Certificate2 certificado)
        {
            // Receptor de pedido de inutilização de numeração (Ambiente de homologacao)

            X509Certificate2 certificadoDigital = certificado;
            // Stays empty when no UF block matches or when modelo is neither 55 nor 65 in the SVRS
            // and SP groups.
            XmlNode resultado = new XmlDocument();

            ////SVRS
            if (UF == "28" ||
							UF == "53" ||
							UF == "11" ||
                UF == "12" ||
                UF == "27" ||
                UF == "16" ||
                UF == "24" ||
                UF == "14" ||
                UF == "42" ||
                UF == "28" ||
                UF == "25" ||
                UF == "33" ||
                UF == "17")
            {
                // In the SVRS group, models 55 and 65 use different proxy namespaces, but both
                // share the class name NfeInutilizacao2 and the operation nfeInutilizacaoNF2.
                if (modelo == 55) //NFE
                {
                    NFEWebServiceHomolog.nfeinutilizacao2_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.nfeinutilizacao2_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.nfeinutilizacao2_svrs.NfeInutilizacao2 ws = new NFEWebServiceHomolog.nfeinutilizacao2_svrs.NfeInutilizacao2();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    // The caller's XmlDocument is passed directly as the XmlNode argument, with no
                    // serialization step.
                    resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
                }
                else if (modelo == 65) // NFCE
                {
                    NFEWebServiceHomolog.NFCeInutilizacao_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeInutilizacao_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.NFCeInutilizacao_svrs.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NFCeInutilizacao_svrs.NfeInutilizacao2();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);

                }
            }

            //SVAN
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebServiceHomolog.NfeInutilizacao2_svan.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeInutilizacao2_svan.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeInutilizacao2_svan.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NfeInutilizacao2_svan.NfeInutilizacao2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
            }

            ////AM
            if (UF == "13")
            {
                NFEWebServiceHomolog.NfeInutilizacao2_am.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeInutilizacao2_am.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeInutilizacao2_am.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NfeInutilizacao2_am.NfeInutilizacao2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
            }

            ////BA
            if (UF == "29")
            {
                // BA throws for voiding, although it has working blocks in the batch, receipt,
                // event and registry methods.
                throw new Exception("Não disponível");

            }

            ////CE
            if (UF == "23")
            {
                NFEWebServiceHomolog.NfeInutilizacao2_ce.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeInutilizacao2_ce.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeInutilizacao2_ce.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NfeInutilizacao2_ce.NfeInutilizacao2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
            }

            // GO && outros que utilizam o GO neste caso
            if (UF == "52")
            {

                // GO gets a working proxy only here and in the two event methods. TransmitirLote
                // throws for it and Consultar has no block for it.
                NFEWebServiceHomolog.NfeInutilizacao2_go.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeInutilizacao2_go.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeInutilizacao2_go.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NfeInutilizacao2_go.NfeInutilizacao2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);

            }

            ////MS
            if (UF == "50")
            {
                throw new Exception("Não disponível");
            }

            ////MG
            if (UF == "31")
            {
                throw new Exception("Não disponível");
            }

            ////MT
            if (UF == "51")
            {
                // MT throws here, although it is served in the batch, receipt, event and registry
                // methods.
                throw new Exception("Não disponível");
            }
            

            ////PE
            if (UF == "26")
            {
                NFEWebServiceHomolog.NfeInutilizacao2_pe.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeInutilizacao2_pe.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NfeInutilizacao2_pe.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NfeInutilizacao2_pe.NfeInutilizacao2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
            }
            ////PR
            if (UF == "41")
            {
                NFEWebServiceHomolog.NFeInutilizacao3_pr.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeInutilizacao3_pr.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NFeInutilizacao3_pr.NfeInutilizacao3 ws = new NFEWebServiceHomolog.NFeInutilizacao3_pr.NfeInutilizacao3();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                // PR's NfeInutilizacao3 proxy exposes nfeInutilizacaoNF, not the NF2 operation
                // used by the other blocks.
                resultado = ws.nfeInutilizacaoNF(xmlInutilizacao);
            }

            ////RS
            if (UF == "43")
            {
                NFEWebServiceHomolog.nfeinutilizacao2_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.nfeinutilizacao2_rs.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.nfeinutilizacao2_rs.NfeInutilizacao2 ws = new NFEWebServiceHomolog.nfeinutilizacao2_rs.NfeInutilizacao2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
            }

            ////SP
            if (UF == "35")
            {
								// SP chooses the proxy by modelo; any value other than 55 or 65
								// leaves resultado empty.
								if (modelo == 55) // NFe
								{
									NFEWebServiceHomolog.nfeinutilizacao2_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.nfeinutilizacao2_sp.nfeCabecMsg();
									cabMsg.cUF = UF;
									cabMsg.versaoDados = versaoXML;

									NFEWebServiceHomolog.nfeinutilizacao2_sp.NfeInutilizacao2 ws = new NFEWebServiceHomolog.nfeinutilizacao2_sp.NfeInutilizacao2();
									ws.nfeCabecMsgValue = cabMsg;
									ws.ClientCertificates.Add(certificadoDigital);

									resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
								}
								else if (modelo == 65) // NFCE
								{
									NFEWebServiceHomolog.NFCeInutilizacao_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeInutilizacao_sp.nfeCabecMsg();
									cabMsg.cUF = UF;
									cabMsg.versaoDados = versaoXML;

									NFEWebServiceHomolog.NFCeInutilizacao_sp.NfeInutilizacao2 ws = new NFEWebServiceHomolog.NFCeInutilizacao_sp.NfeInutilizacao2();
									ws.nfeCabecMsgValue = cabMsg;
									ws.ClientCertificates.Add(certificadoDigital);

									resultado = ws.nfeInutilizacaoNF2(xmlInutilizacao);
								}
            }
            
            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            // The reply is returned as XML text; the document sent is not returned or changed
            // here.
            return retorno;
        }

        /// <summary>
        /// Forwards a caller-built event document to the event service for the UF and returns the
        /// reply as text. The document is not inspected, so nothing here depends on which event it
        /// holds. SVAN, AM, CE and MS throw. MG, which throws in the batch and receipt methods, has
        /// a working proxy here.
        /// </summary>
        public static string Evento(int modelo, string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // Receptor de eventos NFE e NFCE (Ambiente de homologacao)

            X509Certificate2 certificadoDigital = certificado;
            // Stays empty unless one of the service blocks below makes a call.
            XmlNode resultado = new XmlDocument();

            ////SVRS
            if (UF == "28" ||
								UF == "53" ||
                UF == "11" ||
                UF == "12" ||
                UF == "27" ||
                UF == "16" ||
                UF == "24" ||
                UF == "14" ||
                UF == "42" ||
                UF == "28" ||
                UF == "25" ||
                UF == "33" ||
                UF == "17")
            {
                // modelo decides between the RecepcaoEvento_svrs and NFCeRecepcaoEvento_svrs
                // proxies; any other value calls nothing.
                if (modelo == 55) //NFE
                {
                    NFEWebServiceHomolog.RecepcaoEvento_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.RecepcaoEvento_svrs.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_svrs.RecepcaoEvento();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    // xmlCancelamento is sent exactly as received; the same parameter goes to
                    // every event proxy in this method.
                    resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
                }
                else if (modelo == 65) // NFCE
                {
                    NFEWebServiceHomolog.NFCeRecepcaoEvento_svrs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeRecepcaoEvento_svrs.nfeCabecMsg();
                    cabMsg.cUF = UF;
                    cabMsg.versaoDados = versaoXML;

                    NFEWebServiceHomolog.NFCeRecepcaoEvento_svrs.RecepcaoEvento ws = new NFEWebServiceHomolog.NFCeRecepcaoEvento_svrs.RecepcaoEvento();
                    ws.nfeCabecMsgValue = cabMsg;
                    ws.ClientCertificates.Add(certificadoDigital);

                    resultado = ws.nfeRecepcaoEvento(xmlCancelamento);

                }
            }

            //SVAN
            if (UF == "21" || UF == "15" || UF == "22")
            {
                // The SVAN group throws before any call here, unlike the batch, receipt and
                // voiding methods, which serve it.
                throw new Exception("Não disponível");

            }

            ////AM
            if (UF == "13")
            {
                throw new Exception("Não disponível");

            }

            ////BA
            if (UF == "29")
            {
								// BA, GO, MG, MT, PE, PR and RS each use a single event proxy
								// regardless of modelo.
								NFEWebServiceHomolog.recepcaoevento_ba.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.recepcaoevento_ba.nfeCabecMsg();

                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.recepcaoevento_ba.RecepcaoEvento ws = new NFEWebServiceHomolog.recepcaoevento_ba.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////CE
            if (UF == "23")
            {
                throw new Exception("Não disponível");
            }

            // GO && outros que utilizam o GO neste caso
            if (UF == "52")
            {

                NFEWebServiceHomolog.RecepcaoEvento_go.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_go.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_go.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_go.RecepcaoEvento();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);

            }

            ////MS
            if (UF == "50")
            {
                throw new Exception("Não disponível");
            }

            ////MG
            if (UF == "31")
            {
								NFEWebServiceHomolog.RecepcaoEvento_mg.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_mg.nfeCabecMsg();

                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_mg.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_mg.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////MT
            if (UF == "51")
            {
                NFEWebServiceHomolog.RecepcaoEvento_mt.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_mt.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_mt.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_mt.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }


            ////PE
            if (UF == "26")
            {
                NFEWebServiceHomolog.RecepcaoEvento_pe.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_pe.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_pe.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_pe.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }
            ////PR
            if (UF == "41")
            {
                // PR's event proxy keeps the common RecepcaoEvento class and nfeRecepcaoEvento
                // operation, unlike its batch and voiding proxies, which use the names ending in
                // 3.
                NFEWebServiceHomolog.NFeRecepcaoEvento_pr.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeRecepcaoEvento_pr.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NFeRecepcaoEvento_pr.RecepcaoEvento ws = new NFEWebServiceHomolog.NFeRecepcaoEvento_pr.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////RS
            if (UF == "43")
            {
                NFEWebServiceHomolog.recepcaoevento_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.recepcaoevento_rs.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.recepcaoevento_rs.RecepcaoEvento ws = new NFEWebServiceHomolog.recepcaoevento_rs.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////SP
            if (UF == "35")
            {
							// SP is the only group besides SVRS whose event proxy depends on
							// modelo here.
							if (modelo == 55) // NFe
							{
								NFEWebServiceHomolog.recepcaoevento_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.recepcaoevento_sp.nfeCabecMsg();
								cabMsg.cUF = UF;
								cabMsg.versaoDados = versaoXML;

								NFEWebServiceHomolog.recepcaoevento_sp.RecepcaoEvento ws = new NFEWebServiceHomolog.recepcaoevento_sp.RecepcaoEvento();
								ws.nfeCabecMsgValue = cabMsg;
								ws.ClientCertificates.Add(certificadoDigital);

								resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
							}
							else if (modelo == 65) // NFCE
							{
								NFEWebServiceHomolog.NFCeRecepcaoEvento_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFCeRecepcaoEvento_sp.nfeCabecMsg();
								cabMsg.cUF = UF;
								cabMsg.versaoDados = versaoXML;

								NFEWebServiceHomolog.NFCeRecepcaoEvento_sp.RecepcaoEvento ws = new NFEWebServiceHomolog.NFCeRecepcaoEvento_sp.RecepcaoEvento();
								ws.nfeCabecMsgValue = cabMsg;
								ws.ClientCertificates.Add(certificadoDigital);

								resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
							}
            }

            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            // Exceptions from the proxy call or the conversion propagate to the caller.
            return retorno;
        }

        /// <summary>
        /// Sends a caller-built event document as Evento does, but takes no modelo, so every UF
        /// with a service uses a single event proxy. For SP that is recepcaoevento_sp, the proxy
        /// Evento uses for model 55. The SVRS and SVAN groups, AM, CE and MS throw. The target is
        /// chosen from UF as in the other methods, and the reply comes back as text through
        /// ObterXElement.
        /// </summary>
        public static string ManifestoNFE_RS(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // Receptor de eventos NFE e NFCE (Ambiente de homologacao)

            X509Certificate2 certificadoDigital = certificado;
            XmlNode resultado = new XmlDocument();

            ////SVRS
            if (UF == "28" ||
                UF == "11" ||
                UF == "12" ||
                UF == "27" ||
                UF == "16" ||
								UF == "53" ||
                UF == "24" ||
                UF == "14" ||
                UF == "42" ||
                UF == "28" ||
                UF == "25" ||
                UF == "33" ||
                UF == "17")
            {
                // Throwing for the whole SVRS group means those codes never reach a service here,
                // unlike in Evento.
                throw new Exception("Não disponível");
            }

            //SVAN
            if (UF == "21" || UF == "15" || UF == "22")
            {
                throw new Exception("Não disponível");
            }

            ////AM
            if (UF == "13")
            {
                throw new Exception("Não disponível");
            }

            ////BA
            if (UF == "29")
            {
								// The BA, GO, MG, MT, PE, PR and RS blocks use the same proxy
								// namespaces as the matching blocks in Evento.
								NFEWebServiceHomolog.recepcaoevento_ba.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.recepcaoevento_ba.nfeCabecMsg();

                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.recepcaoevento_ba.RecepcaoEvento ws = new NFEWebServiceHomolog.recepcaoevento_ba.RecepcaoEvento();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////CE
            if (UF == "23")
            {
                throw new Exception("Não disponível");
            }


            // GO && outros que utilizam o GO neste caso
            if (UF == "52")
            {

                NFEWebServiceHomolog.RecepcaoEvento_go.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_go.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_go.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_go.RecepcaoEvento();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);

            }

            ////MS
            if (UF == "50")
            {
                throw new Exception("Não disponível");
            }

            ////MG
            if (UF == "31")
            {
								NFEWebServiceHomolog.RecepcaoEvento_mg.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_mg.nfeCabecMsg();

                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_mg.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_mg.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////MT
            if (UF == "51")
            {
                NFEWebServiceHomolog.RecepcaoEvento_mt.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_mt.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_mt.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_mt.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }


            ////PE
            if (UF == "26")
            {
                NFEWebServiceHomolog.RecepcaoEvento_pe.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.RecepcaoEvento_pe.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.RecepcaoEvento_pe.RecepcaoEvento ws = new NFEWebServiceHomolog.RecepcaoEvento_pe.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }
            ////PR
            if (UF == "41")
            {
                NFEWebServiceHomolog.NFeRecepcaoEvento_pr.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NFeRecepcaoEvento_pr.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.NFeRecepcaoEvento_pr.RecepcaoEvento ws = new NFEWebServiceHomolog.NFeRecepcaoEvento_pr.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////RS
            if (UF == "43")
            {
                NFEWebServiceHomolog.recepcaoevento_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.recepcaoevento_rs.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.recepcaoevento_rs.RecepcaoEvento ws = new NFEWebServiceHomolog.recepcaoevento_rs.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            ////SP
            if (UF == "35")
            {
                // No modelo check here, so SP always uses the recepcaoevento_sp proxy.
                NFEWebServiceHomolog.recepcaoevento_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.recepcaoevento_sp.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.recepcaoevento_sp.RecepcaoEvento ws = new NFEWebServiceHomolog.recepcaoevento_sp.RecepcaoEvento();

                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.nfeRecepcaoEvento(xmlCancelamento);
            }

            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            // Returns the converted reply; a UF outside every list returns the conversion of the
            // initial empty document.
            return retorno;
        }

        /// <summary>
        /// Sends a distribution request to the NFeDistribuicaoDFe proxy and returns the reply as
        /// text. There is no UF parameter or routing, and no header object is set on this proxy;
        /// only the certificate is attached before nfeDistDFeInteresse is called.
        /// </summary>
        public static string DFe_RS(XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            X509Certificate2 certificadoDigital = certificado;

            NFEWebServiceHomolog.distribuicaoDFe_homolog.NFeDistribuicaoDFe ws = new NFEWebServiceHomolog.distribuicaoDFe_homolog.NFeDistribuicaoDFe();
            ws.ClientCertificates.Add(certificadoDigital);

            // Unlike the other methods, resultado is declared from the call itself, so there is no
            // empty-document fallback.
            XmlNode resultado = ws.nfeDistDFeInteresse(xmlCancelamento);
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();
            return retorno;
        }

        /// <summary>
        /// Sends a download request through the NfeDownloadNF_an proxy for any UF. UF and versaoXML
        /// only fill the header and do not choose the proxy. The document is forwarded unchanged
        /// and the reply is returned as text.
        /// </summary>
        public static string DownloadNFE_RS(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            X509Certificate2 certificadoDigital = certificado;
            XmlNode resultado = new XmlDocument();

            // There is no UF list or throw here, so every code, including ones the other methods
            // reject, reaches the call.
            NFEWebServiceHomolog.NfeDownloadNF_an.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.NfeDownloadNF_an.nfeCabecMsg();
            cabMsg.cUF = UF;
            cabMsg.versaoDados = versaoXML;

            NFEWebServiceHomolog.NfeDownloadNF_an.NfeDownloadNF ws = new NFEWebServiceHomolog.NfeDownloadNF_an.NfeDownloadNF();
            ws.nfeCabecMsgValue = cabMsg;
            ws.ClientCertificates.Add(certificadoDigital);

            // The empty XmlDocument assigned at the start is always replaced here, because the
            // call runs unconditionally.
            resultado = ws.nfeDownloadNF(xmlCancelamento);


            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            return retorno;
        }

        /// <summary>
        /// Sends a registry query document to the CadConsultaCadastro2 proxy for the UF and returns
        /// the reply as text. Only BA, CE, MT, PR, RS and SP have proxies. The SVRS and SVAN
        /// groups, AM, GO, MS, MG and PE throw with a message different from the one the other
        /// methods use, so a caller that checks the message text sees different text here.
        /// </summary>
        public static string ConsultaCad_RS(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            X509Certificate2 certificadoDigital = certificado;
            // Stays empty only for a UF that appears in no list, since every listed code either
            // calls a service or throws.
            XmlNode resultado = new XmlDocument();

            ////SVRS
            if (UF == "28" ||
                UF == "11" ||
                UF == "12" ||
                UF == "27" ||
                UF == "16" ||
								UF == "53" ||
                UF == "24" ||
                UF == "14" ||
                UF == "42" ||
                UF == "28" ||
                UF == "25" ||
                UF == "33" ||
                UF == "17")
            {
                // This throw runs before any header or proxy is created, so no request is sent for
                // these codes.
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");
            }

            //SVAN
            if (UF == "21" || UF == "15" || UF == "22")
            {
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");

            }

            ////AM
            if (UF == "13")
            {
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");
            }

            ////BA
            if (UF == "29")
            {
                // Each working block sets cUF and versaoDados on its own header type, then calls
                // consultaCadastro2 with the caller's document unchanged.
                NFEWebServiceHomolog.CadConsultaCadastro2_ba.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.CadConsultaCadastro2_ba.nfeCabecMsg();

                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.CadConsultaCadastro2_ba.CadConsultaCadastro2 ws = new NFEWebServiceHomolog.CadConsultaCadastro2_ba.CadConsultaCadastro2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.consultaCadastro2(xmlCancelamento);
            }

            ////CE
            if (UF == "23")
            {
                NFEWebServiceHomolog.CadConsultaCadastro2_ce.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.CadConsultaCadastro2_ce.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.CadConsultaCadastro2_ce.CadConsultaCadastro2 ws = new NFEWebServiceHomolog.CadConsultaCadastro2_ce.CadConsultaCadastro2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.consultaCadastro2(xmlCancelamento);
            }

            // GO && outros que utilizam o GO neste caso
            if (UF == "52")
            {
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");
            }

            ////MS
            if (UF == "50")
            {
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");
            }

            ////MG
            if (UF == "31")
            {
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");
            }

            ////MT
            if (UF == "51")
            {
                NFEWebServiceHomolog.CadConsultaCadastro2_mt.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.CadConsultaCadastro2_mt.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.CadConsultaCadastro2_mt.CadConsultaCadastro2 ws = new NFEWebServiceHomolog.CadConsultaCadastro2_mt.CadConsultaCadastro2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.consultaCadastro2(xmlCancelamento);
            }


            ////PE
            if (UF == "26")
            {
                throw new Exception("NÃO DISPONÍVEL EM HOMOLOGAÇÃO. ALERTAR SUPORTE");
            }
            ////PR
            if (UF == "41")
            {
                // The PR and SP proxies come from the CadConsultaCadastro211_pr and
                // cadconsultacadastro211_sp namespaces, but their class and operation names match
                // the other blocks.
                NFEWebServiceHomolog.CadConsultaCadastro211_pr.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.CadConsultaCadastro211_pr.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.CadConsultaCadastro211_pr.CadConsultaCadastro2 ws = new NFEWebServiceHomolog.CadConsultaCadastro211_pr.CadConsultaCadastro2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.consultaCadastro2(xmlCancelamento);
            }

            ////RS
            if (UF == "43")
            {
                NFEWebServiceHomolog.cadconsultacadastro2_rs.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.cadconsultacadastro2_rs.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.cadconsultacadastro2_rs.CadConsultaCadastro2 ws = new NFEWebServiceHomolog.cadconsultacadastro2_rs.CadConsultaCadastro2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.consultaCadastro2(xmlCancelamento);
            }

            ////SP
            if (UF == "35")
            {
                NFEWebServiceHomolog.cadconsultacadastro211_sp.nfeCabecMsg cabMsg = new NFEWebServiceHomolog.cadconsultacadastro211_sp.nfeCabecMsg();
                cabMsg.cUF = UF;
                cabMsg.versaoDados = versaoXML;

                NFEWebServiceHomolog.cadconsultacadastro211_sp.CadConsultaCadastro2 ws = new NFEWebServiceHomolog.cadconsultacadastro211_sp.CadConsultaCadastro2();
                ws.nfeCabecMsgValue = cabMsg;
                ws.ClientCertificates.Add(certificadoDigital);

                resultado = ws.consultaCadastro2(xmlCancelamento);
            }

            //Convertendo XML para String
            string retorno = Converters.XMLConverter.ObterXElement(resultado).ToString();

            // Exceptions from the proxy call and the conversion are not caught and reach the
            // caller.
            return retorno;
        }
    }
}

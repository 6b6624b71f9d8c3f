/*
 * Sends electronic-invoice requests to SOAP web service proxies, choosing the proxy by comparing
 * the UF code string against fixed lists and, for some groups, by the invoice model (55 or 65).
 * Every public method follows the same path: it builds a header object holding cUF and
 * versaoDados, creates a fresh proxy, attaches that header and the caller's X509 certificate,
 * calls the service with an XmlNode, and renders the returned node as a string through
 * XMLConverter.ObterXElement. TransmitirLote also assembles the batch XML from raw note strings
 * and splices QR-code CDATA into it, and Consultar builds the receipt query itself. Every other
 * method forwards a caller-built XmlDocument unchanged. No state is shared between calls, so the
 * methods can be called in any order; Consultar needs a receipt number, which the caller supplies.
 */
using NFEWebService.NFCeAutorizacao_sp;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TesteDll.Converters;
using System.Xml.Linq;
using NFEWebService;

namespace TesteDll.wsProducao
{
    /// <summary>
    /// Static-only class with no fields. Each method builds its own header and proxy per call, so
    /// nothing carries over between calls. The UF tests in each method compare exact strings
    /// against sets of values that do not overlap, so at most one branch sends a request. A null UF
    /// or an unlisted value matches none of them.
    /// </summary>
    public class MyRecepcao2
    {
        /// <summary>
        /// Transmite 1 ou mais NFE através do metodo nfeAutorizacaoLote
        /// </summary>
        /// <param name="modelo">55-NFE</param>
        /// <param name="UF">Código da UF</param>
        /// <param name="versaoXML">Ex: "3.00"</param>
        /// <param name="listaXMLNotas">List de Notas XML</param>
        /// <param name="lote">N° do Lote</param>
        /// <param name="idCSC">ID CSC Disponível na Configuração do Emitente no Portal Nacional</param>
        /// <param name="csc">CSC Disponível na Configuração do Emitente no Portal Nacional"</param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns></returns>
        public static string TransmitirLote(int modelo, string UF, string versaoXML, List<string> listaXMLNotas, string lote, int idCSC, string csc, X509Certificate2 certificado)
        {
            // Batch envelope sent to nfeAutorizacaoLote. versao and idLote are copied from the
            // arguments as they are, with no checking, so the caller must pass a valid version and
            // batch number.
            notaNFE3.TEnviNFe _EnviNFe = new notaNFE3.TEnviNFe();
            _EnviNFe.versao = versaoXML;
            _EnviNFe.idLote = lote;

            // The processing mode depends only on the note count. One note gives Item1. Two or
            // more notes give Item0, and so does an empty list, which produces an envelope with an
            // empty NFe array.
            if (listaXMLNotas.Count == 1)
                _EnviNFe.indSinc = notaNFE3.TEnviNFeIndSinc.Item1; //Sincrono
            else
                _EnviNFe.indSinc = notaNFE3.TEnviNFeIndSinc.Item0; //Assincrono - LOTE


            // The array has one slot per input string, and slot i holds the note parsed from
            // listaXMLNotas[i]. That keeps the index in each "@@@@@i@" marker equal to the note's
            // position in the batch.
            _EnviNFe.NFe = new notaNFE3.TNFe[listaXMLNotas.Count];

            // Holds one rendered CDATA string per note that received a QR code, appended in loop
            // order. The later replacement pass looks these strings up by the same index it uses
            // for the markers.
            List<string> listaQrcodes = new List<string>();
            for (int i = 0; i < _EnviNFe.NFe.Length; i++)
            {
                notaNFE3.TNFe notaCancelar;
                // Each string is deserialized into a TNFe object through Util.DeserializarNFe and
                // cast to that type. Every entry must therefore be the XML of a single note that
                // this type can read. A string that cannot be read stops the whole batch before
                // any network call.
                notaCancelar = (notaNFE3.TNFe)TesteDll.Util.DeserializarNFe(listaXMLNotas[i], typeof(notaNFE3.TNFe));

                // Only model 65 notes get an infNFeSupl block, and only when csc is not the empty
                // string. Model 55 notes, or any call with csc = "", leave infNFeSupl unset and
                // add nothing to listaQrcodes.
                if (notaCancelar.infNFe.ide.mod == notaNFE3.TMod.Item65 && csc != "")
                {
                    notaCancelar.infNFeSupl = new notaNFE3.TNFeInfNFeSupl();
                    // A plain-text marker is stored instead of the real QR code. The real value is
                    // wrapped in CDATA below, and the XML serializer would escape a CDATA section
                    // assigned to a string property. The marker for invoice 0 is "@@@@@0@", for
                    // invoice 3 "@@@@@3@", and so on; the closing "@" keeps the marker of invoice 1
                    // from matching the start of invoice 10's.
                    notaCancelar.infNFeSupl.qrCode = "@@@@@" + i + "@";
                    // The QR code text comes from ImpressaoNFEUtil.GerarQRCode, using idCSC, csc
                    // and the note object already parsed from its XML. This happens before the
                    // note is stored in the array and before the batch is serialized.
                    XCData qrCodeCData = new XCData(ImpressaoNFEUtil.GerarQRCode(idCSC, csc, notaCancelar));
                    // XCData.ToString() returns the full CDATA section, with the "<![CDATA[" and
                    // "]]>" delimiters around the text. The later string replacement therefore
                    // inserts a real CDATA section into the serialized XML instead of escaped
                    // text.
                    var as2 = qrCodeCData.ToString();
                    listaQrcodes.Add(as2);
                }

                // Stores the note, with or without infNFeSupl, at the same index it had in the
                // input list.
                _EnviNFe.NFe[i] = notaCancelar;
            }

            // The whole batch, including the "@@@@@i@" markers, becomes one XML string here. From
            // this point the markers are ordinary text inside the qrCode elements.
            string xmlLoteCancelamento = TesteDll.Util.SerializarNFe(_EnviNFe);

            // The replacement pass runs only when at least one QR code was generated. If none
            // were, no marker was written, so the serialized text already holds everything that
            // will be sent.
            if (listaQrcodes != null && listaQrcodes.Any())
            {
                // Loops over every note index, not over the QR code list. For example, in a
                // two-note model 65 batch, "@@@@@0@" becomes listaQrcodes[0] and "@@@@@1@" becomes
                // listaQrcodes[1]. Each qrCode element then holds its note's CDATA section.
                for (var i = 0; i < _EnviNFe.NFe.Length; i++)
                {
                    // string.Replace returns a new string, so the result is assigned back each
                    // time. After the loop, the text holds every substitution made so far.
                    xmlLoteCancelamento = xmlLoteCancelamento.Replace("@@@@@" + i + "@", listaQrcodes[i]);
                }
            }

            // Works on the text, not on objects. Any serialized motDesICMS element whose content
            // is exactly 0 is removed from the batch before the text is parsed. A spacing change
            // in the serialized text would keep the element from matching.
            xmlLoteCancelamento = xmlLoteCancelamento.Replace("<motDesICMS>0</motDesICMS>", "");
            // Carrega o xml do lote
            XDocument xmlDoc = XDocument.Parse(xmlLoteCancelamento);
            // Parses the finished batch text and converts it to the XmlNode type the proxies take.
            // Malformed text left by the replacements would throw here, before any service is
            // contacted.
            XmlNode Confirmacaoxml = XMLConverter.ObterXmlDocument(xmlDoc);
            // Certificate sent with every proxy call below, through each proxy's
            // ClientCertificates collection.
            X509Certificate2 certificadoDigital = certificado;

            // Starts as an empty XmlDocument so the variable is always assigned. Only a matching
            // UF branch replaces it. If nothing matches, this empty document is what reaches
            // ObterXElement at the end.
            XmlNode Confirmacao = new XmlDocument();
            // Realiza a chamado do serviço

            if (UF == "28" || UF == "11" || UF == "12" || UF == "27" || UF == "16" || UF == "53" || UF == "25" || UF == "33" || UF == "24" ||
              UF == "14" || UF == "42" || UF == "28" || UF == "17")
            {
                // Inside the large UF group tested just above, modelo chooses the service. 55 uses
                // the NFeAutorizacao_svrs proxy, 65 uses NFCeAutorizacao_svrs, and any other model
                // number sends nothing.
                if (modelo == 55)
                {
                    // The header is filled in before the proxy exists and is attached through
                    // nfeCabecMsgValue. cUF repeats the UF string exactly as the caller gave it,
                    // and versaoDados repeats versaoXML.
                    NFEWebService.NFeAutorizacao_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeAutorizacao_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFeAutorizacao_svrs.NfeAutorizacao wsProxy = new NFEWebService.NFeAutorizacao_svrs.NfeAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    // The service reply replaces the empty placeholder, and the method continues
                    // to the final conversion. The later UF tests cannot match a value from this
                    // group.
                    Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
                }
                else if (modelo == 65)
                {
                    // Same sequence as the model 55 branch, but with the NFCeAutorizacao_svrs
                    // header and proxy types, because the two are generated as separate
                    // namespaces.
                    NFEWebService.NFCeAutorizacao_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeAutorizacao_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeAutorizacao_svrs.NfeAutorizacao wsProxy = new NFEWebService.NFCeAutorizacao_svrs.NfeAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
                }
            }

            // This three-code group always uses the NfeAutorizacao_svan proxy. modelo is not
            // checked, so model 55 and model 65 batches go to the same endpoint.
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebService.NfeAutorizacao_svan.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeAutorizacao_svan.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeAutorizacao_svan.NfeAutorizacao wsProxy = new NFEWebService.NfeAutorizacao_svan.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // Single-code branch using the NfeAutorizacao_am proxy for every model.
            if (UF == "13")
            {
                NFEWebService.NfeAutorizacao_am.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeAutorizacao_am.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeAutorizacao_am.NfeAutorizacao wsProxy = new NFEWebService.NfeAutorizacao_am.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // Single-code branch using the NfeAutorizacao_ba proxy. As with the other single-code
            // branches, modelo is ignored.
            if (UF == "29")
            {
                NFEWebService.NfeAutorizacao_ba.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeAutorizacao_ba.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeAutorizacao_ba.NfeAutorizacao wsProxy = new NFEWebService.NfeAutorizacao_ba.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // Single-code branch using the NfeAutorizacao_ce proxy, built with the same
            // header-then-certificate sequence.
            if (UF == "23")
            {
                NFEWebService.NfeAutorizacao_ce.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeAutorizacao_ce.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeAutorizacao_ce.NfeAutorizacao wsProxy = new NFEWebService.NfeAutorizacao_ce.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // These three codes throw a plain Exception with the message "Não disponível" before
            // any proxy is created. The batch XML has already been built by then, but nothing is
            // sent.
            if (UF == "52")
                throw new Exception("Não disponível");

            if (UF == "50")
                throw new Exception("Não disponível");

            if (UF == "31")
                throw new Exception("Não disponível");

            // Single-code branch using the NfeAutorizacao_mt proxy.
            if (UF == "51")
            {
                NFEWebService.NfeAutorizacao_mt.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeAutorizacao_mt.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeAutorizacao_mt.NfeAutorizacao wsProxy = new NFEWebService.NfeAutorizacao_mt.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // Single-code branch using the NfeAutorizacao_pe proxy.
            if (UF == "26")
            {
                NFEWebService.NfeAutorizacao_pe.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeAutorizacao_pe.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeAutorizacao_pe.NfeAutorizacao wsProxy = new NFEWebService.NfeAutorizacao_pe.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // Uses the NFeAutorizacao3_pr namespace, whose proxy class is NfeAutorizacao3 rather
            // than NfeAutorizacao. The operation name is still nfeAutorizacaoLote.
            if (UF == "41")
            {
                NFEWebService.NFeAutorizacao3_pr.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeAutorizacao3_pr.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeAutorizacao3_pr.NfeAutorizacao3 wsProxy = new NFEWebService.NFeAutorizacao3_pr.NfeAutorizacao3();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // Single-code branch using the NFeAutorizacao_rs proxy.
            if (UF == "43")
            {
                NFEWebService.NFeAutorizacao_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeAutorizacao_rs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeAutorizacao_rs.NfeAutorizacao wsProxy = new NFEWebService.NFeAutorizacao_rs.NfeAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
            }

            // This code also splits by modelo. 55 uses nfeautorizacao_sp and 65 uses
            // NFCeAutorizacao_sp, the namespace imported at the top. Any other model leaves the
            // empty placeholder in place.
            if (UF == "35")
            {
                if (modelo == 55)
                {
                    NFEWebService.nfeautorizacao_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.nfeautorizacao_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.nfeautorizacao_sp.NfeAutorizacao wsProxy = new NFEWebService.nfeautorizacao_sp.NfeAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
                }
                else if (modelo == 65)
                {
                    NFEWebService.NFCeAutorizacao_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeAutorizacao_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeAutorizacao_sp.NfeAutorizacao wsProxy = new NFEWebService.NFCeAutorizacao_sp.NfeAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    Confirmacao = wsProxy.nfeAutorizacaoLote(Confirmacaoxml);
                }
            }

            // Converts the reply node through XMLConverter.ObterXElement and returns its
            // ToString() text, so callers receive the service reply as a string and never the
            // XmlNode itself.
            string resultado = XMLConverter.ObterXElement(Confirmacao).ToString();
            return resultado;
        }



        /// <summary>
        /// Consulta envio de NFE através do metodo nfeRetAutorizacaoLote
        /// </summary>
        /// <param name="modelo">55-NFE</param>
        /// <param name="UF">Código UF</param>
        /// <param name="versaoXML">Ex: "3.00"</param>
        /// <param name="tiboAmbiente">1-Produção 2-Homologação</param>
        /// <param name="recibo">Protocolo de Envio de Lote</param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns></returns>
        public static string Consultar(int modelo, string UF, string versaoXML, int tiboAmbiente, string recibo, X509Certificate2 certificado)
        {
            // Builds the receipt query: nRec comes from recibo, tpAmb comes from tiboAmbiente, and
            // versao comes from versaoXML. The documented environment values are 1 and 2.
            notaNFE3.TConsReciNFe _consReciNFe = new notaNFE3.TConsReciNFe();
            _consReciNFe.nRec = recibo;
            // The int environment is mapped to the schema's enum by MyConversor.GetNFEConsTAmb.
            // Whatever that mapping does with values other than the documented ones decides what
            // is sent.
            _consReciNFe.tpAmb = MyConversor.GetNFEConsTAmb(tiboAmbiente);
            _consReciNFe.versao = versaoXML;
            // The query is serialized and then reparsed into an XmlNode, the same
            // text-to-XmlDocument path used for batch submission.
            string xmlLote = Util.SerializarNFe(_consReciNFe);

            // Carrega o xml da consulta
            XDocument xmlDoc = XDocument.Parse(xmlLote);
            XmlNode Consulta = XMLConverter.ObterXmlDocument(xmlDoc);
            X509Certificate2 certificadoDigital = certificado;

            // Empty placeholder reply. It is replaced only by a matching UF branch, so an unlisted
            // UF reaches the final conversion with this empty document.
            XmlNode cancelamento = new XmlDocument();

            /*PROTECAO DO SISTEMA NA VIRADA DE CHAVES DE NFE*/

            if (UF == "28" || UF == "11" || UF == "12" || UF == "27" || UF == "16" || UF == "53" || UF == "25" || UF == "33" || UF == "24" ||
            UF == "14" || UF == "42" || UF == "28" || UF == "17")
            {
                // For the large UF group, modelo 55 and 65 choose different services. Any other
                // model number sends no query.
                if (modelo == 55)
                {
                    // Model 55 queries in this group are built from the NFeRetAutorizacao_rs
                    // namespace, the same types the "43" branch further down uses.
                    NFEWebService.NFeRetAutorizacao_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeRetAutorizacao_rs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFeRetAutorizacao_rs.NfeRetAutorizacao wsProxy = new NFEWebService.NFeRetAutorizacao_rs.NfeRetAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    // Calls nfeRetAutorizacaoLote with the serialized receipt query. The reply
                    // replaces the placeholder.
                    cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
                }
                else if (modelo == 65)
                {
                    // Model 65 queries in this group use the NFCeRetAutorizacao_svrs proxy and the
                    // same operation name.
                    NFEWebService.NFCeRetAutorizacao_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeRetAutorizacao_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeRetAutorizacao_svrs.NfeRetAutorizacao wsProxy = new NFEWebService.NFCeRetAutorizacao_svrs.NfeRetAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
                }
            }

            // The three-code group uses the NfeRetAutorizacao_svan proxy for every model.
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebService.NfeRetAutorizacao_svan.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeRetAutorizacao_svan.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeRetAutorizacao_svan.NfeRetAutorizacao wsProxy = new NFEWebService.NfeRetAutorizacao_svan.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // Single-code branch using the NfeRetAutorizacao_am proxy.
            if (UF == "13")
            {
                NFEWebService.NfeRetAutorizacao_am.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeRetAutorizacao_am.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeRetAutorizacao_am.NfeRetAutorizacao wsProxy = new NFEWebService.NfeRetAutorizacao_am.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // Single-code branch using the NfeRetAutorizacao_ba proxy.
            if (UF == "29")
            {
                NFEWebService.NfeRetAutorizacao_ba.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeRetAutorizacao_ba.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeRetAutorizacao_ba.NfeRetAutorizacao wsProxy = new NFEWebService.NfeRetAutorizacao_ba.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // Single-code branch using the NfeRetAutorizacao_ce proxy.
            if (UF == "23")
            {
                NFEWebService.NfeRetAutorizacao_ce.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeRetAutorizacao_ce.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeRetAutorizacao_ce.NfeRetAutorizacao wsProxy = new NFEWebService.NfeRetAutorizacao_ce.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // This code throws before any call. Its message text differs from the "Não disponível"
            // used for the next two codes, so callers matching on message text see two different
            // strings from this method.
            if (UF == "52")
                throw new Exception("WEBSERVICE GO NÃO IMPLEMENTADO. ALRTAR SUPORTE");

            // This code and the next both throw "Não disponível" with no request sent.
            if (UF == "50")
                throw new Exception("Não disponível");

            if (UF == "31")
                throw new Exception("Não disponível");

            // Single-code branch using the NfeRetAutorizacao_mt proxy.
            if (UF == "51")
            {
                NFEWebService.NfeRetAutorizacao_mt.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeRetAutorizacao_mt.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeRetAutorizacao_mt.NfeRetAutorizacao wsProxy = new NFEWebService.NfeRetAutorizacao_mt.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // Single-code branch using the NfeRetAutorizacao_pe proxy.
            if (UF == "26")
            {
                NFEWebService.NfeRetAutorizacao_pe.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeRetAutorizacao_pe.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeRetAutorizacao_pe.NfeRetAutorizacao wsProxy = new NFEWebService.NfeRetAutorizacao_pe.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // The NFeRetAutorizacao3_pr proxy class is NfeRetAutorizacao3, and its operation is
            // named differently from the other branches.
            if (UF == "41")
            {
                NFEWebService.NFeRetAutorizacao3_pr.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeRetAutorizacao3_pr.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeRetAutorizacao3_pr.NfeRetAutorizacao3 wsProxy = new NFEWebService.NFeRetAutorizacao3_pr.NfeRetAutorizacao3();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // Calls nfeRetAutorizacao, without the "Lote" suffix, because that is the
                // operation this proxy exposes.
                cancelamento = wsProxy.nfeRetAutorizacao(Consulta);
            }

            // Single-code branch using NFeRetAutorizacao_rs, the same types reused by the model 55
            // case of the large group above.
            if (UF == "43")
            {
                NFEWebService.NFeRetAutorizacao_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeRetAutorizacao_rs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeRetAutorizacao_rs.NfeRetAutorizacao wsProxy = new NFEWebService.NFeRetAutorizacao_rs.NfeRetAutorizacao();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
            }

            // This code splits by modelo. 55 uses nferetautorizacao_sp and 65 uses
            // NFCeRetAutorizacao_sp. Any other model sends nothing.
            if (UF == "35")
            {
                if (modelo == 55)
                {
                    NFEWebService.nferetautorizacao_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.nferetautorizacao_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.nferetautorizacao_sp.NfeRetAutorizacao wsProxy = new NFEWebService.nferetautorizacao_sp.NfeRetAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
                }
                else if (modelo == 65)
                {
                    NFEWebService.NFCeRetAutorizacao_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeRetAutorizacao_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeRetAutorizacao_sp.NfeRetAutorizacao wsProxy = new NFEWebService.NFCeRetAutorizacao_sp.NfeRetAutorizacao();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRetAutorizacaoLote(Consulta);
                }
            }

            // The reply node goes through XMLConverter.ObterXElement and is returned as text, in
            // the same way as in TransmitirLote.
            string resultado = XMLConverter.ObterXElement(cancelamento).ToString();
            return resultado;
        }

        /// <summary>
        /// Inutiliza NFE através do metodo nfeInutilizacaoNF2
        /// </summary>
        /// <param name="modelo">55-NFE</param>
        /// <param name="UF">Código da UF</param>
        /// <param name="versaoXML">Ex "3.00"</param>
        /// <param name="xmlCancelamento">XmlDocument Montado </param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns></returns>
        public static string Inutilizar(int modelo, string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // Unlike the two methods above, nothing is serialized here. The caller's XmlDocument
            // goes to the service exactly as built, so it must already hold a complete,
            // ready-to-send request.
            X509Certificate2 certificadoDigital = certificado;
            // Empty placeholder that keeps the variable assigned. It stays empty if no branch
            // matches the UF or the model.
            XmlNode cancelamento = new XmlDocument();
            /*PROTECAO DO SISTEMA NA VIRADA DE CHAVES DE NFE*/

            if (UF == "28" || UF == "11" || UF == "12" || UF == "27" || UF == "16" || UF == "53" || UF == "25" || UF == "33" || UF == "24" ||
            UF == "14" || UF == "42" || UF == "28" || UF == "17")
            {
                // In the large UF group, 55 uses nfeinutilizacao2_svrs and 65 uses
                // NFCeInutilizacao_svrs. Both call nfeInutilizacaoNF2, and other model numbers
                // send nothing.
                if (modelo == 55)
                {
                    NFEWebService.nfeinutilizacao2_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.nfeinutilizacao2_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.nfeinutilizacao2_svrs.NfeInutilizacao2 wsProxy = new NFEWebService.nfeinutilizacao2_svrs.NfeInutilizacao2();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    // The caller's document is passed straight to the proxy, which takes an
                    // XmlNode, and the reply replaces the placeholder.
                    cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
                }
                else if (modelo == 65)
                {
                    // NFC-e counterpart in the same group, built from the NFCeInutilizacao_svrs
                    // types.
                    NFEWebService.NFCeInutilizacao_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeInutilizacao_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeInutilizacao_svrs.NfeInutilizacao2 wsProxy = new NFEWebService.NFCeInutilizacao_svrs.NfeInutilizacao2();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
                }
            }

            // The three-code group uses the NfeInutilizacao2_svan proxy for both models.
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebService.NfeInutilizacao2_svan.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_svan.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_svan.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_svan.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // Single-code branch using the NfeInutilizacao2_am proxy.
            if (UF == "13")
            {
                NFEWebService.NfeInutilizacao2_am.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_am.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_am.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_am.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // Single-code branch using the nfeinutilizacao2_ba proxy.
            if (UF == "29")
            {
                NFEWebService.nfeinutilizacao2_ba.nfeCabecMsg nfeCabecMsg = new NFEWebService.nfeinutilizacao2_ba.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.nfeinutilizacao2_ba.NfeInutilizacao2 wsProxy = new NFEWebService.nfeinutilizacao2_ba.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // Single-code branch using the NfeInutilizacao2_ce proxy.
            if (UF == "23")
            {
                NFEWebService.NfeInutilizacao2_ce.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_ce.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_ce.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_ce.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // This method has a proxy for this code, the NfeInutilizacao2_go types, while
            // TransmitirLote, Consultar, EventoNFE and ManifestoNFE_RS throw for it.
            if (UF == "52")
            {
                NFEWebService.NfeInutilizacao2_go.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_go.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_go.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_go.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // The NfeInutilizacao2_ms proxy does not take a bare XmlNode. The request must be
            // wrapped in a generated message type.
            if (UF == "50")
            {
                NFEWebService.NfeInutilizacao2_ms.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_ms.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_ms.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_ms.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // The caller's document is placed as the only element of the Any array of an
                // nfeInutilizacaoNF2Result object. The reply comes back as an
                // nfeInutilizacaoNF2Result1 that also exposes an Any array.
                NFEWebService.NfeInutilizacao2_ms.nfeInutilizacaoNF2Result1 retorno = wsProxy.nfeInutilizacaoNF2(new NFEWebService.NfeInutilizacao2_ms.nfeInutilizacaoNF2Result() { Any = new XmlNode[] { xmlCancelamento } });
                // Only the first node of the reply's Any array is kept. If that array is empty,
                // FirstOrDefault yields null and the placeholder is replaced with null.
                XmlNode xml = retorno.Any.FirstOrDefault();
                cancelamento = xml;
            }

            // The NfeInutilizacao2_mg proxy takes its request wrapped in an nfeDadosMsg object and
            // returns an object array instead of a node.
            if (UF == "31")
            {
                NFEWebService.NfeInutilizacao2_mg.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_mg.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_mg.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_mg.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // The caller's document becomes the only entry of nfeDadosMsg.Any.
                object[] retorno = wsProxy.nfeInutilizacaoNF2(new NFEWebService.NfeInutilizacao2_mg.nfeDadosMsg() { Any = new XmlNode[] { xmlCancelamento } });
                var as2 = retorno.FirstOrDefault();
                // The first returned object is cast with "as". An empty array, or a first element
                // that is not an XmlNode, leaves cancelamento null rather than throwing here.
                cancelamento = as2 as XmlNode;
            }

            // Single-code branch using the NfeInutilizacao2_mt proxy.
            if (UF == "51")
            {
                NFEWebService.NfeInutilizacao2_mt.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_mt.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_mt.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_mt.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // Single-code branch using the NfeInutilizacao2_pe proxy.
            if (UF == "26")
            {
                NFEWebService.NfeInutilizacao2_pe.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_pe.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_pe.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_pe.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // Uses the NFeInutilizacao3_pr namespace, whose proxy class is NfeInutilizacao3.
            if (UF == "41")
            {
                NFEWebService.NFeInutilizacao3_pr.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeInutilizacao3_pr.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeInutilizacao3_pr.NfeInutilizacao3 wsProxy = new NFEWebService.NFeInutilizacao3_pr.NfeInutilizacao3();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // This proxy's operation is nfeInutilizacaoNF, without the "2" suffix used by the
                // other branches.
                cancelamento = wsProxy.nfeInutilizacaoNF(xmlCancelamento);
            }

            // Single-code branch using the NfeInutilizacao2_rs proxy.
            if (UF == "43")
            {
                NFEWebService.NfeInutilizacao2_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeInutilizacao2_rs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NfeInutilizacao2_rs.NfeInutilizacao2 wsProxy = new NFEWebService.NfeInutilizacao2_rs.NfeInutilizacao2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
            }

            // This code splits by modelo. 55 uses nfeinutilizacao2_sp and 65 uses
            // NFCeInutilizacao_sp.
            if (UF == "35")
            {
                if (modelo == 55)
                {
                    NFEWebService.nfeinutilizacao2_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.nfeinutilizacao2_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.nfeinutilizacao2_sp.NfeInutilizacao2 wsProxy = new NFEWebService.nfeinutilizacao2_sp.NfeInutilizacao2();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
                }
                else if (modelo == 65)
                {
                    NFEWebService.NFCeInutilizacao_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeInutilizacao_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeInutilizacao_sp.NfeInutilizacao2 wsProxy = new NFEWebService.NFCeInutilizacao_sp.NfeInutilizacao2();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeInutilizacaoNF2(xmlCancelamento);
                }
            }

            // The reply is rendered to text through XMLConverter.ObterXElement. After the MS or MG
            // branches this node may be null, and what the converter does with null is decided by
            // that helper.
            string resultado = XMLConverter.ObterXElement(cancelamento).ToString();
            return resultado;
        }

        /// <summary>
        /// Envia Evento de NFE através do metodo nfeRecepcaoEvento 
        /// com tpEvento = "110111"
        /// </summary>
        /// <param name="modelo">55-NFE</param>
        /// <param name="UF">Código UF</param>
        /// <param name="versaoXML">Ex: "3.00"</param>
        /// <param name="xmlCancelamento">XmlCancelamento montado</param>
        /// <param name="certificado">Objeto to tipo certificado</param>
        /// <returns></returns>
        public static string EventoNFE(int modelo, string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // The caller's event document is sent unchanged. This code does not read or check the
            // event type inside it, so any event XML the service accepts can be sent through this
            // method.
            X509Certificate2 certificadoDigital = certificado;
            // Placeholder reply that is overwritten only by a matching branch.
            XmlNode cancelamento = new XmlDocument();
            /*PROTECAO DO SISTEMA NA VIRADA DE CHAVES DE NFE*/

            if (UF == "28" || UF == "11" || UF == "12" || UF == "27" || UF == "16" || UF == "53" || UF == "25" || UF == "33" || UF == "24" ||
            UF == "14" || UF == "42" || UF == "28" || UF == "17")
            {
                // In the large UF group, model 55 uses recepcaoevento_svrs and model 65 uses
                // NFCeRecepcaoEvento_svrs. Both call nfeRecepcaoEvento, and other models send
                // nothing.
                if (modelo == 55)
                {
                    NFEWebService.recepcaoevento_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.recepcaoevento_svrs.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_svrs.RecepcaoEvento();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
                }
                else if (modelo == 65)
                {
                    // NFC-e event branch, built from its own generated namespace so its header and
                    // proxy types are distinct from the model 55 ones.
                    NFEWebService.NFCeRecepcaoEvento_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeRecepcaoEvento_svrs.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeRecepcaoEvento_svrs.RecepcaoEvento wsProxy = new NFEWebService.NFCeRecepcaoEvento_svrs.RecepcaoEvento();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
                }

            }

            // The three-code group uses the RecepcaoEvento_svan proxy for both models.
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebService.RecepcaoEvento_svan.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_svan.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_svan.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_svan.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_am proxy.
            if (UF == "13")
            {
                NFEWebService.RecepcaoEvento_am.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_am.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_am.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_am.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the recepcaoevento_ba proxy.
            if (UF == "29")
            {
                NFEWebService.recepcaoevento_ba.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_ba.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.recepcaoevento_ba.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_ba.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_ce proxy.
            if (UF == "23")
            {
                NFEWebService.RecepcaoEvento_ce.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_ce.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_ce.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_ce.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // This code throws "Não disponível" before any request is made.
            if (UF == "52")
                throw new Exception("Não disponível");

            // The RecepcaoEvento_ms proxy uses wrapped messages, like the MS inutilization branch.
            if (UF == "50")
            {
                NFEWebService.RecepcaoEvento_ms.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_ms.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_ms.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_ms.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // The event document goes in as the only element of nfeRecepcaoEventoResult.Any.
                // The reply is an nfeRecepcaoEventoResult1 carrying its own Any array.
                NFEWebService.RecepcaoEvento_ms.nfeRecepcaoEventoResult1 retorno = wsProxy.nfeRecepcaoEvento(new NFEWebService.RecepcaoEvento_ms.nfeRecepcaoEventoResult() { Any = new XmlNode[] { xmlCancelamento } });
                // Only the first reply node is kept. An empty Any array makes this null.
                XmlNode xml = retorno.Any.FirstOrDefault();
                cancelamento = xml;
            }

            // Unlike the MG inutilization branch, this proxy takes and returns plain XmlNode
            // values, so no wrapping or cast is needed.
            if (UF == "31")
            {
                NFEWebService.RecepcaoEvento_mg.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_mg.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_mg.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_mg.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_mt proxy.
            if (UF == "51")
            {
                NFEWebService.RecepcaoEvento_mt.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_mt.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_mt.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_mt.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_pe proxy.
            if (UF == "26")
            {
                NFEWebService.RecepcaoEvento_pe.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_pe.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_pe.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_pe.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the NFeRecepcaoEvento_pr proxy. Its class is
            // RecepcaoEvento, and it has no version suffix, unlike the other operations for this
            // code.
            if (UF == "41")
            {
                NFEWebService.NFeRecepcaoEvento_pr.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeRecepcaoEvento_pr.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeRecepcaoEvento_pr.RecepcaoEvento wsProxy = new NFEWebService.NFeRecepcaoEvento_pr.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the recepcaoevento_rs proxy.
            if (UF == "43")
            {
                NFEWebService.recepcaoevento_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_rs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.recepcaoevento_rs.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_rs.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // This code splits by modelo. 55 uses recepcaoevento_sp and 65 uses
            // NFCeRecepcaoEvento_sp.
            if (UF == "35")
            {
                if (modelo == 55)
                {
                    NFEWebService.recepcaoevento_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.recepcaoevento_sp.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_sp.RecepcaoEvento();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
                }
                else if (modelo == 65)
                {
                    NFEWebService.NFCeRecepcaoEvento_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFCeRecepcaoEvento_sp.nfeCabecMsg();
                    nfeCabecMsg.cUF = UF;
                    nfeCabecMsg.versaoDados = versaoXML;
                    NFEWebService.NFCeRecepcaoEvento_sp.RecepcaoEvento wsProxy = new NFEWebService.NFCeRecepcaoEvento_sp.RecepcaoEvento();
                    wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                    wsProxy.ClientCertificates.Add(certificadoDigital);
                    cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
                }
            }

            // The event reply is returned as text through the shared XMLConverter step.
            string resultado = XMLConverter.ObterXElement(cancelamento).ToString();
            return resultado;
        }

        /// <summary>
        /// Confirmar Operação (ManifestoNFE) através do metodo nfeRecepcaoEvento
        /// com tpEventoTItem.Item210210
        /// </summary>
        /// <param name="UF">Código UF</param>
        /// <param name="versaoXML">Ex: "1.00"</param>
        /// <param name="xmlCancelamento">XmlDocunemnt Montado</param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns></returns>
        public static string ManifestoNFE_RS(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // Despite the suffix in its name, this method routes over the same UF codes as
            // EventoNFE. It has no modelo parameter, and it always uses the model 55 event proxies
            // where EventoNFE would split by model.
            X509Certificate2 certificadoDigital = certificado;
            XmlNode cancelamento = new XmlDocument();
            // The large UF group always goes to recepcaoevento_svrs. No NFC-e alternative is
            // chosen here.
            if (UF == "28" || UF == "11" || UF == "12" || UF == "27" || UF == "16" || UF == "53" || UF == "25" || UF == "33" || UF == "24" ||
            UF == "14" || UF == "42" || UF == "28" || UF == "17")
            {
                // Same header-then-certificate sequence as EventoNFE, sending the caller's
                // document unchanged through nfeRecepcaoEvento.
                NFEWebService.recepcaoevento_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_svrs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.recepcaoevento_svrs.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_svrs.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // The three-code group uses RecepcaoEvento_svan, the same proxy EventoNFE uses for it.
            if (UF == "21" || UF == "15" || UF == "22")
            {
                NFEWebService.RecepcaoEvento_svan.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_svan.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_svan.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_svan.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_am proxy.
            if (UF == "13")
            {
                NFEWebService.RecepcaoEvento_am.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_am.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_am.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_am.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the recepcaoevento_ba proxy.
            if (UF == "29")
            {
                NFEWebService.recepcaoevento_ba.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_ba.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.recepcaoevento_ba.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_ba.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_ce proxy.
            if (UF == "23")
            {
                NFEWebService.RecepcaoEvento_ce.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_ce.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_ce.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_ce.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Throws before any call, matching EventoNFE's handling of this code.
            if (UF == "52")
                throw new Exception("Não disponível");

            // Uses the same wrapped-message call as the MS branch of EventoNFE.
            if (UF == "50")
            {
                NFEWebService.RecepcaoEvento_ms.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_ms.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_ms.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_ms.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // The document is wrapped as the only Any element, and the reply's Any array comes
                // back.
                NFEWebService.RecepcaoEvento_ms.nfeRecepcaoEventoResult1 retorno = wsProxy.nfeRecepcaoEvento(new NFEWebService.RecepcaoEvento_ms.nfeRecepcaoEventoResult() { Any = new XmlNode[] { xmlCancelamento } });
                // Keeps the first reply node, or null if the reply's Any array is empty.
                XmlNode xml = retorno.Any.FirstOrDefault();
                cancelamento = xml;
            }

            // Single-code branch using the RecepcaoEvento_mg proxy with a plain XmlNode call.
            if (UF == "31")
            {
                NFEWebService.RecepcaoEvento_mg.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_mg.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_mg.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_mg.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_mt proxy.
            if (UF == "51")
            {
                NFEWebService.RecepcaoEvento_mt.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_mt.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_mt.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_mt.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the RecepcaoEvento_pe proxy.
            if (UF == "26")
            {
                NFEWebService.RecepcaoEvento_pe.nfeCabecMsg nfeCabecMsg = new NFEWebService.RecepcaoEvento_pe.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.RecepcaoEvento_pe.RecepcaoEvento wsProxy = new NFEWebService.RecepcaoEvento_pe.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the NFeRecepcaoEvento_pr proxy.
            if (UF == "41")
            {
                NFEWebService.NFeRecepcaoEvento_pr.nfeCabecMsg nfeCabecMsg = new NFEWebService.NFeRecepcaoEvento_pr.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.NFeRecepcaoEvento_pr.RecepcaoEvento wsProxy = new NFEWebService.NFeRecepcaoEvento_pr.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // Single-code branch using the recepcaoevento_rs proxy.
            if (UF == "43")
            {
                NFEWebService.recepcaoevento_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_rs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.recepcaoevento_rs.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_rs.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // This code always goes to recepcaoevento_sp. Because there is no modelo parameter,
            // the NFCeRecepcaoEvento_sp proxy is never used here.
            if (UF == "35")
            {
                NFEWebService.recepcaoevento_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.recepcaoevento_sp.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.recepcaoevento_sp.RecepcaoEvento wsProxy = new NFEWebService.recepcaoevento_sp.RecepcaoEvento();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.nfeRecepcaoEvento(xmlCancelamento);
            }

            // The reply node is returned as text through XMLConverter.ObterXElement.
            string resultado = XMLConverter.ObterXElement(cancelamento).ToString();
            return resultado;
        }

        /// <summary>
        /// Distribuição de DFe (serviço ainda não disponível)
        /// </summary>
        /// <param name="xmlCancelamento">XmlDocument Montado</param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns></returns>
        public static string DFe_RS(XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            throw new Exception("SERVIÇO AINDA NÃO ESTA DISPONÍVEL");
        }

        /// <summary>
        /// DownloadNFE através do metodo nfeDownloadNF
        /// Só possui SVAN
        /// </summary>
        /// <param name="UF">Código da UF</param>
        /// <param name="versaoXML">Ex: "1.00"</param>
        /// <param name="xmlCancelamento">XmlDocument montado</param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns></returns>
        public static string DownloadNFE(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // No UF routing happens here. Every call goes to the NfeDownloadNF_an proxy, and UF is
            // only copied into the header's cUF field.
            X509Certificate2 certificadoDigital = certificado;
            XmlNode cancelamento = new XmlDocument();
            // The header carries the caller's UF and version to the single download endpoint.
            NFEWebService.NfeDownloadNF_an.nfeCabecMsg nfeCabecMsg = new NFEWebService.NfeDownloadNF_an.nfeCabecMsg();
            nfeCabecMsg.cUF = UF;
            nfeCabecMsg.versaoDados = versaoXML;
            NFEWebService.NfeDownloadNF_an.NfeDownloadNF wsProxy = new NFEWebService.NfeDownloadNF_an.NfeDownloadNF();
            wsProxy.nfeCabecMsgValue = nfeCabecMsg;
            wsProxy.ClientCertificates.Add(certificadoDigital);
            // The caller's document is sent as it is, and the reply replaces the placeholder. A
            // service failure surfaces as an exception from the proxy call.
            cancelamento = wsProxy.nfeDownloadNF(xmlCancelamento);
            // The reply is rendered to text the same way as in the routed methods.
            string resultado = XMLConverter.ObterXElement(cancelamento).ToString();
            return resultado;
        }

        /// <summary>
        /// Consulta Cadastro através do metodo consultaCadastro2
        /// </summary>
        /// <param name="UF">Código UF</param>
        /// <param name="versaoXML">Ex: "2.00"</param>
        /// <param name="xmlCancelamento">XmlDocument Montado</param>
        /// <param name="certificado">Objeto do tipo Certificado</param>
        /// <returns>XML de retorno do Webservice</returns>
        public static string ConsultaCad(string UF, string versaoXML, XmlDocument xmlCancelamento, X509Certificate2 certificado)
        {
            // The caller-built query document is forwarded unchanged, as in Inutilizar. The UF
            // groups below decide which proxy sends it, or whether the method throws.
            X509Certificate2 certificadoDigital = certificado;
            XmlNode cancelamento = new XmlDocument();
            /*PROTECAO DO SISTEMA NA VIRADA DE CHAVES DE NFE*/

            if (UF == "28" || UF == "11" || UF == "12" || UF == "27" || UF == "16" || UF == "53" || UF == "25" || UF == "33" || UF == "24" ||
            UF == "14" || UF == "42" || UF == "28" || UF == "17")
            {
                // The large UF group uses the CadConsultaCadastro2_svrs proxy. There is no model
                // split, since this method takes no modelo.
                NFEWebService.CadConsultaCadastro2_svrs.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_svrs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_svrs.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_svrs.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // The three-code group throws here, while every other method in this class has an svan
            // proxy for it.
            if (UF == "21" || UF == "15" || UF == "22")
            {
                throw new Exception("WEBSERVICE AN NÃO IMPLEMENTADO. ALERTAR SUPORTE");
            }

            // This code also throws before any call, with a message that names the code's group.
            if (UF == "13")
            {
                throw new Exception("WEBSERVICE AM NÃO IMPLEMENTADO. ALERTAR SUPORTE");
            }

            // Single-code branch using the CadConsultaCadastro2_ba proxy.
            if (UF == "29")
            {
                NFEWebService.CadConsultaCadastro2_ba.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_ba.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_ba.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_ba.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // Single-code branch using the CadConsultaCadastro2_ce proxy.
            if (UF == "23")
            {
                NFEWebService.CadConsultaCadastro2_ce.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_ce.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_ce.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_ce.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // This method has a proxy for this code, as Inutilizar does.
            if (UF == "52")
            {
                NFEWebService.CadConsultaCadastro2_go.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_go.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_go.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_go.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // This proxy's operation is cadConsultaCadastro2, with a lowercase "cad" prefix,
                // unlike the consultaCadastro2 used by the other branches.
                cancelamento = wsProxy.cadConsultaCadastro2(xmlCancelamento);
            }

            // The CadConsultaCadastro2_ms proxy needs the wrapped-message form.
            if (UF == "50")
            {
                NFEWebService.CadConsultaCadastro2_ms.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_ms.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_ms.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_ms.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                // The document becomes the only Any element of a consultaCadastro2Result, and the
                // reply arrives as consultaCadastro2Result1.
                NFEWebService.CadConsultaCadastro2_ms.consultaCadastro2Result1 retorno = wsProxy.consultaCadastro2(new NFEWebService.CadConsultaCadastro2_ms.consultaCadastro2Result() { Any = new XmlNode[] { xmlCancelamento } });
                // Only the first reply node is kept. An empty Any array yields null.
                XmlNode xml = retorno.Any.FirstOrDefault();
                cancelamento = xml;
            }

            // This code throws before any call, with the message text as written.
            if (UF == "31")
            {
                throw new Exception("WEBSERVICE MG NÃO IMPLEMENTADO. ALRTAR SUPORTE");
            }

            // Single-code branch using the CadConsultaCadastro2_mt proxy.
            if (UF == "51")
            {
                NFEWebService.CadConsultaCadastro2_mt.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_mt.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_mt.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_mt.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // Single-code branch using the CadConsultaCadastro2_pe proxy.
            if (UF == "26")
            {
                NFEWebService.CadConsultaCadastro2_pe.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro2_pe.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro2_pe.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro2_pe.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // Uses the CadConsultaCadastro211_pr namespace. The class and operation are still
            // CadConsultaCadastro2 and consultaCadastro2.
            if (UF == "41")
            {
                NFEWebService.CadConsultaCadastro211_pr.nfeCabecMsg nfeCabecMsg = new NFEWebService.CadConsultaCadastro211_pr.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.CadConsultaCadastro211_pr.CadConsultaCadastro2 wsProxy = new NFEWebService.CadConsultaCadastro211_pr.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // Single-code branch using the cadconsultacadastro2_rs proxy.
            if (UF == "43")
            {
                NFEWebService.cadconsultacadastro2_rs.nfeCabecMsg nfeCabecMsg = new NFEWebService.cadconsultacadastro2_rs.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.cadconsultacadastro2_rs.CadConsultaCadastro2 wsProxy = new NFEWebService.cadconsultacadastro2_rs.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // Uses the cadconsultacadastro211_sp namespace with the usual class and operation
            // names.
            if (UF == "35")
            {
                NFEWebService.cadconsultacadastro211_sp.nfeCabecMsg nfeCabecMsg = new NFEWebService.cadconsultacadastro211_sp.nfeCabecMsg();
                nfeCabecMsg.cUF = UF;
                nfeCabecMsg.versaoDados = versaoXML;
                NFEWebService.cadconsultacadastro211_sp.CadConsultaCadastro2 wsProxy = new NFEWebService.cadconsultacadastro211_sp.CadConsultaCadastro2();
                wsProxy.nfeCabecMsgValue = nfeCabecMsg;
                wsProxy.ClientCertificates.Add(certificadoDigital);
                cancelamento = wsProxy.consultaCadastro2(xmlCancelamento);
            }

            // The reply, or the empty placeholder when no branch matched, goes through
            // XMLConverter.ObterXElement and is returned as text.
            string resultado = XMLConverter.ObterXElement(cancelamento).ToString();
            return resultado;
        }

    }
    }

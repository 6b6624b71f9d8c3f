/*
 * Exposes Brazilian electronic fiscal document operations to outside callers as one COM+
 * component: signing XML, sending NF-e, NFC-e and NFS-e batches, querying them, cancelling them,
 * sending correction letters, voiding number ranges, looking up taxpayers, downloading notes,
 * validating against XSD files and producing DANFE print-outs. Each fiscal method loads its own
 * certificate, either from PFX bytes or by asking the user to pick one, and then picks the
 * production or homologation service class from tipoAmbiente (1 or 2). Event and void requests are
 * built as typed objects, serialized, signed with an enveloped XML-DSig signature and passed to
 * the service as an XmlDocument. Errors are shown in message boxes and turned into null returns,
 * so callers must treat null as failure. The only shared state is the pair of static counters that
 * limit how often AssinarXML shows its near-expiry warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using System.Security.Cryptography.Xml;
using System.EnterpriseServices;
using System.Xml.Schema;
using TesteDll.Avisos;
using TesteDll.Converters;

namespace SellaLor.IxbeZa
{
    /// <summary>
    /// A serviced component whose calls all require a COM+ transaction. The fiscal methods load
    /// their own certificate and keep no state between calls, so they can be called in any order.
    /// The exception is the near-expiry warning in AssinarXML, which uses the two static fields
    /// below.
    /// </summary>
    [Transaction(TransactionOption.Required)]
    public class NotaFiscalNFE : System.EnterpriseServices.ServicedComponent
    {
        /// <summary>
        /// Time of the last near-expiry warning shown by AssinarXML. Only its date part is
        /// compared, so the counter below starts again at zero on the first signing of a new
        /// calendar day.
        /// </summary>
        private static DateTime dataVerificaCertificado = DateTime.MinValue;
        /// <summary>
        /// Warnings shown on the day held above. The test allows values up to 5 before
        /// incrementing, so counts 0 through 5 each show one dialog, which is six per day. Both
        /// fields are static and shared by every instance in the process, and nothing synchronizes
        /// them.
        /// </summary>
        private static int numVerificaCertificado = 0;

        /// <summary>
        /// Signs one NFS-e RPS. The note is rebuilt through the tcRps type, the element whose Id
        /// attribute equals chaveAcesso is signed, and the signed document is returned as a single
        /// unformatted string. Returns null when no certificate is available. Parse,
        /// deserialization and signing errors are not caught here and reach the caller.
        /// </summary>
        public string AssinarXMLNFSe(byte[] certificado, string senhaCertificado, string xmlNota, string chaveAcesso)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            // Null bytes mean the user picks a certificate from the local store. Otherwise the
            // bytes are opened as a PFX with the password, and a wrong password or damaged data
            // throws from the constructor, outside any try block.
            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            // The expiration date is parsed from its display string using the current culture. If
            // parsing fails, no warning is shown and signing goes on as normal.
            if (cert != null && DateTime.TryParse(cert.GetExpirationDateString(), out dataExp))
            {
                // An expired certificate only raises a modal dialog. Once the user closes it,
                // execution continues and the note is still signed.
                if (dataExp < DateTime.Now)
                {
                    AvisoCertificadoForm form = new AvisoCertificadoForm();
                    form.Mensagem = "CERTIFICADO DIGITAL VENCIDO" + "\n\nDATA DE VALIDADE: " + cert.GetExpirationDateString() + "\nDATA DE HOJE: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    form.ShowDialog();
                }
                else if (dataExp < DateTime.Now.AddDays(20))
                {
                    // Covers certificates that expire in under 20 days. One that expires in 19
                    // days gets this dialog and one that expires in 21 days does not. This path
                    // has no daily limit, so every call within the window shows the dialog.
                    AvisoCertificadoForm form = new AvisoCertificadoForm();
                    form.IniciarTimer();
                    form.Mensagem = "CERTIFICADO DIGITAL PERTO DA DATA DE EXPIRAÇÃO" + "\n\nDATA DE VALIDADE: " + cert.GetExpirationDateString() + "\nDATA DE HOJE: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    form.ShowDialog();
                }
            }

            #endregion

            // Checked only after the warnings. This is safe because both warning branches are
            // guarded by cert != null.
            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                // Round-tripping through tcRps means the signed text is whatever Serializar
                // produces, not the caller's layout. Input that does not fit tcRps fails here with
                // an uncaught exception.
                notaNFSE.tcRps notaXml = (notaNFSE.tcRps)TesteDll.Util.Deserializar(xmlNota, typeof(notaNFSE.tcRps));

                xmlNota = TesteDll.Util.Serializar(notaXml);

                XDocument docDoc = XDocument.Parse(xmlNota);

                XmlDocument doc = new XmlDocument();
                // SignedXml works on the System.Xml DOM, so the LINQ document is converted to an
                // XmlDocument before signing.
                doc = TesteDll.Converters.XMLConverter.ObterXmlDocument(docDoc);

                // Used exactly as given. Unlike AssinarXML, no "NFe" prefix is added, so the
                // caller passes the full Id attribute value of the element to sign.
                string Id = chaveAcesso;


                SignedXml signedXml = new SignedXml(doc);
                // The signature uses the certificate's private key. A certificate loaded without
                // one gives a null key, and ComputeSignature then fails.
                signedXml.SigningKey = cert.PrivateKey;
                // The URI "#" plus Id makes SignedXml find the element whose Id attribute matches,
                // and only that element is digested. If no element matches, ComputeSignature
                // throws.
                Reference reference = new Reference("#" + Id);
                // The enveloped-signature transform leaves the Signature element out of the
                // digest, so appending it afterwards does not change what was signed. C14N then
                // canonicalizes the element before hashing.
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                // The certificate is embedded in KeyInfo so the receiver can check the signature
                // without looking the key up.
                keyInfo.AddClause(new KeyInfoX509Data(cert));
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                XmlElement xmlDigitalSignature = signedXml.Signature.GetXml();

                // The signature becomes the last child of the document's first child node. This
                // must be the root element, because a leading declaration or comment node would
                // take that position instead.
                doc.ChildNodes[0].AppendChild(doc.ImportNode(xmlDigitalSignature, true));

                // DisableFormatting adds no indentation or line breaks. Extra whitespace inside
                // the signed element would change its digest and make the signature invalid.
                return TesteDll.Converters.XMLConverter.ObterXDocument(doc).ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>
        /// Sends up to 50 NFS-e RPS XML strings as one batch to the NFS-e service for tipoAmbiente
        /// 1, or to the homologation service for 2. The generated batch number is written to lote
        /// even when the send later fails, and the service's response string is returned.
        /// </summary>
        public string TransmitirNFSe(byte[] certificado, string senhaCertificado, string[] listaXMLNotas, int tipoAmbiente, int codigoMunicipio, string versaoXML, string doc, string inscricaoMunicipal, ref string lote)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            // Checked before any certificate is chosen, so an oversized batch never opens the
            // selection dialog. Exactly 50 notes pass and 51 are rejected. A null array throws
            // here.
            if (listaXMLNotas.Length > 50)
            {
                MessageBox.Show("É possível transmitir no máximo 50 notas por lote\n\nnúmero de notas passado: " + listaXMLNotas.Length, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // Certificate loading works as in AssinarXMLNFSe, but this method shows no expiry
            // warnings.
            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {

                // The NFS-e batch number is 12 digits: year, month, day, hour, minutes, seconds.
                lote = DateTime.Now.ToString("yyMMddHHmmss");

                try
                {
                    // codigoMunicipio is sent as its decimal text. The XML strings are passed on
                    // as a list, unchanged and unsigned by this method.
                    if (tipoAmbiente == 1)
                    {
                        return TesteDll.notaServico.ws.NFSE.TransmitirNFSE_se(codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, doc, inscricaoMunicipal, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.notaServico.wsHomolog.NFSEHomolog.TransmitirNFSE_se(codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, doc, inscricaoMunicipal, cert);
                    }
                }
                catch (Exception err)
                {
                    // Only exceptions from the service call are caught. The user sees the message
                    // text, and the caller gets the same null as for an unknown environment.
                    MessageBox.Show("Ocorreu o seguinte erro ao transmitir lote NF-e" + "\n\n" + err.Message);
                    return null;
                }

                // Reached when tipoAmbiente is neither 1 nor 2.
                return null;
            }
        }

        /// <summary>
        /// Asks for the NFS-e notes of a batch, identified by the protocol the service returned at
        /// transmission. doc and inscricaoMunicipal identify the provider. Returns the service's
        /// response string or null.
        /// </summary>
        public string ConsultarNFSeByLote(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, string protocolo, int codigoMunicipio, string doc, string inscricaoMunicipal)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                try
                {
                    // The same protocol, document and municipal registration go to whichever
                    // environment tipoAmbiente selects.
                    if (tipoAmbiente == 1)
                    {
                        return TesteDll.notaServico.ws.NFSE.ConsultarNFSeByLoteRps_se(doc, inscricaoMunicipal, protocolo, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.notaServico.wsHomolog.NFSEHomolog.ConsultarNFSeByLoteRps_se(doc, inscricaoMunicipal, protocolo, cert);
                    }
                }
                catch (Exception err)
                {
                    // Any service error is shown and mapped to null, just like a missing
                    // certificate or an unknown environment.
                    MessageBox.Show("Ocorreu o seguinte erro ao consultar NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Asks for the processing status of a sent NFS-e batch by its protocol. It loads the
        /// certificate and handles errors the same way as ConsultarNFSeByLote.
        /// </summary>
        public string ConsultarSituacaoLoteRps(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, string protocolo, int codigoMunicipio, string doc, string inscricaoMunicipal)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                try
                {
                    // The production and homologation classes expose the same method name, so only
                    // the class changes between the two branches.
                    if (tipoAmbiente == 1)
                    {
                        return TesteDll.notaServico.ws.NFSE.ConsultarSituacaoLoteRps_se(doc, inscricaoMunicipal, protocolo, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.notaServico.wsHomolog.NFSEHomolog.ConsultarSituacaoLoteRps_se(doc, inscricaoMunicipal, protocolo, cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao consultar NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Looks up one NFS-e by number, series and type for the provider given in doc and
        /// inscricaoMunicipal. It returns the service's response or null.
        /// </summary>
        public string ConsultarNFSe(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, int codigoMunicipio, string doc, string inscricaoMunicipal, string numero, string serie, sbyte tipo)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                try
                {
                    if (tipoAmbiente == 1)
                    {
                    }
                    else if (tipoAmbiente == 2)
                    {
                        // tipo goes to the service as the sbyte it arrived as. numero and serie
                        // are passed as strings with no padding.
                        return TesteDll.notaServico.wsHomolog.NFSEHomolog.ConsultarNFSe_se(doc, inscricaoMunicipal, numero, serie, tipo, cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao consultar NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds an NFS-e cancellation request for the note identified by cnpj, codigoMunicipio
        /// and numero and sends it with the certificate. The request is not signed in this method.
        /// </summary>
        public string CancelarNFSe(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, int codigoMunicipio, string cnpj, string chaveAcesso, string numero)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            // There is no else branch here: after a certificate is found, building the request
            // continues below. Errors while building it are not caught.
            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }



            // The nested objects are created before their fields are set, since each assignment
            // below goes through InfPedidoCancelamento and IdentificacaoNfse.
            notaNFSE.tcPedidoCancelamento pedido = new notaNFSE.tcPedidoCancelamento();
            pedido.InfPedidoCancelamento = new notaNFSE.tcInfPedidoCancelamento();
            pedido.InfPedidoCancelamento.IdentificacaoNfse = new notaNFSE.tcIdentificacaoNfse();

            // chaveAcesso becomes the Id of the cancellation info, used as given.
            pedido.InfPedidoCancelamento.Id = chaveAcesso;
            pedido.InfPedidoCancelamento.IdentificacaoNfse.Cnpj = cnpj;
            pedido.InfPedidoCancelamento.IdentificacaoNfse.CodigoMunicipio = codigoMunicipio;
            pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero = numero;

            // Every request carries this fixed cancellation code, and callers cannot pass another
            // one.
            pedido.InfPedidoCancelamento.CodigoCancelamento = "E506";

            try
            {
                if (tipoAmbiente == 1)
                {
                }
                else if (tipoAmbiente == 2)
                {
                    // The typed request object and certificate are handed over as they are, and
                    // serialization is left to the service class.
                    return TesteDll.notaServico.wsHomolog.NFSEHomolog.CancelarNFSE_se(pedido, cert);
                }
            }
            catch (Exception err)
            {
                // Service errors are shown and turned into a null return.
                MessageBox.Show("Ocorreu o seguinte erro ao enviar evento NF-e" + "\n\n" + err.Message);
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the constant 1 and reads no state.
        /// </summary>
        public int Versao3()
        {
            return 1;
        }

        /// <summary>
        /// Returns the constant 1 and reads no state.
        /// </summary>
        public int VersaoSQLite()
        {
            return 1;
        }

        /// <summary>
        /// Builds DANFE headers, duplicatas and products from NF-e or SAT CF-e XML strings.
        /// Depending on model and acao it either prints NFC-e or SAT receipts directly, or renders
        /// a PDF with the given logo. Nothing is returned, and every failure ends in a message box
        /// rather than an exception to the caller.
        /// </summary>
        public void GetDANFELogo(string[] arrayXML, bool[] arrayCancelada, byte[] logo, int idCSC, string csc, string caminho, string nomePDF, int acao)
        {

            try
            {
                // A null array makes ToList throw. The outer catch turns that into the error
                // message box.
                List<string> listXML = arrayXML.ToList();
                List<bool> listaCancelada = arrayCancelada.ToList();

                TesteDll.UtilPDF utilPDF = new TesteDll.UtilPDF();

                List<SiNetWeb.ModelDANFE.ImpresaoNFeCab> listaImpressaoNFeCab = null;
                List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB> listaDuplicatas = null;
                List<SiNetWeb.ModelDANFE.ProdutosNFeCAB> listaProdutos = null;
                // The kind of input is decided from the first XML only. If its text holds the
                // literal tag "<CFe>", the whole list is read as SAT, and a root tag with
                // attributes would not match. An empty array takes the NF-e branch.
                if (arrayXML.Any() && arrayXML[0].Contains("<CFe>"))
                {
                    listaImpressaoNFeCab = TesteDll.ImpressaoNFEUtil.GetImpressaoCabXMLSAT(listXML, listaCancelada, idCSC, csc);
                    // SAT input yields no duplicatas. An empty list is passed so the printing and
                    // PDF code always gets a non-null collection.
                    listaDuplicatas = new List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB>();
                    listaProdutos = TesteDll.ImpressaoNFEUtil.GetListaProdutosXMLSAT(listXML);
                }
                else
                {
                    listaImpressaoNFeCab = TesteDll.ImpressaoNFEUtil.GetImpressaoCabXML(listXML, listaCancelada, idCSC, csc);
                    listaDuplicatas = TesteDll.ImpressaoNFEUtil.GetListaDuplicatasXML(listXML);
                    listaProdutos = TesteDll.ImpressaoNFEUtil.GetListaProdutosXML(listXML);
                }

                // The first header decides the model for the whole batch, even if later XMLs are
                // of another model.
                SiNetWeb.ModelDANFE.ImpresaoNFeCab impresaoNFeCab = listaImpressaoNFeCab.FirstOrDefault();

                if (impresaoNFeCab == null)
                {
                    // Thrown inside the try, so an empty header list ends in the message box below
                    // and not at the caller.
                    throw new Exception("Nenhuma nota localizada");
                }


                // Model 65 with acao 2 is printed directly and the method returns without making a
                // PDF. If printing throws, the empty catch swallows the error and the code goes on
                // to the PDF path.
                if (impresaoNFeCab.modelo == "65" && acao == 2)
                {
                    try
                    {
                        TesteDll.ImpressaoNova impressao = new TesteDll.ImpressaoNova();
                        impressao.ImprimirNota65(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, logo);
                        return;
                    }
                    catch
                    {

                    }
                }

                // Model 59 with acao 2 follows the same rule: it tries the direct SAT print,
                // returns on success and falls back to the PDF path on any exception.
                if (impresaoNFeCab.modelo == "59" && acao == 2)
                {
                    try
                    {
                        TesteDll.ImpressaoNova impressao = new TesteDll.ImpressaoNova();
                        impressao.ImprimirNota59SAT(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, logo);
                        return;
                    }
                    catch
                    {

                    }
                }

                List<int> paginasProduto = new List<int>();
                float finalProdutos = 0;


                // A non-empty caminho is used as given and later joined directly with nomePDF, so
                // it must end with a path separator. Otherwise the PDF goes to a "notas" folder on
                // the user's desktop, which is created if missing.
                string caminhoSalvar = "";
                if (!string.IsNullOrEmpty(caminho))
                    caminhoSalvar = caminho;
                else
                {
                    caminhoSalvar = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\";
                    if (!Directory.Exists(caminhoSalvar + "notas\\"))
                    {
                        Directory.CreateDirectory(caminhoSalvar + "notas\\");
                    }
                    caminhoSalvar += "notas\\";
                }

                string pathTemp = TesteDll.Util.GetDiretorioTemp();
                // The temporary file name includes the time down to the second, so two calls
                // within the same second build the same path.
                string pathLogoTemp = pathTemp + "\\temp" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
                // The first pass gets no logo and no paths, with the flag set to true. It shares
                // paginasProduto and finalProdutos with the second pass through ref.
                utilPDF.GerarDANFE(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, null, null, ref paginasProduto, ref finalProdutos, true, acao, null);

                // The second pass gets the logo, the temp path and the final file path
                // caminhoSalvar + nomePDF, together with the page data from the first pass.
                MemoryStream memoryStream = utilPDF.GerarDANFE(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, logo, pathLogoTemp, ref paginasProduto, ref finalProdutos, false, acao, caminhoSalvar + nomePDF);

            }
            catch (Exception err)
            {
                string erro = err.Message;
                if(err.InnerException != null)
                    erro += "\n\nInner: " + err.InnerException.Message;
                // Shows err.ToString(), which includes the exception type and stack trace.
                MessageBox.Show("Dificuldade ao gerar DANFE" + "\n\nERRO: " + err.ToString());
            }
        }

        /// <summary>
        /// Same flow as GetDANFELogo but with no logo. Null is passed wherever the logo bytes would
        /// go, both for direct printing and for the two PDF passes.
        /// </summary>
        public void GetDANFE(string[] arrayXML, bool[] arrayCancelada, int idCSC, string csc, string caminho, string nomePDF, int acao)
        {

            try
            {
                List<string> listXML = arrayXML.ToList();
                List<bool> listaCancelada = arrayCancelada.ToList();

                TesteDll.UtilPDF utilPDF = new TesteDll.UtilPDF();

                List<SiNetWeb.ModelDANFE.ImpresaoNFeCab> listaImpressaoNFeCab = null;
                List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB> listaDuplicatas = null;
                List<SiNetWeb.ModelDANFE.ProdutosNFeCAB> listaProdutos = null;
                // The SAT check looks only at the first XML and matches the literal "<CFe>" tag,
                // as in GetDANFELogo.
                if (arrayXML.Any() && arrayXML[0].Contains("<CFe>"))
                {
                    listaImpressaoNFeCab = TesteDll.ImpressaoNFEUtil.GetImpressaoCabXMLSAT(listXML, listaCancelada, idCSC, csc);
                    listaDuplicatas = new List<SiNetWeb.ModelDANFE.DuplicatasNFeCAB>();
                    listaProdutos = TesteDll.ImpressaoNFEUtil.GetListaProdutosXMLSAT(listXML);
                }
                else
                {
                    listaImpressaoNFeCab = TesteDll.ImpressaoNFEUtil.GetImpressaoCabXML(listXML, listaCancelada, idCSC, csc);
                    listaDuplicatas = TesteDll.ImpressaoNFEUtil.GetListaDuplicatasXML(listXML);
                    listaProdutos = TesteDll.ImpressaoNFEUtil.GetListaProdutosXML(listXML);
                }

                // The first header's model selects the output for every XML in the call.
                SiNetWeb.ModelDANFE.ImpresaoNFeCab impresaoNFeCab = listaImpressaoNFeCab.FirstOrDefault();

                if (impresaoNFeCab == null)
                {
                    throw new Exception("Nenhuma nota localizada");
                }

                // A direct print failure is swallowed, and the PDF is generated instead.
                if (impresaoNFeCab.modelo == "65" && acao == 2)
                {
                    try
                    {
                        TesteDll.ImpressaoNova impressao = new TesteDll.ImpressaoNova();
                        impressao.ImprimirNota65(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, null);
                        return;
                    }
                    catch
                    {

                    }
                }
                if (impresaoNFeCab.modelo == "59" && acao == 2)
                {
                    try
                    {
                        TesteDll.ImpressaoNova impressao = new TesteDll.ImpressaoNova();
                        impressao.ImprimirNota59SAT(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, null);
                        return;
                    }
                    catch
                    {

                    }
                }

                List<int> paginasProduto = new List<int>();
                float finalProdutos = 0;


                string caminhoSalvar = "";
                // An explicit caminho must end with a separator, because nomePDF is appended
                // directly.
                if (!string.IsNullOrEmpty(caminho))
                    caminhoSalvar = caminho;
                else
                {
                    caminhoSalvar = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\";
                    if (!Directory.Exists(caminhoSalvar + "notas\\"))
                    {
                        Directory.CreateDirectory(caminhoSalvar + "notas\\");
                    }
                    caminhoSalvar += "notas\\";
                }

                string pathTemp = TesteDll.Util.GetDiretorioTemp();
                string pathLogoTemp = pathTemp + "\\temp" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
                // The first, layout-only pass fills the ref page values that the second call uses.
                utilPDF.GerarDANFE(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, null, null, ref paginasProduto, ref finalProdutos, true, acao, null);

                // Writes the PDF to caminhoSalvar + nomePDF without a logo.
                MemoryStream memoryStream = utilPDF.GerarDANFE(listaImpressaoNFeCab, listaDuplicatas, listaProdutos, null, pathLogoTemp, ref paginasProduto, ref finalProdutos, false, acao, caminhoSalvar + nomePDF);

            }
            catch (Exception err)
            {
                string erro = err.Message;
                if(err.InnerException != null)
                    erro += "\n\nInner: " + err.InnerException.Message;
                // The whole exception, stack trace included, is shown to the user, and nothing is
                // rethrown.
                MessageBox.Show("Dificuldade ao gerar DANFE" + "\n\nERRO: " + err.ToString());
            }
        }

        /// <summary>
        /// Checks an NF-e XML string against the layout 3.10 schemas in a fixed folder. It returns
        /// an empty string when no validation message was raised. Otherwise it returns each message
        /// followed by a newline.
        /// </summary>
        public string ValidarXML(string xmlNota)
        {
            string retorno = "";

            // A fixed folder on drive C. All five XSD files must exist there under the exact names
            // used below.
            string xsd = "C:\\SELLALOR\\";
            string caminhoXSD = xsd;

            try
            {

                XmlSchemaSet schemas = new XmlSchemaSet();
                // Added by path, so each schema file is read and closed at once.
                schemas.Add("http://www.portalfiscal.inf.br/nfe", caminhoXSD + "leiauteNFe_v3.10.xsd");
                schemas.Add("http://www.portalfiscal.inf.br/nfe", caminhoXSD + "nfe_v3.10.xsd");
                schemas.Add("http://www.portalfiscal.inf.br/nfe", caminhoXSD + "procNFe_v3.10.xsd");
                schemas.Add("http://www.portalfiscal.inf.br/nfe", caminhoXSD + "tiposBasico_v3.10.xsd");
                // The XML-DSig schema is registered under its own namespace, so a Signature
                // element inside the note is validated as well.
                schemas.Add("http://www.w3.org/2000/09/xmldsig#", caminhoXSD + "xmldsig-core-schema_v1.01.xsd");


                XDocument doc = XDocument.Parse(xmlNota);

                // With a handler supplied, Validate does not throw on schema errors. Every error
                // or warning is appended to retorno, and validation runs to the end of the
                // document.
                doc.Validate(schemas, (o, ee) =>
                {
                    retorno += ee.Message + "\n";
                });

                // An empty string here means the document raised no validation events.
                return retorno;
            }
            catch(Exception ex)
            {
                // A missing schema or a note that is not well-formed is a failure, not an empty
                // result.
                return ex.Message;
            }
        }

        /// <summary>
        /// Signs one NF-e or NFC-e XML. The element with Id "NFe" plus the access key is signed,
        /// and the signed document is returned unformatted, or null when no certificate is
        /// available. Unlike AssinarXMLNFSe, the near-expiry warning is limited per day through the
        /// static fields.
        /// </summary>
        public string AssinarXML(byte[] certificado, string senhaCertificado, string xmlNota, string chaveAcesso)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            // If parsing the expiration string fails, both warnings are skipped and signing
            // continues.
            if (cert != null && DateTime.TryParse(cert.GetExpirationDateString(), out dataExp))
            {
                // The expired-certificate dialog has no daily limit. After it closes, the note is
                // still signed.
                if (dataExp < DateTime.Now)
                {
                    AvisoCertificadoForm form = new AvisoCertificadoForm();
                    form.Mensagem = "CERTIFICADO DIGITAL VENCIDO" + "\n\nDATA DE VALIDADE: " + cert.GetExpirationDateString() + "\nDATA DE HOJE: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    form.ShowDialog();
                }
                else if (dataExp < DateTime.Now.AddDays(20))
                {

                    // A new calendar day resets the count. Because the stored value is
                    // DateTime.MinValue at first, the first call in a process always resets it.
                    if (dataVerificaCertificado.Date != DateTime.Now.Date)
                    {
                        numVerificaCertificado = 0;
                    }

                    // Counts 0 to 5 pass this test. The seventh near-expiry signing on a given day
                    // finds 6 and skips the dialog.
                    if (numVerificaCertificado <= 5)
                    {

                        numVerificaCertificado++;

                        // The timestamp is updated only when a warning is actually shown, so days
                        // with no warning keep the old date.
                        dataVerificaCertificado = DateTime.Now;

                        AvisoCertificadoForm form = new AvisoCertificadoForm();
                        form.IniciarTimer();
                        form.Mensagem = "CERTIFICADO DIGITAL PERTO DA DATA DE EXPIRAÇÃO" + "\n\nDATA DE VALIDADE: " + cert.GetExpirationDateString() + "\nDATA DE HOJE: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                        form.ShowDialog();

                    }
                }
            }

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                // The input is parsed as given, without the type round trip used for NFS-e, so its
                // whitespace goes into the signed content.
                XDocument docDoc = XDocument.Parse(xmlNota);

                XmlDocument doc = new XmlDocument();
                doc = TesteDll.Converters.XMLConverter.ObterXmlDocument(docDoc);

                // The "NFe" prefix is added here, so callers pass only the access key digits. The
                // target element must carry Id "NFe" followed by that key.
                string Id = "NFe" + chaveAcesso;


                SignedXml signedXml = new SignedXml(doc);
                signedXml.SigningKey = cert.PrivateKey;
                Reference reference = new Reference("#" + Id);
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(cert));
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                XmlElement xmlDigitalSignature = signedXml.Signature.GetXml();

                // The signature is appended as the last child of the document's first node, which
                // is expected to be the root element.
                doc.ChildNodes[0].AppendChild(doc.ImportNode(xmlDigitalSignature, true));

                // Unformatted output keeps the signed bytes unchanged. Re-indenting would break
                // the digest.
                return TesteDll.Converters.XMLConverter.ObterXDocument(doc).ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>
        /// Sends up to 50 signed NF-e XML strings as one model 55 batch. The generated batch number
        /// goes out through lote, and the service response is returned, or null on any failure.
        /// </summary>
        public string TransmitirLote(byte[] certificado, string senhaCertificado, string[] listaXMLNotas, int tipoAmbiente, int codigoMunicipio, string versaoXML, ref string lote)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            // The size check comes before certificate selection, so an oversized batch never opens
            // a dialog.
            if (listaXMLNotas.Length > 50)
            {
                MessageBox.Show("É possível transmitir no máximo 50 notas por lote\n\nnúmero de notas passado: " + listaXMLNotas.Length, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {

                // Fifteen digits: two-digit year, month, day, three-digit milliseconds, seconds,
                // minutes, hour. Because milliseconds are included, two batches in the same second
                // usually get different numbers.
                lote = DateTime.Now.ToString("yyMMddfffssmmHH");

                try
                {
                    if (tipoAmbiente == 1)
                    {
                        // Model 55 with 0 and an empty string in the CSC slots, which only
                        // TransmitirLoteNFCeQRCode fills.
                        return TesteDll.wsProducao.MyRecepcao2.TransmitirLote(55, codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, 0, "", cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.TransmitirLote(55, codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, 0, "", cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao transmitir lote NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Queries the result of an NF-e batch by the receipt number the service returned for the
        /// send. tipoAmbiente both selects the service class and is passed to it.
        /// </summary>
        public string Consultar(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, string recibo, int codigoMunicipio)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                try
                {
                    if (tipoAmbiente == 1)
                    {
                        // Model 55 selects the NF-e service. The NFC-e twin, ConsultarNFCe,
                        // differs only in passing 65.
                        return TesteDll.wsProducao.MyRecepcao2.Consultar(55, codigoMunicipio.ToString(), versaoXML, tipoAmbiente, recibo, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.Consultar(55, codigoMunicipio.ToString(), versaoXML, tipoAmbiente, recibo, cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao consultar NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds, signs and sends an NF-e cancellation event. The signed event XML goes back
        /// through xmlEv before sending, so the caller has it even if the send then fails. Returns
        /// the service response, or null on validation or service failure.
        /// </summary>
        public string EventoCancelamentoNFe(byte[] certificado, string senhaCertificado, int tipoAmbiente, int orgaoUF, string docAutorEvento, string chaveAcesso, string dhEvento, string seq, string valor, string protocoloAutorizacao, ref string xmlEv)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else if (string.IsNullOrEmpty(valor) || valor.Length < 15)
            {
                // The justification must be at least 15 characters. Fourteen are rejected and
                // fifteen accepted, and this check runs only after a certificate has been chosen.
                MessageBox.Show("Justificativa de Cncelamento precisa ter no mínimo 15 caracteres");
                return null;
            }
            else if (string.IsNullOrEmpty(protocoloAutorizacao))
            {
                // An empty protocol stops the event before any XML is built.
                MessageBox.Show("Protocolo de autorização não informado");
                return null;
            }
            else
            {
                // The same fixed version goes on the event, on the envelope and in the service
                // call.
                string versaoXML = "1.00";
                eventoCancelamentoNFe3.TEvento evento = new eventoCancelamentoNFe3.TEvento();

                evento.versao = versaoXML;
                evento.infEvento = new eventoCancelamentoNFe3.TEventoInfEvento();

                string idLote = "110111";
                // The Id is "ID", the six digits in idLote, the access key, then seq left-padded
                // to two digits. Seq "1" becomes "01", "12" stays as it is, and "123" keeps all
                // three digits because PadLeft never truncates.
                evento.infEvento.Id = "ID" + idLote + chaveAcesso + seq.PadLeft(2, '0');
                // The UF number is turned into the event's cOrgao through the
                // cancellation-specific converter.
                evento.infEvento.cOrgao = TesteDll.Converters.MyConversor.GetOrgaoIBGEEventoCancelamento(orgaoUF);
                evento.infEvento.chNFe = chaveAcesso;
                evento.infEvento.verEvento = eventoCancelamentoNFe3.TEventoInfEventoVerEvento.Item100;

                evento.infEvento.dhEvento = dhEvento;

                // Up to 11 characters is treated as a CPF and zero-padded to 11, so "123" becomes
                // "00000000123". Any longer value is treated as a CNPJ and padded to 14, which
                // includes 12- and 13-character input. A null docAutorEvento throws here, outside
                // any try.
                if (docAutorEvento.Length <= 11)
                {
                    evento.infEvento.ItemElementName = eventoCancelamentoNFe3.ItemChoiceType.CPF;
                    evento.infEvento.Item = docAutorEvento.PadLeft(11, '0');
                }
                else
                {
                    evento.infEvento.ItemElementName = eventoCancelamentoNFe3.ItemChoiceType.CNPJ;
                    evento.infEvento.Item = docAutorEvento.PadLeft(14, '0');
                }

                // nSeqEvento gets seq unpadded, while the Id uses the padded form. Seq "1" gives
                // nSeqEvento "1" and an Id ending in "01".
                evento.infEvento.nSeqEvento = seq;
                if (tipoAmbiente == 2)
                {
                    evento.infEvento.tpAmb = eventoCancelamentoNFe3.TAmb.Item2;
                }
                else if (tipoAmbiente == 1)
                {
                    evento.infEvento.tpAmb = eventoCancelamentoNFe3.TAmb.Item1;
                }


                evento.infEvento.detEvento = new eventoCancelamentoNFe3.TEventoInfEventoDetEvento();
                evento.infEvento.detEvento.descEvento = eventoCancelamentoNFe3.TEventoInfEventoDetEventoDescEvento.Cancelamento;
                evento.infEvento.detEvento.versao = eventoCancelamentoNFe3.TEventoInfEventoDetEventoVersao.Item100;
                evento.infEvento.detEvento.xJust = valor;
                evento.infEvento.detEvento.nProt = protocoloAutorizacao;

                // The event is serialized and signed on its own, before being placed in the
                // envelope.
                string docEvento = TesteDll.Util.SerializarNFe(evento);

                XDocument docEventoDoc = XDocument.Parse(docEvento);

                XmlDocument docEventoXml = new XmlDocument();
                docEventoXml = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoc);

                // The reference points at the event's own Id, so only infEvento is digested.
                string Id = evento.infEvento.Id;
                SignedXml signedXml = new SignedXml(docEventoXml);
                signedXml.SigningKey = cert.PrivateKey;
                Reference reference = new Reference("#" + Id);
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(cert));
                signedXml.KeyInfo = keyInfo;

                signedXml.ComputeSignature();

                XmlElement xmlDigitalSignature = signedXml.Signature.GetXml();

                // The signature is appended to the document's first node, the event root, next to
                // infEvento.
                docEventoXml.ChildNodes[0].AppendChild(docEventoXml.ImportNode(xmlDigitalSignature, true));




                System.IO.StringWriter writer = new System.IO.StringWriter();

                var xmlTextWriter = new System.Xml.XmlTextWriter(writer);

                docEventoXml.WriteTo(xmlTextWriter);

                // xmlEv gets the signed event as text, written node by node through an
                // XmlTextWriter into a StringWriter.
                xmlEv = writer.ToString();
                // Reading the signed text back into a TEvento lets the envelope carry the event as
                // signed. The envelope itself is not signed.
                eventoCancelamentoNFe3.TEvento eventoDep = TesteDll.Util.DeserializarNFe(xmlEv, typeof(eventoCancelamentoNFe3.TEvento)) as eventoCancelamentoNFe3.TEvento;

                eventoCancelamentoNFe3.TEnvEvento envEvento = new eventoCancelamentoNFe3.TEnvEvento();
                envEvento.versao = versaoXML;

                envEvento.evento = new eventoCancelamentoNFe3.TEvento[1];
                envEvento.evento[0] = eventoDep;
                // The envelope batch id uses the same 15-digit time format as the transmission
                // batches. The format already gives 15 characters, so PadLeft only guarantees the
                // width.
                envEvento.idLote = DateTime.Now.ToString("yyMMddfffssmmHH").PadLeft(15, '0');

                string docEventoDep = TesteDll.Util.SerializarNFe(envEvento);

                XDocument docEventoDoDepDoc = XDocument.Parse(docEventoDep);

                XmlDocument docEventoDoDep = new XmlDocument();
                docEventoDoDep = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoDepDoc);


                eventoCancelamentoNFe3.TRetEnvEvento retorno = null;

                try
                {
                    // Production and homologation use different method names, EventoNFE and
                    // Evento, both with model 55 and the UF code as text.
                    if (tipoAmbiente == 1)
                    {
                        return TesteDll.wsProducao.MyRecepcao2.EventoNFE(55, orgaoUF.ToString(), versaoXML, docEventoDoDep, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.Evento(55, orgaoUF.ToString(), versaoXML, docEventoDoDep, cert);
                    }
                }
                catch (Exception err)
                {
                    // Only the service call is inside the try. Serialization or signing errors
                    // above are not caught and reach the caller.
                    MessageBox.Show("Ocorreu o seguinte erro ao enviar evento NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
            #endregion
        }

        /// <summary>
        /// Same as TransmitirLote but sends model 65 batches with 0 and an empty string in the CSC
        /// slots.
        /// </summary>
        public string TransmitirLoteNFCe(byte[] certificado, string senhaCertificado, string[] listaXMLNotas, int tipoAmbiente, int codigoMunicipio, string versaoXML, ref string lote)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (listaXMLNotas.Length > 50)
            {
                MessageBox.Show("É possível transmitir no máximo 50 notas por lote\n\nnúmero de notas passado: " + listaXMLNotas.Length, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {

                // The batch number uses the same 15-digit
                // year-month-day-milliseconds-seconds-minutes-hour layout as TransmitirLote.
                lote = DateTime.Now.ToString("yyMMddfffssmmHH");

                try
                {
                    if (tipoAmbiente == 1)
                    {
                        return TesteDll.wsProducao.MyRecepcao2.TransmitirLote(65, codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, 0, "", cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.TransmitirLote(65, codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, 0, "", cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao transmitir lote NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// NFC-e batch transmission that also passes the CSC id and value to the service, next to
        /// the batch data. It has the same 50-note limit and batch number rules as
        /// TransmitirLoteNFCe.
        /// </summary>
        public string TransmitirLoteNFCeQRCode(byte[] certificado, string senhaCertificado, string[] listaXMLNotas, int tipoAmbiente, int codigoMunicipio, string versaoXML, int idCSC, string csc, ref string lote)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (listaXMLNotas.Length > 50)
            {
                MessageBox.Show("É possível transmitir no máximo 50 notas por lote\n\nnúmero de notas passado: " + listaXMLNotas.Length, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {

                lote = DateTime.Now.ToString("yyMMddfffssmmHH");

                try
                {
                    if (tipoAmbiente == 1)
                    {
                        // idCSC and csc are passed on unchanged. This is the only transmission
                        // method that fills them.
                        return TesteDll.wsProducao.MyRecepcao2.TransmitirLote(65, codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, idCSC, csc, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.TransmitirLote(65, codigoMunicipio.ToString(), versaoXML, listaXMLNotas.ToList(), lote, idCSC, csc, cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao transmitir lote NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Queries an NFC-e batch result by receipt. It is identical to Consultar except for model
        /// 65.
        /// </summary>
        public string ConsultarNFCe(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, string recibo, int codigoMunicipio)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                try
                {
                    if (tipoAmbiente == 1)
                    {
                        return TesteDll.wsProducao.MyRecepcao2.Consultar(65, codigoMunicipio.ToString(), versaoXML, tipoAmbiente, recibo, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.Consultar(65, codigoMunicipio.ToString(), versaoXML, tipoAmbiente, recibo, cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao consultar NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds, signs and sends an NFC-e cancellation event. The request is built exactly as in
        /// EventoCancelamentoNFe, but model 65 is passed to the service.
        /// </summary>
        public string EventoCancelamentoNFCe(byte[] certificado, string senhaCertificado, int tipoAmbiente, int orgaoUF, string docAutorEvento, string chaveAcesso, string dhEvento, string seq, string valor, string protocoloAutorizacao, ref string xmlEv)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else if (string.IsNullOrEmpty(valor) || valor.Length < 15)
            {
                // The same 15-character minimum for the justification applies, checked after the
                // certificate is chosen.
                MessageBox.Show("Justificativa de Cncelamento precisa ter no mínimo 15 caracteres");
                return null;
            }
            else if (string.IsNullOrEmpty(protocoloAutorizacao))
            {
                MessageBox.Show("Protocolo de autorização não informado");
                return null;
            }
            else
            {
                string versaoXML = "1.00";
                eventoCancelamentoNFe3.TEvento evento = new eventoCancelamentoNFe3.TEvento();

                evento.versao = versaoXML;
                evento.infEvento = new eventoCancelamentoNFe3.TEventoInfEvento();

                string idLote = "110111";
                // The Id is built the same way: "ID", the six digits in idLote, the access key and
                // the sequence padded to at least two digits.
                evento.infEvento.Id = "ID" + idLote + chaveAcesso + seq.PadLeft(2, '0');
                evento.infEvento.cOrgao = TesteDll.Converters.MyConversor.GetOrgaoIBGEEventoCancelamento(orgaoUF);
                evento.infEvento.chNFe = chaveAcesso;
                evento.infEvento.verEvento = eventoCancelamentoNFe3.TEventoInfEventoVerEvento.Item100;

                evento.infEvento.dhEvento = dhEvento;

                // The same rule as for NF-e: up to 11 characters gives a CPF padded to 11, and
                // anything longer gives a CNPJ padded to 14.
                if (docAutorEvento.Length <= 11)
                {
                    evento.infEvento.ItemElementName = eventoCancelamentoNFe3.ItemChoiceType.CPF;
                    evento.infEvento.Item = docAutorEvento.PadLeft(11, '0');
                }
                else
                {
                    evento.infEvento.ItemElementName = eventoCancelamentoNFe3.ItemChoiceType.CNPJ;
                    evento.infEvento.Item = docAutorEvento.PadLeft(14, '0');
                }

                evento.infEvento.nSeqEvento = seq;
                if (tipoAmbiente == 2)
                {
                    evento.infEvento.tpAmb = eventoCancelamentoNFe3.TAmb.Item2;
                }
                else if (tipoAmbiente == 1)
                {
                    evento.infEvento.tpAmb = eventoCancelamentoNFe3.TAmb.Item1;
                }


                evento.infEvento.detEvento = new eventoCancelamentoNFe3.TEventoInfEventoDetEvento();
                evento.infEvento.detEvento.descEvento = eventoCancelamentoNFe3.TEventoInfEventoDetEventoDescEvento.Cancelamento;
                evento.infEvento.detEvento.versao = eventoCancelamentoNFe3.TEventoInfEventoDetEventoVersao.Item100;
                evento.infEvento.detEvento.xJust = valor;
                evento.infEvento.detEvento.nProt = protocoloAutorizacao;

                string docEvento = TesteDll.Util.SerializarNFe(evento);

                XDocument docEventoDoc = XDocument.Parse(docEvento);

                XmlDocument docEventoXml = new XmlDocument();
                docEventoXml = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoc);

                string Id = evento.infEvento.Id;
                SignedXml signedXml = new SignedXml(docEventoXml);
                signedXml.SigningKey = cert.PrivateKey;
                Reference reference = new Reference("#" + Id);
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(cert));
                signedXml.KeyInfo = keyInfo;

                signedXml.ComputeSignature();

                XmlElement xmlDigitalSignature = signedXml.Signature.GetXml();

                docEventoXml.ChildNodes[0].AppendChild(docEventoXml.ImportNode(xmlDigitalSignature, true));




                System.IO.StringWriter writer = new System.IO.StringWriter();

                var xmlTextWriter = new System.Xml.XmlTextWriter(writer);

                docEventoXml.WriteTo(xmlTextWriter);

                // The signed event text goes back to the caller through xmlEv before the envelope
                // is built or sent.
                xmlEv = writer.ToString();

                eventoCancelamentoNFe3.TEvento eventoDep = TesteDll.Util.DeserializarNFe(xmlEv, typeof(eventoCancelamentoNFe3.TEvento)) as eventoCancelamentoNFe3.TEvento;

                eventoCancelamentoNFe3.TEnvEvento envEvento = new eventoCancelamentoNFe3.TEnvEvento();
                envEvento.versao = versaoXML;

                envEvento.evento = new eventoCancelamentoNFe3.TEvento[1];
                envEvento.evento[0] = eventoDep;
                // The envelope batch id uses the current time in the 15-digit format.
                envEvento.idLote = DateTime.Now.ToString("yyMMddfffssmmHH").PadLeft(15, '0');

                string docEventoDep = TesteDll.Util.SerializarNFe(envEvento);

                XDocument docEventoDoDepDoc = XDocument.Parse(docEventoDep);

                XmlDocument docEventoDoDep = new XmlDocument();
                docEventoDoDep = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoDepDoc);


                eventoCancelamentoNFe3.TRetEnvEvento retorno = null;

                try
                {
                    if (tipoAmbiente == 1)
                    {
                        // The only difference from EventoCancelamentoNFe is model 65 in both
                        // service calls.
                        return TesteDll.wsProducao.MyRecepcao2.EventoNFE(65, orgaoUF.ToString(), versaoXML, docEventoDoDep, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        return TesteDll.wsHomologacao.MyRecepcao2.Evento(65, orgaoUF.ToString(), versaoXML, docEventoDoDep, cert);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show("Ocorreu o seguinte erro ao enviar evento NF-e" + "\n\n" + err.Message);
                    return null;
                }

                return null;
            }
            #endregion
        }


        /// <summary>
        /// Builds, signs and sends an NF-e correction letter carrying the caller's correction text.
        /// The signed event XML goes back through xmlEv, and the service response is returned, or
        /// null on a missing certificate or a service error.
        /// </summary>
        public string EventoCartaCorrecaoNFe(byte[] certificado, string senhaCertificado, int tipoAmbiente, int orgaoUF, string docAutorEvento, string chaveAcesso, string dhEvento, string seq, string valor, ref string xmlEv)
        {

            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            // After this check the method goes on with no else. Build and signing errors below are
            // not caught.
            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }


            string versaoXML = "1.00";

            eventoNFe3.TEvento evento = new eventoNFe3.TEvento();

            evento.versao = versaoXML;
            evento.infEvento = new eventoNFe3.TEventoInfEvento();

            // The Id starts with these six digits, not the ones used by the cancellation events,
            // followed by the access key and the padded sequence.
            string idLote = "110110";
            evento.infEvento.Id = "ID" + idLote + chaveAcesso + seq.PadLeft(2, '0');
            // The correction letter uses the general event converter for cOrgao, not the
            // cancellation one.
            evento.infEvento.cOrgao = TesteDll.Converters.MyConversor.GetOrgaoIBGEEvento(orgaoUF);
            evento.infEvento.chNFe = chaveAcesso;
            evento.infEvento.verEvento = eventoNFe3.TEventoInfEventoVerEvento.Item100;

            evento.infEvento.dhEvento = dhEvento;

            // The CPF or CNPJ choice and padding follow the same length rule as the cancellation
            // events.
            if (docAutorEvento.Length <= 11)
            {
                evento.infEvento.ItemElementName = eventoNFe3.ItemChoiceType.CPF;
                evento.infEvento.Item = docAutorEvento.PadLeft(11, '0');
            }
            else
            {
                evento.infEvento.ItemElementName = eventoNFe3.ItemChoiceType.CNPJ;
                evento.infEvento.Item = docAutorEvento.PadLeft(14, '0');
            }

            evento.infEvento.nSeqEvento = seq;
            if (tipoAmbiente == 2)
            {
                evento.infEvento.tpAmb = eventoNFe3.TAmb.Item2;
            }
            else if (tipoAmbiente == 1)
            {
                evento.infEvento.tpAmb = eventoNFe3.TAmb.Item1;
            }


            evento.infEvento.detEvento = new eventoNFe3.TEventoInfEventoDetEvento();
            evento.infEvento.detEvento.descEvento = eventoNFe3.TEventoInfEventoDetEventoDescEvento.CartadeCorreção;
            evento.infEvento.detEvento.versao = eventoNFe3.TEventoInfEventoDetEventoVersao.Item100;
            // The conditions-of-use text is a fixed enum member, so every letter carries the same
            // value.
            evento.infEvento.detEvento.xCondUso = eventoNFe3.TEventoInfEventoDetEventoXCondUso.ACartadeCorrecaoedisciplinadapeloparagrafo1oAdoart7odoConvenioSNde15dedezembrode1970epodeserutilizadapararegularizacaodeerroocorridonaemissaodedocumentofiscaldesdequeoerronaoestejarelacionadocomIasvariaveisquedeterminamovalordoimpostotaiscomobasedecalculoaliquotadiferencadeprecoquantidadevalordaoperacaooudaprestacaoIIacorrecaodedadoscadastraisqueimpliquemudancadoremetenteoudodestinatarioIIIadatadeemissaooudesaida;
            // The correction text goes in as given. Unlike cancellation's justification, no
            // minimum length is checked.
            evento.infEvento.detEvento.xCorrecao = valor;

            string docEvento = TesteDll.Util.SerializarNFe(evento);

            XDocument docEventoDoc = XDocument.Parse(docEvento);

            XmlDocument docEventoXml = new XmlDocument();
            docEventoXml = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoc);

            string Id = evento.infEvento.Id;
            SignedXml signedXml = new SignedXml(docEventoXml);
            signedXml.SigningKey = cert.PrivateKey;
            Reference reference = new Reference("#" + Id);
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform());
            signedXml.AddReference(reference);
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(cert));
            signedXml.KeyInfo = keyInfo;

            signedXml.ComputeSignature();

            XmlElement xmlDigitalSignature = signedXml.Signature.GetXml();

            docEventoXml.ChildNodes[0].AppendChild(docEventoXml.ImportNode(xmlDigitalSignature, true));




            System.IO.StringWriter writer = new System.IO.StringWriter();

            var xmlTextWriter = new System.Xml.XmlTextWriter(writer);

            docEventoXml.WriteTo(xmlTextWriter);


            xmlEv = writer.ToString();

            // The signed event is read back into a TEvento so the envelope carries the signature.
            eventoNFe3.TEvento eventoDep = TesteDll.Util.DeserializarNFe(xmlEv, typeof(eventoNFe3.TEvento)) as eventoNFe3.TEvento;

            eventoNFe3.TEnvEvento envEvento = new eventoNFe3.TEnvEvento();

            envEvento.versao = versaoXML;
            envEvento.evento = new eventoNFe3.TEvento[1];
            envEvento.evento[0] = eventoDep;
            // The same 15-digit time-based envelope id as the cancellation events.
            envEvento.idLote = DateTime.Now.ToString("yyMMddfffssmmHH").PadLeft(15, '0');

            string docEventoDep = TesteDll.Util.SerializarNFe(envEvento);

            XDocument docEventoDoDepDoc = XDocument.Parse(docEventoDep);

            XmlDocument docEventoDoDep = new XmlDocument();
            docEventoDoDep = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoDepDoc);


            eventoNFe3.TRetEnvEvento retorno = null;

            try
            {
                if (tipoAmbiente == 1)
                {
                    // Correction letters use model 55 only. Production goes through EventoNFE and
                    // homologation through Evento.
                    return TesteDll.wsProducao.MyRecepcao2.EventoNFE(55, orgaoUF.ToString(), versaoXML, docEventoDoDep, cert);
                }
                else if (tipoAmbiente == 2)
                {
                    return TesteDll.wsHomologacao.MyRecepcao2.Evento(55, orgaoUF.ToString(), versaoXML, docEventoDoDep, cert);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("Ocorreu o seguinte erro ao enviar evento NF-e" + "\n\n" + err.Message);
                return null;
            }

            return null;

        }

        /// <summary>
        /// Builds, signs and sends a request to void a range of numbers for one series and model.
        /// The signed XML goes back through xmlInutiliza, and the service response is returned.
        /// </summary>
        public string InutilizarNFe(byte[] certificado, string senhaCertificado, int tipoAmbiente, string versaoXML, int codigoMunicipio, string cnpj, string modelo, int serie, int numeroI, int numeroF, string justificativa, ref string xmlInutiliza)
        {
            // A shorter CNPJ is left-padded with zeros to 14 digits, so 13 digits gain one leading
            // zero. A longer value is kept as it is. A null cnpj throws before any certificate is
            // loaded.
            if (cnpj.Length < 14)
            {
                cnpj = cnpj.PadLeft(14, '0');
            }
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }


            // The last two digits of the current four-digit year, as text.
            string anoTec = DateTime.Now.Year.ToString().Substring(2, 2);

            notaNFE3.TCodUfIBGE cUF = notaNFE3.TCodUfIBGE.Item11;
            // codigoMunicipio is matched, ignoring case, to the enum member named "Item" followed
            // by its digits. For example, 35 selects Item35.
            Enum.TryParse<notaNFE3.TCodUfIBGE>("Item" + codigoMunicipio.ToString(), true, out cUF);

            notaNFE3.TInutNFe tInut = new notaNFE3.TInutNFe();
            
            tInut.versao = versaoXML;

            tInut.infInut = new notaNFE3.TInutNFeInfInut();
            // The Id is "ID", the code, the two-digit year, the 14-digit CNPJ, the model, the
            // series in three digits and the first and last numbers in nine digits each. For
            // series 1 and the range 10 to 20, the tail is "001000000010000000020".
            tInut.infInut.Id = "ID" + codigoMunicipio.ToString() + anoTec + cnpj + modelo + serie.ToString("000") + numeroI.ToString("000000000") + numeroF.ToString("000000000");
            tInut.infInut.CNPJ = cnpj;
            tInut.infInut.ano = anoTec;
            tInut.infInut.cUF = cUF;
            // Only "55" and "65" set the model field.
            if (modelo == "55")
                tInut.infInut.mod = notaNFE3.TMod.Item55;
            else if (modelo == "65")
                tInut.infInut.mod = notaNFE3.TMod.Item65;

            // The series and range are written without padding here, while the Id above uses their
            // padded forms.
            tInut.infInut.serie = serie.ToString();
            tInut.infInut.nNFIni = numeroI.ToString();
            tInut.infInut.nNFFin = numeroF.ToString();
            tInut.infInut.xJust = justificativa;
            tInut.infInut.xServ = notaNFE3.TInutNFeInfInutXServ.INUTILIZAR;
            if (tipoAmbiente == 2)
            {
                tInut.infInut.tpAmb = notaNFE3.TAmb.Item2;
            }
            else if (tipoAmbiente == 1)
            {
                tInut.infInut.tpAmb = notaNFE3.TAmb.Item1;
            }

            string innutiliza = TesteDll.Util.SerializarNFe(tInut);

            XDocument innutilizaDoc = XDocument.Parse(innutiliza);

            XmlDocument innutilizaXml = new XmlDocument();
            innutilizaXml = TesteDll.Converters.XMLConverter.ObterXmlDocument(innutilizaDoc);

            // The signature references the infInut Id, so only that element is digested.
            string Id = tInut.infInut.Id;
            SignedXml signedXml = new SignedXml(innutilizaXml);
            signedXml.SigningKey = cert.PrivateKey;
            Reference reference = new Reference("#" + Id);
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform());
            signedXml.AddReference(reference);
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(cert));
            signedXml.KeyInfo = keyInfo;

            signedXml.ComputeSignature();

            XmlElement xmlDigitalSignature = signedXml.Signature.GetXml();

            innutilizaXml.ChildNodes[0].AppendChild(innutilizaXml.ImportNode(xmlDigitalSignature, true));

            System.IO.StringWriter writer = new System.IO.StringWriter();

            var xmlTextWriter = new System.Xml.XmlTextWriter(writer);

            innutilizaXml.WriteTo(xmlTextWriter);

            // The signed void request as text, returned through xmlInutiliza before the service is
            // called.
            xmlInutiliza = writer.ToString();
            
            notaNFE3.TRetInutNFe ret = null;

            // Any modelo other than "65" is sent to the service as 55.
            int modeloInt = 55;
            if (modelo == "55")
                modeloInt = 55;
            else if (modelo == "65")
                modeloInt = 65;

            try
            {
                if (tipoAmbiente == 1)
                {
                    // The signed XmlDocument itself is passed. tipoAmbiente selects the class
                    // only, and the tpAmb inside the XML was set above.
                    return TesteDll.wsProducao.MyRecepcao2.Inutilizar(modeloInt, codigoMunicipio.ToString(), versaoXML, innutilizaXml, cert);
                }
                else if (tipoAmbiente == 2)
                {
                    return TesteDll.wsHomologacao.MyRecepcao2.Inutilizar(modeloInt, codigoMunicipio.ToString(), versaoXML, innutilizaXml, cert);
                }
            }
            catch (Exception err)
            {
                // Service errors are shown and mapped to null. The signed XML is already in
                // xmlInutiliza by then.
                MessageBox.Show("Ocorreu o seguinte erro ao inutilizar NF-e" + "\n\n" + err.Message);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Queries a taxpayer registration by CNPJ, CPF or state registration for a UF. It always
        /// uses the production service class, whatever the environment.
        /// </summary>
        public string ConsultaCad(byte[] certificado, string senhaCertificado, int orgaoUF, string uf, int tipo, string documento, string versaoXML)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #endregion

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }

            // A fixed "2.00" is used for the request and the service call instead of the versaoXML
            // argument.
            string versaoXMLCad = "2.00";

            consultaCadNFE3.TConsCad cons = new consultaCadNFE3.TConsCad();
            cons.infCons = new consultaCadNFE3.TConsCadInfCons();

            cons.versao = versaoXMLCad;

            cons.infCons.xServ = consultaCadNFE3.TConsCadInfConsXServ.CONSCAD;
            // The UF abbreviation is turned into the request's enum through the converter.
            cons.infCons.UF = TesteDll.Converters.MyConversor.GetTUfConsConsulta(uf);

            // tipo 0 is a CNPJ, 1 a CPF and 2 a state registration. documento is passed without
            // padding.
            if (tipo == 0)
            {
                cons.infCons.ItemElementName = consultaCadNFE3.ItemChoiceType.CNPJ;
                cons.infCons.Item = documento;
            }
            else if (tipo == 1)
            {
                cons.infCons.ItemElementName = consultaCadNFE3.ItemChoiceType.CPF;
                cons.infCons.Item = documento;
            }
            else if (tipo == 2)
            {
                cons.infCons.ItemElementName = consultaCadNFE3.ItemChoiceType.IE;
                cons.infCons.Item = documento;
            }

            // The consultation is serialized but not signed before sending.
            string consCad = TesteDll.Util.SerializarNFe(cons);

            XDocument consCadDoc = XDocument.Parse(consCad);

            XmlDocument consCadXml = new XmlDocument();
            consCadXml = TesteDll.Converters.XMLConverter.ObterXmlDocument(consCadDoc);


            try
            {
                // The UF number is passed as text with the fixed version and the unsigned request.
                return TesteDll.wsProducao.MyRecepcao2.ConsultaCad(orgaoUF.ToString(), versaoXMLCad, consCadXml, cert);
            }
            catch (Exception err)
            {
                MessageBox.Show("Ocorreu o seguinte erro ao enviar consulta Cadastro: " + err.Message);
                return null;
            }
        }

        /// <summary>
        /// Requests the download of one NF-e by access key for the given document. The request is
        /// not signed, and the service response is returned or null.
        /// </summary>
        public string DownloadNFe(byte[] certificado, string senhaCertificado, int tipoAmbiente, int orgaoUF, string docAutorEvento, string chaveAcesso)
        {
            X509Certificate2 cert = null;

            #region "Busca Certificado"

            if (certificado == null)
                cert = TesteDll.NFeUtil.SelecionaCertificadoDigital();
            else
                cert = new X509Certificate2(certificado, senhaCertificado);

            #region "Verifica se o certificado é válido"

            DateTime dataExp = DateTime.Now;

            #endregion

            if (cert == null)
            {
                MessageBox.Show("Nenhum Certificado Digital selecionado");
                return null;
            }
            else
            {
                string versaoXML = "1.00";

                downloadNFE3.TDownloadNFe evento = new downloadNFE3.TDownloadNFe();

                // The request takes an array of keys. Here it always holds exactly the one key
                // given.
                List<string> chavesAcessos = new List<string>();
                chavesAcessos.Add(chaveAcesso);
                evento.chNFe = chavesAcessos.ToArray();
                // The document goes into the CNPJ field as given, without the padding the event
                // methods apply.
                evento.CNPJ = docAutorEvento;

                evento.versao = downloadNFE3.TVerDownloadNFe.Item100;

                evento.xServ = downloadNFE3.TDownloadNFeXServ.DOWNLOADNFE;


                if (tipoAmbiente == 2)
                {
                    evento.tpAmb = downloadNFE3.TAmb.Item2;
                }
                else if (tipoAmbiente == 1)
                {
                    evento.tpAmb = downloadNFE3.TAmb.Item1;
                }

                // The download request is serialized and converted to an XmlDocument, but not
                // signed.
                string docEvento = TesteDll.Util.SerializarNFe(evento);

                XDocument docEventoDoc = XDocument.Parse(docEvento);

                XmlDocument docEventoXml = new XmlDocument();
                docEventoXml = TesteDll.Converters.XMLConverter.ObterXmlDocument(docEventoDoc);


                try
                {
                    if (tipoAmbiente == 1)
                    {
                        // Production sends every UF through the same method.
                        return TesteDll.wsProducao.MyRecepcao2.DownloadNFE(orgaoUF.ToString(), versaoXML, docEventoXml, cert);
                    }
                    else if (tipoAmbiente == 2)
                    {
                        // In homologation the request is routed by UF code, and code 28 goes to
                        // DownloadNFE_RS.
                        switch (orgaoUF)
                        {
                            case 28:
                                return TesteDll.wsHomologacao.MyRecepcao2.DownloadNFE_RS(orgaoUF.ToString(), versaoXML, docEventoXml, cert);
                        }
                    }
                }
                catch (Exception err)
                {
                    // Any service error is shown in a message box and turned into a null return.
                    MessageBox.Show("Ocorreu o seguinte erro ao enviar consulta Cadastro: " + err.Message);
                    return null;
                }

                return null;

                #endregion
            }
        }

        /// <summary>
        /// Opens a folder picker on the calling thread and returns the chosen path. Returns null if
        /// the user cancels or closes the dialog.
        /// </summary>
        public string SelecionaDiretorio()
        {
            FolderBrowserDialog m_dir = new FolderBrowserDialog();

            DialogResult dr = m_dir.ShowDialog();

            if (dr == DialogResult.OK)
            {
                return m_dir.SelectedPath;
            }
            return null;
        }

    }
}

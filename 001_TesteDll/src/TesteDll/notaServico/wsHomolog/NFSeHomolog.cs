/*
 * Sends NFS-e requests to the NfseServices web service. Every method follows the same order. It
 * builds the request object, serializes it to an XML string with Util.Serializar, creates a fresh
 * NfseServices client, attaches the caller's X509 certificate, and calls one operation with the
 * fixed version header. The service's raw response string is returned untouched, so callers must
 * parse it. No state is shared between calls, since each method creates its own client.
 */
using System.Collections.Generic;
using System.Linq;
using notaNFSE;
using TesteDll.notaServico;
using TesteDll.NFSe_v107_ws_homolog;

namespace TesteDll.notaServico.wsHomolog
{
    public class NFSEHomolog
    {
        /// <summary>
        /// codigoMunicipio and versaoXML are not read; the header always declares 1.07. Each
        /// element of listaXMLNotas must be a serialized tcRps.
        /// </summary>
        public static string TransmitirNFSE_se(string codigoMunicipio, string versaoXML, List<string> listaXMLNotas, string lote, string doc, string inscricaoMunicipal, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            tcLoteRps loteRps = new tcLoteRps();
            loteRps.Cnpj = doc;
            loteRps.InscricaoMunicipal = inscricaoMunicipal;
            loteRps.NumeroLote = lote;
            // The count comes from the input list. The loop adds one RPS per string, so the count
            // always equals the array length. An empty list sends a batch with QuantidadeRps 0 and
            // an empty ListaRps.
            loteRps.QuantidadeRps = listaXMLNotas.Count;
            // Plain concatenation with no separators. For example, doc "11222333000181", inscricao
            // "4567" and lote "12" give "Lote11222333000181456712".
            loteRps.Id =  "Lote" + doc + inscricaoMunicipal + loteRps.NumeroLote;

            List<tcRps> listaRps = new List<tcRps>();
            foreach (string xmlNota in listaXMLNotas)
            {
                notaNFSE.tcRps rps = (notaNFSE.tcRps)Util.Deserializar(xmlNota, typeof(notaNFSE.tcRps));
                listaRps.Add(rps);
            }

            // The array replaces any previous list, preserving the input order of the XML strings.
            loteRps.ListaRps = listaRps.ToArray();

            var serviceNFSE = new notaNFSE.EnviarLoteRpsEnvio();
            serviceNFSE.LoteRps = loteRps;

            string xmlLote = Util.Serializar(serviceNFSE);

            var WSServiceNFSE = new NfseServices();

            // The same literal header is repeated in all five methods. Changing the schema version
            // means changing every copy.
            string cabecalho = "<cabecalho><versao>1.07</versao><versaoDados>1.07</versaoDados></cabecalho>";
            // The client is new on each call, so only this one certificate is in its collection.
            WSServiceNFSE.ClientCertificates.Add(certificado);
            string retorno_nfse = WSServiceNFSE.RecepcionarLoteRps(cabecalho, xmlLote);
            return retorno_nfse;
        }

        /// <summary>
        /// Builds a query envelope from the provider's CNPJ and municipal registration plus the
        /// protocolo string. The response is passed back raw.
        /// </summary>
        public static string ConsultarNFSeByLoteRps_se(string doc, string inscricaoMunicipal, string protocolo, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            tcIdentificacaoPrestador prestador = new tcIdentificacaoPrestador();
            prestador.Cnpj = doc;
            prestador.InscricaoMunicipal = inscricaoMunicipal;

            ConsultarLoteRpsEnvio loteRps = new ConsultarLoteRpsEnvio();
            loteRps.Prestador = prestador;
            loteRps.Protocolo = protocolo;

            string xmlLote = Util.Serializar(loteRps);

            var WSServiceNFSE = new NfseServices();

            string cabecalho = "<cabecalho><versao>1.07</versao><versaoDados>1.07</versaoDados></cabecalho>";
            WSServiceNFSE.ClientCertificates.Add(certificado);
            string retorno_nfse = WSServiceNFSE.ConsultarLoteRps(cabecalho, xmlLote);
            return retorno_nfse;
        }

        /// <summary>
        /// Same request shape as ConsultarNFSeByLoteRps_se but in a ConsultarSituacaoLoteRpsEnvio
        /// envelope, sent to the ConsultarSituacaoLoteRps operation.
        /// </summary>
        public static string ConsultarSituacaoLoteRps_se(string doc, string inscricaoMunicipal, string protocolo, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            tcIdentificacaoPrestador prestador = new tcIdentificacaoPrestador();
            prestador.Cnpj = doc;
            prestador.InscricaoMunicipal = inscricaoMunicipal;

            ConsultarSituacaoLoteRpsEnvio loteRps = new ConsultarSituacaoLoteRpsEnvio();
            loteRps.Prestador = prestador;
            loteRps.Protocolo = protocolo;

            string xmlLote = Util.Serializar(loteRps);

            var WSServiceNFSE = new NfseServices();

            string cabecalho = "<cabecalho><versao>1.07</versao><versaoDados>1.07</versaoDados></cabecalho>";
            WSServiceNFSE.ClientCertificates.Add(certificado);
            string retorno_nfse = WSServiceNFSE.ConsultarSituacaoLoteRps(cabecalho, xmlLote);
            return retorno_nfse;
        }

        /// <summary>
        /// Identifies a single RPS by numero, serie and tipo together with the provider block,
        /// instead of by protocolo.
        /// </summary>
        public static string ConsultarNFSe_se(string doc, string inscricaoMunicipal,string numero, string serie, sbyte tipo, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            tcIdentificacaoPrestador prestador = new tcIdentificacaoPrestador();
            prestador.Cnpj = doc;
            prestador.InscricaoMunicipal = inscricaoMunicipal;

            tcIdentificacaoRps notaConsultar = new tcIdentificacaoRps();
            notaConsultar.Numero = numero;
            notaConsultar.Serie = serie;
            notaConsultar.Tipo = tipo;

            ConsultarNfseRpsEnvio loteRps = new ConsultarNfseRpsEnvio();
            loteRps.Prestador = prestador;
            loteRps.IdentificacaoRps = notaConsultar;

            string xmlLote = Util.Serializar(loteRps);

            var WSServiceNFSE = new NfseServices();

            string cabecalho = "<cabecalho><versao>1.07</versao><versaoDados>1.07</versaoDados></cabecalho>";
            WSServiceNFSE.ClientCertificates.Add(certificado);
            // ConsultarNfseRpsEnvio goes to the per-RPS operation, not the batch query.
            string retorno_nfse = WSServiceNFSE.ConsultarNfsePorRps(cabecalho, xmlLote);
            return retorno_nfse;
        }

        /// <summary>
        /// The cancellation request is used as the caller built it. Nothing here adds provider data
        /// or checks its fields before serializing.
        /// </summary>
        public static string CancelarNFSE_se(tcPedidoCancelamento pedido, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            CancelarNfseEnvio cancelamento = new CancelarNfseEnvio();
            cancelamento.Pedido = pedido;

            string xmlCancelamento = Util.Serializar(cancelamento);

            var WSServiceNFSE = new NfseServices();

            string cabecalho = "<cabecalho><versao>1.07</versao><versaoDados>1.07</versaoDados></cabecalho>";
            WSServiceNFSE.ClientCertificates.Add(certificado);
            string retorno_nfse = WSServiceNFSE.CancelarNfse(cabecalho, xmlCancelamento);
            return retorno_nfse;
        }
    }
}

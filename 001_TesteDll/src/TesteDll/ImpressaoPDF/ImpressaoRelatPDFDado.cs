/*
 * Carries one report's data as plain settable properties: issuer details, a logo, header and title
 * texts, the person's contact data, seller, partner and payment, money totals, info blocks and
 * option flags. No property checks or derives anything, so values such as subTotal and total hold
 * whatever was assigned.
 */
using System;

namespace TesteDll.ImpressaoPDF
{
    public class ImpressaoRelatPDFDado
    {
        public string empresa { get; set; }
        public string docEmpresa { get; set; }
        public string valorExtenso { get; set; }

        public int id { get; set; }
        /// <summary>
        /// Raw image bytes, null when unset, like every string and array property here.
        /// </summary>
        public byte[] logo { get; set; }
        public string cabecalho { get; set; }
        public string titulo { get; set; }
        public string idu { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue, while dataFinalizada below can be
        /// left null.
        /// </summary>
        public DateTime dataRelat { get; set; }
        public string msgFiscal { get; set; }        

        public int idPessoa { get; set; }
        public string docPessoa { get; set; }
        public string nomePessoa { get; set; }
        public string enderecoPessoa { get; set; }
        public string bairroPessoa { get; set; }
        public string cidadePessoa { get; set; }        
        public string pessoaContatoPessoa { get; set; }
        public string telefonePessoa { get; set; }
        public string emailPessoa { get; set; }

        public string vendedor { get; set; }
        public string parceiro { get; set; }
        public string pagamento { get; set; }

        /// <summary>
        /// Decimal amounts default to 0 when unset, and nothing here ties total to subTotal,
        /// acrescimo and desconto.
        /// </summary>
        public decimal acrescimo { get; set; }
        public decimal desconto { get; set; }
        public decimal subTotal { get; set; }
        public decimal total { get; set; }
        
        public string obs { get; set; }

        public string tituloInfoEmp { get; set; }
        public string tituloInfoCli { get; set; }
        public string infoEmp { get; set; }
        public string infoCli { get; set; }

        /// <summary>
        /// These flags, like the other bool properties, default to false when unset.
        /// </summary>
        public bool comCliente { get; set; }
        public bool comQuadroAviso { get; set; }
        public bool comObs { get; set; }        

        public int tipo { get; set; }
        public int validade { get; set; }

        public string referencia { get; set; }

        public bool comRecibo { get; set; }
        public bool comPromissoria { get; set; }
        public bool custo { get; set; }
        public decimal totalCusto { get; set; }

        public DateTime? dataFinalizada { get; set; }
    }
}

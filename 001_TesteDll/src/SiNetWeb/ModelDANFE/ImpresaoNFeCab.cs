using System;
using System.Collections.Generic;

namespace SiNetWeb.ModelDANFE
{
    /// <summary>
    /// Cabeçalho de uma nota para a impressão do DANFE NFC-e ou do extrato do SAT.
    /// </summary>
    public class ImpresaoNFeCab
    {
        public int IdNota { get; set; }
        public string NomeEmpresa { get; set; }
        public string CNPJEmpresa { get; set; }
        public string Empresa_Inscricao_estadual { get; set; }
        public string ISSQNInsc_Municip { get; set; }
        public string EnderecoEmpresaNFCe { get; set; }
        // 5 não imprime os itens
        public int tipoDANFE { get; set; }
        public decimal totProd { get; set; }
        public string Valor_desconto1 { get; set; }
        public string Outras_despesas { get; set; }
        public decimal totNota { get; set; }
        public List<ImpressaoPagCab> listaPag { get; set; } = new List<ImpressaoPagCab>();
        public decimal totTributosNota { get; set; }
        public decimal totICMS { get; set; }
        public string inf_complementarNFCe { get; set; }
        public bool homologacao { get; set; }
        public bool contingencia { get; set; }
        public string Numero { get; set; }
        // O mesmo número da nota
        public string numero
        {
            get { return Numero; }
            set { Numero = value; }
        }
        public string Nr_serie1 { get; set; }
        public DateTime? Data_emissao { get; set; }
        public string numeroSAT { get; set; }
        // Código IBGE da UF
        public int ufNota { get; set; }
        public string Chave_acesso { get; set; }
        public string Chave_acesso_TRIM { get; set; }
        public bool comDestinatario { get; set; }
        // 1 CNPJ, 2 CPF, 3 Id. Estrangeiro
        public int tipoDocCli { get; set; }
        public string Cpf_cnpj_cliente { get; set; }
        public string NomeCliente { get; set; }
        public string Endereco_cli { get; set; }
        public string Cli_bairro { get; set; }
        public string MunicipioCli { get; set; }
        public string qrCode { get; set; }
        public string protocolo { get; set; }
    }
}

/*
 * Defines two sqlite-net row types: a wide person record and its per-product price rows. The two
 * types are tied only by PessoaProdutosLocal.idPessoa matching PessoaLocal.idPessoa. No key is
 * generated, so callers must supply both idPessoa and idPessoaProdutos. The in-memory
 * listaProdutos is never stored with the person. Callers must read and write the product rows
 * through their own table.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace TesteDll.LocalModels
{
    public class PessoaLocal
    {
        /// <summary>
        /// Rows that sqlite-net reads also pass through this parameterless constructor. Each loaded
        /// person therefore starts with an empty product list, never null, until the caller fills
        /// it.
        /// </summary>
        public PessoaLocal()
        {
            listaProdutos = new List<PessoaProdutosLocal>();
        }

        /// <summary>
        /// Ignore keeps the list out of the table's columns. Saving a person never saves or deletes
        /// its PessoaProdutosLocal rows.
        /// </summary>
        [SQLite.Ignore]
        public List<PessoaProdutosLocal> listaProdutos { get; set; }

        /// <summary>
        /// Not auto-increment, so the caller sets the key. A second plain insert with the same
        /// idPessoa violates the primary key; the row must be updated or replaced instead.
        /// </summary>
        [SQLite.PrimaryKey]
        public int idPessoa { get; set; }
        public bool fisica { get; set; }
        public string nome { get; set; }
        public DateTime dataCadastro { get; set; }
        public int idSituacao { get; set; }
        public string observacao { get; set; }
        public long? inscricaoEstadual { get; set; }
        public string logradouro { get; set; }
        public string complemento { get; set; }
        public string numero { get; set; }
        public string bairro { get; set; }
        public string codigoUF { get; set; }
        public string codigoMunicipio { get; set; }
        public string telefone { get; set; }
        public string telefone2 { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        public bool? isentaContribuicao { get; set; }
        public string cep { get; set; }
        public string pontoReferencia { get; set; }
        public string celular { get; set; }
        public string messenger { get; set; }
        public string facebook { get; set; }
        public string codigoPais { get; set; }
        public int? codigoRegimeTributario { get; set; }
        public string cnaeFiscal { get; set; }
        public bool recebeMerchan { get; set; }
        public decimal limiteCredito { get; set; }
        public int? diaVencimento { get; set; }
        public DateTime? dataUltUpdate { get; set; }
        public string codigoProdutoPadrao { get; set; }
        public string obsMotivo { get; set; }
        public string filiacao { get; set; }
        public decimal acreDescAutomatico { get; set; }
        public bool tipoAcreDesc { get; set; }
        /// <summary>
        /// Six fixed code/value slots. Each code pairs with the nullable value that follows it, so
        /// an empty slot stores NULL rather than 0.
        /// </summary>
        public string codProd1 { get; set; }
        public decimal? valorProd1 { get; set; }
        public string codProd2 { get; set; }
        public decimal? valorProd2 { get; set; }
        public string codProd3 { get; set; }
        public decimal? valorProd3 { get; set; }
        public string codProd4 { get; set; }
        public decimal? valorProd4 { get; set; }
        public string codProd5 { get; set; }
        public decimal? valorProd5 { get; set; }
        public string codProd6 { get; set; }
        public decimal? valorProd6 { get; set; }
        public string operador { get; set; }
        public string apelido { get; set; }
        public bool creditarPessoa { get; set; }
        public string idEstrangeiro { get; set; }
        public string iest { get; set; }
        public bool importada { get; set; }
        public bool func { get; set; }
        public bool forn { get; set; }
        public bool transp { get; set; }
        public bool cont { get; set; }
        public string whatsMessenger { get; set; }
        public bool empEmit { get; set; }
        public bool vend { get; set; }
        public string cartaoAcesso { get; set; }
        public string usuarioAcesso { get; set; }
        public string senhaAcesso { get; set; }
        /// <summary>
        /// cpf and cnpj are both non-nullable numbers, so whichever one a record lacks is stored as
        /// 0. Stored as numbers, they keep no leading zeros.
        /// </summary>
        public long cpf { get; set; }
        public long? rg { get; set; }
        public string tipoRG { get; set; }
        public int? codigoSexo { get; set; }
        public DateTime? dataNascimento { get; set; }
        public int? codigoEstadoCivil { get; set; }
        public int? diaNascimento { get; set; }
        public int? mesNascimento { get; set; }
        public long cnpj { get; set; }
        public string nomeFantasia { get; set; }
        public string inscricaoMunicipal { get; set; }
        public string pessoaContato { get; set; }
        public bool cli { get; set; }
        public string nomeMunicipio { get; set; }
        public string nomeUF { get; set; }
        public string nomePais { get; set; }
        public int serieNFE { get; set; }
        public int serieNFCE { get; set; }
        public string versaoXMLNFe { get; set; }
        public int tipoAmbienteNFe { get; set; }
        /// <summary>
        /// The byte array is stored as a blob column in the same row. senhaCertificado sits beside
        /// it as a plain string column.
        /// </summary>
        public byte[] certificadoDigital { get; set; }
        public string senhaCertificado { get; set; }
        public int? idTipoIE { get; set; }
        public bool padrao { get; set; }
    }

    public class PessoaProdutosLocal
    {
        /// <summary>
        /// Caller-supplied key, like idPessoa above. idPessoa in this type is the only link back to
        /// the owning person.
        /// </summary>
        [SQLite.PrimaryKey]
        public int idPessoaProdutos { get; set; }
        public int idPessoa { get; set; }
        public int idProdutos { get; set; }
        public string codigoProduto { get; set; }
        public string descricao { get; set; }
        public decimal valorVenda { get; set; }
        public decimal valorAtacado { get; set; }
        public decimal valorPromocional { get; set; }
        public DateTime? dataUltUpdate { get; set; }
        public string operador { get; set; }
    }
}

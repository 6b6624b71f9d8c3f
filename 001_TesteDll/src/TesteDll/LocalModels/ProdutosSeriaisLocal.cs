/*
 * Row type for serials, keyed by a caller-supplied idProdutosSeriais. Each serial refers to its
 * product through idProdutos. The nullable references and flags store NULL when unset.
 */
using System;
using SQLite;

namespace TesteDll.LocalModels
{
    public class ProdutosSeriaisLocal
    {
        [SQLite.PrimaryKey]
        public int idProdutosSeriais { get; set; }
        public DateTime dataCadastro { get; set; }
        public DateTime? dataUltUpdate { get; set; }
        public int idProdutos { get; set; }
        public int? idItensCupomFiscal { get; set; }
        public int? idDevolucoesProdutos { get; set; }
        public string EANSistema { get; set; }
        public string serial { get; set; }
        public string obs { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is stored as false.
        /// </summary>
        public bool disponivel { get; set; }

        public bool? marca1 { get; set; }
        public bool? marca2 { get; set; }
    }
}

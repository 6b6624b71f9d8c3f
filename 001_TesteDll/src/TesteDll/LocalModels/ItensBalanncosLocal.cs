/*
 * Row type for a SQLite table through the sqlite-net attributes. The local key id is filled in by
 * the database on insert. idSQLite, idItensBalancos, idBalancos and idProdutos are separate
 * integer fields that nothing here links or checks. The nullable decimals store NULL when unset,
 * so they stay distinct from a real zero.
 */
using SQLite;

namespace TesteDll.LocalModels
{
    public class ItensBalanncosLocal
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id { get; set; }
        public int? idSQLite { get; set; }
        public string codigo { get; set; }
        public string codigoFornecedor { get; set; }
        public string codigoUnidade { get; set; }
        public decimal custoTotal { get; set; }
        public decimal custoUnitario { get; set; }
        public string descricao { get; set; }
        public decimal diferenca { get; set; }
        public decimal? estoqueAtual { get; set; }
        public int idBalancos { get; set; }
        public int idItensBalancos { get; set; }
        public int idProdutos { get; set; }
        public string localFisico { get; set; }
        public decimal quantidade { get; set; }
        public decimal valorTotal { get; set; }
        public decimal valorUnitario { get; set; }
        public string obs { get; set; }
        public int acao { get; set; }
        public decimal? custoDiferenca { get; set; }
        public decimal? vendaDiferenca { get; set; }
    }
}

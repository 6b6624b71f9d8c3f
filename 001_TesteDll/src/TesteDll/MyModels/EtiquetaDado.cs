/*
 * Flat in-memory record with no SQLite mapping. valor is a string kept separately from the three
 * decimal prices. Nothing here derives one from the other.
 */
namespace TesteDll.MyModels
{
    public class EtiquetaDado
    {
        public string codigo { get; set; }
        public string descricao { get; set; }
        public decimal valorVenda { get; set; }
        public decimal valorAtacado { get; set; }
        public decimal valorPromocional { get; set; }
        public string valor { get; set; }
        public decimal quant { get; set; }
        public string unidade { get; set; }
        public string codigoFornecedor { get; set; }
        public string nomeFornecedor { get; set; }
        public string ncm { get; set; }
    }
}

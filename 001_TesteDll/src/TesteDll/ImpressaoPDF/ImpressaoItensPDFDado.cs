/*
 * Plain holder for one printed item line: number, code, description, quantity, unit value, total
 * and note, with decimal amounts and no logic.
 */
namespace TesteDll.ImpressaoPDF
{
    public class ImpressaoItensPDFDado
    {
        public int id { get; set; }
        public int num { get; set; }
        public string codigo { get; set; }
        public string descricao { get; set; }
        public decimal qtd { get; set; }
        public decimal vUnit { get; set; }
        public decimal total { get; set; }
        public string obs { get; set; }
    }
}

/*
 * Flat data holder with no logic or SQLite mapping. Identifiers and the date are kept as strings,
 * while every total is a decimal that defaults to 0 when not set.
 */
namespace TesteDll.MyModels
{
    public class GerenciaNFeDado
    {
        public int id { get; set; }
        public int idStatus { get; set; }
        public string status { get; set; }
        public string modelo { get; set; }
        public string serie { get; set; }
        public string numero { get; set; }
        /// <summary>
        /// Kept as text, so ordering by this field sorts by characters, not chronologically, unless
        /// the format sorts naturally.
        /// </summary>
        public string dataEmissao { get; set; }
        public string entradaSaida { get; set; }
        public string tipo { get; set; }
        /// <summary>
        /// These non-nullable totals cannot show "absent": a missing tax total and a zero one both
        /// read as 0.
        /// </summary>
        public decimal totICMS { get; set; }
        public decimal totICMSST { get; set; }
        public decimal totFrete { get; set; }
        public decimal totDesconto { get; set; }
        public decimal totOutrasDespesas { get; set; }
        public decimal totIPI { get; set; }
        public decimal totPIS { get; set; }
        public decimal totCOFINS { get; set; }
        public decimal totPISST { get; set; }
        public decimal totCOFINSST { get; set; }
        public decimal totISSQN { get; set; }
        public decimal totICMSDesonerado { get; set; }
        public decimal totProdutos { get; set; }
        public decimal totNota { get; set; }
        public decimal totSeguro { get; set; }
        /// <summary>
        /// vinculada is a flag, and vinculoInfo is free text that nothing here ties to it.
        /// </summary>
        public bool vinculada { get; set; }
        public string vinculoInfo { get; set; }
        public string natureza { get; set; }
        public string cfops { get; set; }
        public int idFinalidade { get; set; }
        public bool importada { get; set; }
    }
}

namespace SiNetWeb.ModelDANFE
{
    /// <summary>
    /// Forma de pagamento de uma nota.
    /// </summary>
    public class ImpressaoPagCab
    {
        public string descricao { get; set; }
        public decimal valorPago { get; set; }
    }
}

namespace SiNetWeb.ModelDANFE
{
    /// <summary>
    /// Item de uma nota. Quantidade é o texto impresso no item; quant é o valor somado no total.
    /// </summary>
    public class ProdutosNFeCAB
    {
        public int IdNota { get; set; }
        public int item { get; set; }
        public string Cod_Prod { get; set; }
        public string Desc_Prod { get; set; }
        public string Quantidade { get; set; }
        public decimal quant { get; set; }
        public string Unidade { get; set; }
        public decimal ValUnit { get; set; }
        public decimal ValTotal { get; set; }
    }
}

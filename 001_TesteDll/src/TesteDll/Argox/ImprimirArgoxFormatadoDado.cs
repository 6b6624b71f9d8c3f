namespace TesteDll.Argox
{
    /// <summary>
    /// Uma linha de três etiquetas lida do JSON pela ArgoxUtil. quantidade é o número de cópias da
    /// linha.
    /// </summary>
    public class ImprimirArgoxFormatadoDado
    {
        public string et1_valor { get; set; }
        public string et1_codigoBarras { get; set; }
        public string et1_texto1 { get; set; }
        public string et1_texto2 { get; set; }
        public string et2_valor { get; set; }
        public string et2_codigoBarras { get; set; }
        public string et2_texto1 { get; set; }
        public string et2_texto2 { get; set; }
        public string et3_valor { get; set; }
        public string et3_codigoBarras { get; set; }
        public string et3_texto1 { get; set; }
        public string et3_texto2 { get; set; }
        public string quantidade { get; set; }
    }
}

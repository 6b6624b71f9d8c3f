/*
 * Plain carrier of five text fields and an integer quantidade. It holds no logic and has no SQLite
 * mapping.
 */
namespace TesteDll.ImpressaoPDF
{
    public class ImpressaoEtiquetaDado
    {
        public string nome { get; set; }
        public string local { get; set; }
        public string tipo { get; set; }
        public string empresa { get; set; }
        public string telefone { get; set; }
        public int quantidade { get; set; }
    }
}

// Stand-in do componente .NET das mini-impressoras Bematech: o texto com o formato pedido.
namespace Bematech.Texto
{
    public class TextoFormatado
    {
        public enum TamanhoCaracter
        {
            Normal
        }

        public enum FormatoCaracter
        {
            Normal
        }

        public enum TipoAlinhamento
        {
            Esquerda
        }

        public TextoFormatado(string texto, TamanhoCaracter tamanho, FormatoCaracter formato, TipoAlinhamento alinhamento)
        {
            Texto = texto;
            Tamanho = tamanho;
            Formato = formato;
            Alinhamento = alinhamento;
        }

        public string Texto { get; private set; }
        public TamanhoCaracter Tamanho { get; private set; }
        public FormatoCaracter Formato { get; private set; }
        public TipoAlinhamento Alinhamento { get; private set; }
        public System.Text.Encoding TabelaCaracteres { get; set; } = System.Text.Encoding.UTF8;
    }
}

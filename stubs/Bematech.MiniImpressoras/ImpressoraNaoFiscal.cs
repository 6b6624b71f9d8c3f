// Stand-in do componente .NET das mini-impressoras Bematech (SDK de um dispositivo): só os membros
// que o TesteDll usa. Em vez da porta, a impressora grava o que recebe no arquivo "<porta>.txt" do
// diretório atual: o texto, [CORTE] ou [CORTE PARCIAL] e [GAVETA].
using System.IO;
using Bematech.Texto;

namespace Bematech.MiniImpressoras
{
    public enum ModeloImpressoraNaoFiscal
    {
        MP20ELGIN
    }

    public class StatusMiniImpressora
    {
        public bool HeadUp { get; set; }
        public bool OffLine { get; set; }
        public bool SemPapel { get; set; }
    }

    public class ImpressoraNaoFiscal
    {
        public ImpressoraNaoFiscal(ModeloImpressoraNaoFiscal modelo, string porta)
        {
            Modelo = modelo;
            NomePorta = porta;
        }

        public ModeloImpressoraNaoFiscal Modelo { get; private set; }
        public string NomePorta { get; private set; }
        public System.Text.Encoding TabelaCaracteres { get; set; } = System.Text.Encoding.UTF8;

        public StatusMiniImpressora LerStatus()
        {
            return new StatusMiniImpressora();
        }

        public void Imprimir(TextoFormatado texto)
        {
            Gravar(texto.TabelaCaracteres.GetBytes(texto.Texto));
        }

        public void CortarPapel(bool parcial)
        {
            Gravar(TabelaCaracteres.GetBytes(parcial ? "[CORTE PARCIAL]\n" : "[CORTE]\n"));
        }

        public void AbrirGaveta()
        {
            Gravar(TabelaCaracteres.GetBytes("[GAVETA]\n"));
        }

        private void Gravar(byte[] dados)
        {
            using (FileStream arquivo = new FileStream(NomePorta + ".txt", FileMode.Append, FileAccess.Write))
            {
                arquivo.Write(dados, 0, dados.Length);
            }
        }
    }
}

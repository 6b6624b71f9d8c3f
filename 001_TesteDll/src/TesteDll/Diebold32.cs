using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TesteDll
{
    /// <summary>
    /// Comunicação com a impressora Diebold pela MEGENCOM32.dll. As funções retornam 0 quando o
    /// comando foi aceito.
    /// </summary>
    public class Diebold32
    {
        //Abre a porta: velocidade, paridade ('S' = sem), bits de dados, bits de parada e controle de fluxo
        [DllImport("MEGENCOM32.dll")]
        public static extern int MEGENCOM32_AbrirDispositivo(String porta, int velocidade, byte paridade, int bitsDados, int bitsParada, int controleFluxo);
        //Escreve o texto na porta; qtdEscrita recebe quantos bytes foram escritos
        [DllImport("MEGENCOM32.dll")]
        public static extern int MEGENCOM32_EscrevernoDispositivo(String porta, String texto, int tamanho, ref int qtdEscrita);
        [DllImport("MEGENCOM32.dll")]
        public static extern int MEGENCOM32_FecharDispositivo(String porta);

        public static void AguardarMilisegundos(int miliSegundos)
        {
            Thread.Sleep(miliSegundos);
        }
    }
}

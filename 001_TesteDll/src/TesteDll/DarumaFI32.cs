using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TesteDll
{
    /// <summary>
    /// Funções da DarumaFrameWork.dll usadas pela impressora não fiscal DUAL. Todas retornam 1
    /// quando o comando foi aceito.
    /// </summary>
    public class DarumaFI32
    {
        //Define o produto em uso: "DUAL" ou "ECF"
        [DllImport("DarumaFrameWork.dll")]
        public static extern int eDefinirProduto_Daruma(String produto);
        //Imprime o texto na DUAL; tamanho 0 imprime o texto inteiro
        [DllImport("DarumaFrameWork.dll")]
        public static extern int iImprimirTexto_DUAL_DarumaFramework(String texto, int tamanho);
        //Status e aviso do último comando
        [DllImport("DarumaFrameWork.dll")]
        public static extern int rStatusUltimoCmdInt_ECF_Daruma(ref int statusUltimoComando, ref int statusUltimaImpressao);
        //Mensagens dos códigos de erro, aviso e retorno
        [DllImport("DarumaFrameWork.dll")]
        public static extern int eInterpretarErro_ECF_Daruma(int codigoErro, StringBuilder mensagem);
        [DllImport("DarumaFrameWork.dll")]
        public static extern int eInterpretarAviso_ECF_Daruma(int codigoAviso, StringBuilder mensagem);
        [DllImport("DarumaFrameWork.dll")]
        public static extern int eInterpretarRetorno_ECF_Daruma(int codigoRetorno, StringBuilder mensagem);
    }
}

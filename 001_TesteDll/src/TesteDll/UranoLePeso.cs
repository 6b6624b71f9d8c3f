using System;
using System.Runtime.InteropServices;

namespace TesteDll
{
    /// <summary>
    /// Entry point names must match the exports of LePeso.dll exactly, including the leading
    /// underscore, and the DLL must be on the DLL search path.
    /// </summary>
    public class UranoLePeso
    {
        //Função para leitura de peso retorna peso em string
        [DllImport("LePeso.dll")]
        public extern static String _LePeso();
        //função para abrir a porta serial como parametro recebe COM1 ou COM2
        [DllImport("LePeso.dll")]
        public extern static Int32 _AbrePortaSerial(String porta);
        //função para fechar a porta serial 
        [DllImport("LePeso.dll")]
        public extern static Int32 _FechaPortaSerial();
        //função para altera o modelo da balança
        [DllImport("LePeso.dll")]
        public extern static void _AlteraModeloBalanca(Int32 modelo);
        //função para altera o modo de operação como parametro recebe 1(Poling) 2(Contínuo)
        [DllImport("LePeso.dll")]
        public extern static void _AlteraModoOperacao(Int32 operacao);

        //A DLL devolve o texto na página de código do sistema: os mesmos bytes lidos como UTF-8
        public static String ConverteUTF8(String texto)
        {
            byte[] bytes = System.Text.Encoding.Default.GetBytes(texto);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}

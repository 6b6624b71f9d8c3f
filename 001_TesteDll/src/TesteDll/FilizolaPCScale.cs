/*
 * Exposes native functions of PcScale.dll as static P/Invoke methods. All but ExibeMsgErro take an
 * int that selects the device. ConfiguraBalanca and ExibeMsgErro also take a window handle, and
 * ObtemInformacao returns a double for an int field number.
 */
using System;
using System.Runtime.InteropServices; 

namespace TesteDll
{
    public class FilizolaPCScale
    {
        [DllImport("PcScale.dll")]
        public static extern bool ConfiguraBalanca(int balanca,IntPtr Handle );

        [DllImport("PcScale.dll")]
        public static extern bool InicializaLeitura(int balanca);

        [DllImport("PcScale.dll")]
        public static extern double ObtemInformacao(int balanca,int campo);

        [DllImport("PcScale.dll")]
        public static extern bool FinalizaLeitura(int balanca);

        [DllImport("PcScale.dll")]
        public static extern bool EnviaPrecoCS(int balanca,double preco);

        [DllImport("PcScale.dll")]
        public static extern bool ExibeMsgErro(IntPtr Handle);

    }
}

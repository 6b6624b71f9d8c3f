/*
 * Declares platform-invoke entry points into sign_bema.dll, each returning a 32-bit int. Output
 * values come back through ref string parameters marshalled as VBByRefStr, so the native side
 * writes into the passed string and the change is copied back to the caller's variable.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SellaLor.IxbeZa
{
    public class SignBema
    {
        /// <summary>
        /// Both keys are outputs here, filled by the native call, while generateEAD and
        /// validateFile take keys as plain input strings.
        /// </summary>
        [DllImport("sign_bema.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int genkkey([MarshalAs(UnmanagedType.VBByRefStr)] ref String cChavePublica, [MarshalAs(UnmanagedType.VBByRefStr)] ref String cChavePrivada);

        [DllImport("sign_bema.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int setLibType(int iTipo);

        [DllImport("sign_bema.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int generateEAD(String cNomeArquivo, String cChavePublica, String cChavePrivada, [MarshalAs(UnmanagedType.VBByRefStr)] ref String cEAD, int iSign);

        [DllImport("sign_bema.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int validateFile(String cNomeArquivo, String cChavePublica, String cChavePrivada);

        [DllImport("sign_bema.dll")]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int md5FromFile(String cNomeArquivo, [MarshalAs(UnmanagedType.VBByRefStr)] ref String MD5);
    }
}

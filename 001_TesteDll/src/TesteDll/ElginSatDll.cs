/*
 * Declares P/Invoke bindings to sixteen exported functions of one native library, so managed code
 * can call them directly as static methods with no wrapper logic or shared state between calls.
 * Every binding uses the cdecl convention. Every binding returns an unmanaged char pointer rather
 * than a string, so callers need an unsafe context to read the result. Fifteen of them take
 * numeroSessao as their first argument; VersaoDllGerSAT takes none.
 */
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TesteDll
{
    /// <summary>
    /// Holds only static extern declarations, so an instance has no use. The library is located and
    /// loaded on the first call to any binding, and a missing file surfaces then as
    /// DllNotFoundException rather than at startup.
    /// </summary>
    public class ElginSatDll
    {
        /// <summary>
        /// ExactSpelling makes the runtime look up the export under exactly this method name, with
        /// no A or W suffix probing. Renaming a method here therefore breaks its binding with
        /// EntryPointNotFoundException on its first call.
        /// </summary>
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AtivarSAT(int numeroSessao, int subComando, string codigoDeAtivacao, string CNPJ, int cUF);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ComunicarCertificadoICPBRASIL(int numeroSessao, string codigoDeAtivacao, string certificado);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* EnviarDadosVenda(int numeroSessao, string codigoDeAtivacao, string dadosVenda);
        /// <summary>
        /// String arguments are copied into temporary native buffers in the default ANSI encoding
        /// for the length of the call only, so native code must not hold those pointers after
        /// returning. A null string goes across as a null pointer.
        /// </summary>
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* CancelarUltimaVenda(int numeroSessao, string codigoDeAtivacao, string chave, string dadosCancelamento);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarSAT(int numeroSessao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* TesteFimAFim(int numeroSessao, string codigoDeAtivacao, string dadosVenda);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarStatusOperacional(int numeroSessao, string codigoDeAtivacao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarNumeroSessao(int numeroSessao, string codigoDeAtivacao, int cNumeroDeSessao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConfigurarInterfaceDeRede(int numeroSessao, string codigoDeAtivacao, string dadosConfiguracao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AssociarAssinatura(int numeroSessao, string codigoDeAtivacao, string CNPJvalue, string assinaturaCNPJs);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ExtrairLogs(int numeroSessao, string codigoDeAtivacao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* BloquearSAT(int numeroSessao, string codigoDeAtivacao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* DesbloquearSAT(int numeroSessao, string codigoDeAtivacao);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* TrocarCodigoDeAtivacao(int numeroSessao, string codigoDeAtivacao, int opcao, string novoCodigo, string confNovoCodigo);
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AtualizarSoftwareSAT(int numeroSessao, string codigoDeAtivacao);
        /// <summary>
        /// Because the return type is char*, the marshaler neither copies nor frees the result.
        /// Reading the buffer and deciding its lifetime is left entirely to the caller.
        /// </summary>
        [DllImport("dllsat.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe char* VersaoDllGerSAT();
    }
}

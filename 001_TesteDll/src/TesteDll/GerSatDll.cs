/*
 * Binds the same sixteen exported functions, with identical names and signatures, to a second
 * native library, so a caller can switch between the two libraries by changing only which class it
 * calls. All bindings are cdecl, hold no managed state, and return a raw char pointer that must be
 * read in unsafe code.
 */
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TesteDll
{
    /// <summary>
    /// Declares no fields or instance members. Each call goes straight to the native export, and
    /// the library is resolved lazily on first use.
    /// </summary>
    public class GerSatDll
    {
        /// <summary>
        /// Int arguments such as numeroSessao, subComando and cUF pass by value as 32-bit integers.
        /// The native side receives a copy and cannot report a changed value back through them.
        /// </summary>
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AtivarSAT(int numeroSessao, int subComando, string codigoDeAtivacao, string CNPJ, int cUF);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ComunicarCertificadoICPBRASIL(int numeroSessao, string codigoDeAtivacao, string certificado);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* EnviarDadosVenda(int numeroSessao, string codigoDeAtivacao, string dadosVenda);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* CancelarUltimaVenda(int numeroSessao, string codigoDeAtivacao, string chave, string dadosCancelamento);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarSAT(int numeroSessao);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* TesteFimAFim(int numeroSessao, string codigoDeAtivacao, string dadosVenda);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarStatusOperacional(int numeroSessao, string codigoDeAtivacao);
        /// <summary>
        /// cNumeroDeSessao is passed by value like numeroSessao, so whatever the call reports comes
        /// back only through the returned pointer.
        /// </summary>
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarNumeroSessao(int numeroSessao, string codigoDeAtivacao, int cNumeroDeSessao);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConfigurarInterfaceDeRede(int numeroSessao, string codigoDeAtivacao, string dadosConfiguracao);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AssociarAssinatura(int numeroSessao, string codigoDeAtivacao, string CNPJvalue, string assinaturaCNPJs);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ExtrairLogs(int numeroSessao, string codigoDeAtivacao);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* BloquearSAT(int numeroSessao, string codigoDeAtivacao);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* DesbloquearSAT(int numeroSessao, string codigoDeAtivacao);
        /// <summary>
        /// novoCodigo and confNovoCodigo are sent as two separate ANSI strings, and this binding
        /// does not compare them with each other.
        /// </summary>
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* TrocarCodigoDeAtivacao(int numeroSessao, string codigoDeAtivacao, int opcao, string novoCodigo, string confNovoCodigo);
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AtualizarSoftwareSAT(int numeroSessao, string codigoDeAtivacao);
        /// <summary>
        /// Takes no arguments, so it is the only binding here that can be called without a
        /// numeroSessao. Its returned pointer is handled like every other result.
        /// </summary>
        [DllImport("GERSAT.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* VersaoDllGerSAT();
    }
}

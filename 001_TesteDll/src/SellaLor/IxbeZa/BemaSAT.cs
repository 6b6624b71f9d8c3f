/*
 * Declares platform-invoke entry points into the native BemaSAT32.dll. Each takes an int session
 * number first, plus string or int arguments, and each returns a raw IntPtr. The methods share no
 * state. The library is loaded on the first call, so a missing DLL surfaces as a
 * DllNotFoundException at that call, not at startup.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SellaLor.IxbeZa
{
    public class BemaSAT
    {
        /// <summary>
        /// A bare file name, so Windows finds the DLL through its standard search order. Every
        /// DllImport below reuses this constant, so all entries bind to one library.
        /// </summary>
        public const String PATH = "BemaSAT32.dll";

        /// <summary>
        /// Internal, so callable only inside this assembly. Strings marshal with the default ANSI
        /// character set, and the IntPtr result is not converted, leaving the caller to read
        /// whatever it points to.
        /// </summary>
        [DllImport(PATH)]
        internal static extern IntPtr ConsultarStatusOperacional(int sessao, String codAtivacao);

        [DllImport(PATH)]
        internal static extern IntPtr EnviarDadosVenda(int sessao, String cod, String dados);
        
        [DllImport(PATH)]
        internal static extern IntPtr CancelarUltimaVenda(int sessao, String cod, String chave, String dadoscancel);

        [DllImport(PATH)]
        internal static extern IntPtr TesteFimAFim(int sessao, String cod, String dados);

        [DllImport(PATH)]
        internal static extern IntPtr ConsultarSAT(int sessao);

        [DllImport(PATH)]
        internal static extern IntPtr ConsultarNumeroSessao(int sessao, String cod, int sessao_a_ser_consultada);
        
        [DllImport(PATH)]
        internal static extern IntPtr AtivarSAT(int sessao, int tipoCert, String cod_Ativacao, string cnpj, int uf);

        [DllImport(PATH)]
        internal static extern IntPtr ComunicarCertificadoICPBRASIL(int sessao, String cod, String csr);
        
        [DllImport(PATH)]
        internal static extern IntPtr ConfigurarInterfaceDeRede(int sessao, String cod, String xmlConfig);

        [DllImport(PATH)]
        internal static extern IntPtr AssociarAssinatura(int sessao, String cod, String cnpj, String sign_cnpj);

        [DllImport(PATH)]
        internal static extern IntPtr DesbloquearSAT(int sessao, String cod_ativacao);

        [DllImport(PATH)]
        internal static extern IntPtr BloquearSAT(int sessao, String cod_ativacao);

        [DllImport(PATH)]
        internal static extern IntPtr TrocarCodigoDeAtivacao(int sessao, String cod_ativacao, int opcao, String nova_senha, String conf_senha);

        [DllImport(PATH)]
        internal static extern IntPtr ExtrairLogs(int sessao, String cod_ativacao);

        [DllImport(PATH)]
        internal static extern IntPtr AtualizarSoftwareSAT(int sessao, String cod_ativacao);
        
    }
}

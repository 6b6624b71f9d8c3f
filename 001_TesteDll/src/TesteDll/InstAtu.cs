using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Security;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Diagnostics.Contracts;
using System.Runtime.ExceptionServices;

namespace TesteDll
{    
    /// <summary>
    /// Helpers for registering this library for COM and for launching external programs.
    /// </summary>
    public class InstAtu
    {
        /// <summary>
        /// Instalar DLL dentro do método mesmo
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Security.SecurityTreatAsSafe]
        public static void InstalarTesteDll(String local)
        {
            // Uses the regasm.exe of the runtime currently executing, so the registration matches
            // that framework's bitness and version.
            String regasm = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe";
            // The path is concatenated as is, so local must already end with a directory
            // separator.
            String atualizacao = local + "TesteDll.dll";
            // The codebase option records the file path in the registry. The call returns without
            // waiting for regasm to finish; only the handle to the process is released.
            System.Diagnostics.Process.Start(regasm, "/codebase /tlb \"" + atualizacao + "\"")?.Dispose();
        }

        public static void IniciarProcesso(String processo)
        {
            System.Diagnostics.Process.Start(processo);
        }
    }
}

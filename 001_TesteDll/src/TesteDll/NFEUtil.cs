/*
 * Asks the user to pick a certificate from the current user's personal store and returns it, or
 * null when none is picked or a step fails. The store is opened, filtered to certificates valid
 * now, shown in the Windows single-selection dialog, then closed.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace TesteDll
{
    public class NFeUtil
    {
        public static X509Certificate2 SelecionaCertificadoDigital( )
        {          
            X509Certificate2 x509 = null;
            X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.OpenExistingOnly );            
                X509Certificate2Collection certificados = store.Certificates;
                // With true, certificates that fail chain validation are dropped as well, so they
                // never reach the dialog.
                X509Certificate2Collection certificados1 = certificados.Find(X509FindType.FindByTimeValid, DateTime.Now, true);
                X509Certificate2Collection scollection = X509Certificate2UI.SelectFromCollection(certificados1, "Seleção Certificado Digital", "Selecione um Certificado Digital", X509SelectionFlag.SingleSelection);
                if (scollection.Count == 0)
                    return null;
                X509Certificate2Enumerator enumerator = scollection.GetEnumerator();
                while (enumerator.MoveNext())
                {                    
                    X509Certificate2 x5093 = enumerator.Current;
                    x509 = x5093;
                    break;
                }                
            }
            catch
            {
            }
            // Errors in the block above are swallowed and leave x509 null; closing the store is
            // attempted either way.
            try
            {
                store.Close();
            }
            catch
            {
            }
                                    
            return x509;
        }

    }
}

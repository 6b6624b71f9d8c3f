/*
 * Wraps the Daruma fiscal printer library in a COM+ serviced component that sends each printer
 * command, checks its outcome and, on failure, shows it to the operator. Nearly every command
 * method runs the same loop: call the native function, pass its raw code to TrataRetorno, then
 * either return or send the command again when the operator has handled an error. TrataRetorno
 * reads the status and warning of the last command from the library, so it has to run right after
 * the command it judges. A few close-style methods skip this handling and make their native calls
 * without dialogs. The warning form is held in a field and reused by every call on the same
 * instance.
 */
using System.Text;
using System.EnterpriseServices;

namespace SellaLor.IxbeZa
{
    /// <summary>
    /// Runs under COM+ with TransactionOption.Required, so each activation joins an existing
    /// transaction or starts a new one.
    /// </summary>
    [Transaction(TransactionOption.Required)]
    public class DarumaECF : ServicedComponent
    {

        /// <summary>
        /// Created the first time a warning has to be shown, then kept. Later warnings replace its
        /// text and show this same form instead of opening new ones.
        /// </summary>
        private TesteDll.ECF.AvisoECFForm avisoForm;

        /// <summary>
        /// Turns a raw native return code into one of three results: OK, error handled, or error
        /// not handled. Clean success needs intRetorno 1 with zero status and zero warning from the
        /// last-command query. Anything else builds a message from the interpreted texts. A warning
        /// on its own opens the non-modal warning form and still counts as OK. Errors open a modal
        /// dialog whose answer sets the result, and callers use ECF_ERRO_TRATADO as the signal to
        /// resend the command.
        /// </summary>
        public int TrataRetorno(int intRetorno)
        {
            // Filled by the status query below; the checks further down treat zero as no error and
            // no warning.
            int intPStatus = 0;
            int intPAviso = 0;

            // Output buffers of capacity 300 that the library writes the interpreted error,
            // warning and return texts into.
            StringBuilder mensagemRetorno = new StringBuilder(300);
            StringBuilder mensagemErro = new StringBuilder(300);
            StringBuilder mensagemAviso = new StringBuilder(300);

            // Queries the status of the last command sent to the printer, so this has to follow
            // the command whose code is being judged, with no other command in between.
            TesteDll.DarumaFI32.rStatusUltimoCmdInt_ECF_Daruma(ref intPStatus, ref intPAviso);

            // All three texts are fetched even when they are not used, for example on clean
            // success.
            TesteDll.DarumaFI32.eInterpretarErro_ECF_Daruma(intPStatus, mensagemErro);
            TesteDll.DarumaFI32.eInterpretarAviso_ECF_Daruma(intPAviso, mensagemAviso);

            TesteDll.DarumaFI32.eInterpretarRetorno_ECF_Daruma(intRetorno, mensagemRetorno);

            if (intRetorno == 1 && intPStatus == 0 && intPAviso == 0)
                return TesteDll.DarumaFI32.ECF_RETORNO_OK;
            else
            {

                string mensagem = "";
                // The return text is left out for a code of 1 or -12. Example: intRetorno -12 with
                // status 0 and warning 0 fails the clean-success test but adds nothing here or
                // below. It then falls through to return ECF_RETORNO_OK with no dialog.
                if ((intRetorno != 1) && (intRetorno != -12))
                    mensagem += mensagemRetorno + "\n";
                // A nonzero status adds the error text. For example, intRetorno 1 with status 3
                // gives only the error text plus a newline, which then opens the error dialog.
                if (intPStatus != 0)
                    mensagem += mensagemErro + "\n";

                // The warning form appears only when there is no error and the static exibindoMsg
                // flag on AvisoECFForm is false. When both an error and a warning are present,
                // only the error dialog is shown.
                if ((intPAviso != 0) && (intPStatus == 0) && (!TesteDll.ECF.AvisoECFForm.exibindoMsg))
                {
                    if (avisoForm == null)
                    {
                        avisoForm = new TesteDll.ECF.AvisoECFForm();
                    }
                    avisoForm.Mensagem = mensagemAviso.ToString();
                    // Show is non-modal, so the method carries on without waiting for the operator
                    // to close the warning.
                    avisoForm.Show();
                }

                // A warning on its own leaves mensagem empty, so the method returns OK after only
                // showing the warning form.
                if (!string.IsNullOrEmpty(mensagem))
                {
                    // A new error form is built on each call, unlike the reused warning form.
                    TesteDll.ECF.ECFErroForm erroForm = new TesteDll.ECF.ECFErroForm();
                    erroForm.Text = "Erro DARUMA";
                    erroForm.Mensagem = mensagem;

                    // ShowDialog blocks until the operator closes the form. No keeps the error
                    // unhandled and the retry loops stop without resending; any other answer
                    // counts as handled.
                    if (erroForm.ShowDialog() == System.Windows.Forms.DialogResult.No)
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                    return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                }
                else
                    return TesteDll.DarumaFI32.ECF_RETORNO_OK;
            }
        }

        /// <summary>
        /// Applies the same checks as the one-argument overload, except that a true flag turns
        /// every outcome other than clean success into ECF_RETORNO_OK without showing any form.
        /// With the flag set this method can only return OK, so a retry loop that calls it runs
        /// once.
        /// </summary>
        public int TrataRetorno(int intRetorno, bool igNoraComandoNaoExecutado)
        {
            int intPStatus = 0;
            int intPAviso = 0;

            StringBuilder mensagemRetorno = new StringBuilder(300);
            StringBuilder mensagemErro = new StringBuilder(300);
            StringBuilder mensagemAviso = new StringBuilder(300);

            TesteDll.DarumaFI32.rStatusUltimoCmdInt_ECF_Daruma(ref intPStatus, ref intPAviso);

            TesteDll.DarumaFI32.eInterpretarErro_ECF_Daruma(intPStatus, mensagemErro);
            TesteDll.DarumaFI32.eInterpretarAviso_ECF_Daruma(intPAviso, mensagemAviso);

            TesteDll.DarumaFI32.eInterpretarRetorno_ECF_Daruma(intRetorno, mensagemRetorno);

            if (intRetorno == 1 && intPStatus == 0 && intPAviso == 0)
                return TesteDll.DarumaFI32.ECF_RETORNO_OK;
            else
            {
                // Tested before any message is built, so with the flag on neither the warning form
                // nor the error dialog appears.
                if (igNoraComandoNaoExecutado)
                    return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                else
                {

                    // From here the message and dialog rules match the one-argument overload line
                    // for line.
                    string mensagem = "";
                    if ((intRetorno != 1) && (intRetorno != -12))
                        mensagem += mensagemRetorno + "\n";
                    if (intPStatus != 0)
                        mensagem += mensagemErro + "\n";

                    if ((intPAviso != 0) && (intPStatus == 0) && (!TesteDll.ECF.AvisoECFForm.exibindoMsg))
                    {
                        if (avisoForm == null)
                        {
                            avisoForm = new TesteDll.ECF.AvisoECFForm();
                        }
                        avisoForm.Mensagem = mensagemAviso.ToString();
                        avisoForm.Show();
                    }


                    // As in the other overload, a warning alone leaves mensagem empty and counts as
                    // success, with no error dialog.
                    if (string.IsNullOrEmpty(mensagem))
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;

                    TesteDll.ECF.ECFErroForm erroForm = new TesteDll.ECF.ECFErroForm();
                    erroForm.Text = "Erro DARUMA";
                    erroForm.Mensagem = mensagem;

                    if (erroForm.ShowDialog() == System.Windows.Forms.DialogResult.No)
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                    return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                }
            }
        }


        /// <summary>
        /// Sends the product selection "ECF" and loops until the result settles. The same loop
        /// shape appears in the command methods below. OK returns ECF_RETORNO_OK, or
        /// ECF_ERRO_TRATADO if an earlier pass was handled. Unhandled returns ECF_ERRO_NAO_TRATADO,
        /// or the literal 2 after an earlier handled pass. Handled sets the flag and resends the
        /// command.
        /// </summary>
        public int eDefinirProduto_Daruma()
        {
            // Records that the operator handled an error on an earlier pass, which changes the
            // code returned when the loop ends.
            bool jaTratou = false;
            int retorno;

            // There is no retry limit: as long as the operator answers the error dialog with
            // anything but No, the command is sent again. Example: a failure the operator handles,
            // then a success, returns ECF_ERRO_TRATADO after two sends.
            while (true)
            {
                retorno = TesteDll.DarumaFI32.eDefinirProduto_Daruma("ECF");

                int trataRetorno = TrataRetorno(retorno);

                // Handling that happened on earlier passes is reported even though this pass
                // succeeded.
                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                // TrataRetorno returns only the three values tested here, so the loop always ends
                // through one of the returns above or resends.
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Checks whether the printer is on through the same retry loop, so handling an error here
        /// repeats the check.
        /// </summary>
        public int rVerificarImpressoraLigada_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rVerificarImpressoraLigada_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Opens the cash drawer without passing the native code to TrataRetorno. No dialog appears
        /// and the caller always gets ECF_RETORNO_OK.
        /// </summary>
        public int eAbrirGaveta_ECF_Daruma()
        {
            int retorno = TesteDll.DarumaFI32.eAbrirGaveta_ECF_Daruma();

            return TesteDll.DarumaFI32.ECF_RETORNO_OK;

        }

        /// <summary>
        /// Sends iLeituraX_ECF_Daruma through the standard retry loop.
        /// </summary>
        public int iLeituraX_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iLeituraX_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Same retry loop around rLeituraX_ECF_Daruma.
        /// </summary>
        public int rLeituraX_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rLeituraX_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Passes indice unchanged to every resend of iRGAbrirIndice_ECF_Daruma.
        /// </summary>
        public int iRGAbrirIndice_ECF_Daruma(int indice)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iRGAbrirIndice_ECF_Daruma(indice);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Sets the LMFCompleta value once before the loop, not on each resend, then reads the
        /// range from inicial to final with the usual retry.
        /// </summary>
        public int iMFLer_ECF_Daruma(string inicial, string final, string FlagLeitura)
        {
            // Only an exact, case-sensitive "c" selects "1". Any other value, including "C" or
            // null, writes "0".
            if (FlagLeitura == "c")
                TesteDll.DarumaFI32.regAlterarValor_Daruma("LMFCompleta", "1");
            else
                TesteDll.DarumaFI32.regAlterarValor_Daruma("LMFCompleta", "0");

            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iMFLer_ECF_Daruma(inicial, final);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        public int iReducaoZ_ECF_Daruma(string data, string hora)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iReducaoZ_ECF_Daruma("", "");

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Same as iMFLer_ECF_Daruma but calls the serial variant. LMFCompleta is set the same way
        /// before the loop.
        /// </summary>
        public int iMFLerSerial_ECF_Daruma(string inicial, string final, string FlagLeitura)
        {
            if (FlagLeitura == "c")
                TesteDll.DarumaFI32.regAlterarValor_Daruma("LMFCompleta", "1");
            else
                TesteDll.DarumaFI32.regAlterarValor_Daruma("LMFCompleta", "0");

            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iMFLerSerial_ECF_Daruma(inicial, final);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Passes tipo and valor unchanged to each resend of the totalling call.
        /// </summary>
        public int iCFTotalizarCupom_ECF_Daruma(string tipo, string valor)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFTotalizarCupom_ECF_Daruma(tipo, valor);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Cancels through the retry loop, so an error dialog can appear here. FechaComprovantes
        /// calls the same native cancel without any handling.
        /// </summary>
        public int iCFCancelar_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFCancelar_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop. tipo, inicial and final go unchanged to every resend.
        /// </summary>
        public int rGerarEspelhoMFD_ECF_Daruma(string tipo, string inicial, string final)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rGerarEspelhoMFD_ECF_Daruma(tipo, inicial, final);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around rGerarRelatorio_ECF_Daruma with its four arguments passed
        /// through.
        /// </summary>
        public int rGerarRelatorio_ECF_Daruma(string relatorio, string tipo, string inicial, string final)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rGerarRelatorio_ECF_Daruma(relatorio, tipo, inicial, final);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Sends cancel, CCD close and RG close in that order without TrataRetorno, so there are no
        /// dialogs and no retries.
        /// </summary>
        public int FechaComprovantes()
        {
            int retorno = 0;
            retorno = TesteDll.DarumaFI32.iCFCancelar_ECF_Daruma();
            retorno = TesteDll.DarumaFI32.iCCDFechar_ECF_Daruma();
            retorno = TesteDll.DarumaFI32.iRGFechar_ECF_Daruma();

            // Only the raw code of the last call, iRGFechar_ECF_Daruma, reaches the caller; the
            // first two codes are overwritten.
            return retorno;
        }

        /// <summary>
        /// Closes CCD and RG without checking either code and always returns ECF_RETORNO_OK.
        /// </summary>
        public int FechaComprovantesTEF()
        {
            TesteDll.DarumaFI32.iCCDFechar_ECF_Daruma();
            TesteDll.DarumaFI32.iRGFechar_ECF_Daruma();

            return TesteDll.DarumaFI32.ECF_RETORNO_OK;
        }

        /// <summary>
        /// Passes item unchanged to every resend of the item cancel.
        /// </summary>
        public int iCFCancelarItem_ECF_Daruma(string item)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFCancelarItem_ECF_Daruma(item);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Makes the same native calls as FechaComprovantesTEF. Their codes are discarded and
        /// ECF_RETORNO_OK is always returned.
        /// </summary>
        public int iRGFechar_ECF_DarumaNotCheck()
        {
            int retorno = 0;

            retorno = TesteDll.DarumaFI32.iCCDFechar_ECF_Daruma();
            retorno = TesteDll.DarumaFI32.iRGFechar_ECF_Daruma();

            return TesteDll.DarumaFI32.ECF_RETORNO_OK;
        }

        /// <summary>
        /// Uses the ignoring overload of TrataRetorno, so no form appears. Whatever the native
        /// code, the loop ends on its first pass with ECF_RETORNO_OK.
        /// </summary>
        public int iRGFechar_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iRGFechar_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno, true);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop. The same linha is resent after each handled error.
        /// </summary>
        public int iRGImprimirTexto_ECF_Daruma(string linha)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iRGImprimirTexto_ECF_Daruma(linha);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop. All four arguments go unchanged to every resend.
        /// </summary>
        public int iCCDAbrirSimplificado_ECF_Daruma(string forma, string parcelas, string doc, string valor)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCCDAbrirSimplificado_ECF_Daruma(forma, parcelas, doc, valor);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around iCCDImprimirTexto_ECF_Daruma.
        /// </summary>
        public int iCCDImprimirTexto_ECF_Daruma(string linha)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCCDImprimirTexto_ECF_Daruma(linha);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Checked version of the CCD close. Errors reach the operator here, unlike in the
        /// close-without-check methods above.
        /// </summary>
        public int iCCDFechar_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCCDFechar_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop with forma and valor passed through.
        /// </summary>
        public int iCFEfetuarPagamentoFormatado_ECF_Daruma(string forma, string valor)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFEfetuarPagamentoFormatado_ECF_Daruma(forma, valor);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop with forma, valor and mensagem passed through.
        /// </summary>
        public int iCFEfetuarPagamento_ECF_Daruma(string forma, string valor, string mensagem)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFEfetuarPagamento_ECF_Daruma(forma, valor, mensagem);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around iCFEncerrarConfigMsg_ECF_Daruma.
        /// </summary>
        public int iCFEncerrarConfigMsg_ECF_Daruma(string mensagem)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFEncerrarConfigMsg_ECF_Daruma(mensagem);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Reads the printer date and time into the ref strings. Handling goes through the ignoring
        /// overload, so the method always returns ECF_RETORNO_OK after a single native call.
        /// </summary>
        public int rDataHoraImpressora_ECF_Daruma(ref string data, ref string hora)
        {
            // Capacities 8 and 6 match the lengths cut from these buffers below.
            StringBuilder pdata = new StringBuilder(8);
            StringBuilder phora = new StringBuilder(6);

            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rDataHoraImpressora_ECF_Daruma(pdata, phora);

                // Copied out before handling, so the caller receives whatever the buffers hold
                // even when the native code reports a failure.
                data = pdata.ToString().Substring(0, 8);
                hora = phora.ToString().Substring(0, 6);

                int trataRetorno = TrataRetorno(retorno, true);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop. doc, nome and endereco go unchanged to every resend.
        /// </summary>
        public int iCFAbrir_ECF_Daruma(string doc, string nome, string endereco)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFAbrir_ECF_Daruma(doc, nome, endereco);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around iSangria_ECF_Daruma.
        /// </summary>
        public int iSangria_ECF_Daruma(string valor, string mensagem)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iSangria_ECF_Daruma(valor, mensagem);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around iSuprimento_ECF_Daruma.
        /// </summary>
        public int iSuprimento_ECF_Daruma(string valor, string mensagem)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iSuprimento_ECF_Daruma(valor, mensagem);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around confCadastrarPadrao_ECF_Daruma.
        /// </summary>
        public int confCadastrarPadrao_ECF_Daruma(string tipo, string descricao)
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.confCadastrarPadrao_ECF_Daruma(tipo, descricao);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Returns the information for tipo in valor. The incoming length of valor sets both the
        /// buffer capacity and the length of the returned text, so valor has to come in at the
        /// expected size. A null valor throws before any native call.
        /// </summary>
        public int rRetornarInformacao_ECF_Daruma(string tipo, ref string valor)
        {
            StringBuilder pvalor = new StringBuilder(valor.Length);

            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rRetornarInformacao_ECF_Daruma(tipo, pvalor);
                // Reassigned on every pass, so after a resend valor holds the latest result, still
                // cut to the original length.
                valor = pvalor.ToString().Substring(0, valor.Length);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Same as the two-argument overload, but the caller chooses the handler. true gives a
        /// single pass that returns OK with no forms.
        /// </summary>
        public int rRetornarInformacao_ECF_Daruma(string tipo, ref string valor, bool ignoraComandoNaoExecutado)
        {
            StringBuilder pvalor = new StringBuilder(valor.Length);

            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.rRetornarInformacao_ECF_Daruma(tipo, pvalor);
                valor = pvalor.ToString().Substring(0, valor.Length);

                int trataRetorno = TrataRetorno(retorno, ignoraComandoNaoExecutado);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Sells one item. All eight arguments go unchanged to every resend.
        /// </summary>
        public int iCFVender_ECF_Daruma(string aliquota, string quantidade, string valorUnitario, string tipoDescAcre, string valorDescAcre, string codigo, string unidade, string descricao)
        {
            bool jaTratou = false;
            string passo;
            int retorno;

            while (true)
            {
                // ToString on a string returns the same text, so passo carries aliquota as given.
                passo = aliquota.ToString();
                retorno = TesteDll.DarumaFI32.iCFVender_ECF_Daruma(passo, quantidade, valorUnitario, tipoDescAcre, valorDescAcre, codigo, unidade, descricao);

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }

        /// <summary>
        /// Standard retry loop around iCFAbrirPadrao_ECF_Daruma.
        /// </summary>
        public int iCFAbrirPadrao_ECF_Daruma()
        {
            bool jaTratou = false;
            int retorno;

            while (true)
            {
                retorno = TesteDll.DarumaFI32.iCFAbrirPadrao_ECF_Daruma();

                int trataRetorno = TrataRetorno(retorno);

                if (trataRetorno == TesteDll.DarumaFI32.ECF_RETORNO_OK)
                    if (jaTratou)
                        return TesteDll.DarumaFI32.ECF_ERRO_TRATADO;
                    else
                        return TesteDll.DarumaFI32.ECF_RETORNO_OK;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO)
                    if (jaTratou)
                        return 2;
                    else
                        return TesteDll.DarumaFI32.ECF_ERRO_NAO_TRATADO;
                if (trataRetorno == TesteDll.DarumaFI32.ECF_ERRO_TRATADO)
                    jaTratou = true;


            }

        }


    }



}

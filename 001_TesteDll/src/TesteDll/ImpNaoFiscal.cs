/*
 * Sends text to receipt printers and opens a cash drawer, choosing a device path from the model
 * number: a Bematech component, the Daruma framework for model 51, or Diebold functions. The
 * Bematech and Daruma paths retry under user control through Yes/No dialogs and report 10 for
 * success with no retry, 1 for success after at least one retry, 0 when the user quits on the
 * first failure, and 2 when the user quits after retrying. ImprimirTexto splits text at newlines,
 * prints pieces through ImprimirLinha and ends with CortarPapel. ImprimirTextoDiebold uses shorter
 * pieces and returns only 10 or 0.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Bematech.Texto;
using Bematech.MiniImpressoras;
using TesteDll.ECF;
using TesteDll;
using System.Drawing.Imaging;
using System.Drawing.Text;


namespace TesteDll
{
    /// <summary>
    /// All members are static and the class keeps no fields, so each call builds or receives the
    /// printer component it uses.
    /// </summary>
    public class ImpNaoFiscal
    {
        /// <summary>
        /// Returns 10, 1, 0 or 2 under the convention above. Any exception, whether from a status
        /// read, a status flag or the cut itself, ends up in the same retry dialog.
        /// </summary>
        public static int CortarPapel(bool parcial, ImpressoraNaoFiscal impressoraNaoFiscal)
        {
            StatusMiniImpressora status = null;
            Boolean erro = false;
            Boolean alerta = false;

            // A Yes answer repeats the whole check, cut and check sequence, so a failure found
            // only in the second status read causes the paper to be cut again.
            do
            {
                erro = false;
                try
                {
                    //Leitura do status
                    status = impressoraNaoFiscal.LerStatus();

                    //Analise de status
                    if (status.HeadUp) { throw new Exception("Impressora com Tampa aberta"); }
                    if (status.OffLine) { throw new Exception("Impressora Desligada"); }
                    if (status.SemPapel) { throw new Exception("Impressora Sem papel"); }


                    //COMANDO - CORTA O PAPEL 
                    impressoraNaoFiscal.CortarPapel(parcial);

                    //Leitura do status
                    status = impressoraNaoFiscal.LerStatus();

                    //Analise de status
                    if (status.HeadUp) { throw new Exception("Impressora com Tampa aberta"); }
                    if (status.OffLine) { throw new Exception("Impressora Desligada"); }
                    if (status.SemPapel) { throw new Exception("Impressora Sem papel"); }
                }
                catch (Exception ex)
                {
                    erro = true;
                    // On No, the result tells whether an earlier retry had been accepted: 2 if so,
                    // 0 if this was the first failure.
                    if (MessageBox.Show("Dificuldade ao Imprimir\n\nERRO: " + ex.Message + "\n\nTentar Novamente ?", "BEMATECH NÃO FISCAL", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        if (alerta)
                            return 2;
                        else
                            return 0;
                    }
                    // Marks that at least one retry happened, so a later success returns 1 instead
                    // of 10.
                    alerta = true;
                    erro = true;
                }
            }
            while (erro == true);

            if (alerta)
                return 1;

            return 10;
        }

        /// <summary>
        /// Uses the same loop and return codes as CortarPapel, but prints the text at normal size,
        /// left aligned, and shows the port name in the dialog.
        /// </summary>
        public static int ImprimirLinha(string texto, ImpressoraNaoFiscal impressoraNaoFiscal, Boolean naoAvisar = false)
        {
            StatusMiniImpressora status = null;
            Boolean erro = false;
            Boolean alerta = false;

            do
            {
                erro = false;
                try
                {
                    //Leitura do status
                    status = impressoraNaoFiscal.LerStatus();

                    //Analise de status
                    if (status.HeadUp) { throw new Exception("Impressora com Tampa aberta"); }
                    if (status.OffLine) { throw new Exception("Impressora Desligada"); }
                    if (status.SemPapel) { throw new Exception("Impressora Sem papel"); }

                    //Monta o texto no formato do componente
                    TextoFormatado textoFormatado = new TextoFormatado(texto, TextoFormatado.TamanhoCaracter.Normal, TextoFormatado.FormatoCaracter.Normal, TextoFormatado.TipoAlinhamento.Esquerda);
                    // Copies the character table from the printer instance, so the formatted text
                    // uses the same table as the component printing it.
                    textoFormatado.TabelaCaracteres = impressoraNaoFiscal.TabelaCaracteres;

                    //COMANDO - IMPRIME O TEXTO 
                    impressoraNaoFiscal.Imprimir(textoFormatado);

                    //Leitura do status
                    status = impressoraNaoFiscal.LerStatus();

                    //Analise de status
                    if (status.HeadUp) { throw new Exception("Impressora com Tampa aberta"); }
                    if (status.OffLine) { throw new Exception("Impressora Desligada"); }
                    if (status.SemPapel) { throw new Exception("Impressora Sem papel"); }

                }
                catch (Exception ex)
                {
                    erro = true;
                    // With naoAvisar set, the first failure returns 1 at once without a dialog.
                    // This is the same code a success after retry gets.
                    if (naoAvisar)
                        return 1;

                    if (MessageBox.Show("Dificuldade ao Imprimir\nPORTA: " + impressoraNaoFiscal.NomePorta + "\n\nERRO: " + ex.Message + "\n\nTentar Novamente ?", "BEMATECH NÃO FISCAL", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        if (alerta)
                            return 2;
                        else
                            return 0;
                    }
                    alerta = true;
                    erro = true;
                }
            }
            while (erro == true);

            if (alerta)
                return 1;

            return 10;
        }

        //--------

        public static int TrataRetornoDaruma(int intRetorno)
        {
            // Combines three results into one decision. The caller's intRetorno must be 1, and the
            // last-command and last-print statuses read here must both be 0, for a plain 10.
            // Otherwise the form returns 0 on No or 1 for any other answer, and the 1 makes the
            // Daruma wrappers below try the call again.
            int iStatusUltimoComando=0,iStatusUltimaImpressao=0;
            // Each buffer starts with capacity 300 and is filled by the interpreting call that
            // receives it.
            System.Text.StringBuilder strErroStat_ECF_Daruma = new System.Text.StringBuilder(300);
            System.Text.StringBuilder strErroPapel_UltimoComando = new System.Text.StringBuilder(300);
            System.Text.StringBuilder strErroPapel_UltimaImpressao = new System.Text.StringBuilder(300);

            //Vericação do Documento em branco  
            DarumaFI32.rStatusUltimoCmdInt_ECF_Daruma(ref iStatusUltimoComando, ref iStatusUltimaImpressao);

            //Interpreta o status do parametro que recebe iStatusUltimoComando que foi retornado do comando rStatusUltimoCmdInt_ECF_Daruma
            DarumaFI32.eInterpretarErro_ECF_Daruma(iStatusUltimoComando, strErroStat_ECF_Daruma);

            //Interpreta o status do parametro que recebe iStatusUltimaImpressao que foi retornado do comando rStatusUltimoCmdInt_ECF_Daruma
            DarumaFI32.eInterpretarAviso_ECF_Daruma(iStatusUltimaImpressao, strErroPapel_UltimaImpressao);

            //Interpreta o retorno da Impressão.
            DarumaFI32.eInterpretarRetorno_ECF_Daruma(intRetorno, strErroPapel_UltimoComando);

            // For example, intRetorno 1 with both statuses 0 returns 10 without running any of the
            // message code.
            if (intRetorno == 1 && iStatusUltimoComando == 0 && iStatusUltimaImpressao == 0)
                return 10;
            else
            {
                string strMensagem = "";

                // Each text is added only when its own code is not the success value, and each is
                // followed by "\n". strErroPapel_UltimoComando holds the text for intRetorno.
                if (intRetorno != 1)
                    strMensagem += strErroPapel_UltimoComando + "\n";
                if (iStatusUltimoComando != 0)
                    strMensagem += strErroStat_ECF_Daruma + "\n";
                if (iStatusUltimaImpressao != 0)
                    strMensagem += strErroPapel_UltimaImpressao + "\n";

                ECFErroForm form = new ECFErroForm();

                form.Text = "Erro DARUMA";
                form.Mensagem = strMensagem;

                //Se a documento tem a parte da leitura do SPED, retorna a mensagem que deu ok para que possa ser continuado o 
                //processo em Gerar E.C.F caso contrario ela para de ler pq o documento está em branco.
                if (strMensagem.Contains("Não em fase de finalização de documento")) { 
                    return 10;
                }
                else if (form.ShowDialog() == DialogResult.No)
                    return 0;
                else
                    return 1;
            }

        }

        /// <summary>
        /// Repeats eDefinirProduto_Daruma("DUAL") until TrataRetornoDaruma reports success or the
        /// user quits. It then converts that result to the shared 10/1/0/2 convention, using
        /// bAvisou to remember whether a retry was accepted.
        /// </summary>
        public static int eDefinirProduto_DarumaDUAL()
        {
            Boolean bAvisou = false;

            while (true)
            {
                int iRetorno = DarumaFI32.eDefinirProduto_Daruma("DUAL");


                int iTratarRetorno = TrataRetornoDaruma(iRetorno);

                if (iTratarRetorno == 10)
                {
                    if (bAvisou)
                        return 1;
                    return 10;
                }

                if (iTratarRetorno == 0)
                {
                    if (bAvisou)
                        return 2;
                    return 0;
                }

                // TrataRetornoDaruma yields only 10, 0 or 1, so each pass either returns above or
                // comes here to record a retry and call again.
                if (iTratarRetorno == 1)
                    bAvisou = true;
            }
        }

        /// <summary>
        /// Uses the same retry loop and result mapping as eDefinirProduto_DarumaDUAL, but for
        /// printing the given text. A retry re-sends the whole text.
        /// </summary>
        public static int iImprimirTexto_DUAL_DarumaFramework(string texto)
        {
            Boolean bAvisou = false;

            while (true)
            {
                int iRetorno = DarumaFI32.iImprimirTexto_DUAL_DarumaFramework(texto, 0);
                int iTratarRetorno = TrataRetornoDaruma(iRetorno);

                if (iTratarRetorno == 10)
                {
                    if (bAvisou)
                        return 1;

                    return 10;
                }

                if (iTratarRetorno == 0)
                {
                    if (bAvisou)
                        return 2;

                    return 0;
                }

                if (iTratarRetorno == 1)
                    bAvisou = true;
            }
        }

        //-------

        public static void AbrirGaveta(int modelo, string porta, bool avisarErro)
        {
            // Only models 0 and 1 open the drawer. Every other model returns without doing
            // anything.
            ImpressoraNaoFiscal impressoraNaoFiscal = null;

            if (modelo == 0 || modelo == 1)
            {
                //Instancia o componente e define o nome do porta
                impressoraNaoFiscal = new ImpressoraNaoFiscal(ModeloImpressoraNaoFiscal.MP20ELGIN, porta);

                try
                {
                    impressoraNaoFiscal.AbrirGaveta();
                }
                catch (Exception ex)
                {
                    // With avisarErro false the failure is swallowed, and since the method returns
                    // nothing the caller cannot tell the drawer failed.
                    if (avisarErro)
                        System.Windows.Forms.MessageBox.Show("BEMATECH NÃO FISCAL\n\nDIFICULDADE AO ABRIR GAVETA\n\nERRO: " + ex.Message);
                }

            }
        }

        //------



        public static int ImprimirTexto(string texto, int modelo, string porta)
        {
            // Returns 10, 1, 0 or 2. The Bematech path needs porta to name the component's port,
            // and model 51 ignores porta.
            ImpressoraNaoFiscal impressoraNaoFiscal = null;

            // Every model except 51 (Daruma DUAL) prints through the Bematech component below.
            if (modelo != 51) //iTerminal_PDV - USB
            {
                //Instancia o componente e define o nome do porta
                impressoraNaoFiscal = new ImpressoraNaoFiscal(ModeloImpressoraNaoFiscal.MP20ELGIN, porta);
            }

            // The product must be defined before printing. Results 1 and 10 from either Daruma
            // step both continue, and the final success is reported as 10 whether or not retries
            // happened.
            if (modelo == 51)
            {
                int rz = eDefinirProduto_DarumaDUAL();

                if (rz != 1 && rz != 10)
                    return rz;

                rz = iImprimirTexto_DUAL_DarumaFramework(texto + "\n\n\n\n\n\n");

                if (rz != 1 && rz != 10)
                    return rz;
                else
                    return 10;
            }
            
            //Imprimir as linhas
            string[] arquivo;
            // Stays 10 only if nothing runs. In practice the value returned is overwritten by the
            // final cut.
            Int32 retorno1 = 10;
            // A text ending in '\n' yields an empty last element, which prints as one extra blank
            // line.
            arquivo = texto.Split('\n');

            foreach (string linha in arquivo)
            {   
                // Lines over 50 characters go out in 50-character pieces plus a remainder. A
                // 120-character line gives qtd1 = 2 and qtd2 = 20, printing characters 0–49, 50–99
                // and 100–119 as three lines. A line of exactly 50 goes to the else branch whole.
                if (linha.Length > 50)
                {
                    
                    Int32 qtd1 = linha.Length / 50;
                    Int32 qtd2 = linha.Length % 50;

                    for (int i = 0; i < qtd1; i++)
                    {
                        retorno1 = ImprimirLinha(linha.Substring(i * 50, 50) + "\n", impressoraNaoFiscal, false);

                        // The first 0 or 2 stops everything, leaving later lines unprinted and the
                        // paper uncut.
                        if (retorno1 != 1 && retorno1 != 10)
                            return retorno1;
                    }

                    if (qtd2 > 0)
                    {
                        retorno1 = ImprimirLinha(linha.Substring(qtd1 * 50, qtd2) + "\n", impressoraNaoFiscal, false);
                        if (retorno1 != 1 && retorno1 != 10)
                            return retorno1;
                    }
                }
                else
                {
                    retorno1 = ImprimirLinha(linha + "\n", impressoraNaoFiscal, false);
                    if (retorno1 != 1 && retorno1 != 10)
                        return retorno1;
                }
            }

            // The value returned reflects only the cut's own retries. A 1 earned while printing
            // lines is not passed on.
            retorno1 = CortarPapel(false, impressoraNaoFiscal);
            if (retorno1 != 1 && retorno1 != 10)
                return retorno1;

            return retorno1;
        }

        /// <summary>
        /// Opens the device on porta, waits miliSegundos, writes the text in 40-character pieces,
        /// sends the cut character, closes the device and returns 10. Any open or write failure
        /// shows its code and returns 0.
        /// </summary>
        public static int ImprimirTextoDiebold(string texto, int modelo, string porta, int miliSegundos)
        {
            int Retorno = 0;

            //Chama a função e abre a comunicação com a impressora Diebold
            Retorno = Diebold32.MEGENCOM32_AbrirDispositivo(porta, 9600, Asc("S"), 8, 1, 1);
            // Codes 0 and 80 are taken as an open device. Code 1 leads to one close and reopen
            // with the same settings, after which printing goes ahead. Any other code stops with
            // 0. Asc("S") passes the byte 83.
            if ((Retorno != 80) && (Retorno != 0))
            {
                if (Retorno == 1)
                {
                    Diebold32.MEGENCOM32_FecharDispositivo(porta);
                    Retorno = Diebold32.MEGENCOM32_AbrirDispositivo(porta, 9600, Asc("S"), 8, 1, 1);
                }
                else
                {
                    MessageBox.Show("Dificuldade ao se comunicar com a Impressora Diebold\n\nCÓDIGO DO ERRO: " + Retorno);
                    return 0;
                }
            }


            int qtdImpressa = 0;

            // A first pause of miliSegundos comes before any write.
            Diebold32.AguardarMilisegundos(miliSegundos);

     

            //Imprimir as linhas
            string[] arquivo;
            arquivo = texto.Split('\n');

            foreach (string linha in arquivo)
            {
             
                // This is the same splitting as ImprimirTexto but at 40 characters. For example, a
                // 90-character line is written as 40, 40 and 10 characters, each with its own
                // "\n".
                if (linha.Length > 40)
                {
                    int qtd1 = linha.Length / 40;
                    Int32 qtd2 = linha.Length % 40;

                    for (int i = 0; i < qtd1; i++)
                    {
                        string linhaIn = linha.Substring(i * 40, 40) + "\n";

                        Retorno = Diebold32.MEGENCOM32_EscrevernoDispositivo(porta, linhaIn, linhaIn.Length, ref qtdImpressa);
                        // A nonzero result closes the port before the message, so the device is
                        // not left open on this early return.
                        if (Retorno != 0)
                        {
                            Diebold32.MEGENCOM32_FecharDispositivo(porta);
                            MessageBox.Show("Dificuldade ao imprimir com a Impressora Diebold\n\nCÓDIGO DO ERRO: " + Retorno);
                            return 0;
                        }

                       Diebold32.AguardarMilisegundos(miliSegundos);
                    }
                    if (qtd2 > 0)
                    {
                        string linhaIn = linha.Substring(qtd1 * 40, qtd2) + "\n";

                        Retorno = Diebold32.MEGENCOM32_EscrevernoDispositivo(porta, linhaIn, linhaIn.Length, ref qtdImpressa);
                        if (Retorno != 0)
                        {
                            Diebold32.MEGENCOM32_FecharDispositivo(porta);
                            MessageBox.Show("Dificuldade ao imprimir com a Impressora Diebold\n\nCÓDIGO DO ERRO: " + Retorno);
                            return 0;
                        }

                        Diebold32.AguardarMilisegundos(miliSegundos);
                    }
                }
                else
                {
                    string linhaIn = linha + "\n";
                    Retorno = Diebold32.MEGENCOM32_EscrevernoDispositivo(porta, linhaIn, linhaIn.Length, ref qtdImpressa);
                    if (Retorno != 0)
                    {
                        Diebold32.MEGENCOM32_FecharDispositivo(porta);
                        MessageBox.Show("Dificuldade ao imprimir com a Impressora Diebold\n\nCÓDIGO DO ERRO: " + Retorno);
                        return 0;
                    }

                    // Short lines wait a fixed 100 ms, while split pieces wait miliSegundos.
                    Diebold32.AguardarMilisegundos(100);
                }
            }
            
            // Pauses before the cut. The cut is one character of code 16 with length 1, and its
            // result is checked like any line write.
            Diebold32.AguardarMilisegundos(miliSegundos);

            //Cortar
            Retorno = Diebold32.MEGENCOM32_EscrevernoDispositivo(porta, Chr(16).ToString(), 1, ref qtdImpressa);
            if (Retorno != 0)
            {
                Diebold32.MEGENCOM32_FecharDispositivo(porta);
                MessageBox.Show("Dificuldade ao imprimir com a Impressora Diebold\n\nCÓDIGO DO ERRO: " + Retorno);
                return 0;
            }


            // The port is also closed on success, so each call opens and closes the device itself.
            Diebold32.MEGENCOM32_FecharDispositivo(porta);
            return 10;
        }

        /// <summary>
        /// The cast keeps the low 16 bits of codigo in the default unchecked context. Chr(16)
        /// yields the character with code 16.
        /// </summary>
        public static char Chr(int codigo)
        {
            return (char)codigo;
        }

        /// <summary>
        /// Convert.ToChar needs a string of exactly one character and throws otherwise. The byte
        /// cast keeps the low 8 bits, so Asc("S") is 83.
        /// </summary>
        public static byte Asc(string letra)
        {
            return (byte)Convert.ToChar(letra);
        }

    }
}

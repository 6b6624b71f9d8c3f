/*
 * Wraps the CliSiTef32I.dll exports through P/Invoke and exposes managed methods that turn strings
 * into null-terminated ASCII byte arrays, call the native function and hand its integer result
 * back widened to long. Managed exceptions from the calls are mostly turned into -999, while Venda
 * and ContinuaVenda instead show a message box. A sale goes through Configura or ConfiguraEx, then
 * Venda, then repeated ContinuaVenda calls that exchange fields through a caller-owned buffer, and
 * finally Finaliza. The wrappers do not enforce that order themselves. The read-only properties
 * expose static fields, so every instance sees the same values.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SellaLor.IxbeZa
{
    /// <summary>
    /// Static and instance members are mixed: FecharPinPad and LeCartao need an instance, while the
    /// other wrappers are called on the class.
    /// </summary>
    public class CliSitefAPI
    {
        /// Configurações para o CliSiTefI----------
        #region Configuração CLiSiTefI

        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern Int32 ConfiguraIntSiTefInterativo(byte[] pEnderecoIP, byte[] pCodigoLoja, byte[] pNumeroTerminal, short ConfiguraResultado);

        #endregion
        ///----------- FIM DIRETRIZES CliSiTeFI

        /// Configurações para comunicação com o SiTef-------------
        #region Configuração SiTef

        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int ConfiguraIntSiTefInterativoEx(byte[] pEnderecoIP, byte[] pCodigoLoja, byte[] pNumeroTerminal, short ConfiguraResultado, byte[] pParametrosAdicionais);

        #endregion
        ///------------FIM DIRETRIZES SiTef

        /// Funcionamento CliSiTef -------
        #region Funcionamento CliSiTef

        [DllImport("CliSitef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int IniciaFuncaoSiTefInterativo(int Funcao, byte[] pValor, byte[] pCupomFiscal, byte[] pDataFiscal, byte[] pHorario, byte[] pOperador, byte[] pRestricoes);

        /// <summary>
        /// Command, field type and the minimum and maximum sizes are passed by reference, so values
        /// written by the native side are visible to the caller afterwards. TamBuffer tells the
        /// native code how many bytes pBuffer can hold.
        /// </summary>
        [DllImport("CliSitef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int ContinuaFuncaoSiTefInterativo(ref int pComando, ref int pTipoCampo, ref short pTamMinimo, ref short pTamMaximo, byte[] pBuffer, int TamBuffer, int Continua);

        /// <summary>
        /// The response code is passed as a short array, so the native side can write into its
        /// first element.
        /// </summary>
        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int EnviaRecebeSiTefDireto(short RedeDestino, short FuncaoSiTef, short OffsetCartao, byte[] pDadosTx, short TamDadosTx, byte[] pDadosRx, short TamMaxDadosRx, short[] pCodigoResposta, short TempoEsperaRx, byte[] pNumeroCupon, byte[] pDataFiscal, byte[] pHorario, byte[] pOperador, short TipoTransacao);

        #endregion
        /// ----- FIM DIRETRIZES CLI SITEF

        /// Pin Pad -------
        #region Funções PINPAD


        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int LeSimNaoPinPad(byte[] pMsgDisplay);

        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int AbrePinPad();

        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int FechaPinPad();

        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int LeCartaoDireto(byte[] pMsgDisplay, byte[] trilha1, byte[] trilha2);

        /// <summary>
        /// The native function returns nothing, so Finaliza has no status to report.
        /// </summary>
        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern void FinalizaTransacaoSiTefInterativo(int confirma, byte[] pCupomFiscal, byte[] pDataFiscal, byte[] pHorario);


        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern int VerificaPresencaPinPad();

        [DllImport("CliSiTef32I.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true, CharSet = CharSet.Auto, BestFitMapping = false)]
        private static extern void EscreveMensagemPermanentePinPad(byte[] mensagem);
        #endregion
        /// FIM DIRETRIZES PIN PAD ---

        /// PROPRIEDADES ------
        #region Propriedades

        private static int nVezes = 0;
        /// <summary>
        /// These fields are static, so their values are shared across every CliSitefAPI instance
        /// and live for the whole process.
        /// </summary>
        private static int _tamanhoRecebido = 0;
        private static bool _configurado = false;
        /// <summary>
        /// Fixed 20000-byte block, the same size as the response buffers allocated in Venda and
        /// Finaliza.
        /// </summary>
        private static byte[] _recebido = new byte[20000];

        /// <summary>
        /// Instance property over a static field, so it reports the same value for any instance.
        /// </summary>
        public bool Configurado
        {
            get { return _configurado; }
        }

        public int TamanhoRecebido
        {
            get
            {
                return _tamanhoRecebido;
            }
        }

        public byte[] Recebido
        {
            get { return _recebido; }
        }

        #endregion
        /// -------- FIM PROPRIEDADES 

        /// METODOS -----------
        #region Configurações


        /// <param name="endereco">Endererço IP do Sitef ou endereço do serviço de comunicação SSL</param>
        /// <param name="loja">Número da loja</param>
        /// <param name="terminal">Número do Terminal Lógico</param>
        public static long Configura(string endereco, string loja, string terminal)
        {
            byte[] e = Encoding.ASCII.GetBytes(endereco + '\0');
            byte[] l = Encoding.ASCII.GetBytes(loja + '\0');
            byte[] t = Encoding.ASCII.GetBytes(terminal + '\0');

            try
            {
                // Exceptions raised by P/Invoke itself, such as a missing DLL or entry point, land
                // in the catch below and become -999, so callers must tell that value apart from
                // native codes.
                long retorno = ConfiguraIntSiTefInterativo(e, l, t, 0);
                return retorno;
            }
            catch (Exception)
            {
               return -999;
            }
        }

        public static long ConfiguraEx(string endereco, string loja, string terminal, string parametrosAdicionais)
        {
            byte[] e = Encoding.ASCII.GetBytes(endereco + '\0');
            byte[] l = Encoding.ASCII.GetBytes(loja + '\0');
            byte[] t = Encoding.ASCII.GetBytes(terminal + '\0');
            // The additional-parameters string is encoded and terminated exactly like the other
            // three arguments.
            byte[] p = Encoding.ASCII.GetBytes(parametrosAdicionais + '\0');

            try
            {
                long retorno = ConfiguraIntSiTefInterativoEx(e, l, t, 0, p);
                return retorno;
            }
            catch (Exception)
            {
                return -999;
            }
        }

        /// <summary>
        /// Starts a native function with the given function code. Every string argument is sent as
        /// null-terminated ASCII.
        /// </summary>
        public static long Venda(int funcao, string valor, string cupomFiscal, string dataFiscal, string horario, string operador, string restricoes)
        {
            byte[] v = Encoding.ASCII.GetBytes(valor + '\0');
            byte[] c = Encoding.ASCII.GetBytes(cupomFiscal + '\0');
            byte[] d = Encoding.ASCII.GetBytes(dataFiscal + '\0');
            byte[] h = Encoding.ASCII.GetBytes(horario + '\0');
            byte[] o = Encoding.ASCII.GetBytes(operador + '\0');
            byte[] r = Encoding.ASCII.GetBytes(restricoes + '\0');
            byte[] bufferResposta = new byte[20000];

            // Stays -1 when the native call throws, unlike the -999 used by the configuration and
            // pin pad wrappers.
            long resposta = -1;
            try
            {
                resposta = IniciaFuncaoSiTefInterativo(funcao, v, c, d, h, o, r);
            }
            catch (Exception ex)
            {
                MessageBox.Show("ERRO AO CHAMAR INICIA SITEF\n\n" + ex.Message );
            }
            return resposta;
        }

        /// <summary>
        /// There is no try/catch here, so a failure to load or call the DLL propagates to the
        /// caller as an exception.
        /// </summary>
        public static void Finaliza(int confirmacao, string cupomFiscal, string dataFiscal, string horario)
        {
            byte[] c = Encoding.ASCII.GetBytes(cupomFiscal + '\0');
            byte[] d = Encoding.ASCII.GetBytes(dataFiscal + '\0');
            byte[] h = Encoding.ASCII.GetBytes(horario + '\0');
            byte[] bufferResposta = new byte[20000];

            FinalizaTransacaoSiTefInterativo(confirmacao, c, d, h);
        }

        /// <summary>
        /// Passes the caller's ref variables straight through, so each iteration of the caller's
        /// loop sees the native updates. The caller owns pBuffer and must size it to at least
        /// TamBuffer bytes.
        /// </summary>
        public static long ContinuaVenda(ref int pComando, ref int pTipoCampo, ref short pTamMinimo, ref short pTamMaximo, byte[] pBuffer, int TamBuffer, int Continua)
        {
            long resposta = 0;
            try
            {

                resposta = ContinuaFuncaoSiTefInterativo(ref pComando, ref pTipoCampo, ref pTamMinimo, ref pTamMaximo, pBuffer, TamBuffer, Continua);
            }
            catch (Exception ex)
            {
                // After the message box, the method returns the initial 0, the same value a native
                // call could return.
                MessageBox.Show("ERRO AO CHAMAR CONTINUA SITEF\n\n" + ex.Message);
            }
            return resposta;
        }

        public static long LeConfirmacaoPinPad(string mensagem)
        {
            
            try
            {
                byte[] pkt = new byte[2000];
                byte[] msg = Encoding.ASCII.GetBytes(mensagem + '\0');

                // The message is sent as null-terminated ASCII, and the native result is returned
                // unchanged.
                long resposta = LeSimNaoPinPad(msg);
                return resposta;
            }
            catch (Exception)
            {
                return -999;
            }
            
        }

        /// <summary>
        /// Static wrapper, whereas the matching FecharPinPad is an instance method.
        /// </summary>
        public static long AbrirPinPad()
        {
            try
            {
                long resposta = AbrePinPad();
                return resposta;
            }
            catch (Exception)
            {
               return -999;
            }

                
        }

        public long FecharPinPad()
        {
            try
            {
                long resposta = FechaPinPad();
                return resposta;
            }
            catch (Exception)
            {
                return -999;
            }

               
        }

        public long LeCartao( string mensagem, out string trilha1, out string trilha2 )
        {
            try
            {
                byte[] msg = Encoding.ASCII.GetBytes(mensagem + '\0');
                // Each track buffer is 2000 zeroed bytes, so any track text the native side writes
                // is followed by a zero.
                byte[] tril1 = new byte[2000];
                byte[] tril2 = new byte[2000];

                // The DLL's return code is what this method returns once the tracks decode.
                long resposta = LeCartaoDireto(msg, tril1, tril2);

                // The full 2000-byte buffer is decoded, then cut at the first '\0', so "ABC"
                // followed by zeros becomes "ABC". If no zero byte remains, IndexOf returns -1,
                // Substring throws, and the catch reports -999 with null tracks even though the
                // native call already ran.
                trilha1 = Encoding.UTF8.GetString(tril1);
                trilha1 = trilha1.Substring(0, trilha1.IndexOf('\0'));
                
                trilha2 = Encoding.UTF8.GetString(tril2);
                trilha2 = trilha2.Substring(0, trilha2.IndexOf('\0'));
                return resposta;
            }
            catch (Exception)
            {
                // Out parameters must be assigned on every path, so both tracks are set to null on
                // failure.
                trilha1 = null;
                trilha2 = null;
                return -999;
            }
        }

        public static long VerificaPinPad()
        {
            try
            {
                // The native presence result is returned unchanged; only a managed exception maps
                // to -999.
                return VerificaPresencaPinPad();               
            }
            catch (Exception)
            {
                return -999;
            }
        }
        
        public static long EscreveMensagemPinPad(string mensagem)
        {
            try
            {
                byte[] msg = Encoding.ASCII.GetBytes(mensagem + '\0');
                EscreveMensagemPermanentePinPad(msg);
                // The native function returns nothing, so 0 is a fixed success value returned
                // whenever no exception occurs.
                return 0;
            }
            catch (Exception)
            {
                return -999;
            }

        }

        #endregion
        ///-------- FIM METODOS

        ///---------------- FUNÇÕES AUXILIARES PARA CONVERSÃO ------
        #region Funções auxiliares
        
        


        //Converte de String para array de byte utilizando o método para Unicode
        public static byte[] ConvertStringToByteArray(string stringToConvert)
        {
            // UnicodeEncoding is UTF-16 little-endian with two bytes per character and no
            // terminator or byte-order mark, so "AB" becomes 41 00 42 00. This differs from the
            // null-terminated ASCII arrays the DLL wrappers build.
            return new UnicodeEncoding().GetBytes(stringToConvert);
        }

        //Converte de array de bytes para string utilizado método para unicode.
        public static string ConvertByteArrayToString(byte[] byteArray)
        {
            // Decodes bytes in little-endian pairs. Zero pairs become '\0' characters in the
            // result, because nothing here trims at a terminator.
            return new UnicodeEncoding().GetString(byteArray);
        }
        #endregion
    }
}

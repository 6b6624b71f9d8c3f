/*
 * Exposes CliSitef API calls through a COM+ serviced component, mostly passing arguments straight
 * through and returning the native code as Int64. ContinuaFuncaoSiTefInterativo is the one method
 * with marshalling. It copies the caller's text into a fixed byte buffer, lets the native call
 * update the buffer together with the ref fields, and hands the text back. The pin pad methods
 * turn any exception into -999 instead of letting it reach the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.EnterpriseServices;

namespace SellaLor.IxbeZa
{
    [Transaction(TransactionOption.Required)]
    public class SiTefTEF : ServicedComponent
    {

        #region SiTefTEF

        public Int64 ConfiguraIntSiTefInterativo(String pEnderecoIP, String pCodigoLoja, String pNumeroTerminal, Int32 ConfiguraResultado)
        {
            return CliSitefAPI.Configura(pEnderecoIP, pCodigoLoja, pNumeroTerminal);
        }

        public Int64 ConfiguraIntSiTefInterativoEx(String pEnderecoIP, String pCodigoLoja, String pNumeroTerminal, Int32 ConfiguraResultado, String parametrosAdicionais)
        {
            return CliSitefAPI.ConfiguraEx(pEnderecoIP, pCodigoLoja, pNumeroTerminal, parametrosAdicionais);
        }

        public Int64 IniciaFuncaoSiTefInterativo(Int32 Funcao, String pValor, String pCuponFiscal, String pDataFiscal, String pHorario, String pOperador, String pParamAdic)
        {
            return CliSitefAPI.Venda(Funcao, pValor, pCuponFiscal, pDataFiscal, pHorario, pOperador, pParamAdic);
        }

        public void FinalizaTransacaoSiTefInterativo(Int32 Confirma, String pNumeroCuponFiscal, String pDataFiscal, String pHorario)
        {
            CliSitefAPI.Finaliza(Confirma, pNumeroCuponFiscal, pDataFiscal, pHorario);
        }

        /// <summary>
        /// The ref integers are passed straight through, so the native call can update them in
        /// place for the caller.
        /// </summary>
        public Int64 ContinuaFuncaoSiTefInterativo(ref Int32 ContinuaFuncaoSiTefInterativo, ref Int32 pTipoCampo, ref Int16 pTamanhoMinimo, ref Int16 pTamanhoMaximo, ref string pBuffer, Int32 ContinuaNavegacao)
        {
            byte[] buffer = new byte[20000];
            Int32 bufferLength = 20000;
            byte[] lstPropriedades;
            // ASCII plus an explicit NUL gives the native side a terminated string. The same
            // 20000-byte buffer also receives the reply.
            lstPropriedades = System.Text.Encoding.ASCII.GetBytes(pBuffer + "\0");

            for (int i = 0; i < lstPropriedades.Length; i++)
            {
                buffer[i] = lstPropriedades[i];
            }
            Int64 retorno = CliSitefAPI.ContinuaVenda(ref ContinuaFuncaoSiTefInterativo, ref pTipoCampo, ref pTamanhoMinimo, ref pTamanhoMaximo, buffer, bufferLength, ContinuaNavegacao);
            // The reply is decoded as UTF-8 and cut at the first NUL, which drops the unused rest
            // of the buffer.
            string strBuffer = System.Text.Encoding.UTF8.GetString(buffer);
            strBuffer = strBuffer.Substring(0, strBuffer.IndexOf('\0') );
            pBuffer = strBuffer;            
            return retorno;
        }
        #endregion

        #region PinPad

        /// <summary>
        /// Any exception from the API call comes back as -999 instead of being thrown.
        /// </summary>
        public Int64 VerificaPinPad()
        {
            try
            {
                return CliSitefAPI.VerificaPinPad();
            }
            catch (Exception)
            {
                return -999;
            }
        }

        /// <summary>
        /// Returns 0 after the message call, or -999 if it throws.
        /// </summary>
        public Int64 EscreveMensagemPinPad(string mensagem)
        {
            try
            {
                CliSitefAPI.EscreveMensagemPinPad(mensagem);
                return 0;
            }
            catch (Exception)
            {
                return -999;
            }
        }
        #endregion
    }
}

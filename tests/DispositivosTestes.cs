/*
 * Exercises the device, TEF, signature, SAT, scale, label and process-launch libraries by calling
 * them and checking both their return values and the text logs they write. Most tests first call
 * Impressoras.NovaPasta. It creates a fresh temporary directory and makes it the current
 * directory, so relative log files such as CliSiTef.txt, PcScale.txt and Winppla.txt hold only
 * that test's calls. The SAT test reads no files and skips that step.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SellaLor.IxbeZa;
using TesteDll;
using TesteDll.Argox;
using Xunit;

namespace Testes
{
    /// <summary>
    /// Bibliotecas de dispositivos, TEF e assinatura, pelos stand-ins de stubs/native.
    /// </summary>
    public class DispositivosTestes
    {
        [Fact]
        public void TefVendeComUmCampoEFinaliza()
        {
            Impressoras.NovaPasta();
            SiTefTEF tef = new SiTefTEF();

            // Configuration must return 0 before a sale is started, and its three strings reappear
            // unchanged in the first log line.
            Assert.Equal(0, tef.ConfiguraIntSiTefInterativo("127.0.0.1", "00000000", "SE000001", 0));
            // Inicia returns 10000, the same value for which the loop below keeps calling
            // Continua. The empty last argument leaves nothing in the log, whose Inicia line ends
            // at CAIXA.
            Assert.Equal(10000, tef.IniciaFuncaoSiTefInterativo(0, "10,00", "123", "20261213", "120000", "CAIXA", ""));
            int comando = 0, tipoCampo = 0;
            short minimo = 0, maximo = 0;
            string buffer = "", mensagem = null;
            long retorno;
            // Each pass handles one exchange, with buffer passed in and out by ref. The loop stops
            // at the first result other than 10000, which must be 0.
            while ((retorno = tef.ContinuaFuncaoSiTefInterativo(ref comando, ref tipoCampo, ref minimo, ref maximo, ref buffer, 0)) == 10000)
            {
                // On command 30 the test checks that maximo is 4 and answers with four digits,
                // which come back as "cartao final 1234" in the approval message.
                if (comando == 30)
                {
                    Assert.Equal(4, maximo);
                    buffer = "1234";
                }
                else
                {
                    // Only the last outgoing text is kept. buffer is cleared so that text isn't
                    // passed back on the next call.
                    mensagem = buffer;
                    buffer = "";
                }
            }
            tef.FinalizaTransacaoSiTefInterativo(1, "123", "20261213", "120000");

            Assert.Equal(0, retorno);
            Assert.Equal("Transacao aprovada: cartao final 1234 valor 10,00", mensagem);
            Assert.Equal(1, tef.VerificaPinPad());
            Assert.Equal(0, tef.EscreveMensagemPinPad("PASSE O CARTAO"));
            // The log holds one line per call, in call order. Continua and VerificaPinPad write no
            // line, so only four appear.
            Assert.Equal(new[] { "Configura 127.0.0.1 00000000 SE000001", "Inicia 0 10,00 123 20261213 120000 CAIXA", "Finaliza 1 123 20261213 120000", "PinPad PASSE O CARTAO" },
                File.ReadAllLines("CliSiTef.txt"));
        }

        [Fact]
        public void AssinaturaDoPafLeGeraEValida()
        {
            // The file is written as ISO-8859-1 bytes, so LeArquivo has to decode Latin-1 to
            // return the accented text intact.
            string arquivo = Path.Combine(Impressoras.NovaPasta(), "paf.txt");
            File.WriteAllBytes(arquivo, Encoding.GetEncoding("iso-8859-1").GetBytes("Ação fiscal nº 1\r\n"));
            SignBemaECF sign = new SignBemaECF();

            Assert.Equal("Ação fiscal nº 1\r\n", sign.LeArquivo(arquivo));
            Assert.Equal(1, sign.setLibType(1));
            string publica = null, privada = null;
            // genkkey fills both keys by ref, starting from null. Each must be 32 characters once
            // trimmed.
            Assert.Equal(1, sign.genkkey(ref publica, ref privada));
            Assert.Equal(32, publica.Trim().Length);
            Assert.Equal(32, privada.Trim().Length);

            // md5FromFile writes into a preallocated 32-character buffer. The expected value is
            // the uppercase hex of the file's MD5, taken from BitConverter output with the dashes
            // removed.
            string md5 = new string(' ', 32);
            Assert.Equal(1, sign.md5FromFile(arquivo, ref md5));
            using (MD5 calculo = MD5.Create())
            {
                Assert.Equal(BitConverter.ToString(calculo.ComputeHash(File.ReadAllBytes(arquivo))).Replace("-", ""), md5);
            }

            string ead = new string(' ', 32);
            // generateEAD appends "EAD" plus the returned value and CRLF to the file itself, and
            // validateFile then accepts the file.
            Assert.Equal(1, sign.generateEAD(arquivo, publica, privada, ref ead, 1));
            Assert.EndsWith("EAD" + ead + "\r\n", File.ReadAllText(arquivo));
            Assert.Equal(1, sign.validateFile(arquivo, publica, privada));
            // Once the file is rewritten, its contents no longer match the EAD line, and
            // validation returns 0.
            File.WriteAllText(arquivo, File.ReadAllText(arquivo).Replace("nº 1", "nº 2"));
            Assert.Equal(0, sign.validateFile(arquivo, publica, privada));
        }

        [Fact]
        public unsafe void SatDevolveARespostaComASessao()
        {
            // Each call returns a pointer to an ANSI string of pipe-separated fields. The first
            // field echoes the session number passed in (42, 7, 8), and the sale reply ends with
            // the XML that was sent.
            Assert.Equal("42|08000|SAT em operacao||", Marshal.PtrToStringAnsi((IntPtr)ElginSatDll.ConsultarSAT(42)));
            Assert.Equal("7|06000|Emitido com sucesso||<CFe/>", Marshal.PtrToStringAnsi((IntPtr)GerSatDll.EnviarDadosVenda(7, "123456789", "<CFe/>")));
            // The two new codes differ ("abc" against "abd"), and the reply carries the matching
            // error text.
            Assert.Equal("8|18002|Codigo de ativacao e confirmacao diferentes||", Marshal.PtrToStringAnsi((IntPtr)GerSatDll.TrocarCodigoDeAtivacao(8, "123456789", 1, "abc", "abd")));
        }

        [Fact]
        public void BalancasChegamAoStandIn()
        {
            Impressoras.NovaPasta();

            Assert.True(FilizolaPCScale.ConfiguraBalanca(1, IntPtr.Zero));
            Assert.True(FilizolaPCScale.InicializaLeitura(1));
            // The price 10.0 is logged as 1000, that is, multiplied by 100.
            Assert.True(FilizolaPCScale.EnviaPrecoCS(1, 10.0));
            Assert.Equal(1.25, FilizolaPCScale.ObtemInformacao(1, 0));
            Assert.Equal(12.5, FilizolaPCScale.ObtemInformacao(1, 2));
            Assert.True(FilizolaPCScale.FinalizaLeitura(1));
            Assert.Equal(new[] { "ConfiguraBalanca 1", "InicializaLeitura 1", "EnviaPrecoCS 1000", "ObtemInformacao 0", "ObtemInformacao 2", "FinalizaLeitura 1" }, File.ReadAllLines("PcScale.txt"));

            // The Urano calls log to LePeso-chamadas.txt. _LePeso returns "0,000" but writes no
            // line, so the expected log has four entries.
            Assert.Equal(1, UranoLePeso._AbrePortaSerial("COM2"));
            UranoLePeso._AlteraModeloBalanca(3);
            UranoLePeso._AlteraModoOperacao(1);
            Assert.Equal("0,000", UranoLePeso._LePeso());
            Assert.Equal(1, UranoLePeso._FechaPortaSerial());
            Assert.Equal(new[] { "AbrePortaSerial COM2", "AlteraModeloBalanca 3", "AlteraModoOperacao 1", "FechaPortaSerial" }, File.ReadAllLines("LePeso-chamadas.txt"));
        }

        /// <summary>
        /// The first label has slots et1 to et3 and quantity 2, but et3 has an empty valor and its
        /// text "NAO SAI" never reaches the output. The second label fills only et1, with quantity
        /// 1.
        /// </summary>
        private const string Etiquetas = "[{\"et1_valor\":\"R$ 1,00\",\"et1_codigoBarras\":\"7891000100103\",\"et1_texto1\":\"LEITE\",\"et1_texto2\":\"1 L\"," +
            "\"et2_valor\":\"R$ 2,00\",\"et2_codigoBarras\":\"7891000200209\",\"et2_texto1\":\"CAFE\",\"et2_texto2\":\"500 G\"," +
            "\"et3_valor\":\"\",\"et3_codigoBarras\":\"7891000300305\",\"et3_texto1\":\"NAO SAI\",\"quantidade\":\"2\"}," +
            "{\"et1_valor\":\"R$ 3,00\",\"et1_codigoBarras\":\"7891000400401\",\"et1_texto1\":\"PAO\",\"quantidade\":\"1\"}]";

        [Fact]
        public void ArgoxImprimeAsEtiquetasNasPosicoesDaMargem()
        {
            Impressoras.NovaPasta();

            // In the expected output, each slot prints as TEXTO and BARRAS lines, with et1 at x 15
            // and et2 at x 156, followed by IMPRIMIR with the label's quantity. The second label
            // has no texto2, so its y 52 line is missing. ABRIR, UNIDADE, INTENSIDADE and LIMPAR
            // appear once at the start, and FECHAR once at the end.
            Assert.True(ArgoxUtil.ImprimirArgox(Etiquetas, 10, 2, 1, 3));

            Assert.Equal(new[]
            {
                "ABRIR 12 /dev/usb/lp0", "UNIDADE n", "INTENSIDADE 10", "LIMPAR",
                "TEXTO 15 5 28 Arial AA0 R$ 1,00", "BARRAS 15 20 D 20 7891000100103", "TEXTO 15 52 22 Courier New A0 1 L", "TEXTO 15 62 22 Courier New B0 LEITE",
                "TEXTO 156 5 28 Arial AA20 R$ 2,00", "BARRAS 156 20 D 20 7891000200209", "TEXTO 156 52 22 Courier New bb20 500 G", "TEXTO 156 62 22 Courier New cc20 CAFE",
                "IMPRIMIR 2",
                "TEXTO 15 5 28 Arial AA1 R$ 3,00", "BARRAS 15 20 D 20 7891000400401", "TEXTO 15 62 22 Courier New B1 PAO",
                "IMPRIMIR 1", "FECHAR"
            }, File.ReadAllLines("Winppla.txt"));
        }

        [Fact]
        public void ArgoxOutrasEntradasETextoVazio()
        {
            Impressoras.NovaPasta();

            // Empty or null input prints nothing: ImprimirArgox returns false, and none of the
            // three calls creates Winppla.txt.
            Assert.False(ArgoxUtil.ImprimirArgox("", 10, 0, 0, 0));
            ArgoxUtil.ImprimirAntesArgox(null, 10);
            ArgoxUtil.ImprimirLinhaArgox("", 10);
            Assert.False(File.Exists("Winppla.txt"));

            // With these inputs, et1 lands at x 13, et2 at x 153 and et3 at x 296. A label holding
            // only et2 still prints, with its own quantity of 3.
            ArgoxUtil.ImprimirAntesArgox("[{\"et1_valor\":\"R$ 1,00\",\"et1_codigoBarras\":\"789\",\"quantidade\":\"1\"},{\"et2_valor\":\"R$ 2,00\",\"quantidade\":\"3\"}]", 9);
            ArgoxUtil.ImprimirLinhaArgox("{\"et3_valor\":\"R$ 5,00\",\"et3_texto1\":\"SUCO\",\"quantidade\":\"4\"}", 7);
            ArgoxUtil.LimparArgox();

            string[] linhas = File.ReadAllLines("Winppla.txt");
            Assert.Equal(new[] { "TEXTO 13 5 28 Arial AA0 R$ 1,00", "BARRAS 13 23 D 20 789", "IMPRIMIR 1", "TEXTO 153 5 28 Arial AA21 R$ 2,00", "IMPRIMIR 3",
                "TEXTO 296 5 28 Arial AA30 R$ 5,00", "TEXTO 296 65 20 Courier New cc30 SUCO", "IMPRIMIR 4" },
                linhas.Where(l => l.StartsWith("TEXTO") || l.StartsWith("BARRAS") || l.StartsWith("IMPRIMIR")));
            // Intensity is logged once per label or line: twice at 9, once at 7, and a final 8
            // that can only come from LimparArgox, before the closing FECHAR.
            Assert.Equal(new[] { "INTENSIDADE 9", "INTENSIDADE 9", "INTENSIDADE 7", "INTENSIDADE 8" }, linhas.Where(l => l.StartsWith("INTENSIDADE")));
            Assert.Equal("FECHAR", linhas.Last());
        }

        [Fact]
        public void IniciarProcessoIniciaOPrograma()
        {
            string pasta = Impressoras.NovaPasta();
            string programa = Path.Combine(pasta, "programa.sh");
            // The script writes its marker by absolute path, so the check below doesn't depend on
            // the started process's working directory.
            File.WriteAllText(programa, "#!/bin/sh\necho iniciado > \"" + Path.Combine(pasta, "iniciado.txt") + "\"\n");
            Impressoras.Rodar("chmod", "+x \"" + programa + "\"");

            InstAtu.IniciarProcesso(programa);

            // The test polls for the marker up to 100 times, 100 ms apart (about 10 seconds). If
            // it never appears, ReadAllText throws.
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(pasta, "iniciado.txt")); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal("iniciado\n", File.ReadAllText(Path.Combine(pasta, "iniciado.txt")));
        }
    }
}

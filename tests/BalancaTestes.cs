using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TesteDll.Balanca;
using Xunit;

namespace Testes
{
    public class BalancaTestes
    {
        /// <summary>Inicia a balança Urano num pseudo-terminal (stubs/native/balanca_urano.c).</summary>
        private static Process Balanca(string porta, string resposta)
        {
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "balanca_urano"), "\"" + porta + "\" \"" + resposta + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            Process p = Process.Start(psi);
            p.StandardOutput.ReadLine();
            return p;
        }

        /// <summary>Mostra o formulário até ele se fechar, anotando os textos que o label1 mostrou.</summary>
        private static string[] Mostrar(Form form, Action<Form> aCada = null)
        {
            var vistos = new System.Collections.Generic.List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    vistos.Add(form.Controls.Find("label1", false).Single().Text);
                    aCada?.Invoke(form);
                };
                timer.Start();
                form.ShowDialog();
            }
            return vistos.Distinct().ToArray();
        }

        /// <summary>
        /// O Mono nunca dispara SerialPort.DataReceived: a resposta da balança não chega ao
        /// formulário aqui. Confere-se o pedido de peso, o tempo esgotado e o Escape.
        /// </summary>
        [Fact]
        public void UranoPedeOPesoEFechaSemRespostaOuComEscape()
        {
            string porta = Path.Combine(Impressoras.NovaPasta(), "ttyURANO");
            using (Process balanca = Balanca(porta, " L:1,250 kg"))
            {
                using (BalancaUranoForm form = new BalancaUranoForm(porta))
                {
                    Stopwatch tempo = Stopwatch.StartNew();
                    Mostrar(form);
                    Assert.Equal("pedido", balanca.StandardOutput.ReadLine());
                    Assert.Equal("", form.resposta);
                    Assert.InRange(tempo.ElapsedMilliseconds, 3000, 10000);
                }
                // O Mono só converte o Escape do X em KeyPress quando o método de entrada do X abre,
                // o que no Xvfb falha às vezes: a tecla entra pelo OnKeyPress do próprio formulário.
                long decorrido;
                using (BalancaUranoForm form = new BalancaUranoForm(porta))
                {
                    Stopwatch tempo = Stopwatch.StartNew();
                    int ticks = 0;
                    Mostrar(form, f =>
                    {
                        if (++ticks == 10)
                        {
                            typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                .Invoke(f, new object[] { new KeyPressEventArgs((char)Keys.Escape) });
                        }
                    });
                    decorrido = tempo.ElapsedMilliseconds;
                    Assert.Equal("", form.resposta);
                }
                Assert.True(decorrido < 2500);
                balanca.Kill();
            }

            // Porta que não existe: a resposta fica vazia, como no tempo esgotado, sem exceção
            Exception erro = null;
            ThreadExceptionEventHandler anotar = (s, e) => erro = e.Exception;
            Application.ThreadException += anotar;
            using (BalancaUranoForm form = new BalancaUranoForm(porta + "-ausente"))
            {
                Mostrar(form, f =>
                {
                    if (erro != null)
                    {
                        f.Close();
                    }
                });
                Application.ThreadException -= anotar;
                Assert.Null(erro);
                Assert.Equal("", form.resposta);
            }
        }

        [Fact]
        public void BalancaFormMostraOPesoEAcompanha()
        {
            string pasta = Impressoras.NovaPasta();
            File.WriteAllText(Path.Combine(pasta, "LePeso.txt"), "1,250");
            using (BalancaForm form = new BalancaForm())
            {
                int ticks = 0;
                string[] vistos = Mostrar(form, f =>
                {
                    if (++ticks == 75)
                    {
                        File.WriteAllText(Path.Combine(pasta, "LePeso.txt"), "2,500");
                    }
                    if (ticks == 150)
                    {
                        f.Close();
                    }
                });

                Assert.Equal(new[] { "label1", "1,250", "2,500" }, vistos);
            }
        }
    }
}

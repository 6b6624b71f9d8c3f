/*
 * Connects to a SignalR hub and prints the job list carried by each message it receives. Each
 * message is JSON whose "A" array holds, as its first argument, a list of ImprimirTextoDado.
 * Imprimir prints that list, then ImprimirSegundaVia may print it again with a banner. Whether the
 * second copy is printed depends on the first item's cozinha flag and the matching setting. Both
 * print methods run synchronously inside the Received handler, with sleeps and recursive retries.
 * mainWindow must be set before Run, since every log line goes through its Dispatcher.
 */
using MonitorPrintMob.Models;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MonitorPrintMob.SignalR
{
    public class SignalRClient
    {
        HubConnection hubConnection;
        IHubProxy hubProxy;

        private string url;
        private TextBoxWriter traceWriter;
        /// <summary>
        /// Not set by the constructor. The start-failure handler, the Received handler and both
        /// retry paths all dereference it.
        /// </summary>
        public MainWindow mainWindow { get; set; }

        public SignalRClient(string url, TextBoxWriter traceWriter)
        {
            this.traceWriter = traceWriter;
            this.url = url;
        }

        public void Run()
        {


            hubConnection = new HubConnection(url);
            hubConnection.TraceWriter = traceWriter;
            // Sends all connection tracing to traceWriter, which appends it to a text box.
            hubConnection.TraceLevel = TraceLevels.All;
            // Received delivers the raw JSON of each message, so hubConnection_Received parses the
            // "A" argument array itself.
            hubConnection.Received += hubConnection_Received;
            // The proxy has to exist before Start, because the connection's hub list is fixed when
            // it starts.
            hubProxy = hubConnection.CreateHubProxy(Properties.Settings.Default.hubName);
            // Sem conexão nada chega em tempo real: a falha fica anotada na lista
            hubConnection.Start().ContinueWith(task =>
            {
                // A failed start only adds a log line; Run makes no further connection attempt.
                if (task.IsFaulted)
                {
                    mainWindow.Dispatcher.Invoke(() => mainWindow.listBox.Items.Add(DateTime.Now.ToString("dd/MM/yy HH:mm") + " DIFICULDADE AO CONECTAR AO SERVIDOR EM TEMPO REAL"));
                }
            });
        }

        void hubConnection_Received(string obj)
        {
            // Logged before any parsing, so every message that arrives is recorded.
            mainWindow.Dispatcher.Invoke(LogRecebida);
            dynamic mensagem = JsonConvert.DeserializeObject(obj);
            // The first argument is passed on as a JSON string, and each print method parses it
            // again on every attempt.
            JArray argumentos = mensagem["A"];

            // Imprimir catches its own failures, so the second-copy check below still runs after a
            // failed first print.
            Imprimir(argumentos[0].ToString());
            // Segunda via como no monitor da pasta: o primeiro item diz se é da cozinha
            try
            {
                foreach (var item in JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(argumentos[0].ToString()))
                {
                    // Only the first item decides. With cozinha true, segundaViaCozinha applies;
                    // otherwise segundaVia applies. The break ends the loop after one pass, and an
                    // empty list prints no second copy.
                    if (item.cozinha ? Properties.Settings.Default.segundaViaCozinha : Properties.Settings.Default.segundaVia)
                    {
                        ImprimirSegundaVia(argumentos[0].ToString());
                    }
                    break;
                }
            }
            catch (Exception)
            {
                // A lista que não se lê já ficou anotada pela falha em Imprimir
            }
        }
        /// <summary>
        /// Uses the same retry scheme as Imprimir. Each item's text gets a "*** SEGUNDA VIA ***"
        /// banner, and when impSegundaVia.txt exists in the current directory, its content replaces
        /// CaminhoImpressora.
        /// </summary>
        private void ImprimirSegundaVia(string texto, int tentativa = 1, int impressos = 0)
        {
            try
            {
                Random rnd = new Random();
                // Pauses 100 to 499 ms before each attempt, using a new Random each call.
                Int32 randomTime = rnd.Next(100, 500);
                System.Threading.Thread.Sleep(randomTime);
                // The list is parsed afresh on each attempt, so banner and path changes from a
                // failed attempt never carry over into the retry.
                List<ImprimirTextoDado> lista = JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(texto);
                foreach (var item in lista.Skip(impressos))
                {
                    item.texto = "*** SEGUNDA VIA ***\n\n" + item.texto;
                    var diretorioAtual = Directory.GetCurrentDirectory();
                    if (File.Exists(diretorioAtual + @"\impSegundaVia.txt"))
                    {
                        // The file text is used verbatim, including any trailing newline.
                        String textoCaminho = File.ReadAllText(diretorioAtual + @"\impSegundaVia.txt");
                        item.impNaoFiscais.CaminhoImpressora = textoCaminho;
                    }

                    if (item.cozinha)
                    {
                        Util.ImprimirTextoCozinha(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonteCozinha, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                    } else
                    {
                        Util.ImprimirTexto(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonte, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                    }
                    // Counted only after the print call returns, so a failing item is retried, not
                    // skipped.
                    impressos++;
                }

            }
            catch (Exception)
            {
                // A nova tentativa continua depois dos itens já impressos; na última, desiste
                if (tentativa >= MainWindow.TentativasImpressao)
                {
                    mainWindow.Dispatcher.Invoke(mainWindow.LogFalha);
                    return;
                }
                // Recursive retry, one stack frame per attempt. With TentativasImpressao at 3,
                // attempts 1 and 2 log LogErro and attempt 3 logs LogFalha.
                mainWindow.Dispatcher.Invoke(LogErro);
                System.Threading.Thread.Sleep(200);
                ImprimirSegundaVia(texto, tentativa + 1, impressos);
            }

        }
        /// <summary>
        /// Prints each item of the JSON list and retries after a failure, up to
        /// MainWindow.TentativasImpressao attempts in total.
        /// </summary>
        private void Imprimir(string texto, int tentativa = 1, int impressos = 0)
        {
            try
            {
                Random rnd = new Random();
                Int32 randomTime = rnd.Next(100, 500);
                System.Threading.Thread.Sleep(randomTime);
                // Parse errors are caught like print errors. A list that cannot be read uses up
                // every attempt and ends in LogFalha.
                List<ImprimirTextoDado> lista = JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(texto);
                // Skip(impressos) resumes after items already printed. If the third of five items
                // throws, impressos is 2 and the retry starts again at the third item.
                foreach (var item in lista.Skip(impressos))
                {
                    // Kitchen items go to ImprimirTextoCozinha with TamFonteCozinha; all others go
                    // to ImprimirTexto with TamFonte.
                    if (item.cozinha)
                    {
                        Util.ImprimirTextoCozinha(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonteCozinha, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                    }
                    else
                    {
                        Util.ImprimirTexto(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonte, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                    }
                    impressos++;
                }

            }
            catch (Exception)
            {
                // A nova tentativa continua depois dos itens já impressos; na última, desiste
                if (tentativa >= MainWindow.TentativasImpressao)
                {
                    mainWindow.Dispatcher.Invoke(mainWindow.LogFalha);
                    return;
                }
                mainWindow.Dispatcher.Invoke(LogErro);
                System.Threading.Thread.Sleep(200);
                Imprimir(texto, tentativa + 1, impressos);
            }

        }


        /// <summary>
        /// LogErro and LogRecebida touch listBox directly, so they must run through
        /// mainWindow.Dispatcher, as every caller here does.
        /// </summary>
        public void LogErro()
        {
            mainWindow.listBox.Items.Add(DateTime.Now.ToString("dd/MM/yy HH:mm") + " DIFICULDADE AO IMPRIMIR.TENTANDO NOVAMENTE...");
        }
        public void LogRecebida()
        {
            mainWindow.listBox.Items.Add(DateTime.Now.ToString("dd/MM/yy HH:mm") + " IMPRESSÃO RECEBIDA!");
        }
    }
}

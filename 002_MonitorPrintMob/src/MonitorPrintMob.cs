/*
 * Watches a folder for renamed JSON (or HTML) files and sends each listed entry to a printer, with
 * optional second copies, a periodic server check and a real-time client. MainWindow builds a
 * FileSystemWatcher from the saved settings, and each rename runs Imprimir. Imprimir parses a list
 * of ImprimirTextoDado and routes every item through Util by printer model, and then OnChanged may
 * run ImprimirSegundaVia over the same file. Both print paths retry up to TentativasImpressao
 * times, resume after the items already printed, and log to the list box through the Dispatcher.
 * ConfigWindow edits the shared Properties.Settings values: the folder and addresses are read when
 * MainWindow starts, while the second-copy flags are read on each file event.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using TesteDll;
using System.IO;
using System.Threading;
using TesteDll.Print;
using System.Collections.Generic;
using System.Windows.Media;
using Newtonsoft.Json;
using MonitorPrintMob.Models;
using MonitorPrintMob.SignalR;
using System.Windows.Threading;

namespace MonitorPrintMob
{
    /// <summary>
    /// Lógica interna para ConfigWindow.xaml
    /// </summary>
    public partial class ConfigWindow : Window
    {
        /// <summary>
        /// Copies the saved settings into the controls so the window shows the current
        /// configuration; nothing is written back until a button or checkbox handler runs.
        /// </summary>
        public ConfigWindow()
        {
            InitializeComponent();

            txtPath.Text = Properties.Settings.Default.caminhoMonitorar;
            txtServ.Text = Properties.Settings.Default.enderecoServidor;
            txtServRealTime.Text = Properties.Settings.Default.hubRealTimeServer;
            txtHub.Text = Properties.Settings.Default.hubName;
            chkSegVia.IsChecked = Properties.Settings.Default.segundaVia;
            chkSegViaCozinha.IsChecked = Properties.Settings.Default.segundaViaCozinha;
            chkMonitorarHTML.IsChecked = Properties.Settings.Default.monitorarHTML;
            chkRealTime.IsChecked = Properties.Settings.Default.realTime;
        }
        /// <summary>
        /// Opens the folder dialog only after the password matches one of three fixed values, then
        /// saves the path. MainWindow reads this setting in MonitorarDiretorio, so the running
        /// watcher keeps its folder until that runs again, and txtPath is not refreshed here.
        /// </summary>
        private void btnSel_Click(object sender, RoutedEventArgs e)
        {
            // Any other password returns before the dialog opens and leaves the settings
            // untouched.
            if ((this.pws.Password != "SENHA_CONFIG_1") && (this.pws.Password != "SENHA_CONFIG_2") && (this.pws.Password != "SENHA_CONFIG_3"))
            {
                MessageBox.Show("SENHA DE CONFIGURAÇÃO INCORRETA. ALERTAR SUPORTE DO SISTEMA");
                return;
            }
            var dialogResult = SelecionaDiretorio();
            // Cancelar a seleção mantém a pasta configurada
            if (dialogResult == null)
            {
                return;
            }
            Properties.Settings.Default.caminhoMonitorar = dialogResult;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Saves the server address, the real-time server and the hub name after the same password
        /// check. MainWindow reads these when it is built, and ObterDados keeps the HttpClient made
        /// with the first address it saw.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if ((this.pws.Password != "SENHA_CONFIG_1") && (this.pws.Password != "SENHA_CONFIG_2")&& (this.pws.Password != "SENHA_CONFIG_3"))
            {
                MessageBox.Show("SENHA DE CONFIGURAÇÃO INCORRETA. ALERTAR SUPORTE DO SISTEMA");
                return;
            }
            Properties.Settings.Default.enderecoServidor = this.txtServ.Text;
            Properties.Settings.Default.hubRealTimeServer = this.txtServRealTime.Text;
            Properties.Settings.Default.hubName = this.txtHub.Text;
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Returns the chosen path, or null when the dialog closes with anything but OK; the using
        /// block disposes the WinForms dialog on both paths.
        /// </summary>
        public string SelecionaDiretorio()
        {
            using (var diag = new System.Windows.Forms.FolderBrowserDialog())
            {
                var result = diag.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    return diag.SelectedPath;
                }
            }
            return null;
        }

        /// <summary>
        /// Checked and Unchecked share one body: each stores the box's current state and saves at
        /// once, with no password. GetValueOrDefault turns a null (indeterminate) state into false.
        /// </summary>
        private void chkSegVia_Checked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.segundaVia = chkSegVia.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        private void chkSegVia_Unchecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.segundaVia = chkSegVia.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// OnChanged reads this flag on every file event, so the change applies to the next file.
        /// </summary>
        private void chkSegViaCozinha_Checked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.segundaViaCozinha = chkSegViaCozinha.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        private void chkSegViaCozinha_Unchecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.segundaViaCozinha = chkSegViaCozinha.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// MonitorarDiretorio picks the watcher filter from this flag, so the change applies only
        /// when a watcher is next built.
        /// </summary>
        private void ChkMonitorarHTML_Checked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.monitorarHTML = chkMonitorarHTML.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        private void ChkMonitorarHTML_Unchecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.monitorarHTML = chkMonitorarHTML.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The real-time client starts only in the MainWindow constructor, so this takes effect on
        /// the next start.
        /// </summary>
        private void chkRealTime_Checked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.realTime = chkRealTime.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }

        private void chkRealTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.realTime = chkRealTime.IsChecked.GetValueOrDefault();
            Properties.Settings.Default.Save();
        }
    }
    /// <summary>
    /// Routes text to a printer by model number: 0 draws it through PrintForm, 1000 goes to the
    /// Diebold routine with 100 ms, and any other model goes to ImpNaoFiscal.ImprimirTexto.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Passes straight through to ImpNaoFiscal and returns its result unchanged.
        /// </summary>
        public static int ImprimirTextoDiebold(string texto,int modelo, string porta, int miliSeconds)
        {
            return ImpNaoFiscal.ImprimirTextoDiebold(texto, modelo, porta, miliSeconds);
        }

        /// <summary>
        /// Kitchen variant, using the PrintForm overload that takes two flags. The PrintForm branch
        /// returns a fixed 10 instead of a code from the printer library.
        /// </summary>
        public static int ImprimirTextoCozinha(string texto, int modelo, string porta,float fonte = 14, string caminhoImpressora ="",string qrCode="")
        {
            if (modelo == 0)
            {
                new PrintForm(fonte, texto, true, true, caminhoImpressora);
                return 10;
            }
            if (modelo == 1000)
            {
                return ImpNaoFiscal.ImprimirTextoDiebold(texto, modelo, porta, 100);
            }
            return ImpNaoFiscal.ImprimirTexto(texto, modelo, porta);
        }

        /// <summary>
        /// Same routing as ImprimirTextoCozinha, except that the PrintForm branch also receives the
        /// qrCode.
        /// </summary>
        public static int ImprimirTexto(string texto,int modelo,string porta, float fonte, string caminhoImpressora,string qrCode)
        {
            if (modelo == 0)
            {                
                new PrintForm(fonte, texto, true, caminhoImpressora,qrCode);
                return 10;
            }
            if (modelo == 1000)
            {
                return ImpNaoFiscal.ImprimirTextoDiebold(texto, modelo, porta, 100);
            }
            return ImpNaoFiscal.ImprimirTexto(texto, modelo, porta);
        }

    }
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created on the first ObterDados call and reused afterwards, so its BaseAddress stays the
        /// address read at that moment.
        /// </summary>
        private HttpClient client;
        /// <summary>
        /// Stays null when no server address is set; the start and stop buttons check for that.
        /// </summary>
        DispatcherTimer tempo;
        /// <summary>
        /// Used when caminhoMonitorar is empty. It is also the folder cleaned of old JSON files
        /// after each print.
        /// </summary>
        string path = "c:\\temp";
        SignalRClient clientR = null;
        /// <summary>
        /// Keeps the real-time client from being started twice.
        /// </summary>
        bool iniciado = false;
        /// <summary>
        /// Starts the watcher first; an exception there is shown in a message box but the window
        /// still opens. A 15-minute timer and an immediate check run only when a server address
        /// exists, and the SignalR client starts only when realTime is on.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            try
            {
                MonitorarDiretorio();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            
            if (!string.IsNullOrEmpty(Properties.Settings.Default.enderecoServidor))
            {
                this.tempo = new DispatcherTimer();
                tempo.Interval = new TimeSpan(0, 15, 0);
                tempo.Tick += Tempo_Tick;
                tempo.Start();
                ObterDados();
            }
            else
            {
                this.txtInfo.Foreground = new SolidColorBrush(Colors.Gray);
                this.txtInfo.Text = "Verificação servidor desativada";
            }
            if (!iniciado && Properties.Settings.Default.realTime)
            {
                // The constructor runs on the UI thread, so SynchronizationContext.Current here is
                // the UI context handed to the writer.
                TextBoxWriter w = new TextBoxWriter(SynchronizationContext.Current, this.txtSignalR);
                clientR = new SignalRClient(Properties.Settings.Default.hubRealTimeServer, w);
                clientR.mainWindow = this;
                clientR.Run();
                iniciado = true;
            }
        }

        private void Tempo_Tick(object sender, EventArgs e)
        {
            ObterDados();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and every error is caught inside.
        /// Because it starts on the UI thread, the code after await resumes there and can set
        /// txtInfo. A bad address that makes new Uri throw also ends in the red message.
        /// </summary>
        public async void ObterDados()
        {
            try
            {
                if (client == null)
                {
                    client = new HttpClient();
                    client.BaseAddress = new Uri(Properties.Settings.Default.enderecoServidor);
                }

                this.txtInfo.Foreground = new SolidColorBrush(Colors.Gray);
                this.txtInfo.Text = "Verificando...";
                var dI = DateTime.Now;
                var response = await client.GetAsync("api/Dic/GetFormaPag?skip=0&take=3");
                // Uma resposta de erro do servidor também é dificuldade
                response.EnsureSuccessStatusCode();
                var dF = DateTime.Now;

                this.txtInfo.Foreground = new SolidColorBrush(Colors.Green);
                // Elapsed seconds with three decimals, so 0.2345 s becomes 0.235, with the current
                // culture's decimal separator.
                var tempoDecorrido =  (dF - dI).TotalSeconds.ToString("n3");
                this.txtInfo.Text = "Dados verificados " + DateTime.Now.ToString("dd/MM/yy HH:mm") +" (" + tempoDecorrido + " segundos)";
            }
            catch (Exception)
            {

                this.txtInfo.Foreground = new SolidColorBrush(Colors.Red);
                this.txtInfo.Text = "Dificuldade ao obter dados";
            }
        }

        /// <summary>
        /// Chooses the folder, creates it when it is absent, and starts a watcher on it. Only
        /// Renamed is subscribed, so printing starts when a matching file is renamed, not when one
        /// is created or written.
        /// </summary>
        public void MonitorarDiretorio()
        {            
            var caminhoMonitorar = Properties.Settings.Default.caminhoMonitorar;
            if (!String.IsNullOrEmpty(caminhoMonitorar))
            {
                path = caminhoMonitorar;
            }
            txtMonPath.Text = path;

            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // With no SynchronizingObject set, the watcher raises events on thread-pool threads,
            // which is why the print paths reach listBox through Dispatcher.Invoke.
            FileSystemWatcher watcher = new FileSystemWatcher();
            watcher.Path = path;
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
            if (Properties.Settings.Default.monitorarHTML)
            {
                watcher.Filter = "*.html";                
                watcher.Renamed += OnChanged;
            }
            else
            {
                watcher.Filter = "*.json";
                watcher.Renamed += OnChanged;
            }
            watcher.EnableRaisingEvents = true;
        }
                
        /// <summary>
        /// Prints the file, then decides on a second copy from the first list item alone, because
        /// the break ends the loop after it. A kitchen item needs segundaViaCozinha; any other item
        /// needs segundaVia.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {            
            Imprimir(e);
            // Um arquivo HTML só é aberto: não tem segunda via
            if(Path.GetExtension(e.FullPath) != ".html" && (Properties.Settings.Default.segundaVia || Properties.Settings.Default.segundaViaCozinha))
            {
                try
                {
                    var data = File.ReadAllText(e.FullPath);
                    var dados = JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(data);
                    foreach (var item in dados)
                    {
                        if (item.cozinha && Properties.Settings.Default.segundaViaCozinha)
                        {
                            ImprimirSegundaVia(e);
                        }
                        else if(!item.cozinha && Properties.Settings.Default.segundaVia)
                        {
                            ImprimirSegundaVia(e);
                        }
                        break;
                    }
                }
                catch (Exception)
                {
                    // O arquivo que não se lê como lista já ficou anotado pela falha em Imprimir
                }
            }
        }
        
        /// <summary>
        /// Reprints the items with a header added to each. If impSegundaVia.txt exists in the
        /// current directory, its whole text replaces each item's printer path.
        /// </summary>
        private void ImprimirSegundaVia(FileSystemEventArgs e, int tentativa = 1, int impressos = 0)
        {
            try
            {
                // Waits 100 to 499 ms, since the upper bound of Next is exclusive, then reads the
                // file again from disk.
                Random r = new Random();
                int s = r.Next(100, 500);
                Thread.Sleep(s);
                var data = File.ReadAllText(e.FullPath);
                var dados = JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(data);
                foreach (var item in dados.Skip(impressos))
                {
                    item.texto = "*** SEGUNDA VIA ***\n\n" + item.texto;
                    //Check for a new printer file
                    var diretorioAtual = Directory.GetCurrentDirectory();
                    if (File.Exists(diretorioAtual + "\\impSegundaVia.txt"))
                    {
                        var text = File.ReadAllText(diretorioAtual + "\\impSegundaVia.txt");
                        item.impNaoFiscais.CaminhoImpressora = text;
                    }
                    if (item.cozinha)
                    {
                        Util.ImprimirTextoCozinha(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonteCozinha, item.impNaoFiscais.CaminhoImpressora,item.qrCode);
                    }
                    else
                    {
                        Util.ImprimirTexto(item.texto, item.impNaoFiscais.IdModelo, item.impNaoFiscais.PortaCom, item.impNaoFiscais.TamFonte, item.impNaoFiscais.CaminhoImpressora, item.qrCode);
                    }
                    impressos++;
                }
                // Deletes JSON files in path that were created more than an hour ago. Errors here
                // are ignored and do not count as a print failure.
                try
                {
                    DirectoryInfo info = new DirectoryInfo(path);
                    var data1 = DateTime.Now.AddHours(-1);
                    IEnumerable<FileInfo> files = info.EnumerateFiles("*.json").Where(it => it.CreationTime < data1);
                    foreach (FileInfo file in files)
                    {
                        File.Delete(file.FullName);
                    }
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception exa)
            {
                // A nova tentativa continua depois dos itens já impressos; na última, desiste
                if (tentativa >= TentativasImpressao)
                {
                    this.Dispatcher.Invoke(LogFalha);
                    return;
                }
                this.Dispatcher.Invoke(LogErro);
                System.Threading.Thread.Sleep(200);
                ImprimirSegundaVia(e, tentativa + 1, impressos);
            }

        }


        /// <summary>
        /// An HTML file is opened with its default program and the method returns at once. A JSON
        /// file is read after a 100–499 ms pause, parsed as a list and printed item by item, and
        /// impressos counts each item that finished.
        /// </summary>
        private void Imprimir(FileSystemEventArgs e, int tentativa = 1, int impressos = 0)
        {
            try
            {
                if (Path.GetExtension(e.FullPath) == ".html")
                {
                    System.Diagnostics.Process.Start(e.FullPath);
                    return;
                }

                Random r = new Random();
                int s = r.Next(100, 500);
                Thread.Sleep(s);
                var data = File.ReadAllText(e.FullPath);
                var dados = JsonConvert.DeserializeObject<List<ImprimirTextoDado>>(data);
                foreach (var item in dados.Skip(impressos))
                {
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

                try
                {
                    DirectoryInfo info = new DirectoryInfo(path);
                    var data1 = DateTime.Now.AddHours(-1);
                    IEnumerable<FileInfo> files = info.EnumerateFiles("*.json").Where(it => it.CreationTime < data1);
                    foreach (FileInfo file in files)
                    {
                        File.Delete(file.FullName);
                    }
                }
                catch (Exception ex)
                {


                }

            }
            catch (Exception e1)
            {
                // A nova tentativa continua depois dos itens já impressos; na última, desiste
                if (tentativa >= TentativasImpressao)
                {
                    this.Dispatcher.Invoke(LogFalha);
                    return;
                }
                this.Dispatcher.Invoke(LogErro);
                System.Threading.Thread.Sleep(200);
                // Example: three items and the second one throws, so impressos is 1 and the next
                // call skips one item and restarts at the second. A parse failure leaves impressos
                // at 0 and retries the whole list. Call 10 failing logs LogFalha instead.
                Imprimir(e, tentativa + 1, impressos);
            }

        }

        // Tentativas de uma impressão antes de desistir dela
        public const int TentativasImpressao = 10;

        /// <summary>
        /// Called through Dispatcher.Invoke from the print paths, because listBox belongs to the UI
        /// thread.
        /// </summary>
        public void LogErro()
        {
            listBox.Items.Add($"{DateTime.Now.ToString("dd/MM/yy HH:mm")} DIFICULDADE AO IMPRIMIR.TENTANDO NOVAMENTE...");
        }

        public void LogFalha()
        {
            listBox.Items.Add($"{DateTime.Now.ToString("dd/MM/yy HH:mm")} DIFICULDADE AO IMPRIMIR. IMPRESSÃO NÃO REALIZADA");
        }

        /// <summary>
        /// Closing needs Yes at two prompts in a row; No at either one cancels.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (MessageBox.Show("DESEJA FECHAR O PROGRAMA ?\n\nSE ESSE PROGRAMA FOR FECHADO A IMPRESSÃO MOBILE NÃO VAI FUNCIONAR", "ATENÇÃO", MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                if(MessageBox.Show("TEM CERTEZA QUE DESEJA FECHAR ESTE PROGRAMA ?\n\nSE ESSE PROGRAMA FOR FECHADO A IMPRESSÃO MOBILE NÃO VAI FUNCIONAR", "ATENÇÃO", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                }
            }
        }

        /// <summary>
        /// Modal, so settings saved there are stored before it returns; the watcher, timer and
        /// clients built here are not rebuilt.
        /// </summary>
        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            var window = new ConfigWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Runs the same check as a timer tick, on demand.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ObterDados();
        }

        /// <summary>
        /// Stops the periodic check; tempo is null when no server address was configured.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (tempo != null)
            {
                tempo.Stop();
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (tempo != null)
            {
                tempo.Start();
            }
        }
    }
}

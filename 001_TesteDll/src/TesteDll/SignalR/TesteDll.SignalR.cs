/*
 * Connects to a SignalR hub to ask for a remote approval and passes the answer to a permission
 * form. Run opens the connection and, once it starts, has the form send its request.
 * PedirLiberacao then sends a message tagged with a new id, and hubConnection_Received matches
 * replies against that id to authorize or refuse. TextBoxWriter shows the connection's trace lines
 * in a text box by posting each append to a synchronization context.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.AspNet.SignalR.Client;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;


namespace TesteDll.SignalR
{
    public class SignalRClient
    {
        private HubConnection hubConnection;
        private IHubProxy hubProxy;
        private String url;

        public Permissoes.PermissaoForm permissaoForm { get; set; }
        private TextBoxWriter traceWriter;

        private String idu = "";

        public SignalRClient(String url, TextBoxWriter traceWriter)
        {
            this.traceWriter = traceWriter;
            this.url = url;
        }

        public void Run()
        {

            hubConnection = new HubConnection(url);
            hubConnection.TraceWriter = traceWriter;
            hubConnection.TraceLevel = TraceLevels.All;
            hubConnection.Received += hubConnection_Received;

            hubProxy = hubConnection.CreateHubProxy("LiberacaoHub");

            // The form is asked to request approval only after Start succeeds; a failed start is
            // shown to the user instead.
            hubConnection.Start().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    MessageBox.Show("DIFICULDADE AO CONECTAR AO SERVIDOR DE LIBERAÇÃO\n\nERRO: " + t.Exception.GetBaseException().Message);
                    return;
                }
                if (permissaoForm != null)
                {
                    permissaoForm.PedirLiberacao();
                }
            });

        }

        public String PedirLiberacao(String email, String mensagem)
        {
            // The time is formatted as year, month, day, four fractional-second digits, seconds,
            // minutes and hour. Storing it in idu means only replies carrying the latest id are
            // acted on, so a new request makes earlier ones unmatched.
            idu = DateTime.Now.ToString("yyMMddffffssmmHH");
            // Invoke is not awaited, so the id is returned at once and any send failure is not
            // seen here.
            hubProxy.Invoke("EnviarMensagem" , idu, email, mensagem);
            return idu;
        }

        private void hubConnection_Received(String mensagem)
        {
            dynamic textoRecebido = JsonConvert.DeserializeObject(mensagem);

            // Hub messages are expected to carry an "A" array shaped as [id, answer]. Messages
            // without it, or with fewer than two items, are ignored.
            JArray resposta = textoRecebido["A"];
            if (resposta == null || resposta.Count < 2)
            {
                return;
            }
            String idResposta = resposta[0].ToString();
            String respostaDoAtendente = resposta[1].ToString();

            // A mismatched id, or any answer other than "liberar" or "recusar", leaves the form
            // unchanged.
            if (idResposta == idu && respostaDoAtendente == "liberar") {
                if (permissaoForm != null)
                {
                    permissaoForm.AutorizarRemoto();
                }
            } else if (idResposta == idu && respostaDoAtendente == "recusar") {
                if (permissaoForm != null)
                {
                    permissaoForm.RecusarRemoto();
                }
            }
        }

    }


    public class TextBoxWriter : TextWriter
    {

        private SynchronizationContext contexto;
        private TextBox textBox;

        public TextBoxWriter(SynchronizationContext contexto, TextBox textBox)
        {
            this.contexto = contexto;
            this.textBox = textBox;
        }

        public override void WriteLine(string value)
        {
            // Post queues the append on the context instead of touching the TextBox from the
            // connection's own threads.
            contexto.Post(a =>
            {
                textBox.Text += value + Environment.NewLine;
            }, null);
        }

        public override void WriteLine(string format, params object[] args)
        {
            contexto.Post(a =>
            {
                textBox.Text += string.Format(format, args) + Environment.NewLine;
            }, null);
        }

        public override Encoding Encoding
        {
            get { throw new NotImplementedException(); }
        }
    }

}

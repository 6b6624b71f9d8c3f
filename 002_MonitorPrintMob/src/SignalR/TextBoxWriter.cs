/*
 * Shows SignalR trace output in a WPF TextBox. Each WriteLine posts an append to the given
 * SynchronizationContext, so the box is only changed on that context's thread, whichever thread
 * writes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;

namespace MonitorPrintMob.SignalR
{
    public class TextBoxWriter : TextWriter
    {
        readonly System.Threading.SynchronizationContext contexto;
        private TextBox textBox;


        public TextBoxWriter(System.Threading.SynchronizationContext contexto, TextBox textBox)
        {
            this.contexto = contexto;
            this.textBox = textBox;
        }

        public override void WriteLine(string value)
        {
            // Post returns at once, without waiting for the append.
            contexto.Post(e =>
            {
                textBox.Text = textBox.Text + value + Environment.NewLine;
            },
            null);
        }
        public override void WriteLine(string format, params object[] args)
        {
            contexto.Post(e =>
            {
                textBox.Text = textBox.Text + string.Format(format, args) + Environment.NewLine;
            },
            null);
        }




        /// <summary>
        /// TextWriter requires this property. Only the two WriteLine overloads above append text;
        /// any other write falls to the base TextWriter methods.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }

}

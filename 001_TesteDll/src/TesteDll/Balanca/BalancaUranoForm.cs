/*
 * Reads one weight from a serial scale. When the form is shown, it opens the port named in the
 * constructor and writes a single request byte. Received chunks are moved to the UI thread,
 * appended to a hidden text box and parsed into the large label. A 50 ms timer watches that text
 * until it finds a finished reading or 3 seconds pass, then stores the outcome in resposta and
 * starts a second timer whose tick closes the form. resposta holds the accumulated raw text on
 * success and is empty on timeout, port failure, cancel or Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;


namespace TesteDll.Balanca
{
    public class BalancaUranoForm : Form
    {

        System.Windows.Forms.Label label1;
        System.ComponentModel.IContainer components = null;
        private SerialPort serialPort1;
        private string RxString;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// The single byte written to the scale on Shown to ask for a reading.
        /// </summary>
        byte[] requisita = { 0x04 };
        /// <summary>
        /// dI marks when the request was sent and dF the latest timer1 tick; their difference
        /// drives the 3000 ms timeout.
        /// </summary>
        private DateTime dI;
        private DateTime dF;
        private string porta="";
        TextBox textBox1;
        public string resposta = "";
        /// <summary>
        /// Guards timer2 so it is started only once, whichever path ends the reading first.
        /// </summary>
        private bool  startado=false;
        private Label label2;
        private Button button1;
        private System.Windows.Forms.Timer timer2;
        public BalancaUranoForm(string porta)
        {
            InitializeComponent();

            // Closing the port here covers every way the form closes: timer2, the cancel button
            // and Escape.
            this.FormClosing +=
                new FormClosingEventHandler(BalancaUranoForm_FormClosing);
            this.porta = porta;

        }
        private void BalancaUranoForm_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }

        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            dF = DateTime.Now;
            // A reading counts as finished when the text holds both labels of a price line, or
            // otherwise a " kg" unit; in any other case polling continues until the timeout.
            if (textBox1.Text.Contains("R$/kg")&& textBox1.Text.Contains("TOTAL R$:"))
            {
                // Stopping timer1 first keeps later ticks from overwriting resposta.
                this.timer1.Stop();

                resposta = textBox1.Text.ToString();
                if (startado == false)
                { startado = true;
                    timer2.Start();
                }

            }
            else if (textBox1.Text.Contains(" kg"))
            {
                this.timer1.Stop();
                resposta = textBox1.Text.ToString();
                if (startado == false)
                {
                    startado = true;
                    timer2.Start();
                }

            }
            else { 
                // 3000 ms is counted from the request; with 50 ms ticks that is about 60 polls.
                if ((dF - dI).TotalMilliseconds > 3000)
                {//aguarda 3
                    this.timer1.Stop();

                    resposta = "";
                    if (startado == false)
                    {
                        startado = true;
                        timer2.Start();
                    }


                }
            }

        }

        /// <summary>
        /// DataReceived fires on a worker thread, so BeginInvoke moves the text handling to the UI
        /// thread before any control is touched. It does not wait for the UI thread, so closing
        /// the port there while bytes arrive cannot block both threads.
        /// </summary>
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            string recebido = serialPort1.ReadExisting();
            BeginInvoke(new Action(() => { RxString = recebido; trataDadoRecebido(this, EventArgs.Empty); }));

        }

        private void trataDadoRecebido(object sender, EventArgs e)
        {


           
            // The text box keeps everything received since Shown cleared it, so each parse
            // searches the whole accumulated text, not just the newest chunk.
            textBox1.AppendText(this.RxString);

            int strtColu = textBox1.Text.IndexOf(" L:");
            // The second marker is the literal "T2", character 0x1B, "B", character 0x1B, "N0". It
            // is only used when " L:" is absent.
            int strtColu2 = textBox1.Text.IndexOf("T2" + Convert.ToChar(0x1B) + "B" + Convert.ToChar(0x1B) + "N0");
            //o T2 fica aqui as vezes
            if (strtColu == -1)
            {
                if (strtColu2 == -1)
                {
                    label1.Text = "";
                }
                else
                {
                    try
                    {
                        // Get kg from the first instance of kg
                        string txt = this.textBox1.Text;
                        int indOfkgFrm1 = (txt.Substring(strtColu2)).IndexOf(" kg");
                        // Takes the ten characters before " kg" plus its leading space, then
                        // trims. For example, a marker at 0 and " kg" 20 characters later gives
                        // Substring(10, 11), covering indexes 10 to 20. A start before index 0
                        // throws, and the catch blanks the label.
                        txt = txt.Substring(strtColu2 + indOfkgFrm1 - 10, 11).Trim();
                        label1.Text = txt;

                    }
                    catch (Exception ex2)
                    {
                        label1.Text = "";
                    }

                  }
            }
            else {

            try
            {
                // Get kg from the first instance of kg
                string txt = this.textBox1.Text;
                // Example: "P L: 1.234kg" finds " L:" at 1 and "kg" 9 characters later.
                // Substring(1, 9) is " L: 1.234", and Substring(3) leaves " 1.234". Until "kg"
                // arrives, IndexOf returns -1, Substring throws and the label is blanked.
                int indOfkgFrm1 = (txt.Substring(strtColu)).IndexOf("kg");
                txt = (txt.Substring(strtColu, indOfkgFrm1));
                label1.Text = (txt.Substring(3));

            }
            catch (Exception ex2)
            {
                    label1.Text = "";
            }
            }

        }
        private void fecharTela(object sender, EventArgs e)
        {
            this.Close();
        }


        private void BalancaUranoForm_Shown(object sender, EventArgs e)
        {
            // timer2 keeps the Timer default of 100 ms, so the form closes about 100 ms after a
            // result is stored.
            timer1.Interval = 50;
            serialPort1.PortName = porta;
            try
            {
                serialPort1.Open();
            }
            catch (Exception)
            {
                // A missing, wrong or busy port gives the same empty answer as a timeout.
                startado = true;
                timer2.Start();
                return;
            }
            if (serialPort1.IsOpen)
            {
                // Clearing before the write keeps text from an earlier attempt from matching the
                // completion checks.
                textBox1.Clear();
                serialPort1.Write(requisita, 0, 1);
                timer1.Start();
                // Setting dI after Start still works, because Forms timer ticks run on this UI
                // thread and cannot fire until this handler returns.
                dI = DateTime.Now;
                
            }
           
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            timer1.Stop();
            // Cancel discards any partial reading by clearing resposta before closing.
            this.resposta = "";
            this.Close();
        }

        private void BalancaUranoForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                timer1.Stop();
                this.resposta = "";
                this.Close();
            }
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps a later tick from closing the form again. The handler already
            // runs on the UI thread, so Invoke calls fecharTela synchronously.
            timer2.Stop();
            Invoke(new EventHandler(fecharTela));
        }

        private void iniciaTimer2(object sender, EventArgs e)
        {
            timer2.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns serialPort1 and both timers, so they are disposed together
                // with the form.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(93, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 46);
            this.label1.TabIndex = 0;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // serialPort1
            // 
            this.serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort1_DataReceived);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(181, 10);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(79, 45);
            this.textBox1.TabIndex = 1;
            this.textBox1.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(92, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(179, 31);
            this.label2.TabIndex = 2;
            this.label2.Text = "Lendo peso...";
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.Red;
            this.button1.Location = new System.Drawing.Point(189, 63);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(135, 35);
            this.button1.TabIndex = 3;
            this.button1.Text = "cancelar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // BalancaUranoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(381, 130);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BalancaUranoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Balança Urano";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.BalancaUranoForm_Shown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.BalancaUranoForm_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }




}

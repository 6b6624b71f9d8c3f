/*
 * Shows a scale reading in a small form. A 1000 ms timer is started in the constructor, and on
 * each tick the form reads a value from UranoLePeso, converts it and writes the resulting text to
 * its single label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TesteDll.Balanca
{
    public class BalancaForm : Form
    {
        System.Windows.Forms.Label label1;
        System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;

        public BalancaForm()
        {
            InitializeComponent();
            // The timer is created and given its interval inside InitializeComponent, so it can
            // only be started after that call.
            timer1.Start();
        }
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            
            string pData = UranoLePeso._LePeso();
            string resposta = UranoLePeso.ConverteUTF8(pData).ToString();
            label1.Text = resposta;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(87, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // BalancaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.label1);
            this.Name = "BalancaForm";
            this.Text = "BalancaForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

/*
 * Prints a block of text line by line with System.Drawing printing, either straight to a printer
 * or through a preview and print dialog. Every constructor stores the text and font size; the ones
 * that print at once call ImprimirDireto, which picks the printer and starts printDocument1.
 * printDocument1_PrintPage then reads lines from the shared StringReader leitor, one page per
 * call, until it runs out. Any print path must recreate leitor from texto first, because each
 * print or preview pass uses up the reader. The fonte, texto and numeroQuebras constructor skips
 * all of this and sends its own page jobs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;

namespace TesteDll.Print
{
    public partial class PrintForm : Form
    {
        /// <summary>
        /// Cursor into texto shared by every PrintPage call of one print run; each call resumes
        /// where the previous page stopped.
        /// </summary>
        private StringReader leitor;
        /// <summary>
        /// Kept so leitor can be rebuilt from the start before each print, preview or dialog print.
        /// </summary>
        private string texto = "";
        /// <summary>
        /// Only set by one constructor; when non-empty, the margin-free and margin layouts draw it
        /// as a QR code under the last line of the last page.
        /// </summary>
        private string qrCode = "";
        private int numQuebras = 0;
        /// <summary>
        /// Printer name given by the caller; when non-empty it takes precedence over a name read
        /// from the config file in ImprimirDireto.
        /// </summary>
        private string caminhoImpressora = "";

        public PrintForm()
        {
            InitializeComponent();
        }


        public PrintForm(float fonte, string texto)
        {
            InitializeComponent();
            // Stored before the preview control gets the document, since PrintPage reads
            // TamanhoFonte when the preview renders.
            tamanhoFonte = fonte;

            this.texto = texto;

            try
            {
                leitor = new StringReader(texto);
                // Assigning the document lets the preview control render pages, which consumes
                // leitor; the buttons recreate it before printing.
                printPreviewControl1.Document = printDocument1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }

        public PrintForm(float fonte, string texto, bool imprimirDireto, string caminhoImpressora, string qrCode)
        {
            InitializeComponent();

            this.caminhoImpressora = caminhoImpressora;
            tamanhoFonte = fonte;
            this.texto = texto;
            this.qrCode = qrCode;

            try
            {
                leitor = new StringReader(texto);
                printPreviewControl1.Document = printDocument1;
                ImprimirDireto();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }

        public PrintForm(float fonte, string texto, bool imprimirDireto, int numeroQuebras)
        {
            // numQuebras is stored but nothing in this constructor or the page handlers reads it.
            numQuebras = numeroQuebras;
            tamanhoFonte = fonte;
            InitializeComponent();
            this.texto = texto;

            try
            {
                // Separa o texto
                string[] xLinhas = texto.Split('\n');

                // Calcula a quantidade de páginas
                int nqPaginas = xLinhas.Length / 44;
                // Rounds the page count up, so 100 lines give 100/44 = 2 pages plus one for the 12
                // left over, 3 in all. Text with no newline still splits into one element, so at
                // least one page is printed.
                if (xLinhas.Length % 44 > 0)
                    nqPaginas++;

                // Captured by every page lambda and advanced by them; this works because Print()
                // runs its PrintPage handler before returning, so page i finishes before page i+1
                // starts.
                int linhaAtual = 0;

                for (int i = 0; i < nqPaginas; i++)
                {
                    // Each page is a separate PrintDocument and so a separate print job, and
                    // HasMorePages is never set, so each job holds exactly one page.
                    PrintDocument pdoc = new PrintDocument();
                    pdoc.PrintPage += (sender1, e1) =>
                    {
                        // Monta as paginas e imprime
                        string txtPagina = "";
                        int linhaMax = linhaAtual;

                        for (int k = linhaAtual; k < xLinhas.Length; k++)
                        {
                            txtPagina += xLinhas[k] + "\n";
                            linhaAtual++;

                            if (k >= linhaMax + 43)
                                break;
                        }

                        // Doubles the line spacing; an empty line is left between every two text
                        // lines.
                        txtPagina = txtPagina.Replace("\n", "\n\n");

                        using (Font fontePagina = new Font("Courier New", 8))
                        using (SolidBrush pincel = new SolidBrush(System.Drawing.Color.Black))
                        {
                            e1.Graphics.DrawString(txtPagina, fontePagina, pincel, 1, 1);
                        }
                    };
                    try
                    {
                        pdoc.Print();
                    }
                    catch (Exception exc)
                    {
                        // Wraps the error so the outer catch shows this message; pages not yet
                        // sent are not printed.
                        throw new Exception("Não foi possível imprimir", exc);
                    }
                }
                // Imprime quebra de linhas

                PrintDocument pdocQuebras = new PrintDocument();
                // A final one-page job after the text pages, drawing six underscore lines
                // separated by blank lines.
                pdocQuebras.PrintPage += (sender1, e1) =>
                {
                    // Inside this lambda texto is the constructor parameter, which hides the
                    // field, so this assignment does not change the field.
                    texto = "_\n\n_\n\n_\n\n_\n\n_\n\n_\n\n";

                    using (Font fontePagina = new Font("Courier New", 8))
                    using (SolidBrush pincel = new SolidBrush(System.Drawing.Color.Black))
                    {
                        e1.Graphics.DrawString(texto, fontePagina, pincel, 1, 1);
                    }
                };
                try
                {
                    pdocQuebras.Print();
                }
                catch (Exception exc)
                {
                    throw new Exception("Não foi possível imprimir", exc);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }


        bool cozinha = false;
        bool naCozinha;
        /// <summary>
        /// Read through TamanhoFonte by the margin-free and margin layouts of PrintPage.
        /// </summary>
        private float tamanhoFonte = 8;
        /// <summary>
        /// Used only by the cozinha layout; the cozinha constructors overwrite it with the caller's
        /// fonte when cozinha is true.
        /// </summary>
        private float tamanhoFonteCozinha = 14;
        /// <summary>
        /// Set by ImprimirDireto, so direct prints use the margin-free layout; dialog and preview
        /// prints before any direct print use the margin layout.
        /// </summary>
        bool impBematech = false;

        public PrintForm(float fonte, string texto, bool imprimirDireto, bool cozinha, string caminhoImpressora)
        {
            InitializeComponent();

            this.caminhoImpressora = caminhoImpressora;
            this.cozinha = cozinha;
            tamanhoFonte = fonte;
            if (cozinha)
            {
                tamanhoFonteCozinha = tamanhoFonte;
            }
            this.texto = texto;

            try
            {
                leitor = new StringReader(texto);
                printPreviewControl1.Document = printDocument1;
                ImprimirDireto();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }

        public PrintForm(float fonte, string texto, bool imprimirDireto, bool cozinha, bool naCozinha, string caminhoImpressora)
        {
            InitializeComponent();

            this.caminhoImpressora = caminhoImpressora;
            tamanhoFonte = fonte;
            this.cozinha = cozinha;
            if (cozinha)
            {
                tamanhoFonteCozinha = tamanhoFonte;
            }
            // naCozinha only changes which config file ImprimirDireto reads; it does not change
            // the page layout.
            this.naCozinha = naCozinha;
            this.texto = texto;

            try
            {
                leitor = new StringReader(texto);
                printPreviewControl1.Document = printDocument1;
                ImprimirDireto();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Chooses the printer and prints texto at once, or, in the config-file show mode, only
        /// reports the default printer name and prints nothing.
        /// </summary>
        public void ImprimirDireto()
        {

            // Switches PrintPage to the margin-free layout with QR support unless cozinha is set,
            // which is checked first.
            impBematech = true;
            string arquivoFalaNomeImpressora = "";
            var path = Directory.GetCurrentDirectory();
            if (cozinha || naCozinha)
            {
                if (path != null)
                {
                    if (File.Exists(path + @"\cozinha.txt"))
                    {
                        // The file's whole content is used as is, so a trailing newline makes it
                        // match neither the keywords below nor a plain printer name.
                        arquivoFalaNomeImpressora = File.ReadAllText(path + @"\cozinha.txt");
                    }
                }
                // Any of these exact words, case-sensitive, turns the call into a report: the
                // default printer name goes to the clipboard and a message box, and nothing
                // prints.
                if (arquivoFalaNomeImpressora == "show" || arquivoFalaNomeImpressora == "fala" || arquivoFalaNomeImpressora == "mostra" || arquivoFalaNomeImpressora == "true")
                {
                    Clipboard.SetText(printDocument1.PrinterSettings.PrinterName);
                    MessageBox.Show("NOME DA IMPRESSORA PADRÃO É <" + printDocument1.PrinterSettings.PrinterName + ">");
                    return;
                }
            }
            else
            {
                // Outside the kitchen modes impNaoFiscal.txt plays the same role as cozinha.txt.
                if (path != null)
                {
                    if (File.Exists(path + @"\impNaoFiscal.txt"))
                    {
                        arquivoFalaNomeImpressora = File.ReadAllText(path + @"\impNaoFiscal.txt");
                    }
                }
                if (arquivoFalaNomeImpressora == "show" || arquivoFalaNomeImpressora == "fala" || arquivoFalaNomeImpressora == "mostra" || arquivoFalaNomeImpressora == "true")
                {
                    Clipboard.SetText(printDocument1.PrinterSettings.PrinterName);
                    MessageBox.Show("NOME DA IMPRESSORA PADRÃO É <" + printDocument1.PrinterSettings.PrinterName + ">");
                    return;
                }
            }       
           
            if (!string.IsNullOrEmpty(caminhoImpressora))
            {
                // Any other file content is treated as a printer name, but a non-empty
                // caminhoImpressora overrides it.
                arquivoFalaNomeImpressora = caminhoImpressora;
            }

            printDialog1.Document = printDocument1;
            // Recreated because the preview control set up in the constructor may already have
            // read the text.
            leitor = new StringReader(texto);
            printDocument1.OriginAtMargins = false;

            if (!string.IsNullOrEmpty(arquivoFalaNomeImpressora))
            {
                // With no name from the file or the caller, the default printer in
                // printDocument1's settings is used.
                printDocument1.PrinterSettings.PrinterName = arquivoFalaNomeImpressora;
            }
            printDocument1.Print();
        }
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {

            // Three layouts: bold kitchen font from the page origin, bold font from the origin
            // with an optional QR code, or regular font starting at the margin corner.
            if (cozinha)
            {
                // Lines per page is margin height divided by font height, kept as a float: 1000 /
                // 13 = 76.9, so the loop stops at contLinhas 77 and prints 77 lines.
                float linhasPorPagina = 0;
                float posicaoY = 0;
                int contLinhas = 0;
                float X = 0,
                Y = 0;
                string Linha = null;

                Font fonte = new Font("Courier New", TamanhoFonteCozinha, System.Drawing.FontStyle.Bold);
                SolidBrush myBrush = new SolidBrush(System.Drawing.Color.Black);

                // Calcula a quantidade de linhas por página = Altura/Altura da fonte.
                linhasPorPagina = e.MarginBounds.Height / fonte.GetHeight(e.Graphics);
                
                // Enquanto o número de linhas por página for maior que o contador 
                // de linhas e a próxima linha do texto a ser impresso é difernte de
                // nulo.

                while (contLinhas < linhasPorPagina && ((Linha = leitor.ReadLine()) != null))
                {
                    // Calcula a posição da próxima linha = Posição atual + Contador de linhas * Altura da fonte.
                    posicaoY = Y + contLinhas * fonte.GetHeight(e.Graphics);

                    // Imprime a linha.
                    e.Graphics.DrawString(Linha, fonte, myBrush, X, posicaoY, new StringFormat());

                    // Incrementa o contador de linhas.
                    contLinhas++;
                }
                // The loop stops on the line limit before reading the next line, so more pages
                // follow only while the reader still has text.
                if (leitor.Peek() != -1)

                    // Se ainda houver texto ouve mais página.
                    e.HasMorePages = true;
                else
                    // Caso contrário não ouve mais página.
                    e.HasMorePages = false;
                myBrush.Dispose();
                fonte.Dispose();
            }
            else if(impBematech)
            {
                // Same line loop as the cozinha branch, but sized by TamanhoFonte, and the last
                // page can get a QR code.
                float linhasPorPagina = 0;
                float posicaoY = 0;
                int contLinhas = 0;
                float X = 0,
                Y = 0;
                string Linha = null;

                Font fonte = new Font("Courier New", TamanhoFonte, System.Drawing.FontStyle.Bold);
                SolidBrush myBrush = new SolidBrush(System.Drawing.Color.Black);
                // Calcula a quantidade de linhas por página = Altura/Altura da fonte.
                linhasPorPagina = e.MarginBounds.Height / fonte.GetHeight(e.Graphics);

                // Enquanto o número de linhas por página for maior que o contador 
                // de linhas e a próxima linha do texto a ser impresso é difernte de
                // nulo.
                while (contLinhas < linhasPorPagina && ((Linha = leitor.ReadLine()) != null))
                {
                    // Calcula a posição da próxima linha = Posição atual + Contador de linhas * Altura da fonte.
                    posicaoY = Y + contLinhas * fonte.GetHeight(e.Graphics);

                    // Imprime a linha.
                    e.Graphics.DrawString(Linha, fonte, myBrush, X, posicaoY, new StringFormat());

                    // Incrementa o contador de linhas.
                    contLinhas++;
                }
                // The QR code goes 9 units below the last line of the text, at a fixed 130x130,
                // on the last page only.
                if (!string.IsNullOrEmpty(qrCode) && leitor.Peek() == -1)
                {
                    // Encoded with black on white, byte mode, UTF-8, error correction L and one
                    // pixel per module; DrawImage below scales the result to 130 by 130.
                    MessagingToolkit.QRCode.Codec.QRCodeEncoder qrEnc = new MessagingToolkit.QRCode.Codec.QRCodeEncoder()
                    {
                        QRCodeBackgroundColor = Color.White,
                        QRCodeForegroundColor = Color.Black,
                        CharacterSet = "UTF-8",
                        QRCodeEncodeMode = MessagingToolkit.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE,
                        QRCodeScale = 1,
                        QRCodeVersion = 0,
                        QRCodeErrorCorrect = MessagingToolkit.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L
                    };

                    var image = qrEnc.Encode(qrCode);
                    posicaoY = Y + contLinhas * fonte.GetHeight(e.Graphics);
                    posicaoY += 9;
                    e.Graphics.DrawImage(image, 70, Convert.ToInt32(posicaoY), 130, 130);
                    image.Dispose();
                }
                // Only the Peek result decides more pages, so the QR code's height is not counted
                // against the page.
                if (leitor.Peek() != -1)

                    // Se ainda houver texto ouve mais página.
                    e.HasMorePages = true;
                else
                    // Caso contrário não ouve mais página.
                    e.HasMorePages = false;
                myBrush.Dispose();
                fonte.Dispose();

            }
            else
            {
                // Lines are placed from MarginBounds.Left and Top, unlike the other two layouts,
                // which start at 0,0 but still size the page by margin height.
                float linhasPorPagina = 0;
                float posicaoYQuebra = 0, posicaoX = 0, posicaoY = 0;
                int contLinhas = 0;
                string Linha = null;

                posicaoX = e.MarginBounds.Left;
                posicaoY = e.MarginBounds.Top;

                Font fonte = new Font("Courier New", TamanhoFonte);
                SolidBrush myBrush = new SolidBrush(System.Drawing.Color.Black);
                // Calcula a quantidade de linhas por página = Altura/Altura da fonte.
                linhasPorPagina = e.MarginBounds.Height / fonte.GetHeight(e.Graphics);

                // Enquanto o número de linhas por página for maior que o contador 
                // de linhas e a próxima linha do texto a ser impresso é difernte de
                // nulo.
                while (contLinhas < linhasPorPagina && ((Linha = leitor.ReadLine()) != null))
                {
                    // Calcula a posição da próxima linha = Posição atual + Contador de linhas * Altura da fonte.
                    posicaoYQuebra = posicaoY + contLinhas * fonte.GetHeight(e.Graphics);

                    // Imprime a linha.
                    e.Graphics.DrawString(Linha, fonte, myBrush, posicaoX, posicaoYQuebra, new StringFormat());

                    // Incrementa o contador de linhas.
                    contLinhas++;
                }
                // Como acima, o QR code só vai na última página.
                if (!string.IsNullOrEmpty(qrCode) && leitor.Peek() == -1)
                {
                    MessagingToolkit.QRCode.Codec.QRCodeEncoder qrEnc = new MessagingToolkit.QRCode.Codec.QRCodeEncoder()
                        {
                            QRCodeBackgroundColor = Color.White,
                            QRCodeForegroundColor = Color.Black,
                            CharacterSet = "UTF-8",
                            QRCodeEncodeMode = MessagingToolkit.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE,
                            QRCodeScale = 1,
                            QRCodeVersion = 0,
                            QRCodeErrorCorrect = MessagingToolkit.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L
                        };

                    var image = qrEnc.Encode(qrCode);
                    posicaoYQuebra = posicaoY + contLinhas * fonte.GetHeight(e.Graphics);
                    posicaoYQuebra += 9;
                    e.Graphics.DrawImage(image, 70, Convert.ToInt32(posicaoYQuebra), 130, 130);
                    image.Dispose();
                }
                if (leitor.Peek() != -1)
                    // Se ainda houver texto ouve mais página.
                    e.HasMorePages = true;
                else
                    // Caso contrário não ouve mais página.
                    e.HasMorePages = false;
                myBrush.Dispose();
                fonte.Dispose();
            }
        }

        /// <summary>
        /// Read at each PrintPage call, so a change before printing or preview affects the next
        /// pages drawn.
        /// </summary>
        public float TamanhoFonte
        {
            get
            {
                return tamanhoFonte;
            }
            set
            {
                tamanhoFonte = value;
            }
        }

        /// <summary>
        /// Only the cozinha layout reads it.
        /// </summary>
        public float TamanhoFonteCozinha
        {
            get
            {
                return tamanhoFonteCozinha;
            }
            set
            {
                tamanhoFonteCozinha = value;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            printDialog1.Document = printDocument1;
            // Rewinds the text so the dialog print starts from the first line, even after the
            // preview read it.
            leitor = new StringReader(texto);
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                // Prints only if the user confirms the dialog; cancelling leaves leitor at the
                // start of the text.
                printDocument1.Print();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Rewinds the text before the preview dialog renders the shared printDocument1.
                leitor = new StringReader(texto);
                PrintPreviewDialog PrintPreviewDialog1 = new PrintPreviewDialog();
                PrintPreviewDialog1.Document = printDocument1;
                PrintPreviewDialog1.FormBorderStyle = FormBorderStyle.Fixed3D;
                PrintPreviewDialog1.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }
    }
}

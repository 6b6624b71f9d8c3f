/*
 * Renders one or more NFC-e consumer receipts from header, item and payment data onto a
 * PrintDocument. The output goes to the embedded preview, a preview dialog, a print dialog, or
 * straight to a printer named in a text file. Each PrintPage event calls ImprimirNFCe, which walks
 * every header from the start and emits rows through the ImprimirTexto writers; these cut text
 * into fixed-width chunks and place each chunk one row height below the last. Layout state lives
 * in shared fields: contador counts rows drawn on the current page, contadorGeral indexes every
 * row of the pass, and contadorMudaPagina holds how many rows earlier pages already drew. When a
 * row would fall below the page, the handler stores that skip count and asks for another page, and
 * the next pass replays the whole document drawing only rows from that index on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Linq;
using SiNetWeb.ModelDANFE;
using System.Drawing.Imaging;
using MessagingToolkit.QRCode.Codec;

namespace TesteDll.Print
{
    public partial class PrintNFCEForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Kept as an empty string; leitor is rebuilt over it before each print or preview.
        /// </summary>
        private string texto = "";
        // Variáveis para controle do local em que esta sendo impresso na pagina
        float yPosicao = 0;

        /// <summary>
        /// Rows drawn on the current page; every writer places its next row at margemSuperior plus
        /// contador row heights, and rows skipped on a replayed page do not advance it.
        /// </summary>
        int contador = 0;
        /// <summary>
        /// Left x offset for every text row; nothing in this class assigns it, so it stays zero.
        /// </summary>
        float margemEsquerda = 0;
        /// <summary>
        /// Top offset added to every row y; like the left margin it stays zero.
        /// </summary>
        float margemSuperior = 0;
        string linha = null;
        /// <summary>
        /// Tamanho da linha para impressão
        /// </summary>
        int tamanhoLinha = 41;
        /// <summary>
        /// Chunk width for ImprimirTexto1 in the 6-point font, used for the taxes, complementary
        /// info, number, consultation and access-key rows.
        /// </summary>
        int tamanhoLinha2 = 55;
        /// <summary>
        /// Chunk width for ImprimirTexto3, used only for the protocol row.
        /// </summary>
        int tamanhoLinha3 = 65;
        /// <summary>
        /// Chunk width for ImprimirTexto4, used for the three centered DANFE title rows.
        /// </summary>
        int tamanhoLinha4 = 47;

        // Fonte de impressao
        private Font fonteImpressao1 = new Font("Courier New", 6, FontStyle.Bold);
        /// <summary>
        /// The 8-point font both draws ImprimirTexto2 rows and, through GetHeight, sets the row
        /// step for every writer, so rows in the smaller fonts still advance by a full 8-point row.
        /// </summary>
        private Font fonteImpressao2 = new Font("Courier New", 8, FontStyle.Bold);
        private Font fonteImpressao3 = new Font("Times New Roman", 7, FontStyle.Bold);
        private Font fonteImpressao4 = new Font("Courier New", 7, FontStyle.Bold);

        // Caneta de impressao
        private SolidBrush mCaneta = new SolidBrush(Color.Black);

        /// <summary>
        /// Bottom limit for row y, set at the start of each page; a row whose top lies below it
        /// ends the page.
        /// </summary>
        int alturaPagina = 0;

        /// <summary>
        /// Skip count for the current pass: zero on the first page, otherwise the contadorGeral
        /// value at which the previous page stopped.
        /// </summary>
        int contadorMudaPagina = 0;
        /// <summary>
        /// Running row index over the whole document for the current pass, counting skipped and
        /// drawn rows alike.
        /// </summary>
        int contadorGeral = 0;
        /// <summary>
        /// Held only for the TamanhoFonte and TamanhoFonteCozinha properties; the drawing fonts
        /// above are fixed.
        /// </summary>
        float tamanhoFonte = 8;
        float tamanhoFonteCozinha = 14;

        StringReader leitor;
        /// <summary>
        /// Receipt headers; each one yields a full receipt, in list order.
        /// </summary>
        private List<ImpresaoNFeCab> cabecalhos;
        private List<DuplicatasNFeCAB> duplicatas;
        /// <summary>
        /// Items for all receipts, matched to a header by IdNota on every pass.
        /// </summary>
        private List<ProdutosNFeCAB> produtos;
        /// <summary>
        /// Raw logo image bytes; null leaves the logo off every receipt.
        /// </summary>
        private byte[] logoMarca;

        public PrintNFCEForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Binding the embedded preview to printDocument1 makes it render pages by raising
        /// PrintPage, which enumerates these lists, so cabecalhos and produtos must be non-null.
        /// </summary>
        public PrintNFCEForm(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos,byte[] logoMarca)
        {
            this.cabecalhos = cabecalhos;
            this.duplicatas = duplicatas;
            this.produtos = produtos;
            this.logoMarca = logoMarca;

            InitializeComponent();

            // Any exception while binding is shown in a message box instead of escaping the
            // constructor.
            try
            {
                leitor = new StringReader(texto);
                printPreviewControl1.Document = this.printDocument1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Prints without a dialog. The file impNaoFiscal.txt in the current directory, when
        /// present, either names the target printer or, holding one of four keywords, asks to show
        /// the default printer's name instead of printing.
        /// </summary>
        public void ImprimirDireto()
        {
            string impNF = "";
            string Path = Directory.GetCurrentDirectory();
            if (Path != null)
            {
                if (File.Exists(Path + @"\impNaoFiscal.txt"))
                {
                    impNF = File.ReadAllText(Path + @"\impNaoFiscal.txt");
                }
            }
            // The comparison is exact and case-sensitive, so file text with a trailing newline or
            // in another case is not a keyword and is used as a printer name.
            if (impNF == "show" || impNF == "fala" || impNF == "mostra" || impNF == "true")
            {
                // Copies the default printer's name to the clipboard and shows it; nothing is
                // printed on this path.
                Clipboard.SetText(printDocument1.PrinterSettings.PrinterName);
                MessageBox.Show(@"NOME DA IMPRESSORA PADRÃO É <"
                                + printDocument1.PrinterSettings.PrinterName + ">");
            }
            else
            {
                printDialog1.Document = printDocument1;

                leitor = new StringReader(texto);

                // With OriginAtMargins false the Graphics origin stays at the top-left of the
                // printable area instead of moving to the margin corner.
                printDocument1.OriginAtMargins = false;
                // An empty or missing file keeps the default printer.
                if (!String.IsNullOrEmpty(impNF))
                {
                    printDocument1.PrinterSettings.PrinterName = impNF;
                }

                // Print raises PrintPage once per page until the handler sets HasMorePages to
                // false.
                printDocument1.Print();
            }
        }

        /// <summary>
        /// Left-pads text so it sits in the middle of a line of tamLinha characters, or
        /// tamanhoLinha (41) when tamLinha is 0. Example: "ABC" at 41 gives index 3 + 38 / 2 = 22,
        /// so 19 spaces precede it. Null or empty text yields 20 spaces. Text longer than the line
        /// gets an index below its length (50 characters at 41 give 50 + (-9 / 2) = 46), and
        /// PadLeft then returns it unchanged.
        /// </summary>
        public string CentralizaTexto(string texto, int tamLinha = 0)
        {
            string esp = "";
            if (!String.IsNullOrEmpty(texto))
            {
                esp = texto;
            }
            int i = esp.Length;
            if (tamLinha == 0)
            {
                tamLinha = tamanhoLinha;
            }
            int index = i + (tamLinha - i) / 2;
            return esp.PadLeft(index, ' ');
        }

        /// <summary>
        /// Builds one row with textoEsq at the left and textoDir right-aligned to tamLn characters,
        /// or tamanhoLinha (41) when tamLn is 0. Example: an 11-character label and a 5-character
        /// value at 41 pad the value to 30, giving 25 spaces between them and a 41-character row.
        /// If the label fills the width, the value follows it with no gap, and the writers then
        /// wrap the long row.
        /// </summary>
        public string TextoEsquerdaDireita(string textoEsq, string textoDir, int tamLn = 0)
        {
            string texto = textoEsq;
            if (tamLn == 0)
            {
                tamLn = tamanhoLinha;
            }
            // Math.Max keeps the width at zero or above, since PadLeft throws on a negative width.
            int tam = Math.Max(tamLn - textoEsq.Length, 0);
            texto += textoDir.PadLeft(tam, ' ');
            return texto;
        }

        #region ImprimirTexto

        /// <summary>
        /// Writes textoParam in the 6-point font, one row per newline-separated line, cutting lines
        /// longer than 55 characters into 55-character chunks plus a remainder. Example: a
        /// 120-character line gives total 2 and menor 10, so chunks start at 0, 55 and 110. Returns
        /// false at the first row whose y would pass alturaPagina, leaving the rows before it drawn
        /// and counted; returns true once every row is placed or skipped.
        /// </summary>
        public bool ImprimirTexto1(string textoParam, PrintPageEventArgs e)
        {
            string[] linhas = textoParam.Split('\n');

            foreach (var item in linhas)
            {
                if (item.Length > tamanhoLinha2)
                {
                    int total = item.Length / tamanhoLinha2;
                    int menor = item.Length % tamanhoLinha2;

                    for (int i = 0; i < total; i++)
                    {
                        // y comes from contador, not contadorGeral, so rows skipped on a replayed
                        // page take no space.
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        // The check comes before contadorGeral grows, so the row that does not fit
                        // keeps its index and becomes the first row drawn on the next page.
                        if (yPosicao > alturaPagina) return false;
                        // Drawing happens only on the first page (skip count zero) or once the
                        // running index has reached the lines not yet printed on earlier pages; the
                        // index grows either way so every pass walks the same sequence.
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(i * tamanhoLinha2, tamanhoLinha2), fonteImpressao1,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }

                    // A length that is an exact multiple of the width leaves menor at 0 and adds
                    // no remainder row.
                    if (menor > 0)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(total * tamanhoLinha2, menor), fonteImpressao1,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    // Lines at or under the width, including empty ones from consecutive newlines,
                    // take one row each.
                    yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                    if (yPosicao > alturaPagina) return false;
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(item, fonteImpressao1,
                                                     mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        /// <summary>
        /// Same wrapping and paging as ImprimirTexto1, at 65 characters in the 7-point Times New
        /// Roman font.
        /// </summary>
        public bool ImprimirTexto3(string textoParam, PrintPageEventArgs e)
        {
            string[] linhas = textoParam.Split('\n');

            foreach (var item in linhas)
            {
                if (item.Length > tamanhoLinha3)
                {

                    int total = item.Length / tamanhoLinha3;
                    int menor = item.Length % tamanhoLinha3;

                    for (int i = 0; i < total; i++)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(i * tamanhoLinha3, tamanhoLinha3), fonteImpressao3,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }

                    if (menor > 0)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(total * tamanhoLinha3, menor), fonteImpressao3,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                    if (yPosicao > alturaPagina) return false;
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(item, fonteImpressao3,
                                                     mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        /// <summary>
        /// Same layout at width 47, in the 7-point font.
        /// </summary>
        public bool ImprimirTexto4(string textoParam, PrintPageEventArgs e)
        {
            // Only line feeds split rows; any other character, a carriage return included, stays
            // inside the chunk.
            string[] linhas = textoParam.Split('\n');

            foreach (var item in linhas)
            {
                if (item.Length > tamanhoLinha4)
                {

                    int total = item.Length / tamanhoLinha4;
                    int menor = item.Length % tamanhoLinha4;

                    for (int i = 0; i < total; i++)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(i * tamanhoLinha4, tamanhoLinha4), fonteImpressao4,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }

                    if (menor > 0)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(total * tamanhoLinha4, menor), fonteImpressao4,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                    if (yPosicao > alturaPagina) return false;
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(item, fonteImpressao4,
                                                     mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        /// <summary>
        /// Main receipt writer: same wrapping and paging as ImprimirTexto1, at tamanhoLinha (41)
        /// characters in the 8-point Courier font, so its rows match the row step exactly.
        /// </summary>
        public bool ImprimirTexto2(string textoParam, PrintPageEventArgs e)
        {
            string[] linhas = textoParam.Split('\n');

            foreach (var item in linhas)
            {
                if (item.Length > tamanhoLinha)
                {

                    int total = item.Length / tamanhoLinha;
                    int menor = item.Length % tamanhoLinha;

                    for (int i = 0; i < total; i++)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(i * tamanhoLinha, tamanhoLinha), fonteImpressao2,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }

                    if (menor > 0)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                        if (yPosicao > alturaPagina) return false;
                        if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        {
                            e.Graphics.DrawString(item.Substring(total * tamanhoLinha, menor), fonteImpressao2,
                                                         mCaneta, margemEsquerda, yPosicao, new StringFormat());
                            contador++;
                        }
                        contadorGeral++;
                    }
                }
                else
                {
                    yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));

                    if (yPosicao > alturaPagina) return false;
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawString(item, fonteImpressao2,
                                                     mCaneta, margemEsquerda, yPosicao, new StringFormat());
                        contador++;
                    }
                    contadorGeral++;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Called for each page by Print and by both preview paths; every call re-runs ImprimirNFCe
        /// over all the data and relies on the shared counters to draw only this page's rows.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The limit is the height of the margin rectangle, compared directly with row y
            // values.
            alturaPagina = e.MarginBounds.Height;

            if (!ImprimirNFCe(e))
            {
                // The lines placed so far, on this and earlier pages, become the skip count for the
                // next pass: lines whose running index is below it are counted but not drawn, so
                // each page resumes with the line that did not fit.
                contadorMudaPagina = contadorGeral;
                // contador and yPosicao restart so the next page begins at the top; contadorGeral
                // restarts because the next pass counts again from the first row.
                contador = 0;
                contadorGeral = 0;
                yPosicao = 0;
                // HasMorePages makes the print controller raise PrintPage again for a new page.
                e.HasMorePages = true;
                return;
            }
            else
            {
                // After the last page every counter returns to zero, so a later print or preview
                // of the same document starts from the first row.
                e.HasMorePages = false;
                contadorMudaPagina = 0;
                contador = 0;
                contadorGeral = 0;
                yPosicao = 0;
            }
        }

        /// <summary>
        /// Walks every header and emits its receipt in order: logo, issuer, titles, items, totals,
        /// payments, taxes, notes, environment flags, number and series, consultation address,
        /// access key, consumer, QR code and protocol. Most writer results are checked, and a false
        /// one ends the pass with false so the handler starts a new page; true means every receipt
        /// was placed.
        /// </summary>
        bool ImprimirNFCe(PrintPageEventArgs e)
        {
            // Separator row of tamanhoLinha (41) dashes.
            string lhn = "";
            for (int i = 0; i < tamanhoLinha; i++)
            {
                lhn += "-";
            }
            foreach (var cab in this.cabecalhos)
            {
                // Items are matched to this header by IdNota; an item whose IdNota matches no
                // header is never printed.
                List<ProdutosNFeCAB> produtosNota = new List<ProdutosNFeCAB>();
                foreach (var produto in this.produtos)
                {
                    if (produto.IdNota == cab.IdNota)
                        produtosNota.Add(produto);
                }

                // The logo is drawn at the next row without a page check, and four rows are
                // reserved for it. Like a text line, a replayed page only counts a logo already
                // printed, so skipped rows do not pile up at the top of later pages.
                if (this.logoMarca != null)
                {
                    MemoryStream ms = new MemoryStream(this.logoMarca);
                    Image image = Image.FromStream(ms);

                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));
                        e.Graphics.DrawImage(image, 100, Convert.ToInt32(yPosicao), 90, 40);
                        contador += 4;
                    }
                    image.Dispose();
                    ms.Dispose();
                    contadorGeral += 4;
                }

                ImprimirTexto2(CentralizaTexto(cab.NomeEmpresa), e);

                ImprimirTexto2(CentralizaTexto("CNPJ: " + cab.CNPJEmpresa + " IE: " + cab.Empresa_Inscricao_estadual), e);

                if (!String.IsNullOrEmpty(cab.ISSQNInsc_Municip))
                {
                    ImprimirTexto2(CentralizaTexto("IM: " + cab.ISSQNInsc_Municip), e);
                }

                ImprimirTexto2(CentralizaTexto(cab.EnderecoEmpresaNFCe), e);

                ImprimirTexto2(lhn, e);

                // The three title rows go through the 47-character writer and are centered at 47,
                // so the padding matches that width.
                ImprimirTexto4(CentralizaTexto("DANFE NFC-e - Documento Auxiliar", tamanhoLinha4), e);
                ImprimirTexto4(CentralizaTexto("da Nota Fiscal de Consumidor Eletrônica", tamanhoLinha4), e);
                ImprimirTexto4(CentralizaTexto("Não permite aproveitamento de crédito de ICMS", tamanhoLinha4), e);

                // A tipoDANFE of 5 leaves out the item heading and item rows; the totals still
                // follow.
                if (cab.tipoDANFE != 5)
                {
                    ImprimirTexto2(lhn, e);
                    var titulo = "Código Descrição  Qtde Und. Vl.Unit Total";
                    ImprimirTexto2(titulo, e);
                    ImprimirTexto2(lhn, e);

                    foreach (var prod in produtosNota)
                    {
                        string quantVal = "";
                        decimal quantidade = Convert.ToDecimal(prod.Quantidade);
                        string desc = prod.Cod_Prod + " " + prod.Desc_Prod;
                        // quantVal uses the default string forms of Quantidade and ValUnit, while
                        // the item total uses the current culture's currency format (c2).
                        quantVal = prod.Quantidade + "  " + prod.Unidade + " X " + prod.ValUnit;

                        if (!ImprimirTexto2(desc, e)) return false;

                        if (!ImprimirTexto2(TextoEsquerdaDireita(quantVal,prod.ValTotal.ToString("c2")), e))
                        {
                            return false;
                        }
                    }
                }

                if (!ImprimirTexto2(lhn, e)) return false;

                // The item count sums the quant field of this receipt's items, not the Quantidade
                // text shown on each item row.
                decimal quantit = produtosNota.Sum(it => it.quant);

                if (!ImprimirTexto2(TextoEsquerdaDireita("QTD. TOTAL ITENS",quantit.ToString()), e)) return false;
                if (!ImprimirTexto2(TextoEsquerdaDireita("TOTAL DOS PRODUTOS",cab.totProd.ToString("c2")), e)) return false;

                // decimal.Parse uses the current culture; a value it rejects jumps to the empty
                // catch, so a bad discount also skips the surcharge row and the receipt goes on
                // with the total. A false from a writer inside still returns false.
                try
                {
                    if (!String.IsNullOrEmpty(cab.Valor_desconto1) && decimal.Parse(cab.Valor_desconto1) > 0)
                    {
                        if (!ImprimirTexto2(TextoEsquerdaDireita("DESCONTO"
                            , decimal.Parse(cab.Valor_desconto1).ToString("c2")), e)) return false;
                    }
                    if (!String.IsNullOrEmpty(cab.Outras_despesas) && decimal.Parse(cab.Outras_despesas) > 0)
                    {
                        if (!ImprimirTexto2(TextoEsquerdaDireita("ACRÉSCIMO"
                            , decimal.Parse(cab.Outras_despesas).ToString("c2")), e)) return false;
                    }
                }
                catch (Exception)
                {

                }
                if (!ImprimirTexto2(TextoEsquerdaDireita("VALOR TOTAL",cab.totNota.ToString("c2")), e)) return false;
                // Payment rows appear only when listaPag has entries, under a two-column heading.
                if (cab.listaPag.Any())
                {
                    if (!ImprimirTexto2(TextoEsquerdaDireita("FORMA PAGAMENTO","VALOR PAGO"), e)) return false;
                    foreach (var pag in cab.listaPag)
                    {
                        if (!ImprimirTexto2(TextoEsquerdaDireita(pag.descricao,pag.valorPago.ToString("c2")), e)) return false;
                    }
                }

                if (!ImprimirTexto2(lhn, e)) return false;

                // A tax total of zero or below falls back to totICMS for the taxes row.
                if (cab.totTributosNota <= 0)
                {
                    // The 38-character label laid out at 55 columns leaves 17 for the value, so
                    // the row fits the 55-character writer.
                    if (!ImprimirTexto1(TextoEsquerdaDireita("Valor Total Tributos (Lei 12.741/2012)", cab.totICMS.ToString("c2"), tamanhoLinha2), e))
                        return false;
                }
                else
                {
                    if (!ImprimirTexto1(TextoEsquerdaDireita("Valor Total Tributos (Lei 12.741/2012)", cab.totTributosNota.ToString("c2"), tamanhoLinha2), e))
                        return false;
                }

                if (!String.IsNullOrEmpty(cab.inf_complementarNFCe))
                {
                    if (!ImprimirTexto2(lhn, e)) return false;
                    // Each hyphen in the complementary info becomes a line break, so every
                    // hyphen-separated part starts its own row and the hyphens are not printed.
                    if (!ImprimirTexto1(((cab.inf_complementarNFCe ?? "").Replace("-", "\n")), e)) return false;
                }

                if (!ImprimirTexto2(lhn, e)) return false;

                if (cab.homologacao)
                {
                    if (!ImprimirTexto2("EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL", e)) return false;
                }

                if (cab.contingencia)
                {
                    if (!ImprimirTexto2(CentralizaTexto("EMITIDA EM CONTINGÊNCIA"), e)) return false;
                }

                int num = Convert.ToInt32(Util.ExtraiNumeros(cab.numero));
                int serie = Convert.ToInt32(Util.ExtraiNumeros(cab.Nr_serie1));
                // The number is zero-padded to nine digits and the series to three, so 1234 and 1
                // print as 000001234 and 001; a missing emission date prints the current time,
                // read again on each page pass.
                if (!ImprimirTexto1("Número " + num.ToString("000000000") + " Série " + serie.ToString("000")
                                    + " Emissão "
                                    + (cab.Data_emissao ?? DateTime.Now).ToString("dd/MM/yyyy HH:mm:ss"), e))
                    return false;

                if (!ImprimirTexto2(CentralizaTexto("Via Consumidor"), e)) return false;

                // tpEnv is 2 when homologacao is set and 1 otherwise; it is passed with ufNota to
                // Util.GetUrlUF for the centered consultation row.
                int tpEnv = 1;
                if (cab.homologacao)
                {
                    tpEnv = 2;
                }
                if (!ImprimirTexto1(CentralizaTexto("Consulta pela Chave de Acesso em", tamanhoLinha2), e)) return false;
                if (!ImprimirTexto1(CentralizaTexto(Util.GetUrlUF(cab.ufNota, tpEnv), tamanhoLinha2), e)) return false;
                if (!ImprimirTexto2(CentralizaTexto("CHAVE DE ACESSO"), e)) return false;
                if (!ImprimirTexto1(CentralizaTexto(cab.Chave_acesso, tamanhoLinha2), e)) return false;

                if (!ImprimirTexto2(lhn, e)) return false;

                // The consumer row prefixes the document by tipoDocCli 1, 2 or 3; any other value
                // leaves only a leading space before the name.
                if (cab.comDestinatario)
                {
                    string strCliente = "";
                    if (cab.tipoDocCli == 1)
                        strCliente = "CNPJ: " + cab.Cpf_cnpj_cliente;
                    else if (cab.tipoDocCli == 2)
                        strCliente = "CPF: " + cab.Cpf_cnpj_cliente;
                    else if (cab.tipoDocCli == 3)
                        strCliente = "Id. Estrangeiro " + cab.Cpf_cnpj_cliente;

                    strCliente = strCliente + " " + cab.NomeCliente;

                    if (!ImprimirTexto2(CentralizaTexto(strCliente), e)) return false;
                    // The address row appears only with a street address; district and city are
                    // appended with commas when present.
                    if (!String.IsNullOrEmpty(cab.Endereco_cli))
                    {
                        string str2 = cab.Endereco_cli;
                        if (!String.IsNullOrEmpty(cab.Cli_bairro))
                        {
                            str2 = str2 + ", " + cab.Cli_bairro;
                        }
                        if (!String.IsNullOrEmpty(cab.MunicipioCli))
                        {
                            str2 = str2 + ", " + cab.MunicipioCli;
                        }
                        if (!ImprimirTexto2(CentralizaTexto(str2), e)) return false;
                    }
                }
                else
                {
                    if (!ImprimirTexto2(CentralizaTexto("CONSUMIDOR NÃO IDENTIFICADO"), e)) return false;
                }

                if (!ImprimirTexto2(lhn, e)) return false;

                if (!String.IsNullOrEmpty(cab.qrCode))
                {
                    if (!ImprimirTexto2(CentralizaTexto("Consulta via leitor de QR Code"), e)) return false;
                    // The encoder runs in byte mode with UTF-8, scale 1 and error-correction level
                    // L; the image is scaled to 130 by 130 when drawn at x 70.
                    QRCodeEncoder qrCodeEncoder = new QRCodeEncoder();
                    qrCodeEncoder.QRCodeBackgroundColor = System.Drawing.Color.White;
                    qrCodeEncoder.QRCodeForegroundColor = System.Drawing.Color.Black;
                    qrCodeEncoder.CharacterSet = "UTF-8";
                    qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                    qrCodeEncoder.QRCodeScale = 1;
                    qrCodeEncoder.QRCodeVersion = 0;
                    qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.L;

                    Image img = qrCodeEncoder.Encode(cab.qrCode);

                    // The QR image is placed 9 units below the current row and counts as a single
                    // row; the protocol block then reserves ten more rows so the text clears the
                    // image. A code that does not fit goes to the next page, and a replayed page
                    // skips a code already printed, like the text lines.
                    yPosicao = margemSuperior + (contador * (fonteImpressao2.GetHeight(e.Graphics)));
                    yPosicao += 9;

                    if (yPosicao + 130 > alturaPagina)
                    {
                        img.Dispose();
                        return false;
                    }
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                    {
                        e.Graphics.DrawImage(img, 70, Convert.ToInt32(yPosicao), 130, 130);
                        contador++;
                    }
                    contadorGeral++;
                    img.Dispose();
                }

                if (!String.IsNullOrEmpty(cab.protocolo))
                {
                    if (contadorMudaPagina == 0 || contadorGeral >= contadorMudaPagina)
                        contador += 10;
                    contadorGeral += 10;
                    // The protocol row uses the 65-character Times New Roman writer.
                    if (!ImprimirTexto3("Protocolo de autorização: " + cab.protocolo, e)) return false;
                }

            }
            // Reached only after every receipt fits, which lets the handler end the job.
            return true;
        }

        /// <summary>
        /// Get and set over tamanhoFonte; the drawing fonts are fixed fields and are not built from
        /// this value.
        /// </summary>
        public float TamanhoFonte
        {
            get { return tamanhoFonte; }
            set { tamanhoFonte = value; }
        }

        public float TamanhoFonteCozinha
        {
            get { return tamanhoFonteCozinha; }
            set { tamanhoFonteCozinha = value; }
        }

        /// <summary>
        /// Opens a modal preview over the same printDocument1, so the dialog rebuilds pages through
        /// printDocument1_PrintPage and its shared counters; any error is shown in a message box.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            try
            {
                leitor = new StringReader(texto);
                System.Windows.Forms.PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
                printPreviewDialog.Document = printDocument1;
                printPreviewDialog.FormBorderStyle = FormBorderStyle.Fixed3D;
                printPreviewDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Erro : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows the print dialog for printDocument1 and prints only when the user confirms with
        /// OK, using the printer settings the dialog applies to the document.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            printDialog1.Document = this.printDocument1;
            leitor = new StringReader(texto);
            if (printDialog1.ShowDialog() == DialogResult.OK)
                printDocument1.Print();
        }

    }
}

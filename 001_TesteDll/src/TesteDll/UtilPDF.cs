/*
 * Renders Brazilian fiscal document printouts to PDF with iTextSharp. It produces a multi-page
 * portrait layout for model "55" headers and narrow receipt layouts for models "65" and "59", then
 * can shrink, open or print the result. GerarDANFE checks that every header shares one model and
 * dispatches to the matching layout. Each layout picks the products of a header by IdNota and
 * draws boxes and text through Retangulo, Texto and TextoQ, which take y measured downward from
 * the page top and flip it with the shared field alturaPg. The final pass (preparacao false) reads
 * totPaginas by note index and sizes receipt pages from alturaMaxima, so an earlier preparation
 * pass with the same inputs must have filled those values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.simpleparser;
using System.Windows.Forms;
using System.Diagnostics;
using WelreRenWeb.ModelDANFE;
using iTextSharp.text.pdf.qrcode;


namespace TesteDll
{
    /// <summary>
    /// Carries the page size that every drawing helper uses to flip coordinates. The layout methods
    /// overwrite alturaPg and larguraPg before creating their document, so after a call the
    /// instance keeps the size of the last layout drawn, and helpers called directly use that size.
    /// </summary>
    public class UtilPDF
    {
        /// <summary>
        /// Page height used to turn a top-down y into PDF's bottom-up y as alturaPg - y - height,
        /// so it must equal the height of the document currently being drawn. GerarDANFERetrato
        /// sets it to 1115; the receipt layouts set it to 2000 while measuring and to alturaMaxima
        /// + 10 on the final pass.
        /// </summary>
        private float alturaPg = 1115;
        /// <summary>
        /// Page width the layouts pass to the page rectangle; each layout assigns it (780 for the
        /// portrait note, 210 for receipts) before building its Document.
        /// </summary>
        private float larguraPg = 770;
        private float margemTop = 16;
        private float margemDir = 16;

        public UtilPDF()
        {
        }

        /// <summary>
        /// Advances a top-down cursor: takes the lower of the two positions (the larger y) and then
        /// pulls it back up by tolerancia. Example: cursor 40, item ended at 58, tolerance 10 gives
        /// 48. The receipt layouts feed TextoQ's return value in here, and TextoQ starts its column
        /// one font size below the y it receives, so the pull-back keeps consecutive blocks close.
        /// When posItem is above the cursor the result is still the cursor minus the tolerance,
        /// e.g. cursor 40 and item 30 give 30.
        /// </summary>
        private static float AtualizaMaxPos(float maxPosicao, float posItem, float tolerancia)
        {
            if (posItem > maxPosicao)
                maxPosicao = posItem;
            return maxPosicao - tolerancia;
        }

        /// <summary>
        /// Plain maximum with no pull-back; the product grid uses it to find the deepest point any
        /// cell of a row reached, because a row ends where its tallest cell ends.
        /// </summary>
        private static float AtualizaMaxPos(float maxPosicao, float posItem)
        {
            if (posItem > maxPosicao)
                maxPosicao = posItem;
            return maxPosicao;
        }
        
        /// <summary>
        /// Strokes a box given by its top-left corner in top-down coordinates. Example with
        /// alturaPg 1115: y 16 and height 32.12 put the PDF lower edge at 1115 - 16 - 32.12 =
        /// 1066.88. The fill colour is set to black after stroking, so text drawn next on the same
        /// content byte is black.
        /// </summary>
        public void Retangulo(float x, float y, float largura, float altura, PdfContentByte cb)
        {
            cb.Rectangle(x, alturaPg - y - altura, largura, altura);
            cb.Stroke();
            cb.SetColorFill(BaseColor.BLACK);
        }

        /// <summary>
        /// Writes one line of Courier text at a top-down position and trims trailing characters
        /// when an estimated width exceeds largura. A null text becomes empty. The baseline sits
        /// alt below y, where alt is the font size multiplied by the number of newline-separated
        /// parts, so a two-part text at size 12 has its baseline 24 below y; the string is still
        /// given to ShowText as a single piece.
        /// </summary>
        public void Texto(float x, float y, float largura, string texto, int tamanhoFonte, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            // Per-character width for the fit test: 7.46 at size 12, 3.7 at size 6, and the font
            // size itself for every other size. At size 6 a width of 543 therefore holds 146
            // characters (543 / 3.7 = 146.7).
            float espaco = tamanhoFonte;
            if (tamanhoFonte == 12)
                espaco = 7.46f;
            else if (tamanhoFonte == 6)
                espaco = 3.7f;

            float alt = tamanhoFonte;

            string[] quebras = texto.Split('\n');
            if (quebras.Length > 1)
            {
                alt = alt * quebras.Length;
            }

            float larguraTexto = texto.Length * espaco;
            string texto1 = texto;

            if (larguraTexto > largura)
            {
                // Drops enough trailing characters to fit the width. Example: 160 characters at
                // size 6 is 592 wide. Against 543 that is 49 too wide, which rounds up to 14
                // characters cut, leaving 146.
                int to = Convert.ToInt32(Math.Ceiling((larguraTexto - largura) / espaco));
                // The cut count is at least 1 here because the excess width is positive, and the
                // kept prefix is measured from the untouched original length.
                texto1 = texto1.Substring(0, texto.Length - to);
            }

            cb.BeginText();
            cb.SetFontAndSize(FontFactory.GetFont("Courier").BaseFont, tamanhoFonte);
            // PDF text space grows upward, hence the flip through alturaPg. Example: y 229 at size
            // 6 on the 1115-high page puts the baseline at 1115 - 229 - 6 = 880.
            cb.SetTextMatrix(x, alturaPg - y - alt);
            cb.ShowText(texto1);
            cb.EndText();
        }

        /// <summary>
        /// Same placement as the width-limited overload, with no width check: the whole string is
        /// always written. The layouts use it for fixed labels and short values.
        /// </summary>
        public void Texto(float x, float y, string texto, int tamanhoFonte, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            float alt = tamanhoFonte;
            string[] quebras = texto.Split('\n');
            if (quebras.Length > 1)
            {
                alt = alt * quebras.Length;
            }

            string texto1 = texto;
            cb.BeginText();
            cb.SetFontAndSize(FontFactory.GetFont("Courier").BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, alturaPg - y - alt);
            cb.ShowText(texto1);
            cb.EndText();
        }

        /// <summary>
        /// Same as the overload above with the font chosen by name. FontFactory resolves names such
        /// as "Courier-Bold" or "Times-Bold"; only the BaseFont is kept and the size comes from
        /// tamanhoFonte.
        /// </summary>
        public void Texto(float x, float y, string texto, int tamanhoFonte, string fonteN, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            float alt = tamanhoFonte;
            string[] quebras = texto.Split('\n');
            if (quebras.Length > 1)
            {
                alt = alt * quebras.Length;
            }
            
            string texto1 = texto;
            cb.BeginText();
            cb.SetFontAndSize(FontFactory.GetFont(fonteN).BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, alturaPg - y - alt);
            cb.ShowText(texto1);
            cb.EndText();
        }

        /// <summary>
        /// Coloured variant of the font-named overload. The Font built with cor only supplies its
        /// BaseFont; the colour seen on the page comes from SetColorFill, which is why the fill is
        /// changed inside the saved graphics state.
        /// </summary>
        public void TextoCor(float x, float y, string texto, int tamanhoFonte, string fonteN, BaseColor cor, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            float alt = tamanhoFonte;
            string[] quebras = texto.Split('\n');
            if (quebras.Length > 1)
            {
                alt = alt * quebras.Length;
            }

            string texto1 = texto;
            // The text is filled with cor; the previous fill colour is restored afterwards.
            cb.SaveState();
            cb.BeginText();
            cb.SetColorFill(cor);
            cb.SetFontAndSize(FontFactory.GetFont(fonteN, tamanhoFonte, cor).BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, alturaPg - y - alt);
            cb.ShowText(texto1);
            cb.EndText();
            cb.RestoreState();
        }

        /// <summary>
        /// Lays out wrapping text in a ColumnText column and returns the top-down y where the
        /// column stopped, so callers can place the next element under it. The column spans x to x
        /// + largura, its top is one font size below y and its bottom is the page bottom, so text
        /// wraps inside the width and is not cut vertically; the leading is fixed at 12.
        /// alinhamento is an iText element alignment: 0 left, 1 centre, 2 right. A null text
        /// becomes empty.
        /// </summary>
        public float TextoQ(float x, float y, float largura, string texto, string fonteE, int alinhamento, int tamanhoFonte, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            float alt = tamanhoFonte;
            string[] quebras = texto.Split('\n');
         
            string texto1 = texto;

            iTextSharp.text.Font f = new iTextSharp.text.Font(FontFactory.GetFont(fonteE).BaseFont, tamanhoFonte);
            ColumnText ct = new ColumnText(cb);
            Phrase ph = new Phrase(new Chunk(texto1, f));
            // Example: alturaPg 1115, y 100, size 10 gives a column top of 1005; two wrapped lines
            // at leading 12 leave YLine near 981, so the method returns about 134.
            ct.SetSimpleColumn(ph, x, alturaPg - y - alt, x + largura, 0, 12, alinhamento);
            ct.Go(); 
            return alturaPg - ct.YLine;
        }

        /// <summary>
        /// Same as the overload above, with the line leading taken from espacamento instead of 12.
        /// The receipts pass 6 to 14 and the product grid passes 8, which packs multi-line cells
        /// tightly.
        /// </summary>
        public float TextoQ(float x, float y, float largura, string texto, string fonteE, int alinhamento, int tamanhoFonte, float espacamento, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            float alt = tamanhoFonte;
            string[] quebras = texto.Split('\n');
            
            string texto1 = texto;

            iTextSharp.text.Font f = new iTextSharp.text.Font(FontFactory.GetFont(fonteE).BaseFont, tamanhoFonte);
            ColumnText ct = new ColumnText(cb);
            Phrase ph = new Phrase(new Chunk(texto1, f));
            ct.SetSimpleColumn(ph, x, alturaPg - y - alt, x + largura, 0, espacamento, alinhamento);
            ct.Go();
            return alturaPg - ct.YLine;
        }

        /// <summary>
        /// Coloured wrapped text. The colour is carried by the Font given to the Chunk (style 0 is
        /// normal), so no graphics state has to be saved. The portrait layout uses it for watermark
        /// messages, where a leading of 70 spreads their two lines apart.
        /// </summary>
        public float TextoQCor(float x, float y, float largura, string texto, string fonteE, int alinhamento, int tamanhoFonte, float espacamento, BaseColor cor, PdfContentByte cb)
        {
            if (texto == null)
                texto = "";

            float alt = tamanhoFonte;
            string[] quebras = texto.Split('\n');

            string texto1 = texto;

            iTextSharp.text.Font f = new iTextSharp.text.Font(FontFactory.GetFont(fonteE).BaseFont, tamanhoFonte, 0, cor);
            ColumnText ct = new ColumnText(cb);
            Phrase ph = new Phrase(new Chunk(texto1, f));
            ct.SetSimpleColumn(ph, x, alturaPg - y - alt, x + largura, 0, espacamento, alinhamento);
            ct.Go();
            return alturaPg - ct.YLine;
        }




        /// <summary>
        /// Copies every page of arquivo onto an A4 page of arquivoFinal, scaled to 76% from the
        /// lower-left corner with no margins. For the 780-wide portrait page the scaled width is
        /// 780 × 0.76 = 592.8 points. arquivoFinal is created or overwritten, and the reader is
        /// closed after the document.
        /// </summary>
        public void Redimencionar(string arquivo, string arquivoFinal)
        {            
            iTextSharp.text.pdf.PdfReader pdfReader = new iTextSharp.text.pdf.PdfReader(arquivo);
            Document document = new Document(PageSize.A4, 0, 0, 0, 0);
            PdfWriter pdfWriter = PdfWriter.GetInstance(document, new FileStream(arquivoFinal, FileMode.Create));
            document.Open();
            PdfContentByte cb = pdfWriter.DirectContent;
            
            int pages = pdfReader.NumberOfPages;            
            for (int i = 0; i < pages; i++)
            {                
                // PdfReader numbers pages from 1, hence i + 1.
                PdfImportedPage page = pdfWriter.GetImportedPage(pdfReader, i + 1);
                float porc = 0.76f;
                // Template matrix 0.76, 0, 0, 0.76, 0, 0: equal scale on both axes, no rotation,
                // no offset.
                cb.AddTemplate(page, porc, 0, 0, porc, 0, 0);                                
                // Each source page ends up on its own A4 page; NewPage after drawing starts the
                // next one.
                document.NewPage();
            }
            document.Close();
            pdfReader.Close();

        }


        /// <summary>
        /// Entry point. It validates the headers, renders them with the layout for their model and,
        /// when preparacao is false, runs the follow-up chosen by acao: 0 does nothing more, 1
        /// opens diretorioFinal with the shell's associated program, 2 sends it to PrintPDFs, and
        /// any other value acts like 0. An exception in the follow-up is shown in a message box and
        /// the rendered stream is still returned. A model other than the three handled returns
        /// null.
        /// </summary>
        public MemoryStream GerarDANFE(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos, Byte[] logoMarca, string diretorio, ref List<int> totPaginas, ref float alturaMaxima, bool preparacao, int acao, string diretorioFinal)
        {
            // Rejects a batch with mixed models before anything is drawn. An empty list passes
            // this test (zero distinct models) and is stopped by the null check below.
            if (cabecalhos.Select(it => it.modelo).Distinct().Count() > 1)
            {
                throw new Exception("Escolha notas fiscais de mesmo modelo");
            }

            var notaPref = cabecalhos.FirstOrDefault();
            if (notaPref == null)
            {
                throw new Exception("Nenhuma nota localizada");
            }

            // The portrait layout draws at full size into diretorio; outside preparation that file
            // is then shrunk onto A4 into diretorioFinal, and the A4 copy is the one opened or
            // printed.
            if (notaPref.modelo == "55")
            {
                var documento = GerarDANFERetrato(cabecalhos, duplicatas, produtos, logoMarca, diretorio, ref totPaginas, ref alturaMaxima, preparacao);

                try
                {
                    if (!preparacao)
                    {
                        // Runs only on the final pass; the preparation pass exists to fill
                        // totPaginas.
                        Redimencionar(diretorio, diretorioFinal);

                        if (acao == 0)
                        {
                            //nada
                        }
                        else if (acao == 1)
                        {
                            System.Diagnostics.Process.Start(diretorioFinal);
                        }
                        else if (acao == 2)
                        {
                            PrintPDFs(diretorioFinal);
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Dificuldade ao abrir PDF\n\nERRO: " + exc.Message);
                }
                return documento;
            }
            else if (notaPref.modelo == "65")
            {
                // Receipt layouts write straight to diretorioFinal with no resize step, because
                // the layout sets its own page size from alturaMaxima.
                var documento = GerarDANFE_NFCe(cabecalhos, duplicatas, produtos, logoMarca, diretorioFinal, ref totPaginas, ref alturaMaxima, preparacao);
                try
                {
                    if (!preparacao)
                    {
                        if (acao == 0)
                        {
                            //nada
                        }
                        else if (acao == 1)
                        {
                            // Process.Start with a file path opens it with the program associated
                            // with its extension.
                            System.Diagnostics.Process.Start(diretorioFinal);
                        }
                        else if (acao == 2)
                        {
                            PrintPDFs(diretorioFinal);
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Dificuldade ao abrir PDF\n\nERRO: " + exc.Message);
                }
                return documento;
            }
            else if (notaPref.modelo == "59")
            {
                // Same flow as the previous branch, using the receipt layout with SAT content.
                var documento = GerarDANFE_SAT(cabecalhos, duplicatas, produtos, logoMarca, diretorioFinal, ref totPaginas, ref alturaMaxima, preparacao);
                try
                {
                    if (!preparacao)
                    {
                        if (acao == 0)
                        {
                            //nada
                        }
                        else if (acao == 1)
                        {
                            System.Diagnostics.Process.Start(diretorioFinal);
                        }
                        else if (acao == 2)
                        {
                            PrintPDFs(diretorioFinal);
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Dificuldade ao abrir PDF\n\nERRO: " + exc.Message);
                }
                return documento;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Monta DANFE retrato
        /// </summary>
        /// <param name="cabecalhos">Elementos para montagem do cabecalho</param>
        /// <param name="produtos">Elementos para montagem dos itens</param>
        /// <param name="logoMarca">Logo</param>
        /// <param name="diretorio">Vazio para retornar memoryStream, caso contrário o documento será criado no diretorio informado</param>
        /// <returns>MemoryStream em caso de diretorio vazio</returns>
        public MemoryStream GerarDANFERetrato(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos, Byte[] logoMarca, string diretorio, ref List<int> totPaginas, ref float alturaMaxima, bool preparacao)
        {
            // Returns a MemoryStream only when diretorio is null or empty; otherwise the PDF is
            // written to that file and null is returned. With the memory stream, CloseStream =
            // false below leaves it open after the document closes so the caller can read it.
            MemoryStream fileOutputStream = null;
            if (string.IsNullOrEmpty(diretorio))
            {
                fileOutputStream = new MemoryStream();
            }

            // Fixes the shared page size for this layout. Every coordinate below assumes a 780 by
            // 1115 page measured from the top.
            alturaPg = 1115;
            larguraPg = 780;
            
            var required = new iTextSharp.text.Rectangle(larguraPg, alturaPg);
            using (Document document = new Document(required))
            {
                PdfWriter pdfwriter = null;
                if (string.IsNullOrEmpty(diretorio))
                {
                    pdfwriter = PdfWriter.GetInstance(document, fileOutputStream);
                    pdfwriter.CloseStream = false;
                }
                else
                {
                    pdfwriter = PdfWriter.GetInstance(document, new FileStream(diretorio, System.IO.FileMode.Create));
                }
                document.Open();
                PdfContentByte cb = pdfwriter.DirectContent;

                // One Image instance is reused on every page; its size and position are reset
                // before each add.
                Image logo = null;
                if (logoMarca != null)
                {
                    logo = Image.GetInstance(logoMarca);
                }

                // linha is the index of the next product of the current note to print and carries
                // over between its pages. nroNota indexes totPaginas in cabecalhos order. contador
                // counts the pages drawn for the current note.
                int linha = 0;
                int nroNota = 0;
                int numColunas = 0;
                int contador = 0;
                foreach (var nota in cabecalhos)
                {
                    contador = 0;
                    List<ProdutosNFeCAB> prods = new List<ProdutosNFeCAB>();
                    // Products are matched to the note by IdNota and keep their order in the input
                    // list, which becomes the print order.
                    foreach (var item in produtos)
                    {
                        if (item.IdNota == nota.IdNota)
                        {
                            prods.Add(item);
                        }
                    }
                    linha = 0;
                    numColunas = prods.Count;
                    int pgNro = 1;

                    // One iteration per page. A note with no products never enters the loop, so it
                    // gets no page and, in preparation, records 0 pages.
                    while (linha < numColunas)
                    {
                        contador++;
                        if (logo != null)
                        {
                            logo.ScaleAbsolute(85f, 45f);
                            // Scaled to 85 by 45 with its lower edge 98 + 50 = 148 below the page
                            // top, so the logo spans 103 to 148 from the top.
                            logo.SetAbsolutePosition(25, alturaPg - 98 - 50);
                            logo.Alignment = Image.TEXTWRAP;
                            document.Add(logo);
                        }
                        // A Code 128 barcode of the trimmed access key is built as a
                        // System.Drawing bitmap, converted to an iTextSharp image and drawn with
                        // its lower edge 140 below the page top, in the right-hand header box. An
                        // empty or null key draws no barcode.
                        if (!string.IsNullOrEmpty(nota.Chave_acesso_TRIM))
                        {
                            var barcode = new Barcode128();
                            barcode.CodeType = Barcode.CODE128;
                            barcode.ChecksumText = true;
                            barcode.GenerateChecksum = true;
                            barcode.Code = nota.Chave_acesso_TRIM;
                            System.Drawing.Image imagem = barcode.CreateDrawingImage(System.Drawing.Color.Black, System.Drawing.Color.White);
                            Image imagem1 = Image.GetInstance(imagem,iTextSharp.text.BaseColor.BLACK);

                            imagem1.SetAbsolutePosition(473, alturaPg - 90 - 50);
                            imagem1.Alignment = Image.TEXTWRAP;
                            document.Add(imagem1);
                        }

                        //Dados empresa
                        Retangulo(21f, 16, 573, 32.12f, cb);

                        //Recebemos de
                        Retangulo(21f, 48, 154.96f, 32.12f, cb);
                        Retangulo(176f, 48, 418, 32.12f, cb);
                        Retangulo(602f, 16, 156f, 64.25f, cb);

                        // The stub line passes width 543 at size 6, so Texto keeps at most 146
                        // characters of the company sentence.
                        Texto(24f, 19, 543, "RECEBEMOS DE " + (nota.NomeEmpresa ?? "").ToUpper() + " OS PRODUTOS/SERVIÇOS CONSTANTES DA NOTA FISCAL INDICADA AO LADO", 6, cb);

                        Texto(24f, 51, "DATA RECEBIMENTO", 6, cb);
                        Texto(179f, 51, "INDENTIFICAÇÃO E ASSINATURA DO RECEBEDOR", 6, cb);

                        Texto(606f, 19, "NF-e", 8, cb);
                        Texto(606f, 34, "N° " + nota.Numero, 12, cb);
                        Texto(606f, 56, "SÉRIE " + nota.Nr_serie1, 12, cb);

                        Retangulo(21f, 96, 312f, 130, cb);
                        Retangulo(469f, 96, 287f, 130, cb);

                        Retangulo(421f, 143, 37f, 26, cb);

                        Retangulo(477f, 154, 273, 30, cb);

                        Texto(472f, 98, "CONTROLE DO FISCO", 6, cb);

                        // Title block centred (alignment 1) in the 136-wide gap between the two
                        // header boxes.
                        TextoQ(324 + 0, 81, 136, "DANFE", "Courier-Bold", 1, 14, cb);

                        TextoQ(324 + 0, 101, 136, "Documento Auxiliar da\nNota Fiscal Eletrônica", "Times", 1, 10, cb);

                        TextoQ(340, 130, 120, "0 - Entrada\n1 - Saída", "Courier", 0, 10, cb);

                        TextoQ(340, 161, 136, "Nº: " + nota.Numero, "Courier-Bold", 0, 12, cb);
                        TextoQ(340, 176, 136, "SÉRIE: " + nota.Nr_serie1, "Courier-Bold", 0, 12, cb);

                        // The preparation pass cannot know the total yet and leaves it blank. The
                        // final pass reads totPaginas by note index, which needs one entry per
                        // note from an earlier preparation call with the same headers and
                        // products.
                        string strTot = "PÁGINA " + pgNro + " DE ";
                        if (!preparacao)
                        {
                            strTot = "PÁGINA " + pgNro + " DE " + totPaginas[nroNota];
                        }
                        TextoQ(340, 191, 136, strTot, "Courier-Bold", 0, 12, cb);
                                                                              
                        // Entry/exit digit printed inside the small box at x 421 drawn above.
                        Texto(435f, 148f, nota.Entrada_Saida.ToString(), 12, "Courier-Bold", cb);
                        Texto(485f, 158, "CHAVE DE ACESSO", 6, cb);
                        Texto(485f, 168, nota.Chave_acesso, 10, "Times-Bold", cb);

                        // Company name centred in 225 units at size 16 with leading 15, so long
                        // names wrap into the left header box.
                        TextoQ(105, 85, 225, nota.NomeEmpresa, "Times-Bold", 1, 16, 15, cb);
                        TextoQ(23, 138, 300, nota.EnderecoEmpresa, "Times-Bold", 1, 12, cb);

                        TextoQ(480, 173, 245, "Consulta de autenticidade no portal nacional da NF-e www.nfe.fazenda.gov.br/portal ou no site da Sefaz Autorizada", "Times", 0, 11, cb);


                        //Natureza da operação
                        Retangulo(21f, 226, 448f, 28, cb);
                        Texto(25, 229, "NATUREZA OPERAÇÃO", 6, cb);
                        // Values under labels use the width-limited Texto, so long values are
                        // trimmed to fit their box.
                        Texto(25, 238, 448, nota.Natureza_Operacao1, 12, cb);

                        Retangulo(469, 226, 287f, 28, cb);
                        Texto(475, 229, "PROTOCOLO DE AUTORIZAÇÃO DE USO", 6, cb);
                        Texto(477, 238, 287, nota.protocolo, 12, cb);
                        
                        //Inscriões estaduais
                        Retangulo(21, 254, 219, 28, cb);
                        Retangulo(240, 254, 219, 28, cb);
                        Retangulo(459, 254, 297, 28, cb);
                        Texto(25, 257, "INSCRIÇÃO ESTADUAL", 6, cb);
                        Texto(25, 266, 219.275f, nota.Empresa_Inscricao_estadual, 12, cb);
                        
                        Texto(245, 257, "INSCRIÇÃO ESTADUAL DO SUBST. TRIB.", 6, cb);
                        Texto(245, 266, 219.275f, nota.iest, 12, cb);
                        
                        Texto(464, 257, "CNPJ", 6, cb);
                        Texto(464, 266, 297, nota.CNPJEmpresa, 12, cb);
        
                        // Vertical offset of the product table, whose header row is drawn at
                        // espaco + 190. Later pages keep 110, putting that header at 300. On the
                        // first page it is replaced by 477 or 415 after the recipient, invoice,
                        // tax and transport blocks.
                        int espaco = 110;

                        // Recipient, invoice, tax and transport blocks appear only on the first
                        // page of each note.
                        if (pgNro == 1)
                        {


                            Texto(21, 285, "DESTINATÁRIO/REMETENTE", 9, "Courier-Bold", cb);

                            Retangulo(21, 298, 466, 28, cb);
                            Retangulo(487, 298, 145, 28, cb);
                            Retangulo(632, 298, 124, 28, cb);

                            Texto(25, 301, "NOME/RAZÃO SOCIAL", 6, cb);
                            Texto(25, 310, 476f, nota.NomeCliente, 12, cb);
                            
                            Texto(491, 301, "CNPJ/CPF", 6, cb);
                            Texto(491, 310, 145, nota.Cpf_cnpj_cliente, 12, cb);
                            
                            Texto(636, 301, "DATA DA EMISSÃO", 6, cb);
                            Texto(637, 310, 113, nota.data_emissao_string, 12, cb);

                            Retangulo(21, 326, 327, 28, cb);
                            Retangulo(348, 326, 203, 28, cb);
                            Retangulo(551, 326, 81, 28, cb);
                            Retangulo(632, 326, 124, 28, cb);

                            Texto(25, 329, "ENDEREÇO", 6, cb);
                            Texto(25, 337, 327, nota.Endereco_cli, 12, cb);
                            
                            Texto(352, 329, "BAIRRO/DISTRITO", 6, cb);
                            Texto(352, 337, 192.551f, nota.Cli_bairro, 12, cb);
                            
                            Texto(555, 329, "CEP", 6, cb);
                            Texto(555, 337, 78, nota.Cli_cep, 12, cb);
                            
                            Texto(636, 329, "DATA DE ENTRADA/SAÍDA", 6, cb);
                            Texto(637, 337, 120, nota.data_e_s, 12, cb);
                            
                            Retangulo(21, 354, 278, 28, cb);
                            Retangulo(299, 354, 164, 28, cb);
                            Retangulo(463, 354, 43, 28, cb);
                            Retangulo(506, 354, 126, 28, cb);
                            Retangulo(632, 354, 124, 28, cb);

                            Texto(25, 357, "MUNICÍPIO", 6, cb);
                            Texto(25, 365, 275, nota.MunicipioCli, 12, cb);
                            
                            Texto(305, 357, "FONE/FAX", 6, cb);
                            Texto(305, 365, 160, nota.FoneCli, 12, cb);
                            
                            Texto(467, 357, "UF", 6, cb);
                            Texto(467, 365, 33, nota.Uf_cli, 12, cb);
                            
                            Texto(507, 357, "INSCRIÇÃO ESTADUAL", 6, cb);
                            Texto(507, 365, 116, nota.InscEstCli, 12, cb);
                            
                            Texto(636, 357, "HORA DE ENTRADA/SAÍDA", 6, cb);
                            Texto(637, 365, 120, nota.hora_e_s, 12, cb);

                            
                            Texto(21, 384, "FATURA", 9, "Courier-Bold", cb);
                            
                            Texto(24, 400, nota.Tipo_pagamento, 12, cb);

                            // Only the first duplicate record of the note is used. A record whose
                            // five fields are all empty is treated as absent.
                            var dupl = duplicatas.FirstOrDefault(it => it.IdNota == nota.IdNota);

                            espaco = 448;
                            if (dupl != null && !(string.IsNullOrEmpty(dupl.campo1) && string.IsNullOrEmpty(dupl.campo2) && string.IsNullOrEmpty(dupl.campo3) && string.IsNullOrEmpty(dupl.campo4) && string.IsNullOrEmpty(dupl.campo5)))
                            {
                                // With duplicates the invoice box runs from 397 to 477 and the
                                // later sections start at 477; the five fields go in columns 181
                                // apart, each 178 wide, at size 7.
                                Retangulo(21f, 397, 735, 80, cb);
                                espaco = 477;
                                TextoQ(24, 403, 178, dupl.campo1, "Courier", 0, 7, cb);
                                TextoQ(205, 403, 178, dupl.campo2, "Courier", 0, 7, cb);
                                TextoQ(386, 403, 178, dupl.campo3, "Courier", 0, 7, cb);
                                TextoQ(567, 403, 178, dupl.campo4, "Courier", 0, 7, cb);
                                TextoQ(748, 403, 178, dupl.campo5, "Courier", 0, 7, cb);
                            }
                            else
                            {
                                // Without duplicates the invoice box is only 20 high and the later
                                // sections start at 415.
                                Retangulo(21f, 397, 735, 20, cb);
                                espaco = 415;
                            }

                            // From here every y is relative to espaco, so the tax and transport
                            // blocks follow whichever invoice height was chosen.
                            Texto(21, espaco + 3, "CÁLCULO DO IMPOSTO", 9, "Courier-Bold", cb);

                            Retangulo(20, espaco + 17, 143, 28, cb);
                            Retangulo(163, espaco + 17, 143, 28, cb);
                            Retangulo(306, espaco + 17, 143, 28, cb);
                            Retangulo(449f, espaco + 17, 143, 28, cb);
                            Retangulo(592, espaco + 17, 163, 28, cb);

                            Texto(23, espaco + 20, "BASE DE CÁLCULO DO ICMS", 6, cb);
                            Texto(166, espaco + 20, "VALOR DO ICMS", 6, cb);
                            Texto(309, espaco + 20, "BASE DE CÁLCULO DO ICMS ST", 6, cb);
                            Texto(452, espaco + 20, "VALOR DO ICMS ST", 6, cb);
                            Texto(595, espaco + 20, "VALOR TOTAL DOS PRODUTOS", 6, cb);
                            // Values are right-aligned (alignment 2) inside their boxes. Their
                            // returned positions are ignored because each box has a fixed height.
                            TextoQ(26, espaco + 15, 128, nota.Base_calc_ICMS, "Courier", 2, 12, cb);
                            TextoQ(169, espaco + 15, 128, nota.Valor_ICMS, "Courier", 2, 12, cb);
                            TextoQ(312, espaco + 15, 128, nota.Valor_bc_ICMS_st, "Courier", 2, 12, cb);
                            TextoQ(455, espaco + 15, 128, nota.Valor_ICMS_st1, "Courier", 2, 12, cb);
                            TextoQ(598, espaco + 15, 150, nota.Valor_total_prods, "Courier", 2, 12, cb);

                            Retangulo(20, espaco + 45, 116, 28, cb);
                            Retangulo(136, espaco + 45, 114, 28, cb);
                            Retangulo(250, espaco + 45, 114, 28, cb);
                            Retangulo(364, espaco + 45, 114, 28, cb);
                            Retangulo(478, espaco + 45, 114, 28, cb);
                            Retangulo(592, espaco + 45, 163, 28, cb);
                            
                            Texto(23, espaco + 48, "VALOR DO FRETE", 6, cb);
                            Texto(139, espaco + 48, "VALOR DO SEGURO", 6, cb);
                            Texto(253, espaco + 48, "DESCONTO", 6, cb);
                            Texto(367, espaco + 48, "OUTRAS DESPESAS ACESSÓRIAS", 6, cb);
                            Texto(481, espaco + 48, "VALOR DO IPI", 6, cb);
                            Texto(598, espaco + 48, "VALOR TOTAL DA NOTA", 6, cb);

                            TextoQ(23, espaco + 45, 102, nota.Valor_frete, "Courier", 2, 12, cb);
                            TextoQ(139, espaco + 45, 102, nota.Valor_Seguro1, "Courier", 2, 12, cb);
                            TextoQ(253, espaco + 45, 102, nota.Valor_desconto1, "Courier", 2, 12, cb);
                            TextoQ(367, espaco + 45, 102, nota.Outras_despesas, "Courier", 2, 12, cb);
                            TextoQ(481, espaco + 45, 102, nota.Valor_ipi, "Courier", 2, 12, cb);
                            TextoQ(598, espaco + 45, 150, nota.Valor_total_nota, "Courier", 2, 12, cb);

                            // Transport section: fixed-height rows at espaco + 88, + 116 and +
                            // 144. Free text uses trimmed Texto and short codes use TextoQ.
                            Texto(20, espaco + 76, "TRANSPORTADORA/VOLUMES TRANSPORTADOS", 9, "Courier-Bold", cb);

                            Retangulo(20, espaco + 88, 315f, 28, cb);
                            Retangulo(335, espaco + 88, 105, 28, cb);
                            Retangulo(440, espaco + 88, 67, 28, cb);
                            Retangulo(507, espaco + 88, 87, 28, cb);
                            Retangulo(594, espaco + 88, 30, 28, cb);
                            Retangulo(624, espaco + 88, 130, 28, cb);
                            Texto(23, espaco + 91, "RAZÃO SOCIAL", 6, cb);
                            Texto(338, espaco + 91, "FRETE POR CONTA", 6, cb);
                            Texto(443, espaco + 91, "CÓDIGO ANTT", 6, cb);
                            Texto(511, espaco + 91, "PLACA DO VEÍCULO", 6, cb);
                            Texto(598, espaco + 91, "UF", 6, cb);
                            Texto(627, espaco + 91, "CNPJ/CPF", 6, cb);
                            Texto(23, espaco + 98, 283, nota.Transp_rs, 12, cb);
                            TextoQ(338, espaco + 88, 98, nota.Tipo_Frete, "Courier", 0, 12, cb);
                            TextoQ(443, espaco + 88, 57, nota.Cod_ANTT, "Courier", 0, 12, cb);
                            TextoQ(511, espaco + 88, 70, nota.Placa_veiculo, "Courier", 0, 12, cb);
                            TextoQ(598, espaco + 88, 20, nota.Transp_Uf, "Courier", 0, 12, cb);
                            TextoQ(627, espaco + 88, 110, nota.Transp_Cnpj, "Courier", 0, 12, cb);

                            Retangulo(20, espaco + 116, 341, 28, cb);
                            Retangulo(361, espaco + 116, 233, 28, cb);
                            Retangulo(594, espaco + 116, 30, 28, cb);
                            Retangulo(624, espaco + 116, 130, 28, cb);
                            Texto(23, espaco + 117, "ENDEREÇO", 6, cb);
                            Texto(364, espaco + 117, "MUNICÍPIO", 6, cb);
                            Texto(598, espaco + 117, "UF", 6, cb);
                            Texto(627, espaco + 117, "INSCRIÇÃO ESTADUAL", 6, cb);
                            Texto(23, espaco + 125, 341, nota.Transp_endereco, 12, cb);
                            Texto(364, espaco + 125, 214, nota.Transp_municipio, 12, cb);
                            TextoQ(598, espaco + 115, 20, nota.Transp_end_uf, "Courier", 0, 12, cb);
                            TextoQ(627, espaco + 115, 130, nota.Transp_Insc_est, "Courier", 0, 12, cb);

                            Retangulo(20, espaco + 144, 100, 28, cb);
                            Retangulo(120, espaco + 144, 135, 28, cb);
                            Retangulo(255, espaco + 144, 126, 28, cb);
                            Retangulo(381, espaco + 144, 156, 28, cb);
                            Retangulo(537, espaco + 144, 109, 28, cb);
                            Retangulo(646, espaco + 144, 108, 28, cb);

                            Texto(23, espaco + 146, "QUANTIDADE", 6, cb);
                            Texto(123, espaco + 146, "ESPÉCIE", 6, cb);
                            Texto(258, espaco + 146, "MARCA", 6, cb);
                            Texto(384, espaco + 146, "NUMERAÇÃO", 6, cb);
                            Texto(540, espaco + 146, "PESO BRUTO", 6, cb);
                            Texto(649, espaco + 146, "PESO LÍQUIDO", 6, cb);

                            TextoQ(23, espaco + 142, 100, nota.Transp_qtd, "Courier", 0, 12, cb);
                            Texto(123, espaco + 154, 135, nota.Transp_Especie, 12, cb);
                            Texto(258, espaco + 154, 126, nota.Marca, 12, cb);

                            TextoQ(384, espaco + 142, 146, nota.Transp_Numeracao, "Courier", 0, 12, cb);
                            TextoQ(540, espaco + 142, 109, nota.Peso_Bruto, "Courier", 0, 12, cb);
                            TextoQ(649, espaco + 142, 108, nota.Peso_Liquido, "Courier", 0, 12, cb);
                        }

                        //Dados de Produtos
                        Retangulo(20f, espaco + 190, 70, 21, cb);
                        Retangulo(90f, espaco + 190, 164, 21, cb);
                        Retangulo(254f, espaco + 190, 44, 21, cb);
                        Retangulo(298f, espaco + 190, 26, 21, cb);
                        Retangulo(324f, espaco + 190, 28, 21, cb);
                        Retangulo(352f, espaco + 190, 35, 21, cb);
                        Retangulo(387f, espaco + 190, 52, 21, cb);
                        Retangulo(439f, espaco + 190, 52, 21, cb);
                        Retangulo(491f, espaco + 190, 52, 21, cb);
                        Retangulo(543f, espaco + 190, 52, 21, cb);
                        Retangulo(595f, espaco + 190, 52, 21, cb);
                        Retangulo(647f, espaco + 190, 52, 21, cb);
                        Retangulo(699f, espaco + 190, 27, 21, cb);
                        Retangulo(726f, espaco + 190, 27, 21, cb);

                        Texto(20, espaco + 175, "DADOS DO PRODUTO/SERVIÇO", 9, "Courier-Bold", cb);

                        Texto(23f, espaco + 190, "CÓDIGO", 8, cb);
                        Texto(92f, espaco + 190, "DESCRIÇÃO DO PRODUTO/SERVIÇO", 8, cb);
                        Texto(256f, espaco + 190, "NCM/SH", 8, cb);
                        Texto(300f, espaco + 190, "CST", 8, cb);
                        Texto(327f, espaco + 190, "CFOP", 8, cb);
                        Texto(355f, espaco + 190, "UND.", 8, cb);
                        Texto(390f, espaco + 190, "QTD.", 8, cb);
                        Texto(442f, espaco + 190, "VLR.UNIT.", 8, cb);
                        Texto(494f, espaco + 190, "VLR.TOTAL", 8, cb);
                        Texto(546f, espaco + 190, "BC.ICMS", 8, cb);
                        Texto(598f, espaco + 190, "VLR.ICMS", 8, cb);
                        Texto(650f, espaco + 190, "VLR.IPI", 8, cb);
                        // The two narrow rate headers go through TextoQ with width 27, so each
                        // wraps onto two lines at leading 10, starting 10 higher than the other
                        // headers.
                        TextoQ(702f, espaco + 180, 27f, "ALÍQ.ICMS", "Courier", 0, 8, 10, cb);
                        TextoQ(729f, espaco + 180, 27f, "ALÍQ.IPI", "Courier", 0, 8, 10, cb);

                        // altProd stretches the column boxes down to y 925. Example: later pages
                        // have espaco 110, so rows start at 321 and altProd is 604; a first page
                        // with duplicates has espaco 477, a start of 688 and altProd 237.
                        // maxAltura is 904 in every case (espaco + 190 + 925 - espaco - 211).
                        int altProd = 925 - (espaco + 211);
                        float maxAltura = espaco + 190 + altProd;
                        Retangulo(20f, espaco + 211, 70, altProd, cb);
                        Retangulo(90f, espaco + 211, 164, altProd, cb);
                        Retangulo(254f, espaco + 211, 44, altProd, cb);
                        Retangulo(298f, espaco + 211, 26, altProd, cb);
                        Retangulo(324f, espaco + 211, 28, altProd, cb);
                        Retangulo(352f, espaco + 211, 35, altProd, cb);
                        Retangulo(387f, espaco + 211, 52, altProd, cb);
                        Retangulo(439f, espaco + 211, 52, altProd, cb);
                        Retangulo(491f, espaco + 211, 52, altProd, cb);
                        Retangulo(543f, espaco + 211, 52, altProd, cb);
                        Retangulo(595f, espaco + 211, 52, altProd, cb);
                        Retangulo(647f, espaco + 211, 52, altProd, cb);
                        Retangulo(699f, espaco + 211, 27, altProd, cb);
                        Retangulo(726f, espaco + 211, 27, altProd, cb);

                        string valFonte = "Times";
                        int valTamanho = 8;
                        // With size 8, TextoQ puts each cell's column top at ypProd + 8 = espaco +
                        // 214, 3 units inside the box that starts at espaco + 211. tolerancia is
                        // passed as the cell leading, so multi-line cells step down by 8.
                        int ypProd = espaco + 211 - 5;
                        float posD = ypProd;
                        float tolerancia = 8; //Altura da célula
                        // Resumes at linha, the first product of this note not yet printed.
                        for (int coluna = linha; coluna < numColunas; coluna++)
                        {
                            var it = prods[coluna];

                            // min collects the deepest point reached by any cell in this row.
                            // Every cell starts from the same posE, so a wrapped description
                            // pushes the whole next row down.
                            float min = 0;
                            float posE = posD;
                            float pos = TextoQ(23, posE, 67, it.Cod_Prod, valFonte, 0, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            // Additional info goes on a second line of the description cell,
                            // indented by two spaces, which makes the row taller.
                            if (!string.IsNullOrEmpty(it.Info_adicional))
                            {
                                pos = TextoQ(92, posE, 161, it.Desc_Prod + "\n  " + it.Info_adicional, valFonte, 0, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }
                            else
                            {
                                pos = TextoQ(92, posE, 161, it.Desc_Prod, valFonte, 0, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }

                            pos = TextoQ(256, posE, 41, it.NCMSH, valFonte, 0, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            pos = TextoQ(300, posE, 24, it.CST, valFonte, 0, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            pos = TextoQ(327, posE, 25, it.CFOP, valFonte, 0, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);

                            // When the tax unit differs from the commercial unit, it is printed
                            // below it in the same cell; quantity and unit value follow the same
                            // rule below.
                            if (it.Unidade_trib != it.Unidade)
                            {
                                pos = TextoQ(355, posE, 32, it.Unidade + "\n  " + it.Unidade_trib, valFonte, 0, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }
                            else
                            {
                                pos = TextoQ(355, posE, 32, it.Unidade, valFonte, 0, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }

                            if (it.Quantidade != it.Quantidade_trib)
                            {
                                pos = TextoQ(389, posE, 47, it.Quantidade + "\n  " + it.Quantidade_trib, valFonte, 2, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }
                            else
                            {
                                pos = TextoQ(389, posE, 47, it.Quantidade, valFonte, 2, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }

                            // ValUnit's default string is compared with ValUnit_trib. When they
                            // differ, n2 formatting is used and the tax value follows on a second
                            // line; otherwise the currency format c2 is used. Both formats follow
                            // the current culture.
                            if (it.ValUnit.ToString() != it.ValUnit_trib)
                            {
                                pos = TextoQ(441, posE, 47, it.ValUnit.ToString("n2") + "\n  " + it.ValUnit_trib, valFonte, 2, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }
                            else
                            {
                                pos = TextoQ(441, posE, 47, it.ValUnit.ToString("c2"), valFonte, 2, valTamanho, tolerancia, cb);
                                min = AtualizaMaxPos(min, pos);
                            }

                            pos = TextoQ(493, posE, 47, it.ValTotal.ToString("n2"), valFonte, 2, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            pos = TextoQ(545, posE, 47, it.BCICMS, valFonte, 2, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            pos = TextoQ(597, posE, 47, it.Valor_ICMS, valFonte, 2, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            pos = TextoQ(649, posE, 47, it.ValorIPI, valFonte, 2, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);

                            pos = TextoQ(701, posE, 21, it.AliqICMS, valFonte, 2, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);
                            pos = TextoQ(728, posE, 21, it.AliqIPI, valFonte, 2, valTamanho, tolerancia, cb);
                            min = AtualizaMaxPos(min, pos);

                            posD = min - 5;
                            linha++;

                            // The row is counted before this test, so the row that passes 904
                            // stays on this page and the next page resumes with the following
                            // product.
                            if (posD > maxAltura)
                                break;
                        }

                        //Cálculo imposto para NFSe
                        Retangulo(20, 940, 176, 28, cb);
                        Retangulo(196, 940, 181, 28, cb);
                        Retangulo(377, 940, 181, 28, cb);
                        Retangulo(558, 940, 193, 28, cb);

                        Texto(20, 928, "CÁLCULO DO ISSQN", 9, "Courier-Bold", cb);

                        Texto(23, 943, "INSCRIÇÃO MUNICIPAL", 6, cb);
                        Texto(199, 943, "VALOR TOTAL DOS SERVIÇOS", 6, cb);
                        Texto(380, 943, "BASE DE CALCULO ISSQN", 6, cb);
                        Texto(561, 943, "VALOR DO ISSQN", 6, cb);

                        Texto(23, 949, 176, nota.ISSQNInsc_Municip, 12, cb);
                        Texto(199, 949, 186, nota.ISSQNTotais_Servicos, 12, cb);
                        Texto(380, 949, 186, nota.ISSQNBase_Calculo, 12, cb);
                        Texto(561, 949, 186, nota.ISSQNValor, 12, cb);

                        //Informações
                        Retangulo(20, 985, 368, 114, cb);
                        // The additional-data boxes run from 985 to 1099, ending 16 above the
                        // bottom of the 1115-high page.
                        Retangulo(388, 985, 363, 114, cb);

                        Texto(20, 972, "DADOS ADICIONAIS", 9, "Courier-Bold", cb);

                        Texto(23, 988, "INFORMAÇÕES COMPLEMENTARES", 6, cb);
                        Texto(391, 988, "RESERVADO AO FISCO", 6, cb);

                        // obs1 and obs2 are joined with a newline and wrap within 360 units at
                        // size 8 with the default leading of 12.
                        TextoQ(23, 983, 360, nota.obs1 + "\n" + nota.obs2, "Times", 0, 8, cb);

                        //Desenhar informações especiais
                        if (nota.cancelada)
                        {
                            // Watermarks are drawn twice per page, across the upper and lower
                            // halves, after all other content so they are painted on top.
                            TextoQCor(200, 150, 366f, "NOTA FISCAL\nCANCELADA", "Times-Bold", 0, 50, 70, BaseColor.RED, cb);
                            TextoQCor(200, 600, 366f, "NOTA FISCAL\nCANCELADA", "Times-Bold", 0, 50, 70, BaseColor.RED, cb);
                        }
                        if (nota.homologacao)
                        {
                            TextoQCor(100, 300, 466f, "NOTA FISCAL\nAMBIENTE HOMOLOGAÇÃO", "Times-Bold", 1, 40, 70, BaseColor.GRAY, cb);
                            TextoQCor(100, 750, 466f, "NOTA FISCAL\nAMBIENTE HOMOLOGAÇÃO", "Times-Bold", 1, 40, 70, BaseColor.GRAY, cb);
                        }
                        // A note without a protocol number is marked as a preview on every page.
                        if (string.IsNullOrEmpty(nota.protocolo))
                        {
                            TextoQCor(100, 200, 466f, "PRÉ-VISUALIZAÇÃO\nSEM VALOR FISCAL", "Times-Bold", 1, 40, 70, BaseColor.GRAY, cb);
                            TextoQCor(100, 650, 466f, "PRÉ-VISUALIZAÇÃO\nSEM VALOR FISCAL", "Times-Bold", 1, 40, 70, BaseColor.GRAY, cb);
                        }

                        // Closes the page; the while loop opens another one if products remain.
                        document.NewPage();
                        pgNro++;
                    }

                    // Only the preparation pass records the page count, one entry per note in
                    // order, which the final pass reads back through nroNota.
                    if (preparacao)
                    {
                        totPaginas.Add(contador);
                    }

                    nroNota++;
                }
                document.Close();
            }
            return fileOutputStream;
        }

        /// <summary>
        /// Monta DANFE NFC-e
        /// </summary>
        /// <param name="cabecalhos">Elementos para montagem do cabecalho</param>
        /// <param name="produtos">Elementos para montagem dos itens</param>
        /// <param name="logoMarca">Logo</param>
        /// <param name="diretorio">Vazio para retornar memoryStream, caso contrário o documento será criado no diretorio informado</param>
        /// <returns>MemoryStream em caso de diretorio vazio</returns>
        public MemoryStream GerarDANFE_NFCe(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos, Byte[] logoMarca, string diretorio, ref List<int> totPaginas, ref float alturaMaxima, bool preparacao)
        {
            // Receipt layout with the same output rules as the portrait one: a MemoryStream when
            // diretorio is empty, otherwise a file and a null return. Each note gets one page, and
            // the page height comes from a two-pass measurement through alturaMaxima.
            MemoryStream fileOutputStream = null;
            if (string.IsNullOrEmpty(diretorio))
            {
                fileOutputStream = new MemoryStream();
            }

            // Receipt width. Text blocks use largura - margemDireita - 10 = 190 of it, starting at
            // x 10.
            float largura = 210;

            // The preparation pass draws on a 2000-high page only to measure. The final pass sizes
            // every page to the tallest measured receipt plus 10, so all notes in the batch share
            // one page height.
            if (preparacao)
            {
                larguraPg = largura;
                alturaPg = 2000;
            }
            else
            {
                larguraPg = largura;
                alturaPg = alturaMaxima + 10;
            }

            using (Document document = new Document(new iTextSharp.text.Rectangle(larguraPg, alturaPg), 0, 0, 0, 0))
            {
                PdfWriter pdfwriter = null;
                if (string.IsNullOrEmpty(diretorio))
                {
                    pdfwriter = PdfWriter.GetInstance(document, fileOutputStream);
                    pdfwriter.CloseStream = false;
                }
                else
                {
                    pdfwriter = PdfWriter.GetInstance(document, new FileStream(diretorio, System.IO.FileMode.Create));
                }

                document.Open();
                PdfContentByte cb = pdfwriter.DirectContent;

                Image logo = null;
                if (logoMarca != null)
                {
                    logo = Image.GetInstance(logoMarca);
                }

                // yy is the top-down cursor for the current note. Each block is written at yy and
                // the cursor moves to the block's end through AtualizaMaxPos, less margem.
                float yy = 0;
                float margem = 10;
                float margemDireita = 10;
                float margemLinha = 10;

                string fonte = "Courier-Bold";
                string fonte2 = "Times-Bold";
                string fonte3 = "Courier-BoldOblique";
                string linha = "---------------------------------------";
                float pItem = 0;

                foreach (var nota in cabecalhos)
                {
                    yy = 0;

                    List<ProdutosNFeCAB> prods = new List<ProdutosNFeCAB>();
                    foreach (var item in produtos)
                    {
                        if (item.IdNota == nota.IdNota)
                        {
                            prods.Add(item);
                        }
                    }

                    //Cabeçalho
                    if (logo != null)
                    {
                        // The logo is 90 by 40 with its lower edge 50 below the page top, so it
                        // covers 10 to 50 from the top on the left.
                        logo.ScaleAbsolute(90f, 40f);
                        logo.SetAbsolutePosition(10, alturaPg - yy - 50);
                        logo.Alignment = Image.TEXTWRAP;
                        document.Add(logo);
                    }

                    // Title at x 120, to the right of the logo; a width of 900 keeps it on one
                    // line. The first block starts at yy + 10.
                    pItem = TextoQ(120, yy + 10, 900, "NFC-e", "Courier-Bold", 0, 16, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    // Company name centred in bold-oblique Courier, size 10, with the default
                    // leading of 12.
                    pItem = TextoQ(margemDireita, yy + 10, largura - margemDireita - 10, nota.NomeEmpresa, fonte3, 1, 10, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "CNPJ: " + nota.CNPJEmpresa + " IE: " + nota.Empresa_Inscricao_estadual, fonte, 0, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    // The municipal registration line appears only when ISSQNInsc_Municip has a
                    // value.
                    if (!string.IsNullOrEmpty(nota.ISSQNInsc_Municip))
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "IM: " + nota.ISSQNInsc_Municip, fonte, 0, 7, 10f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.EnderecoEmpresaNFCe, fonte, 0, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "DANFE NFC-e - Documento Auxiliar da Nota Fiscal de Consumidor Eletrônica\nNão permite aproveitamento de crédito de ICMS", fonte, 1, 7, 8f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    bool todosProd = nota.tipoDANFE != 5; //5=DANFE de  NFC-e em mensagem 

                    if (todosProd)
                    {
                        ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                        //C - Produto
                        string valorLinha = "Item Código Descrição Qtde Und. Vl.Unit Total";
                        // Column caption for the item rows, at size 7 with leading 8.
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, valorLinha, fonte, 0, 7, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                        // Each product uses two rows: code and description first; then quantity,
                        // unit and unit price on the left with the total right-aligned on the same
                        // y. Only the total's end position advances the cursor.
                        foreach (var it in prods)
                        {
                            decimal qtde = Convert.ToDecimal(it.Quantidade);

                            //Produtos
                            string it1 = Convert.ToInt32(it.item).ToString("000");
                            string pp = it1 + " " + it.Cod_Prod + " " + it.Desc_Prod;
                            string pp1 = it.Quantidade + "  " + it.Unidade + " X " + it.ValUnit;

                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pp, fonte, 0, 7, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);

                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pp1, fonte, 0, 7, cb);

                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, it.ValTotal.ToString("c2"), fonte, 2, 7, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    // Label-and-value pairs share one y: the label is left-aligned, the value
                    // right-aligned, and the value's end position advances the cursor.
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "TOTAL DOS PRODUTOS", fonte, 0, 8, 10f, cb);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totProd.ToString("c2"), fonte, 2, 8, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    // The item total sums the decimal quant field, not the Quantidade string
                    // printed per row.
                    decimal qtdeTotItens = prods.Sum(it => it.quant);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "QTD. TOTAL ITENS", fonte, 0, 7, 10f, cb);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, qtdeTotItens.ToString(), fonte, 2, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    // decimal.Parse follows the current culture. If a value fails to parse, the
                    // exception is caught here and the optional rows from that point on are not
                    // drawn, while the rest of the receipt continues.
                    try
                    {
                        if (!string.IsNullOrEmpty(nota.Valor_desconto1) && decimal.Parse(nota.Valor_desconto1) > 0)
                        {
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "DESCONTO", fonte, 0, 7, 10f, cb);
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, decimal.Parse(nota.Valor_desconto1).ToString("c2"), fonte, 2, 7, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }

                        if (!string.IsNullOrEmpty(nota.Outras_despesas) && decimal.Parse(nota.Outras_despesas) > 0)
                        {
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "ACRÉSCIMO", fonte, 0, 7, 10f, cb);
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, decimal.Parse(nota.Outras_despesas).ToString("c2"), fonte, 2, 7, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }
                    catch { }

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "VALOR TOTAL", fonte, 0, 9, 10f, cb);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totNota.ToString("c2"), fonte, 2, 9, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    // One line per payment, with the description on the left and the paid amount
                    // right-aligned.
                    if (nota.listaPag.Any())
                    {
                        string formaPag = "FORMA PAGAMENTO                    VALOR PAGO";
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, formaPag, fonte, 0, 7, 10f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        foreach (var pg in nota.listaPag)
                        {
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pg.descricao, fonte, 0, 8, 10f, cb);
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pg.valorPago.ToString("c2"), fonte, 2, 8, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Informação dos Tributos Totais", fonte, 0, 7, 10f, cb);
                    // When the total tax value is zero or negative, the ICMS total is shown in its
                    // place.
                    if (nota.totTributosNota <= 0)
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totICMS.ToString("c2"), fonte, 2, 7, 10f, cb);
                    }
                    else
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totTributosNota.ToString("c2"), fonte, 2, 7, 10f, cb);
                    }
                    yy = AtualizaMaxPos(yy, pItem, margem);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Incidentes (Lei Federal 12.741/2012)", fonte, 0, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    if (!string.IsNullOrEmpty(nota.inf_complementarNFCe))
                    {
                        ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                        // Each hyphen in the complementary text becomes a line break, centred at
                        // size 6.
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.inf_complementarNFCe.Replace("-", "\n"), fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    if (nota.homologacao)
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL", fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margemLinha);
                    }
                    if (nota.contingencia)
                    {
                        // The contingency notice gets 5 extra units of space above and below.
                        yy += 5;
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "EMITIDA EM CONTINGÊNCIA", fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                        yy += 5;
                    }

                    // The number and series pass through Util.ExtraiNumeros and Convert.ToInt32
                    // and are then padded: 123 prints as "000000123" and series 1 as "001".
                    int nroBanco = Convert.ToInt32(Util.ExtraiNumeros(nota.numero));
                    int serieBanco = Convert.ToInt32(Util.ExtraiNumeros(nota.Nr_serie1));

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Número " + nroBanco.ToString("000000000") + " Série: " + serieBanco.ToString("000"), fonte, 1, 8, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    // When Data_emissao is null, the current time is printed instead.
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Emissão " + (nota.Data_emissao ?? DateTime.Now).ToString("dd/MM/yyyy HH:mm:ss"), fonte, 1, 8, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Via Consumidor", fonte, 1, 8, 14f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    yy = yy + 5;

                    // The homologation flag changes the value passed to Util.GetUrlUF, together
                    // with ufNota, from 1 to 2.
                    int origemControle = 1;
                    if (nota.homologacao)
                    {
                        origemControle = 2;
                    }

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Consulta pela Chave de Acesso em " + Util.GetUrlUF(nota.ufNota, origemControle), fonte, 1, 5, 8f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "CHAVE DE ACESSO", fonte, 1, 8, 14f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    yy = yy + 5;

                    // Access key centred in Times-Bold size 7 with leading 6, so its wrapped lines
                    // sit close together.
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.Chave_acesso, fonte2, 1, 7, 6f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "CONSUMIDOR", fonte, 1, 8, 14f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    yy = yy + 5;
                    
                    // tipoDocCli 1, 2 and 3 pick the document prefix. Any other value leaves the
                    // prefix empty, so only a space and the name are printed.
                    if (nota.comDestinatario)
                    {
                        string strDoc = "";
                        if (nota.tipoDocCli == 1)
                        {
                            strDoc = "CNPJ: " + nota.Cpf_cnpj_cliente;
                        }
                        else if (nota.tipoDocCli == 2)
                        {
                            strDoc = "CPF: " + nota.Cpf_cnpj_cliente;
                        }
                        else if (nota.tipoDocCli == 3)
                        {
                            strDoc = "Id. Estrangeiro " + nota.Cpf_cnpj_cliente;
                        }
                        strDoc = strDoc + " " + nota.NomeCliente;

                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, strDoc, fonte, 1, 7, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        // The address is built from street, district and city, each added only
                        // when present, with ", " between them.
                        if (!string.IsNullOrEmpty(nota.Endereco_cli))
                        {
                            string strEnd = nota.Endereco_cli;
                            if (!string.IsNullOrEmpty(nota.Cli_bairro))
                                strEnd = strEnd + ", " + nota.Cli_bairro;
                            if (!string.IsNullOrEmpty(nota.MunicipioCli))
                                strEnd = strEnd + ", " + nota.MunicipioCli;

                            yy = yy + 5;
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, strEnd, fonte, 1, 7, 8f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }
                    else
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "CONSUMIDOR NÃO IDENTIFICADO", fonte, 1, 7, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }

                    // This divider uses TextoQ's default leading of 12 rather than ImprimirLinha's
                    // 10.
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, linha, fonte, 0, 8, cb);
                    yy = AtualizaMaxPos(yy, pItem, margemLinha);

                    if (!string.IsNullOrEmpty(nota.qrCode))
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Consulta via leitor de QR Code", fonte, 1, 7, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        Dictionary<EncodeHintType, Object> qrPar = new Dictionary<EncodeHintType, Object>();
                        qrPar.Add(EncodeHintType.CHARACTER_SET, CharacterSetECI.GetCharacterSetECIByName("UTF-8"));
                        qrPar.Add(EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.M);
                        // The QR payload is encoded as UTF-8 with error-correction level M at a
                        // requested 150 by 150, then scaled to 110%.
                        BarcodeQRCode qrcode = new BarcodeQRCode(nota.qrCode, 150, 150, qrPar);
                        Image img = qrcode.GetImage();
                        img.ScalePercent(110f);
                        // The image's lower edge is placed 138 below the cursor. The cursor then
                        // moves down a fixed 90, whether or not a QR code was drawn.
                        img.SetAbsolutePosition(30, alturaPg - yy - 138);
                        document.Add(img);
                    }
                    
                    yy += 90;

                    if (!string.IsNullOrEmpty(nota.protocolo))
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Protocolo de autorização: " + nota.protocolo, fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }

                    // One page per note. The next note restarts the cursor at 0 on a fresh page of
                    // the same size.
                    document.NewPage();

                    // Keeps the deepest cursor across all notes. alturaMaxima is never reduced
                    // here, so the value the caller passes in acts as a lower bound.
                    if (preparacao)
                    {
                        if (yy > alturaMaxima)
                            alturaMaxima = yy;
                    }
                }

                document.Close();
            }
            return fileOutputStream;
        }


        /// <summary>
        /// Monta extrato CF-e SAT
        /// </summary>
        /// <param name="cabecalhos">Elementos para montagem do cabecalho</param>
        /// <param name="produtos">Elementos para montagem dos itens</param>
        /// <param name="logoMarca">Logo</param>
        /// <param name="diretorio">Vazio para retornar memoryStream, caso contrário o documento será criado no diretorio informado</param>
        /// <returns>MemoryStream em caso de diretorio vazio</returns>
        public MemoryStream GerarDANFE_SAT(List<ImpresaoNFeCab> cabecalhos, List<DuplicatasNFeCAB> duplicatas, List<ProdutosNFeCAB> produtos, Byte[] logoMarca, string diretorio, ref List<int> totPaginas, ref float alturaMaxima, bool preparacao)
        {
            // Same output rules, two-pass page sizing and cursor handling as GerarDANFE_NFCe. The
            // content differs: the extract number and register, a rate per item, change given, the
            // SAT number and a Code 128 barcode of the key.
            MemoryStream fileOutputStream = null;
            if (string.IsNullOrEmpty(diretorio))
            {
                fileOutputStream = new MemoryStream();
            }

            float largura = 210;

            if (preparacao)
            {
                larguraPg = largura;
                alturaPg = 2000;
            }
            else
            {
                larguraPg = largura;
                alturaPg = alturaMaxima + 10;
            }

            using (Document document = new Document(new iTextSharp.text.Rectangle(larguraPg, alturaPg), 0, 0, 0, 0))
            {
                PdfWriter pdfwriter = null;
                if (string.IsNullOrEmpty(diretorio))
                {
                    pdfwriter = PdfWriter.GetInstance(document, fileOutputStream);
                    pdfwriter.CloseStream = false;
                }
                else
                {
                    pdfwriter = PdfWriter.GetInstance(document, new FileStream(diretorio, System.IO.FileMode.Create));
                }

                document.Open();
                PdfContentByte cb = pdfwriter.DirectContent;

                Image logo = null;
                if (logoMarca != null)
                {
                    logo = Image.GetInstance(logoMarca);
                }

                float yy = 0;
                float margem = 10;
                float margemDireita = 10;
                float margemLinha = 10;

                string fonte = "Courier-Bold";
                string fonte2 = "Times-Bold";
                string fonte3 = "Courier-BoldOblique";
                string linha = "---------------------------------------";
                float pItem = 0;

                foreach (var nota in cabecalhos)
                {
                    yy = 0;

                    List<ProdutosNFeCAB> prods = new List<ProdutosNFeCAB>();
                    foreach (var item in produtos)
                    {
                        if (item.IdNota == nota.IdNota)
                        {
                            prods.Add(item);
                        }
                    }

                    //Cabeçalho
                    if (logo != null)
                    {
                        logo.ScaleAbsolute(90f, 40f);
                        logo.SetAbsolutePosition(10, alturaPg - yy - 50);
                        logo.Alignment = Image.TEXTWRAP;
                        document.Add(logo);
                    }

                    pItem = TextoQ(120, yy + 10, 900, "SAT", "Courier-Bold", 0, 16, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    pItem = TextoQ(margemDireita, yy + 10, largura - margemDireita - 10, nota.NomeEmpresa, fonte3, 1, 10, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "CNPJ: " + nota.CNPJEmpresa + " IE: " + nota.Empresa_Inscricao_estadual, fonte, 0, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    if (!string.IsNullOrEmpty(nota.ISSQNInsc_Municip))
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "IM: " + nota.ISSQNInsc_Municip, fonte, 0, 7, 10f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.EnderecoEmpresaNFCe, fonte, 0, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    // Nr_serie1 is padded with zeros on the left to three characters, e.g. "7"
                    // becomes "007", and a second centred line follows.
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Extrato " + nota.Numero + " Caixa " + nota.Nr_serie1.PadLeft(3, '0') + "\nCUPOM FISCAL ELETRÔNICO", fonte3, 1, 9, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    bool todosProd = nota.tipoDANFE != 5; //5=DANFE de  NFC-e em mensagem 

                    if (todosProd)
                    {
                        ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                        //C - Produto
                        string valorLinha = "Item Cód Descr Qtde Und. Vl.Unit (Aliq) Total";
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, valorLinha, fonte, 0, 7, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                        foreach (var it in prods)
                        {
                            decimal qtde = Convert.ToDecimal(it.Quantidade);

                            //Produtos
                            string it1 = Convert.ToInt32(it.item).ToString("000");
                            string pp = it1 + " " + it.Cod_Prod + " " + it.Desc_Prod;
                            // An empty AliqICMS prints as "(0.00%)" after the unit price.
                            string aliq = "0.00";
                            if (!string.IsNullOrEmpty(it.AliqICMS))
                                aliq = it.AliqICMS;
                            string pp1 = it.Quantidade + "  " + it.Unidade + " X " + it.ValUnit + " (" + aliq + "%)";

                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pp, fonte, 0, 7, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);

                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pp1, fonte, 0, 7, cb);

                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, it.ValTotal.ToString("c2"), fonte, 2, 7, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "TOTAL DOS PRODUTOS", fonte, 0, 8, 10f, cb);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totProd.ToString("c2"), fonte, 2, 8, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    decimal qtdeTotItens = prods.Sum(it => it.quant);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "QTD. TOTAL ITENS", fonte, 0, 7, 10f, cb);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, qtdeTotItens.ToString(), fonte, 2, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    try
                    {
                        if (!string.IsNullOrEmpty(nota.Valor_desconto1) && decimal.Parse(nota.Valor_desconto1) > 0)
                        {
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "DESCONTO", fonte, 0, 7, 10f, cb);
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, decimal.Parse(nota.Valor_desconto1).ToString("c2"), fonte, 2, 7, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }

                        if (!string.IsNullOrEmpty(nota.Outras_despesas) && decimal.Parse(nota.Outras_despesas) > 0)
                        {
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "ACRÉSCIMO", fonte, 0, 7, 10f, cb);
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, decimal.Parse(nota.Outras_despesas).ToString("c2"), fonte, 2, 7, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }
                    catch { }

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "VALOR TOTAL", fonte, 0, 9, 10f, cb);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totNota.ToString("c2"), fonte, 2, 9, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    if (nota.listaPag.Any())
                    {
                        string formaPag = "FORMA PAGAMENTO                    VALOR PAGO";
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, formaPag, fonte, 0, 7, 10f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        foreach (var pg in nota.listaPag)
                        {
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pg.descricao, fonte, 0, 8, 10f, cb);
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, pg.valorPago.ToString("c2"), fonte, 2, 8, 10f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }
                    }

                    // Change given is printed right-aligned, with no label, and only when it is
                    // positive.
                    if (nota.troco > 0)
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.troco.ToString("c2"), fonte, 2, 8, 10f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }

                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Informação dos Tributos Totais", fonte, 0, 7, 10f, cb);
                    if (nota.totTributosNota <= 0)
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totICMS.ToString("c2"), fonte, 2, 7, 10f, cb);
                    }
                    else
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.totTributosNota.ToString("c2"), fonte, 2, 7, 10f, cb);
                    }
                    yy = AtualizaMaxPos(yy, pItem, margem);
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Incidentes (Lei Federal 12.741/2012)", fonte, 0, 7, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    if (!string.IsNullOrEmpty(nota.inf_complementarNFCe))
                    {
                        ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.inf_complementarNFCe.Replace("-", "\n"), fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                    }
                    
                    ImprimirLinha(cb, ref yy, margemLinha, margemDireita, fonte, linha, ref pItem);

                    if (nota.homologacao)
                    {
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL", fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margemLinha);
                    }
                    if (nota.contingencia)
                    {
                        yy += 5;
                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "EMITIDA EM CONTINGÊNCIA", fonte, 1, 6, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);
                        yy += 5;
                    }

                    int nroBanco = Convert.ToInt32(Util.ExtraiNumeros(nota.numero));
                    int serieBanco = Convert.ToInt32(Util.ExtraiNumeros(nota.Nr_serie1));

                    // SAT equipment number in bold-oblique Courier, centred.
                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Número SAT " + nota.numeroSAT, fonte3, 1, 8, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, "Emissão " + (nota.Data_emissao ?? DateTime.Now).ToString("dd/MM/yyyy HH:mm:ss"), fonte, 1, 8, 10f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    int origemControle = 1;
                    if (nota.homologacao)
                    {
                        origemControle = 2;
                    }

                    // Fixed 10-unit gaps around the access key take the place of the caption lines
                    // used by the other receipt.
                    yy = yy + 10;

                    pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, nota.Chave_acesso, fonte2, 1, 7, 6f, cb);
                    yy = AtualizaMaxPos(yy, pItem, margem);

                    yy = yy + 10;

                    if (nota.comDestinatario)
                    {
                        string strDoc = "";
                        if (nota.tipoDocCli == 1)
                        {
                            strDoc = "CNPJ: " + nota.Cpf_cnpj_cliente;
                        }
                        else if (nota.tipoDocCli == 2)
                        {
                            strDoc = "CPF: " + nota.Cpf_cnpj_cliente;
                        }
                        else if (nota.tipoDocCli == 3)
                        {
                            strDoc = "Id. Estrangeiro " + nota.Cpf_cnpj_cliente;
                        }
                        strDoc = strDoc + " " + nota.NomeCliente;

                        pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, strDoc, fonte, 1, 7, 8f, cb);
                        yy = AtualizaMaxPos(yy, pItem, margem);

                        if (!string.IsNullOrEmpty(nota.Endereco_cli))
                        {
                            string strEnd = nota.Endereco_cli;
                            if (!string.IsNullOrEmpty(nota.Cli_bairro))
                                strEnd = strEnd + ", " + nota.Cli_bairro;
                            if (!string.IsNullOrEmpty(nota.MunicipioCli))
                                strEnd = strEnd + ", " + nota.MunicipioCli;

                            yy = yy + 5;
                            pItem = TextoQ(margemDireita, yy, largura - margemDireita - 10, strEnd, fonte, 1, 7, 8f, cb);
                            yy = AtualizaMaxPos(yy, pItem, margem);
                        }

                        // 10 more units after the consumer block; the QR code below is positioned
                        // from this cursor.
                        yy = yy + 10;
                    }
                    
                    if (!string.IsNullOrEmpty(nota.qrCode))
                    {
                        Dictionary<EncodeHintType, Object> qrPar = new Dictionary<EncodeHintType, Object>();
                        qrPar.Add(EncodeHintType.CHARACTER_SET, CharacterSetECI.GetCharacterSetECIByName("UTF-8"));
                        qrPar.Add(EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.M);
                        BarcodeQRCode qrcode = new BarcodeQRCode(nota.qrCode, 150, 150, qrPar);
                        Image img = qrcode.GetImage();
                        img.ScalePercent(110f);
                        // The QR lower edge is placed 178 below the cursor, 40 lower than in the
                        // other receipt.
                        img.SetAbsolutePosition(30, alturaPg - yy - 178);
                        document.Add(img);
                    }

                    // The barcode is always drawn, from the trimmed access key, stretched to 180
                    // by 30 and placed at a fixed 115 above the page bottom, independent of yy.
                    var barcode = new Barcode128();
                    barcode.CodeType = Barcode.CODE128;
                    barcode.ChecksumText = true;
                    barcode.GenerateChecksum = true;
                    barcode.Code = nota.Chave_acesso_TRIM;
                    System.Drawing.Image imagem = barcode.CreateDrawingImage(System.Drawing.Color.Black, System.Drawing.Color.White);
                    Image imagem1 = Image.GetInstance(imagem, iTextSharp.text.BaseColor.BLACK);
                    imagem1.ScaleAbsolute(180, 30);
                    imagem1.SetAbsolutePosition(15, 115);
                    imagem1.Alignment = Image.TEXTWRAP;
                    document.Add(imagem1);

                    // On the final pass the page height is alturaMaxima + 10, so for the tallest
                    // receipt the 140 units added here form the strip at the page foot that holds
                    // the barcode, 115 to 145 above the lower edge.
                    yy += 140;

                    document.NewPage();

                    if (preparacao)
                    {
                        if (yy > alturaMaxima)
                            alturaMaxima = yy;
                    }
                }

                document.Close();
            }
            return fileOutputStream;
        }

        /// <summary>
        /// Draws the dashed divider at the cursor in a 190-wide column (size 8, leading 10)
        /// starting at x = margem. The column end goes into posicaoItem, and the cursor advances
        /// through AtualizaMaxPos less toleranciaLinha. Both ref values are updated, so callers can
        /// go on using pItem and yy.
        /// </summary>
        private void ImprimirLinha(PdfContentByte cb, ref float posicaoMax, float toleranciaLinha, float margem, string fonte, string linhaDivisao, ref float posicaoItem)
        {
            posicaoItem = TextoQ(margem, posicaoMax, 190, linhaDivisao, fonte, 0, 8, 10f, cb);
            posicaoMax = AtualizaMaxPos(posicaoMax, posicaoItem, toleranciaLinha);
        }

        #region Impressao
        /// <summary>
        /// Prints through the shell "print" verb for the file's type. It starts the associated
        /// program hidden, waits until it is idle plus three seconds, then asks its main window to
        /// close and kills it when that request returns false. It returns true whenever no
        /// exception is thrown.
        /// </summary>
        public static bool ImprimirPDF(string pdfFileName)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.Verb = "print";
            info.FileName = pdfFileName;
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;

            Process p = new Process();
            p.StartInfo = info;
            p.Start();

            p.WaitForInputIdle();
            System.Threading.Thread.Sleep(3000);
            if (false == p.CloseMainWindow())
                p.Kill();
            return true;
        }

        /// <summary>
        /// Prints with a reader executable. The path defaults to the Program Files (x86) location,
        /// is replaced by the content of adobe.txt in the current directory when that file exists,
        /// and falls back to the Program Files location when the chosen path does not exist.
        /// Returns false after a message when no executable is found or when any step throws.
        /// </summary>
        public static bool PrintPDFs(string pdfFileName)
        {
            try
            {
                string adobeExec = @"C:\Program Files (x86)\Adobe\Reader 11.0\Reader\AcroRd32.exe";
                var dir = System.IO.Directory.GetCurrentDirectory();
                if (dir != null)
                {
                    if (File.Exists(dir + @"\adobe.txt"))
                    {
                        // The whole file content is used as the path, so the file should hold only
                        // the path; anything else makes File.Exists fail and the fallback path is
                        // tried.
                        adobeExec = System.IO.File.ReadAllText(dir + @"\adobe.txt");
                    }
                }

                if (!System.IO.File.Exists(adobeExec))
                {
                    adobeExec = @"C:\Program Files\Adobe\Reader 11.0\Reader\AcroRd32.exe";
                    if (!System.IO.File.Exists(adobeExec))
                    {
                        MessageBox.Show("O programa 'AcroRd32.exe' não foi localizado:\n" + adobeExec + "\n\nCrie um arquivo texto na pasta do sistema com o nome ADOBE.TXT e dentro dele coloque o caminho para esse arquivo");
                        return false;
                    }
                }

                // Running reader processes are ended before the new one starts; KillAdobe ends at
                // most one matching process per call.
                KillAdobe("AcroRd32");

                Process printProcess = new Process();
                printProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                printProcess.StartInfo.Verb = "print";
                printProcess.StartInfo.FileName = adobeExec;

                // impNaoFiscal.txt in the current directory can name a target printer. With a
                // name, the file and printer are passed after /t; without one, the file alone goes
                // after /p. Both values are stripped of double quotes and then wrapped in quotes,
                // so paths with spaces stay one argument.
                string impressoraPref = "";
                if (dir != null)
                {
                    if (System.IO.File.Exists(dir + @"\impNaoFiscal.txt"))
                    {
                        impressoraPref = System.IO.File.ReadAllText(dir + @"\impNaoFiscal.txt");
                    }
                }

                if (!string.IsNullOrEmpty(impressoraPref))
                {
                    printProcess.StartInfo.Arguments = string.Format(@"/t /h ""{0}"" ""{1}""", SemAspas(pdfFileName), SemAspas(impressoraPref));
                }
                else
                {
                    printProcess.StartInfo.Arguments = string.Format(@"/p /h ""{0}""", SemAspas(pdfFileName));
                }

                // UseShellExecute false starts the executable directly with these arguments and no
                // console window.
                printProcess.StartInfo.UseShellExecute = false;
                printProcess.StartInfo.CreateNoWindow = true;

                // Returns as soon as the process starts; it does not wait for printing to finish.
                printProcess.Start();

                printProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                return true;
            }
            catch (Exception exc)
            {
                try
                {
                    // Best-effort cleanup: an error while killing the reader is ignored, so the
                    // message shows the original error.
                    KillAdobe("AcroRd32");
                }
                catch
                {

                }

                MessageBox.Show("Dificuldade ao abrir leitor pdf\n\nERRO: " + exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Null becomes an empty string and every double quote is removed, e.g. "\"HP 1\"" becomes
        /// HP 1, so the caller's own quoting cannot be broken.
        /// </summary>
        private static string SemAspas(string valor)
        {
            return (valor ?? "").Replace("\"", "");
        }

        /// <summary>
        /// Matches by name prefix, so "AcroRd32" matches any process whose name starts with it. The
        /// loop returns after the first kill, so at most one process ends per call; false means no
        /// process matched.
        /// </summary>
        private static bool KillAdobe(string name)
        {
            foreach (Process clsProcess in Process.GetProcesses().Where(clsProcess => clsProcess.ProcessName.StartsWith(name)))
            {
                clsProcess.Kill();
                return true;
            }

            return false;
        }
        #endregion
    }
}

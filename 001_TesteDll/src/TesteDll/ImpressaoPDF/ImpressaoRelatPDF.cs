/*
 * Builds printable PDF documents with iTextSharp from a record object and its item lists: full
 * sales reports with totals, items and returns, duplicate slips three to a page, receipts,
 * promissory notes and batches of collection notices. Each public Imprimir* method does four
 * things in order. It stores its inputs in the obj/objItens/objItensDev fields and creates a
 * timestamped file in the temp directory. It opens the shared Document and calls Get* helpers,
 * each of which builds one PdfPTable locked to the usable page width and adds it. It then closes
 * the document and opens, prints or keeps the file depending on acao. The helpers take no record
 * arguments and read the stored fields, so they only work after an Imprimir* method has set those
 * fields and opened the document. Errors anywhere in the build are shown in a message box and turn
 * the result into null.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TesteDll.ImpressaoPDF
{
    public class ImpressaoRelatPDF
    {
        /// <summary>
        /// Courier fonts for the report and slip layouts; the number is the size in points.
        /// </summary>
        Font fonteValidade = FontFactory.GetFont("Courier-Bold", 12);
        Font fonte = FontFactory.GetFont("Courier", 9);
        Font fonteTitulo = FontFactory.GetFont("Courier-Bold", 10);
        Font fonteAviso = FontFactory.GetFont("Courier", 8);
        Font fontePrincTitulo = FontFactory.GetFont("Courier-Bold", 10);
        Font fontePrinc = FontFactory.GetFont("Courier", 10);
        Font fonteDuplicata = FontFactory.GetFont("Courier-Bold", 10);

        /// <summary>
        /// Times fonts used by the promissory note, the receipts and the collection notices.
        /// </summary>
        Font fontePromissoriaNegrito = FontFactory.GetFont("Times-Bold", 11, BaseColor.BLACK);
        Font fontePromissoria = FontFactory.GetFont("Times", 11, BaseColor.BLACK);
        Font fonteTituloPromissoria = FontFactory.GetFont("Times-Bold", 11, BaseColor.BLACK);
        /// <summary>
        /// Larger bold face for the number and amount line of the promissory note.
        /// </summary>
        Font fonteGradePromisoria = FontFactory.GetFont("Times-Bold", 14, BaseColor.BLACK);

        /// <summary>
        /// A4 page with 20-point margins on every side; these margins are what GetTamanhoPagina
        /// subtracts, so changing them changes the width of every table.
        /// </summary>
        Document document = new Document(PageSize.A4, 20, 20, 20, 20);
        /// <summary>
        /// Record currently being drawn; every Get* helper reads it, so it must be set before any
        /// helper runs.
        /// </summary>
        ImpressaoRelatPDFDado obj = null;
        /// <summary>
        /// Items of the current record; GetItens lists them and GetTotais sums their quantities, so
        /// a null list makes those helpers throw.
        /// </summary>
        List<ImpressaoItensPDFDado> objItens = null;
        /// <summary>
        /// Returned items; GetTotais only checks this for null to choose its first header, while
        /// ImprimirRelat also needs it non-empty to draw the returns section.
        /// </summary>
        List<ImpressaoItensPDFDado> objItensDev = null;

        /// <summary>
        /// Usable line width: page width minus both side margins. For A4 (595 points wide) with
        /// 20-point margins this gives 595 - 20 - 20 = 555 points, which every table takes as its
        /// locked total width.
        /// </summary>
        public float GetTamanhoPagina(Document document)
        {
            return document.PageSize.Width - document.RightMargin - document.LeftMargin;
        }

        /// <summary>
        /// Prints one duplicate slip per record, three to a page. acao 1 opens the file with the
        /// shell, 2 prints it through UtilPDF and deletes it, and 0 or any other value leaves it on
        /// disk. Returns the file path, or null after showing the error message.
        /// </summary>
        public string ImprimirDuplicata(List<ImpressaoRelatPDFDado> listaObj, int acao)
        {
            string diretorio = Util.GetDiretorioTemp();
            // The name only changes once per second, so two calls within the same second get the
            // same path and FileMode.Create overwrites the earlier file.
            string nomeArquivo = diretorio + "\\Relat" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            bool erro = false;

            try
            {
                // An empty list would leave the opened document with no pages, and Close in the
                // finally block would throw past this catch.
                if (!listaObj.Any())
                    throw new Exception("NADA PARA IMPRIMIR");
                // Binds a writer for the new file to the shared document; Open must follow before
                // anything is added.
                PdfWriter.GetInstance(document, new FileStream(nomeArquivo, FileMode.Create));
                document.Open();

                // Slip counter starting at 1. Slips 3, 6, 9 and so on close their page: they skip
                // the dashed cut line and are followed by NewPage. With 7 records the pages hold
                // slips 1-3, 4-6 and 7.
                int cont = 1;
                foreach (var item in listaObj)
                {
                    // Point the shared field at this slip's record so the helpers below draw it.
                    obj = item;

                    // Each slip is header, title row, optional customer blocks, purchase figures,
                    // then the value row.
                    GetCabecalho();
                    GetTituloDupliacata();

                    // The customer blocks are drawn only for records that ask for them; the other
                    // sections are drawn either way.
                    if (obj.comCliente)
                    {
                        GetPessoaGeral();
                        GetPessoaEndereco();
                        GetPessoaContato();
                    }

                    GetInfoDuplicata();

                    if (cont % 3 == 0)
                    {
                        GetValorDuplicata(false);

                        document.NewPage();
                    }
                    else
                        GetValorDuplicata(true);

                    cont++;
                }
            }
            catch (Exception ex)
            {
                // Every exception in the build lands here: the user sees the message and the
                // method returns null instead of the path.
                MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nFECHE OS ARQUIVOS PDF ABERTOS E TENTE NOVAMENTE\n\nERRO: " + ex.Message);
                erro = true;
            }
            finally
            {
                // Closing writes out the PDF; it runs on both success and failure.
                document.Close();
            }

            if (erro)
                return null;

            // acao 0 does nothing more here; the caller gets the path and handles the file itself.
            if (acao == 0)
            {

            }
            else if (acao == 1)//Mostrar em uma pagina do navegador padão
            {
                // Hands the path to the shell, which opens it in the program registered for PDF
                // files.
                Process.Start(nomeArquivo);
            }
            else if (acao == 2)//Imprirmir PDF sem abrir
            {
                // Prints without showing the file, then deletes it, so the path returned below no
                // longer points at an existing file.
                UtilPDF.PrintPDFs(nomeArquivo);
                File.Delete(nomeArquivo);
            }

            return nomeArquivo;
        }

        /// <summary>
        /// Builds the full report for one record. The order on the page is header, title, optional
        /// customer blocks, seller/partner row, optional notice box, the totals row, and then the
        /// item list. A returns section is added when objItensDev has entries, a promissory note
        /// page when comPromissoria is set, and a receipt page when comRecibo is set. objItens must
        /// not be null. The acao handling and return value match ImprimirDuplicata.
        /// </summary>
        public string ImprimirRelat(ImpressaoRelatPDFDado obj, List<ImpressaoItensPDFDado> objItens, int acao, List<ImpressaoItensPDFDado> objItensDev)
        {
            // Store the inputs first; the helpers read only these fields.
            this.obj = obj;
            this.objItens = objItens;
            this.objItensDev = objItensDev;

            string diretorio = Util.GetDiretorioTemp();
            string nomeArquivo = diretorio + "\\Relat" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            bool erro = false;

            try
            {
                PdfWriter.GetInstance(document, new FileStream(nomeArquivo, FileMode.Create));
                document.Open();

                GetCabecalho();
                GetTitulo();

                if (obj.comCliente)
                {
                    GetPessoaGeral();
                    GetPessoaEndereco();
                    GetPessoaContato();
                }

                GetVendParcObs();

                //Quadro Aviso
                if (obj.comQuadroAviso && (!String.IsNullOrEmpty(obj.infoEmp) || !String.IsNullOrEmpty(obj.infoCli)))
                    GetQuadro();

                // The totals row is drawn above the item table, not below it.
                GetTotais();
                GetItens();

                // Null and empty lists both skip the returns section, but GetTotais still switches
                // its first header to "PRODUTOS" for an empty non-null list.
                if (objItensDev != null && objItensDev.Any())
                {
                    GetTituloDev();
                    GetItensDev();
                }

                //Promissoria
                if (obj.comPromissoria)
                {
                    // The promissory note starts on a fresh page, and its four helpers must run in
                    // this order to stack due date, number and amount, payee, then the body.
                    document.NewPage();

                    GetPromissoria1();
                    GetPromissoria2();
                    GetPromissoria3();
                    GetPromissoria4();
                }

                //Recibo
                if (obj.comRecibo)
                {
                    // The receipt also gets its own page, after the promissory note when both
                    // flags are set.
                    document.NewPage();
                    GetRecibo1();
                    GetRecibo2();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nFECHE OS ARQUIVOS PDF ABERTOS E TENTE NOVAMENTE\n\nERRO: " + ex.Message);
                erro = true;
            }
            finally
            {
                document.Close();
            }

            if (erro)
                return null;

            if (acao == 0)
            {

            }
            else if (acao == 1)//Mostrar em uma pagina do navegador padão
            {
                Process.Start(nomeArquivo);
            }
            else if (acao == 2)//Imprirmir PDF sem abrir
            {
                UtilPDF.PrintPDFs(nomeArquivo);
                File.Delete(nomeArquivo);
            }

            return nomeArquivo;
        }

        /// <summary>
        /// Builds a receipt from free text under the standard header and title. With duasVias a
        /// blank spacer and a second full copy follow in the same flow, with no forced page break.
        /// objItens is stored but none of the helpers called here read it. acao and the return
        /// value work as in the other print methods.
        /// </summary>
        public string ImprimirRecibo(ImpressaoRelatPDFDado obj, List<ImpressaoItensPDFDado> objItens, string texto, int acao, bool duasVias)
        {
            // GetCabecalho and GetTitulo read this record, so it must be stored before the
            // document is built.
            this.obj = obj;
            this.objItens = objItens;

            string diretorio = Util.GetDiretorioTemp();
            string nomeArquivo = diretorio + "\\Relat" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            bool erro = false;

            try
            {
                PdfWriter.GetInstance(document, new FileStream(nomeArquivo, FileMode.Create));
                document.Open();

                //Cabecalho
                GetCabecalho();

                //Titulo
                GetTitulo();

                //Recibo
                GetReciboVenda1(texto);

                if (duasVias)
                {
                    //Dar espaçamento para corte
                    GetEspacamento();

                    //Cabecalho
                    GetCabecalho();

                    //Titulo
                    GetTitulo();

                    //Recibo
                    GetReciboVenda1(texto);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nFECHE OS ARQUIVOS PDF ABERTOS E TENTE NOVAMENTE\n\nERRO: " + ex.Message);
                erro = true;
            }
            finally
            {
                document.Close();
            }

            if (erro)
                return null;

            if (acao == 0)
            {

            }
            else if (acao == 1)//Mostrar em uma pagina do navegador padão
            {
                Process.Start(nomeArquivo);
            }
            else if (acao == 2)//Imprirmir PDF sem abrir
            {
                UtilPDF.PrintPDFs(nomeArquivo);
                File.Delete(nomeArquivo);
            }

            return nomeArquivo;
        }

        /// <summary>
        /// Adds one collection notice. A non-empty cabecalho becomes a bold centred line and a
        /// non-empty texto becomes left-aligned body text, each in its own borderless one-column
        /// table. When both are empty nothing is added.
        /// </summary>
        public void GetAvisoCobranca(string texto, string cabecalho)
        {
            if (!String.IsNullOrEmpty(cabecalho))
            {
                PdfPTable table2 = new PdfPTable(1);
                table2.DefaultCell.Border = 0;
                table2.TotalWidth = GetTamanhoPagina(document);
                table2.SetWidths(new float[] { 1 });
                table2.LockedWidth = true;

                // The leading and trailing newlines put a blank line above and below the heading
                // inside its cell.
                Chunk cc1d = new Chunk("\n" + cabecalho + "\n", fontePromissoriaNegrito);
                Phrase frase2 = new Phrase(cc1d);
                PdfPCell cell2 = new PdfPCell(frase2);
                cell2.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                cell2.Border = 0;
                table2.AddCell(cell2);

                document.Add(table2);
            }

            if (!String.IsNullOrEmpty(texto))
            {
                PdfPTable table2 = new PdfPTable(1);
                table2.DefaultCell.Border = 0;
                table2.TotalWidth = GetTamanhoPagina(document);
                table2.SetWidths(new float[] { 1 });
                table2.LockedWidth = true;

                // The leading newline separates the body from the heading or from the notice
                // before it.
                Chunk cc1d = new Chunk("\n" + texto, fontePromissoria);
                Phrase frase2 = new Phrase(cc1d);
                PdfPCell cell2 = new PdfPCell(frase2);
                cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                cell2.Border = 0;
                table2.AddCell(cell2);

                document.Add(table2);
            }
        }

        /// <summary>
        /// Prints one notice per string and starts a new page after every vias notices (3 by
        /// default). Unlike the other print methods there is no acao: on success the file is always
        /// opened through the shell, and on failure the result is null. None of the helpers used
        /// here read obj or objItens.
        /// </summary>
        public string ImprimirAvisoCobranca(List<string> listaTexto, int vias = 3, string cabecalho = "")
        {
            obj = this.obj;
            objItens = this.objItens;

            string diretorio = Util.GetDiretorioTemp();
            string nomeArquivo = diretorio + "\\Relat" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            bool erro = false;

            try
            {
                // As in ImprimirDuplicata, an empty list is reported before the document opens.
                if (!listaTexto.Any())
                    throw new Exception("NADA PARA IMPRIMIR");
                PdfWriter.GetInstance(document, new FileStream(nomeArquivo, FileMode.Create));
                document.Open();

                int cont = 1;
                foreach (var item in listaTexto)
                {
                    GetAvisoCobranca(item, cabecalho);

                    // With vias 3 and 7 texts, NewPage runs after the 3rd and the 6th, so the
                    // pages hold 3, 3 and 1 notices. cont starts at 1, so the first notice never
                    // triggers a break.
                    if (cont != 0 && cont % vias == 0)
                        document.NewPage();

                    cont++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nFECHE OS ARQUIVOS PDF ABERTOS E TENTE NOVAMENTE\n\nERRO: " + ex.Message);
                erro = true;
            }
            finally
            {
                document.Close();
            }

            if (erro)
                return null;

            // Opened with the shell every time; there is no branch that only keeps the file or
            // prints it.
            Process.Start(nomeArquivo);

            return nomeArquivo;
        }

        /// <summary>
        /// Adds the free receipt text as one left-aligned borderless cell across the page; the
        /// leading newline leaves a blank line under the title row.
        /// </summary>
        public void GetReciboVenda1(string texto)
        {
            PdfPTable tb1 = new PdfPTable(1);
            tb1.DefaultCell.Border = 0;
            tb1.TotalWidth = GetTamanhoPagina(document);
            tb1.SetWidths(new float[] { 1 });
            tb1.LockedWidth = true;
            Chunk ch1 = new Chunk("\n" + texto, fontePromissoria);
            Phrase fs1 = new Phrase(ch1);
            PdfPCell c1 = new PdfPCell(fs1);
            c1.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            c1.Border = 0;
            tb1.AddCell(c1);

            document.Add(tb1);
        }

        /// <summary>
        /// Builds a page holding only the promissory note, with no report header. Amount, company,
        /// customer and date all come from the stored record. acao and the return value work as in
        /// the other print methods.
        /// </summary>
        public string ImprimirPromissoria(ImpressaoRelatPDFDado obj, List<ImpressaoItensPDFDado> objItens, int acao)
        {
            this.obj = obj;
            this.objItens = objItens;

            string diretorio = Util.GetDiretorioTemp();
            string nomeArquivo = diretorio + "\\Relat" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            bool erro = false;

            try
            {
                PdfWriter.GetInstance(document, new FileStream(nomeArquivo, FileMode.Create));
                document.Open();

                //Promissoria
                GetPromissoria1();
                GetPromissoria2();
                GetPromissoria3();
                GetPromissoria4();
            }
            catch (Exception ex)
            {
                MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nFECHE OS ARQUIVOS PDF ABERTOS E TENTE NOVAMENTE\n\nERRO: " + ex.Message);
                erro = true;
            }
            finally
            {
                document.Close();
            }

            if (erro)
                return null;

            if (acao == 0)
            {

            }
            else if (acao == 1)//Mostrar em uma pagina do navegador padão
            {
                Process.Start(nomeArquivo);
            }
            else if (acao == 2)//Imprirmir PDF sem abrir
            {
                UtilPDF.PrintPDFs(nomeArquivo);
                File.Delete(nomeArquivo);
            }

            return nomeArquivo;
        }

        /// <summary>
        /// Builds a page holding only the receipt (GetRecibo1 then GetRecibo2) from the stored
        /// record, with the same acao handling as the other print methods.
        /// </summary>
        public string ImprimirRecibo(ImpressaoRelatPDFDado obj, List<ImpressaoItensPDFDado> objItens, int acao)
        {
            this.obj = obj;
            this.objItens = objItens;

            string diretorio = Util.GetDiretorioTemp();
            string nomeArquivo = diretorio + "\\Relat" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            bool erro = false;

            try
            {
                PdfWriter.GetInstance(document, new FileStream(nomeArquivo, FileMode.Create));
                document.Open();

                GetRecibo1();
                GetRecibo2();
            }
            catch (Exception ex)
            {
                MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nFECHE OS ARQUIVOS PDF ABERTOS E TENTE NOVAMENTE\n\nERRO: " + ex.Message);
                erro = true;
            }
            finally
            {
                document.Close();
            }

            if (erro)
                return null;

            if (acao == 0)
            {

            }
            else if (acao == 1)//Mostrar em uma pagina do navegador padão
            {
                Process.Start(nomeArquivo);
            }
            else if (acao == 2)//Imprirmir PDF sem abrir
            {
                UtilPDF.PrintPDFs(nomeArquivo);
                File.Delete(nomeArquivo);
            }

            return nomeArquivo;
        }

        /// <summary>
        /// Draws the notice box: a two-column bordered table with the titles in the first row and
        /// the texts in the second, company on the left and customer on the right. It is only
        /// called when at least one of the two texts is non-empty; the empty side is still drawn as
        /// an empty cell.
        /// </summary>
        private void GetQuadro()
        {
            PdfPTable table = new PdfPTable(2);
            table.SpacingBefore = 5f;
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            // Equal weights give each side half of the 555-point width.
            table.SetWidths(new float[] { 1.0f, 1.0f });
            table.LockedWidth = true;

            PdfPCell cell2 = new PdfPCell(new Phrase(obj.tituloInfoEmp, fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Cliente
            PdfPCell cell3 = new PdfPCell(new Phrase(obj.tituloInfoCli, fontePrincTitulo));
            cell3.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(obj.infoEmp, fontePrinc));
            cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4);

            //Cliente
            PdfPCell cell5 = new PdfPCell(new Phrase(obj.infoCli, fontePrinc));
            cell5.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell5);

            document.Add(table);
        }

        /// <summary>
        /// Draws the returns summary row. It shows the summed quantity and value of objItensDev,
        /// and a balance equal to the returned value minus the sale total. With a sale of 150.00
        /// and returns of 200.00 the balance is 50.00; with returns of 100.00 it is -50.00, printed
        /// in the culture's negative currency format. objItensDev must be non-null here.
        /// </summary>
        public void GetTituloDev()
        {
            PdfPTable table = null;

            table = new PdfPTable(4);
            // Weights 2:1:1:1 give the label column 2/5 of the width (222 points) and 111 points
            // to each figure.
            table.SetWidths(new float[] { 2.0f, 1.0f, 1.0f, 1.0f });
            table.SpacingBefore = 25f;
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.LockedWidth = true;

            // obj.total is used as the sale value; the item lines are not re-added.
            var valorVenda = obj.total;

            var valorDevolucao = objItensDev.Sum(it => it.total);
            var qtdDevolucao = objItensDev.Sum(it => it.qtd);

            // Positive when more was returned than sold, negative when the sale was larger.
            var diferenca = valorDevolucao - valorVenda;

            PdfPCell cell2 = new PdfPCell(new Phrase("TROCAS", fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase("Qtd.:", fontePrincTitulo));
            cell3.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase("Total:", fontePrincTitulo));
            cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4);

            if (diferenca > 0)
            {
                PdfPCell cell5 = new PdfPCell(new Phrase("Saldo:", fontePrincTitulo));
                cell5.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell5);
            }
            else
            {
                PdfPCell cell5 = new PdfPCell(new Phrase("Saldo:", fontePrincTitulo));
                cell5.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell5);
            }

            // The value row starts with an empty cell under the "TROCAS" label so the figures line
            // up with their headers.
            PdfPCell cell2d = new PdfPCell(new Phrase("", fontePrinc));
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            // "n3" always shows three decimals in the current culture, so 2.5 prints as 2.500 or
            // 2,500 depending on the machine's settings.
            PdfPCell cell3d = new PdfPCell(new Phrase(qtdDevolucao.ToString("n3"), fontePrinc));
            cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell3d);

            // "c2" uses the current culture's currency symbol and separators.
            PdfPCell cell4d = new PdfPCell(new Phrase(valorDevolucao.ToString("c2"), fontePrinc));
            cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4d);

            PdfPCell cell5d = new PdfPCell(new Phrase(diferenca.ToString("c2"), fontePrinc));
            cell5d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell5d);

            document.Add(table);
        }

        /// <summary>
        /// Lists the returned items with the same six columns and formatting as GetItens, but reads
        /// objItensDev.
        /// </summary>
        private void GetItensDev()
        {
            PdfPTable table = new PdfPTable(6);
            table.SpacingBefore = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            // The weights add to 12, so the description column gets 5/12 of 555 points (about 231)
            // and the number column only 0.5/12 (about 23).
            table.SetWidths(new float[] { 0.5f, 2.0f, 5.0f, 1.5f, 1.5f, 1.5f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("Num", fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase("Código", fontePrincTitulo));
            cell3.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase("Descrição", fontePrincTitulo));
            cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4);

            PdfPCell cell6 = new PdfPCell(new Phrase("Qtd.", fontePrincTitulo));
            cell6.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell6);

            PdfPCell cell7 = new PdfPCell(new Phrase("V.Unit.", fontePrincTitulo));
            cell7.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell7);

            // Only the header text depends on custo; the row values below come from item.total
            // either way.
            if (obj.custo)
            {
                PdfPCell cell8 = new PdfPCell(new Phrase("Total Custo", fontePrincTitulo));
                cell8.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell8);
            }
            else
            {
                PdfPCell cell8 = new PdfPCell(new Phrase("Total", fontePrincTitulo));
                cell8.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell8);
            }

            foreach (var item in objItensDev)
            {
                // Pads the item number to three digits: 7 prints as 007, while 1234 keeps all four
                // digits.
                PdfPCell cell2d = new PdfPCell(new Phrase(item.num.ToString("000"), fontePrinc));
                cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell2d);

                PdfPCell cell3d = new PdfPCell(new Phrase(item.codigo, fontePrinc));
                cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell3d);

                string desc = item.descricao;

                // An item note goes on its own line inside the description cell, prefixed with an
                // arrow.
                if (!String.IsNullOrEmpty(item.obs))
                    desc += "\n  => " + item.obs;

                PdfPCell cell4d = new PdfPCell(new Phrase(desc, fontePrinc));
                cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                table.AddCell(cell4d);

                PdfPCell cell5d = new PdfPCell(new Phrase(item.qtd.ToString("n3"), fontePrinc));
                cell5d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell5d);

                PdfPCell cell6d = new PdfPCell(new Phrase(item.vUnit.ToString("c2"), fontePrinc));
                cell6d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell6d);

                PdfPCell cel18d = new PdfPCell(new Phrase(item.total.ToString("c2"), fontePrincTitulo));
                cel18d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cel18d);
            }

            document.Add(table);
        }

        /// <summary>
        /// Lists the sale items as a bordered six-column table. The header row has number, code,
        /// description, quantity, unit price and a total column whose label follows obj.custo; then
        /// comes one row per item in list order.
        /// </summary>
        private void GetItens()
        {
            PdfPTable table = new PdfPTable(6);
            table.SpacingBefore = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 0.5f, 2.0f, 5.0f, 1.5f, 1.5f, 1.5f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("Num", fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase("Código", fontePrincTitulo));
            cell3.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase("Descrição", fontePrincTitulo));
            cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4);

            PdfPCell cell6 = new PdfPCell(new Phrase("Qtd.", fontePrincTitulo));
            cell6.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell6);

            PdfPCell cell7 = new PdfPCell(new Phrase("V.Unit.", fontePrincTitulo));
            cell7.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell7);

            if (obj.custo)
            {
                PdfPCell cell8 = new PdfPCell(new Phrase("Total Custo", fontePrincTitulo));
                cell8.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell8);
            }
            else
            {
                PdfPCell cell8 = new PdfPCell(new Phrase("Total", fontePrincTitulo));
                cell8.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell8);
            }


            // An empty list still draws the header row; a null list throws and ends the whole
            // print in the catch of the caller.
            foreach (var item in objItens)
            {
                PdfPCell cell2d = new PdfPCell(new Phrase(item.num.ToString("000"), fontePrinc));
                cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell2d);

                PdfPCell cell3d = new PdfPCell(new Phrase(item.codigo, fontePrinc));
                cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell3d);

                string desc = item.descricao;

                if (!String.IsNullOrEmpty(item.obs))
                    desc += "\n  => " + item.obs;

                // Long descriptions and notes wrap inside the cell, which makes that row taller.
                PdfPCell cell4d = new PdfPCell(new Phrase(desc, fontePrinc));
                cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                table.AddCell(cell4d);

                PdfPCell cell5d = new PdfPCell(new Phrase(item.qtd.ToString("n3"), fontePrinc));
                cell5d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell5d);

                PdfPCell cell6d = new PdfPCell(new Phrase(item.vUnit.ToString("c2"), fontePrinc));
                cell6d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell6d);

                // The line total is set in the bold title font to stand out from the other values.
                PdfPCell cel18d = new PdfPCell(new Phrase(item.total.ToString("c2"), fontePrincTitulo));
                cel18d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cel18d);
            }

            document.Add(table);
        }

        /// <summary>
        /// Draws the totals row. For tipo 3 or 4 the table has three columns: label, quantity and
        /// total. Otherwise it has six, adding subtotal, surcharge and discount between quantity
        /// and total. The header row and the value row are built under the same tipo checks, so the
        /// cell counts always match the column count.
        /// </summary>
        private void GetTotais()
        {
            PdfPTable table = null;
            if (obj.tipo == 3 || obj.tipo == 4)
            {
                // Weights 7:1:1 leave 7/9 of 555 points (about 432) for the first column and about
                // 62 points for each figure.
                table = new PdfPTable(3);
                table.SetWidths(new float[] { 7.0f, 1.0f, 1.0f });
            }
            else
            {
                table = new PdfPTable(6);
                // Weights 3:1:1:1:1:1 give the first column 3/8 of the width (about 208 points)
                // and about 69 points to each figure.
                table.SetWidths(new float[] { 3.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f });
            }

            table.SpacingBefore = 5f;
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.LockedWidth = true;

            //Titulo
            if (objItensDev != null)
            {
                PdfPCell cell27 = new PdfPCell(new Phrase("PRODUTOS", fontePrincTitulo));
                cell27.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell27);
            }
            else
            {
                PdfPCell cell27 = new PdfPCell(new Phrase("Assinatura Cliente", fontePrincTitulo));
                cell27.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell27);
            }

            PdfPCell cell28 = new PdfPCell(new Phrase("Qtd.", fontePrincTitulo));
            cell28.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell28);

            if (obj.tipo == 3 || obj.tipo == 4)
            {

            }
            else
            {
                PdfPCell cell29 = new PdfPCell(new Phrase("Sub-Total", fontePrincTitulo));
                cell29.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell29);

                PdfPCell cell210 = new PdfPCell(new Phrase("Acréscimo", fontePrincTitulo));
                cell210.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell210);

                PdfPCell cell211 = new PdfPCell(new Phrase("Desconto", fontePrincTitulo));
                cell211.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell211);
            }

            if (obj.custo)
            {
                PdfPCell cell2T = new PdfPCell(new Phrase("Total Custo", fontePrincTitulo));
                cell2T.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell2T);
            }
            else
            {
                PdfPCell cell2T = new PdfPCell(new Phrase("Total", fontePrincTitulo));
                cell2T.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell2T);
            }

            // The first value cell is left empty; under the signature header this is the space
            // where the customer signs.
            PdfPCell cell2d = new PdfPCell(new Phrase("", fontePrinc));
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            // The quantity is summed from the item list, while the money values come from fields
            // on obj, so the two can disagree if the record and the list differ.
            var qtd = objItens.Sum(it => it.qtd);
            PdfPCell cell3d = new PdfPCell(new Phrase(qtd.ToString("n3"), fontePrinc));
            cell3d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell3d);

            if (obj.tipo == 3 || obj.tipo == 4)
            {

            }
            else
            {
                PdfPCell cell4d = new PdfPCell(new Phrase(obj.subTotal.ToString("c2"), fontePrinc));
                cell4d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell4d);

                PdfPCell cell5d = new PdfPCell(new Phrase(obj.acrescimo.ToString("c2"), fontePrinc));
                cell5d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell5d);

                PdfPCell cell6d = new PdfPCell(new Phrase(obj.desconto.ToString("c2"), fontePrinc));
                cell6d.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell6d);
            }

            // The total is set in bold as the final cell of the row.
            PdfPCell cell7d2 = new PdfPCell(new Phrase(obj.total.ToString("c2"), fontePrincTitulo));
            cell7d2.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell7d2);

            document.Add(table);
        }

        /// <summary>
        /// Draws the seller row. For tipo 3 or 4 it has two columns: seller and finish date.
        /// Otherwise it has three: seller, partner, and a third column chosen by tipo (0 payment, 1
        /// validity in days, 2 reference). For a tipo outside 0 to 4 no third cell is added, so the
        /// header row is one cell short and the value cells fill it in turn; CompleteRow pads
        /// whatever row is left open.
        /// </summary>
        private void GetVendParcObs()
        {
            PdfPTable table = null;

            if (obj.tipo == 3 || obj.tipo == 4)
            {
                table = new PdfPTable(2);
                // Weights 4:1 give the seller 444 points and the date 111 points.
                table.SetWidths(new float[] { 4.0f, 1.0f });
            }
            else
            {
                table = new PdfPTable(3);
                table.SetWidths(new float[] { 1.0f, 1.0f, 1.0f });
            }

            table.SpacingBefore = 5f;
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.LockedWidth = true;

            PdfPCell cell2 = new PdfPCell(new Phrase("Vendedor", fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            if (obj.tipo == 3 || obj.tipo == 4)
            {

            }
            else
            {
                PdfPCell cell3 = new PdfPCell(new Phrase("Parceiro", fontePrincTitulo));
                cell3.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell3);
            }

            // Header and value cells for the third column follow the same tipo chain, so every
            // supported tipo adds one header and one value.
            if (obj.tipo == 0)
            {
                PdfPCell cell4 = new PdfPCell(new Phrase("Pagamento", fontePrincTitulo));
                cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4);
            }
            else if (obj.tipo == 1)
            {
                PdfPCell cell4 = new PdfPCell(new Phrase("Validade (DIAS)", fontePrincTitulo));
                cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4);
            }
            else if (obj.tipo == 2)
            {
                PdfPCell cell4 = new PdfPCell(new Phrase("Referência", fontePrincTitulo));
                cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4);
            }
            else if (obj.tipo == 3 || obj.tipo == 4)
            {
                PdfPCell cell4 = new PdfPCell(new Phrase("Data Finalizada", fontePrincTitulo));
                cell4.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4);
            }

            PdfPCell cell2d = new PdfPCell(new Phrase(obj.vendedor, fontePrinc));
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            if (obj.tipo == 3 || obj.tipo == 4)
            {

            }
            else
            {
                PdfPCell cell3d = new PdfPCell(new Phrase(obj.parceiro, fontePrinc));
                cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell3d);
            }

            if (obj.tipo == 0)
            {
                PdfPCell cell4d = new PdfPCell(new Phrase(obj.pagamento, fontePrinc));
                cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4d);
            }
            else if (obj.tipo == 1)
            {
                // The validity is printed as a number of days in the larger bold Courier face to
                // make it stand out.
                PdfPCell cell4d = new PdfPCell(new Phrase(obj.validade.ToString() + " DIA(S)", fonteValidade));
                cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4d);
            }
            else if (obj.tipo == 2)
            {
                PdfPCell cell4d = new PdfPCell(new Phrase(obj.referencia, fontePrinc));
                cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell4d);
            }
            else if (obj.tipo == 3 || obj.tipo == 4)
            {
                // With no finished date the second row has only the seller cell; CompleteRow
                // below fills it so the seller is still printed.
                if (obj.dataFinalizada.HasValue)
                {
                    PdfPCell cell4d = new PdfPCell(new Phrase(obj.dataFinalizada.Value.ToString("dd/MM/yyyy HH:mm"), fontePrincTitulo));
                    cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.AddCell(cell4d);
                }
            }

            // The note is added only when the record asks for it and the text is non-empty; it
            // spans all three columns of the three-column layout.
            if (obj.comObs && !String.IsNullOrEmpty(obj.obs))
            {
                PdfPCell cellOObs = new PdfPCell(new Phrase(obj.obs, fonteAviso));
                cellOObs.Colspan = 3;
                cellOObs.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cellOObs);
            }

            // iText draws only complete rows, so this fills any open row with default cells and
            // keeps its content from being dropped.
            table.CompleteRow();
            document.Add(table);
        }

        /// <summary>
        /// Draws the contact person, phone and e-mail as a borderless three-column block: labels on
        /// top, values below, in three equal 185-point columns.
        /// </summary>
        public void GetPessoaContato()
        {
            PdfPTable table = new PdfPTable(3);
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f, 1.0f, 1.0f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("Pessoa Contato", fontePrincTitulo));
            cell2.Border = 0;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Titulo
            PdfPCell cell8 = new PdfPCell(new Phrase("Telefone", fontePrincTitulo));
            cell8.Border = 0;
            cell8.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8);

            //Titulo
            PdfPCell cell9 = new PdfPCell(new Phrase("E-Mail", fontePrincTitulo));
            cell9.Border = 0;
            cell9.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9);

            //Nome
            PdfPCell cell2d = new PdfPCell(new Phrase(obj.pessoaContatoPessoa, fontePrinc));
            cell2d.Border = 0;
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            PdfPCell cell8v = new PdfPCell(new Phrase(obj.telefonePessoa, fontePrinc));
            cell8v.Border = 0;
            cell8v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8v);

            PdfPCell cell9v = new PdfPCell(new Phrase(obj.emailPessoa, fontePrinc));
            cell9v.Border = 0;
            cell9v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9v);

            document.Add(table);
        }

        /// <summary>
        /// Draws the address, district and city as a borderless block. The 6:2:2 weights give the
        /// address 333 points and the other two 111 each.
        /// </summary>
        public void GetPessoaEndereco()
        {
            PdfPTable table = new PdfPTable(3);
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 6.0f, 2.0f, 2.0f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("Endereço", fontePrincTitulo));
            cell2.Border = 0;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Titulo
            PdfPCell cell8 = new PdfPCell(new Phrase("Bairro", fontePrincTitulo));
            cell8.Border = 0;
            cell8.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8);

            //Titulo
            PdfPCell cell9 = new PdfPCell(new Phrase("Cidade", fontePrincTitulo));
            cell9.Border = 0;
            cell9.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9);

            PdfPCell cell2d = new PdfPCell(new Phrase(obj.enderecoPessoa, fontePrinc));
            cell2d.Border = 0;
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            PdfPCell cell8v = new PdfPCell(new Phrase(obj.bairroPessoa, fontePrinc));
            cell8v.Border = 0;
            cell8v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8v);

            PdfPCell cell9v = new PdfPCell(new Phrase(obj.cidadePessoa, fontePrinc));
            cell9v.Border = 0;
            cell9v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9v);

            document.Add(table);
        }

        /// <summary>
        /// Draws the customer id, document and name as a borderless block with widths in the ratio
        /// 1:2:8 (about 50, 101 and 404 points).
        /// </summary>
        public void GetPessoaGeral()
        {
            PdfPTable table = new PdfPTable(3);
            table.SpacingBefore = 5f;
            table.DefaultCell.Border = 0;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f, 2.0f, 8.0f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("ID", fontePrincTitulo));
            cell2.Border = 0;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Titulo
            PdfPCell cell8 = new PdfPCell(new Phrase("Documento", fontePrincTitulo));
            cell8.Border = 0;
            cell8.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8);

            //Titulo
            PdfPCell cell9 = new PdfPCell(new Phrase("Nome", fontePrincTitulo));
            cell9.Border = 0;
            cell9.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9);

            // The id is padded to four digits, so 42 prints as 0042.
            PdfPCell cell2d = new PdfPCell(new Phrase(obj.idPessoa.ToString("0000"), fontePrinc));
            cell2d.Border = 0;
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            PdfPCell cell8v = new PdfPCell(new Phrase(obj.docPessoa, fontePrinc));
            cell8v.Border = 0;
            cell8v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8v);

            //Nome
            PdfPCell cell9v = new PdfPCell(new Phrase(obj.nomePessoa, fontePrinc));
            cell9v.Border = 0;
            cell9v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9v);

            document.Add(table);
        }

        /// <summary>
        /// Draws the page header: logo on the left (2/5 of the width, 222 points) and the header
        /// text on the right (333 points).
        /// </summary>
        public void GetCabecalho()
        {
            PdfPTable table = new PdfPTable(2);
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 2.0f, 3.0f });
            table.LockedWidth = true;

            //Logo ou Img
            if (obj.logo == null)
                table.AddCell("");
            else
            {
                //Logo ou Img
                Image imgPDF = Image.GetInstance(obj.logo);
                // The logo is forced to 180 by 60 points whatever its own proportions are.
                imgPDF.ScaleAbsolute(180, 60);
                PdfPCell cell = new PdfPCell(imgPDF);
                cell.Border = 0;
                table.AddCell(cell);
            }

            //CABECALHO
            Chunk cca = new Chunk(obj.cabecalho, fonte);
            Phrase fcab = new Phrase(cca);
            PdfPCell cabecalho = new PdfPCell(fcab);
            cabecalho.Border = 0;
            table.AddCell(cabecalho);

            document.Add(table);
        }

        /// <summary>
        /// Adds blank vertical space: a row of three single-space cells and a full-width
        /// single-space row, all without borders. ImprimirRecibo uses it as the gap between the two
        /// copies.
        /// </summary>
        public void GetEspacamento()
        {
            PdfPTable table = new PdfPTable(3);
            table.DefaultCell.Border = 0;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f, 2.0f, 1.0f });
            table.LockedWidth = true;

            PdfPCell cell2 = new PdfPCell(new Phrase(" ", fonteTitulo));
            cell2.Border = 0;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(" ", fonteTitulo));
            cell3.Border = 0;
            cell3.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(" ", fonteTitulo));
            cell4.Border = 0;
            cell4.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(" ", fonteAviso));
            cell5.Border = 0;
            cell5.Colspan = 3;
            cell5.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(cell5);

            document.Add(table);
        }

        /// <summary>
        /// Draws the title row: the IDU on the left, the title in the centre and the date on the
        /// right, with the fiscal notice below spanning all three columns.
        /// </summary>
        public void GetTitulo()
        {
            PdfPTable table = new PdfPTable(3);
            table.DefaultCell.Border = 0;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f, 2.0f, 1.0f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("IDU: " + obj.idu, fonteTitulo));
            cell2.Border = 0;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Titulo
            PdfPCell cell3 = new PdfPCell(new Phrase(obj.titulo, fonteTitulo));
            cell3.Border = 0;
            cell3.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(cell3);

            //Data Relat
            if (obj.total == 0)
            {
                PdfPCell cell4 = new PdfPCell(new Phrase("DATA: ____________", fonteTitulo));
                cell4.Border = 0;
                cell4.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell4);
            }
            else
            {
                PdfPCell cell4 = new PdfPCell(new Phrase("DATA: " + obj.dataRelat.ToString("dd/MM/yyyy HH:mm"), fonteTitulo));
                cell4.Border = 0;
                cell4.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(cell4);
            }

            //Aviso DFe
            PdfPCell cell5 = new PdfPCell(new Phrase(obj.msgFiscal, fonteAviso));
            cell5.Colspan = 3;
            cell5.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(cell5);

            document.Add(table);
        }

        /// <summary>
        /// Draws the purchase figures of one duplicate slip in five equal 111-point columns:
        /// purchase date, subtotal, discount, surcharge and the "Total Compra" value. That last
        /// value is taken from obj.totalCusto, not obj.total.
        /// </summary>
        private void GetInfoDuplicata()
        {
            PdfPTable table = null;

            table = new PdfPTable(5);
            table.SetWidths(new float[] { 2.0f, 2.0f, 2.0f, 2.0f, 2.0f });
            table.SpacingBefore = 5f;
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.LockedWidth = true;

            //Display Titulo

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("Data Compra", fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            PdfPCell cell2T = new PdfPCell(new Phrase("Sub-Total", fontePrincTitulo));
            cell2T.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2T);

            PdfPCell cell29 = new PdfPCell(new Phrase("Desconto", fontePrincTitulo));
            cell29.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell29);

            PdfPCell cell210 = new PdfPCell(new Phrase("Acrescimo", fontePrincTitulo));
            cell210.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell210);

            PdfPCell cell2T2 = new PdfPCell(new Phrase("Total Compra", fontePrincTitulo));
            cell2T2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2T2);

            //Display Info

            if (obj.dataFinalizada != null)
            {
                PdfPCell cell3d = new PdfPCell(new Phrase((obj.dataFinalizada ?? DateTime.Now).ToString("dd/MM/yy"), fontePrinc));
                cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell3d);
            }
            else
            {
                PdfPCell cell3d = new PdfPCell(new Phrase("", fontePrinc));
                cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(cell3d);
            }

            PdfPCell cell4d = new PdfPCell(new Phrase(obj.subTotal.ToString("c2"), fontePrinc));
            cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4d);

            PdfPCell cell5d = new PdfPCell(new Phrase(obj.desconto.ToString("c2"), fontePrinc));
            cell5d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell5d);

            PdfPCell cell6d = new PdfPCell(new Phrase(obj.acrescimo.ToString("c2"), fontePrinc));
            cell6d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell6d);

            PdfPCell cell7d2 = new PdfPCell(new Phrase(obj.totalCusto.ToString("c2"), fontePrinc));
            cell7d2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell7d2);

            document.Add(table);
        }

        /// <summary>
        /// Draws the payment row of a duplicate slip: an empty signature cell, the due date from
        /// dataRelat, the value from obj.total and the amount in words. With comDivisao a dashed
        /// cut line follows to separate it from the next slip on the same page.
        /// </summary>
        private void GetValorDuplicata(bool comDivisao)
        {
            PdfPTable table = null;

            table = new PdfPTable(4);
            // Weights 3:2:2:5 give the amount in words 5/12 of the width (about 231 points) and
            // the signature 3/12 (about 139 points).
            table.SetWidths(new float[] { 3.0f, 2.0f, 2.0f, 5.0f });
            table.SpacingBefore = 5f;
            table.SpacingAfter = 5f;
            table.TotalWidth = GetTamanhoPagina(document);
            table.LockedWidth = true;

            //Display Titulo

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("ASSINATURA", fontePrincTitulo));
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            PdfPCell cell29 = new PdfPCell(new Phrase("VENCIMENTO", fontePrincTitulo));
            cell29.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell29);

            PdfPCell cell210 = new PdfPCell(new Phrase("VALOR PARCELA", fontePrincTitulo));
            cell210.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell210);

            PdfPCell cell2T2 = new PdfPCell(new Phrase("VALOR POR EXTENÇO", fontePrincTitulo));
            cell2T2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2T2);

            //Display Info

            PdfPCell cell3d = new PdfPCell(new Phrase("", fontePrinc));
            cell3d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell3d);

            PdfPCell cell4d = new PdfPCell(new Phrase(obj.dataRelat.ToString("dd/MM/yyyy"), fonteDuplicata));
            cell4d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell4d);

            PdfPCell cell5d = new PdfPCell(new Phrase(obj.total.ToString("c2"), fonteDuplicata));
            cell5d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell5d);

            PdfPCell cell6d = new PdfPCell(new Phrase(obj.valorExtenso, fontePrinc));
            cell6d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell6d);

            document.Add(table);

            if (comDivisao)
            {
                // This table sets no TotalWidth, so it uses iText's default percentage width
                // rather than the locked page width of the other tables.
                PdfPTable tabledivisao = new PdfPTable(1);
                tabledivisao.SetWidths(new float[] { 1.0f });
                tabledivisao.SpacingAfter = 5f;
                tabledivisao.DefaultCell.Border = 0;

                PdfPCell cellDivisao = new PdfPCell(new Phrase("-----------------------------------------------------------------------------------------", fonteAviso));
                cellDivisao.Colspan = 1;
                cellDivisao.Border = 0;
                cellDivisao.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                tabledivisao.AddCell(cellDivisao);

                document.Add(tabledivisao);
            }
        }

        /// <summary>
        /// Draws a four-column customer block (id, document, phone, name) for slips, with widths in
        /// the ratio 1:2:2:8 and the id padded to four digits as in GetPessoaGeral.
        /// </summary>
        public void GetPessoaGeralDuplicata()
        {
            PdfPTable table = new PdfPTable(4);
            table.SpacingBefore = 5f;
            table.DefaultCell.Border = 0;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f, 2.0f, 2.0f, 8.0f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("ID", fontePrincTitulo));
            cell2.Border = 0;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Titulo
            PdfPCell cell8 = new PdfPCell(new Phrase("Documento", fontePrincTitulo));
            cell8.Border = 0;
            cell8.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8);

            //Titulo
            PdfPCell cellTelefone = new PdfPCell(new Phrase("Telefone", fontePrincTitulo));
            cellTelefone.Border = 0;
            cellTelefone.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cellTelefone);

            //Titulo
            PdfPCell cell9 = new PdfPCell(new Phrase("Nome", fontePrincTitulo));
            cell9.Border = 0;
            cell9.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9);

            PdfPCell cell2d = new PdfPCell(new Phrase(obj.idPessoa.ToString("0000"), fontePrinc));
            cell2d.Border = 0;
            cell2d.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2d);

            PdfPCell cell8v = new PdfPCell(new Phrase(obj.docPessoa, fontePrinc));
            cell8v.Border = 0;
            cell8v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell8v);

            PdfPCell cellTelefonev = new PdfPCell(new Phrase(obj.telefonePessoa, fontePrinc));
            cellTelefonev.Border = 0;
            cellTelefonev.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cellTelefonev);

            //Nome
            PdfPCell cell9v = new PdfPCell(new Phrase(obj.nomePessoa, fontePrinc));
            cell9v.Border = 0;
            cell9v.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell9v);

            document.Add(table);
        }

        /// <summary>
        /// Draws the slip's title row: number, title and date without the time.
        /// </summary>
        public void GetTituloDupliacata()
        {
            PdfPTable table = new PdfPTable(3);
            table.DefaultCell.Border = 0;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f, 2.0f, 1.0f });
            table.LockedWidth = true;

            //Titulo
            PdfPCell cell2 = new PdfPCell(new Phrase("N°: " + obj.idu, fonteTitulo));
            // Border value 2 is iText's bottom border, so each cell has only a line underneath it
            // and the row reads as an underlined heading.
            cell2.Border = 2;
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell2);

            //Titulo
            PdfPCell cell3 = new PdfPCell(new Phrase(obj.titulo, fonteTitulo));
            cell3.Border = 2;
            cell3.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(cell3);

            //Data Relat
            PdfPCell cell4 = new PdfPCell(new Phrase("DATA: " + obj.dataRelat.ToString("dd/MM/yyyy"), fonteTitulo));
            cell4.Border = 2;
            cell4.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(cell4);

            document.Add(table);
        }

        /// <summary>
        /// Draws the receipt's top row: the number on the left, "RECIBO" centred and the value on
        /// the right.
        /// </summary>
        public void GetRecibo1()
        {
            PdfPTable table1 = new PdfPTable(3);
            table1.DefaultCell.Border = 0;
            table1.TotalWidth = GetTamanhoPagina(document);
            table1.SetWidths(new float[] { 1.0f, 1.0f, 1.0f });
            table1.LockedWidth = true;

            Chunk c1 = new Chunk("RECIBO", fonteTitulo);
            Chunk c2 = new Chunk("N°: ", fonte);
            Chunk c3 = new Chunk(obj.idu, fonteTitulo);
            Chunk c4 = new Chunk("VALOR: ", fonte);
            Chunk c5 = new Chunk(obj.total.ToString("c2"), fonteTitulo);
            Phrase p1 = new Phrase(c1);
            PdfPCell cellc1 = new PdfPCell(p1);
            cellc1.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            cellc1.Border = 0;
            Phrase p2 = new Phrase(c2);
            p2.Add(c3);
            PdfPCell cellc2 = new PdfPCell(p2);
            cellc2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            cellc2.Border = 0;
            Phrase p3 = new Phrase(c4);
            p3.Add(c5);
            PdfPCell cellc3 = new PdfPCell(p3);
            cellc3.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cellc3.Border = 0;
            // The cells are added number, title, value, which is not the order they were built in;
            // this order is what puts "RECIBO" in the middle column.
            table1.AddCell(cellc2);
            table1.AddCell(cellc1);
            table1.AddCell(cellc3);

            document.Add(table1);
        }

        /// <summary>
        /// Draws the receipt body as one paragraph of chunks: payer, address, amount in words,
        /// purchase reference, place and date, signature line and the receiving company with its
        /// document. A missing name or address becomes a blank line to fill in by hand.
        /// </summary>
        public void GetRecibo2()
        {
            PdfPTable table1 = new PdfPTable(1);
            table1.DefaultCell.Border = 0;
            table1.TotalWidth = GetTamanhoPagina(document);
            table1.SetWidths(new float[] { 1.0f });
            table1.LockedWidth = true;

            Chunk c1 = new Chunk("\nRecebi (emos) de ", fonte);
            Chunk c2 = null;

            if (!String.IsNullOrEmpty(obj.nomePessoa))
                c2 = new Chunk(obj.nomePessoa + "\n\n", fonteTitulo);
            else
                c2 = new Chunk("_____________________________________________________________________\n\n", fonteTitulo);

            Chunk c3 = new Chunk("Endereço: ", fonte);
            Chunk c4 = null;

            if (!String.IsNullOrEmpty(obj.enderecoPessoa))
                c4 = new Chunk(obj.enderecoPessoa + "\n\n", fonteTitulo);
            else
                c4 = new Chunk("____________________________________________________________________________\n\n", fonteTitulo);

            Chunk c5 = new Chunk("A importância de ", fonte);
            // The amount in words is upper-cased; a null valorExtenso throws here, and the caller
            // turns that into the message box and a null result.
            Chunk c6 = new Chunk(obj.valorExtenso.ToUpper() + "\n\n", fonteTitulo);

            Chunk c7 = new Chunk("Referente a compra ", fonte);
            Chunk c8 = new Chunk(obj.idu + ", __________________________________________________\n\n", fonteTitulo);

            Chunk c9 = new Chunk("E para clareza firmo (amos) o presente.\n\n", fonte);
            // The day is padded to two digits and the month name comes from the current culture;
            // the place is left as a blank to write in.
            Chunk c10 = new Chunk("_________________, " + obj.dataRelat.Day.ToString("00") + " de " + obj.dataRelat.ToString("MMMM") + " de " + obj.dataRelat.Year + "\n\n\n", fonte);

            Chunk c11 = new Chunk("Assinatura: _______________________________________________________\n\n", fonte);

            Chunk c12 = new Chunk("Nome: ", fonte);
            Chunk c13 = new Chunk(obj.empresa, fonteTitulo);
            Chunk c14 = new Chunk("  CPF/CNPJ: ", fonte);
            Chunk c15 = new Chunk(obj.docEmpresa + "\n\n", fonteTitulo);

            // The chunks are joined in this order into one phrase, so the whole body wraps as a
            // single block within one cell.
            Phrase p1 = new Phrase(c1);
            p1.Add(c2);
            p1.Add(c3);
            p1.Add(c4);
            p1.Add(c5);
            p1.Add(c6);
            p1.Add(c7);
            p1.Add(c8);
            p1.Add(c9);
            p1.Add(c10);
            p1.Add(c11);
            p1.Add(c12);
            p1.Add(c13);
            p1.Add(c14);
            p1.Add(c15);

            PdfPCell cellc1 = new PdfPCell(p1);
            cellc1.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            cellc1.Border = 0;
            table1.AddCell(cellc1);

            document.Add(table1);
        }

        /// <summary>
        /// Draws the promissory note's due-date line right-aligned, as blanks to fill in by hand.
        /// </summary>
        public void GetPromissoria1()
        {
            PdfPTable table = new PdfPTable(1);
            table.DefaultCell.Border = 0;
            table.TotalWidth = GetTamanhoPagina(document);
            table.SetWidths(new float[] { 1.0f });
            table.LockedWidth = true;

            Chunk c1c = new Chunk("Vencimento: _______ de _________________________ de ____________", fontePromissoria);

            Phrase c1f = new Phrase(c1c);
            PdfPCell i1c = new PdfPCell(c1f);
            i1c.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            i1c.Border = 0;
            table.AddCell(i1c);

            document.Add(table);
        }

        /// <summary>
        /// Draws the note's large number and amount row: number on the left and amount on the
        /// right, each half the width.
        /// </summary>
        public void GetPromissoria2()
        {
            PdfPTable table1 = new PdfPTable(2);
            table1.DefaultCell.Border = 0;
            table1.TotalWidth = GetTamanhoPagina(document);
            table1.SetWidths(new float[] { 1.0f, 1.0f });
            table1.LockedWidth = true;

            Chunk c1 = new Chunk("\nN° ", fonteGradePromisoria);
            Chunk c2 = new Chunk(obj.idu, fonteGradePromisoria);

            Phrase p1 = new Phrase(c1);
            p1.Add(c2);
            PdfPCell cellc1 = new PdfPCell(p1);
            cellc1.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            cellc1.Border = 0;
            table1.AddCell(cellc1);

            Chunk c2C1 = new Chunk("\nR$ ", fonteGradePromisoria);
            // "n2" prints two decimals with the current culture's separators; the "R$" prefix is
            // written separately, not taken from the culture.
            Chunk c2C2 = new Chunk(obj.total.ToString("n2"), fonteGradePromisoria);

            Phrase p2 = new Phrase(c2C1);
            p2.Add(c2C2);
            PdfPCell cellc2 = new PdfPCell(p2);
            cellc2.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cellc2.Border = 0;
            table1.AddCell(cellc2);

            document.Add(table1);
        }

        /// <summary>
        /// Draws the payee line with the company name and its document number, followed by a blank
        /// line.
        /// </summary>
        public void GetPromissoria3()
        {
            PdfPTable table1 = new PdfPTable(1);
            table1.DefaultCell.Border = 0;
            table1.TotalWidth = GetTamanhoPagina(document);
            table1.SetWidths(new float[] { 1.0f });
            table1.LockedWidth = true;

            Chunk cC1 = new Chunk("\nAo(s) " + obj.empresa + "   ", fontePromissoria);
            Chunk cC2 = new Chunk("CPF/CNPJ: ", fonteTituloPromissoria);
            Chunk cC3 = new Chunk(obj.docEmpresa + "\n\n", fontePromissoria);

            Phrase p1 = new Phrase(cC1);
            p1.Add(cC2);
            p1.Add(cC3);
            PdfPCell cellc1 = new PdfPCell(p1);
            cellc1.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            cellc1.Border = 0;
            table1.AddCell(cellc1);

            document.Add(table1);
        }

        /// <summary>
        /// Draws the body of the note: the promise to pay with blanks for the payee and place, the
        /// amount in words, the issue date, then the issuer's name, document, address and signature
        /// line.
        /// </summary>
        public void GetPromissoria4()
        {
            PdfPTable table1 = new PdfPTable(1);
            table1.DefaultCell.Border = 0;
            table1.TotalWidth = GetTamanhoPagina(document);
            table1.SetWidths(new float[] { 1.0f });
            table1.LockedWidth = true;

            Chunk cC1 = new Chunk("pagar _____________________________________________________ por esta única via de ", fontePromissoria);
            Chunk cC2 = new Chunk("NOTA PROMISSÓRIA\n\n", fonteTituloPromissoria);
            Chunk cC3 = new Chunk("a __________________________________________________________________________________________\n\n", fontePromissoria);

            Chunk cc4 = new Chunk("OU A SUA ORDEM A QUANTIA DE ", fontePromissoria);
            // Upper-cases the amount in words; a null value throws, which ends the print in the
            // caller's catch.
            Chunk cc5 = new Chunk(obj.valorExtenso.ToUpper() + "\n\n", fonteTituloPromissoria);
            Chunk cc6 = new Chunk("em moeda corrente deste país pagável em: _____________________________________   ", fontePromissoria);

            Chunk c1C1c = new Chunk("Data de Emissão: ", fonteTituloPromissoria);
            Chunk c1C1v = new Chunk(obj.dataRelat.ToString("dd/MM/yyyy") + "\n\n", fontePromissoria);

            Chunk c1C2c = new Chunk("Nome do Emitente: ", fonteTituloPromissoria);
            Chunk c1C2v = new Chunk(obj.nomePessoa + "\n", fontePromissoria);

            Chunk c1C3c = new Chunk("CPF/CNPJ: ", fonteTituloPromissoria);
            Chunk c1C3v = null;

            // When docPessoa equals the literal compared here a blank line is printed in its
            // place; any other value is printed as it is, and a null prints as an empty line.
            if (obj.docPessoa == "000.000.000-00")
                c1C3v = new Chunk("______________________________\n", fontePromissoria);
            else
                c1C3v = new Chunk(obj.docPessoa + "\n", fontePromissoria);

            Chunk cout1C4 = new Chunk("Endereço: ", fonteTituloPromissoria);
            // The extra newlines leave room above the issuer's signature line.
            Chunk c1C4c = new Chunk(obj.enderecoPessoa + "\n\n\n", fontePromissoria);

            Chunk c1C5 = new Chunk("Assinatura do Emitente: _______________________________________________\n", fontePromissoria);

            // All chunks go into one phrase in this order, so the note body is a single wrapping
            // block within one cell.
            Phrase p1 = new Phrase(cC1);
            p1.Add(cC2);
            p1.Add(cC3);
            p1.Add(cc4);
            p1.Add(cc5);
            p1.Add(cc6);
            p1.Add(c1C1c);
            p1.Add(c1C1v);
            p1.Add(c1C2c);
            p1.Add(c1C2v);
            p1.Add(c1C3c);
            p1.Add(c1C3v);
            p1.Add(cout1C4);
            p1.Add(c1C4c);
            p1.Add(c1C5);
            PdfPCell cellc1 = new PdfPCell(p1);
            cellc1.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            cellc1.Border = 0;
            table1.AddCell(cellc1);

            document.Add(table1);
        }
    }
}

/*
 * Builds sheets of identification labels as a PDF from a JSON list of label records. Imprimir
 * deserializes the list, repeats each record by its quantity, and turns each copy into one
 * fixed-height cell of a three-column table holding name, place and type values followed by
 * company and phone. A column counter sets each cell's padding. A position counter flushes the
 * table to the page and starts a new page after every thirty cells. GetTamanhoPagina supplies the
 * table width, and once inside the try block the document is closed whether or not an error
 * occurs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf;
using System.IO;
using iTextSharp.text;
using Newtonsoft.Json;
using System.Diagnostics;

namespace TesteDll.ImpressaoPDF
{
    public class ImpressaoEtiquetaIdent
    {
        /// <summary>
        /// Left-pads texto so it sits roughly centred in maxPosicoes characters; null or empty
        /// input is treated as an empty string, and the right side is never padded.
        /// </summary>
        public static string centralizaTexto(string texto, int maxPosicoes)
        {
            string v = "";

            if (!string.IsNullOrEmpty(texto))
            {
                v = texto;
            }

            int tam = v.Length;
            // Integer division rounds the left gap down: for "abc" and 9, tam is 3, (9 - 3) / 2 is
            // 3 and totalGeral is 6, giving three spaces then "abc"; with 8 positions the gap of 5
            // gives 2 spaces.
            int totalGeral=tam + Convert.ToInt32((maxPosicoes - tam) / 2);
            
            // When texto is longer than maxPosicoes, totalGeral falls below its length and PadLeft
            // returns the text unchanged; 10 characters in 6 positions give totalGeral 10 + (-2) =
            // 8.
            return v.PadLeft(totalGeral, ' ');

        }

        /// <summary>
        /// Usable width between the margins, used by Imprimir as the table's locked width; with the
        /// 615-point page, right margin 0 and esquerda 20 it is 595 points.
        /// </summary>
        public static float GetTamanhoPagina(Document document)
        {
            return document.PageSize.Width - document.RightMargin - document.LeftMargin;
        }

         /// <summary>
         /// Writes every label to a new PDF in the temp folder, opens it with the default viewer
         /// and returns its path. Font sizes are in points; esquerda and topo are the left and top
         /// margins. On any error while building a message box is shown and null is returned.
         /// </summary>
         public static string Imprimir(string dados, 
            float fonteNome, 
            float fonteLocal, 
            float fonteTipo, 
            float fonteEmpresa, 
            float fonteTelefone, 
            float esquerda,
            float topo,
            bool colorido,
            bool alunoColegioSerie)
        {
            // Runs before the try block, so malformed JSON throws to the caller instead of showing
            // the message box; a JSON null gives a null list, which then fails inside the try at
            // the expansion loop.
            List<ImpressaoEtiquetaDado> listaEtiquetaDados = JsonConvert.DeserializeObject<List<ImpressaoEtiquetaDado>>(dados);
            // Custom 615 x 842 point page with left margin esquerda, top margin topo and zero
            // right and bottom margins.
            Document document = new Document(new iTextSharp.text.Rectangle(615, 842), esquerda, 0, topo, 0);
            // The name is stamped to the second, and FileMode.Create below replaces any file
            // already at that path.
            string arquivo = Util.GetDiretorioTemp() + "\\Eiquetas" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";

            try
            {
                // With colorido the bold labels are blue and the regular values red, otherwise
                // both are black; company and phone fonts always use black.
                BaseColor cor_color = BaseColor.BLACK;
                if (colorido)
                {
                    cor_color = BaseColor.BLUE;
                }

                BaseColor cor2_color = BaseColor.BLACK;
                if (colorido)
                {
                    cor2_color = BaseColor.RED;
                }

                BaseColor cor3_color = BaseColor.BLACK;

                // Built-in PDF font names; the name line uses fonteNome and the place and type
                // lines use fonteLocal, for both labels and values.
                Font fonteColoridoNome = FontFactory.GetFont("Times-Bold", fonteNome, cor_color);
                Font fonteColoridoColegio = FontFactory.GetFont("Times-Bold", fonteLocal, cor_color);                
                Font fontesColoridoSerie = FontFactory.GetFont("Times-Bold", fonteLocal, cor_color);                

                Font fontesColoridoNormal = FontFactory.GetFont("Times", fonteNome, cor2_color);
                Font fontesColoridoColegioNormal = FontFactory.GetFont("Times", fonteLocal, cor2_color);
                Font fontesColoridoSerieNormal = FontFactory.GetFont("Times", fonteLocal, cor2_color);                

                Font fontesEmpresa = FontFactory.GetFont("Courier", fonteEmpresa, cor3_color);
                Font fontesEmpresaSufixo = FontFactory.GetFont("Courier-Bold", fonteEmpresa, cor3_color);
                Font fontesTelefone = FontFactory.GetFont("Courier-Bold", fonteTelefone, cor3_color);

                // The writer must be attached before Open so the document's content is written to
                // this file.
                PdfWriter.GetInstance(document, new FileStream(arquivo, FileMode.Create));

                document.Open();

                // Fixed row height of 72 points, one inch, so ten rows take 720 of the page's 842
                // points.
                float height = 72.0f;

                // Three equal columns locked to the space between the margins; the same setup is
                // repeated for every new page.
                PdfPTable table = new PdfPTable(3);
                table.DefaultCell.Border = 0;
                table.TotalWidth = GetTamanhoPagina(document);
                table.SetWidths(new float[] { 1f, 1f, 1f });
                table.LockedWidth = true;

                List<ImpressaoEtiquetaDado> etiquetas = new List<ImpressaoEtiquetaDado>();

                // Each record is added quantidade times as the same object, so a quantity of 3
                // yields three identical labels and zero or a negative value yields none.
                foreach (var item in listaEtiquetaDados)
                {
                    for (int i = 0; i < item.quantidade; i++)
                    {
                        etiquetas.Add(item);
                    }
                }

                // The current thread culture drives ToTitleCase below; text is lower-cased first
                // because ToTitleCase leaves all-uppercase words as they are, so "ESCOLA CENTRAL"
                // becomes "Escola Central".
                System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                int colunaContador = 0;               

                int posicao = 0;

                foreach (var item in etiquetas)
                {
                    Chunk chunkAlunoLabel = new Chunk("Aluno(a): ", fonteColoridoNome);

                    // When alunoColegioSerie is false, each label chunk becomes empty and only the
                    // values print; the two checks below do the same for the place and type
                    // labels.
                    if (!alunoColegioSerie)
                    {
                        //adiciona espaço vazio
                        chunkAlunoLabel = new Chunk("", fonteColoridoNome);
                    }

                    // A null nome throws here, as do a null local, tipo or empresa below, and the
                    // catch then shows the message box and returns null for the whole batch.
                    Chunk chunkAluno = new Chunk(cultureInfo.TextInfo.ToTitleCase(item.nome.ToLower()) + "\n", fontesColoridoNormal);                    
                    Chunk chunkColegioLabel = new Chunk("Colégio: ", fonteColoridoColegio);

                    if (!alunoColegioSerie)
                    {
                        //adiciona espaço vazio
                        chunkColegioLabel = new Chunk("", fonteColoridoColegio);
                    }

                    Chunk chunkColegio = new Chunk(cultureInfo.TextInfo.ToTitleCase(item.local.ToLower()) + "\n", fontesColoridoColegioNormal);
                    Chunk chunkSerieLabel = new Chunk("Serie: ", fontesColoridoSerie);

                    if (!alunoColegioSerie)
                    {
                        //adiciona espaço vazio
                        chunkSerieLabel = new Chunk("", fontesColoridoSerie);
                    }

                    Chunk chunkSerie = new Chunk(cultureInfo.TextInfo.ToTitleCase(item.tipo.ToLower()) + "\n", fontesColoridoSerieNormal);    

                    int tfEmpresa = Convert.ToInt32(fonteEmpresa * 30 / 9);
                    int tamanhoTexto = Convert.ToInt32(fonteEmpresa * 30 / 9);

                    bool comSufixo = false;

                    // The check is case-sensitive; "Casa Lojinha" prints "Casa " in regular
                    // Courier, then "Lojinha" in bold ending the line, and the phone follows on
                    // the next line.
                    if (item.empresa.Contains("Lojinha"))
                    {
                        comSufixo = true;
                    }

                    // The leading line break leaves an empty line after the type line; Replace
                    // removes every occurrence of the suffix, while the bold suffix is added once.
                    Chunk chunkEmpresa = new Chunk("\n" + item.empresa.Replace("Lojinha", ""), fontesEmpresa);
                    Chunk chunkEmpresaSufixo = new Chunk("Lojinha\n", fontesEmpresaSufixo);
                    // Without the suffix, whose chunk ends the line, the phone starts its own line.
                    Chunk chunkTelefone = new Chunk((comSufixo ? "" : "\n") + item.telefone, fontesTelefone);

                    Phrase phrase = new Phrase(chunkAlunoLabel);
                    phrase.Add(chunkAluno);
                    phrase.Add(chunkColegioLabel);
                    phrase.Add(chunkColegio);
                    phrase.Add(chunkSerieLabel);
                    phrase.Add(chunkSerie);  

                    phrase.Add(chunkEmpresa);

                    if (comSufixo)
                    {
                        phrase.Add(chunkEmpresaSufixo);
                    }

                    phrase.Add(chunkTelefone);

                    PdfPCell cellLabelContador = new PdfPCell(phrase);

                    // Every cell gets 10 points of top padding; the first column has a 10-point
                    // left padding, the other two 15, and the third column no right padding.
                    if (colunaContador == 0)
                    {
                        cellLabelContador.PaddingLeft = 10;
                        cellLabelContador.PaddingRight = 10;
                        cellLabelContador.PaddingTop = 10;
                    }
                    else if (colunaContador == 1)
                    {
                        cellLabelContador.PaddingLeft = 15;
                        cellLabelContador.PaddingRight = 10;
                        cellLabelContador.PaddingTop = 10;
                    }
                    else if (colunaContador == 2)
                    {
                        cellLabelContador.PaddingLeft = 15;
                        cellLabelContador.PaddingRight = 0;
                        cellLabelContador.PaddingTop = 10;
                    }

                    // After the third column the counter goes to -1 so the increment at the end of
                    // the loop brings it back to 0, giving columns 0, 1, 2, 0, 1, 2.
                    if (colunaContador >= 2)
                    {
                        colunaContador = -1;
                    }

                    cellLabelContador.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    cellLabelContador.VerticalAlignment = PdfPCell.ALIGN_CENTER;
                    cellLabelContador.Border = PdfPCell.NO_BORDER;
                    // The fixed height keeps every label 72 points tall, so the cell does not grow
                    // to fit longer text.
                    cellLabelContador.FixedHeight = height;

                    table.AddCell(cellLabelContador);
                                    
                    // Checked before posicao is incremented, so the page ends after the 30th cell,
                    // ten full rows. Both counters restart at -1 so the increments below bring
                    // them to 0 for the first cell of the new page.
                    if (posicao == 29)
                    {
                        document.Add(table);
                        document.NewPage();

                        table = new PdfPTable(3);
                        table.DefaultCell.Border = 0;
                        table.TotalWidth = GetTamanhoPagina(document);
                        table.SetWidths(new float[] { 1f, 1f, 1f });
                        table.LockedWidth = true;

                        posicao = -1;
                        colunaContador = -1;
                    }           

                    colunaContador++;
                    posicao++;
                }

                // A PdfPTable only renders complete rows, so a last row with fewer than three
                // labels is completed with empty cells.
                table.CompleteRow();
                document.Add(table);
                
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("DIFICULDADE AO GERAR PDF\n\nERRO: " + ex.Message);
                return null;
            }
            finally
            {
                // Runs both on success and after the catch has chosen to return null, so the
                // document is closed and the file finished before it is opened below.
                document.Close();
                
            }            

            // Reached only when the whole file was written.
            Process.Start(arquivo);

            return arquivo;
        }
    }
}

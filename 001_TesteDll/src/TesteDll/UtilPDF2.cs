/*
 * Builds PDF documents with iTextSharp: a management report of fiscal notes grouped by model and
 * status, two label sheets with EAN-13 barcodes laid out in fixed grids, and a product listing
 * table. Each of the four generators takes an output path. When that path is null or empty, the
 * PDF goes into a MemoryStream that is returned still open; otherwise it is written to that file
 * and null is returned. The report is static and works from a JSON string. The label and listing
 * generators are instance methods that first set the page height field. The coordinate helpers
 * read that field to turn distances measured down from the top of the page into PDF coordinates,
 * which grow upward from the bottom. A helper called on an instance therefore uses whatever page
 * height a generator last set on it, or 820 before any.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Windows.Forms;
using TesteDll.MyModels;
using Newtonsoft.Json;
using System.Linq;

namespace TesteDll
{
    /// <summary>
    /// Holds one static report generator together with instance members that draw onto a page of a
    /// known height. The two float fields are the only instance state. The label and listing
    /// generators overwrite them, and Retangulo, the Texto overloads and the TextoQ overloads read
    /// the height to flip top-down y values into PDF coordinates.
    /// </summary>
    public class UtilPDF2
    {
        /// <summary>
        /// Page height in points, used by every coordinate helper as the line to flip against: with
        /// this default, a top-down y of 10 becomes 810 in PDF space. GerarEtiquetas80 and
        /// GerarEtiquetas30 set it to 839 and GerarRelacaoProdutos sets it to 800, and the value
        /// stays on the instance afterwards.
        /// </summary>
        private float alturaPg = 820;
        /// <summary>
        /// Page width in points. The generators set it to 600 and use it only to size their custom
        /// page rectangle; no helper reads it.
        /// </summary>
        private float larguraPg = 600;

        /// <summary>
        /// Needs no setup: the fields keep their defaults of 820 by 600 until a generator changes
        /// them.
        /// </summary>
        public UtilPDF2()
        { }

        /// <summary>
        /// Returns the report as a MemoryStream when diretorio is null or empty, or writes it to
        /// the file at diretorio and returns null. listaStr must be a JSON array of
        /// GerenciaNFeDado; an empty array gives a page with only the title and, if supplied, the
        /// totals table. Sections follow in a fixed order: model 59, 65 and 55 notes, each split
        /// into authorized (idStatus 100) and cancelled (idStatus 150), and finally linked notes.
        /// </summary>
        public static MemoryStream ImprimirRelatorioGerencial(string listaStr, string totCol1, string totCol2, string periodo, string diretorio)
        {

            // The list is deserialized once, and every section below filters this same list again.
            // If listaStr is the JSON literal null, lista is null and the first Any call further
            // down throws ArgumentNullException.
            var lista = JsonConvert.DeserializeObject<List<GerenciaNFeDado>>(listaStr);

            // The stream exists only in memory mode. In file mode m stays null, and that null is
            // what the method returns.
            MemoryStream m = null;
            if (String.IsNullOrEmpty(diretorio))
            {
                m = new MemoryStream();
            }

            // All five fonts are Courier family: bold 8 pt for column headings, totals rows and
            // the two totals strings; regular 8 pt for data cells; regular 7 pt for the last
            // column (CFOP or type); bold 12 pt for section titles; and bold 10 pt for the nature
            // subheadings.
            Font pdfP = new Font(FontFactory.GetFont("Courier-Bold").BaseFont, 8);

            Font pdfPMenor = new Font(FontFactory.GetFont("Courier").BaseFont, 8);
            Font pdfPMenor1 = new Font(FontFactory.GetFont("Courier").BaseFont, 7);
            Font pdfPTitulo = new Font(FontFactory.GetFont("Courier-Bold").BaseFont, 12);
            Font pdfPSubTitulo = new Font(FontFactory.GetFont("Courier-Bold").BaseFont, 10);

            // Relative widths for the 14 columns of every note table, in heading order. They sum
            // to 18, so on a 560-pt table one unit is about 31.1 pt: NÚMERO, EMISSÃO, PRODUTOS and
            // TOTAL get about 62.2 pt each and the other ten about 31.1 pt. The array length must
            // stay 14 to match the column count given to each PdfPTable, since SetWidths rejects
            // an array of another length.
            float[] widthsItens = new float[] { 2f, 1f, 2f, 1f, 2f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 2f, 1f };

            // The page is A4 with all margins at zero. The tables are locked to 560 pt, and
            // PdfPTable centres itself by default, which leaves roughly 17.6 pt on each side of
            // the 595-pt-wide page.
            using (Document doc = new Document(PageSize.A4, 0, 0, 0, 0))
            {
                PdfWriter writer = null;
                if (String.IsNullOrEmpty(diretorio))
                {
                    // In memory mode the writer targets m. CloseStream = false stops the
                    // document's Close from closing m, so the caller still gets a usable stream.
                    // Its Position is left at the end of the written bytes, so a reader has to
                    // rewind it first.
                    writer = PdfWriter.GetInstance(doc, m);
                    writer.CloseStream = false;
                }
                else
                {
                    // In file mode the writer gets a new FileStream that replaces any existing
                    // file. With CloseStream left at its default, that stream is closed together
                    // with the document.
                    writer = PdfWriter.GetInstance(doc, new FileStream(diretorio, FileMode.Create));
                }

                // The document must be opened before any Add call; iTextSharp refuses content on a
                // document that is not open.
                doc.Open();

                // The title sits in its own two-column table with one cell spanning both columns,
                // so it takes the full 560-pt width.
                PdfPTable tbPrincipal = new PdfPTable(2);
                tbPrincipal.TotalWidth = 560f;
                tbPrincipal.LockedWidth = true;
                float[] widthsPrincipal = new float[] { 1f, 1f };
                tbPrincipal.SetWidths(widthsPrincipal);
                // periodo is appended after a space. A null periodo simply adds nothing, because
                // string concatenation treats null as empty. HorizontalAlignment 1 below is
                // Element.ALIGN_CENTER.
                PdfPCell cell = new PdfPCell(new Phrase(new Chunk("RELATÓRIO GERÊNCIAL " + periodo, pdfPTitulo)));
                cell.Colspan = 2;
                cell.HorizontalAlignment = 1;
                tbPrincipal.AddCell(cell);

                doc.Add(tbPrincipal);


                // The totals block appears when at least one of the two strings is non-empty; when
                // both are null or empty there is no block at all. It consists of one heading cell
                // spanning both columns, followed by a single row holding totCol1 and totCol2 side
                // by side.
                if (!string.IsNullOrEmpty(totCol1) || !string.IsNullOrEmpty(totCol2)) {
                    PdfPTable tbTotais = new PdfPTable(2);
                    tbTotais.TotalWidth = 560f;
                    tbTotais.LockedWidth = true;
                    float[] widths = new float[] { 1f, 1f };
                    tbTotais.SetWidths(widths);
                    PdfPCell cellTot = new PdfPCell(new Phrase(new Chunk("TOTAIS", pdfPTitulo)));
                    cellTot.Colspan = 2;
                    cellTot.HorizontalAlignment = 1;
                    tbTotais.AddCell(cellTot);

                    tbTotais.AddCell(new Phrase(new Chunk(totCol1, pdfP)));
                    tbTotais.AddCell(new Phrase(new Chunk(totCol2, pdfP)));

                    doc.Add(tbTotais);
                }


                // Each section is emitted only when at least one note matches its filter, so a
                // section never appears with a heading and no rows. This one takes authorized
                // notes (idStatus 100) of model "59". The same filter is repeated in the nature
                // query and in the per-nature loop, and all three must be changed together.
                if (lista.Any(it=>it.idStatus == 100 && it.modelo == "59"))
                {

                    // Every row must receive exactly 14 cells. The title spans 14 columns, and the
                    // heading row, each data row and each totals row add 14 single cells.
                    // PdfPTable leaves out a row that is left short.
                    PdfPTable tbAutorizadas = new PdfPTable(14);
                    tbAutorizadas.TotalWidth = 560f;
                    tbAutorizadas.LockedWidth = true;

                    tbAutorizadas.SetWidths(widthsItens);

                    PdfPCell cellAA = new PdfPCell(new Phrase(new Chunk("AUTORIZADAS (59 SAT)", pdfPTitulo)));
                    cellAA.Colspan = 14;
                    cellAA.HorizontalAlignment = 1;
                    tbAutorizadas.AddCell(cellAA);

                    // Column headings are added through DefaultCell, which still has its normal
                    // borders at this point. The data rows below are borderless because
                    // DefaultCell.Border is cleared only afterwards.
                    tbAutorizadas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbAutorizadas.AddCell(new Phrase(new Chunk("CFOP", pdfP)));

                    // Distinct keeps the first occurrence of each value in the order it receives
                    // them, so the natures stay in the sorted order produced by OrderBy. Each
                    // nature becomes a subheading followed by its own notes and its own totals
                    // row.
                    var naturezas = lista.Where(it => it.idStatus == 100 && it.modelo == "59").OrderBy(it => it.natureza).Select(it => it.natureza).Distinct();

                    foreach (var itNat in naturezas)
                    {
                        // From here on, cells added through AddCell(Phrase) take DefaultCell's
                        // settings and get no border. Explicit PdfPCell objects, such as the
                        // subheading below, keep their own border.
                        tbAutorizadas.DefaultCell.Border = 0;
                        PdfPCell cellA = new PdfPCell(new Phrase(new Chunk(itNat, pdfPSubTitulo)));
                        cellA.Colspan = 14;
                        cellA.HorizontalAlignment = 1;
                        tbAutorizadas.AddCell(cellA);

                        // The accumulators are reset for each nature, so the totals row is a
                        // subtotal for that nature only; the section has no grand total. Example:
                        // two notes of one nature with totNota 100.00 and 50.50 give a TOTAL of
                        // 150.50, shown in the current culture's currency format.
                        decimal tota = 0, totp_a = 0, totic_a = 0, totst_a = 0, totip_a = 0, totdesc_a = 0, totdesp_a = 0, totfret_a = 0, totseg_a = 0;


                        // The full list is filtered again for every nature, so each note is
                        // visited once per nature in its section but added only under its own
                        // natureza.
                        foreach (var it in lista.Where(it => it.idStatus == 100 && it.modelo == "59" && it.natureza == itNat))
                        {
                            tota += it.totNota;
                            totp_a += it.totProdutos;
                            totic_a += it.totICMS;
                            totst_a += it.totICMSST;
                            totip_a += it.totIPI;
                            totdesc_a += it.totDesconto;
                            totdesp_a += it.totOutrasDespesas;
                            totfret_a += it.totFrete;
                            totseg_a += it.totSeguro;


                            // Cells follow the heading order exactly. The nine amount fields use
                            // the "c2" currency format of the current culture, and the CFOP text
                            // uses the 7-pt font so that it fits the narrow last column.
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                            tbAutorizadas.AddCell(new Phrase(new Chunk(it.cfops, pdfPMenor1)));
                        }

                        // The totals row lines up with the headings: the label under NÚMERO,
                        // blanks under SÉRIE, EMISSÃO and E/S, nine sums under PRODUTOS through
                        // TOTAL, and a blank under CFOP. The sums are listed in heading order,
                        // which differs from the order in which they are accumulated above.
                        tbAutorizadas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totp_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totic_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totst_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totdesc_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totdesp_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totfret_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totseg_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(totip_a.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk(tota.ToString("c2"), pdfP)));
                        tbAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                    }

                    // The whole table, covering all natures, is added in one call, and iTextSharp
                    // splits it over pages as needed.
                    doc.Add(tbAutorizadas);
                }

                // Cancelled model "59" notes (idStatus 150) form one flat list without nature
                // grouping, with a single totals row for the whole section. Its last column is
                // headed TIPO and shows each note's tipo field rather than cfops.
                if (lista.Any(it => it.idStatus == 150 && it.modelo == "59"))
                {
                    PdfPTable tbCanceladas = new PdfPTable(14);
                    tbCanceladas.TotalWidth = 560f;
                    tbCanceladas.LockedWidth = true;
                    tbCanceladas.SetWidths(widthsItens);

                    PdfPCell cellCC = new PdfPCell(new Phrase(new Chunk("CANCELADAS (59 SAT)", pdfPTitulo)));
                    cellCC.Colspan = 14;
                    cellCC.HorizontalAlignment = 1;
                    tbCanceladas.AddCell(cellCC);

                    tbCanceladas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("TIPO", pdfP)));

                    // Cleared after the headings, so the headings keep their borders while the
                    // data and totals rows have none.
                    tbCanceladas.DefaultCell.Border = 0;

                    // One set of accumulators covers the whole section. It is declared outside the
                    // loop, unlike the per-nature totals of the authorized sections.
                    decimal tot = 0, totp = 0, totic = 0, totst = 0, totip = 0, totdesc = 0, totdesp = 0, totfret = 0, totseg = 0;


                    foreach (var it in lista.Where(it => it.idStatus == 150 && it.modelo == "59"))
                    {
                        tot += it.totNota;
                        totp += it.totProdutos;
                        totic += it.totICMS;
                        totst += it.totICMSST;
                        totip += it.totIPI;
                        totdesc += it.totDesconto;
                        totdesp += it.totOutrasDespesas;
                        totfret += it.totFrete;
                        totseg += it.totSeguro;

                        // Same 14-cell order as the headings, ending with tipo in the 7-pt font.
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                        tbCanceladas.AddCell(new Phrase(new Chunk(it.tipo, pdfPMenor1)));
                    }

                    // The single section totals row uses the same layout as the per-nature rows: a
                    // label, three blanks, nine sums in heading order, and a blank under TIPO.
                    tbCanceladas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totp.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totic.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totst.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totdesc.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totdesp.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totfret.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totseg.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(totip.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk(tot.ToString("c2"), pdfP)));
                    tbCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));

                    doc.Add(tbCanceladas);

                }

                // Authorized model "65" notes, laid out like the authorized model "59" section:
                // sorted natures, each with its rows and its own subtotal.
                if (lista.Any(it => it.idStatus == 100 && it.modelo == "65"))
                {
                    PdfPTable tbNFCeAutorizadas = new PdfPTable(14);
                    tbNFCeAutorizadas.TotalWidth = 560f;
                    tbNFCeAutorizadas.LockedWidth = true;

                    tbNFCeAutorizadas.SetWidths(widthsItens);

                    PdfPCell cellBA = new PdfPCell(new Phrase(new Chunk("AUTORIZADAS (65 NFC-e)", pdfPTitulo)));
                    cellBA.Colspan = 14;
                    cellBA.HorizontalAlignment = 1;
                    tbNFCeAutorizadas.AddCell(cellBA);

                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("CFOP", pdfP)));

                    // The same ordering rule as above applies: the natures are sorted, then
                    // de-duplicated without losing that order.
                    var naturezasNFCe = lista.Where(it => it.idStatus == 100 && it.modelo == "65").OrderBy(it => it.natureza).Select(it => it.natureza).Distinct();

                    foreach (var itNat in naturezasNFCe)
                    {
                        tbNFCeAutorizadas.DefaultCell.Border = 0;
                        PdfPCell cellA = new PdfPCell(new Phrase(new Chunk(itNat, pdfPSubTitulo)));
                        cellA.Colspan = 14;
                        cellA.HorizontalAlignment = 1;
                        tbNFCeAutorizadas.AddCell(cellA);

                        decimal tota = 0, totp_a = 0, totic_a = 0, totst_a = 0, totip_a = 0, totdesc_a = 0, totdesp_a = 0, totfret_a = 0, totseg_a = 0;


                        // Only notes of the current nature are listed and summed under this
                        // subheading.
                        foreach (var it in lista.Where(it => it.idStatus == 100 && it.modelo == "65" && it.natureza == itNat))
                        {
                            tota += it.totNota;
                            totp_a += it.totProdutos;
                            totic_a += it.totICMS;
                            totst_a += it.totICMSST;
                            totip_a += it.totIPI;
                            totdesc_a += it.totDesconto;
                            totdesp_a += it.totOutrasDespesas;
                            totfret_a += it.totFrete;
                            totseg_a += it.totSeguro;


                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                            tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(it.cfops, pdfPMenor1)));
                        }

                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totp_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totic_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totst_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totdesc_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totdesp_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totfret_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totseg_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(totip_a.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk(tota.ToString("c2"), pdfP)));
                        tbNFCeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                    }

                    doc.Add(tbNFCeAutorizadas);
                }

                // Cancelled model "65" notes form one flat list with a single totals row. Unlike
                // the cancelled "59" section, the last column here is headed CFOP and shows cfops.
                if (lista.Any(it=> it.idStatus == 150 && it.modelo == "65"))
                {
                    PdfPTable tbNFCeCanceladas = new PdfPTable(14);
                    tbNFCeCanceladas.TotalWidth = 560f;
                    tbNFCeCanceladas.LockedWidth = true;
                    tbNFCeCanceladas.SetWidths(widthsItens);

                    PdfPCell cellDD = new PdfPCell(new Phrase(new Chunk("CANCELADAS (65 NFC-e)", pdfPTitulo)));
                    cellDD.Colspan = 14;
                    cellDD.HorizontalAlignment = 1;
                    tbNFCeCanceladas.AddCell(cellDD);

                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("CFOP", pdfP)));

                    tbNFCeCanceladas.DefaultCell.Border = 0;

                    decimal totn = 0, totpn = 0, toticn = 0, totstn = 0, totipn = 0, totdescn = 0, totdespn = 0, totfretn = 0, totsegn = 0;


                    // Every cancelled "65" note adds to the single set of section totals and gets
                    // one row.
                    foreach (var it in lista.Where(it => it.idStatus == 150 && it.modelo == "65"))
                    {
                        totn += it.totNota;
                        totpn += it.totProdutos;
                        toticn += it.totICMS;
                        totstn += it.totICMSST;
                        totipn += it.totIPI;
                        totdescn += it.totDesconto;
                        totdespn += it.totOutrasDespesas;
                        totfretn += it.totFrete;
                        totsegn += it.totSeguro;

                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                        tbNFCeCanceladas.AddCell(new Phrase(new Chunk(it.cfops, pdfPMenor1)));
                    }

                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totpn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(toticn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totstn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totdescn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totdespn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totfretn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totsegn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totipn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk(totn.ToString("c2"), pdfP)));
                    tbNFCeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));

                    doc.Add(tbNFCeCanceladas);
                }

                // list55 is a deferred query, and Any runs it only until it finds one match. The
                // nature query below filters lista again instead of reusing list55.
                var list55 = lista.Where(it => it.idStatus == 100 && it.modelo == "55");
                if (list55.Any())
                {


                    PdfPTable tbNFeAutorizadas = new PdfPTable(14);
                    tbNFeAutorizadas.TotalWidth = 560f;
                    tbNFeAutorizadas.LockedWidth = true;

                    tbNFeAutorizadas.SetWidths(widthsItens);

                    // Authorized model "55" notes, grouped by nature like the other authorized
                    // sections.
                    PdfPCell cellAA = new PdfPCell(new Phrase(new Chunk("AUTORIZADAS (55 NF-e)", pdfPTitulo)));
                    cellAA.Colspan = 14;
                    cellAA.HorizontalAlignment = 1;
                    tbNFeAutorizadas.AddCell(cellAA);

                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbNFeAutorizadas.AddCell(new Phrase(new Chunk("CFOP", pdfP)));

                    var naturezas = lista.Where(it => it.idStatus == 100 && it.modelo == "55").OrderBy(it => it.natureza).Select(it => it.natureza).Distinct();

                    foreach (var itNat in naturezas)
                    {
                        tbNFeAutorizadas.DefaultCell.Border = 0;
                        PdfPCell cellA = new PdfPCell(new Phrase(new Chunk(itNat, pdfPSubTitulo)));
                        cellA.Colspan = 14;
                        cellA.HorizontalAlignment = 1;
                        tbNFeAutorizadas.AddCell(cellA);

                        decimal tota = 0, totp_a = 0, totic_a = 0, totst_a = 0, totip_a = 0, totdesc_a = 0, totdesp_a = 0, totfret_a = 0, totseg_a = 0;


                        // Rows and subtotal for the current nature among the authorized model "55"
                        // notes.
                        foreach (var it in lista.Where(it => it.idStatus == 100 && it.modelo == "55" && it.natureza == itNat))
                        {
                            tota += it.totNota;
                            totp_a += it.totProdutos;
                            totic_a += it.totICMS;
                            totst_a += it.totICMSST;
                            totip_a += it.totIPI;
                            totdesc_a += it.totDesconto;
                            totdesp_a += it.totOutrasDespesas;
                            totfret_a += it.totFrete;
                            totseg_a += it.totSeguro;
                            

                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                            tbNFeAutorizadas.AddCell(new Phrase(new Chunk(it.cfops, pdfPMenor1)));
                        }

                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totp_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totic_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totst_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totdesc_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totdesp_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totfret_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totseg_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(totip_a.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk(tota.ToString("c2"), pdfP)));
                        tbNFeAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                    }

                    doc.Add(tbNFeAutorizadas);
                }

                // Cancelled model "55" notes form one flat list, with CFOP as the last column and
                // one total for the section.
                if (lista.Any(it => it.idStatus == 150 && it.modelo == "55"))
                {

                    PdfPTable tbNFeCanceladas = new PdfPTable(14);
                    tbNFeCanceladas.TotalWidth = 560f;
                    tbNFeCanceladas.LockedWidth = true;
                    tbNFeCanceladas.SetWidths(widthsItens);

                    PdfPCell cellDD = new PdfPCell(new Phrase(new Chunk("CANCELADAS (55 NF-e)", pdfPTitulo)));
                    cellDD.Colspan = 14;
                    cellDD.HorizontalAlignment = 1;
                    tbNFeCanceladas.AddCell(cellDD);

                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("CFOP", pdfP)));

                    tbNFeCanceladas.DefaultCell.Border = 0;

                    decimal totn = 0, totpn = 0, toticn = 0, totstn = 0, totipn = 0, totdescn = 0, totdespn = 0, totfretn = 0, totsegn = 0;


                    // Each cancelled "55" note gets one row and adds to the section totals.
                    foreach (var it in lista.Where(it => it.idStatus == 150 && it.modelo == "55"))
                    {
                        totn += it.totNota;
                        totpn += it.totProdutos;
                        toticn += it.totICMS;
                        totstn += it.totICMSST;
                        totipn += it.totIPI;
                        totdescn += it.totDesconto;
                        totdespn += it.totOutrasDespesas;
                        totfretn += it.totFrete;
                        totsegn += it.totSeguro;

                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                        tbNFeCanceladas.AddCell(new Phrase(new Chunk(it.cfops, pdfPMenor1)));
                    }

                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totpn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(toticn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totstn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totdescn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totdespn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totfretn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totsegn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totipn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk(totn.ToString("c2"), pdfP)));
                    tbNFeCanceladas.AddCell(new Phrase(new Chunk("", pdfP)));

                    doc.Add(tbNFeCanceladas);

                }


                // Linked notes are selected by the vinculada flag and idStatus 100 alone, with no
                // model test. A linked note of model 59, 65 or 55 therefore also appears in its
                // model's authorized section, and its amounts count in both sections' totals.
                // Cancelled notes never enter this section.
                if (lista.Any(it => it.idStatus == 100 && it.vinculada))
                {

                    PdfPTable tbNFeVinculadasAutorizadas = new PdfPTable(14);
                    tbNFeVinculadasAutorizadas.TotalWidth = 560f;
                    tbNFeVinculadasAutorizadas.LockedWidth = true;

                    tbNFeVinculadasAutorizadas.SetWidths(widthsItens);

                    PdfPCell cellAA = new PdfPCell(new Phrase(new Chunk("VINCULADAS/REFERÊNCIADAS", pdfPTitulo)));
                    cellAA.Colspan = 14;
                    cellAA.HorizontalAlignment = 1;
                    tbNFeVinculadasAutorizadas.AddCell(cellAA);

                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("NÚMERO", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("SÉRIE", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("EMISSÃO", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("E/S", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("PRODUTOS", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("ICMS", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("ICMS ST", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("DESCONTO", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("OUTRAS DESP.", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("FRETE", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("SEGURO", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("IPI", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("TOTAL", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("CFOP", pdfP)));

                    // There is no nature grouping here. The headings keep their borders, and every
                    // later row, including the totals row, is borderless.
                    tbNFeVinculadasAutorizadas.DefaultCell.Border = 0;

                    // One set of totals covers all linked notes.
                    decimal tota = 0, totp_a = 0, totic_a = 0, totst_a = 0, totip_a = 0, totdesc_a = 0, totdesp_a = 0, totfret_a = 0, totseg_a = 0;


                    foreach (var it in lista.Where(it => it.idStatus == 100 && it.vinculada))
                    {
                        tota += it.totNota;
                        totp_a += it.totProdutos;
                        totic_a += it.totICMS;
                        totst_a += it.totICMSST;
                        totip_a += it.totIPI;
                        totdesc_a += it.totDesconto;
                        totdesp_a += it.totOutrasDespesas;
                        totfret_a += it.totFrete;
                        totseg_a += it.totSeguro;


                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.numero, pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.serie, pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.dataEmissao, pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.entradaSaida, pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totProdutos.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totICMS.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totICMSST.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totDesconto.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totOutrasDespesas.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totFrete.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totSeguro.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totIPI.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.totNota.ToString("c2"), pdfPMenor)));
                        tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(it.cfops, pdfPMenor1)));
                    }

                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("TOTAIS:", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totp_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totic_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totst_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totdesc_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totdesp_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totfret_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totseg_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(totip_a.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk(tota.ToString("c2"), pdfP)));
                    tbNFeVinculadasAutorizadas.AddCell(new Phrase(new Chunk("", pdfP)));

                    doc.Add(tbNFeVinculadasAutorizadas);
                }


                // Close writes the remaining PDF structure to the target. In file mode this also
                // closes the file; in memory mode m stays open because CloseStream was set to
                // false.
                doc.Close();
            }

            // The return value is non-null only in memory mode.
            return m;

        }
        /// <summary>
        /// Raises maxPosicao to posItem when posItem is larger, then subtracts the tolerance from
        /// the result. Example: maxPosicao 100, posItem 120 and tolerancia 5 give 115, and posItem
        /// 90 with the same values gives 95. The tolerance is subtracted in both cases.
        /// </summary>
        private static float AtualizaMaxPos(float maxPosicao, float posItem, float tolerancia)
        {

            if (posItem > maxPosicao)
            {
                maxPosicao = posItem;
            }
            return maxPosicao - tolerancia;
        }

        /// <summary>
        /// Plain maximum of the two positions: 100 and 120 give 120, and 100 and 90 give 100.
        /// </summary>
        private static float AtualizaMaxPos(float maxPosicao, float posItem)
        {
            if (posItem > maxPosicao) { 
                maxPosicao = posItem;
            }
            return maxPosicao;
        }

        /// <summary>
        /// Draws an outlined rectangle whose top-left corner is at x and at y measured down from
        /// the top of the page. PDF places rectangles by their lower-left corner with y growing
        /// upward, so the bottom edge is at alturaPg - y - altura; with the default height of 820,
        /// y 10 and altura 50 put it at 760. After stroking, the fill colour is set to black, and
        /// that setting carries over to later fills on cb.
        /// </summary>
        public void Retangulo(float x, float y, float largura, float altura, PdfContentByte cb)
        {
            cb.Rectangle(x, this.alturaPg - y - altura, largura, altura);
            cb.Stroke();
            cb.SetColorFill(BaseColor.BLACK);

        }

        /// <summary>
        /// Draws one run of Courier text starting at x, with the baseline alturaLinha below y,
        /// where y is measured from the top of the page. The text is cut short when its estimated
        /// width would pass largura. The estimate treats every character as pTamanho points wide. A
        /// null text is drawn as an empty string.
        /// </summary>
        public void Texto(float x, float y, float largura, string texto, int tamanhoFonte, PdfContentByte cb)
        {
            if (texto == null) { texto = ""; }
            float pTamanho = tamanhoFonte;
            // Sizes 12 and 6 use the fixed per-character widths 7.46 and 3.7 in the estimate.
            // Every other size uses the font size itself as the width of one character.
            if (tamanhoFonte == 12)
            {
                pTamanho = 7.46f;
            }
            else if (tamanhoFonte == 6)
            {
                pTamanho = 3.7f;
            }
            // alturaLinha is the font size times the number of '\n'-separated parts; for example,
            // "a\nb" at size 8 gives 16, so the baseline goes 16 points below y. The text is still
            // written by a single ShowText call, so the split only moves the baseline.
            float alturaLinha = tamanhoFonte;
            string[] linhas = texto.Split(new Char[] { '\n' });
            if (linhas.Length > 1)
            {
                alturaLinha = alturaLinha * linhas.Length;
            }

            // Estimated width is the number of characters times the per-character width. Example
            // at size 8 with largura 100: a 20-character text estimates 160, which is 60 over, so
            // qtReducao = Convert.ToInt32(60 / 8 = 7.5) = 8 and 12 characters remain, estimating
            // 96.
            float tamanhoCaracteres = (texto.Length * pTamanho);
            string textoReduzido = texto;
            if (tamanhoCaracteres > largura)
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbour, so 7.5 becomes 8 and 6.5 becomes 6. With an excess of 52 at size 8,
                // removing 6 characters leaves the estimate 4 points over largura.
                int qtReducao = Convert.ToInt32((tamanhoCaracteres - largura) / pTamanho);
                textoReduzido = textoReduzido.Substring(0, (texto.Length - qtReducao));
            }
            // The font must be set inside the BeginText/EndText pair before ShowText.
            // SetTextMatrix places the start of the baseline at x and at the flipped y.
            cb.BeginText();
            cb.SetFontAndSize(FontFactory.GetFont("Courier").BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, this.alturaPg - y - alturaLinha);
            cb.ShowText(textoReduzido);
            cb.EndText();
        }

        /// <summary>
        /// Same placement as the previous overload but with no width limit or truncation: the full
        /// string is written in Courier at tamanhoFonte, with the baseline lowered by one font size
        /// per '\n'-separated part.
        /// </summary>
        public void Texto(float x, float y, string texto, int tamanhoFonte, PdfContentByte cb)
        {
            float pTamanho = tamanhoFonte;
            float alturaLinha = pTamanho;
            string[] linhas = texto.Split(new Char[] { '\n' });
            if (linhas.Length > 1) { alturaLinha = alturaLinha * linhas.Length; }

            string textoReduzido = texto;
            cb.BeginText();
            cb.SetFontAndSize(FontFactory.GetFont("Courier").BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, this.alturaPg - y - alturaLinha);
            cb.ShowText(textoReduzido);
            cb.EndText();

        }

        /// <summary>
        /// Like the overload above, but the font is named by fonteN and resolved through
        /// FontFactory. A null text becomes an empty string.
        /// </summary>
        public void Texto(float x, float y, string texto, int tamanhoFonte, string fonteN, PdfContentByte cb)
        {
            if (texto == null) { texto = ""; }
            float pTamanho = tamanhoFonte;
            float alturaLinha = pTamanho;
            string[] linhas = texto.Split(new Char[] { '\n' });
            if (linhas.Length > 1) { alturaLinha = alturaLinha * linhas.Length; }

            string textoReduzido = texto;
            cb.BeginText();
            cb.SetFontAndSize(FontFactory.GetFont(fonteN).BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, this.alturaPg - y - alturaLinha);
            cb.ShowText(textoReduzido);
            cb.EndText();

        }

        /// <summary>
        /// The text is filled with cor; the previous fill colour is restored afterwards.
        /// </summary>
        public void TextoCor(float x, float y, string texto, int tamanhoFonte, string fonteN, BaseColor cor, PdfContentByte cb)
        {
            // A null text becomes an empty string, and the baseline drops by one font size per
            // '\n'-separated part, as in the other Texto overloads.
            if (texto == null) { texto = ""; }
            float pTamanho = tamanhoFonte;
            float alturaLinha = pTamanho;
            string[] linhas = texto.Split(new Char[] { '\n' });
            if (linhas.Length > 1) { alturaLinha = alturaLinha * linhas.Length; }

            string textoReduzido = texto;
            cb.SaveState();
            cb.BeginText();
            cb.SetColorFill(cor);
            // GetFont receives the colour, but only its BaseFont is used here, so the visible
            // colour comes from the SetColorFill call above.
            cb.SetFontAndSize(FontFactory.GetFont(fonteN, tamanhoFonte, cor).BaseFont, tamanhoFonte);
            cb.SetTextMatrix(x, this.alturaPg - y - alturaLinha);
            cb.ShowText(textoReduzido);
            cb.EndText();
            cb.RestoreState();
        }

        /// <summary>
        /// Lays out wrapping text in a column from x to x + largura. The column's top is at
        /// alturaPg - y - tamanhoFonte and its other edge at the page bottom (y 0); it uses a fixed
        /// 12-point leading and the given alignment. The method returns where the text ended, again
        /// measured down from the top. Example with alturaPg 839, y 50 and size 9: the top is 780,
        /// one line moves YLine to about 768, and the result is about 71, usable as the y of a
        /// following block.
        /// </summary>
        public float TextoQ(float x, float y, float largura, string texto, string fonteE, int alinhamento, int tamanhoFonte, PdfContentByte cb)
        {
            if (texto == null) { texto = ""; }
            float pTamanho = tamanhoFonte;
            float alturaLinha = pTamanho;
            string[] linhas = texto.Split(new Char[] { '\n' });

            string textoReduzido = texto;

            // Only the BaseFont of the named font is kept; the size comes from tamanhoFonte.
            Font fonte = new Font(FontFactory.GetFont(fonteE).BaseFont, tamanhoFonte);

            ColumnText columnText = new ColumnText(cb);
            Phrase textQ = new Phrase(new Chunk(textoReduzido, fonte));
            columnText.SetSimpleColumn(textQ, x, this.alturaPg - y - alturaLinha, x + largura, 0.0f, 12, alinhamento);
            columnText.Go();
            return alturaPg - columnText.YLine;
        }

        /// <summary>
        /// Same as the previous TextoQ but with espacamento as the leading. With size 6 and
        /// espacamento 5, for example, the lines of a wrapped text sit 5 points apart.
        /// </summary>
        public float TextoQ(float x, float y, float largura, string texto, string fonteE, int alinhamento, int tamanhoFonte, float espacamento, PdfContentByte cb)
        {
            if (texto == null) { texto = ""; }
            float pTamanho = tamanhoFonte;
            float alturaLinha = pTamanho;
            string[] linhas = texto.Split(new Char[] { '\n' });

            string textoReduzido = texto;

            Font fonte = new Font(FontFactory.GetFont(fonteE).BaseFont, tamanhoFonte);

            ColumnText columnText = new ColumnText(cb);
            Phrase textQ = new Phrase(new Chunk(textoReduzido, fonte));
            columnText.SetSimpleColumn(textQ, x, this.alturaPg - y - alturaLinha, x + largura, 0.0f, espacamento, alinhamento);
            columnText.Go();
            return alturaPg - columnText.YLine;
        }

        /// <summary>
        /// Same as the overload with a leading parameter, except that the colour is carried by the
        /// Font given to the Chunk rather than set on cb.
        /// </summary>
        public float TextoQCor(float x, float y, float largura, string texto, string fonteE, int alinhamento, int tamanhoFonte, float espacamento, BaseColor cor, PdfContentByte cb)
        {
            if (texto == null) { texto = ""; }
            float pTamanho = tamanhoFonte;
            float alturaLinha = pTamanho;
            string[] linhas = texto.Split(new Char[] { '\n' });

            string textoReduzido = texto;

            Font fonte = new Font(FontFactory.GetFont(fonteE).BaseFont, tamanhoFonte, Font.NORMAL, cor);

            ColumnText columnText = new ColumnText(cb);
            Phrase textQ = new Phrase(new Chunk(textoReduzido, fonte));
            columnText.SetSimpleColumn(textQ, x, this.alturaPg - y - alturaLinha, x + largura, 0.0f, espacamento, alinhamento);
            columnText.Go();
            return alturaPg - columnText.YLine;
        }

        /// <summary>
        /// Prints product labels four to a row and 20 rows to a page, on a 600 by 839 page. Each
        /// label has the optional logo, an EAN-13 barcode of codigo (or the code as text when
        /// making the barcode throws), up to 29 characters of descricao, and the right-aligned
        /// valor. An entry with quant n yields that many copies, and entries with quant zero or
        /// less are skipped. topo and esquerda shift the whole grid down and right. Returns the
        /// stream in memory mode, null in file mode, and null after a message box when there is
        /// nothing to print.
        /// </summary>
        public MemoryStream GerarEtiquetas80(byte[] logo, List<EtiquetaDado> listaEtiquetas, String diretorio, float topo, float esquerda)
        {

            MemoryStream m = null;
            if (String.IsNullOrEmpty(diretorio))
            {
                m = new MemoryStream();
            }

            // Set before the empty check, so even an early return leaves the instance's page
            // height at 839 for later helper calls.
            this.alturaPg = 839;
            this.larguraPg = 600;

            Image iTextImage = null;
            Image imgLogo = null;

            // The logo is parsed once, and each placement below takes its own copy of it.
            if (logo != null)
            {
                imgLogo = iTextSharp.text.Image.GetInstance(logo);
            }

            // Sum of the positive quantities, rounded by Convert.ToInt32 to the nearest integer.
            // An empty list, or one with only non-positive quantities, sums to 0. A total that
            // rounds to 0, such as a single quant of 0.4, is also treated as nothing to print.
            int qTotEtiquetas = Convert.ToInt32((listaEtiquetas.Where(it => it.quant > 0).Sum(it => it.quant)));

            if (qTotEtiquetas <= 0)
            {
                // The Windows Forms message box blocks until it is dismissed. The method then
                // returns before any document or file is created.
                MessageBox.Show("Nenhuma etiqueta para ser impressa");
                return null;
            }


            // Custom page of larguraPg by alturaPg with zero margins. Everything on it is placed
            // at absolute coordinates.
            using (Document document = new Document(new Rectangle(this.larguraPg, this.alturaPg), 0, 0, 0, 0))
            {

                PdfWriter writer = null;
                if (String.IsNullOrEmpty(diretorio))
                {
                    writer = PdfWriter.GetInstance(document, m);
                    writer.CloseStream = false;
                }
                else
                {
                    writer = PdfWriter.GetInstance(document, new FileStream(diretorio, FileMode.Create));
                }



                float U1 = 60f + topo; //primeira linha (de cima para baixo)
                // Horizontal layout of a label: the logo and description start at col, and the
                // barcode starts 30 pt further right at coluna1. X1Coluna2 = 135 is the distance
                // between label columns, so with esquerda 0 the four labels start at x 45, 180,
                // 315 and 450.
                float col = 45f + esquerda;
                float coluna1 = col + 30;
                // Offsets measured down from the top of the page, relative to the row base U1 (60
                // + topo): the description's top reference sits 8 pt higher than U1 and the
                // value's 13 pt higher. Rows are EspacoEtiquetaV = 35.5 pt apart.
                float U1ArqLogo = U1 - 8;
                float U1Valor = U1 - 13;
                float X1Coluna2 = 135f;
                float EspacoEtiquetaV = 35.50f;



                document.Open();

                // DirectContent draws at absolute positions regardless of the document's flow.
                // TextoQ and the barcode builder draw on it, while images go through document.Add
                // with absolute positions.
                PdfContentByte cb = writer.DirectContent;

                // Each entry is repeated quant times as the same object, so slot k of the grid
                // takes listaRepEtiquetas[k]. Example: entries A with quant 2 and B with quant 1
                // give A, A, B.
                List<EtiquetaDado> listaRepEtiquetas = new List<EtiquetaDado>();

                foreach (var it in listaEtiquetas)
                {
                    if (it.quant > 0)
                    {
                        for (int i = 0; i < it.quant; i++)
                        {
                            listaRepEtiquetas.Add(it);
                        }
                    }
                }

                // Top-down offset of the current row from the first row. It grows by
                // EspacoEtiquetaV per row and returns to 0 on a new page.
                float U1Start = 0;

                // A fractional quantity expands to its next whole number of entries, so the rows
                // are counted from the expanded list.
                qTotEtiquetas = listaRepEtiquetas.Count;

                // Rows are the label count divided by 4, rounded up. For example, 9 labels give 2
                // full rows plus 1 more, so 3 rows, and only the first slot of the last row is
                // filled.
                int qLinhasEtiquetas = Convert.ToInt32(qTotEtiquetas / 4);

                if ((qTotEtiquetas % 4) > 0)
                {
                    qLinhasEtiquetas++;
                }


                // Index of the next label. It advances after every slot, including the empty slots
                // of the last row, so it always equals row × 4 + slot.
                int iProduto = 0;

                for (var v = 0; v < qLinhasEtiquetas; v++)
                {
                    BarcodeEAN codEanCe = null;
                    Image iTextImgCe = null;

                    // Skips the slot when the expanded list has run out, which happens only in the
                    // last row.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            // Image.GetInstance on an existing Image makes a copy, so each placed
                            // logo carries its own size and position.
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);
                            // SetAbsolutePosition sets the lower-left corner in PDF coordinates.
                            // With topo 0 on the first row, the logo's bottom is at 839 - 57 =
                            // 782, and after scaling to 30 by 18 its top is at 800.
                            iTextImage.SetAbsolutePosition(col, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }

                        // A new EAN-13 encoder is made for every slot, with 12-pt bars and codigo
                        // passed as is.
                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;
                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;

                        try
                        {
                            // The barcode's lower-left corner lands at the flipped U1, 3 pt below
                            // the logo's bottom. If creating or adding the barcode throws, the
                            // catch prints codigo as 6-pt Courier text in its place, with its top
                            // 10 pt above the description's, so the label still shows the code.
                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);
                            iTextImgCe.SetAbsolutePosition(coluna1, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImgCe);
                        }
                        catch
                        {
                            this.TextoQ(coluna1, U1ArqLogo - 10 + U1Start, 62, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 6, 5,cb);
                        }

                        string desc1 = listaRepEtiquetas[iProduto].descricao;
                        if (desc1.Length > 29)
                        {
                            desc1 = desc1.Substring(0, 29);
                        }
                        this.TextoQ(col, U1ArqLogo + U1Start, 62, desc1, "Courier", Element.ALIGN_LEFT, 6, 5, cb);

                        // The value uses the 12-pt-leading TextoQ in 9-pt Courier-Bold,
                        // right-aligned in a 115-pt column from col. Its right edge is at col +
                        // 115, 20 pt short of the next label's col.
                        this.TextoQ(col, U1Valor + U1Start, 115, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 9, cb);
                    }
                    iProduto++;

                    // Second slot of the row: the same drawing shifted right by X1Coluna2, so with
                    // esquerda 0 the logo starts at 180 and the barcode at 210.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);
                            iTextImage.SetAbsolutePosition(col + X1Coluna2, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }

                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;
                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;

                        try
                        {
                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);
                            iTextImgCe.SetAbsolutePosition(coluna1 + X1Coluna2, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImgCe);
                        }
                        catch
                        {
                            this.TextoQ(coluna1 + X1Coluna2, U1ArqLogo - 10 + U1Start, 62, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 6, 5,cb);
                        }

                        string desc2 = listaRepEtiquetas[iProduto].descricao;
                        if (desc2.Length > 29)
                        {
                            desc2 = desc2.Substring(0, 29);
                        }
                        this.TextoQ(col + X1Coluna2, U1ArqLogo + U1Start, 62, desc2, "Courier", Element.ALIGN_LEFT, 6, 5, cb);

                        this.TextoQ(col + X1Coluna2, U1Valor + U1Start, 115, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 9, cb);
                    }
                    iProduto++;

                    // Third slot: shifted by twice X1Coluna2, putting the logo at 315 and the
                    // barcode at 345 with esquerda 0.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);

                            iTextImage.SetAbsolutePosition(col + X1Coluna2 * 2, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }

                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;
                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;

                        try
                        {
                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);
                            iTextImgCe.SetAbsolutePosition(coluna1 + X1Coluna2 * 2, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImgCe);
                        }
                        catch
                        {
                            this.TextoQ(coluna1 + X1Coluna2 * 2, U1ArqLogo - 10 + U1Start, 62, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 6, 5, cb);
                        }

                        string desc3 = listaRepEtiquetas[iProduto].descricao;
                        if (desc3.Length > 29)
                        {
                            desc3 = desc3.Substring(0, 29);
                        }
                        this.TextoQ(col + X1Coluna2 * 2, U1ArqLogo + U1Start, 62, desc3, "Courier", Element.ALIGN_LEFT, 6, 5, cb);

                        this.TextoQ(col + X1Coluna2 * 2, U1Valor + U1Start, 115, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 9, cb);
                    }
                    iProduto++;

                    // Fourth slot: shifted by three times X1Coluna2, putting the logo at 450 and
                    // the barcode at 480 with esquerda 0.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);
                            iTextImage.SetAbsolutePosition(col + X1Coluna2 * 3, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }

                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;
                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;

                        try
                        {
                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);
                            iTextImgCe.SetAbsolutePosition(coluna1 + X1Coluna2 * 3, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImgCe);
                        }
                        catch
                        {
                            this.TextoQ(coluna1 + X1Coluna2 * 3, U1ArqLogo - 10 + U1Start, 62, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 6, 5, cb);
                        }

                        string desc4 = listaRepEtiquetas[iProduto].descricao;
                        if (desc4.Length > 29)
                        {
                            desc4 = desc4.Substring(0, 29);
                        }
                        this.TextoQ(col + X1Coluna2 * 3, U1ArqLogo + U1Start, 62, desc4, "Courier", Element.ALIGN_LEFT, 6, 5, cb);

                        this.TextoQ(col + X1Coluna2 * 3, U1Valor + U1Start, 115, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 9, cb);
                    }
                    iProduto++;

                    // Number of rows drawn so far in the whole document, counting from 1.
                    int qInt = v + 1;

                    // Rows are 35.5 pt apart, and once U1Start reaches 355 (after 10 rows) each
                    // further row adds another 0.5 pt. Trace: the 11th row sits at 355.5 and the
                    // 12th at 391.5. From then on rows are 36 pt apart, so the 20th row lands at
                    // 679.5.
                    U1Start = U1Start + EspacoEtiquetaV;
                    if (U1Start >= (EspacoEtiquetaV * 10))
                    {
                        U1Start += 0.5f;
                    }

                    // After every 20th row a new page starts and the offset goes back to 0, so
                    // each page holds up to 80 labels.
                    if ((qInt % 20) == 0)
                    {
                        document.NewPage();
                        U1Start = 0;
                    }
                }
                // Closing finishes the PDF. In memory mode m stays open for the caller.
                document.Close();
            }

            return m;
        }

        /// <summary>
        /// Three labels per row and 10 rows per page, on the same 600 by 839 page, with the same
        /// stream and file rules, empty check and quantity expansion as GerarEtiquetas80. The
        /// labels are larger: descriptions in 12 pt cut to 44 characters, and unit and value in 16
        /// pt on one line.
        /// </summary>
        public MemoryStream GerarEtiquetas30(byte[] logo, List<EtiquetaDado> listaEtiquetas, string diretorio, float topo, float esquerda)
        {

            MemoryStream m = null;
            if (String.IsNullOrEmpty(diretorio))
            {
                m = new MemoryStream();
            }
            Image iTextImage = null;
            Image imgLogo = null;

            if (logo != null)
            {
                imgLogo = iTextSharp.text.Image.GetInstance(logo);
            }

            // Same rounded sum of positive quantities as in GerarEtiquetas80; a total of 0 shows
            // the message and returns null.
            int qTotEtiquetas = Convert.ToInt32((listaEtiquetas.Where(it => it.quant > 0).Sum(it => it.quant)));

            if (qTotEtiquetas <= 0)
            {
                MessageBox.Show("Nenhuma etiqueta para ser impressa");
                return null;
            }

            // Set only after the empty check, so an early return leaves the page-size fields
            // unchanged.
            this.alturaPg = 839;
            this.larguraPg = 600;

            using (Document document = new Document(new Rectangle(this.larguraPg, this.alturaPg), 0, 0, 0, 0))
            {

                PdfWriter writer = null;
                if (String.IsNullOrEmpty(diretorio))
                {
                    writer = PdfWriter.GetInstance(document, m);
                    writer.CloseStream = false;
                }
                else
                {
                    writer = PdfWriter.GetInstance(document, new FileStream(diretorio, FileMode.Create));
                }



                float U1 = 47f + topo; //primeira linha (de cima para baixo)
                // With esquerda 0, the three labels start at x 20, 219 and 418 (X1Coluna2 = 199
                // apart), and each barcode starts 60 pt to the right of its label's start.
                float col1 = 20f + esquerda;
                float X1Coluna1 = col1 + 60;
                // Offsets measured down from the top of the page, relative to U1: the
                // description's top reference is 12 pt above U1, and the unit and value line is 5
                // pt below it. Rows are 75 pt apart, so 10 rows span 750 pt of the 839-pt page.
                float U1ArqLogo = U1 - 12;
                float U1Valor = U1 + 5;
                float X1Coluna2 = 199f;
                float EspacoEtiquetaV = 75;



                document.Open();

                PdfContentByte cb = writer.DirectContent;

                // Same expansion as in GerarEtiquetas80: each positive entry is added quant times
                // as the same object.
                List<EtiquetaDado> listaRepEtiquetas = new List<EtiquetaDado>();

                foreach (var it in listaEtiquetas)
                {
                    if (it.quant > 0)
                    {
                        for (int i = 0; i < it.quant; i++)
                        {
                            listaRepEtiquetas.Add(it);
                        }
                    }
                }


                float U1Start = 0;

                // As above, the rows are counted from the expanded list.
                qTotEtiquetas = listaRepEtiquetas.Count;

                // Rows are the label count divided by 3, rounded up. For example, 7 labels give 3
                // rows, and the last row holds one label.
                int qLinhasEtiquetas = Convert.ToInt32(qTotEtiquetas / 3);

                if ((qTotEtiquetas % 3) > 0)
                {
                    qLinhasEtiquetas++;
                }


                // Advances after every slot, so it always equals row × 3 + slot.
                int iProduto = 0;

                for (var v = 0; v < (qLinhasEtiquetas); v++)
                {
                    BarcodeEAN codEanCe = null;
                    Image iTextImgCe = null;


                    // Skips slots once the expanded list is exhausted, which happens only in the
                    // last row.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);
                            // With topo 0 on the first row, the logo's bottom is at 839 - 44 = 795
                            // and its top at 813. The barcode's lower-left corner is placed at 839
                            // - 47 = 792.
                            iTextImage.SetAbsolutePosition(col1, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }
                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;

                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;
                        try
                        {

                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);

                            iTextImgCe.SetAbsolutePosition(X1Coluna1, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;

                            document.Add(iTextImgCe);

                        }
                        catch
                        {
                            // If the barcode cannot be built or added, codigo is printed as 12-pt
                            // Courier with a 10-pt leading, with its top 15 pt above the
                            // description's.
                            this.TextoQ(X1Coluna1, U1ArqLogo - 15 + U1Start, 170, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 12, 10, cb);
                        }

                        string desc1 = listaRepEtiquetas[iProduto].descricao;
                        if (desc1.Length > 44)
                        {
                            desc1 = desc1.Substring(0, 44);
                        }
                        this.TextoQ(col1, U1ArqLogo + U1Start, 170, desc1, "Courier", Element.ALIGN_LEFT, 12, 10, cb);

                        // Unit and value share the same top and the same 170-pt column, one
                        // left-aligned and one right-aligned, so they sit at opposite ends of one
                        // line. Both use the 12-pt-leading TextoQ at 16 pt.
                        this.TextoQ(col1, U1Valor + U1Start, 170, listaRepEtiquetas[iProduto].unidade, "Courier", Element.ALIGN_LEFT, 16, cb);
                        this.TextoQ(col1, U1Valor + U1Start, 170, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 16, cb);
                    }
                    iProduto++;

                    // Second slot: the same drawing shifted right by X1Coluna2, so the label
                    // starts at 219 and its barcode at 279 with esquerda 0.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);
                            iTextImage.SetAbsolutePosition(col1 + X1Coluna2, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }
                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;

                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;

                        try
                        {

                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);

                            iTextImgCe.SetAbsolutePosition(X1Coluna1 + X1Coluna2, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;

                            document.Add(iTextImgCe);

                        }
                        catch
                        {
                            this.TextoQ(X1Coluna1 + X1Coluna2, U1ArqLogo - 15 + U1Start, 170, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 12, 10, cb);
                        }

                        string desc2 = listaRepEtiquetas[iProduto].descricao;
                        if (desc2.Length > 44)
                        {
                            desc2 = desc2.Substring(0, 44);
                        }
                        this.TextoQ(col1 + X1Coluna2, U1ArqLogo + U1Start, 170, desc2, "Courier", Element.ALIGN_LEFT, 12, 10, cb);

                        this.TextoQ(col1 + X1Coluna2, U1Valor + U1Start, 170, listaRepEtiquetas[iProduto].unidade, "Courier", Element.ALIGN_LEFT, 16, cb);
                        this.TextoQ(col1 + X1Coluna2, U1Valor + U1Start, 170, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 16, cb);
                    }
                    iProduto++;

                    // Third slot: shifted by twice X1Coluna2, so the label starts at 418 and its
                    // barcode at 478 with esquerda 0.
                    if (iProduto <= (listaRepEtiquetas.Count - 1))
                    {
                        if (imgLogo != null)
                        {
                            iTextImage = iTextSharp.text.Image.GetInstance(imgLogo);
                            iTextImage.ScaleAbsolute(30, 18);
                            iTextImage.SetAbsolutePosition(col1 + X1Coluna2 * 2, this.alturaPg - (U1 + U1Start - 3));
                            iTextImage.Alignment = Element.ALIGN_TOP;
                            document.Add(iTextImage);
                        }
                        codEanCe = new BarcodeEAN();
                        codEanCe.CodeType = Barcode.EAN13;
                        codEanCe.ChecksumText = true;
                        codEanCe.GenerateChecksum = true;
                        codEanCe.BarHeight = 12;

                        codEanCe.Code = listaRepEtiquetas[iProduto].codigo;

                        try
                        {

                            iTextImgCe = codEanCe.CreateImageWithBarcode(cb, null, null);

                            iTextImgCe.SetAbsolutePosition(X1Coluna1 + X1Coluna2 * 2, this.alturaPg - (U1 + U1Start));
                            iTextImgCe.Alignment = Element.ALIGN_TOP;

                            document.Add(iTextImgCe);

                        }
                        catch
                        {
                            this.TextoQ(X1Coluna1 + X1Coluna2 * 2, U1ArqLogo - 15 + U1Start, 170, listaRepEtiquetas[iProduto].codigo, "Courier", Element.ALIGN_LEFT, 12, 10, cb);
                        }

                        string desc3 = listaRepEtiquetas[iProduto].descricao;
                        if (desc3.Length > 44)
                        {
                            desc3 = desc3.Substring(0, 44);
                        }
                        this.TextoQ(col1 + X1Coluna2 * 2, U1ArqLogo + U1Start, 170, desc3, "Courier", Element.ALIGN_LEFT, 12, 10, cb);

                        this.TextoQ(col1 + X1Coluna2 * 2, U1Valor + U1Start, 170, listaRepEtiquetas[iProduto].unidade, "Courier", Element.ALIGN_LEFT, 16, cb);
                        this.TextoQ(col1 + X1Coluna2 * 2, U1Valor + U1Start, 170, listaRepEtiquetas[iProduto].valor, "Courier-Bold", Element.ALIGN_RIGHT, 16, cb);
                    }
                    iProduto++;

                    int qInt = v + 1;

                    // Rows here are exactly 75 pt apart, with no extra correction as the page
                    // fills.
                    U1Start = U1Start + EspacoEtiquetaV;

                    // After every 10th row a new page starts and the offset resets, so each page
                    // holds up to 30 labels.
                    if ((qInt % 10) == 0)
                    {
                        document.NewPage();
                        U1Start = 0;
                    }
                }
                document.Close();
            }

            return m;
        }

        /// <summary>
        /// Lists every entry of listaEtiquetas, whatever its quant, in a seven-column table on a
        /// 600 by 800 page. The columns are code, description, unit, supplier code, NCM, quant as
        /// stock with three decimals, and valorVenda as currency. The output rules match the other
        /// generators: stream in memory mode, null in file mode. An empty list gives just the title
        /// and heading rows.
        /// </summary>
        public MemoryStream GerarRelacaoProdutos(byte[] logo, List<EtiquetaDado> listaEtiquetas, string diretorio)
        {

            MemoryStream m = null;
            if (String.IsNullOrEmpty(diretorio))
            {
                m = new MemoryStream();
            }

            Image iTextImage = null;
            Image imgLogo = null;

            if (logo != null)
            {
                imgLogo = iTextSharp.text.Image.GetInstance(logo);
            }


            // The page height of 800 stays on the instance for any later helper calls.
            this.alturaPg = 800;
            this.larguraPg = 600;



            using (Document document = new Document(new Rectangle(this.larguraPg, this.alturaPg), 0, 0, 0, 0))
            {

                PdfWriter writer = null;
                if (String.IsNullOrEmpty(diretorio))
                {
                    writer = PdfWriter.GetInstance(document, m);
                    writer.CloseStream = false;
                }
                else
                {
                    writer = PdfWriter.GetInstance(document, new FileStream(diretorio, FileMode.Create));
                }

                document.Open();
                // The widths sum to exactly 560, matching TotalWidth, so each value is that
                // column's width in points.
                PdfPTable tb = new PdfPTable(7);
                tb.TotalWidth = 560f;
                tb.LockedWidth = true;
                float[] widths = new float[] { 80f, 200f, 40f, 80f, 60f, 50f, 50f };
                tb.SetWidths(widths);

                // Bold 10 pt for the headings, regular 8 pt for the data cells, and bold 14 pt for
                // the title, which spans all seven columns.
                Font pdfPMenor = new Font(FontFactory.GetFont("Courier-Bold").BaseFont, 10);
                Font pdfPCampo = new Font(FontFactory.GetFont("Courier").BaseFont, 8);
                Font pdfTitulo = new Font(FontFactory.GetFont("Courier-Bold").BaseFont, 14);

                PdfPCell cellTitulo = new PdfPCell(new Phrase(new Chunk("Relação de Produtos", pdfTitulo)));
                cellTitulo.Colspan = 7;
                cellTitulo.HorizontalAlignment = 1;
                tb.AddCell(cellTitulo);

                tb.AddCell(new Phrase(new Chunk("CÓDIGO", pdfPMenor)));
                tb.AddCell(new Phrase(new Chunk("DESCRIÇÃO", pdfPMenor)));
                tb.AddCell(new Phrase(new Chunk("UND.", pdfPMenor)));
                tb.AddCell(new Phrase(new Chunk("COD.FORN.", pdfPMenor)));
                tb.AddCell(new Phrase(new Chunk("NCM", pdfPMenor)));
                tb.AddCell(new Phrase(new Chunk("ESTOQUE", pdfPMenor)));
                tb.AddCell(new Phrase(new Chunk("VALOR", pdfPMenor)));

                // Cleared after the headings, so only the title and headings are bordered.
                tb.DefaultCell.Border = 0;

                foreach (var item in listaEtiquetas)
                {
                    // One row of seven cells per entry. "n3" writes the quantity with group
                    // separators and three decimals, for example 1234.5 as 1,234.500 in a culture
                    // using a comma for groups and a dot for decimals.
                    tb.AddCell(new Phrase(new Chunk(item.codigo, pdfPCampo)));
                    tb.AddCell(new Phrase(new Chunk(item.descricao, pdfPCampo)));
                    tb.AddCell(new Phrase(new Chunk(item.unidade, pdfPCampo)));
                    tb.AddCell(new Phrase(new Chunk(item.codigoFornecedor, pdfPCampo)));
                    tb.AddCell(new Phrase(new Chunk(item.ncm, pdfPCampo)));
                    tb.AddCell(new Phrase(new Chunk(item.quant.ToString("n3"), pdfPCampo)));
                    tb.AddCell(new Phrase(new Chunk(item.valorVenda.ToString("c2"), pdfPCampo)));

                }
                // The table is added once. When it runs past the page, iTextSharp continues it on
                // new pages, and because HeaderRows is not set, the title and column headings
                // appear only at the start.
                document.Add(tb);
                // Closing finishes the PDF. In memory mode m stays open because CloseStream was
                // set to false.
                document.Close();
            }

            return m;
        }

    }
}

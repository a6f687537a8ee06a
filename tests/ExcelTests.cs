/*
 * These are round-trip tests for the xlsx writer and reader and for filling <<name>> markers in
 * cells. Workbooks are written into a MemoryStream rewound to position 0, then read back with
 * ExcelDatasheetReader or opened with EPPlus's ExcelPackage or the OpenXML SDK. The checks cover
 * cell positions, merged ranges, number formats, fill colours and chart ranges.
 */
using Datasheet;
using DocumentFormat.OpenXml.Packaging;
using Office.Excel.DatasheetReader;
using Office.Excel.DatasheetWriter;
using Office.Excel.Extensions;
using OfficeOpenXml;

namespace Tests;

public class ExcelTests
{
    private static MemoryStream Xlsx(params Datasheet.Datasheet[] sheets)
    {
        var stream = new MemoryStream();
        new ExcelDatasheetWriter().Write(sheets, stream);
        // Rewinding is needed because the writer leaves the position at the end.
        stream.Position = 0;
        return stream;
    }

    [Fact]
    public void Writer_SchrijftBladenDieDeReaderTerugleest()
    {
        // With the row-name column hidden, the column names start in A1, which is where the reader
        // looks for them.
        var omzet = new Datasheet.Datasheet("Omzet", verbergYAs: true);
        omzet.Schrijf(0, "Naam", "Jan");
        omzet.Schrijf(0, "Bedrag", 12.5);
        omzet.Schrijf(1, "Naam", "Piet");
        omzet.Schrijf(1, "Bedrag", 3);
        omzet.Charts.Add(new Chart
        {
            Name = "Taart",
            Series = [new Serie { YRange = new() { FromRow = 0, ToRow = 1, FromCol = 1, ToCol = 1 }, XRange = new() { FromRow = 0, ToRow = 1 } }],
        });

        var rapport = new Datasheet.Datasheet("Rapport");
        rapport.SetHeader("Periode", "2026");
        rapport.MaakKolommen(["A", "B", "C"]);
        rapport.Schrijf("Eerste", "A", 12.5, new CellAttr { Format = CellFormat.cfCurrency, Achtergrondkleur = "#FFCC00" });
        rapport.Schrijf("Tweede", "A", "kop", new CellAttr { Colspan = 2 });
        rapport.Charts.Add(new Chart
        {
            Name = "Grafiek",
            Series = [new Serie { YRange = new() { FromRow = 1, ToRow = 2, FromCol = 1, ToCol = 1 }, XRange = new() { FromRow = 1, ToRow = 2 } }],
        });

        var stream = Xlsx(omzet, rapport);

        // Only the first sheet is read back, and numbers come back as text: 12.5 as "12.5" and 3
        // as "3".
        var gelezen = new ExcelDatasheetReader().Read(stream).First();
        Assert.Equal("Omzet", gelezen.Naam);
        Assert.Equal(["Naam", "Bedrag"], gelezen.Kolommen.Select(k => k.Naam));
        Assert.Equal(["Jan", "12.5", "Piet", "3"], [gelezen.Lees(0, "Naam"), gelezen.Lees(0, "Bedrag"), gelezen.Lees(1, "Naam"), gelezen.Lees(1, "Bedrag")]);

        using var package = new ExcelPackage(stream);
        var blad = package.Workbook.Worksheets["Rapport"];
        // The header block puts Periode in A1 and its value in B1; column names start in row 3
        // after the corner cell, and data rows start in row 4 with their names in column A.
        Assert.Equal(["Periode", "2026", "A", "Eerste", "Tweede"], [blad.Cells["A1"].Text, blad.Cells["B1"].Text, blad.Cells["B3"].Text, blad.Cells["A4"].Text, blad.Cells["A5"].Text]);
        Assert.Contains("B1:C1", blad.MergedCells);
        // A Colspan of 2 starting in column B merges B5:C5, in the same way as the header value
        // spans B1:C1 over the data columns.
        Assert.Contains("B5:C5", blad.MergedCells);
        Assert.Equal("€#,##0.00", blad.Cells["B4"].Style.Numberformat.Format);
        // The fill colour "#FFCC00" comes back with an FF alpha prefix.
        Assert.Equal("FFFFCC00", blad.Cells["B4"].Style.Fill.BackgroundColor.Rgb);
        Assert.Single(blad.Drawings);
        // Zonder kopblok beginnen de reeksen bij de eerste gegevensrij.
        var taart = (OfficeOpenXml.Drawing.Chart.ExcelChart)package.Workbook.Worksheets["Omzet"].Drawings[0];
        // Data row 0 is sheet row 2 below the names, so rows 0 to 1 map to rows 2 to 3; column
        // index 1 is B, and the X range with no column is A.
        Assert.Equal(["'Omzet'!$B$2:$B$3", "'Omzet'!$A$2:$A$3"], [taart.Series[0].Series, taart.Series[0].XSeries]);
    }

    [Fact]
    public void Reader_StoptBijLegeKopEnLegeRijEnSlaatBladZonderKopOver()
    {
        var data = new Datasheet.Datasheet("Data", verbergYAs: true);
        // The empty third column name marks where the reader stops looking for columns, so
        // "Genegeerd" is not read.
        data.MaakKolommen(["Naam", "Bedrag", "", "Genegeerd"]);
        data.Schrijf(0, "Naam", "Jan");
        data.Schrijf(0, "Genegeerd", "x");
        // Row 1 stays empty, and the reader stops there, so the row at index 2 is never read.
        data.Schrijf(2, "Naam", "Piet");
        // With both axes hidden there is no header row and A1 holds "", so the reader skips this
        // sheet.
        var zonderKop = new Datasheet.Datasheet("ZonderKop", verbergAssen: true);
        zonderKop.Schrijf(0, "A", "");
        zonderKop.Schrijf(0, "B", "Kop");

        var gelezen = new ExcelDatasheetReader().Read(Xlsx(data, zonderKop)).ToList();

        var blad = Assert.Single(gelezen);
        Assert.Equal(["Naam", "Bedrag"], blad.Kolommen.Select(k => k.Naam));
        Assert.Equal(["1"], blad.Rijen.Select(r => r.Naam));
        Assert.Equal("Jan", blad.Lees(0, "Naam"));
    }

    [Fact]
    public void VulBookmarksIn_VervangtMarkeringenInCellen()
    {
        var sjabloon = new Datasheet.Datasheet("Sjabloon", verbergYAs: true);
        // Markers ignore case: "<<Naam>>" is filled from the key "naam".
        sjabloon.Schrijf(0, "Klant", "<<Naam>>");
        // Spaces inside a marker are allowed, and a marker with no matching key becomes empty.
        sjabloon.Schrijf(0, "Notitie", "<< Onbekend >>");
        sjabloon.Schrijf(0, "Vast", "blijft");
        // Several markers in one cell are each replaced, and the text around them is kept.
        sjabloon.Schrijf(0, "Regel", "<<naam>> (<<plaats>>)");
        var stream = Xlsx(sjabloon);

        using (var doc = SpreadsheetDocument.Open(stream, true))
        {
            // Disposing the document at the end of the block saves the changes into the stream
            // before it is rewound.
            doc.VulBookmarksIn(new Dictionary<string, object> { ["naam"] = "Jan", ["plaats"] = "Zwolle" });
        }

        stream.Position = 0;
        var gevuld = new ExcelDatasheetReader().Read(stream).Single();
        Assert.Equal(["Jan", "", "blijft", "Jan (Zwolle)"], [gevuld.Lees(0, "Klant"), gevuld.Lees(0, "Notitie"), gevuld.Lees(0, "Vast"), gevuld.Lees(0, "Regel")]);
    }
}

/*
 * These tests cover the Datasheet model and its text writers: creating rows and columns by index
 * or name, lookups that ignore case and fall back to defaults, counters, grid export and import,
 * and the exact CSV, TSV and HTML output. The Schrijf helper writes a sheet into a MemoryStream
 * and decodes it as UTF-8, so each writer test compares plain strings. Expected values come from
 * asserts traced through one sheet at a time, and later asserts depend on the writes made before
 * them in the same test.
 */
using System.Text;
using Datasheet;
using Newtonsoft.Json;

namespace Tests;

public class DatasheetTests
{
    /// <summary>
    /// ToArray copies the whole buffer whatever the stream position is, so the stream is not
    /// rewound after writing.
    /// </summary>
    private static string Schrijf(IDatasheetWriter writer, Datasheet.Datasheet sheet)
    {
        var stream = new MemoryStream();
        writer.Write(sheet, stream);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    /// <summary>
    /// Convert.ToString turns a null Waarde into an empty string, which is why unwritten cells
    /// compare as "".
    /// </summary>
    private static IEnumerable<IEnumerable<string?>> Waarden(List<List<Cell>> cellen) =>
        cellen.Select(r => r.Select(c => Convert.ToString(c.Waarde)));

    [Fact]
    public void Schrijf_MaaktRijenEnKolommenAanEnLeesVindtZeZonderHoofdletters()
    {
        var sheet = new Datasheet.Datasheet("omzet");

        // Writing to index 2 on an empty sheet creates rows 0 to 2, named "1" to "3", and returns
        // 3.
        Assert.Equal(3, sheet.Schrijf(2, "Naam", "Jan"));
        sheet.Schrijf("Totaal", "Bedrag", 10);
        // "naam" matches the existing column "Naam", so no column is added; with no row given, a
        // fifth row named "5" is appended.
        Assert.Equal(5, sheet.Schrijf("naam", new DateTime(2026, 12, 13)));

        Assert.Equal(["1", "2", "3", "Totaal", "5"], sheet.Rijen.Select(r => r.Naam));
        Assert.Equal(["Naam", "Bedrag"], sheet.Kolommen.Select(k => k.Naam));
        Assert.Equal("Jan", sheet.Lees(2, "NAAM"));
        Assert.Equal(10, sheet.Lees("totaal", "bedrag"));
        // The DateTime is stored as text in year-month-day form, not as a DateTime.
        Assert.Equal("2026-12-13", sheet.Get(4, "Naam").Waarde);
        // An unknown row index, row name or column gives back the default passed as the last
        // argument; for Get, the default ends up in the returned Cell's Waarde.
        Assert.Equal("-", sheet.Lees(9, "Naam", "-"));
        Assert.Equal("-", sheet.Lees("Onbekend", "Naam", "-"));
        Assert.Equal("-", sheet.Get(0, "Onbekend", "-").Waarde);

        sheet.SetHeader("Periode", "2026");
        sheet.SetHeader("Afdeling", "Verkoop");
        // Setting an existing key overwrites its value but keeps its first position, so the key
        // order stays Periode, Afdeling.
        sheet.SetHeader("Periode", "2027");
        Assert.Equal(["Periode", "Afdeling"], sheet.HeaderKeys);
        Assert.Equal("2027", sheet.GetHeader("Periode"));
    }

    [Fact]
    public void Inc_TeltOpEnWeigertTekst()
    {
        var sheet = new Datasheet.Datasheet("telling");

        // Inc on an unknown row name creates that row and adds the step to zero: 0 + 2 = 2, then 2
        // + 1.5 = 3.5.
        Assert.Equal(2, sheet.Inc("Jan", "Aantal", 2));
        Assert.Equal(3.5, sheet.Inc("Jan", "Aantal", 1.5));
        sheet.Schrijf(1, "Aantal", "-");
        sheet.Schrijf(2, "Aantal", "");
        // "-" and "" count as zero, so the default step of 1 gives 1 and a step of 4 on "" gives
        // 4.
        Assert.Equal(1, sheet.Inc(1, "Aantal"));
        Assert.Equal(4, sheet.Inc(2, "Aantal", 4));
        sheet.Schrijf(3, "Aantal", "veel");

        // Text that is not a number makes Inc throw a plain Exception whose message starts with
        // the row and the column.
        var ex = Assert.Throws<Exception>(() => sheet.Inc(3, "Aantal", 1));
        Assert.StartsWith("Rij 3 kolom Aantal:", ex.Message);
    }

    [Fact]
    public void Cellen_GeeftRoosterMetNamenEnZetRijnamenTerug()
    {
        var sheet = new Datasheet.Datasheet("rooster");
        sheet.MaakKolommen(["A", "B"]);
        sheet.MaakRijen(["r1", "r2"]);
        sheet.Schrijf(0, "A", 1);
        sheet.Schrijf(1, "B", 2);

        // With both flags set, the grid gets a header row whose corner is "[-Origin-]", and each
        // row starts with its row name.
        Assert.Equal([["[-Origin-]", "A", "B"], ["r1", "1", ""], ["r2", "", "2"]], Waarden(sheet.GetCellen(true, true)));
        // Here the grid is transposed: one list per column, starting with the column name.
        Assert.Equal([["A", "1", ""], ["B", "", "2"]], Waarden(sheet.GetCellenInKolommen(true)));

        var rijen = new List<List<Cell>>
        {
            new() { new Cell { Waarde = "x" }, new Cell { Waarde = 5 }, new Cell { Waarde = 6 } },
            new() { new Cell { Waarde = "y" }, new Cell { Waarde = 7 }, new Cell { Waarde = 8 } },
        };
        // With true, the first cell of each row becomes the row name and the remaining cells fill
        // columns A and B in order, replacing rows r1 and r2.
        sheet.SetCellen(ref rijen, true);
        Assert.Equal(["x", "y"], sheet.Rijen.Select(r => r.Naam));
        Assert.Equal(8, sheet.Lees("Y", "B"));
        // ToDictList gives one dictionary per row, keyed by column name, with string values and no
        // row name.
        Assert.Equal([new() { ["A"] = "5", ["B"] = "6" }, new Dictionary<string, string> { ["A"] = "7", ["B"] = "8" }], sheet.ToDictList());

        var kort = new Datasheet.Datasheet("kort");
        kort.MaakKolommen(["A", "B"]);
        kort.Schrijf(0, "A", 1);
        kort.Schrijf(1, "B", null!);
        // A null value and a cell that was never written both come out as "".
        Assert.Equal([new() { ["A"] = "1", ["B"] = "" }, new Dictionary<string, string> { ["A"] = "", ["B"] = "" }], kort.ToDictList());

        var kop = new Datasheet.Datasheet("kop");
        kop.Schrijf(0, "A", "Titel", new CellAttr { Colspan = 3 });
        // A Colspan of 3 leaves the row with three cells: the first holds the span, and the two it
        // covers have Colspan 0.
        Assert.Equal([3, 0, 0], kop.Cellen[0].Select(c => c.Attr.Colspan));
    }

    [Fact]
    public void TsvWriter_SchrijftKoppenEnWaardenPerKolom()
    {
        var sheet = new Datasheet.Datasheet("omzet");
        sheet.Schrijf(0, "Naam", "Jan");
        sheet.Schrijf(0, "Bedrag", 12);
        sheet.Schrijf(1, "Bedrag", 3);

        // TSV has no row-name column; lines end in CRLF, and a missing value leaves the field
        // empty before the tab.
        Assert.Equal("Naam\tBedrag\r\nJan\t12\r\n\t3\r\n", Schrijf(new TsvDatasheetWriter(), sheet));
        // A writer given two sheets throws instead of choosing one.
        Assert.Throws<Exception>(() => new TsvDatasheetWriter().Write([sheet, sheet], new MemoryStream()));
    }

    [Fact]
    public void HtmlWriter_CodeertTekstEnVolgtDeAssen()
    {
        var sheet = new Datasheet.Datasheet("<Omzet>");
        sheet.MaakKolom("A&B", 80);
        sheet.MaakKolom("C");
        sheet.Schrijf("r<1>", "A&B", "<b>");

        var html = Schrijf(new HtmlDatasheetWriter(), sheet);
        Assert.Contains("<el-tab-pane label='&lt;Omzet&gt;'>", html);
        Assert.Contains("<td>&nbsp;</td>", html);
        Assert.Contains("<td><strong>A&amp;B</strong></td>", html);
        Assert.Contains("<td><strong>r&lt;1&gt;</strong></td>", html);
        // The width passed to MaakKolom becomes a "width: 80px;" style on that column's data
        // cells; the cell text is HTML-encoded.
        Assert.Contains("style='color: black; background-color: white; width: 80px;'>&lt;b&gt;</td>", html);
        Assert.Contains("style='color: black; background-color: white; '></td>", html);

        // VerbergYAs drops the row-name column and with it the &nbsp; corner cell, but the column
        // headers stay.
        sheet.VerbergYAs = true;
        html = Schrijf(new HtmlDatasheetWriter(), sheet);
        Assert.DoesNotContain("r&lt;1&gt;", html);
        Assert.DoesNotContain("&nbsp;", html);
        Assert.Contains("A&amp;B", html);

        // VerbergAssen hides the column headers as well.
        sheet.VerbergAssen = true;
        Assert.DoesNotContain("A&amp;B", Schrijf(new HtmlDatasheetWriter(), sheet));
    }

    [Fact]
    public void CellFormat_NamenHeenEnTerugEnDecimalenBijFormat()
    {
        foreach (var format in Enum.GetValues<CellFormat>())
        {
            Assert.Equal(format, Cell.FormatFromString(Cell.FormatToString(format)));
            Assert.Equal(format, Cell.FormatFromString(format.ToString()));
        }
        Assert.Equal("currency", Cell.FormatToString(CellFormat.cfCurrency));
        // FormatToString gives the lowercase name without the "cf" prefix; FormatFromString
        // accepts both forms but is case-sensitive, so "Currency" falls back to cfString.
        Assert.Equal(CellFormat.cfString, Cell.FormatFromString("Currency"));

        // The initializer sets Decimals before Format, and setting cfInteger then forces Decimals
        // to 0.
        var attr = new CellAttr { Decimals = 4, Format = CellFormat.cfInteger };
        Assert.Equal(0, attr.Decimals);
        attr.Format = CellFormat.cfPercent;
        // cfPercent sets two decimals, while cfDate leaves an earlier value of 5 unchanged.
        Assert.Equal(2, attr.Decimals);
        attr.Decimals = 5;
        attr.Format = CellFormat.cfDate;
        Assert.Equal(5, attr.Decimals);

        // JSON carries the enum by name, not by number.
        Assert.Contains("\"Format\":\"cfDecimal\"", JsonConvert.SerializeObject(new CellAttr { Format = CellFormat.cfDecimal }));
    }

    [Fact]
    public void CsvWriter_QuotetVeldenVolgensRfc4180()
    {
        var sheet = new Datasheet.Datasheet("omzet");
        sheet.Schrijf(0, "Naam", "Jansen, J.");
        sheet.Schrijf(0, "Opmerking", "zei \"ja\"");
        sheet.Schrijf(1, "Naam", "Pietersen");
        sheet.Schrijf(1, "Opmerking", "regel1\nregel2");
        var stream = new MemoryStream();

        new CsvDatasheetWriter().Write(sheet, stream);

        var bytes = stream.ToArray();
        // The first byte is not 0xEF, so the output has no UTF-8 byte order mark.
        Assert.NotEqual(0xEF, bytes[0]);
        // Fields with a comma, a quote or a newline are quoted and inner quotes are doubled;
        // records end in CRLF, while the embedded \n stays inside the quotes.
        Assert.Equal("Naam,Opmerking\r\n\"Jansen, J.\",\"zei \"\"ja\"\"\"\r\nPietersen,\"regel1\nregel2\"\r\n", Encoding.UTF8.GetString(bytes));
        // The writer leaves the caller's stream open.
        Assert.True(stream.CanWrite);
        var ex = Assert.Throws<Exception>(() => new CsvDatasheetWriter().Write([sheet, sheet], new MemoryStream()));
        Assert.Equal("CsvDatasheetWriter kan maar 1 sheet verwerken", ex.Message);
    }
}

// Voorbeeld: roept elk van de drie bibliotheken aan. Gebruik: dotnet run --project example -- UITVOERMAP
using Datasheet;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Office.Excel.DatasheetReader;
using Office.Excel.DatasheetWriter;
using Office.PdfExport.LibreOffice;
using Office.Word.Extensions;
using ZalriRixInterface.Koppelingen.Types.Protocol;

// CreateDirectory leaves an existing folder as it is, and FullName makes the path absolute, so
// every output path below, including the one passed to soffice, is absolute; with no argument,
// args[0] throws IndexOutOfRangeException.
var uitvoer = Directory.CreateDirectory(args[0]).FullName;

// Datasheet: VerbergYAs zet de kolomnamen in A1, zodat de Excel reader het bestand terugleest.
var omzet = new Datasheet.Datasheet("omzet", verbergYAs: true);
// Writing to row 0 creates the row and the column on first use, so the columns come out in
// first-write order: Klant, Plaats, Bedrag.
omzet.Schrijf(0, "Klant", "Jansen");
omzet.Schrijf(0, "Plaats", "Utrecht");
// Only this cell carries a currency format; the xlsx writer turns it into a number format, while
// the text writers write the plain value.
omzet.Schrijf(0, "Bedrag", 1250.5, new CellAttr { Format = CellFormat.cfCurrency });
omzet.Schrijf(1, "Klant", "De Vries, P.");
omzet.Schrijf(1, "Plaats", "Zwolle");
omzet.Schrijf(1, "Bedrag", 980);

// Each key is used as the file extension, so the same sheet is written once in each of the four
// formats.
var writers = new Dictionary<string, IDatasheetWriter>
{
    ["csv"] = new CsvDatasheetWriter(),
    ["tsv"] = new TsvDatasheetWriter(),
    ["html"] = new HtmlDatasheetWriter(),
    ["xlsx"] = new ExcelDatasheetWriter(),
};
foreach (var (extensie, writer) in writers)
{
    // With `using var` inside the loop, each stream is closed at the end of its pass, so
    // omzet.xlsx is complete before it is opened again below.
    using var stream = File.Create(Path.Combine(uitvoer, $"omzet.{extensie}"));
    writer.Write(omzet, stream);
}

// Excel teruglezen en PDF maken met LibreOffice
var xlsx = Path.Combine(uitvoer, "omzet.xlsx");
using (var stream = File.OpenRead(xlsx))
{
    foreach (var sheet in new ExcelDatasheetReader().Read(stream))
    {
        for (int rij = 0; rij < sheet.Rijen.Count; rij++)
        {
            // One console line per row, with the values in column order separated by " | "; a cell
            // that was never written reads as the reader's default.
            Console.WriteLine(string.Join(" | ", sheet.Kolommen.Select(k => sheet.Lees(rij, k.Naam))));
        }
    }
}
// The Result is printed as its ToString, which has the form "code: message" (for example "error:
// ...").
Console.WriteLine(new LibreOfficeExporter("soffice").ExportToPdf(xlsx, Path.Combine(uitvoer, "omzet.pdf")));

// Protocolregel
var argument = new ProtocolArgument("print --debug|jan|brief.docx|https://server/data?id=7|https://server/terug|printer1|ABC123");
// The line has seven pipe-separated fields: command with switches, user, file, data URL, return
// URL, device and token; HasSwitch matches the switch without its dashes.
Console.WriteLine($"Commando: {argument.Commando}, User: {argument.User}, debug: {argument.HasSwitch(ProtocolSwitches.DEBUG)}");
// ToString rebuilds the pipe-separated line from the parsed fields.
Console.WriteLine(argument);

// Word: mergefield vullen en als HTML tonen
using (var doc = WordprocessingDocument.Create(new MemoryStream(), WordprocessingDocumentType.Document))
{
    // The field has only begin, code and end runs, with no separate or result runs;
    // ReplaceWithText still removes the span from begin through end.
    doc.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(
        new Run(new Text("Beste ") { Space = SpaceProcessingModeValues.Preserve }),
        new Run(new FieldChar { FieldCharType = FieldCharValues.Begin }),
        new Run(new FieldCode(" MERGEFIELD  Naam ")),
        new Run(new FieldChar { FieldCharType = FieldCharValues.End }))));
    // The key must equal the name after MERGEFIELD exactly, so "Naam" matches the field code "
    // MERGEFIELD  Naam ".
    doc.VulMergefieldsIn(new Dictionary<string, object> { ["Naam"] = "Jansen" });
    // ToHtml leest de opgeslagen onderdelen van het document.
    doc.Save();
    Console.WriteLine(doc.ToHtml("Brief"));
}

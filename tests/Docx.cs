/*
 * Builds small Word packages in memory for the tests. Maak creates the package with its main part
 * and body, P and R wrap content into paragraphs and runs, Veld gives the five runs of a complex
 * MERGEFIELD, and Tekst joins all body text. The package is written into the stream only on Save
 * or Dispose, which the caller does.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Tests;

/// <summary>Builds small Word documents in memory for the tests.</summary>
static class Docx
{
    /// <summary>
    /// The document is returned open; the caller owns it and must dispose or save it before the
    /// stream's bytes are complete.
    /// </summary>
    public static WordprocessingDocument Maak(MemoryStream stream, params OpenXmlElement[] body)
    {
        var doc = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document);
        doc.AddMainDocumentPart().Document = new Document(new Body(body));
        return doc;
    }

    public static Paragraph P(params OpenXmlElement[] inhoud) => new(inhoud);

    /// <summary>
    /// Preserve keeps leading and trailing spaces, such as the one in "Beste ", when the XML is
    /// read back.
    /// </summary>
    public static Run R(string tekst) => new(new Text(tekst) { Space = SpaceProcessingModeValues.Preserve });

    /// <summary>A complex MERGEFIELD: begin, instruction, separate, «naam», end.</summary>
    public static Run[] Veld(string naam, bool bold = false) =>
    [
        new(new FieldChar { FieldCharType = FieldCharValues.Begin }),
        new(bold ? new RunProperties(new Bold()) : new RunProperties(), new FieldCode($" MERGEFIELD  {naam} ")),
        new(new FieldChar { FieldCharType = FieldCharValues.Separate }),
        new(new Text($"«{naam}»")),
        new(new FieldChar { FieldCharType = FieldCharValues.End }),
    ];

    /// <summary>
    /// Field instructions are FieldCode, not Text, so only the displayed «name» result and plain
    /// text are included.
    /// </summary>
    public static string Tekst(WordprocessingDocument doc) =>
        string.Concat(doc.MainDocumentPart!.Document.Body!.Descendants<Text>().Select(t => t.Text));
}

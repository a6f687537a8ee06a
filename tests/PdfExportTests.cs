/*
 * These tests cover the PDF export through LibreOffice: a real conversion of a generated .docx,
 * which needs soffice to be found, and a failed start of a program path that does not exist. A
 * success must leave a file at the given destination, and a failure must come back as an Error
 * result whose message names the program path.
 */
using Office.PdfExport.LibreOffice;
using ZalriRixInterface.Koppelingen.Types;
using static Tests.Docx;

namespace Tests;

public class PdfExportTests
{
    [Fact]
    public void ExportToPdf_ZetDocxOmNaarDeBestemming()
    {
        var bron = Directory.CreateTempSubdirectory().FullName;
        var doel = Directory.CreateTempSubdirectory().FullName;
        var docx = Path.Combine(bron, "brief.docx");
        using (var stream = new MemoryStream())
        {
            // Disposing writes the package into the stream before ToArray copies it.
            Maak(stream, P(R("Geachte heer Jansen"))).Dispose();
            File.WriteAllBytes(docx, stream.ToArray());
        }

        var result = new LibreOfficeExporter("soffice").ExportToPdf(docx, Path.Combine(doel, "uitvoer.pdf"));

        Assert.Equal(ResultCode.Success, result.Code);
        // A PDF file begins with the text "%PDF", so reading it as text is enough to check the
        // start.
        Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(doel, "uitvoer.pdf")));
    }

    [Fact]
    public void ExportToPdf_VerkeerdProgrammaGeeftErrorMetReden()
    {
        var doel = Directory.CreateTempSubdirectory().FullName;

        var result = new LibreOfficeExporter("/bestaat/niet/soffice").ExportToPdf("/tmp/brief.docx", Path.Combine(doel, "brief.pdf"));

        Assert.Equal(ResultCode.Error, result.Code);
        // The message has to name the program path so the failed start can be traced.
        Assert.Contains("/bestaat/niet/soffice", result.Message);
    }
}

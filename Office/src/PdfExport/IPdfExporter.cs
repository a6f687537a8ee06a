/*
 * Contract for exporting source to a PDF at destination, reporting a Result.
 */
using ZalriRixInterface.Koppelingen.Types;

namespace Office.PdfExport;
public interface IPdfExporter
{
    Result ExportToPdf(string source, string destination);
}

/*
 * Converts a document to PDF by starting the LibreOffice executable whose path the constructor
 * stores, blocking until it exits, and then renaming the PDF it wrote. The PDF lands in the
 * destination's directory because that directory is made the process working directory. A non-zero
 * exit code, or an exception from starting, waiting or moving, is recorded in the returned Result
 * instead of propagating.
 */
using System.Diagnostics;
using ZalriRixInterface.Koppelingen.Types;

namespace Office.PdfExport.LibreOffice
{
    public class LibreOfficeExporter : IPdfExporter
    {
        private string _libreOfficePath = "";
        public LibreOfficeExporter(string libreOfficePath)
        {
            _libreOfficePath = libreOfficePath;
        }
        public Result ExportToPdf(string source, string destination)
        {
            Result uitvoerResult = new();

            var startInfo = new ProcessStartInfo(
      _libreOfficePath)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            // Each ArgumentList entry is passed as its own argument, so paths containing spaces
            // need no quoting.
            startInfo.ArgumentList.Add("--convert-to");
            startInfo.ArgumentList.Add("pdf");
            startInfo.ArgumentList.Add("--nologo");
            startInfo.ArgumentList.Add(source);

            startInfo.EnvironmentVariables["ZALRIRIX_OPEN_FILE"] = source;

            // Datadir in juiste map zetten
            startInfo.WorkingDirectory =
                Path.GetDirectoryName(destination);

            try
            {
                using var process = new Process { StartInfo = startInfo };
                process.Start();

                process.WaitForExit(); // LibreOffice is altijd extern + synchroon

                // A non-zero exit code is reported; a missing output file shows only when it has to
                // be renamed.
                if (process.ExitCode != 0)
                {
                    uitvoerResult.Code = ResultCode.Error;
                    uitvoerResult.Message = $"{_libreOfficePath} exit code: {process.ExitCode}";

                }
                else
                {
                    // LibreOffice names the PDF after the source; it is moved to the requested name.
                    string pdf = Path.Combine(startInfo.WorkingDirectory, Path.GetFileNameWithoutExtension(source) + ".pdf");
                    // Example: source in/report.docx with destination out/x.pdf gives
                    // out/report.pdf, which is moved over any existing out/x.pdf; the move is
                    // skipped when both full paths are equal.
                    if (Path.GetFullPath(pdf) != Path.GetFullPath(destination))
                    {
                        File.Move(pdf, destination, true);
                    }
                }
            }
            catch (Exception ex)
            {
                uitvoerResult.Code = ResultCode.Error;
                uitvoerResult.Message = ex.Message;
            }

            return uitvoerResult;
        }
    }
}

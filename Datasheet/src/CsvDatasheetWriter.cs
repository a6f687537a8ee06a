/*
 * Serialises a single Datasheet as comma-separated text and writes the UTF-8 bytes straight to the
 * stream. The output is one line of column names followed by one line per row, and each line ends
 * in CRLF. The single-sheet overload wraps the sheet in a list and passes it to the list overload.
 * Every header and cell field goes through Veld for quoting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Datasheet
{
    public partial class CsvDatasheetWriter : IDatasheetWriter
    {
        public void Write(Datasheet sheet, Stream stream)
        {
            Write(new List<Datasheet> { sheet }, stream);
        }

        public void Write(IEnumerable<Datasheet> sheets, Stream stream)
        {
            // An empty sequence passes this check and writes nothing. Two or more sheets throw
            // before any byte is written.
            if (sheets.Count() > 1)
            {
                throw new System.Exception("CsvDatasheetWriter kan maar 1 sheet verwerken");
            }

            foreach (var sheet in sheets)
            {
                var kolomnamen = string.Join(",", sheet.Kolommen.Select(kolom => Veld(kolom.Naam)));
                stream.Write(Encoding.UTF8.GetBytes(kolomnamen + "\r\n"));
                for (var rij = 0; rij < sheet.Rijen.Count; rij++)
                {
                    // Cells are fetched by row and column index. A value that converts to null
                    // becomes an empty field before quoting.
                    var parts = sheet.Kolommen.Select((kolom, kolomnr) => Veld(System.Convert.ToString(sheet.Get(rij, kolomnr, "").Waarde) ?? ""));
                    stream.Write(Encoding.UTF8.GetBytes(string.Join(",", parts) + "\r\n"));
                }
            }
        }

        /// <summary>
        /// Zet een veld tussen dubbele quotes als het een komma, quote of regeleinde bevat
        /// (RFC 4180); quotes in het veld worden verdubbeld.
        /// </summary>
        private static string Veld(string waarde)
        {
            // For example, a,b is written as "a,b" with quotes around it, while ab is written
            // unchanged.
            if (waarde.IndexOfAny(new[] { ',', '"', '\r', '\n' }) == -1)
            {
                return waarde;
            }
            return "\"" + waarde.Replace("\"", "\"\"") + "\"";
        }
    }
}

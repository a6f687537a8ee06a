/*
 * Serialises a single Datasheet as tab-separated text straight to the stream. The output is a line
 * of column names followed by one line per row, with CRLF line ends. Names and values are written
 * as they are, without quoting or escaping. The single-sheet overload passes its sheet to the list
 * overload.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Datasheet
{
    public class TsvDatasheetWriter : IDatasheetWriter
    {
        public void Write(Datasheet sheet, Stream stream)
        {
            Write(new List<Datasheet> { sheet }, stream);
        }

        public void Write(IEnumerable<Datasheet> sheets, Stream stream)
        {
            // An empty sequence writes nothing. Two or more sheets throw before anything is
            // written.
            if (sheets.Count() > 1)
            {
                throw new System.Exception("TsvDatasheetWriter kan maar 1 sheet verwerken");
            }

            foreach (var sheet in sheets)
            {
                var kolomnamen = string.Join("\t", sheet.Kolommen.Select(kolom => kolom.Naam));
                stream.Write(Encoding.UTF8.GetBytes(kolomnamen));
                // CRLF is written as separate ASCII bytes, which are identical to their UTF-8
                // encoding.
                stream.Write(Encoding.ASCII.GetBytes("\r\n"));
                var rij = 0;
                foreach (var r in sheet.Rijen)
                {
                    var kolom = 0;
                    List<string> parts = new List<string>();
                    foreach (var k in sheet.Kolommen)
                    {
                        // The counters rij and kolom advance alongside the foreach loops, so each
                        // cell is looked up by its row and column position.
                        var cel = sheet.Get(rij, kolom, "");
                        parts.Add(cel.Waarde.ToString());
                        kolom++;
                    }
                    stream.Write(Encoding.UTF8.GetBytes(string.Join("\t", parts)));
                    stream.Write(Encoding.ASCII.GetBytes("\r\n"));
                    rij++;
                }
            }
        }
    }
}

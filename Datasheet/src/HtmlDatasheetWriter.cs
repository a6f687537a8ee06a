/*
 * Renders one or more Datasheets as HTML, with an el-tabs element holding one el-tab-pane per
 * sheet. For each sheet it writes the header key rows first. Next comes the column-title row, only
 * when XAsAfbeelden is set. Last come the data rows, each with a leading row-name cell when
 * YAsAfbeelden is set. Td builds every data cell, and all text taken from the sheet is
 * HTML-encoded. Everything goes through one StreamWriter, which is flushed at the end and not
 * disposed, so the caller's stream stays open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Datasheet
{
    public class HtmlDatasheetWriter : IDatasheetWriter
    {
        public void Write(Datasheet sheet, Stream stream)
        {
            Write(new List<Datasheet> { sheet }, stream);
        }

        /// <summary>
        /// Produces one td with a fixed black-on-white inline style. Both symbol slots around the
        /// encoded value stay empty. Width is added only when Breedte exceeds 1: a Breedte of 120
        /// gives width: 120px;, while the default of 1 adds no width.
        /// </summary>
        private string Td(Kolom kolom, Cell cell)
        {
            var symbool = "";
            var symbool2 = "";
            var kleur = "black";
            var background = "white";
            var width = "";
            if (kolom.Breedte > 1)
            {
                width = $"width: {kolom.Breedte}px;";
            }
            return string.Format("<td\r\n                style='color: {0}; background-color: {1}; {2}'>{3}{4}{5}</td>",
                kleur,
                background,
                width,
                symbool,
                WebUtility.HtmlEncode(Convert.ToString(cell.Waarde)),
                symbool2);
        }

        public void Write(IEnumerable<Datasheet> sheets, Stream stream)
        {
            var sw = new StreamWriter(stream);
            sw.WriteLine("<el-tabs>\n");
            foreach (var sheet in sheets)
            {
                sw.WriteLine(@"<el-tab-pane label='" + WebUtility.HtmlEncode(Convert.ToString(sheet.Naam)) + "'>");

                if (sheet.HeaderKeys.Count > 0)
                {
                    // The colspan is two less than the column count, so 5 columns give
                    // colspan='3'. With fewer than three columns it comes out zero or negative.
                    var colspan = sheet.Kolommen.Count - 2;
                    foreach (var key in sheet.HeaderKeys)
                    {
                        sw.WriteLine("<tr>");
                        sw.WriteLine($@"<td>{WebUtility.HtmlEncode(Convert.ToString(key))}</td>");
                        sw.WriteLine($"<td colspan='{colspan}'><strong>{WebUtility.HtmlEncode(Convert.ToString(sheet.GetHeader(key)))}</strong></td>");
                        sw.WriteLine("</tr>");
                    }
                }

                if (sheet.XAsAfbeelden)
                {
                    sw.WriteLine($"<tr>");
                    // The empty corner cell keeps the column titles above their data when each row
                    // starts with a row-name cell.
                    if (sheet.YAsAfbeelden)
                    {
                        sw.WriteLine($"<td>&nbsp;</td>");
                    }
                    for (var kolom = 0; kolom < sheet.Kolommen.Count; kolom++)
                    {
                        var k = sheet.Kolommen[kolom];
                        sw.WriteLine($"<td><strong>{WebUtility.HtmlEncode(k.Naam)}</strong></td>");
                    }
                    sw.WriteLine("</tr>");
                }
                // The manual rij and kolom counters step in line with the foreach loops, so Get
                // receives the position of the current row and column.
                var rij = 0;
                foreach (var r in sheet.Rijen)
                {
                    sw.WriteLine("<tr>");
                    if (sheet.YAsAfbeelden)
                    {
                        sw.WriteLine($"<td><strong>{WebUtility.HtmlEncode(r.Naam)}</strong></td>");
                    }
                    var kolom = 0;
                    foreach (var k in sheet.Kolommen)
                    {
                        var cel = sheet.Get(rij, kolom, "");
                        sw.WriteLine(Td(k, cel));
                        kolom++;
                    }
                    sw.WriteLine("</tr>");
                    rij++;
                }

                sw.WriteLine(@"</el-tab-pane>");
            }

            sw.WriteLine("</el-tabs>");
            // Flush pushes the buffered text into the stream. It is needed because the writer is
            // never disposed, and without it output could stay in the buffer.
            sw.Flush();
        }
    }
}

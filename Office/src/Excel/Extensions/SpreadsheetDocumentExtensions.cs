using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Text.RegularExpressions;

namespace Office.Excel.Extensions
{
    /// <summary>
    /// Replaces template cells holding a &lt;&lt;name&gt;&gt; marker with merge values, on every
    /// sheet of the workbook.
    /// </summary>
    public static class SpreadsheetDocumentExtensions
    {
        /// <summary>
        /// Lazy match: "&lt;&lt;a&gt;&gt; and &lt;&lt;b&gt;&gt;" yields the names "a" and "b",
        /// and text around the markers is kept when the cell is rewritten.
        /// </summary>
        private static readonly Regex reBookmark = new Regex(@"(<<)(.+?)(>>)");

        public static void VulBookmarksIn(this SpreadsheetDocument doc, Dictionary<string, object> mergeGlobals)
        {
            var sheets = doc.WorkbookPart.Workbook.Descendants<Sheet>();
            if (sheets == null) return;

            foreach (var sheet in sheets)
            {
                var wp = (WorksheetPart)(doc.WorkbookPart.GetPartById(sheet.Id));
                var rows = wp.Worksheet.GetFirstChild<SheetData>().Elements<Row>();

                // vul de bookmarks op basis van merge globals
                foreach (var row in rows)
                {
                    foreach (var cell in row.Elements<Cell>())
                    {
                        // The shared-string index is read from InnerText, so a cell without a
                        // value is skipped before parsing.
                        if (cell == null || string.IsNullOrEmpty(cell.InnerText)) continue;
                        string cellValue = "";
                        if (cell.DataType?.Value == CellValues.SharedString)
                        {
                            var sstp = doc.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
                            if (sstp != null)
                                cellValue = sstp.SharedStringTable.ElementAt(int.Parse(cell.InnerText)).InnerText;
                        }
                        else cellValue = cell.CellValue?.Text ?? "";

                        if (!string.IsNullOrEmpty(cellValue))
                        {
                            var match = reBookmark.Match(cellValue);
                            if (match.Success)
                            {
                                // Names are trimmed and lowercased, so the merge dictionary keys
                                // must be lowercase to match.
                                string naam = match.Groups[2].Value.Trim().ToLower();
                                if (!string.IsNullOrEmpty(naam))
                                {
                                    // The cell becomes an inline string so the old shared-string
                                    // index is no longer read; a missing key leaves its marker empty.
                                    cell.DataType = new EnumValue<CellValues>(CellValues.String);
                                    string waarde = reBookmark.Replace(cellValue, m => mergeGlobals.TryGetValue(m.Groups[2].Value.Trim().ToLower(), out object value) ? $"{value}" : "");
                                    cell.CellValue = new CellValue(waarde);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

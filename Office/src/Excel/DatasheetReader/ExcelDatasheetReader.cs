/*
 * Reads an Excel workbook into datasheets, one for each worksheet that has at least one heading.
 * Row 1 gives the column names, read left to right up to the first empty cell. Each later row
 * becomes a data row, until a row whose cells under those headings are all empty. GetCellValue
 * resolves one address per call, so Read calls it cell by cell and records which column letters
 * belong to each heading.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Datasheet;
using Datasheet.Readers;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;

namespace Office.Excel.DatasheetReader
{
    public class ExcelDatasheetReader : IDatasheetReader
    {
        /// <summary>
        /// Each call scans every cell of the worksheet for the address, so one lookup costs time in
        /// proportion to the sheet size. A missing or empty cell gives "". For a shared string, the
        /// cell text is an index into the workbook's shared string table: "3" returns the fourth
        /// entry. If the workbook has no such table, the result stays "".
        /// </summary>
        static private string GetCellValue(WorkbookPart workbookPart, WorksheetPart worksheetPart, string adres)
        {
            string value = "";

            var cell = worksheetPart.Worksheet.Descendants<Cell>().Where(c => c.CellReference == adres).FirstOrDefault();

            if (cell == null || string.IsNullOrEmpty(cell.InnerText)) return value;

            if (cell.DataType?.Value == CellValues.SharedString)
            {
                var sstp = workbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
                if (sstp != null)
                    value = sstp.SharedStringTable.ElementAt(int.Parse(cell.InnerText)).InnerText;
            }
            else value = cell.CellValue?.Text ?? "";

            return value;
        }

        public IEnumerable<Datasheet.Datasheet> Read(Stream stream)
        {
            List<Datasheet.Datasheet> result = new List<Datasheet.Datasheet>();

            bool isEditable = false;
            using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(stream, isEditable))
            {
                WorkbookPart workbookPart = spreadsheetDocument.WorkbookPart;

                foreach (Sheet sheet in workbookPart.Workbook.Sheets.Cast<Sheet>().ToList())
                {
                    var ds = new Datasheet.Datasheet(sheet.Name, false, false);

                    WorksheetPart worksheetPart = (WorksheetPart)(workbookPart.GetPartById(sheet.Id));

                    var kolommen = new List<string>();
                    string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    var voorletters = chars.Select(letter => $"{letter}").ToList();
                    // The empty prefix comes first, so addresses run A..Z and then AA..ZZ.
                    // Headings beyond column ZZ (702 columns) are never read.
                    voorletters.Insert(0, "");
                    var adresMap = new Dictionary<string, string>();
                    bool isClosed = false;

                    // koppen in rij 1
                    foreach (var voorletter in voorletters)
                    {
                        foreach (var ch in chars)
                        {
                            string adrs = $"{voorletter}{ch}";
                            var adres = $"{adrs}1";
                            string value = GetCellValue(workbookPart, worksheetPart, adres);
                            if (string.IsNullOrEmpty(value))
                            {
                                isClosed = true;
                                break;
                            }
                            kolommen.Add(value);
                            // The map is keyed by heading text. If two headings are equal, the
                            // later column's letters replace the earlier ones, and both list
                            // entries then read that column.
                            adresMap[value] = adrs;
                        }

                        if (isClosed) break;
                    }

                    // A sheet with an empty A1 gets no columns and is left out of the result.
                    if (kolommen.Count > 0)
                    {
                        ds.MaakKolommen(kolommen);

                        int rij = 2;
                        while (true)
                        {
                            var hasValue = false;
                            var values = new Dictionary<string, string>();
                            foreach (var kolom in kolommen)
                            {
                                string adp = adresMap[kolom];
                                string adrs = $"{adp}{rij}";
                                string value = GetCellValue(workbookPart, worksheetPart, adrs);
                                if (!string.IsNullOrEmpty(value)) hasValue = true;
                                values[kolom] = value;
                            }

                            if (!hasValue) break;

                            foreach (var kolom in kolommen)
                            {
                                // Sheet row 2 becomes data row 0.
                                ds.Schrijf(rij - 2, kolom, values[kolom]);
                            }

                            rij++;
                        }

                        result.Add(ds);
                    }
                }
            }

            return result;
        }
    }
}

/*
 * Writes datasheets into an Excel package on the given stream, one worksheet per datasheet, and
 * saves the package once all of them are written. Each worksheet is laid out from the top down:
 * key/value header lines, an optional row of column titles, then the data rows. An optional first
 * column of row titles shifts the data one column to the right. The row and column where the data
 * starts are kept in row and col, and the freeze panes, column widths and chart ranges all reuse
 * them.
 */
using Datasheet;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using System.Drawing;

namespace Office.Excel.DatasheetWriter
{
    public class ExcelDatasheetWriter : IDatasheetWriter
    {
        public void Write(Datasheet.Datasheet sheet, Stream stream)
        {
            // Wraps the single datasheet in a list, so both overloads share the same layout code.
            this.Write(new List<Datasheet.Datasheet>() { sheet }, stream);
        }

        public void Write(IEnumerable<Datasheet.Datasheet> sheets, Stream stream)
        {
            var package = new ExcelPackage(stream);

            foreach (var sheet in sheets)
            {
                int col = 1;
                int row = 1;

                var xlSheet = package.Workbook.Worksheets.Add(sheet.Naam);

                int rijnummer = 0;

                // Headers
                if (sheet.HeaderKeys.Count > 0)
                {
                    // The header value spans from column col + 1 to the last data column. With 5
                    // columns, 3 extra cells merge and the value covers columns 2 to 5; with 2 or
                    // fewer columns nothing merges.
                    int mergeColCount = sheet.Kolommen.Count - 2;
                    foreach (var key in sheet.HeaderKeys)
                    {
                        var keyCell = xlSheet.Cells[row, col];
                        keyCell.Value = key;
                        keyCell.Style.Font.Bold = true;
                        xlSheet.Cells[row, col + 1].Value = sheet.GetHeader(key);
                        if (mergeColCount > 0)
                        {
                            xlSheet.Cells[row, col + 1, row, col + 1 + mergeColCount].Merge = true;
                        }
                        row++;
                    }
                    // Leaves a blank row between the header block and the table.
                    row++;
                }

                // Kolomhoofdschrift
                if (sheet.XAsAfbeelden)
                {
                    // col is still 1 here. When row titles will take column 1, the column titles
                    // move one column right so they sit above the data.
                    int kolomFactor = sheet.YAsAfbeelden ? 1 : 0;
                    for (int colId = 0; colId < sheet.Kolommen.Count; colId++)
                    {
                        var kolom = sheet.Kolommen[colId];
                        var kolomCell = xlSheet.Cells[row, col + kolomFactor + colId];
                        kolomCell.Value = kolom.Naam;
                        kolomCell.Style.Font.Bold = true;
                    }
                    row++;
                }

                // Rijhoofdschrift
                if (sheet.YAsAfbeelden)
                {
                    for (int rijId = 0; rijId < sheet.Rijen.Count; rijId++)
                    {
                        var rij = sheet.Rijen[rijId];
                        // Row titles begin on the first data row. row is not advanced in this
                        // block, so each title lines up with its data row.
                        var rijCell = xlSheet.Cells[row + rijId, col];
                        rijCell.Value = rij.Naam;
                        rijCell.Style.Font.Bold = true;
                    }
                    xlSheet.Column(col).AutoFit();
                    col++;
                }

                // Freezes everything above the first data row and to the left of the first data
                // column, so the titles stay in view while scrolling.
                xlSheet.View.FreezePanes(row, col);

                foreach (var rij in sheet.Rijen)
                {
                    // rijnummer and kolomnummer are zero-based sheet indices; row and col offset
                    // them into the worksheet.
                    int xlRowId = rijnummer + row;
                    int kolomnummer = 0;
                    foreach (var kol in sheet.Kolommen)
                    {
                        int xlColId = kolomnummer + col;

                        var cell = sheet.Get(rijnummer, kolomnummer, "");
                        var xlCell = xlSheet.Cells[xlRowId, xlColId];
                        xlCell.Value = cell.Waarde;
                        xlCell.Style.Font.Bold = cell.Attr.Bold;
                        xlCell.Style.Font.Italic = cell.Attr.Italic;
                        switch (cell.Attr.Format)
                        {
                            case CellFormat.cfInteger: xlCell.Style.Numberformat.Format = "0"; break;
                            // Decimals sets the number of zeros, e.g. 2 gives "#,##0.00"; 0 gives
                            // "#,##0" without a point.
                            case CellFormat.cfDecimal: xlCell.Style.Numberformat.Format = "#,##0" + (cell.Attr.Decimals > 0 ? "." : "") + string.Join("", Enumerable.Repeat("0", cell.Attr.Decimals)); break;
                            case CellFormat.cfCurrency: xlCell.Style.Numberformat.Format = "€#,##0.00"; break;
                            // Same decimal rule with a percent sign: Decimals 1 gives "0.0%".
                            case CellFormat.cfPercent: xlCell.Style.Numberformat.Format = "0" + (cell.Attr.Decimals > 0 ? "." : "") + string.Join("", Enumerable.Repeat("0", cell.Attr.Decimals)) + "%"; break;
                            case CellFormat.cfDate: xlCell.Style.Numberformat.Format = "dd-MM-yyyy"; break;
                        }
                        // Thin light gray bottom and right borders are drawn only on cells that
                        // get a background colour. The colour string is parsed by
                        // ColorTranslator.FromHtml, for example "#FFCC00".
                        if (!string.IsNullOrWhiteSpace(cell.Attr.Achtergrondkleur))
                        {
                            xlCell.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                            xlCell.Style.Fill.BackgroundColor.SetColor(ColorTranslator.FromHtml(cell.Attr.Achtergrondkleur));
                            xlCell.Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                            xlCell.Style.Border.Bottom.Color.SetColor(Color.LightGray);
                            xlCell.Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                            xlCell.Style.Border.Right.Color.SetColor(Color.LightGray);
                        }
                        if (cell.Attr.Colspan > 1)
                        {
                            // Colspan 3 on column 2 merges columns 2 to 4 of that row.
                            xlSheet.Cells[xlRowId, xlColId, xlRowId, xlColId + cell.Attr.Colspan - 1].Merge = true;
                        }
                        kolomnummer++;
                    }
                    rijnummer++;
                }

                // Widths are set once the cells are written, so AutoFit sees the data.
                for (int colId = 0; colId < sheet.Kolommen.Count; colId++)
                {
                    var kolom = sheet.Kolommen[colId];
                    // A Breedte of 1 or less means fit to content; larger values are used as an
                    // explicit width.
                    if (kolom.Breedte <= 1) xlSheet.Column(colId + col).AutoFit();
                    else xlSheet.Column(colId + col).Width = kolom.Breedte;
                }

                // parameters voor grafieken
                // Series rows count from the first data row, below the headers and column titles.
                int chartRow = row;
                int chartCol = 1;
                // Starts far below any real row, so the first chart is never moved.
                int maxChartRow = -100;

                foreach (var chart in sheet.Charts)
                {
                    // Estimates the chart height in rows by dividing by the default row height
                    // plus 3. Height 200 with a row height of 15 gives 200 / 18 = 11 rows.
                    int chartHeightRows = (int)(chart.Dimensions.Height / (xlSheet.DefaultRowHeight + 3));
                    var xlChart = xlSheet.Drawings.AddChart(chart.Name, eChartType.Doughnut) as ExcelDoughnutChart;
                    int rowPos = chart.Position.Row + chartRow;
                    // A chart that would start fewer rows below the previous chart than its own
                    // height in rows is pushed down to the previous row plus that height. For
                    // example, with the previous chart at 20, a request for 25 and 11 rows, the
                    // chart is placed at 31.
                    if (rowPos - maxChartRow < chartHeightRows) rowPos = maxChartRow + chartHeightRows;
                    maxChartRow = rowPos;
                    xlChart.SetPosition(rowPos, chart.Position.RowOffsetPixels, chart.Position.Col, chart.Position.ColOffsetPixels);
                    xlChart.SetSize(chart.Dimensions.Width, chart.Dimensions.Height);
                    var ySeriesAdresList = new List<string>();
                    var xSeriesAdresList = new List<string>();
                    foreach (var serie in chart.Series)
                    {
                        // A range whose FromRow is not below ToRow, which includes a single row,
                        // stops the loop. That series and every later one are left out.
                        if (serie.YRange.FromRow >= serie.YRange.ToRow) break;
                        if (serie.XRange.FromRow >= serie.XRange.ToRow) break;
                        // Range offsets count from the first data row and from column 1. YRange
                        // rows 0..4 in column 1 with chartRow 5 gives "B5:B9".
                        ySeriesAdresList.Add(ExcelCellBase.GetAddress(serie.YRange.FromRow + chartRow, serie.YRange.FromCol + chartCol, serie.YRange.ToRow + chartRow, serie.YRange.ToCol + chartCol));
                        xSeriesAdresList.Add(ExcelCellBase.GetAddress(serie.XRange.FromRow + chartRow, serie.XRange.FromCol + chartCol, serie.XRange.ToRow + chartRow, serie.XRange.ToCol + chartCol));
                    }
                    // Without any usable range, the chart keeps no series and gets no title,
                    // labels or legend settings.
                    if (ySeriesAdresList.Count > 0 && xSeriesAdresList.Count > 0)
                    {
                        var ySeriesAdres = string.Join(',', ySeriesAdresList);
                        var xSeriesAdres = string.Join(',', xSeriesAdresList);
                        // All ranges are joined into one comma-separated address, so the chart
                        // gets a single series that spans all of them.
                        xlChart.Series.Add(xlSheet.Cells[ySeriesAdres], xlSheet.Cells[xSeriesAdres]);
                        xlChart.Title.Text = chart.Title;
                        xlChart.DataLabel.ShowCategory = false;
                        xlChart.DataLabel.ShowPercent = false;
                        xlChart.DataLabel.ShowLeaderLines = true;
                        xlChart.Style = eChartStyle.Style2;
                        xlChart.Legend.Position = eLegendPosition.Bottom;
                    }
                }
            }

            package.Save();
        }
    }
}

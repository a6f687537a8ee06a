/*
 * Declares an empty class with a parameterless constructor and no state.
 */
using OfficeOpenXml;

namespace Office.Excel
{
    public class MSExcel
    {
        public MSExcel()
        {
        }
    }
}

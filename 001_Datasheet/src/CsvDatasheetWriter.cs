using System.Collections.Generic;
using System.IO;

namespace Datasheet
{
    public partial class CsvDatasheetWriter : IDatasheetWriter
    {
        public void Write(Datasheet sheet, Stream stream)
        {
            // Wraps the single sheet in a list so both overloads share one export path.
            Write(new List<Datasheet> { sheet }, stream);
        }
    }
}

/*
 * Common contract for writers that serialise one sheet or a sequence of sheets to a stream.
 */
using System.Collections.Generic;
using System.IO;

namespace Datasheet
{
    public interface IDatasheetWriter
    {
        void Write(Datasheet sheet, Stream stream);
        void Write(IEnumerable<Datasheet> sheets, Stream stream);
    }
}

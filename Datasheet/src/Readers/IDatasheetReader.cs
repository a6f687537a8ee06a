/*
 * Contract for readers that parse a stream into a sequence of Datasheets.
 */
using System.Collections.Generic;
using System.IO;

namespace Datasheet.Readers
{
    public interface IDatasheetReader
    {
        public IEnumerable<Datasheet> Read(Stream stream);
    }
}

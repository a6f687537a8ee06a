namespace Datasheet
{
    /// <summary>
    /// This is a way to add bespoke top-of-sheet metadata
    /// to a datasheet.
    /// </summary>
    public class DatasheetHeader
    {
        /// <summary>
        /// Name and Value start empty rather than null, so writers can encode them without checks.
        /// </summary>
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
    }
}

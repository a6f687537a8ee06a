/*
 * Plain data holder for a patient number, a user name, an executable path, an accession number and
 * a date kept as a string.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class DecosMetadata
    {
        public string Patientnummer { get; set; } = "";
        public string UserName { get; set; } = "";
        public string ExecutableFilePath { get; set; } = "";
        public string AccessionNumber { get; set; } = "";
        public string Datum { get; set; } = "";
    }
}

/*
 * Plain data holder that pairs an integer id (0 by default) and a patient number with an XML path,
 * XML text and an executable path.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class EasidataMetadata
    {
        public int EasidataId { get; set; } = 0;
        public string Patientnummer { get; set; } = "";
        public string XmlPad { get; set; } = "";
        public string Xml { get; set; } = "";
        public string ExecutableFilePath { get; set; } = "";
    }
}

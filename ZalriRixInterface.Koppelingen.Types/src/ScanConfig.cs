/*
 * Scan settings with these defaults: resolution 150, flatbed source, single-sided, colour. Scanner
 * may be null.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class ScanConfig
    {
        public Scanner? Scanner { get; set; }
        public int Resolution { get; set; } = 150;
        public string Source { get; set; } = "flatbed";
        public bool Duplex { get; set; } = false;
        public bool Color { get; set; } = true;
    }
}

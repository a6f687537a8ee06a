/*
 * Pairs a user name with scanned data kept as a string.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class ScanResult
    {
        public string Username { get; set; } = "";
        public string Data { get; set; } = "";
    }
}

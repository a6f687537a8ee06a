/*
 * One printer, known by name, with a flag marking the default.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class Printer
    {
        public string Name { get; set; } = "";
        public bool IsDefault { get; set; } = false;
    }
}

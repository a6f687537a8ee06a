/*
 * Holds one user's printers and finds them in Items; Default, Get and Contains each walk the list
 * in order and stop at the first match, or give null or false.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class Printers
    {
        public string Username { get; set; } = "";
        public List<Printer> Items { get; set; } = new List<Printer>();
        public Printer? Default
        {
            get
            {
                foreach (Printer p in Items)
                {
                    // If several printers are flagged IsDefault, the first in list order wins; if
                    // none is flagged, the result is null.
                    if (p.IsDefault) return p;
                }
                return null;
            }
        }
        public bool Contains(string name)
        {
            if (Get(name) == null) return false;
            return true;
        }
        public Printer? Get(string name)
        {
            foreach (Printer p in Items)
            {
                // The name match is exact and case-sensitive, so "HP" does not match "hp".
                if (p.Name.Equals(name)) return p;
            }
            return null;
        }
    }
}

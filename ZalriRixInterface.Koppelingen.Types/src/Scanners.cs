/*
 * Describes scanners and one user's scanner list. Contains and Get find a scanner by Id, walking
 * Items in order and giving the first match or null.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class Scanner
    {
        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        public string Server { get; set; } = "";
    }
    public class Scanners
    {
        public string Username { get; set; } = "";
        public List<Scanner> Items { get; set; } = new List<Scanner>();
        public bool Contains(string id)
        {
            if (Get(id) == null) return false;
            return true;
        }
        public Scanner? Get(string id)
        {
            foreach (Scanner s in Items)
            {
                // The Id comparison is exact and case-sensitive. If two scanners share an Id, the
                // first one in the list hides the other.
                if (s.Id.Equals(id)) return s;
            }
            return null;
        }
    }
}

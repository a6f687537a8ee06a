/*
 * Progress record of a sender, a key, an index and a count. It is built from separate strings or
 * from a dictionary, and written back out as a dictionary or as query-string text. The dictionary
 * constructor and ToDict use the same keys: zender, key, index and aantal. So feeding a ToDict
 * result back into the dictionary constructor gives the same values.
 */
namespace ZalriRixInterface.Koppelingen.Types.Protocol
{
    public class ProtocolVoortgang
    {
        public string Zender { get; set; } = "";
        public string Key { get; set; } = "";
        public int Index { get; set; }
        public int Aantal { get; set; }
        public ProtocolVoortgang()
        {
        }
        /// <summary>
        /// Null or empty arguments keep the defaults. An index or count that is not an int, such as
        /// "abc", leaves 0 and does not throw.
        /// </summary>
        public ProtocolVoortgang(string zender = "", string key = "", string index = "", string aantal = "")
        {
            if (!string.IsNullOrEmpty(zender))
            {
                Zender = zender;
            }
            if (!string.IsNullOrEmpty(key))
            {
                Key = key;
            }
            if (!string.IsNullOrEmpty(index) && int.TryParse(index, out int indexval))
            {
                Index = indexval;
            }
            if (!string.IsNullOrEmpty(aantal) && int.TryParse(aantal, out int aantalval))
            {
                Aantal = aantalval;
            }
        }
        /// <summary>
        /// A null dictionary or a missing key leaves that field at its default. The lookups use the
        /// dictionary's own key comparer.
        /// </summary>
        public ProtocolVoortgang(Dictionary<string, string> kvs)
        {
            if (kvs != null)
            {
                if (kvs.TryGetValue("zender", out string? zenderval))
                {
                    Zender = zenderval;
                }
                if (kvs.TryGetValue("key", out string? keyval))
                {
                    Key = keyval;
                }
                if (kvs.TryGetValue("index", out string? indexval) && int.TryParse(indexval, out int indexgetal))
                {
                    Index = indexgetal;
                }
                if (kvs.TryGetValue("aantal", out string? aantalval) && int.TryParse(aantalval, out int aantalgetal))
                {
                    Aantal = aantalgetal;
                }
            }
        }
        public Dictionary<string, string> ToDict()
        {
            return new Dictionary<string, string>()
            {
                { "zender", Zender },
                { "key", Key },
                { "index", Index.ToString() },
                { "aantal", Aantal.ToString() }
            };
        }
        /// <summary>
        /// Produces text such as zender=scan&amp;key=k1&amp;index=2&amp;aantal=5, with each value
        /// written as it is and not escaped.
        /// </summary>
        public override string ToString()
        {
            return $"zender={Zender}&key={Key}&index={Index}&aantal={Aantal}";
        }
    }
}

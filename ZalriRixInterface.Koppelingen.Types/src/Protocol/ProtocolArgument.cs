using ZalriRixInterface.Koppelingen.Types.Tokens;

namespace ZalriRixInterface.Koppelingen.Types.Protocol
{
    /// <summary>
    /// Parsed form of the pipe-separated protocol string. ToString writes the same seven fields in
    /// the order the string constructor reads them.
    /// </summary>
    public class ProtocolArgument
    {
        // De 'werking'/commando van het argument
        private string _commando = "";
        public string Commando
        {
            get { return _commando; }
            set
            {
                // An empty separator array splits on whitespace: "Print --Debug" gives the command
                // "print" and the switch "debug".
                string[] splits = value.Trim().Split(new char[] { });
                _commando = splits[0].Trim().ToLower();
                for (int i = 1; i < splits.Length; i++)
                {
                    SetSwitch(splits[i]);
                }
            }
        }

        /// <summary>
        /// A set, so a switch given twice is stored once.
        /// </summary>
        private System.Collections.Generic.HashSet<string> _switches = new System.Collections.Generic.HashSet<string>();

        private string _user = "";
        public string User
        {
            get { return _user; }
        }

        private UserToken _userToken = new UserToken();
        public UserToken UserToken
        {
            get { return _userToken; }
            // User has no setter; it changes only here and in the string constructor.
            set
            {
                _userToken = value;
                if (value != null)
                {
                    _user = _userToken.User;
                }
            }
        }

        // De naam van het sjabloon c.q. document waarop de opdracht van toepassing is
        public string Sjabloon { get; set; } = "";
        /// <summary>
        /// Text after the last dot, lowercased: "Brief.DOCX" gives "docx". A name without a dot
        /// comes back whole, lowercased.
        /// </summary>
        public string Extensie
        {
            get
            {
                string[] parts = Sjabloon.Split('.');
                return parts[parts.Length - 1].ToLower();
            }
        }
        // Een URL met een (eventueel) JSON data kant die bij de display, print en pdf_export commando's wordt meegstuurd
        private string _dataUrl = "";
        public string DataUrl
        {
            get
            {
                return _dataUrl;
            }
            set
            {
                // Everything after the first '?' is treated as query, with any further '?' acting
                // as '&'. Only pairs with exactly one '=' survive, and a repeated key keeps its
                // last value: "a.pdf?x=1&y&x=2" becomes "a.pdf?x=2".
                string[] kv = value.Split("?");
                Dictionary<string, string> data = new Dictionary<string, string>();
                if (kv.Length >= 2)
                {
                    string[] facets = string.Join('&', kv[1..]).Split("&");
                    foreach (string kvstring in facets)
                    {
                        string[] kvs = kvstring.Split("=");
                        if (kvs.Length == 2)
                        {
                            data[kvs[0]] = kvs[1];
                        }
                    }
                }
                string cleanedquery = string.Join<string>('&', data.Keys.Select(q => q + "=" + data[q]));
                _dataUrl = kv[0] ?? "";
                // With no pairs left the '?' is dropped entirely.
                if (!string.IsNullOrEmpty(cleanedquery))
                {
                    _dataUrl += "?" + cleanedquery;
                }
            }
        }

        public string Uri
        {
            get
            {
                if (StartHandler)
                {
                    // Only spaces and plus signs are percent-encoded; pipes and all other
                    // characters pass through unchanged.
                    return "zalririx-protocol:" + ToString().Replace(" ", "%20").Replace("+", "%2B");
                }
                return DataUrl;
            }
        }

        public string ReturnUrl { get; set; } = "";
        public string Device { get; set; } = "";
        public bool StartHandler { get; set; } = true;

        // Normaliseert de schakeloptie (voorheen vlaggen) zodat vlaggen, -vlag, --vlag, Vlag en VLAG allemaal dezelfde vlag zijn: vlag
        private string NormalizeSwitch(string s)
        {
            return s.Trim().Replace("--", "").TrimStart('-').ToLower();
        }

        public ProtocolArgument()
        {

        }

        /// <summary>
        /// Missing trailing fields keep their defaults. No field may itself contain '|', or every
        /// later field shifts.
        /// </summary>
        public ProtocolArgument(string commandline)
        {
            string[] splits = commandline.Split("|");
            if (splits.Length > 0)
            {
                Commando = splits[0];
            }
            if (splits.Length > 1)
            {
                // Read before the token so that the UserToken rebuilt below carries this user.
                _user = splits[1];
            }
            if (splits.Length > 2)
            {
                Sjabloon = splits[2];
            }
            if (splits.Length > 3)
            {
                // Written to the field directly, so the query is kept as sent and not cleaned by
                // the DataUrl setter.
                _dataUrl = splits[3];
            }
            if (splits.Length > 4)
            {
                ReturnUrl = splits[4];
            }
            if (splits.Length > 5)
            {
                Device = splits[5];
            }
            // Vul de token in het protocol UserToken object
            if (splits.Length > 6)
            {
                string token = splits[6];
                // An empty token keeps the random token created by the field initialiser.
                if (!string.IsNullOrEmpty(token))
                {
                    _userToken = new UserToken(_user, token);
                }
            }
        }

        // Komt de opgegeven switch voor in het protocol argument?
        public bool HasSwitch(string s)
        {
            if (_switches.Contains(NormalizeSwitch(s)))
            {
                return true;
            }
            return false;
        }

        // Voeg de opgegeven switch toe aan het protocol argument
        public void SetSwitch(string s)
        {
            _switches.Add(NormalizeSwitch(s));
        }
        private string SwitchesToString()
        {
            // Each switch gets "--" back, for example "--debug --dummy-printen".
            return string.Join(" ", _switches.Select(s => "--" + s)).Trim();
        }

        // Verwijder de optionele zoekstring uit de opgegeven DataUrl
        public string GetFilename()
        {
            string filename = DataUrl;

            if (filename.StartsWith("file:"))
            {
                filename = filename.Split("?")[0].Replace("file:///", "");
            }

            return filename;
        }

        /// <summary>
        /// Voeg de token toe in de filename
        /// </summary>
        public void InsertTokenIntoFilename()
        {
            string filename = DataUrl;

            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(UserToken.Token))
            {
                return;
            }

            string tokenPart = $"---token-{UserToken.Token}---";

            int queryIndex = filename.IndexOf('?');
            string nameWithoutQuery = queryIndex == -1 ? filename : filename.Substring(0, queryIndex);
            string query = queryIndex == -1 ? "" : filename.Substring(queryIndex);

            int extIndex = nameWithoutQuery.LastIndexOf('.');
            // A dot before the last '/' belongs to the host or a folder, not to the file name.
            if (extIndex < nameWithoutQuery.LastIndexOf('/'))
            {
                extIndex = -1;
            }
            if (extIndex == -1)
            {
                // No extension, just append token
                nameWithoutQuery += tokenPart;
            }
            else
            {
                // Insert token before extension
                nameWithoutQuery = nameWithoutQuery.Insert(extIndex, tokenPart);
            }

            // Bypasses the DataUrl setter, so the query is kept exactly as it was.
            _dataUrl = nameWithoutQuery + query;
        }

        public override string ToString()
        {
            string dataCommando = Commando;
            // Als de returnmodus niet actief is en er wordt om een display commando gevraagd wordt er een open commando verzonden waardoor een nieuw werkproces gestart wordt. Hierdoor kan er 
            // elders bepaald worden of de UI getoond moet worden, het 'display' werkt namelijk ook als content wordt geladen door een werkproces. Het sjabloon core.open is hiervoor verantwoordelijk.
            if (dataCommando.Equals(ProtocolCommando.display.ToString()) && StartHandler)
            {
                dataCommando = ProtocolCommando.open.ToString();
            }
            string switches = SwitchesToString();
            if (!string.IsNullOrEmpty(switches))
            {
                dataCommando += " " + switches;
            }
            // Field order must match the string constructor. Switches ride along after the command
            // and are parsed back by the Commando setter.
            return $"{dataCommando}|{User}|{Sjabloon}|{DataUrl}|{ReturnUrl}|{Device}|{UserToken.Token}";
        }

        public static string Token()
        {
            return "<TOKEN_PREFIX>" + String.Format("{0:yyyyMM-dd}", DateTime.Now) + "<TOKEN_SUFFIX>";
        }
    }
    /// <summary>
    /// Stored already normalized, so they match what SetSwitch keeps.
    /// </summary>
    public class ProtocolSwitches
    {
        public static readonly string DUMMY_PRINTEN = "dummy-printen";
        public static readonly string DUMMY_SCANNEN = "dummy-scannen";

        public static readonly string DEBUG = "debug";
    }
}

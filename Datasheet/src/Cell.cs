/*
 * Holds the data model for one sheet cell: a value that starts as an empty string, plus a CellAttr
 * with styling and number formatting. The two static methods translate CellFormat values to and
 * from text. Assigning CellAttr.Format also resets Decimals for numeric formats, so Format should
 * be set before Decimals.
 */
namespace Datasheet
{
    public class Cell
    {
        public object Waarde { get; set; } = "";
        public CellAttr Attr { get; set; } = new CellAttr();

        /// <summary>
        /// Gives a lowercase name for each handled format, and "string" for any other value.
        /// FormatFromString accepts these names, so cfPercent becomes "percent" and then cfPercent
        /// again.
        /// </summary>
        public static string  FormatToString(CellFormat format)
        {
            switch (format)
            {
               
                case CellFormat.cfString: return "string";
                case CellFormat.cfCurrency: return "currency";
                case CellFormat.cfDate: return "date";
                case CellFormat.cfDecimal: return "decimal";
                case CellFormat.cfInteger: return "integer";
                case CellFormat.cfPercent: return "percent";
                default: return "string";
            }
        }
        /// <summary>
        /// Accepts both the lowercase names and the enum member names. Matching is case-sensitive,
        /// so "String", null or unknown text falls back to cfString without throwing.
        /// </summary>
        public static CellFormat FormatFromString(string format)
        {
            switch (format)
            {
                case "cfString":
                case "string":
                    return CellFormat.cfString;
                case "currency":
                case "cfCurrency":
                    return CellFormat.cfCurrency;
                case "cfDate":
                case "date":
                    return CellFormat.cfDate;
                case "decimal":
                case "cfDecimal":
                    return CellFormat.cfDecimal;
                case "integer":
                case "cfInteger":
                    return CellFormat.cfInteger;
                case "percent":
                case "cfPercent":
                    return CellFormat.cfPercent;
                default:
                    return CellFormat.cfString; 
            }

        }
    }



    public class CellAttr
    {     
        public bool Bold { get; set; }      
        public bool Italic { get; set; }   
        public bool Underline { get; set; }   
        public int Colspan { get; set; } = 1;
        public string Link { get; set; }        
         public int Lettergrootte { get; set; } = 10;    
        public string Achtergrondkleur { get; set; } = "";

        private CellFormat _format;
        /// <summary>
        /// Serialized by member name, for example "cfDate", which FormatFromString also reads.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public CellFormat Format
        {
            get { return _format; }
            set
            {
                _format = value;
                // The Decimals default is replaced: 0 for cfInteger and 2 for decimal, percent and
                // currency. String and date formats leave Decimals unchanged, so a value set
                // earlier survives only for those formats.
                switch (_format)
                {
                    case CellFormat.cfInteger:
                        Decimals = 0;
                        break;
                    case CellFormat.cfDecimal:
                    case CellFormat.cfPercent:
                    case CellFormat.cfCurrency:
                        Decimals = 2;
                        break;
                }
            }
        }

        public int Decimals { get; set; }
    }
}

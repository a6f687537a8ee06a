// Stand-in for the NuGet package OpenXmlPowerTools, which can't be had on this machine.
// Only the members that WordprocessingDocumentExtensions.ToHtml calls are here.
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace OpenXmlPowerTools
{
    /// <summary>
    /// Names in the Dublin Core namespace, as used in a package's core properties.
    /// </summary>
    public static class DC
    {
        public static readonly XNamespace dc = "http://purl.org/dc/elements/1.1/";
        public static readonly XName title = dc + "title";
    }

    public static class PtOpenXmlExtensions
    {
        /// <summary>
        /// Loads the part's XML, read-only.
        /// </summary>
        public static XDocument GetXDocument(this OpenXmlPart part)
        {
            using var stream = part.GetStream(FileMode.Open, FileAccess.Read);
            return XDocument.Load(stream);
        }
    }
}

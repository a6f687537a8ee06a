using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Office.Word.Extensions
{
    /// <summary>
    /// Provides extension methods for working with <see cref="OpenXmlElement"/> objects.
    /// Includes methods for retrieving merge fields, paragraphs, and other Word document elements.
    /// </summary>
    public static class OpenXmlElementExtensions
    {
        /// <summary>
        /// Retrieves all merge fields from an <see cref="OpenXmlElement"/>.
        /// </summary>
        /// <param name="xmlElement">The OpenXML element to search within.</param>
        /// <param name="mergeFieldName">
        /// Optional name of the specific merge field to find. If null or empty, all merge fields are returned.
        /// </param>
        /// <returns>An <see cref="IEnumerable{FieldCode}"/> containing the merge fields.</returns>
        public static IEnumerable<FieldCode> GetMergeFields(this OpenXmlElement xmlElement, string? mergeFieldName = null)
        {
            // A null element yields null rather than an empty sequence, so callers must check
            // before enumerating.
            if (xmlElement is null)
            {
                return null;
            }

            // Whitespace-only names count as absent, matching the check in
            // GetMergeFieldStartString.
            if (string.IsNullOrWhiteSpace(mergeFieldName))
            {
                return xmlElement.Descendants<FieldCode>();
            }
            // A prefix match, so a name such as "Name" also matches fields whose name starts with
            // it, and the result is lazy and re-evaluated on each enumeration.
            return xmlElement.Descendants<FieldCode>().Where(f => f.InnerText.StartsWith(mergeFieldName.GetMergeFieldStartString()));
        }

        /// <summary>
        /// Finds the closest <see cref="Paragraph"/> element either as an ancestor
        /// or as a descendant of the given <see cref="OpenXmlElement"/>.
        /// </summary>
        /// <param name="xmlElement">The OpenXML element to process.</param>
        /// <returns>
        /// The closest <see cref="Paragraph"/> element, or <c>null</c> if none is found.
        /// </returns>
        public static Paragraph GetParagraph(this OpenXmlElement xmlElement)
        {
            if (xmlElement is null)
            {
                return null;
            }

            Paragraph paragraph;
            // Checks the element itself, then its direct parent, before walking all ancestors; the
            // first two are fast paths for the common run-level case.
            if (xmlElement is Paragraph elementParagraph)
            {
                paragraph = elementParagraph;
            }
            else if (xmlElement.Parent is Paragraph parentParagraph)
            {
                paragraph = parentParagraph;
            }
            else
            {
                paragraph = xmlElement.Ancestors<Paragraph>().FirstOrDefault();
            }

            return paragraph;
        }
    }
}

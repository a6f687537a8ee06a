using DocumentFormat.OpenXml.Wordprocessing;
namespace Office.Word.Extensions
{
    public static class SectionPropertiesExtensions
    {
        /// <summary>
        /// Adds a <see cref="PageNumberType"/> element to the given section properties,
        /// starting the page numbering from the specified value.
        /// </summary>
        /// <param name="sp">The section properties to modify.</param>
        /// <param name="start">The starting page number. Defaults to 1.</param>
        /// <returns>The modified <see cref="SectionProperties"/> instance.</returns>
        public static SectionProperties AddPageNumberType(this SectionProperties sp, int start = 1)
        {
            PageNumberType pageNumberType = new()
            {
                Start = start,
            };

            // The page number type goes right after the paper source element when there is one,
            // otherwise at the end of the section properties.
            var paperSource = sp.Elements<PaperSource>()
                .FirstOrDefault();

            if (paperSource is null)
            {
                // An existing PageNumberType is not replaced, so calling this twice leaves two
                // elements.
                sp.AppendChild(pageNumberType);
            }
            else
            {
                sp.InsertAfter(pageNumberType, paperSource);
            }

            return sp;
        }


        /// <summary>
        /// Removes any <see cref="SectionType"/> element from the given section properties.
        /// </summary>
        /// <param name="sp">The section properties to modify.</param>
        /// <returns>The modified <see cref="SectionProperties"/> instance.</returns>
        public static SectionProperties RemoveSectionType(this SectionProperties sp)
        {
            // Only the first SectionType is removed; any further ones stay.
            SectionType? sectionType = sp.Elements<SectionType>()
                .FirstOrDefault();

            if (sectionType is not null)
            {
                sectionType.Remove();
            }

            return sp;
        }

    }
}

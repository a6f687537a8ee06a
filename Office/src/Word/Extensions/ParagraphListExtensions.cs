using DocumentFormat.OpenXml.Wordprocessing;

namespace Office.Word.Extensions
{
    /// <summary>
    /// Extension methods for lists of <see cref="Paragraph"/> elements from the
    /// DocumentFormat.OpenXml library. Provides utilities for cleaning paragraphs
    /// such as removing bookmarks.
    /// </summary>
    public static class ParagraphListExtensions
    {
        /// <summary>
        /// Removes bookmark-related elements from each paragraph in the provided list.
        /// </summary>
        /// <param name="paragraphs">The list of paragraphs to clean.</param>
        /// <returns>The same list of paragraphs, with bookmarks removed.</returns>
        public static List<Paragraph> RemoveBookmarks(this List<Paragraph> paragraphs)
        {
            // Mutates the paragraphs in place and returns the same list so calls can be chained.
            foreach (Paragraph paragraph in paragraphs)
            {
                paragraph.RemoveAllChildren<BookmarkStart>();
                paragraph.RemoveAllChildren<BookmarkEnd>();
            }

            return paragraphs;
        }

        /// <summary>
        /// Returns the list of paragraphs unchanged.
        /// </summary>
        /// <param name="paragraphs">The list of paragraphs to process.</param>
        /// <returns>The same list of paragraphs.</returns>
        public static List<Paragraph> FixIds(this List<Paragraph> paragraphs)
        {
            return paragraphs;
        }


    }
}

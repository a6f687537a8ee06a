namespace Office.Word.Extensions
{
    /// <summary>
    /// Provides extension methods for strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Builds the standard merge field prefix string for a MERGEFIELD instruction.
        /// </summary>
        /// <param name="mergeFieldName">
        /// The name of the merge field. If null or whitespace, a default name is used.
        /// </param>
        /// <returns>
        /// A string representing the merge field start, in the form <c>" MERGEFIELD  [name]"</c>.
        /// </returns>
        public static string GetMergeFieldStartString(this string mergeFieldName)
        {
            // Two spaces follow MERGEFIELD, so only field codes written with exactly that spacing
            // will match a prefix search.
            return " MERGEFIELD  " + (!string.IsNullOrWhiteSpace(mergeFieldName) ? mergeFieldName : "<NoNameMergeField>");
        }
    }
}

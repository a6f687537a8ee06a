using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Office.Word.Extensions
{
    /// <summary>
    /// Extension methods for sequences of <see cref="FieldCode"/> elements from the
    /// DocumentFormat.OpenXml library. Provides utilities for selecting merge fields by name
    /// and replacing them with text.
    /// </summary>
    public static class FieldCodeListExtensions
    {
        /// <summary>
        /// Selects the merge fields with the given name.
        /// </summary>
        /// <param name="fieldCodes">The field codes to search.</param>
        /// <param name="mergeFieldName">The exact (case-sensitive) name of the merge field.</param>
        /// <returns>
        /// The field codes whose instruction is MERGEFIELD followed by that name, or <c>null</c>
        /// when <paramref name="fieldCodes"/> is null.
        /// </returns>
        public static IEnumerable<FieldCode> WhereNameIs(this IEnumerable<FieldCode> fieldCodes, string mergeFieldName)
        {
            if (fieldCodes is null)
            {
                return null;
            }

            // "MERGEFIELD  Naam  \* MERGEFORMAT" gives the parts MERGEFIELD, Naam, \*, MERGEFORMAT;
            // only the whole name counts, so "Naam" does not match "Naamgeving".
            return fieldCodes.Where(f =>
            {
                var parts = f.InnerText.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
                return parts.Length > 1
                    && parts[0] == "MERGEFIELD"
                    && parts[1].Trim('"') == mergeFieldName;
            });
        }

        /// <summary>
        /// Replaces each field, from its begin through its end field character, with a single run
        /// holding the given text in the formatting of the field code's run.
        /// </summary>
        /// <param name="fieldCodes">The field codes of the fields to replace.</param>
        /// <param name="text">The text that takes the place of each field.</param>
        public static void ReplaceWithText(this IEnumerable<FieldCode> fieldCodes, string text)
        {
            // The list is taken first, because the tree changes while the fields are replaced.
            foreach (FieldCode fieldCode in fieldCodes.ToList())
            {
                if (fieldCode.Parent is not Run codeRun)
                {
                    continue;
                }
                List<Run> runs = codeRun.GetParagraph()?.Descendants<Run>().ToList() ?? [codeRun];
                int index = runs.IndexOf(codeRun);

                // A field without its begin or end character in this paragraph starts or ends
                // at the field code's own run.
                int begin = runs.FindLastIndex(index, r => HasFieldChar(r, FieldCharValues.Begin));
                int end = runs.FindIndex(index, r => HasFieldChar(r, FieldCharValues.End));
                if (begin < 0)
                {
                    begin = index;
                }
                if (end < 0)
                {
                    end = index;
                }

                Run run = new();
                if (codeRun.RunProperties is not null)
                {
                    run.AppendChild((RunProperties)codeRun.RunProperties.CloneNode(true));
                }
                run.AppendChild(new Text(text) { Space = SpaceProcessingModeValues.Preserve });

                runs[begin].InsertBeforeSelf(run);
                for (int i = begin; i <= end; i++)
                {
                    runs[i].Remove();
                }
            }
        }

        private static bool HasFieldChar(Run run, FieldCharValues type)
        {
            return run.Elements<FieldChar>().Any(fc => fc.FieldCharType?.Value == type);
        }
    }
}

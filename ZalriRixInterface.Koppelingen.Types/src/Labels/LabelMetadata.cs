/*
 * Keeps a Datasheet object and a template name in private properties.
 */
using Datasheet;

namespace ZalriRixInterface.Koppelingen.Types.Labels
{
    public class LabelMetadata
    {
        private Datasheet.Datasheet Data { get; set; }
        private string Sjabloon { get; set; } = "";
    }
}

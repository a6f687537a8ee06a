/*
 * Plain data holder for a patient number, an action, an executable path and a user name.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public class AudiologicxMetadata
    {
        public string Patientnummer { get; set; } = "";
        public string Actie { get; set; } = "";
        public string ExecutableFilePath { get; set; } = "";
        public string UserName { get; set; } = "";
    }
}

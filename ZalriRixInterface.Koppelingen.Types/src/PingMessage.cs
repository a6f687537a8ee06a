namespace ZalriRixInterface.Koppelingen.Types
{
    /// <summary>
    /// Both fields start empty, so a new message never carries null text.
    /// </summary>
    public class PingMessage
    {
        // Bepaalt op welke gebruiker de ping gestart is
        public string Username { get; set; } = "";
        // Door de gebruiker ingevoerde ping meldingstekst
        public string Message { get; set; } = "";
    }
}

/*
 * Command names whose ToString text matches the lower-cased protocol commando.
 */
namespace ZalriRixInterface.Koppelingen.Types.Protocol
{
    public enum ProtocolCommando
    {
        display,
        open,
        print,
        pdf_export,
        scan
    }
}

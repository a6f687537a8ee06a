/*
 * Response bundle of a Result, a ProtocolVoortgang progress record and a data string, each
 * non-null by default.
 */
namespace ZalriRixInterface.Koppelingen.Types.Protocol
{
    public class ProtocolAntwoord
    {
        public Result Resultaat { get; set; } = new Result();
        public ProtocolVoortgang Voortgang { get; set; } = new ProtocolVoortgang();
        public string Data { get; set; } = "";
    }
}

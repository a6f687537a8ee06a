/*
 * Outcome record holding a success or error code, message text, two counters and a free-form data
 * dictionary. Code starts as Success.
 */
namespace ZalriRixInterface.Koppelingen.Types
{
    public enum ResultCode
    {
        Success, Error
    }
    public class Result
    {
        public ResultCode Code { get; set; } = ResultCode.Success;
        public string Codestring
        {
            get
            {
                // Gives "success" or "error". ToString puts this in front of the message, as in
                // "error: not found".
                return Code.ToString().ToLower();
            }
        }
        private List<string> _messages = new List<string>();
        private string _message = "";
        public string Message
        {
            get
            {
                // Once AddMessage has been called, the list joined with CRLF replaces any text set
                // through the setter, which then stays hidden.
                if (_messages.Count > 0)
                    return string.Join("\r\n", _messages);
                else return _message;
            }
            set
            {
                _message = value;
            }
        }
        public void AddMessage(string message)
        {
            _messages.Add(message);
        }
        public int Count { get; set; } = 0;
        public int ErrorCount { get; set; } = 0;
        public override string ToString()
        {
            return Codestring + ": " + Message;
        }

        public Dictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }
}

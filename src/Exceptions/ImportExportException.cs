/*
 * BvtException with a separate user-facing text: the internal message is logged and becomes
 * Message.
 */
namespace Intel.PVT.Common.Exceptions
{
    public class ImportExportException : BvtException
    {
        private string _userMessage;
        public string UserMessage
        {
            // Example: built with ("Export failed", "file locked", m), this returns "Export
            // failed"; if the user text is null or empty, it returns Message.
            get { return string.IsNullOrEmpty(_userMessage) ? Message : _userMessage; }
            set { _userMessage = value; }
        }

        public ImportExportException(string message, string module)
            : base(message, module)
        {
        }

        public ImportExportException(string userMessage, string internalMessage, string module)
            : base(internalMessage, module)
        {
            _userMessage = userMessage;
        }
    }
}

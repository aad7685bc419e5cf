namespace Nirc.IRC
{
    /// <summary>
    /// A line typed into a window: where it goes, the text and how it is sent.
    /// </summary>
    public class MessageData
    {
        private string _whereTo;
        private string _message;
        private MessageType _type;

        public MessageData(string whereTo, string message, MessageType type)
        {
            _whereTo = whereTo;
            _message = message;
            _type = type;
        }

        public string WhereTo { get { return _whereTo; } }
        public string Message { get { return _message; } }
        public MessageType Type { get { return _type; } }
    }
}

/*
 * These are the kinds of outgoing text that TextControl attaches to each MessageData it raises.
 */
namespace Nirc.IRC
{
    public enum MessageType
    {
        Message,
        Action,
        Notice,
        CtcpReply,
        CtcpRequest
    }
}

// Stand-in for the IRC library, written from the program's calls: the members kept by channel syncing.
namespace Meebey.SmartIrc4net
{
    /// <summary>
    /// One member of a joined channel and its rank there.
    /// </summary>
    public class ChannelUser
    {
        internal ChannelUser(string nick)
        {
            Nick = nick;
        }

        public string Nick { get; internal set; }
        public bool IsOp { get; internal set; }
        public bool IsVoice { get; internal set; }
    }

    /// <summary>
    /// A nick seen in our channels; JoinedChannels holds the channels we share with it when asked.
    /// </summary>
    public class IrcUser
    {
        internal IrcUser(string[] joinedChannels)
        {
            JoinedChannels = joinedChannels;
        }

        public string[] JoinedChannels { get; }
    }
}

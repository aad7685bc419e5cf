namespace Nirc.UI
{
    /// <summary>
    /// A channel member: the nick and its rank.
    /// </summary>
    public class User
    {
        private string _nick;
        private UserType _type;

        /// <summary>
        /// Reads a NAMES entry: a leading "@" is an op, "+" a voice, "@+" both.
        /// </summary>
        public User(string nick)
        {
            bool op = false;
            bool voice = false;
            while (nick.Length > 0 && (nick[0] == '@' || nick[0] == '+'))
            {
                if (nick[0] == '@') op = true; else voice = true;
                nick = nick.Substring(1);
            }
            _nick = nick;
            _type = op ? (voice ? UserType.OpVoice : UserType.Op) : (voice ? UserType.Voice : UserType.Regular);
        }

        public User(string nick, UserType type)
        {
            _nick = nick;
            _type = type;
        }

        public string Nick { get { return _nick; } set { _nick = value; } }
        public UserType Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// The rank of the library's channel user; Regular when there is none.
        /// </summary>
        public static UserType GetType(Meebey.SmartIrc4net.ChannelUser cu)
        {
            if (cu == null) return UserType.Regular;
            if (cu.IsOp) return cu.IsVoice ? UserType.OpVoice : UserType.Op;
            return cu.IsVoice ? UserType.Voice : UserType.Regular;
        }
    }
}

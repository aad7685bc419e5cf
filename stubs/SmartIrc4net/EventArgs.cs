// Stand-in for the IRC library, written from the program's calls: message kinds, event delegates and their arguments.
using System;

namespace Meebey.SmartIrc4net
{
    public enum SendType
    {
        Message,
        Action,
        Notice,
        CtcpRequest,
        CtcpReply
    }

    public delegate void IrcEventHandler(object sender, IrcEventArgs e);
    public delegate void ActionEventHandler(object sender, ActionEventArgs e);
    public delegate void NamesEventHandler(object sender, NamesEventArgs e);
    public delegate void JoinEventHandler(object sender, JoinEventArgs e);
    public delegate void PartEventHandler(object sender, PartEventArgs e);
    public delegate void KickEventHandler(object sender, KickEventArgs e);
    public delegate void OpEventHandler(object sender, OpEventArgs e);
    public delegate void DeopEventHandler(object sender, DeopEventArgs e);
    public delegate void VoiceEventHandler(object sender, VoiceEventArgs e);
    public delegate void DevoiceEventHandler(object sender, DevoiceEventArgs e);
    public delegate void NickChangeEventHandler(object sender, NickChangeEventArgs e);
    public delegate void TopicEventHandler(object sender, TopicEventArgs e);
    public delegate void TopicChangeEventHandler(object sender, TopicChangeEventArgs e);
    public delegate void QuitEventHandler(object sender, QuitEventArgs e);
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    /// <summary>
    /// One received line. Nick is null when a server sent it; Channel is the channel it concerns,
    /// if any; Message is its last parameter (the trailing text when it has one).
    /// </summary>
    public class IrcMessageData
    {
        /// <summary>
        /// This stub keeps only the nick, channel and message. The library's IrcMessageData also
        /// carries values such as From, Ident, Host, RawMessage and Type, none of which exist here.
        /// </summary>
        internal IrcMessageData(string nick, string channel, string message)
        {
            Nick = nick;
            Channel = channel;
            Message = message;
        }

        public string Nick { get; }
        public string Channel { get; }
        public string Message { get; }
    }

    public class IrcEventArgs : EventArgs
    {
        internal IrcEventArgs(IrcMessageData data)
        {
            Data = data;
        }

        public IrcMessageData Data { get; }
    }

    public class ActionEventArgs : IrcEventArgs
    {
        internal ActionEventArgs(IrcMessageData data, string actionMessage) : base(data)
        {
            ActionMessage = actionMessage;
        }

        public string ActionMessage { get; }
    }

    public class NamesEventArgs : IrcEventArgs
    {
        internal NamesEventArgs(IrcMessageData data, string channel, string[] userList) : base(data)
        {
            Channel = channel;
            UserList = userList;
        }

        public string Channel { get; }
        public string[] UserList { get; }
    }

    public class JoinEventArgs : IrcEventArgs
    {
        internal JoinEventArgs(IrcMessageData data, string channel, string who) : base(data)
        {
            Channel = channel;
            Who = who;
        }

        public string Channel { get; }
        public string Who { get; }
    }

    public class PartEventArgs : IrcEventArgs
    {
        /// <summary>
        /// Unlike the library's PartEventArgs, which also holds a PartMessage, this stub keeps no
        /// part message.
        /// </summary>
        internal PartEventArgs(IrcMessageData data, string channel, string who) : base(data)
        {
            Channel = channel;
            Who = who;
        }

        public string Channel { get; }
        public string Who { get; }
    }

    /// <summary>
    /// Who did something to whom in a channel: the base of the kick and rank events.
    /// </summary>
    public class TargetEventArgs : IrcEventArgs
    {
        internal TargetEventArgs(IrcMessageData data, string channel, string who, string whom) : base(data)
        {
            Channel = channel;
            Who = who;
            Whom = whom;
        }

        public string Channel { get; }
        public string Who { get; }
        public string Whom { get; }
    }

    public class KickEventArgs : TargetEventArgs
    {
        /// <summary>
        /// Unlike the library's KickEventArgs, which also holds a KickReason, this stub keeps no
        /// kick reason.
        /// </summary>
        internal KickEventArgs(IrcMessageData data, string channel, string who, string whom) : base(data, channel, who, whom)
        {
        }
    }

    public class OpEventArgs : TargetEventArgs
    {
        internal OpEventArgs(IrcMessageData data, string channel, string who, string whom) : base(data, channel, who, whom)
        {
        }
    }

    public class DeopEventArgs : TargetEventArgs
    {
        internal DeopEventArgs(IrcMessageData data, string channel, string who, string whom) : base(data, channel, who, whom)
        {
        }
    }

    public class VoiceEventArgs : TargetEventArgs
    {
        internal VoiceEventArgs(IrcMessageData data, string channel, string who, string whom) : base(data, channel, who, whom)
        {
        }
    }

    public class DevoiceEventArgs : TargetEventArgs
    {
        internal DevoiceEventArgs(IrcMessageData data, string channel, string who, string whom) : base(data, channel, who, whom)
        {
        }
    }

    public class NickChangeEventArgs : IrcEventArgs
    {
        internal NickChangeEventArgs(IrcMessageData data, string oldNickname, string newNickname) : base(data)
        {
            OldNickname = oldNickname;
            NewNickname = newNickname;
        }

        public string OldNickname { get; }
        public string NewNickname { get; }
    }

    public class TopicEventArgs : IrcEventArgs
    {
        internal TopicEventArgs(IrcMessageData data, string channel, string topic) : base(data)
        {
            Channel = channel;
            Topic = topic;
        }

        public string Channel { get; }
        public string Topic { get; }
    }

    public class TopicChangeEventArgs : IrcEventArgs
    {
        internal TopicChangeEventArgs(IrcMessageData data, string channel, string who, string newTopic) : base(data)
        {
            Channel = channel;
            Who = who;
            NewTopic = newTopic;
        }

        public string Channel { get; }
        public string Who { get; }
        public string NewTopic { get; }
    }

    public class QuitEventArgs : IrcEventArgs
    {
        /// <summary>
        /// Unlike the library's QuitEventArgs, which also holds a QuitMessage, this stub keeps no
        /// quit message.
        /// </summary>
        internal QuitEventArgs(IrcMessageData data, string who) : base(data)
        {
            Who = who;
        }

        public string Who { get; }
    }

    public class ErrorEventArgs : IrcEventArgs
    {
        internal ErrorEventArgs(IrcMessageData data, string errorMessage) : base(data)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }
}

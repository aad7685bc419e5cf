// Stand-in for the IRC library, written from the program's calls: one connection, its read loop and channel syncing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Meebey.SmartIrc4net
{
    /// <summary>
    /// Connect() and Listen() run on the caller's thread and raise every event there; writes may come
    /// from any thread and are serialized. Nick and channel names compare without case.
    /// </summary>
    public class IrcClient
    {
        private const string Ctcp = "\u0001";

        private readonly object _writeLock = new object();
        private readonly object _syncLock = new object();
        private readonly Encoding _encoding = new UTF8Encoding(false);
        private readonly Dictionary<string, Dictionary<string, ChannelUser>> _channels =
            new Dictionary<string, Dictionary<string, ChannelUser>>(StringComparer.OrdinalIgnoreCase);

        private volatile IrcTcpClient _tcp;
        private volatile IrcTcpClient _dropped;
        private NetworkStream _stream;
        private StreamReader _reader;
        private volatile bool _registered;
        private volatile string _nickname;

        public event IrcEventHandler OnRawMessage;
        public event EventHandler OnConnecting;
        public event EventHandler OnConnected;
        public event EventHandler OnDisconnected;
        public event EventHandler OnRegistered;
        public event NamesEventHandler OnNames;
        public event JoinEventHandler OnJoin;
        public event PartEventHandler OnPart;
        public event KickEventHandler OnKick;
        public event IrcEventHandler OnChannelMessage;
        public event IrcEventHandler OnChannelNotice;
        public event ActionEventHandler OnChannelAction;
        public event IrcEventHandler OnQueryMessage;
        public event IrcEventHandler OnQueryNotice;
        public event ActionEventHandler OnQueryAction;
        public event OpEventHandler OnOp;
        public event DeopEventHandler OnDeop;
        public event VoiceEventHandler OnVoice;
        public event DevoiceEventHandler OnDevoice;
        public event NickChangeEventHandler OnNickChange;
        public event TopicEventHandler OnTopic;
        public event TopicChangeEventHandler OnTopicChange;
        public event QuitEventHandler OnQuit;
        public event ErrorEventHandler OnError;
        public event IrcEventHandler OnErrorMessage;

        public string CtcpVersion { get; set; }
        public bool ActiveChannelSyncing { get; set; }
        public bool IsConnected { get { return _tcp != null; } }
        public bool IsRegistered { get { return _registered; } }
        public string Nickname { get { return _nickname; } }

        #region connection

        /// <summary>
        /// An open connection is dropped first. When the server cannot be reached, OnDisconnected is
        /// raised instead of OnConnected, and Listen() returns at once.
        /// </summary>
        public void Connect(string host, int port)
        {
            // Here an open connection is dropped silently first, whereas the library's Connect
            // throws AlreadyConnectedException when a connection is already open.
            Disconnect();
            OnConnecting?.Invoke(this, EventArgs.Empty);
            lock (_syncLock)
            {
                _channels.Clear();
            }
            IrcTcpClient tcp = new IrcTcpClient();
            try
            {
                tcp.Connect(host, port);
            }
            catch (SocketException)
            {
                // Where the library throws CouldNotConnectException, this stub swallows the socket
                // error and only raises OnDisconnected.
                tcp.Close();
                OnDisconnected?.Invoke(this, EventArgs.Empty);
                return;
            }
            lock (_writeLock)
            {
                _stream = tcp.GetStream();
                _reader = new StreamReader(_stream, _encoding, false);
                _registered = false;
                _tcp = tcp;
            }
            OnConnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads and dispatches lines until the connection ends, then raises OnDisconnected unless
        /// Disconnect() ended it. The socket is closed on every way out, an aborted thread included.
        /// </summary>
        public void Listen()
        {
            IrcTcpClient tcp = _tcp;
            StreamReader reader = _reader;
            if (tcp == null || reader == null)
            {
                return;
            }
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Dispatch(line);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
            finally
            {
                Close(tcp);
            }
            if (tcp != _dropped)
            {
                OnDisconnected?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Disconnect()
        {
            // When not connected this does nothing, unlike the library's Disconnect, which throws
            // NotConnectedException.
            IrcTcpClient tcp = _tcp;
            if (tcp != null)
            {
                _dropped = tcp;
                Close(tcp);
            }
        }

        private void Close(IrcTcpClient tcp)
        {
            lock (_writeLock)
            {
                if (tcp == _tcp)
                {
                    _tcp = null;
                    _stream = null;
                    _reader = null;
                    _registered = false;
                }
            }
            try
            {
                tcp.Socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            tcp.Close();
        }

        /// <summary>
        /// Sends one line; CR and LF inside it are dropped. Nothing is sent while disconnected.
        /// </summary>
        private void WriteLine(string line)
        {
            byte[] bytes = _encoding.GetBytes(line.Replace("\r", "").Replace("\n", "") + "\r\n");
            lock (_writeLock)
            {
                if (_stream == null)
                {
                    return;
                }
                try
                {
                    _stream.Write(bytes, 0, bytes.Length);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        #endregion

        #region commands

        public void Login(string nick, string realname)
        {
            _nickname = nick;
            WriteLine("NICK " + nick);
            WriteLine("USER " + nick + " 0 * :" + realname);
        }

        public void RfcJoin(string channel)
        {
            WriteLine("JOIN " + channel);
        }

        public void RfcPart(string channel)
        {
            WriteLine("PART " + channel);
        }

        public void RfcNick(string nick)
        {
            WriteLine("NICK " + nick);
        }

        public void RfcKick(string channel, string nick)
        {
            WriteLine("KICK " + channel + " " + nick);
        }

        public void Op(string channel, string nick)
        {
            WriteLine("MODE " + channel + " +o " + nick);
        }

        public void Deop(string channel, string nick)
        {
            WriteLine("MODE " + channel + " -o " + nick);
        }

        public void Voice(string channel, string nick)
        {
            WriteLine("MODE " + channel + " +v " + nick);
        }

        public void Devoice(string channel, string nick)
        {
            WriteLine("MODE " + channel + " -v " + nick);
        }

        public void Ban(string channel, string hostmask)
        {
            WriteLine("MODE " + channel + " +b " + hostmask);
        }

        public void SendMessage(SendType type, string target, string text)
        {
            switch (type)
            {
                case SendType.Action:
                    WriteLine("PRIVMSG " + target + " :" + Ctcp + "ACTION " + text + Ctcp);
                    break;
                case SendType.Notice:
                    WriteLine("NOTICE " + target + " :" + text);
                    break;
                case SendType.CtcpRequest:
                    WriteLine("PRIVMSG " + target + " :" + Ctcp + text + Ctcp);
                    break;
                case SendType.CtcpReply:
                    WriteLine("NOTICE " + target + " :" + Ctcp + text + Ctcp);
                    break;
                default:
                    WriteLine("PRIVMSG " + target + " :" + text);
                    break;
            }
        }

        #endregion

        #region channel syncing

        /// <summary>
        /// The member as kept by channel syncing, or null when the channel or nick is unknown.
        /// </summary>
        public ChannelUser GetChannelUser(string channel, string nick)
        {
            if (channel == null || nick == null)
            {
                return null;
            }
            lock (_syncLock)
            {
                Dictionary<string, ChannelUser> users;
                ChannelUser user;
                if (_channels.TryGetValue(channel, out users) && users.TryGetValue(nick, out user))
                {
                    return user;
                }
                return null;
            }
        }

        /// <summary>
        /// The nick with the channels we share with it, or null when it is in none of them.
        /// </summary>
        public IrcUser GetIrcUser(string nick)
        {
            string[] channels = ChannelsOf(nick, false);
            return channels.Length > 0 ? new IrcUser(channels) : null;
        }

        /// <summary>
        /// The channels holding the nick, from which it is removed when asked.
        /// </summary>
        private string[] ChannelsOf(string nick, bool remove)
        {
            List<string> found = new List<string>();
            if (nick == null)
            {
                return found.ToArray();
            }
            lock (_syncLock)
            {
                foreach (KeyValuePair<string, Dictionary<string, ChannelUser>> channel in _channels)
                {
                    if (remove ? channel.Value.Remove(nick) : channel.Value.ContainsKey(nick))
                    {
                        found.Add(channel.Key);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Adds the member, or updates it when known; the rank is read from the NAMES prefixes.
        /// </summary>
        private void AddMember(string channel, string name)
        {
            bool op = false;
            bool voice = false;
            int i = 0;
            while (i < name.Length && "@+%&~".IndexOf(name[i]) >= 0)
            {
                op |= name[i] == '@';
                voice |= name[i] == '+';
                i++;
            }
            string nick = name.Substring(i);
            if (nick.Length == 0)
            {
                return;
            }
            lock (_syncLock)
            {
                Dictionary<string, ChannelUser> users;
                if (!_channels.TryGetValue(channel, out users))
                {
                    return;
                }
                ChannelUser user;
                if (!users.TryGetValue(nick, out user))
                {
                    user = new ChannelUser(nick);
                    users[nick] = user;
                }
                user.IsOp = op;
                user.IsVoice = voice;
            }
        }

        private void RemoveMember(string channel, string nick)
        {
            lock (_syncLock)
            {
                Dictionary<string, ChannelUser> users;
                if (IsMe(nick))
                {
                    _channels.Remove(channel);
                }
                else if (_channels.TryGetValue(channel, out users))
                {
                    users.Remove(nick);
                }
            }
        }

        private void RenameMember(string oldNick, string newNick)
        {
            lock (_syncLock)
            {
                foreach (Dictionary<string, ChannelUser> users in _channels.Values)
                {
                    ChannelUser user;
                    if (users.TryGetValue(oldNick, out user))
                    {
                        users.Remove(oldNick);
                        user.Nick = newNick;
                        users[newNick] = user;
                    }
                }
            }
        }

        #endregion

        #region dispatch

        private bool IsMe(string nick)
        {
            return nick != null && string.Equals(nick, _nickname, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsChannel(string name)
        {
            return !string.IsNullOrEmpty(name) && "#&+!".IndexOf(name[0]) >= 0;
        }

        private static string Arg(List<string> args, int index)
        {
            return index < args.Count ? args[index] : null;
        }

        /// <summary>
        /// Splits a line into prefix, command and parameters (the trailing text last), raises
        /// OnRawMessage, then the event of its command.
        /// </summary>
        private void Dispatch(string line)
        {
            string prefix = null;
            string rest = line;
            if (rest.StartsWith(":"))
            {
                int space = rest.IndexOf(' ');
                if (space < 0)
                {
                    return;
                }
                prefix = rest.Substring(1, space - 1);
                rest = rest.Substring(space + 1);
            }
            string trailing = null;
            int colon = rest.StartsWith(":") ? 0 : rest.IndexOf(" :");
            if (colon >= 0)
            {
                trailing = rest.Substring(colon == 0 ? 1 : colon + 2);
                rest = rest.Substring(0, colon);
            }
            List<string> args = new List<string>(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            if (args.Count == 0)
            {
                return;
            }
            string command = args[0].ToUpperInvariant();
            args.RemoveAt(0);
            if (trailing != null)
            {
                args.Add(trailing);
            }

            int bang = prefix == null ? -1 : prefix.IndexOf('!');
            string nick = bang > 0 ? prefix.Substring(0, bang) : null;
            string who = nick ?? prefix;
            bool isNumeric = command.Length == 3 && int.TryParse(command, out _);
            string channel = null;
            if (!isNumeric)
            {
                bool target = args.Count > 1 || trailing == null || command == "JOIN" || command == "PART";
                channel = target && IsChannel(Arg(args, 0)) ? args[0] : null;
            }
            for (int i = 1; isNumeric && channel == null && i < args.Count - (trailing == null ? 0 : 1); i++)
            {
                channel = IsChannel(args[i]) ? args[i] : null;
            }
            string message = args.Count > 0 ? args[args.Count - 1] : null;
            IrcMessageData data = new IrcMessageData(nick, channel, message);
            OnRawMessage?.Invoke(this, new IrcEventArgs(data));

            switch (command)
            {
                case "PING":
                    WriteLine("PONG :" + message);
                    break;
                case "ERROR":
                    OnError?.Invoke(this, new ErrorEventArgs(data, message));
                    break;
                case "001":
                    _nickname = Arg(args, 0) ?? _nickname;
                    _registered = true;
                    OnRegistered?.Invoke(this, EventArgs.Empty);
                    break;
                case "332":
                    OnTopic?.Invoke(this, new TopicEventArgs(data, Arg(args, 1), message));
                    break;
                case "353":
                    string[] names = (message ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ActiveChannelSyncing && channel != null)
                    {
                        foreach (string name in names)
                        {
                            AddMember(channel, name);
                        }
                    }
                    OnNames?.Invoke(this, new NamesEventArgs(data, channel, names));
                    break;
                case "JOIN":
                    if (ActiveChannelSyncing && channel != null && nick != null)
                    {
                        if (IsMe(nick))
                        {
                            lock (_syncLock)
                            {
                                _channels[channel] = new Dictionary<string, ChannelUser>(StringComparer.OrdinalIgnoreCase);
                            }
                        }
                        AddMember(channel, nick);
                    }
                    OnJoin?.Invoke(this, new JoinEventArgs(data, channel, who));
                    break;
                case "PART":
                    if (ActiveChannelSyncing && channel != null)
                    {
                        RemoveMember(channel, nick);
                    }
                    OnPart?.Invoke(this, new PartEventArgs(data, channel, who));
                    break;
                case "KICK":
                    string whom = Arg(args, 1);
                    if (ActiveChannelSyncing && channel != null && whom != null)
                    {
                        RemoveMember(channel, whom);
                    }
                    OnKick?.Invoke(this, new KickEventArgs(data, channel, who, whom));
                    break;
                case "QUIT":
                    // Dropped from its channels after the handlers, which may still ask for them.
                    OnQuit?.Invoke(this, new QuitEventArgs(data, who));
                    ChannelsOf(nick, true);
                    break;
                case "NICK":
                    string newNick = Arg(args, 0);
                    if (nick == null || newNick == null)
                    {
                        break;
                    }
                    if (IsMe(nick))
                    {
                        _nickname = newNick;
                    }
                    RenameMember(nick, newNick);
                    OnNickChange?.Invoke(this, new NickChangeEventArgs(data, nick, newNick));
                    break;
                case "TOPIC":
                    OnTopicChange?.Invoke(this, new TopicChangeEventArgs(data, channel, who, Arg(args, 1) ?? ""));
                    break;
                case "MODE":
                    if (channel != null)
                    {
                        DispatchMode(data, channel, who, args);
                    }
                    break;
                case "PRIVMSG":
                    DispatchPrivmsg(data, nick, channel, message ?? "");
                    break;
                case "NOTICE":
                    if (message != null && message.StartsWith(Ctcp))
                    {
                        data = new IrcMessageData(nick, channel, message.Trim(Ctcp[0]));
                    }
                    if (channel != null)
                    {
                        OnChannelNotice?.Invoke(this, new IrcEventArgs(data));
                    }
                    else
                    {
                        OnQueryNotice?.Invoke(this, new IrcEventArgs(data));
                    }
                    break;
                default:
                    if (isNumeric && command[0] >= '4' && command[0] <= '5')
                    {
                        OnErrorMessage?.Invoke(this, new IrcEventArgs(data));
                    }
                    break;
            }
        }

        /// <summary>
        /// A CTCP VERSION request is answered and raises nothing; other CTCP requests but ACTION are
        /// ignored.
        /// </summary>
        private void DispatchPrivmsg(IrcMessageData data, string nick, string channel, string text)
        {
            if (text.StartsWith(Ctcp))
            {
                string ctcp = text.Trim(Ctcp[0]);
                if (ctcp == "ACTION" || ctcp.StartsWith("ACTION "))
                {
                    ActionEventArgs action = new ActionEventArgs(data, ctcp.Length > 7 ? ctcp.Substring(7) : "");
                    if (channel != null)
                    {
                        OnChannelAction?.Invoke(this, action);
                    }
                    else
                    {
                        OnQueryAction?.Invoke(this, action);
                    }
                }
                else if (ctcp.ToUpperInvariant() == "VERSION" && nick != null && CtcpVersion != null)
                {
                    SendMessage(SendType.CtcpReply, nick, "VERSION " + CtcpVersion);
                }
                return;
            }
            if (channel != null)
            {
                OnChannelMessage?.Invoke(this, new IrcEventArgs(data));
            }
            else
            {
                OnQueryMessage?.Invoke(this, new IrcEventArgs(data));
            }
        }

        /// <summary>
        /// Walks a channel MODE line such as "+ov-b a b mask": o and v update the member, then raise
        /// their event; b k e I h q a always take a parameter, l only when set.
        /// </summary>
        private void DispatchMode(IrcMessageData data, string channel, string who, List<string> args)
        {
            string modes = Arg(args, 1) ?? "";
            int next = 2;
            bool set = true;
            foreach (char mode in modes)
            {
                if (mode == '+' || mode == '-')
                {
                    set = mode == '+';
                    continue;
                }
                if ("bkeIhqa".IndexOf(mode) >= 0 || (mode == 'l' && set))
                {
                    next++;
                    continue;
                }
                if (mode != 'o' && mode != 'v')
                {
                    continue;
                }
                string whom = Arg(args, next++);
                if (whom == null)
                {
                    continue;
                }
                if (ActiveChannelSyncing)
                {
                    lock (_syncLock)
                    {
                        ChannelUser user = GetChannelUser(channel, whom);
                        if (user != null && mode == 'o')
                        {
                            user.IsOp = set;
                        }
                        else if (user != null)
                        {
                            user.IsVoice = set;
                        }
                    }
                }
                if (mode == 'o' && set)
                {
                    OnOp?.Invoke(this, new OpEventArgs(data, channel, who, whom));
                }
                else if (mode == 'o')
                {
                    OnDeop?.Invoke(this, new DeopEventArgs(data, channel, who, whom));
                }
                else if (set)
                {
                    OnVoice?.Invoke(this, new VoiceEventArgs(data, channel, who, whom));
                }
                else
                {
                    OnDevoice?.Invoke(this, new DevoiceEventArgs(data, channel, who, whom));
                }
            }
        }

        #endregion
    }
}

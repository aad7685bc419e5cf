/*
 * Ties one SmartIrc4net IrcClient connection to a status window and to the channel and query
 * windows held in a WindowHolder. The constructor builds the status window and hooks its events
 * and the library's events. Connect then starts a worker thread that connects and runs the
 * library's read loop. Incoming events are formatted through iText and routed by target name:
 * names starting with "#" go to channel windows, other names to query windows, and a null target
 * goes to the status window. Text and commands from the windows go the other way, as IrcClient
 * calls. New windows are requested through the OnWindow event, and windows passed to the WindowAdd
 * overloads are stored and their events hooked.
 */
using System;

using Nirc.Data;
using Nirc.UI.Forms;
using Net = Nirc.Data.Net;

namespace Nirc.UI {
  public class Client {

    #region [public delegates]

    /// <summary>
    /// Matches showLogin's signature so that showLogin can re-run itself on the status form's
    /// thread through Form.Invoke.
    /// </summary>
    public delegate void eInvLogin();

    /// <summary>
    /// Type of OnConnected; fireOnConnected also uses it to marshal itself onto the UI thread.
    /// </summary>
    public delegate void eOnConnected(string net);
    public delegate void eOnDisconnected();
    /// <summary>
    /// Type of OnWindow, the request for the owner to create a channel or query window with this
    /// name.
    /// </summary>
    public delegate void eOnWindow(string name, WindowType type);

    #endregion [public delegates]

    #region [private]

    /// <summary>
    /// Channel and query windows only; the status window is kept separately in _stat.
    /// </summary>
    private WindowHolder _holder;
    /// <summary>
    /// The status window; its Form is also the control used to test InvokeRequired and to marshal
    /// calls onto the UI thread.
    /// </summary>
    private WindowStatus _stat;

    /// <summary>
    /// Created once in irc() and reused for every reconnect, so the handlers hooked there stay
    /// attached across connections.
    /// </summary>
    private Meebey.SmartIrc4net.IrcClient _irc;
    /// <summary>
    /// Runs tConnect; a new thread replaces it on each Connect, and Close and Dispose abort it.
    /// </summary>
    private System.Threading.Thread tWorker;

    /// <summary>
    /// Set by w_OnServer; once set, it is used instead of the profile's host on every later
    /// Connect.
    /// </summary>
    private string _server;
    private Net.objNet _net;
    private LoginWindow _login;

    #endregion [private]
 
    /// <summary>
    /// Construction does not connect: the owner calls Connect() once it has shown the status
    /// window and subscribed to the client's events.
    /// </summary>
    public Client(Net.objNet net) {
      _net = net;
      init();
    }

    /// <summary>
    /// The thread is aborted before the connection ends: Mono can crash when it aborts a thread
    /// whose read has just ended.
    /// </summary>
    public void Close() {
      if (tWorker != null) tWorker.Abort();
      if (_irc.IsConnected) _irc.Disconnect();
    }

    public void Connect() {
      // Does nothing without a profile, or without both a typed server and a profile host.
      if (_net != null && (_server != null || _net.Host != null)) {
        // Connecting and listening block, so they run off the caller's thread and Connect returns
        // at once.
        tWorker = new System.Threading.Thread(tConnect);
        tWorker.Start();
      }
    }

    public void Disconnect() {
      // Only a live connection is closed and reported through OnDisconnected; Dispose runs either
      // way and closes the status window and all other windows.
      if (_irc.IsConnected) {
        Close();
        fireOnDisconnected();
      }
      Dispose();
    }

    public void Dispose() {
      if (tWorker != null && tWorker.IsAlive) tWorker.Abort();
      _stat.CloseAble = true;
      _stat.Close();
      CloseOther();
    }

    public void CloseOther() {
      // close chans; a closed window leaves the holder, so the loops run backwards
      if (_holder.Chan.Count > 0) {
        for (int i = _holder.Chan.Count - 1; i >= 0; i--) _holder.Chan[i].Close();
      }
      // close queries
      if (_holder.Query.Count > 0) {
        for (int i = _holder.Query.Count - 1; i >= 0; i--) _holder.Query[i].Close();
      }
    }

    public void Login() {
      // The profile's nick and real name are used only when both are non-empty; in every other
      // case the login window asks for them.
      if (_net != null) {
        // if nick && name > Login
        if (_net.Nick != null && _net.Nick != "") {
          if (_net.RealName != null && _net.RealName != "") {
            makeLogin(_net.Nick, _net.RealName);
          } else {
            showLogin();
          }
        } else {
          showLogin();
        }
      } else {
        showLogin();
      }
    }

    public void Login(string nick, string name) {
      // Skips the profile check; the pair is saved to the profile only if makeLogin actually sends
      // it.
      makeLogin(nick, name);
    }

    public void Join(Net.objChan c) {
      // Silently ignored until the connection is registered.
      if (_irc.IsConnected && _irc.IsRegistered) _irc.RfcJoin(c.Chan);
    }

    private void init() {
      _holder = new WindowHolder();
      _stat = new WindowStatus();
      // The status window raises the same events as channel and query windows and shares their
      // handlers.
      _stat.OnJoin += new WindowStandart.eOnJoin(w_OnJoin);
      _stat.OnLogin += new WindowStandart.eOnLogin(w_OnLogin);
      _stat.OnNick += new WindowStandart.eOnNick(w_OnNick);
      _stat.OnServer += new WindowStandart.eOnServer(w_OnServer);
      _stat.OnText += new WindowStandart.eOnText(w_OnText);
      _stat.OnQuery += new WindowStandart.eOnQuery(w_OnOpenQuery);

      irc();
    }

    private void irc() {
      _irc = new Meebey.SmartIrc4net.IrcClient();
      _irc.CtcpVersion = "0.0.7";
      // Makes the library track channel members, which GetChannelUser, GetIrcUser and
      // JoinedChannels in the handlers below depend on.
      _irc.ActiveChannelSyncing = true;

      // Every raw line is echoed to the console.
      _irc.OnRawMessage += new Meebey.SmartIrc4net.IrcEventHandler(_irc_OnRawMessage);
      _irc.OnNames += new Meebey.SmartIrc4net.NamesEventHandler(_irc_OnNames);
      _irc.OnJoin += new Meebey.SmartIrc4net.JoinEventHandler(_irc_OnJoin);
      _irc.OnPart += new Meebey.SmartIrc4net.PartEventHandler(_irc_OnPart);
      _irc.OnKick += new Meebey.SmartIrc4net.KickEventHandler(_irc_OnKick);

      // channel-events
      _irc.OnChannelAction += new Meebey.SmartIrc4net.ActionEventHandler(_irc_OnChannelAction);
      _irc.OnChannelMessage += new Meebey.SmartIrc4net.IrcEventHandler(_irc_OnChannelMessage);
      _irc.OnChannelNotice += new Meebey.SmartIrc4net.IrcEventHandler(_irc_OnChannelNotice);

      // user-events
      _irc.OnOp += new Meebey.SmartIrc4net.OpEventHandler(_irc_OnOp);
      _irc.OnDeop += new Meebey.SmartIrc4net.DeopEventHandler(_irc_OnDeop);
      _irc.OnVoice += new Meebey.SmartIrc4net.VoiceEventHandler(_irc_OnVoice);
      _irc.OnDevoice += new Meebey.SmartIrc4net.DevoiceEventHandler(_irc_OnDevoice);

      // query
      _irc.OnQueryAction += new Meebey.SmartIrc4net.ActionEventHandler(_irc_OnQueryAction);
      _irc.OnQueryMessage += new Meebey.SmartIrc4net.IrcEventHandler(_irc_OnQueryMessage);
      _irc.OnQueryNotice += new Meebey.SmartIrc4net.IrcEventHandler(_irc_OnQueryNotice);

      _irc.OnNickChange += new Meebey.SmartIrc4net.NickChangeEventHandler(_irc_OnNickChange);
      _irc.OnTopic += new Meebey.SmartIrc4net.TopicEventHandler(_irc_OnTopic);
      _irc.OnTopicChange += new Meebey.SmartIrc4net.TopicChangeEventHandler(_irc_OnTopicChange);

      // status
      _irc.OnConnected += new EventHandler(_irc_OnConnected);
      _irc.OnConnecting += new EventHandler(_irc_OnConnecting);
      _irc.OnDisconnected += new EventHandler(_irc_OnDisconnected);
      _irc.OnRegistered += new EventHandler(_irc_OnRegistered);
      _irc.OnQuit += new Meebey.SmartIrc4net.QuitEventHandler(_irc_OnQuit);

      // error
      _irc.OnError += new Meebey.SmartIrc4net.ErrorEventHandler(_irc_OnError);
      _irc.OnErrorMessage += new Meebey.SmartIrc4net.IrcEventHandler(_irc_OnErrorMessage);
    }

    private void tConnect() {
      // The port always comes from the profile. Listen reads and dispatches until the connection
      // ends, raising the handlers on this thread.
      _irc.Connect(_server != null ? _server : _net.Host, _net.Port);
      _irc.Listen();
    }

    #region [helpers]

    private void showLogin() {
      // Login is reached from _irc_OnConnected on the worker thread, so the window is only built
      // on the status form's thread; otherwise the call is re-invoked there.
      if (!_stat.Form.InvokeRequired) {
        _login = new LoginWindow();
        _login.OnCancel += new LoginWindow.eOnCancel(login_OnCancel);
        _login.OnLogin += new LoginWindow.eOnLogin(login_OnLogin);
        _login.Show();
      } else {
        _stat.Form.Invoke(new eInvLogin(showLogin));
      }
    }

    private void makeAutoJoin() {
      // Joins each channel listed in the profile, skipping null entries and empty names; it is
      // called once registration completes.
      if (_irc.IsConnected && _net.Chan.Count > 0) {
        foreach (Net.objChan c in _net.Chan) {
          if (c != null && c.Chan != null && c.Chan != "") {
            _irc.RfcJoin(c.Chan);
          }
        }
      }
    }

    private void makeLogin(string nick, string name) {
      // Sends the login only between connecting and registering; afterwards the call does nothing
      // and the profile is not updated.
      if (_irc.IsConnected && !_irc.IsRegistered) {
        _irc.Login(nick, name);
        // The pair is stored in the profile only after it has been sent.
        if (_net != null) _net.SaveLogin(nick, name);
      }
    }

    private void increase() {
      // Counts one successful connection in the profile's statistics on each OnConnected.
      _net.Stat.incConnected();
    }

    public WindowStatus Status {
      get { return _stat; }
      set { _stat = value; }
    }

    public string Nick {
      get {
        // Null until registration, and again once the connection drops.
        if (_irc.IsConnected && _irc.IsRegistered) return _irc.Nickname;
        return null;
      }
    }

    public Net.objNet Net {
      get { return _net; }
      set { _net = value; }
    }

    #endregion [helpers]

    public void WindowAdd(string name, WindowType type) {
      // Only raises OnWindow; nothing is stored here. With no subscriber, no window is created.
      if (OnWindow != null) OnWindow(name, type);
    }

    public void WindowAdd(WindowChan w) {
      _holder.ChanAdd(w);
      w.OnJoin += new WindowStandart.eOnJoin(w_OnJoin);
      w.OnLogin += new WindowStandart.eOnLogin(w_OnLogin);
      w.OnNick += new WindowStandart.eOnNick(w_OnNick);
      w.OnServer += new WindowStandart.eOnServer(w_OnServer);
      w.OnText += new WindowStandart.eOnText(w_OnText);
      w.OnClose += new WindowStandart.eOnClose(w_OnClose);
      w.OnQuery += new WindowStandart.eOnQuery(w_OnOpenQuery);
      // Channel windows also raise OnOpenQuery and OnChanAction from their nick list; both OnQuery
      // and OnOpenQuery open a query window.
      w.OnOpenQuery += new WindowChan.eOnOpenQuery(w_OnOpenQuery);
      w.OnChanAction += new WindowChan.eOnChanAction(w_OnChanAction);
    }

    public void WindowAdd(WindowQuery w) {
      _holder.QueryAdd(w);
      w.OnJoin += new WindowStandart.eOnJoin(w_OnJoin);
      w.OnLogin += new WindowStandart.eOnLogin(w_OnLogin);
      w.OnNick += new WindowStandart.eOnNick(w_OnNick);
      w.OnServer += new WindowStandart.eOnServer(w_OnServer);
      w.OnText += new WindowStandart.eOnText(w_OnText);
      w.OnClose += new WindowStandart.eOnClose(w_OnClose);
      w.OnQuery += new WindowStandart.eOnQuery(w_OnOpenQuery);
    }

    public void WindowRem(string name) {
      if (_holder.Exists(name)) {
        // Only a leading "#" marks a channel; every other name is removed from the query list.
        if (name.StartsWith("#")) {
          _holder.ChanRem(name);
        } else {
          _holder.QueryRem(name);
        }
      }
    }

    public void WindowClose(string name) {
      if (_holder.Exists(name)) {
        if (name.StartsWith("#")) {
          // Removal from the holder is left to the window's close handling, as in CloseOther.
          _holder.Chan[name].Close();
        } else {
          _holder.Query[name].Close();
        }
      }
    }

    public bool WindowExists(string name) {
      return _holder.Exists(name);
    }

    public void WindowMe(string name, User me) {
      // Stores the user's own nick and mode in that channel window.
      if (WindowExists(name)) _holder.Chan[name].Me = me;
    }

    public void WindowWrite(string name, string text) {
      // A null target goes to the status window. A known name is written directly. An unknown nick
      // first raises OnWindow for a query window, so the text lands only if a handler has added
      // that window by the time OnWindow returns. Text for an unknown channel is dropped.
      if (name != null) {
        if (_holder.Exists(name)) {
          _holder.Write(name, text);
        } else {
          if (!name.StartsWith("#")) {
            WindowAdd(name, WindowType.Query);
            _holder.Write(name, text);
          }
        }
      } else {
        StatusWrite(text);
      }
    }

    public void WindowWrite(string text) {
      // If the status window is not active, the holder writes to the first active channel window
      // and to the first active query window.
      if (_stat.Active) {
        _stat.Write(text);
      } else {
        _holder.Write(text);
      }
    }

    public void WindowListAdd(string name, User u) {
      _holder.ListAdd(name, u);
    }

    public void WindowListAdd(string name, string nick) {
      _holder.ListAdd(name, nick);
    }

    public void WindowListRem(string name, string nick) {
      _holder.ListRem(name, nick);
    }

    public void WindowListRen(string name, string nick, string newNick) {
      _holder.ListRen(name, nick, newNick);
    }

    public void WindowListFill(string name, string[] nicklist) {
      _holder.ListFill(name, nicklist);
    }

    public void WindowListChange(string name, string nick, UserType type) {
      _holder.ListChange(name, nick, type);
    }

    public void StatusWrite(string text) {
      _stat.Write(Nirc.Data.iText.OnText(text));
    }

    #region [irc events]

    private void _irc_OnRawMessage(object sender, Meebey.SmartIrc4net.IrcEventArgs e) {
      Console.WriteLine(e.Data.Message);
    }

    private void _irc_OnJoin(object sender, Meebey.SmartIrc4net.JoinEventArgs e) {
      // Our own join creates the channel window; joins by others print a line unless the profile
      // hides them, and add the nick to the list.
      if (e.Who == _irc.Nickname) {
        if (!WindowExists(e.Channel)) WindowAdd(e.Channel, WindowType.Channel);
      } else {
        if (!_net.HideJoin) {
          String joinmsg = Nirc.Data.iText.OnJoin(e.Who);
          WindowWrite(e.Channel, joinmsg);
        }
        WindowListAdd(e.Channel, e.Who);
      }
    }

    private void _irc_OnPart(object sender, Meebey.SmartIrc4net.PartEventArgs e) {
      // Our own parts produce nothing here, because the channel window has already been closed by
      // the user.
      if (e.Who == _irc.Nickname) return;
      if (!_net.HidePart) {
        String partmsg = Nirc.Data.iText.OnPart(e.Who);
        WindowWrite(e.Channel, partmsg);
      }
      WindowListRem(e.Channel, e.Who);
    }

    private void _irc_OnKick(object sender, Meebey.SmartIrc4net.KickEventArgs e) {
      // Being kicked (nick compared ignoring case) closes the channel window; a kick of anyone
      // else prints a line and drops that nick from the list.
      if (e.Whom.Equals(_irc.Nickname, StringComparison.OrdinalIgnoreCase)) {
        WindowClose(e.Channel);
      } else {
        String kickmsg = Nirc.Data.iText.OnKick(e.Who, e.Whom);
        WindowWrite(e.Channel, kickmsg);
        WindowListRem(e.Channel, e.Whom);
      }
    }

    private void _irc_OnNames(object sender, Meebey.SmartIrc4net.NamesEventArgs e) {
      // Fills the nick list first, then records our own mode in that channel from the library's
      // synced member data.
      WindowListFill(e.Channel, e.UserList);
      WindowMe(e.Channel, new User(_irc.Nickname, User.GetType(_irc.GetChannelUser(e.Channel, _irc.Nickname))));
    }

    private void _irc_OnChannelNotice(object sender, Meebey.SmartIrc4net.IrcEventArgs e) {
      // The sender's channel mode is looked up so the formatted line can mark it.
      Meebey.SmartIrc4net.ChannelUser cu = _irc.GetChannelUser(e.Data.Channel, e.Data.Nick);
      User u = new User(e.Data.Nick, User.GetType(cu));

      String msg = Nirc.Data.iText.OnChannelNotice(u, e.Data.Message);
      WindowWrite(e.Data.Channel, msg);
    }

    private void _irc_OnChannelMessage(object sender, Meebey.SmartIrc4net.IrcEventArgs e) {
      Meebey.SmartIrc4net.ChannelUser cu = _irc.GetChannelUser(e.Data.Channel, e.Data.Nick);
      User u = new User(e.Data.Nick, User.GetType(cu));

      String msg = Nirc.Data.iText.OnChannelMessage(u, e.Data.Message);
      WindowWrite(e.Data.Channel, msg);
    }

    private void _irc_OnChannelAction(object sender, Meebey.SmartIrc4net.ActionEventArgs e) {
      Meebey.SmartIrc4net.ChannelUser cu = _irc.GetChannelUser(e.Data.Channel, e.Data.Nick);
      User u = new User(e.Data.Nick, User.GetType(cu));

      String msg = Nirc.Data.iText.OnChannelAction(u, e.ActionMessage);
      WindowWrite(e.Data.Channel, msg);
    }

    private void _irc_OnDevoice(object sender, Meebey.SmartIrc4net.DevoiceEventArgs e) {
      // The target's mode is read from the library's channel member data; if the target is us, our
      // own entry in the window is updated too.
      User u = new User(e.Whom, User.GetType(_irc.GetChannelUser(e.Channel, e.Whom)));
      if (_irc.Nickname.Equals(e.Whom, StringComparison.OrdinalIgnoreCase)) WindowMe(e.Channel, u);

      String msg = Nirc.Data.iText.OnDevoice(e.Who, u);
      WindowWrite(e.Channel, msg);

      WindowListChange(e.Channel, e.Whom, u.Type);
    }

    private void _irc_OnVoice(object sender, Meebey.SmartIrc4net.VoiceEventArgs e) {
      User u = new User(e.Whom, User.GetType(_irc.GetChannelUser(e.Channel, e.Whom)));
      if (_irc.Nickname.Equals(e.Whom, StringComparison.OrdinalIgnoreCase)) WindowMe(e.Channel, u);

      String msg = Nirc.Data.iText.OnVoice(e.Who, u);
      WindowWrite(e.Channel, msg);

      WindowListChange(e.Channel, e.Whom, u.Type);
    }

    private void _irc_OnDeop(object sender, Meebey.SmartIrc4net.DeopEventArgs e) {
      User u = new User(e.Whom, User.GetType(_irc.GetChannelUser(e.Channel, e.Whom)));
      if (_irc.Nickname.Equals(e.Whom, StringComparison.OrdinalIgnoreCase)) WindowMe(e.Channel, u);

      String msg = Nirc.Data.iText.OnDeop(e.Who, u);
      WindowWrite(e.Channel, msg);

      WindowListChange(e.Channel, e.Whom, u.Type);
    }

    private void _irc_OnOp(object sender, Meebey.SmartIrc4net.OpEventArgs e) {
      User u = new User(e.Whom, User.GetType(_irc.GetChannelUser(e.Channel, e.Whom)));
      if (_irc.Nickname.Equals(e.Whom, StringComparison.OrdinalIgnoreCase)) WindowMe(e.Channel, u);

      String msg = Nirc.Data.iText.OnOp(e.Who, u);
      WindowWrite(e.Channel, msg);

      WindowListChange(e.Channel, e.Whom, u.Type);
    }

    private void _irc_OnQueryNotice(object sender, Meebey.SmartIrc4net.IrcEventArgs e) {
      // A notice without a sender nick, such as one sent by the server, goes to the status window
      // as plain text.
      if (e.Data.Nick != null) {
        String msg = Nirc.Data.iText.OnQueryNotice(e.Data.Nick, e.Data.Message);
        WindowWrite(e.Data.Nick, msg);
      } else {
        StatusWrite(e.Data.Message);
      }
    }

    private void _irc_OnQueryMessage(object sender, Meebey.SmartIrc4net.IrcEventArgs e) {
      if (e.Data.Nick != null) {
        String msg = Nirc.Data.iText.OnQueryMessage(e.Data.Nick, e.Data.Message);
        WindowWrite(e.Data.Nick, msg);
      } else {
        StatusWrite(e.Data.Message);
      }
    }

    private void _irc_OnQueryAction(object sender, Meebey.SmartIrc4net.ActionEventArgs e) {
      if (e.Data.Nick != null) {
        String msg = Nirc.Data.iText.OnQueryAction(e.Data.Nick, e.ActionMessage);
        WindowWrite(e.Data.Nick, msg);
      } else {
        // Without a sender nick the raw message is written, not the action text.
        StatusWrite(e.Data.Message);
      }
    }

    private void _irc_OnNickChange(object sender, Meebey.SmartIrc4net.NickChangeEventArgs e) {
      // The user is looked up under the new nick; if the library returns none, no channel gets the
      // line, but the query rename below still runs.
      Meebey.SmartIrc4net.IrcUser u = _irc.GetIrcUser(e.NewNickname);
      if (u != null) {
        String msg = Nirc.Data.iText.OnNickChange(e.OldNickname, e.NewNickname);
        foreach (String chan in u.JoinedChannels) {
          if (chan != null && chan != "") {
            WindowWrite(chan, msg);
            WindowListRen(chan, e.OldNickname, e.NewNickname);
          }
        }
      }
      // An open query window for the old nick is given the new name.
      if (_holder.Exists(e.OldNickname)) _holder.Query[e.OldNickname].SetName(e.NewNickname);
    }

    private void _irc_OnTopicChange(object sender, Meebey.SmartIrc4net.TopicChangeEventArgs e) {
      String msg = Nirc.Data.iText.OnTopicChange(e.Who, e.NewTopic);
      WindowWrite(e.Channel, msg);
    }

    private void _irc_OnTopic(object sender, Meebey.SmartIrc4net.TopicEventArgs e) {
      String msg = Nirc.Data.iText.OnTopic(e.Topic);
      WindowWrite(e.Channel, msg);
    }

    #endregion [irc events]

    #region [status events]

    private void _irc_OnDisconnected(object sender, EventArgs e) {
      // Marks the status window as disconnected and tells the owner, on the UI thread.
      _stat.ConNo();
      fireOnDisconnected();
    }

    private void _irc_OnConnecting(object sender, EventArgs e) {
      _stat.ConIn();
    }

    private void _irc_OnConnected(object sender, EventArgs e) {
      // Order: the owner is told first, then the status window shows connected, then login runs
      // from the profile or the login window, and the counter is raised last.
      fireOnConnected(Net.Name);
      _stat.ConYes();
      Login();
      increase();
    }

    private void _irc_OnRegistered(object sender, EventArgs e) {
      // Auto-join waits for registration because the server refuses JOIN before it.
      makeAutoJoin();
    }

    /// <summary>
    /// Each channel the library still holds the user in gets the quit line and loses the nick from
    /// its list.
    /// </summary>
    private void _irc_OnQuit(object sender, Meebey.SmartIrc4net.QuitEventArgs e) {
      // Our own quit is ignored. Other users are looked up in the library's synced state, and a
      // nick it no longer knows produces nothing.
      if (e.Who == _irc.Nickname) return;
      Meebey.SmartIrc4net.IrcUser u = _irc.GetIrcUser(e.Who);
      if (u == null) return;
      foreach (String chan in u.JoinedChannels) {
        String msg = Nirc.Data.iText.OnQuit(e.Who);
        WindowWrite(chan, msg);
        WindowListRem(chan, e.Who);
      }
    }

    #endregion [status events]

    #region [error events]

    private void _irc_OnErrorMessage(object sender, Meebey.SmartIrc4net.IrcEventArgs e) {
      // Errors go to whichever window is active at the time.
      WindowWrite(Nirc.Data.iText.OnText(e.Data.Message));
    }

    private void _irc_OnError(object sender, Meebey.SmartIrc4net.ErrorEventArgs e) {
      WindowWrite(Nirc.Data.iText.OnText(e.ErrorMessage));
    }

    #endregion [error events]

    #region [window events]

    private void w_OnText(Nirc.IRC.MessageData msg) {
      // Typed text is dropped unless the connection is registered.
      if (_irc.IsConnected && _irc.IsRegistered) {
        if (msg.WhereTo.StartsWith("#")) {
          // channel
          Meebey.SmartIrc4net.ChannelUser cu = _irc.GetChannelUser(msg.WhereTo, _irc.Nickname);
          // Our own mode in the channel is looked up so the echoed line looks like those from
          // others.
          User u = new User(_irc.Nickname, User.GetType(cu));

          // CTCP types leave this empty, and the empty string is still written to the window.
          String mess = "";
          switch (msg.Type) {
            case Nirc.IRC.MessageType.Message:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.Message, msg.WhereTo, msg.Message);
              mess = Nirc.Data.iText.OnChannelMessage(u, msg.Message);
              break;
            case Nirc.IRC.MessageType.Action:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.Action, msg.WhereTo, msg.Message);
              mess = Nirc.Data.iText.OnChannelAction(u, msg.Message);
              break;
            case Nirc.IRC.MessageType.Notice:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.Notice, msg.WhereTo, msg.Message);
              mess = Nirc.Data.iText.OnChannelNotice(u, msg.Message);
              break;
            case Nirc.IRC.MessageType.CtcpReply:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpReply, msg.WhereTo, msg.Message);
              break;
            case Nirc.IRC.MessageType.CtcpRequest:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpRequest, msg.WhereTo, msg.Message);
              break;
          }
          // The line is echoed locally, because an IRC server does not send a client's own
          // messages back to it.
          WindowWrite(msg.WhereTo, mess);
        } else {
          // query
          String mess = "";
          switch (msg.Type) {
            case Nirc.IRC.MessageType.Message:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.Message, msg.WhereTo, msg.Message);
              // Query echoes are labelled with our own nick.
              mess = Nirc.Data.iText.OnQueryMessage(_irc.Nickname, msg.Message);
              break;
            case Nirc.IRC.MessageType.Action:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.Action, msg.WhereTo, msg.Message);
              mess = Nirc.Data.iText.OnQueryAction(_irc.Nickname, msg.Message);
              break;
            case Nirc.IRC.MessageType.Notice:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.Notice, msg.WhereTo, msg.Message);
              mess = Nirc.Data.iText.OnQueryNotice(_irc.Nickname, msg.Message);
              break;
            case Nirc.IRC.MessageType.CtcpReply:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpReply, msg.WhereTo, msg.Message);
              break;
            case Nirc.IRC.MessageType.CtcpRequest:
              _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpRequest, msg.WhereTo, msg.Message);
              break;
          }
          // Writing to a nick with no open window requests a query window through OnWindow.
          WindowWrite(msg.WhereTo, mess);
        }
      }
    }

    /// <summary>
    /// Connects to the server typed, on the profile's port. The windows of the previous connection
    /// close and an open connection ends first, so its thread's read loop returns.
    /// </summary>
    private void w_OnServer(string server) {
      _server = server;
      CloseOther();
      if (_irc.IsConnected) _irc.Disconnect();
      Connect();
    }

    private void w_OnNick(string nick) {
      if (_irc.IsConnected) {
        // Only sends the request; windows and nick lists are updated when the server's nick change
        // arrives in _irc_OnNickChange.
        _irc.RfcNick(nick);
      }
    }

    private void w_OnLogin(string nick, string name) {
      // Unlike makeLogin, this neither checks the connection nor saves the pair to the profile.
      if (!_irc.IsRegistered) _irc.Login(nick, name);
    }

    private void w_OnJoin(string chan) {
      if (_irc.IsConnected && _irc.IsRegistered) _irc.RfcJoin(chan);
    }

    private void w_OnClose(string name) {
      // Closing a channel window parts the channel when registered; a query window just leaves the
      // holder.
      if (name.StartsWith("#") && _irc.IsConnected && _irc.IsRegistered) _irc.RfcPart(name);
      WindowRem(name);
    }

    private void w_OnOpenQuery(string nick) {
      // No query opens for our own nick (compared ignoring case) or for a name that already has a
      // window.
      if (_irc.IsConnected && _irc.IsRegistered && !nick.Equals(_irc.Nickname, StringComparison.OrdinalIgnoreCase) && !WindowExists(nick))
        WindowAdd(nick, WindowType.Query);
    }

    /// <summary>
    /// Op, deop, voice, devoice, kick and ban (nick!*@*) send their MODE or KICK; version, finger,
    /// time and ping send that CTCP request to the nick. Whois, notify and ignore do nothing.
    /// </summary>
    private void w_OnChanAction(string chan, string nick, Nirc.IRC.ChanAction action) {
      if (_irc.IsConnected && _irc.IsRegistered) {
        switch (action) {
          // query
          // whois
          case Nirc.IRC.ChanAction.Whois:
            break;
          // notify
          case Nirc.IRC.ChanAction.Notify:
            break;
          // ignore
          case Nirc.IRC.ChanAction.Ignore:
            break;

          // ctcp
          // version
          case Nirc.IRC.ChanAction.Version:
            _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpRequest, nick, "VERSION");
            break;
          // finger
          case Nirc.IRC.ChanAction.Finger:
            _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpRequest, nick, "FINGER");
            break;
          // time
          case Nirc.IRC.ChanAction.Time:
            _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpRequest, nick, "TIME");
            break;
          // ping
          case Nirc.IRC.ChanAction.Ping:
            _irc.SendMessage(Meebey.SmartIrc4net.SendType.CtcpRequest, nick, "PING");
            break;

          // actions
          // op
          case Nirc.IRC.ChanAction.Op:
            _irc.Op(chan, nick);
            break;
          // deop
          case Nirc.IRC.ChanAction.Deop:
            _irc.Deop(chan, nick);
            break;
          // voice
          case Nirc.IRC.ChanAction.Voice:
            _irc.Voice(chan, nick);
            break;
          // devoice
          case Nirc.IRC.ChanAction.Devoice:
            _irc.Devoice(chan, nick);
            break;
          // kick
          case Nirc.IRC.ChanAction.Kick:
            _irc.RfcKick(chan, nick);
            break;
          // ban
          case Nirc.IRC.ChanAction.Ban:
            _irc.Ban(chan, nick + "!*@*");
            break;
        }
      }
    }

    #endregion [window events]

    #region [login events]

    private void login_OnLogin(string nick, string name) {
      // Goes through makeLogin, so the pair is sent only while connected and unregistered, and is
      // then saved to the profile.
      Login(nick, name);
    }

    private void login_OnCancel() {
      // Cancelling the login window ends the connection and closes all windows.
      Disconnect();
    }

    #endregion [login events]

    #region [fire events]

    /// <summary>
    /// OnConnected and OnDisconnected are raised on the status form's thread. OnWindow is raised on
    /// the caller's thread, which is the worker thread for incoming messages.
    /// </summary>
    public event eOnWindow OnWindow;
    public event eOnConnected OnConnected;
    public event eOnDisconnected OnDisconnected;

    #region [fireConnect]

    private void fireOnConnected(String net) {
      // Invoke blocks the worker until the handler has run on the UI thread. The re-invoke passes
      // Net.Name, the same value _irc_OnConnected passes in.
      if (!_stat.Form.InvokeRequired) {
        if (OnConnected != null) OnConnected(net);
      } else {
        _stat.Form.Invoke(new eOnConnected(fireOnConnected), Net.Name);
      }
    }

    private void fireOnDisconnected() {
      if (!_stat.Form.InvokeRequired) {
        if (OnDisconnected != null) OnDisconnected();
      } else {
        _stat.Form.Invoke(new eOnDisconnected(fireOnDisconnected));
      }
    }

    #endregion [fireConnect]

    #endregion [fire events]
  }

  #region [holder]

  /// <summary>
  /// Holds channel and query windows by name, ignoring case. Because both add methods check Exists
  /// across both lists, a name appears at most once in total.
  /// </summary>
  public class WindowHolder {

    #region [privates]

    private CollectionChan _chan;
    private CollectionQuery _query;

    #endregion [privates]

    public WindowHolder() {
      _chan = new CollectionChan();
      _query = new CollectionQuery();
    }

    public CollectionChan Chan {
      get { return _chan; }
      set { _chan = value; }
    }

    public CollectionQuery Query {
      get { return _query; }
      set { _query = value; }
    }

    public bool Exists(string name) {
      // Linear scan of both lists; name must not be null.
      for (int i = 0; i < _chan.Count; i++)
        if (name.Equals(_chan[i].Name, StringComparison.OrdinalIgnoreCase)) return true;
      for (int i = 0; i < _query.Count; i++)
        if (name.Equals(_query[i].Name, StringComparison.OrdinalIgnoreCase)) return true;
      return false;
    }

    public void ChanAdd(WindowChan c) {
      // A window whose name is already held in either list, ignoring case, is not added.
      if (!Exists(c.Name)) _chan.Add(c);
    }

    public void ChanRem(string name) {
      // Names are unique, so at most one entry matches and removing inside the forward loop skips
      // nothing that matters.
      for (int i = 0; i < _chan.Count; i++)
        if (_chan[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase)) _chan.RemoveAt(i);
    }

    public void QueryAdd(WindowQuery q) {
      if (!Exists(q.Name)) _query.Add(q);
    }

    public void QueryRem(string name) {
      for (int i = 0; i < _query.Count; i++)
        if (_query[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase)) _query.RemoveAt(i);
    }

    public void ListAdd(string name, User u) {
      // The list methods find the channel window by name ignoring case; only ListChange checks
      // Exists first.
      _chan[name].ListAdd(u);
    }

    public void ListAdd(string name, string nick) {
      _chan[name].ListAdd(nick);
    }

    public void ListRem(string name, string nick) {
      _chan[name].ListRem(nick);
    }

    public void ListRen(string name, string nick, string newNick) {
      _chan[name].ListRen(nick, newNick);
    }

    public void ListFill(string name, string[] nicklist) {
      _chan[name].ListFill(nicklist);
    }

    public void ListChange(string name, string nick, UserType type) {
      if (Exists(name)) _chan[name].ListChange(nick, type);
    }

    public void Write(string name, string text) {
      // Both loops run, but since names are unique only one window receives the text.
      for (int i = 0; i < _chan.Count; i++) {
        if (name.Equals(_chan[i].Name, StringComparison.OrdinalIgnoreCase)) {
          _chan[i].Write(text);
          break;
        }
      }
      for (int i = 0; i < _query.Count; i++) {
        if (name.Equals(_query[i].Name, StringComparison.OrdinalIgnoreCase)) {
          _query[i].Write(text);
          break;
        }
      }
    }

    public void Write(string text) {
      // The first active channel window and the first active query window each get the text, so
      // two windows can receive it.
      for (int i = 0; i < _chan.Count; i++) {
        if (_chan[i].Active) {
          _chan[i].Write(text);
          break;
        }
      }
      for (int i = 0; i < _query.Count; i++) {
        if (_query[i].Active) {
          _query[i].Write(text);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Typed list of channel windows. Indexes at or past Count read as null, and setting them does
  /// nothing.
  /// </summary>
  public class CollectionChan : System.Collections.CollectionBase {
    public void Add(WindowChan chan) {
      List.Add(chan);
    }

    public WindowChan this[int Index] {
      get {
        if (Count > Index) return (WindowChan)this.List[Index];
        return null;
      }
      set { if (Count > Index) this.List[Index] = value; }
    }

    /// <summary>
    /// Lookup by name ignoring case returns the first match or null; the setter replaces every
    /// match.
    /// </summary>
    public WindowChan this[string name] {
      get {
        for (int i = 0; i < Count; i++)
          if (((WindowChan)List[i]).Name.Equals(name, StringComparison.OrdinalIgnoreCase)) return (WindowChan)this.List[i];
        return null;
      }
      set {
        for (int i = 0; i < Count; i++)
          if (((WindowChan)List[i]).Name.Equals(name, StringComparison.OrdinalIgnoreCase)) this.List[i] = value;
      }
    }
  }

  /// <summary>
  /// Same as CollectionChan, but for query windows; name lookups also ignore case and return null
  /// when nothing matches.
  /// </summary>
  public class CollectionQuery : System.Collections.CollectionBase {
    public void Add(WindowQuery query) {
      List.Add(query);
    }

    public WindowQuery this[int Index] {
      get {
        if (Count > Index) return (WindowQuery)this.List[Index];
        return null;
      }
      set { if (Count > Index) this.List[Index] = value; }
    }

    public WindowQuery this[string name] {
      get {
        for (int i = 0; i < Count; i++)
          if (((WindowQuery)List[i]).Name.Equals(name, StringComparison.OrdinalIgnoreCase)) return (WindowQuery)this.List[i];
        return null;
      }
      set {
        for (int i = 0; i < Count; i++)
          if (((WindowQuery)List[i]).Name.Equals(name, StringComparison.OrdinalIgnoreCase)) this.List[i] = value;
      }
    }
  }
  #endregion [holder]
}

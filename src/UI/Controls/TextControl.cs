/*
 * ProcessCmdKey catches Enter and hands the box's text to Send, which decides between plain text
 * and a slash command and then raises at most one event. The owner subscribes to these events and
 * does the actual network work. Typed text, /me, /notice, /ctcp and /ctcpreply all go out through
 * OnText as a MessageData addressed to WhereTo. The owner must therefore set WhereTo to the
 * window's channel or nick beforehand. Apart from that target, the control keeps no state and
 * docks itself at the bottom of its parent.
 */
using System.Windows.Forms;
using Nirc.IRC;

namespace Nirc.UI.Controls
{
    /// <summary>
    /// The input line of a window. Enter sends the line: a command raises its event, an unknown
    /// command sends nothing, and a line without a leading "/" is a message to WhereTo.
    /// </summary>
    public class TextControl : TextBox
    {
        /// <summary>
        /// This target is copied into every MessageData that fireOnText builds, and it is null
        /// until WhereTo is set.
        /// </summary>
        private string _whereTo;

        public delegate void eActionJoin(string chan);
        public delegate void eActionLogin(string nick, string realname);
        public delegate void eActionNick(string nick);
        public delegate void eActionServer(string server);
        public delegate void eActionQuery(string nick);
        public delegate void eOnText(MessageData msg);

        public event eActionJoin OnJoin;
        public event eActionLogin OnLogin;
        public event eActionNick OnNick;
        public event eActionServer OnServer;
        public event eActionQuery OnQuery;
        public event eOnText OnText;

        public TextControl()
        {
            this.Dock = DockStyle.Bottom;
        }

        public string WhereTo { get { return _whereTo; } set { _whereTo = value; } }

        /// <summary>
        /// Enter is taken here, before the form's hidden AcceptButton sees it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only a bare Enter matches here: Shift+Enter or Ctrl+Enter carry modifier bits in
            // keyData and fall through to the base handling.
            if (keyData == Keys.Enter)
            {
                Send(this.Text);
                // The box is cleared even when Send dropped the line, as with "/join" given no
                // channel.
                this.Text = "";
                // Returning true marks the key as handled, so it goes no further.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// An empty line, or a command without its argument, sends nothing.
        /// </summary>
        private void Send(string line)
        {
            line = line.Trim();
            // Because of the trim above, a line of only spaces counts as empty.
            if (line == "") return;
            // After the trim, " /join x" also counts as a command.
            if (!line.StartsWith("/"))
            {
                fireOnText(line, MessageType.Message);
                return;
            }
            // The line is split at the first space only, so "/login bob Bob Smith" gives "/login"
            // and "bob Bob Smith".
            string[] parts = line.Split(new char[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            // Every command needs an argument, so "/me" alone or "/join" followed by spaces sends
            // nothing.
            if (arg == "") return;
            // ToLower lets "/JOIN" match, and an unknown command falls out of the switch without
            // raising anything.
            switch (parts[0].ToLower())
            {
                case "/server":
                    if (OnServer != null) OnServer(arg);
                    break;
                case "/login":
                    string[] login = arg.Split(new char[] { ' ' }, 2);
                    // This needs both a nick and a real name, so "/login bob" raises nothing; the
                    // real name keeps its inner spaces.
                    if (login.Length > 1 && OnLogin != null) OnLogin(login[0], login[1].Trim());
                    break;
                case "/join":
                    if (OnJoin != null) OnJoin(arg);
                    break;
                case "/nick":
                    if (OnNick != null) OnNick(arg);
                    break;
                case "/query":
                    if (OnQuery != null) OnQuery(arg);
                    break;
                case "/me":
                    fireOnText(arg, MessageType.Action);
                    break;
                case "/notice":
                    fireOnText(arg, MessageType.Notice);
                    break;
                case "/ctcp":
                    // The whole argument becomes the CTCP text, still addressed to WhereTo, as in
                    // "/ctcp VERSION".
                    fireOnText(arg, MessageType.CtcpRequest);
                    break;
                case "/ctcpreply":
                    fireOnText(arg, MessageType.CtcpReply);
                    break;
            }
        }

        private void fireOnText(string text, MessageType type)
        {
            // Nothing is raised when no one has subscribed.
            if (OnText != null) OnText(new MessageData(_whereTo, text, type));
        }
    }
}

/*
 * Builds the context menu for a channel member and reports each chosen command through the single
 * OnAction event, as the target's nick plus a ChanAction value. The constructor takes the target
 * user and the local user and builds the whole menu once from their current types: a disabled
 * header with the nick, then the Info, Ctcp and Control submenus. Control is filled only when the
 * local user is Op or OpVoice, offering the mode changes that fit the target's type plus Kick and
 * Ban; otherwise it is shown disabled. Changes to either user's type after construction do not
 * show up in the menu.
 */
using System;
using System.Windows.Forms;
using Nirc.IRC;

namespace Nirc.UI.Context
{
    public class ContextUser : ContextMenuStrip
    {
        /// <summary>
        /// Target of every action: its Nick goes out with each OnAction call, and its Type picks
        /// which mode items appear.
        /// </summary>
        private User _user;
        /// <summary>
        /// The local user; only its Type is read, to decide whether Control is usable.
        /// </summary>
        private User _me;

        private ToolStripMenuItem _who;
        private ToolStripMenuItem _version;
        private ToolStripMenuItem _finger;
        private ToolStripMenuItem _time;
        private ToolStripMenuItem _ping;
        private ToolStripMenuItem _whois;
        private ToolStripMenuItem _notify;
        private ToolStripMenuItem _ignore;
        private ToolStripMenuItem _op;
        private ToolStripMenuItem _deop;
        private ToolStripMenuItem _voice;
        private ToolStripMenuItem _devoice;
        private ToolStripMenuItem _kick;
        private ToolStripMenuItem _ban;
        private ToolStripSeparator _sep1;
        private ToolStripSeparator _sep2;
        private ToolStripMenuItem _info;
        private ToolStripMenuItem _ctcp;
        private ToolStripMenuItem _control;

        /// <summary>
        /// Handlers get the nick as a string, not the User object.
        /// </summary>
        public delegate void eOnAction(String nick, ChanAction action);
        public event eOnAction OnAction;

        public ContextUser(User user, User me)
        {
            _user = user;
            _me = me;
            initAll();
        }

        /// <summary>
        /// The init methods only create and wire items, and ready then adds the top-level ones in
        /// order, so it must run last, after every field it adds has been assigned.
        /// </summary>
        private void initAll()
        {
            initInfo();
            initCtcp();
            initControl();
            ready();
        }

        private void ready()
        {
            this.Items.Add(_who);
            this.Items.Add(_sep1);
            this.Items.Add(_info);
            this.Items.Add(_ctcp);
            this.Items.Add(_control);
        }

        private void initInfo()
        {
            // The header shows the nick with the query icon and is disabled, so it works as a
            // label and not as a command.
            _who = new ToolStripMenuItem(_user.Nick, Nirc.Data.Theme.Theme.Image.Query);
            _who.Enabled = false;
            _whois = new ToolStripMenuItem("Whois");
            _notify = new ToolStripMenuItem("Notify", Nirc.Data.Theme.Theme.Image.Notify);
            // Notify and Ignore flip their own check mark on each click, and their CheckedChanged
            // handlers fire on both checking and unchecking. The action sent is the same either
            // way, so the subscriber has to track the state itself.
            _notify.CheckOnClick = true;
            _ignore = new ToolStripMenuItem("Ignore", Nirc.Data.Theme.Theme.Image.Ignore);
            _ignore.CheckOnClick = true;
            _info = new ToolStripMenuItem("Info");
            _info.DropDownItems.Add(_whois);
            _info.DropDownItems.Add(_notify);
            _info.DropDownItems.Add(_ignore);
            _sep1 = new ToolStripSeparator();
            _whois.Click += new EventHandler(_whois_Click);
            _ignore.CheckedChanged += new EventHandler(_ignore_CheckedChanged);
            _notify.CheckedChanged += new EventHandler(_notify_CheckedChanged);
        }

        private void initCtcp()
        {
            _ctcp = new ToolStripMenuItem("Ctcp");
            _version = new ToolStripMenuItem("Version");
            _finger = new ToolStripMenuItem("Finger");
            _time = new ToolStripMenuItem("Time");
            _ping = new ToolStripMenuItem("Ping");          
        
            _ctcp.DropDownItems.Add(_version);
            _ctcp.DropDownItems.Add(_finger);
            _ctcp.DropDownItems.Add(_time);
            _ctcp.DropDownItems.Add(_ping);
            _version.Click+=new EventHandler(_version_Click);
            _finger.Click+=new EventHandler(_finger_Click);
            _time.Click+=new EventHandler(_time_Click);
            _ping.Click+=new EventHandler(_ping_Click);
        }

        private void initControl()
        {
            _control = new ToolStripMenuItem("Control");
            // Only a local user who is Op or OpVoice gets the mode, kick and ban items; any other
            // type leaves Control empty and disabled.
            if(_me.Type == UserType.Op || _me.Type == UserType.OpVoice)
            {
                _op = new ToolStripMenuItem("Op");
                _deop = new ToolStripMenuItem("Deop");
                _voice = new ToolStripMenuItem("Voice");
                _devoice = new ToolStripMenuItem("Devoice");
                _sep2 = new ToolStripSeparator();
                _kick = new ToolStripMenuItem("Kick");
                _ban = new ToolStripMenuItem("Ban");

                // Each target type gets one item that removes a mode it has and one that adds a
                // mode it lacks: a Voice user is offered Op and Devoice, and an OpVoice user Deop
                // and Devoice. A type outside these four cases gets no mode items, only Kick and
                // Ban.
                switch (_user.Type)
                {
                    case UserType.OpVoice:
                        {
                            _control.DropDownItems.Add(_deop);
                            _control.DropDownItems.Add(_devoice);
                            break;
                        }
                    case UserType.Op:
                        {
                            _control.DropDownItems.Add(_deop);
                            _control.DropDownItems.Add(_voice);
                            break;
                        }
                    case UserType.Voice:
                        {
                            _control.DropDownItems.Add(_op);
                            _control.DropDownItems.Add(_devoice);
                            break;
                        }
                    case UserType.Regular:
                        {
                            _control.DropDownItems.Add(_op);
                            _control.DropDownItems.Add(_voice);
                            break;
                        }
                }
               
                _control.DropDownItems.Add(_sep2);
                _control.DropDownItems.Add(_kick);
                _control.DropDownItems.Add(_ban);
                _deop.Click += new EventHandler(_deop_Click);
                _devoice.Click += new EventHandler(_devoice_Click);
                _voice.Click += new EventHandler(_voice_Click);
                _op.Click += new EventHandler(_op_Click);
                _kick.Click += new EventHandler(_kick_Click);
                _ban.Click += new EventHandler(_ban_Click);
            }
            else
            {
                _control.Enabled = false;
            }
        }

        private void _whois_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Whois);
        }

        private void _notify_CheckedChanged(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Notify);
        }

        private void _ignore_CheckedChanged(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Ignore);
        }

        private void _ping_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Ping);
        }

        private void _time_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Time);
        }

        private void _finger_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Finger);
        }

        private void _version_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Version);
        }

        private void _ban_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Ban);
        }

        private void _kick_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Kick);
        }

        private void _op_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Op);
        }

        private void _voice_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Voice);
        }

        private void _devoice_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Devoice);
        }

        private void _deop_Click(Object sender, EventArgs e)
        {
            fireOnAction(ChanAction.Deop);
        }

        /// <summary>
        /// Public, so other code can also raise an action for this menu's user; it does nothing
        /// when no handler is subscribed.
        /// </summary>
        public void fireOnAction(ChanAction action)
        {
            if(OnAction != null)
            {
                OnAction(_user.Nick, action);
            }
        }
    }
}

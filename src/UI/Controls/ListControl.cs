/*
 * Shows a channel's nick list as a single-column, headerless ListView grouped into Op, Voice and
 * Regular sections, with each item keyed by nick so that lookups by name find it. The mutators
 * (add, remove, rename, change type, fill) can be called from any thread: each one that touches
 * Items re-runs itself on the UI thread through Invoke and a private delegate, blocking the caller
 * until it finishes. ListAdd stores the User object in each item's Tag, which rename and the
 * right-click menu read back. Left double-clicks raise OnQuery with the nick, and actions picked
 * in the ContextUser menu are relayed out through OnAction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Nirc.UI.Context;
using Nirc.IRC;

namespace Nirc.UI.Controls
{
    public class ListControl : ListView
    {
        /// <summary>
        /// The three sections an item can belong to; GenItem assigns these exact instances, since
        /// an item joins a group by reference.
        /// </summary>
        private ListViewGroup _op;
        private ListViewGroup _voice;
        private ListViewGroup _regular;
        /// <summary>
        /// The only column, which Update keeps as wide as the client area.
        /// </summary>
        private ColumnHeader _column;
        /// <summary>
        /// Menu for the last right-clicked user; reset to null when it closes.
        /// </summary>
        private ContextUser _con;
        /// <summary>
        /// The local user, passed into each ContextUser menu alongside the clicked user.
        /// </summary>
        private User _me;


        public ListControl()
        {
            init();
        }

        #region init
        private void init()
        {
            _op = new ListViewGroup("@", "Op");
            _voice = new ListViewGroup("+", "Voice");
            _regular = new ListViewGroup("", "Regular");

            _column = new ColumnHeader();
            _column.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            this.Alignment = ListViewAlignment.Default;
            this.AllowColumnReorder = false;
            this.AllowDrop = false;
            this.AutoArrange = true;
            this.CheckBoxes = false;
            this.Columns.Add(_column);
            this.Dock = DockStyle.Fill;
            this.Groups.Add(_op);
            this.Groups.Add(_voice);
            this.Groups.Add(_regular);
            this.FullRowSelect = true;
            this.GridLines = false;
            // With no header and Details view, the list shows as a plain column of nicks.
            this.HeaderStyle = ColumnHeaderStyle.None;
            this.Margin = new Padding(0, 0, 0, 0);
            this.MultiSelect = false;
            this.ShowGroups = true;
            // Ascending sort orders nicks alphabetically by Text within each group.
            this.Sorting = SortOrder.Ascending;
            this.View = View.Details;
            this.DoubleBuffered = true;

            // Resize keeps the single column matched to the control's width.
            this.Resize += new EventHandler(ListControl_Resize);
            this.MouseDoubleClick += new MouseEventHandler(ListControl_MouseDoubleClick);
            this.MouseClick += new MouseEventHandler(ListControl_MouseClick);
        }
        #endregion

        #region public functions
        public User Me { get { return _me; } set { _me = value; } }
        #endregion

        #region overrides

        /// <summary>
        /// Builds an unattached item for a user: Text and Name both take the nick so Items[nick]
        /// finds it later, and the type chooses group and colour. OpVoice goes into the Op section
        /// with Op's colour, so a user with both ranks is listed once, as an op. Returns null for a
        /// null user; a type outside the four cases leaves the item in no group.
        /// </summary>
        private ListViewItem GenItem(User usr)
        {
            if (usr != null)
            {
                ListViewItem item = new ListViewItem();
                item.Text = usr.Nick;
                item.Name = usr.Nick;
                item.Tag = usr.Type;

                switch (usr.Type)
                {
                    case UserType.Regular:
                        item.Group = _regular;
                        item.ForeColor = Color.Empty;
                        break;
                    case UserType.Voice:
                        item.Group = _voice;
                        item.ForeColor = Color.Orange;
                        break;
                    case UserType.Op:
                        item.Group = _op;
                        item.ForeColor = Color.ForestGreen;
                        break;
                    case UserType.OpVoice:
                        item.Group = _op;
                        item.ForeColor = Color.ForestGreen;
                        break;
                }

                return item;
            }
            else
                return null;
        }

        private delegate void invListAdd(User usr);
        /// <summary>
        /// Adds one user to its section; from another thread the call goes through Invoke and
        /// blocks until done. Nicks are not checked for duplicates, so adding an existing nick
        /// creates a second item.
        /// </summary>
        public void ListAdd(User usr)
        {
            if (!InvokeRequired)
            {
                ListViewItem item = GenItem(usr);
                // Replaces the UserType tag set by GenItem with the User itself, so ListRen and
                // the right-click menu can cast Tag back to User.
                item.Tag = usr;

                if (item != null)
                {
                    this.Items.Add(item);
                }
            }
            else
                this.Invoke(new invListAdd(ListAdd), new object[] {usr});
        }

        private delegate void invListAddNick(string nick);
        /// <summary>
        /// Adds a nick with the type the User(string) constructor gives it; a null nick is ignored.
        /// </summary>
        public void ListAdd(string nick)
        {
            if (!InvokeRequired)
            {
                if (nick != null)
                {
                    this.ListAdd(new User(nick));
                }
            }
            else
                this.Invoke(new invListAddNick(ListAdd), new object[] { nick });
        }

        private delegate void invListRem(string nick);
        /// <summary>
        /// Removes the item keyed by nick; an unknown nick finds no item and is ignored.
        /// </summary>
        public void ListRem(string nick)
        {
            if (!InvokeRequired)
            {
                ListViewItem item = Items[nick];

                if (item != null)
                {
                    Items.Remove(item);
                }
            }
            else
                this.Invoke(new invListRem(ListRem), new object[] { nick });
        }

        private delegate void invListRen(string nick, string newNick);
        /// <summary>
        /// Renames in place: Text changes what is shown, Name keeps later Items[nick] lookups
        /// working under the new nick, and the User in Tag is updated too. The item stays in its
        /// current group.
        /// </summary>
        public void ListRen(string nick, string newNick)
        {
            if (!InvokeRequired)
            {
                ListViewItem item = Items[nick];

                if (item != null)
                {
                    item.Text = newNick;
                    item.Name = newNick;
                    ((User)item.Tag).Nick = newNick;
                }
            }
            else
                this.Invoke(new invListRen(ListRen), new object[] { nick, newNick });
        }

        /// <summary>
        /// Loads a list of nicks, skipping null and empty entries, without clearing existing items.
        /// It does not marshal itself; each ListAdd call does, so from a worker thread it makes one
        /// Invoke per nick.
        /// </summary>
        public void ListFill(string[] nicklist)
        {
            if(nicklist != null)
            foreach (string nick in nicklist)
            {
                if (nick != null && nick != "")
                {
                    ListAdd(new User(nick));
                }
            }
        }

        private delegate void invListChange(string nick, UserType type);
        /// <summary>
        /// Changes a user's rank by removing the item and adding a fresh User with the new type,
        /// which moves it to the matching group and colour. Unknown nicks are ignored, not added.
        /// Example: ListChange("bob", UserType.Voice) removes bob from Regular and re-adds him
        /// under Voice in orange. The old User in Tag is replaced, so nothing else stored on it
        /// carries over.
        /// </summary>
        public void ListChange(string nick, UserType type)
        {
            if (!InvokeRequired)
            {
                ListViewItem item = Items[nick];
                if (item != null)
                {
                    Items.Remove(item);
                    ListAdd(new User(nick, type));
                }
            }
            else
                this.Invoke(new invListChange(ListChange), new object[] { nick, type });
        }

        /// <summary>
        /// Stretches the single column to the client width, skipped until the control has been
        /// created; WindowChan also calls this when its form is shown and when the list's panel
        /// resizes.
        /// </summary>
        public void Update()
        {
            if (this.Created)
            {
                _column.Width = this.ClientRectangle.Width;
            }
        }
        #endregion

        #region eventhandling
        private void ListControl_Resize(object sender, EventArgs e)
        {
            Update();
        }

        private void ListControl_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a right-click with a selection opens the menu, and each such click builds a new
            // ContextUser for the selected user.
            if (SelectedItems.Count > 0 && e.Button == MouseButtons.Right)
            { 
                _con = new ContextUser((User)SelectedItems[0].Tag, _me);
                _con.Closed +=new ToolStripDropDownClosedEventHandler(_con_Closed);
                _con.OnAction += new ContextUser.eOnAction(_con_OnAction);
                _con.Show(this, e.Location);
            }
        }

        /// <summary>
        /// Drops the menu reference on close; the next right-click builds a new one.
        /// </summary>
        private void _con_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _con = null;
        }
        private void _con_OnAction(string nick, ChanAction action)
        {
            fireAction(nick, action);
        }

        private void ListControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A left double-click on a selected item asks the owner to open a query with that
            // nick.
            if (SelectedItems != null && SelectedItems.Count > 0 && e.Button == MouseButtons.Left)
            {
                fireActionQuery(SelectedItems[0].Text);
            }
        }


        #region IList
        /// <summary>
        /// Raised with the nick of a double-clicked item; events here use explicit add and remove
        /// over a private delegate field, which the fire methods invoke directly.
        /// </summary>
        public delegate void eQuery(string nick);
        private eQuery _eQuery;
        public event eQuery OnQuery {
            add { _eQuery += value; }
            remove { _eQuery -= value; }
        }
        #endregion IList

        /// <summary>
        /// Raised with the nick and the action chosen in a user's context menu.
        /// </summary>
        public delegate void eAction(string nick, ChanAction action);
        private eAction _eAction;
        public event eAction OnAction
        {
            add { _eAction += value; }
            remove { _eAction -= value; }
        }
        #endregion eventhandling

        #region private function
        private void fireActionQuery(string nick)
        {
            // Call the OnQuery event
            if (_eQuery != null)
            {
                _eQuery(nick);
            }
        }
        private void fireAction(string nick, ChanAction action)
        {
            // Call the OnAction event
            if (_eAction != null)
            {
                _eAction(nick, action);
            }        
        }
        #endregion
    }
}

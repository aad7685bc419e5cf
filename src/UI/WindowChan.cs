/*
 * Turns WindowStandart into a channel window by adding a nick ListControl in the split container's
 * second panel. The base constructor has already built the form, split and controls, so this
 * constructor can name the window and set its image before attaching the list. List operations
 * pass straight through to the ListControl, which handles thread marshalling itself. The list's
 * query and action events are raised again here, with actions tagged with this window's Name so a
 * listener can tell which channel they came from.
 */
using System;
using Nirc.Data.Theme;
using Nirc.IRC;
using Nirc.UI.Controls;
using Nirc.UI.Context;
using System.Windows.Forms;
using ListControl = Nirc.UI.Controls.ListControl;

namespace Nirc.UI
{
    public class WindowChan : WindowStandart
    {
        private ListControl _list;


        public WindowChan(string name)
        {
            SetName(name);
            SetImage(Theme.Image.Chan);
            // CloseAble lets the user close this window; for a window that is not closeable,
            // WindowStandart's FormClosing handler cancels user closes.
            CloseAble = true;
            initList();
        }

        #region init
        private void initList()
        {
            _list = new ListControl();
            _list.OnQuery += new ListControl.eQuery(_list_OnQuery);
            _list.OnAction += new ListControl.eAction(_list_OnAction);
            initAll();
        }

        /// <summary>
        /// Uncovers Panel2, which WindowStandart collapses, and fixes its width so that resizing
        /// the form changes only the message side. Example: with the 500-pixel-wide form that
        /// WindowStandart creates, the splitter distance is 500 - 100 = 400.
        /// </summary>
        private void initAll()
        {
            this.Split.Panel2.Controls.Add(_list);
            this.Split.Panel2Collapsed = false;
            this.Split.SplitterDistance = this.Form.Width - 100;
            this.Split.FixedPanel = FixedPanel.Panel2;
            // Both the form's Shown event and resizes of Panel2 re-run Update, so the nick column
            // follows the list's width.
            this.Form.Shown += new EventHandler(Form_Shown);
            this.Split.Panel2.Resize += new EventHandler(Panel2_Resize);
        }
        #endregion init

        #region functions
        public User Me { get { return _list.Me; } set { _list.Me = value; } }

        public void ListAdd(User u)
        {
            _list.ListAdd(u);
        }

        public void ListAdd(string nick)
        {
            _list.ListAdd(nick);
        }

        public void ListRem(string nick)
        {
            _list.ListRem(nick);
        }

        public void ListRen(string nick, string newNick)
        {
            _list.ListRen(nick, newNick);
        }

        public void ListFill(string[] nicklist)
        {
            _list.ListFill(nicklist);
        }

        public void ListChange(string nick, UserType type)
        {
            _list.ListChange(nick, type);
        }

        private void Panel2_Resize(object sender, EventArgs e)
        {
            _list.Update();
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            _list.Update();
        }

        #region ListControl Events
        #region OnQuery
        public delegate void eOnOpenQuery(string nick);
        private eOnOpenQuery _eOnOpenQuery;
        public event eOnOpenQuery OnOpenQuery
        {
            add { _eOnOpenQuery += value; }
            remove { _eOnOpenQuery -= value; }
        }
        private void _list_OnQuery(string nick)
        {
            if (_eOnOpenQuery != null)
            {
                _eOnOpenQuery(nick);
            }
        }

        private void _strip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            
        }
        #endregion OnQuery

        #region OnAction

        public delegate void eOnChanAction(string chan, string nick, ChanAction action);
        private eOnChanAction _eOnChanAction;
        public event eOnChanAction OnChanAction
        {
            add { _eOnChanAction += value; }
            remove { _eOnChanAction -= value; }
        }
        private void _list_OnAction(string nick, ChanAction action)
        {
            fireOnChanAction(nick, action);
        }

        /// <summary>
        /// Public, so the window's owner can also raise a channel action directly; the channel
        /// argument is always this window's Name.
        /// </summary>
        public void fireOnChanAction(string nick, ChanAction action)
        {
            if (_eOnChanAction != null)
            {
                _eOnChanAction(Name, nick, action);
            }
        }
        #endregion OnAction

        #endregion listControl Events

        #endregion functions
    }
}

/*
 * Builds the common chat window: a Form holding a SplitContainer whose first panel holds the
 * WebControl message log and the TextControl input, plus a ToolStripButton for the taskbar and a
 * hidden default button. The constructor creates every control before ready() places them, so
 * subclasses can call SetName and SetImage in their own constructors. Commands from the
 * TextControl are relayed outward as this class's events, and OnClose fires with the window's Name
 * once the form has closed. Active tracks focus: a write to an inactive window recolours its
 * button, and activation resets the colour.
 */
using System;
using System.Windows.Forms;
using Nirc.UI.Controls;
using Nirc.Data.Theme;
using System.Drawing;
using Nirc.IRC;

namespace Nirc.UI
{
    public abstract class WindowStandart : WindowBase
    {
        #region init
        #region private fields
        private Form _form;                   // Window with (Form)veriables Name and Handle
        private WebControl _web;              // Scrolling Control to display messages
        private TextControl _text;            // Textbox to enter text
        private SplitContainer _split;        // Controlcontainer with allocation
        private ToolStripButton _button;      // Taskbar-Button
        private Button _defaultButton;        // e.g. Is needed to polish form-enter-event
        #endregion private fields

        private bool _active;  // Is this windows active to determine highlight-status        

        #region Properties
        public Form Form { get { return _form; } set { _form = value; } }
        public bool Active { get { return _active; } set { _active = value; } }
        public WebControl Web { get { return _web; } set { _web = value; } }
        public TextControl Text { get { return _text; } set { _text = value; } }
        public SplitContainer Split { get { return _split; } set { _split = value; } }
        public ToolStripButton Button { get { return _button; } set { _button = value; } }
        #endregion Properties

        #region Constructor
        public WindowStandart()
        {
            initControl();
        }
        #endregion Constructor

        #region initfunctions
        private void initControl()
        {
            // Every control must exist before ready() adds them, and initDefaultButton needs the
            // form that initForm creates.
            initAll();
            ready();
        }

        private void initAll()
        {
            initForm();
            initWeb();
            initText();
            initSplit();
            initButton();
            initDefaultButton();
        }
        private void initForm()
        {
            _form = new Form();
            _form.Size = new Size(500, 300);
            _form.FormClosing += new FormClosingEventHandler(Form_FormClosing);
            _form.FormClosed += new FormClosedEventHandler(Form_FormClosed);
            _form.Activated += new EventHandler(Form_Activated);
            _form.Deactivate += new EventHandler(Form_Deactivate);
        }
        private void initWeb()
        {
            _web = new WebControl();
            // This subscription relies on WebControl having written its document in its own
            // constructor; clicking anywhere in the log returns focus to the input box.
            _web.Document.Click += new HtmlElementEventHandler(Document_Click);
        }
        private void initText()
        {
            _text = new TextControl();
            _text.OnJoin += new TextControl.eActionJoin(Text_OnJoin);
            _text.OnLogin += new TextControl.eActionLogin(Text_OnLogin);
            _text.OnNick += new TextControl.eActionNick(Text_OnNick);
            _text.OnServer += new TextControl.eActionServer(Text_OnServer);
            _text.OnText += new TextControl.eOnText(Text_OnText);
            _text.OnQuery += new TextControl.eActionQuery(Text_OnQuery);
        }
        private void initSplit()
        {
            _split = new SplitContainer();
            _split.Dock = DockStyle.Fill;
            // Collapsed by default so that only the message panel shows; WindowChan opens Panel2
            // for its nick list.
            _split.Panel2Collapsed = true;
        }
        private void initButton()
        {
            _button = new ToolStripButton();
            _button.Click += new EventHandler(Button_Click);
        }
        private void initDefaultButton()
        {
            _defaultButton = new Button();
            _defaultButton.Visible = false;
            _form.AcceptButton = _defaultButton;
        }
        private void ready()
        {
            // The split fills the form because initSplit docked it.
            _split.Panel1.Controls.Add(_web);
            _split.Panel1.Controls.Add(_text);
            _form.Controls.Add(_defaultButton);
            _form.Controls.Add(_split);
        }
        #endregion initfunctions

        #region Write
        /// <summary>
        /// Appends text to the log and, if the window is not active, marks its button with the
        /// waiting colour.
        /// </summary>
        public void Write(string text)
        {
            _web.Write(text);
            makeButtonHigh();
        }
        #endregion Write
        #region setter
        #region Name
        private delegate void invSetName(string name);
        /// <summary>
        /// Name is stored on the base first, on any thread; the form title, the input's WhereTo
        /// target and the button caption are set on the UI thread, through Invoke when called from
        /// elsewhere, which stores the base Name a second time.
        /// </summary>
        public void SetName(string name)
        {
            base.Name = name;
            if (!_form.InvokeRequired)
            {
                _form.Text = name;
                _text.WhereTo = name;
                _button.Text = name;
            }
            else
                _form.Invoke(new invSetName(SetName), new object[]{name});
        }
        #endregion Name
        #region Image
        private delegate void invSetImage(Bitmap bmp);
        /// <summary>
        /// Uses the bitmap both as the form's icon, converted through an HICON, and as the button
        /// image; marshalled to the UI thread in the same way as SetName.
        /// </summary>
        public void SetImage(Bitmap bmp)
        {
            if (!_form.InvokeRequired)
            {
                _form.Icon = System.Drawing.Icon.FromHandle(bmp.GetHicon());
                _button.Image = bmp;
            }
            else
                _form.Invoke(new invSetImage(SetImage), new object[] { bmp });
        }
        #endregion Image
        #endregion setter

        #region close
        private delegate void invClose();
        /// <summary>
        /// Does nothing unless the form has been created; otherwise runs the private Dispose on the
        /// UI thread and waits for it to finish.
        /// </summary>
        public void Close()
        {
            if (_form.Created)
            {
                _form.Invoke(new invClose(Dispose));
            }
        }

        /// <summary>
        /// Closes only windows marked CloseAble, disposing the taskbar button first; a window that
        /// is not closeable ignores Close.
        /// </summary>
        private void Dispose()
        {
            if (CloseAble)
            {
                _button.Dispose();
                _form.Close();
            }
        }
        private void makeEnd()
        {
            _form.Close();
        }

        private delegate void invHighlight();
        /// <summary>
        /// Recolours the button only while the window is inactive; Form_Activated restores
        /// Theme.Color.Null when the user comes back to it.
        /// </summary>
        private void makeButtonHigh()
        {
            if (!_form.InvokeRequired)
            {
                if (!_active)
                    _button.ForeColor = Theme.Color.Wait;
            }
            else
                this.Form.Invoke(new invHighlight(makeButtonHigh));
        }
        #endregion close

        #region Eventhandling

        #region Form
        /// <summary>
        /// A window that is not closeable refuses closes with reason UserClosing; closes for any
        /// other reason, such as application exit or Windows shutdown, always go through.
        /// WindowStatus.OverClose sets CloseAble before closing so that its own close is not
        /// cancelled.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CloseAble || e.CloseReason != CloseReason.UserClosing)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The button is disposed and OnClose raised only when there is a subscriber; listeners get
        /// the window's Name to identify which window went away.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_eOnClose != null)
            {
                _button.Dispose();
                _eOnClose(this.Name);
            }
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            _button.Checked = false;
            _active = false;
        }

        /// <summary>
        /// Activation checks the button, moves focus to the input, clears the highlight colour and
        /// marks the window active; Deactivate undoes the check and the active flag.
        /// </summary>
        private void Form_Activated(object sender, EventArgs e)
        {
            _button.Checked = true;
            _text.Focus();
            _button.ForeColor = Theme.Color.Null;
            _active = true;
        }
        #endregion Form

        #region Button
        /// <summary>
        /// Clicking the window's taskbar button brings its form to the front.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            _form.Activate();
        }
        #endregion Button

        private void Document_Click(object sender, HtmlElementEventArgs e)
        {
            _text.Focus();
        }

        #region Events
        #region onText
        /// <summary>
        /// Each TextControl event is passed on unchanged with the same arguments, and raised only
        /// if there are subscribers.
        /// </summary>
        public delegate void eOnText(MessageData msg);
        private eOnText _eOnText;
        public event eOnText OnText
        {
            add { _eOnText += value; }
            remove { _eOnText -= value; }
        }
        private void Text_OnText(MessageData e)
        {
            if (_eOnText != null)
            {
                _eOnText(e);
            }
        }
        #endregion onText
        #region onServer
        public delegate void eOnServer(string server);
        private eOnServer _eOnServer;
        public event eOnServer OnServer
        {
            add { _eOnServer += value; }
            remove { _eOnServer -= value; }
        }
        private void Text_OnServer(string server)
        {
            if (_eOnServer != null)
            {
                _eOnServer(server);
            }
        }
        #endregion onServer
        #region onNick
        public delegate void eOnNick(string nick);
        private eOnNick _eOnNick;
        public event eOnNick OnNick
        {
            add { _eOnNick += value; }
            remove { _eOnNick -= value; }
        }
        private void Text_OnNick(string nickname)
        {
            if (_eOnNick != null)
            {
                _eOnNick(nickname);
            }
        }
        #endregion onNick
        #region onLogin
        public delegate void eOnLogin(string nick, string name);
        private eOnLogin _eOnLogin;
        public event eOnLogin OnLogin
        {
            add { _eOnLogin += value; }
            remove { _eOnLogin -= value; }
        }
        private void Text_OnLogin(string nickname, string realname)
        {
            if (_eOnLogin != null)
            {
                _eOnLogin(nickname, realname);
            }
        }
        #endregion onLogin
        #region onJoin
        public delegate void eOnJoin(string chan);
        private eOnJoin _eOnJoin;
        public event eOnJoin OnJoin
        {
            add { _eOnJoin += value; }
            remove { _eOnJoin -= value; }
        }
        private void Text_OnJoin(string chan)
        {
            if (_eOnJoin != null)
            {
                _eOnJoin(chan);
            }
        }
        #endregion onJoin
        #region onQuery
        public delegate void eOnQuery(string query);
        private eOnQuery _eOnQuery;
        public event eOnQuery OnQuery
        {
            add { _eOnQuery += value; }
            remove { _eOnQuery -= value; }
        }
        private void Text_OnQuery(string query)
        {
            if (_eOnQuery != null)
            {
                _eOnQuery(query);
            }
        }
        #endregion onQuery
        #region onClose
        /// <summary>
        /// Raised by Form_FormClosed with the window's Name.
        /// </summary>
        public delegate void eOnClose(string name);
        private eOnClose _eOnClose;
        public event eOnClose OnClose
        {
            add { _eOnClose += value; }
            remove { _eOnClose -= value; }
        }
        #endregion onClose
        #endregion Events

        #endregion Eventhandling
        #endregion init
    }
}

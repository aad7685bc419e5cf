/*
 * Main window of the IRC client: an MDI container that holds at most one live network client in
 * active and shows its status, channel and query windows as child forms, each with a button on the
 * bottom switch bar. The constructor builds the controls, applies theme images and fills the
 * Connection and Favorites drop-downs from Data.Net.Network. Picking a network in the Connection
 * drop-down runs RequestConnect, which replaces any existing client and subscribes to its events.
 * Window requests raised by the client are marshalled onto the UI thread through Invoke before
 * Create builds the child form. Closing the form closes the client and saves the network data.
 */
using System;
using System.Windows.Forms;
using System.Threading;
namespace Nirc
{
    public partial class Main : Form
    {
        /// <summary>
        /// The only client; RequestConnect disposes the previous one before creating a new one, and
        /// several handlers treat null as "not connected".
        /// </summary>
        UI.Client active;
        /// <summary>
        /// Created on first use and then reused for every later opening of the dialog.
        /// </summary>
        UI.Forms.ConfChan _confChan;
        Data.ConfNet _confNet;

        #region Constructor
        public Main()
        {
            // Must run first, because SetTheme and the Update methods write to controls that
            // InitializeComponent creates.
            InitializeComponent();
            SetTheme();
            UpdateNetworks();
            UpdateFav();
     
        }

        #endregion

        #region Function

        #region UI

        /// <summary>
        /// Blocks the calling thread with fixed sleeps while it adds channel "#a", sets the own
        /// user as Op and fills the user list with fixed nicks.
        /// </summary>
        public void Work()
        {
            Thread.Sleep(500);
            active.WindowAdd("#a", UI.WindowType.Channel);
            Thread.Sleep(100);
            active.WindowMe("#a", new UI.User("Op", UI.UserType.Op));
            active.WindowListFill("#a", new string[] { "@Brirovik", "@Admin", "@ircop", "+voice", "Lama" });
        }
        /// <summary>
        /// Flow UI Bar Control
        /// </summary>
        /// <param name="btn"></param>
        public void SwitchBarAdd(ToolStripButton btn)
        {
            // The button is added only when called on the UI thread; from any other thread it is
            // dropped and only a console line is written.
            if (!InvokeRequired)
            {
                SwitchBar.Items.Add(btn);
            }
            else
            {
                Console.WriteLine("Beee!");
            }
        }
        /// <summary>
        /// Sets all themed images
        /// </summary>
        private void SetTheme()
        {
            ButtonConnect.Image = Data.Theme.Theme.Image.ConnectionNo;
            ButtonSetup.Image = Data.Theme.Theme.Image.Menu;
            ButtonChan.Image = Data.Theme.Theme.Image.Favorite;

        }
        #endregion

        #region Networking
        /// <summary>
        /// Request user connect to server
        /// </summary>
        /// <param name="name"> Name of network profile configuration</param>
        private void RequestConnect(string name)
        {
            // Only one connection exists at a time, so connecting to a second network ends the
            // first.
            if (active != null)
            {
                // Simple disconnect here
                active.Dispose();
                active = null;
            }
            active = new UI.Client(Data.Net.Network.GetNet(name));

            active.Status.Form.MdiParent = this;
            active.Status.Form.Show();
            // The status form is parented to this MDI window and shown before its switch-bar
            // button is added.
            SwitchBarAdd(active.Status.Button);


            // Event Subscribe
            active.OnWindow += new UI.Client.eOnWindow(active_OnWindow);
            active.OnConnected += new UI.Client.eOnConnected(active_OnConnected);
            active.OnDisconnected += new UI.Client.eOnDisconnected(active_OnDisconnected);
            // Handlers are subscribed before Connect is called, so the form is listening for
            // connection and window events from that point on.
            active.Connect();
        }
        #endregion

        #region Network Button

        private void UpdateNetworks()
        {
            // The menu is rebuilt from scratch, so repeated calls do not pile up duplicate
            // entries.
            ButtonConnect.DropDownItems.Clear();
            string[] networks = Data.Net.Network.Networks;
            if (networks != null && networks.Length > 0)
            {
                ToolStripMenuItem it;
                foreach (string s in networks)
                {
                    it = new ToolStripMenuItem(s, Data.Theme.Theme.Image.Network);
                    // Network_Click later reads the network name back from this item's text,
                    // because ToolStripItem.ToString returns Text.
                    it.Click += new EventHandler(Network_Click);
                    ButtonConnect.DropDownItems.Add(it);
                }
            }
            ToolStripSeparator stp = new ToolStripSeparator();
            ToolStripMenuItem _edit = new ToolStripMenuItem("Edit", Data.Theme.Theme.Image.Config);
            _edit.Click += new EventHandler(edit_Click);

            // The separator and Edit entry are added even when no networks exist, so the network
            // editor can always be reached.
            ButtonConnect.DropDownItems.Add(stp);
            ButtonConnect.DropDownItems.Add(_edit);
        }
        /// <summary>
        /// Used when no client is connected, and lists only the global favourite channels.
        /// </summary>
        private void UpdateFav()
        {
            ButtonChan.DropDownItems.Clear();
            if (Data.Net.Network.Chan.Count > 0)
            {
                ToolStripMenuItem it;
                foreach (Data.Net.objChan v in Data.Net.Network.Chan)
                {
                    it = new ToolStripMenuItem(v.Chan, Data.Theme.Theme.Image.Chan); 
                    it.Click += new System.EventHandler(Channel_Click);
                    ButtonChan.DropDownItems.Add(it);
                }
            }
        }
        /// <summary>
        /// Network channels come first, a separator follows only when both lists are non-empty, and
        /// global channels go into a "Global" submenu; with 2 network and 3 global channels the
        /// result is 2 items, a separator and Global holding 3. An unknown network name gives only
        /// the Global part.
        /// </summary>
        private void UpdateFav(string net)
        {
            ButtonChan.DropDownItems.Clear();
            bool hasNetChans = false;
            ToolStripMenuItem it;
            if (Data.Net.Network.Exists(net))
            {
                foreach (Data.Net.objChan v in Data.Net.Network.GetNet(net).Chan)
                {
                    hasNetChans = true;
                    it = new ToolStripMenuItem(v.Chan, Data.Theme.Theme.Image.Chan);
                    it.Click += new System.EventHandler(Channel_Click);
                    ButtonChan.DropDownItems.Add(it);
                }
            }
            if (hasNetChans && Data.Net.Network.Chan.Count > 0)
            {
                ToolStripSeparator _sep = new ToolStripSeparator();
                ButtonChan.DropDownItems.Add(_sep);
            }
            if (Data.Net.Network.Chan.Count > 0)
            {
                ToolStripMenuItem _glob = new ToolStripMenuItem("Global");

                foreach (Data.Net.objChan v in Data.Net.Network.Chan)
                {
                    it = new ToolStripMenuItem(v.Chan, Data.Theme.Theme.Image.Chan);
                    it.Click += new System.EventHandler(Channel_Click);
                    _glob.DropDownItems.Add(it);
                }
                ButtonChan.DropDownItems.Add(_glob);
            }

        }
        #endregion

        #region Delegate
        /// <summary>
        /// Signature matches Create so that Create can be passed to Control.Invoke from the
        /// client's event handler.
        /// </summary>
        private delegate void invCreate(string name, UI.WindowType type);
        #endregion

        #region Windows

        /// <summary>
        /// Values of type other than Channel or Query do nothing. A channel window is shown before
        /// it is registered with the client, while a query window is registered first and then
        /// shown.
        /// </summary>
        public void Create(string name, UI.WindowType type)
        {
            // So We're generating new window of name "name" of type "type"
            switch (type)
            {
                case UI.WindowType.Channel:
                    UI.WindowChan wc = new UI.WindowChan(name);
                    // The own user starts as Regular under the client's current nick.
                    wc.Me = new UI.User(active.Nick, UI.UserType.Regular);
                    wc.Form.MdiParent = this;
                    wc.Form.Show();
                    active.WindowAdd(wc);
                    SwitchBarAdd(wc.Button);

                    break;
                case UI.WindowType.Query:
                    UI.WindowQuery wq = new UI.WindowQuery(name);

                    active.WindowAdd(wq);
                    wq.Form.MdiParent = this;
                    wq.Form.Show();
                    SwitchBarAdd(wq.Button);

                    break;
            }
        }
        #endregion
        #endregion

        #region Events
        #region Generic
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close out networks 
            e.Cancel = false;
            if (active != null)
            {
                active.Close();
            }
            Data.Net.Network.Save();

        }
        #endregion
        #region Click
        void edit_Click(object sender, EventArgs e)
        {
            if (_confNet != null)
            {
                _confNet.ShowDialog();
            }
            else
            {
                _confNet = new Data.ConfNet();
                _confNet.ShowDialog();
            }
            // ShowDialog is modal, so this rebuild runs only after the editor closes and picks up
            // any changes to the network list.
            UpdateNetworks();
        }
        void Network_Click(object sender, EventArgs e)
        {
            RequestConnect(sender.ToString());
        }
        #endregion

        #region GUI Events

        /// <summary>
        /// Only the main part of the split button opens the channel dialog; after it closes the
        /// favourites are rebuilt for the connected network, or from the global list when there is
        /// no client.
        /// </summary>
        private void ButtonChan_ButtonClick(object sender, EventArgs e)
        {
            if (_confChan != null)
            {
                _confChan.ShowDialog();
            }
            else
            {
                _confChan = new UI.Forms.ConfChan();
                _confChan.ShowDialog();
            }
            if (active != null)
            {
                UpdateFav(active.Net.Name);
            }
            else
            {
                UpdateFav();
            }
        }

        private void Channel_Click(object sender, EventArgs e)
        {
            if (active != null)
            {
                // The channel name comes from the clicked menu item's text; clicks without a
                // connection are ignored.
                active.Join(new Data.Net.objChan(sender.ToString()));
            }
        }

        /// <summary>
        /// CheckOnClick flips the menu check on its own, and this flips visibility; both start
        /// true, so they stay matched.
        /// </summary>
        private void toolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Toolbar.Visible)
            {
                Toolbar.Visible = false;
            }
            else
            {
                Toolbar.Visible = true;
            }
        }

        private void switchbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SwitchBar.Visible)
            {
                SwitchBar.Visible = false;
            }
            else
            {
                SwitchBar.Visible = true;
            }
        }

        #endregion
        #region Client
        void active_OnWindow(string name, UI.WindowType type)
        {
            try
            {
                // Invoke runs Create on the UI thread and waits for it to finish before returning.
                Invoke(new invCreate(Create), new object[] { name, type });
            }
            catch 
            {
                Console.WriteLine("Strange!");
            }
        }

        void active_OnDisconnected()
        {
            ButtonConnect.Image = Data.Theme.Theme.Image.ConnectionNo;
        }

        void active_OnConnected(string net)
        {
            ButtonConnect.Image = Data.Theme.Theme.Image.ConnectionYes;
            // Once connected, the Favorites menu shows this network's channels ahead of the global
            // ones.
            UpdateFav(net);
        }
        #endregion
        #endregion
    }
}

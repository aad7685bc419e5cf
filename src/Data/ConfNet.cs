using System;
using System.Drawing;
using System.Windows.Forms;
using Nirc.Data.Net;

namespace Nirc.Data
{
    /// <summary>
    /// Edits the network profiles in Network.Net. One instance is reused, so the list is rebuilt
    /// each time the dialog is shown.
    /// </summary>
    public class ConfNet : Form
    {
        private ListBox _list;
        private PropertyGrid _grid;
        private TextBox _newName;
        private Button _add;
        private Button _remove;
        private Button _close;

        public ConfNet()
        {
            init();
        }

        private void init()
        {
            _list = new ListBox();
            _grid = new PropertyGrid();
            _newName = new TextBox();
            _add = new Button();
            _remove = new Button();
            _close = new Button();

            _list.Name = "List";
            _list.Location = new Point(10, 10);
            _list.Size = new Size(160, 396);
            _list.IntegralHeight = false;
            _list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _list.SelectedIndexChanged += new EventHandler(_list_SelectedIndexChanged);
            _newName.Name = "NewName";
            _newName.Location = new Point(10, 414);
            _newName.Width = 160;
            _newName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _add.Name = "Add";
            _add.Text = "Add";
            _add.Location = new Point(10, 442);
            _add.Width = 76;
            _add.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _add.Click += new EventHandler(_add_Click);
            _remove.Name = "Remove";
            _remove.Text = "Remove";
            _remove.Location = new Point(94, 442);
            _remove.Width = 76;
            _remove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _remove.Click += new EventHandler(_remove_Click);
            _grid.Name = "Grid";
            _grid.Location = new Point(180, 10);
            _grid.Size = new Size(370, 426);
            _grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _grid.PropertyValueChanged += new PropertyValueChangedEventHandler(_grid_PropertyValueChanged);
            _close.Text = "Close";
            _close.Location = new Point(475, 442);
            _close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _close.DialogResult = DialogResult.OK;

            this.Text = "Networks";
            this.ClientSize = new Size(560, 476);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = _add;
            this.CancelButton = _close;
            this.VisibleChanged += new EventHandler(ConfNet_VisibleChanged);
            this.Controls.AddRange(new Control[] { _list, _newName, _add, _remove, _grid, _close });
            Fill(null);
        }

        /// <summary>
        /// Rebuilds the list from Network.Net, keeping the chosen profile when it still exists.
        /// List items are in the same order as Network.Net, so an index picks the profile.
        /// </summary>
        private void Fill(string select)
        {
            _list.Items.Clear();
            if (Network.Net != null)
            {
                foreach (objNet n in Network.Net)
                {
                    _list.Items.Add(n.Name);
                }
            }
            int i = select != null ? _list.Items.IndexOf(select) : -1;
            if (i < 0 && _list.Items.Count > 0)
            {
                i = 0;
            }
            _list.SelectedIndex = i;
            _grid.SelectedObject = i >= 0 ? Network.Net[i] : null;
        }

        /// <summary>
        /// The grid's collection editor adds through IList.Add, which lets in servers without a
        /// host and channels without a name; they are dropped when the dialog closes.
        /// </summary>
        private void Prune()
        {
            if (Network.Net != null)
            {
                foreach (objNet n in Network.Net)
                {
                    for (int i = n.Serv.Count - 1; i >= 0; i--)
                    {
                        if (n.Serv[i] == null || n.Serv[i].Host == null || n.Serv[i].Host.Trim() == "")
                        {
                            n.Serv.RemoveAt(i);
                        }
                    }
                    for (int i = n.Chan.Count - 1; i >= 0; i--)
                    {
                        if (n.Chan[i] == null || n.Chan[i].Chan == null || n.Chan[i].Chan.Trim() == "")
                        {
                            n.Chan.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Why a profile may not take this name, or null when it may. A rename may keep its own name
        /// in another case.
        /// </summary>
        private string Refuse(string name, string old)
        {
            if (name == null || name.Trim() == "")
            {
                return "Type a name for the network.";
            }
            if (Network.Exists(name) && (old == null || !name.Equals(old, StringComparison.OrdinalIgnoreCase)))
            {
                return "A network named \"" + name + "\" already exists.";
            }
            return null;
        }

        #region Events

        private void ConfNet_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                Fill(_list.SelectedItem as string);
            }
            else
            {
                Prune();
            }
        }

        private void _list_SelectedIndexChanged(object sender, EventArgs e)
        {
            _grid.SelectedObject = _list.SelectedIndex >= 0 ? Network.Net[_list.SelectedIndex] : null;
        }

        private void _add_Click(object sender, EventArgs e)
        {
            string name = _newName.Text.Trim();
            string why = Refuse(name, null);
            if (why != null)
            {
                MessageBox.Show(this, why, "Networks", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Network.Net.Add(new objNet(name));
            _newName.Text = "";
            Fill(name);
        }

        private void _remove_Click(object sender, EventArgs e)
        {
            int i = _list.SelectedIndex;
            if (i >= 0)
            {
                Network.Net.RemoveAt(i);
                Fill(null);
            }
        }

        /// <summary>
        /// A rename in the grid is held to the same rules as Add, else the old name comes back.
        /// The list still holds the old name; Mono's OldValue already gives the new one.
        /// </summary>
        private void _grid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            objNet net = _grid.SelectedObject as objNet;
            int i = _list.SelectedIndex;
            if (net != null && i >= 0 && e.ChangedItem.PropertyDescriptor != null && e.ChangedItem.PropertyDescriptor.Name == "Name")
            {
                string old = (string)_list.Items[i];
                string why = Refuse(net.Name, old);
                if (why != null)
                {
                    net.Name = old;
                    _grid.Refresh();
                    MessageBox.Show(this, why, "Networks", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                _list.Items[i] = net.Name;
            }
        }

        #endregion
    }
}

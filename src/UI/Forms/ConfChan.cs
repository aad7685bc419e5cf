using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Nirc.Data.Net;
using Nirc.UI.Context;

namespace Nirc.UI.Forms
{
    /// <summary>
    /// Edits the favourite channels: the global ones in Network.Chan and each profile's own. One
    /// instance is reused, so the tree is rebuilt each time the dialog is shown.
    /// </summary>
    public class ConfChan : Form
    {
        private TreeView _tree;
        private ContextChanAdd _menuAdd;
        private ContextChanEdit _menuEdit;
        private Button _close;

        public ConfChan()
        {
            init();
        }

        private void init()
        {
            _tree = new TreeView();
            _menuAdd = new ContextChanAdd();
            _menuEdit = new ContextChanEdit();
            _close = new Button();

            _tree.Name = "Tree";
            _tree.Location = new Point(10, 10);
            _tree.Size = new Size(240, 270);
            _tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _tree.HideSelection = false;
            _tree.LabelEdit = true;
            _tree.NodeMouseClick += new TreeNodeMouseClickEventHandler(_tree_NodeMouseClick);
            _tree.BeforeLabelEdit += new NodeLabelEditEventHandler(_tree_BeforeLabelEdit);
            _tree.AfterLabelEdit += new NodeLabelEditEventHandler(_tree_AfterLabelEdit);
            _menuAdd.OnText += new ContextChanAdd.eOnText(_menuAdd_OnText);
            _menuEdit.OnEdit += new ContextChanEdit.eOnEdit(_menuEdit_OnEdit);
            _menuEdit.OnDelete += new ContextChanEdit.eOnDelete(_menuEdit_OnDelete);
            _close.Text = "Close";
            _close.Location = new Point(175, 288);
            _close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _close.DialogResult = DialogResult.OK;

            this.Text = "Favorites";
            this.ClientSize = new Size(260, 320);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.VisibleChanged += new EventHandler(ConfChan_VisibleChanged);
            this.Controls.AddRange(new Control[] { _tree, _close });
            Fill();
        }

        /// <summary>
        /// Group nodes carry their ChanCollection in Tag, channel nodes their objChan.
        /// </summary>
        private void Fill()
        {
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            AddGroup("Global", Network.Chan);
            if (Network.Net != null)
            {
                foreach (objNet n in Network.Net)
                {
                    AddGroup(n.Name, n.Chan);
                }
            }
            _tree.ExpandAll();
            _tree.EndUpdate();
        }

        private void AddGroup(string text, ChanCollection chans)
        {
            TreeNode group = new TreeNode(text);
            group.Tag = chans;
            group.ContextMenuStrip = _menuAdd;
            if (chans != null)
            {
                foreach (objChan c in chans)
                {
                    AddChan(group, c);
                }
            }
            _tree.Nodes.Add(group);
        }

        private TreeNode AddChan(TreeNode group, objChan chan)
        {
            TreeNode node = new TreeNode(chan.Chan);
            node.Tag = chan;
            node.ContextMenuStrip = _menuEdit;
            group.Nodes.Add(node);
            return node;
        }

        #region Events

        private void ConfChan_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                Fill();
            }
        }

        /// <summary>
        /// The menus act on the selected node, so a right-click selects first.
        /// </summary>
        private void _tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _tree.SelectedNode = e.Node;
            }
        }

        private void _menuAdd_OnText(string chan)
        {
            TreeNode group = _tree.SelectedNode;
            chan = chan.Trim();
            // The box starts with "#", so a bare "#" is a click on Add with nothing typed.
            if (group != null && group.Tag is ChanCollection && chan != "" && chan != "#")
            {
                objChan c = new objChan(chan);
                ((ChanCollection)group.Tag).Add(c);
                group.Expand();
                _tree.SelectedNode = AddChan(group, c);
            }
        }

        private void _menuEdit_OnEdit()
        {
            TreeNode node = _tree.SelectedNode;
            if (node != null && node.Tag is objChan)
            {
                node.BeginEdit();
            }
        }

        /// <summary>
        /// Removes this very entry; ChanCollection.Remove(name) would drop every same-named one.
        /// </summary>
        private void _menuEdit_OnDelete()
        {
            TreeNode node = _tree.SelectedNode;
            if (node != null && node.Tag is objChan && node.Parent != null)
            {
                ((IList)node.Parent.Tag).Remove(node.Tag);
                node.Remove();
            }
        }

        /// <summary>
        /// Only channel names are edited in place, not the group names.
        /// </summary>
        private void _tree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!(e.Node.Tag is objChan))
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Label is null when the text was left unchanged; an empty name is refused. The edit is
        /// always cancelled and the node shows the trimmed name instead.
        /// </summary>
        private void _tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            objChan c = e.Node.Tag as objChan;
            e.CancelEdit = true;
            if (c != null && e.Label != null && e.Label.Trim() != "" && e.Label.Trim() != "#")
            {
                c.Chan = e.Label.Trim();
                e.Node.Text = c.Chan;
            }
        }

        #endregion
    }
}

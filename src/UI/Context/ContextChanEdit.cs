/*
 * Context menu for an existing channel entry that turns item clicks into events without arguments:
 * Edit raises OnEdit and Delete raises OnDelete. The events carry no channel, so the subscriber
 * must know which entry the menu was opened for.
 */
using System;
using System.Windows.Forms;

namespace Nirc.UI.Context
{
    public class ContextChanEdit :ContextMenuStrip
    {
        private ToolStripMenuItem _edit;
        private ToolStripMenuItem _delete;
        private ToolStripMenuItem _join;

        public delegate void eOnDelete();
        public delegate void eOnEdit();
        public delegate void eOnJoin();

        public event eOnDelete OnDelete;
        public event eOnEdit OnEdit;
        public event eOnJoin OnJoin;

        public ContextChanEdit()
        {
            initContext();
        }

        private void initContext()
        {
            // The icons come from the shared theme images, which Program.Main loads through
            // Theme.Read before any form is created.
            _edit = new ToolStripMenuItem("Edit", Nirc.Data.Theme.Theme.Image.CellEdit);
            _join = new ToolStripMenuItem("Join",Nirc.Data.Theme.Theme.Image.Join);
            _delete = new ToolStripMenuItem("Delete",Nirc.Data.Theme.Theme.Image.Cancel);
            _edit.Click+=new EventHandler(_edit_Click);
            _delete.Click+=new EventHandler(_delete_Click);
            _join.Click += new EventHandler(_join_Click);
            this.Items.Add(_edit);
            this.Items.Add(_delete);
        }

        private void _join_Click(Object sender,EventArgs e)
        {
            fireOnJoin();
        }

        private void _delete_Click(Object sender, EventArgs e)
        {
            fireOnDelete();
        }

        private void _edit_Click(Object sender, EventArgs e)
        {
            fireOnEdit();
        }

        private void fireOnEdit()
        {
            // Each fire method checks for a null delegate first, so clicking an item with no
            // subscriber does nothing and does not throw.
            if(OnEdit != null)
            {
                OnEdit();
            }
        }

        private void fireOnDelete()
        {
            if (OnDelete != null)
            {
                OnDelete();
            }
        }

        private void fireOnJoin()
        {
            if (OnJoin != null)
            {
                OnJoin();
            }
        }
    }
}

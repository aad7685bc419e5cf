/*
 * Adds one global channel and one channel of the network through the favourites editor. A timer,
 * started before the button click, does the editing while the dialog is up. The test then checks
 * where each channel is stored, how the favourites menu lists them, and that clicking an entry
 * joins the channel.
 */
using System.Windows.Forms;
using Nirc.Data.Net;
using Nirc.UI;
using Xunit;

namespace Nirc.Tests
{
    public class FavoriteTests
    {
        [Fact]
        public void ChannelsAddedInTheEditorAreListedAndAClickJoins()
        {
            string nick = Env.Unique("n");
            string global = Env.Unique("#g");
            string own = Env.Unique("#o");
            Env.Start(Env.Profile("Local", nick, "Real Name", null));
            Main main = Env.Open();
            try
            {
                Client client = Env.Connect(main, "Local");
                Timer timer = new Timer();
                timer.Interval = 100;
                // The timer fires every 100 ms until the dialog exists and is visible, and stops
                // itself so the editing runs only once.
                timer.Tick += delegate
                {
                    UI.Forms.ConfChan dialog = Env.Field<UI.Forms.ConfChan>(main, "_confChan");
                    if (dialog == null || !dialog.Visible) return;
                    timer.Stop();
                    TreeView tree = (TreeView)dialog.Controls.Find("Tree", true)[0];
                    // Node 0 is the global group and node 1 the network's own group, as the
                    // assertions below confirm.
                    Add(tree, tree.Nodes[0], global);
                    Add(tree, tree.Nodes[1], own);
                    dialog.Close();
                };
                timer.Start();
                ToolStripSplitButton favorites = Env.Field<ToolStripSplitButton>(main, "ButtonChan");
                favorites.PerformButtonClick();

                Assert.True(Network.Chan.Exists(global));
                Assert.True(Network.GetNet("Local").Chan.Exists(own));
                Assert.False(Network.Chan.Exists(own));
                ToolStripItemCollection items = favorites.DropDownItems;
                // The network's own channels come first, and the global ones come last under a
                // "Global" submenu.
                Assert.Equal(own, items[0].Text);
                ToolStripMenuItem glob = (ToolStripMenuItem)items[items.Count - 1];
                Assert.Equal("Global", glob.Text);
                Assert.Equal(global, glob.DropDownItems[0].Text);

                items[0].PerformClick();
                Assert.True(Env.Pump(delegate { return Env.Chan(client, own) != null; }));
            }
            finally
            {
                main.Close();
            }
        }

        /// <summary>
        /// Types the name into the group's add menu and clicks Add.
        /// </summary>
        private static void Add(TreeView tree, TreeNode group, string chan)
        {
            tree.SelectedNode = group;
            ContextMenuStrip menu = group.ContextMenuStrip;
            // The first menu entry takes the channel name and the second adds it.
            menu.Items[0].Text = chan;
            menu.Items[1].PerformClick();
        }
    }
}

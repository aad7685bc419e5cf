/*
 * Drives the member list's right-click menu against a live channel. It checks that Op and Ban send
 * the matching MODE lines and that a double-click opens a query only for a selected member. It
 * also checks that Op still targets a member renamed to another member's nick extended. The last
 * test builds ContextUser menus directly to check which rights are offered for each rank.
 */
using System.Windows.Forms;
using Nirc.UI;
using Nirc.UI.Context;
using Xunit;

namespace Nirc.Tests
{
    public class UserMenuTests
    {
        [Fact]
        public void OpAndBanReachTheServerAndADoubleClickOpensAQuery()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            Env.Start(Env.Profile("Local", nick, "Real Name", chan));
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    // The peer creates the channel and holds op, then ops us and deops itself, so
                    // we can use the menu on it.
                    peer.Join(chan);
                    Client client = Env.Joined(main, chan);
                    WindowChan w = Env.Chan(client, chan);
                    peer.Send("MODE " + chan + " +o " + nick);
                    peer.Send("MODE " + chan + " -o " + peer.Nick);
                    ListView list = Env.Field<ListView>(w, "_list");
                    // Members are grouped under headers by rank, so the peer sits under "Regular"
                    // once deopped.
                    Assert.True(Env.Pump(delegate { return w.Me.Type == UserType.Op && list.FindItemWithText(peer.Nick) != null && list.FindItemWithText(peer.Nick).Group.Header == "Regular"; }));
                    list.FindItemWithText(peer.Nick).Selected = true;
                    Click(list, "Op");
                    peer.WaitFor("MODE " + chan + " +o " + peer.Nick);
                    // The peer moves under "Op" only after the server echoes the mode back.
                    Assert.True(Env.Pump(delegate { return list.FindItemWithText(peer.Nick).Group.Header == "Op"; }));
                    list.FindItemWithText(peer.Nick).Selected = true;
                    Click(list, "Ban");
                    // A ban on a member is sent with the mask nick!*@*.
                    peer.WaitFor("MODE " + chan + " +b " + peer.Nick + "!*@*");

                    // With nothing selected, a right-click and a double-click must not open a
                    // query.
                    list.SelectedItems.Clear();
                    Env.Call(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
                    Env.Call(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0));
                    Assert.Null(Env.Query(client, peer.Nick));
                    list.FindItemWithText(peer.Nick).Selected = true;
                    Env.Call(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0));
                    Assert.True(Env.Pump(delegate { return Env.Query(client, peer.Nick) != null; }));
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void InAChannelWeCreateTheMenuOpsAMemberByItsNewNick()
        {
            string chan = Env.Unique("#c");
            Env.Start(Env.Profile("Local", Env.Unique("n"), "Real Name", chan));
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    WindowChan w = Env.Chan(Env.Joined(main, chan), chan);
                    // We create the channel, so the server makes us op.
                    Assert.True(Env.Pump(delegate { return w.Me.Type == UserType.Op; }));
                    peer.Join(chan);
                    ListView list = Env.Field<ListView>(w, "_list");
                    string renamed;
                    // The member renamed to another's nick and more keeps its place when that other leaves.
                    using (Peer other = new Peer(Env.Unique("r")))
                    {
                        other.Join(chan);
                        // The new nick starts with the other member's nick, and
                        // ListView.FindItemWithText matches by prefix.
                        renamed = other.Nick + "x";
                        peer.Send("NICK " + renamed);
                        Assert.True(Env.Pump(delegate { return list.FindItemWithText(renamed) != null; }));
                        other.Send("PART " + chan);
                        // Two members remain: us and the renamed peer.
                        Assert.True(Env.Pump(delegate { return Env.Members(w).Count == 2; }));
                    }
                    Assert.NotNull(list.FindItemWithText(renamed));
                    list.FindItemWithText(renamed).Selected = true;
                    Click(list, "Op");
                    peer.WaitFor("MODE " + chan + " +o " + renamed);
                }
                finally
                {
                    main.Close();
                }
            }
        }

        /// <summary>
        /// Right-clicks the selected member and clicks the Control entry named.
        /// </summary>
        private static void Click(ListView list, string entry)
        {
            Env.Call(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
            ContextUser menu = Env.Field<ContextUser>(list, "_con");
            // Items[4] is the Control submenu, whose entries are matched by their text.
            foreach (ToolStripItem it in ((ToolStripMenuItem)menu.Items[4]).DropDownItems)
                if (it.Text == entry) it.PerformClick();
            // The menu is closed so it does not stay open for the next step.
            menu.Close();
        }

        [Fact]
        public void ControlOffersTheRightsByRankAndOnlyToAnOp()
        {
            Env.Start(null);
            User op = new User("me", UserType.Op);
            // A member with no rank is offered Op and Voice; the empty slot separates the rights
            // from Kick and Ban.
            Assert.Equal(new[] { "Op", "Voice", "", "Kick", "Ban" }, Entries(new ContextUser(new User("a"), op)));
            // A member with both prefixes, "@+", is offered Deop and Devoice.
            Assert.Equal(new[] { "Deop", "Devoice", "", "Kick", "Ban" }, Entries(new ContextUser(new User("@+a"), op)));
            Assert.Equal(new[] { "Op", "Devoice", "", "Kick", "Ban" }, Entries(new ContextUser(new User("+a"), op)));
            // For a Voice user the Control submenu is disabled, so only an op can use it.
            Assert.False(new ContextUser(new User("a"), new User("me", UserType.Voice)).Items[4].Enabled);
        }

        private static string[] Entries(ContextUser menu)
        {
            ToolStripItemCollection items = ((ToolStripMenuItem)menu.Items[4]).DropDownItems;
            string[] texts = new string[items.Count];
            // A null text counts as empty, so the blank slot between the rights and Kick can be
            // compared.
            for (int i = 0; i < items.Count; i++) texts[i] = items[i].Text ?? "";
            return texts;
        }
    }
}

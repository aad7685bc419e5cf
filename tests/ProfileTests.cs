/*
 * Round-trips the stored profiles through a save and a read, and checks that a profile added in
 * the network editor appears in the connection menu. The editor test fills the dialog from a timer
 * while the dialog is up, as the favourites test does.
 */
using System.Windows.Forms;
using Nirc.Data.Net;
using Xunit;

namespace Nirc.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void AProfileComesBackIdenticalAfterSaveAndReadWithoutHostlessServers()
        {
            // The server n1 has only a port and no host, so it must be dropped on reading; n0 and
            // n2 remain.
            Env.Start("<?xml version=\"1.0\" encoding=\"utf-8\"?><Root><Networks><Net1>"
                + "<Serv><n0><Host>irc.one</Host><Port>7000</Port><User>u</User><Pass>p</Pass></n0><n1><Port>1</Port></n1><n2><Host>irc.two</Host></n2></Serv>"
                + "<Chan><n0><Chan>#a</Chan><Auto>True</Auto></n0><n1><Chan>#b</Chan><Auto>False</Auto></n1></Chan>"
                + "<Conf><Nick>nick</Nick><Nock>nock</Nock><Name>Real Name</Name><HideJoin>True</HideJoin><HidePart>False</HidePart></Conf>"
                + "<Stat><Connected>7</Connected></Stat></Net1></Networks><Chan><n0><Chan>#global</Chan><Auto>False</Auto></n0></Chan></Root>");
            // The name holds a space and starts with a digit, so it could not be an XML element
            // name as it stands.
            Network.Net.Add(new objNet("2nd Net"));
            Network.Save();
            Network.Read();
            Assert.NotNull(Network.GetNet("2nd Net"));
            objNet n = Network.GetNet("Net1");
            Assert.Equal(2, n.Serv.Count);
            Assert.Equal("irc.one", n.Serv[0].Host);
            // The port stays a string.
            Assert.Equal("7000", n.Serv[0].Port);
            Assert.Equal("u", n.Serv[0].User);
            Assert.Equal("p", n.Serv[0].Pass);
            Assert.Equal("irc.two", n.Serv[1].Host);
            Assert.Equal(2, n.Chan.Count);
            Assert.True(n.Chan["#a"].AutoJoin);
            Assert.False(n.Chan["#b"].AutoJoin);
            Assert.Equal("nick", n.Nick);
            Assert.Equal("nock", n.Nock);
            Assert.Equal("Real Name", n.RealName);
            Assert.True(n.HideJoin);
            Assert.False(n.HidePart);
            Assert.Equal(7, n.Connected);
            // The global channel list under Root is kept apart from each network's own list.
            Assert.Equal("#global", Network.Chan[0].Chan);
        }

        [Fact]
        public void TheEditorAddsAProfileThatTheConnectionMenuLists()
        {
            Env.Start(null);
            Main main = Env.Open();
            try
            {
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    Data.ConfNet dialog = Env.Field<Data.ConfNet>(main, "_confNet");
                    if (dialog == null || !dialog.Visible) return;
                    timer.Stop();
                    dialog.Controls.Find("NewName", true)[0].Text = "My Net";
                    ((Button)dialog.Controls.Find("Add", true)[0]).PerformClick();
                    dialog.Close();
                };
                timer.Start();
                ToolStripDropDownButton connect = Env.Field<ToolStripDropDownButton>(main, "ButtonConnect");
                // The last entry of the connect menu opens the network editor.
                connect.DropDownItems[connect.DropDownItems.Count - 1].PerformClick();
                Assert.True(Network.Exists("My Net"));
                // There were no profiles before, so the new one is the first entry.
                Assert.Equal("My Net", connect.DropDownItems[0].Text);
            }
            finally
            {
                main.Close();
            }
        }
    }
}

/*
 * Checks connecting through a saved profile. One test connects, registers, joins the profile's
 * channel and counts the connection, then checks that /server tears everything down and
 * reconnects. The other uses a profile without a real name, so a login window opens, and its
 * Cancel must leave the client disconnected with its status window closed.
 */
using System.Windows.Forms;
using Nirc.UI;
using Nirc.UI.Forms;
using Xunit;

namespace Nirc.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void SavedLoginRegistersJoinsTheProfileChannelAndCountsTheConnection()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            Env.Start(Env.Profile("Local", nick, "Real Name", chan));
            Main main = Env.Open();
            try
            {
                Client client = Env.Connect(main, "Local");
                Assert.True(Env.Pump(delegate { return Env.Chan(client, chan) != null && Env.Members(Env.Chan(client, chan)).Count == 1; }));
                Assert.Equal(nick, Env.Members(Env.Chan(client, chan))[0].Text);
                // The count after this first connection; the reconnect further down must raise it
                // by exactly one.
                Assert.Equal(4, client.Net.Connected);
                Assert.Same(Data.Theme.Theme.Image.ConnectionYes, Env.Field<ToolStripDropDownButton>(main, "ButtonConnect").Image);

                // /server ends the connection and closes its windows, then connects and joins anew.
                string other = Env.Unique("#c");
                // A second channel lets the test see that /server closes every channel window, not
                // only the one it was typed in.
                Env.Type(client.Status.Text, "/join " + other);
                Assert.True(Env.Pump(delegate { return Env.Chan(client, other) != null; }));
                WindowChan w = Env.Chan(client, chan);
                Env.Type(w.Text, "/server 127.0.0.1");
                // This is checked without pumping, so the windows are already closed when typing
                // returns.
                Assert.True(w.Form.IsDisposed && Env.Chan(client, other) == null);
                // After reconnecting, only the profile's channel is joined again, with ourselves
                // as its one member.
                Assert.True(Env.Pump(delegate { return Env.Chan(client, chan) != null && Env.Members(Env.Chan(client, chan)).Count == 1; }));
                Assert.Equal(5, client.Net.Connected);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void WithoutARealNameTheLoginWindowAsksAndCancelDisconnects()
        {
            // Both the real name and the channel are null.
            Env.Start(Env.Profile("Local", Env.Unique("n"), null, null));
            Main main = Env.Open();
            try
            {
                Env.Field<ToolStripDropDownButton>(main, "ButtonConnect").DropDownItems[0].PerformClick();
                Client client = Env.Field<Client>(main, "active");
                Assert.True(Env.Pump(delegate { return Env.Field<LoginWindow>(client, "_login") != null; }));
                LoginWindow login = Env.Field<LoginWindow>(client, "_login");
                // The Cancel button is found by its text.
                foreach (Control c in login.Controls)
                    if (c.Text == "Cancel") ((Button)c).PerformClick();
                Meebey.SmartIrc4net.IrcClient irc = Env.Field<Meebey.SmartIrc4net.IrcClient>(client, "_irc");
                Assert.True(Env.Pump(delegate { return !irc.IsConnected && client.Status.Form.IsDisposed; }));
                // The toolbar image goes back to ConnectionNo once the connection is dropped.
                Assert.Same(Data.Theme.Theme.Image.ConnectionNo, Env.Field<ToolStripDropDownButton>(main, "ButtonConnect").Image);
            }
            finally
            {
                main.Close();
            }
        }
    }
}

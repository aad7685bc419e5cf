/*
 * Drives the application through Env helpers and a Peer to check what closing a window does. One
 * test joins a channel the peer is also in, closes that channel's window, and waits for the peer
 * to see this nick part it. The other calls the status window's closing handler directly, then
 * closes the main window and reads the saved network file.
 */
using System.IO;
using System.Windows.Forms;
using Nirc.UI;
using Xunit;

namespace Nirc.Tests
{
    public class WindowTests
    {
        [Fact]
        public void ClosingAChannelWindowLeavesTheChannel()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            Env.Start(Env.Profile("Local", nick, "Real Name", chan));
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    peer.Join(chan);
                    Client client = Env.Joined(main, chan);
                    Env.Chan(client, chan).Form.Close();
                    peer.WaitFor(":" + nick + "!");
                    peer.WaitFor("PART " + chan);
                    Assert.False(client.WindowExists(chan));
                }
                finally
                {
                    // This runs even when a wait or an assertion fails, so the main window is
                    // always closed.
                    main.Close();
                }
            }
        }

        [Fact]
        public void ClosingTheMainWindowWhileConnectedSavesTheNewCount()
        {
            string dir = Env.Start(Env.Profile("Local", Env.Unique("n"), "Real Name", null));
            Main main = Env.Open();
            Client client = Env.Connect(main, "Local");
            // Only the user's own close is refused by the status window.
            FormClosingEventArgs exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            FormClosingEventArgs user = new FormClosingEventArgs(CloseReason.UserClosing, false);
            // Env.Call invokes the handler by name, with the status form as the sender and each
            // prepared event args.
            Env.Call(client.Status, "Form_FormClosing", client.Status.Form, exit);
            Env.Call(client.Status, "Form_FormClosing", client.Status.Form, user);
            Assert.False(exit.Cancel);
            Assert.True(user.Cancel);
            main.Close();
            Assert.Contains("<Connected>4</Connected>", File.ReadAllText(dir + Data.Path.NetworkFile));
        }
    }
}

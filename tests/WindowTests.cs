using System.IO;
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
                    main.Close();
                }
            }
        }

        [Fact]
        public void ClosingTheMainWindowWhileConnectedSavesTheNewCount()
        {
            string dir = Env.Start(Env.Profile("Local", Env.Unique("n"), "Real Name", null));
            Main main = Env.Open();
            Env.Connect(main, "Local");
            main.Close();
            Assert.Contains("<Connected>4</Connected>", File.ReadAllText(dir + Data.Path.NetworkFile));
        }
    }
}

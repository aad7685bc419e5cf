/*
 * Two tests of the input line. One walks a whole session typed into the status, channel and query
 * windows, from connecting through registering, joining and talking, and checks both what a second
 * client receives and what the windows show. The other feeds a bare TextControl and checks which
 * typed lines raise its events and which raise nothing.
 */
using System.Collections.Generic;
using Nirc.IRC;
using Nirc.UI;
using Nirc.UI.Controls;
using Xunit;

namespace Nirc.Tests
{
    public class CommandTests
    {
        [Fact]
        public void ServerLoginJoinThenTalkAndOpenAQuery()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            // The only network has empty sections, so the test itself types the server, the login
            // and the join.
            Env.Start("<?xml version=\"1.0\" encoding=\"utf-8\"?><Root><Networks><Bare><Serv /><Chan /><Conf /><Stat /></Bare></Networks><Chan /></Root>");
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    // The peer is in the channel before we join, so it receives the lines we send
                    // there.
                    peer.Join(chan);
                    // The first entry of the connect menu is the one network defined above.
                    Env.Field<System.Windows.Forms.ToolStripDropDownButton>(main, "ButtonConnect").DropDownItems[0].PerformClick();
                    Client client = Env.Field<Client>(main, "active");
                    Meebey.SmartIrc4net.IrcClient irc = Env.Field<Meebey.SmartIrc4net.IrcClient>(client, "_irc");
                    Env.Type(client.Status.Text, "/server 127.0.0.1");
                    // The server answers asynchronously, so each step pumps until the client's
                    // state changes before the next line is typed.
                    Assert.True(Env.Pump(delegate { return irc.IsConnected; }));
                    Env.Type(client.Status.Text, "/login " + nick + " Real Name");
                    Assert.True(Env.Pump(delegate { return irc.IsRegistered; }));
                    Env.Type(client.Status.Text, "/join " + chan);
                    Assert.True(Env.Pump(delegate { return Env.Chan(client, chan) != null; }));
                    WindowChan w = Env.Chan(client, chan);

                    Env.Type(w.Text, "hello there");
                    Env.Type(w.Text, "/me waves");
                    peer.WaitFor(":" + nick + "!");
                    peer.WaitFor("PRIVMSG " + chan + " :hello there");
                    peer.WaitFor("PRIVMSG " + chan + " :\u0001ACTION waves\u0001");
                    // The window's HTML escapes angle brackets, so our own line shows as
                    // &lt;nick&gt;.
                    Assert.Contains("&lt;" + nick + "&gt; hello there", Env.Html(w));
                    Assert.Contains("* " + nick + " waves", Env.Html(w));

                    Env.Type(w.Text, "/query " + peer.Nick);
                    Assert.True(Env.Pump(delegate { return Env.Query(client, peer.Nick) != null; }));
                    Env.Type(Env.Query(client, peer.Nick).Text, "/me grins");
                    peer.WaitFor("PRIVMSG " + peer.Nick + " :\u0001ACTION grins\u0001");
                    Assert.Contains("* " + nick + " grins", Env.Html(Env.Query(client, peer.Nick)));
                    Env.Type(Env.Query(client, peer.Nick).Text, "/notice psst");
                    peer.WaitFor("NOTICE " + peer.Nick + " :psst");
                    Assert.Contains("-" + nick + "- psst", Env.Html(Env.Query(client, peer.Nick)));
                }
                finally
                {
                    // Closing in finally means a failed assertion does not leave the main window
                    // open for the next test.
                    main.Close();
                }
            }
        }

        [Fact]
        public void TheInputLineSendsNothingEmptyAndSplitsCommands()
        {
            Env.Start(null);
            TextControl text = new TextControl();
            text.WhereTo = "#here";
            List<MessageData> sent = new List<MessageData>();
            string login = null;
            text.OnText += delegate (MessageData m) { sent.Add(m); };
            text.OnLogin += delegate (string n, string r) { login = n + "|" + r; };
            // A join is recorded as null in the same list, so an empty list proves that neither a
            // message nor a join was raised.
            text.OnJoin += delegate (string c) { sent.Add(null); };
            Env.Type(text, "   ");
            Env.Type(text, "/join");
            Env.Type(text, "/msg bob secret words");
            Assert.Empty(sent);
            // The first word becomes the nick and the rest the real name, so "me My Real Name"
            // gives "me|My Real Name".
            Env.Type(text, "/login me My Real Name");
            Assert.Equal("me|My Real Name", login);
            Env.Type(text, "/notice hi");
            Env.Type(text, "plain");
            Assert.Equal(MessageType.Notice, sent[0].Type);
            Assert.Equal("#here", sent[1].WhereTo);
            Assert.Equal(MessageType.Message, sent[1].Type);
            // The line is emptied once it has been sent.
            Assert.Equal("", text.Text);
        }
    }
}

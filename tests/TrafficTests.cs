/*
 * Tests how traffic is shown. Live tests use a peer client to join, talk, quit and kick, then
 * check the member list and the window HTML. One test calls the iText formatters directly to check
 * escaping, bold and rank prefixes.
 */
using Nirc.Data;
using Nirc.UI;
using Xunit;

namespace Nirc.Tests
{
    public class TrafficTests
    {
        [Fact]
        public void AChannelMessageIsShownAndAPrivateMessageOpensAQuery()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            Env.Start(Env.Profile("Local", nick, "Real Name", chan));
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    // Connects through the profile and waits until its channel is joined.
                    Client client = Env.Joined(main, chan);
                    peer.Send("JOIN " + chan);
                    Assert.True(Env.Pump(delegate { return Env.Members(Env.Chan(client, chan)).Count == 2; }));
                    // Markup in a message must reach the window escaped, not rendered.
                    peer.Send("PRIVMSG " + chan + " :hi <b>all</b>");
                    // A private message to our nick opens a query named after the sender.
                    peer.Send("PRIVMSG " + nick + " :psst");
                    Assert.True(Env.Pump(delegate { return Env.Query(client, peer.Nick) != null; }));
                    Assert.Contains("&lt;" + peer.Nick + "&gt; hi &lt;b&gt;all&lt;/b&gt;", Env.Html(Env.Chan(client, chan)));
                    Assert.Contains("&lt;" + peer.Nick + "&gt; psst", Env.Html(Env.Query(client, peer.Nick)));
                    // A quit removes the member from the list and leaves a quit line in the
                    // channel.
                    peer.Send("QUIT :bye");
                    Assert.True(Env.Pump(delegate { return Env.Members(Env.Chan(client, chan)).Count == 1; }));
                    Assert.Contains("* " + peer.Nick + " quit", Env.Html(Env.Chan(client, chan)));
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void LinesEscapeMarkupShowBoldAndTheSendersRank()
        {
            Assert.Equal("<span class=\"text\">a &lt;i&gt; <b>bold</b> &amp; c</span>", iText.OnText("a <i> \u0002bold\u0002 & c"));
            Assert.Contains("&lt;@op&gt; x", iText.OnChannelMessage(new User("@op"), "x"));
            // The rank is drawn from the user's type, so a Voice user named "v" shows as "+v".
            Assert.Contains("* +v waves", iText.OnChannelAction(new User("v", UserType.Voice), "waves"));
            Assert.Contains("-plain- x", iText.OnChannelNotice(new User("plain"), "x"));
        }

        [Fact]
        public void HideJoinDropsTheJoinLineButTheListGainsTheMember()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            // The extra true argument builds a profile that, by the test's name, hides join lines.
            Env.Start(Env.Profile("Local", nick, "Real Name", chan, true));
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    Client client = Env.Joined(main, chan);
                    peer.Send("JOIN " + chan);
                    Assert.True(Env.Pump(delegate { return Env.Members(Env.Chan(client, chan)).Count == 2; }));
                    // The peer is already counted as a member, but no join line was written.
                    Assert.DoesNotContain("joined", Env.Html(Env.Chan(client, chan)));
                }
                finally
                {
                    main.Close();
                }
            }
        }

        [Fact]
        public void AKickOfUsClosesTheChannelWindow()
        {
            string nick = Env.Unique("n");
            string chan = Env.Unique("#c");
            Env.Start(Env.Profile("Local", nick, "Real Name", chan));
            Main main = Env.Open();
            using (Peer peer = new Peer())
            {
                try
                {
                    // The peer joins first and so holds op, which lets it kick us.
                    peer.Join(chan);
                    Client client = Env.Joined(main, chan);
                    WindowChan w = Env.Chan(client, chan);
                    peer.Send("KICK " + chan + " " + nick + " :out");
                    // The kick must both dispose the window and remove the channel from the
                    // client.
                    Assert.True(Env.Pump(delegate { return w.Form.IsDisposed && Env.Chan(client, chan) == null; }));
                }
                finally
                {
                    main.Close();
                }
            }
        }
    }
}

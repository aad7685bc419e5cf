/*
 * Each public method passes every piece of network text through Format and then wraps the finished
 * line with Line. Line's span class names the event kind, such as text, join, mode or msg, so the
 * view can style the kinds differently. Markup around the text, such as the entities around a
 * nick, is written straight into the string and never passes through Format, so it is not escaped
 * twice. Channel events take a User and show its rank through Rank, while query events take a bare
 * nick and show no rank. The class keeps no state.
 */
using System.Net;
using System.Text;
using Nirc.UI;

namespace Nirc.Data
{
    /// <summary>
    /// Turns IRC events into one line of HTML each for the message view. Text from the network is
    /// escaped, and IRC bold (\x02) is shown bold.
    /// </summary>
    public class iText
    {
        public static string OnText(string text)
        {
            // A null text still gives an empty span, because Format turns null into an empty
            // string.
            return Line("text", Format(text));
        }

        public static string OnJoin(string who)
        {
            return Line("join", "* " + Format(who) + " joined");
        }

        public static string OnPart(string who)
        {
            return Line("part", "* " + Format(who) + " left");
        }

        public static string OnKick(string who, string whom)
        {
            // The kicked nick comes first and the kicker last, which is the reverse of the
            // argument order.
            return Line("kick", "* " + Format(whom) + " was kicked by " + Format(who));
        }

        public static string OnQuit(string who)
        {
            return Line("quit", "* " + Format(who) + " quit");
        }

        public static string OnNickChange(string nick, string newNick)
        {
            return Line("nick", "* " + Format(nick) + " is now known as " + Format(newNick));
        }

        public static string OnTopic(string topic)
        {
            return Line("topic", "* Topic is: " + Format(topic));
        }

        public static string OnTopicChange(string who, string topic)
        {
            // This shares the topic class with OnTopic, so a topic shown on join and one changed
            // later look the same in the view.
            return Line("topic", "* " + Format(who) + " changes topic to: " + Format(topic));
        }

        public static string OnOp(string who, User u)
        {
            // u.Nick is read directly, so u must not be null, while a null Nick simply shows as
            // empty. The four rank methods all share the mode class.
            return Line("mode", "* " + Format(who) + " gives op to " + Format(u.Nick));
        }

        public static string OnDeop(string who, User u)
        {
            return Line("mode", "* " + Format(who) + " takes op from " + Format(u.Nick));
        }

        public static string OnVoice(string who, User u)
        {
            return Line("mode", "* " + Format(who) + " gives voice to " + Format(u.Nick));
        }

        public static string OnDevoice(string who, User u)
        {
            return Line("mode", "* " + Format(who) + " takes voice from " + Format(u.Nick));
        }

        public static string OnChannelMessage(User u, string text)
        {
            // For an op u named "bob" and the text "hi", this yields <span
            // class="msg">&lt;@bob&gt; hi</span>, which shows as <@bob> hi.
            return Line("msg", "&lt;" + Rank(u) + "&gt; " + Format(text));
        }

        public static string OnChannelAction(User u, string text)
        {
            return Line("action", "* " + Rank(u) + " " + Format(text));
        }

        public static string OnChannelNotice(User u, string text)
        {
            return Line("notice", "-" + Rank(u) + "- " + Format(text));
        }

        public static string OnQueryMessage(string nick, string text)
        {
            // Query lines carry no rank, because only a nick string is known here.
            return Line("msg", "&lt;" + Format(nick) + "&gt; " + Format(text));
        }

        public static string OnQueryAction(string nick, string text)
        {
            return Line("action", "* " + Format(nick) + " " + Format(text));
        }

        public static string OnQueryNotice(string nick, string text)
        {
            return Line("notice", "-" + Format(nick) + "- " + Format(text));
        }

        private static string Line(string kind, string html)
        {
            // kind is placed in the attribute without encoding, and every caller passes a fixed
            // lowercase word.
            return "<span class=\"" + kind + "\">" + html + "</span>";
        }

        /// <summary>
        /// The nick with its rank in front: @ for an op, + for a voice.
        /// </summary>
        private static string Rank(User u)
        {
            // OpVoice counts as op, so a member with both ranks shows only @. Regular and any
            // other value fall through with no prefix.
            switch (u.Type)
            {
                case UserType.Op:
                case UserType.OpVoice:
                    return "@" + Format(u.Nick);
                case UserType.Voice:
                    return "+" + Format(u.Nick);
            }
            return Format(u.Nick);
        }

        /// <summary>
        /// Escapes the text; every other piece between \x02 marks is bold.
        /// </summary>
        private static string Format(string text)
        {
            if (text == null) return "";
            // For "a\x02b\x02c" the pieces are a, b and c, and only b, at an odd index, is bold.
            // With an unclosed mark, as in "a\x02b", b stays bold to the end of the text. The tags
            // still stay balanced, because each odd piece opens and closes its own <b>.
            string[] parts = text.Split('\x02');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 1) sb.Append("<b>");
                // Each piece is encoded on its own, so the <b> tags added here stay markup while a
                // < typed in the text becomes &lt;.
                sb.Append(WebUtility.HtmlEncode(parts[i]));
                if (i % 2 == 1) sb.Append("</b>");
            }
            return sb.ToString();
        }
    }
}

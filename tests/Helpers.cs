using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nirc.Tests
{
    /// <summary>
    /// The program's start for a test, and ways to reach into its windows.
    /// </summary>
    static class Env
    {
        public const int Port = 6667;
        private static bool _theme;
        private static int _seq;

        /// <summary>
        /// A name no other test uses: nicks and channels stay apart on the shared server.
        /// </summary>
        public static string Unique(string prefix)
        {
            return prefix + (Environment.TickCount % 100000) + "x" + (++_seq);
        }

        /// <summary>
        /// Reads the theme once, points the profiles file at a new folder, writes the profiles
        /// given there and reads them as Program.Main does.
        /// </summary>
        public static string Start(string profiles)
        {
            if (!_theme) Data.Theme.Theme.Read();
            _theme = true;
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Unique("nirc")) + System.IO.Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            Data.Path.DataDir = dir;
            if (profiles != null) File.WriteAllText(dir + Data.Path.NetworkFile, profiles);
            Data.Net.Network.Read();
            return dir;
        }

        /// <summary>
        /// A profiles file with one profile on the test server; nick, real name and channel may be null.
        /// </summary>
        public static string Profile(string name, string nick, string realname, string chan, bool hideJoin = false)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><Root><Networks><" + name + ">"
                + "<Serv><n0><Host>127.0.0.1</Host><Port>" + Port + "</Port></n0></Serv>"
                + "<Chan>" + (chan == null ? "" : "<n0><Chan>" + chan + "</Chan><Auto>True</Auto></n0>") + "</Chan>"
                + "<Conf>" + (nick == null ? "" : "<Nick>" + nick + "</Nick>") + (realname == null ? "" : "<Name>" + realname + "</Name>") + "<HideJoin>" + hideJoin + "</HideJoin></Conf>"
                + "<Stat><Connected>3</Connected></Stat></" + name + "></Networks><Chan /></Root>";
        }

        /// <summary>
        /// Opens the main window as Program.Main does.
        /// </summary>
        public static Main Open()
        {
            Main main = new Main();
            main.Show();
            Pump(null, 200);
            return main;
        }

        /// <summary>
        /// Runs the message loop until done holds or the time is up; tells whether done holds.
        /// </summary>
        public static bool Pump(Func<bool> done, int ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done != null && done()) return true;
                Thread.Sleep(10);
            }
            return done != null && done();
        }

        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null) return m.Invoke(o, args);
            }
            throw new MissingMethodException(name);
        }

        /// <summary>
        /// Clicks the profile in the Connection menu and waits for the client to register.
        /// </summary>
        public static UI.Client Connect(Main main, string profile)
        {
            ToolStripDropDownButton button = Field<ToolStripDropDownButton>(main, "ButtonConnect");
            foreach (ToolStripItem it in button.DropDownItems)
                if (it.Text == profile) it.PerformClick();
            UI.Client client = Field<UI.Client>(main, "active");
            Assert.True(Pump(delegate { return client.Nick != null; }), "not registered");
            return client;
        }

        /// <summary>
        /// Connects to the profile "Local" and waits for the window of its channel.
        /// </summary>
        public static UI.Client Joined(Main main, string chan)
        {
            UI.Client client = Connect(main, "Local");
            Assert.True(Pump(delegate { return Chan(client, chan) != null; }), "no window for " + chan);
            return client;
        }

        /// <summary>
        /// Types a line into a window's input line and presses Enter.
        /// </summary>
        public static void Type(UI.Controls.TextControl input, string line)
        {
            input.Text = line;
            Call(input, "ProcessCmdKey", new Message(), Keys.Enter);
        }

        /// <summary>
        /// The lines a window shows, as the HTML written into its view.
        /// </summary>
        public static string Html(UI.WindowStandart w)
        {
            StringBuilder sb = new StringBuilder();
            var c = w.Web.Document.Body.Children;
            for (int i = 0; i < c.Count; i++) sb.Append(c[i].OuterHtml).Append('\n');
            return sb.ToString();
        }

        public static UI.WindowChan Chan(UI.Client c, string name)
        {
            return Field<UI.WindowHolder>(c, "_holder").Chan[name];
        }

        public static UI.WindowQuery Query(UI.Client c, string name)
        {
            return Field<UI.WindowHolder>(c, "_holder").Query[name];
        }

        public static ListView.ListViewItemCollection Members(UI.WindowChan w)
        {
            return Field<ListView>(w, "_list").Items;
        }
    }

    /// <summary>
    /// The other side: a plain IRC connection to the test server that records what it receives.
    /// </summary>
    class Peer : IDisposable
    {
        private TcpClient _tcp;
        private StreamWriter _out;
        private List<string> _lines = new List<string>();
        public string Nick;

        public Peer(string nick = null)
        {
            Nick = nick ?? Env.Unique("p");
            _tcp = new TcpClient("127.0.0.1", Env.Port);
            _out = new StreamWriter(_tcp.GetStream(), new UTF8Encoding(false));
            _out.NewLine = "\r\n";
            _out.AutoFlush = true;
            Thread t = new Thread(Read);
            t.IsBackground = true;
            t.Start();
            Send("NICK " + Nick);
            Send("USER peer 0 * :Peer");
            WaitFor(" 001 ");
        }

        private void Read()
        {
            StreamReader reader = new StreamReader(_tcp.GetStream(), Encoding.UTF8);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("PING")) Send("PONG" + line.Substring(4));
                    lock (_lines) _lines.Add(line);
                }
            }
            catch (Exception) { }
        }

        public void Send(string line)
        {
            lock (_out) _out.WriteLine(line);
        }

        /// <summary>
        /// Joins the channel and waits for its names: the first to join is its operator.
        /// </summary>
        public void Join(string chan)
        {
            Send("JOIN " + chan);
            WaitFor(" 366 ");
        }

        /// <summary>
        /// The first line received that holds part, pumping the program's message loop meanwhile.
        /// </summary>
        public string WaitFor(string part, int ms = 15000)
        {
            string found = null;
            Env.Pump(delegate
            {
                lock (_lines) found = _lines.Find(delegate (string l) { return l.Contains(part); });
                return found != null;
            }, ms);
            Assert.True(found != null, Nick + " did not receive: " + part);
            return found;
        }

        public bool Received(string part)
        {
            lock (_lines) return _lines.Exists(delegate (string l) { return l.Contains(part); });
        }

        public void Dispose()
        {
            _tcp.Close();
        }
    }
}

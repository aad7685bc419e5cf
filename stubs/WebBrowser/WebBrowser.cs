// Stand-in renderer for the framework's WebBrowser on Mono, which has no browser engine here:
// the document keeps the elements written into its body and lists their text in a ListBox.
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    public delegate void HtmlElementEventHandler(object sender, HtmlElementEventArgs e);

    /// <summary>
    /// Carries no data in this stub, unlike the framework's HtmlElementEventArgs, which reports the
    /// mouse buttons, the mouse position and the keys held.
    /// </summary>
    public class HtmlElementEventArgs : EventArgs
    {
    }

    public class WebBrowser : Control
    {
        private readonly ListBox _list = new ListBox();
        private HtmlDocument _document;

        public WebBrowser()
        {
            _list.Dock = DockStyle.Fill;
            _list.IntegralHeight = false;
            _list.HorizontalScrollbar = true;
            _list.SelectionMode = SelectionMode.None;
            _list.Click += new EventHandler(List_Click);
            Controls.Add(_list);
        }

        /// <summary>
        /// These three are only stored in this stub and nothing reads them, while the framework's
        /// control uses them to govern dropped files, script error dialogs and navigation away from
        /// the first page.
        /// </summary>
        public bool AllowWebBrowserDrop { get; set; }
        public bool ScriptErrorsSuppressed { get; set; }
        public bool AllowNavigation { get; set; }
        public HtmlDocument Document { get { return _document; } }

        // Any address gives a blank document: there is no engine to load pages.
        public void Navigate(string url)
        {
            // The document is replaced at once and no navigation event is raised, unlike the
            // framework, which loads asynchronously and reports the end through DocumentCompleted.
            _list.Items.Clear();
            _document = new HtmlDocument(_list);
        }

        private void List_Click(object sender, EventArgs e)
        {
            if (_document != null)
            {
                _document.OnClick();
            }
        }
    }

    public class HtmlDocument
    {
        private static readonly Regex _bodyTag = new Regex(@"<body\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex _element = new Regex(@"<(\w+)\b[^>]*>[\s\S]*?</\1\s*>", RegexOptions.IgnoreCase);
        private readonly ListBox _list;
        private readonly HtmlElement _body;
        private bool _inBody;

        internal HtmlDocument(ListBox list)
        {
            _list = list;
            _body = new HtmlElement(list, null, "");
        }

        public event HtmlElementEventHandler Click;
        public HtmlElement Body { get { return _body; } }
        public HtmlWindow Window { get { return new HtmlWindow(_list); } }

        // Each element written after the body tag becomes a child of the body, and a line unless it
        // is the style sheet.
        public void Write(string html)
        {
            if (!_inBody)
            {
                Match body = _bodyTag.Match(html);
                if (!body.Success)
                {
                    return;
                }
                html = html.Substring(body.Index + body.Length);
                _inBody = true;
            }
            foreach (Match m in _element.Matches(html))
            {
                HtmlElement element = new HtmlElement(_list, _body, m.Value);
                _body.Children.Items.Add(element);
                if (!m.Groups[1].Value.Equals("style", StringComparison.OrdinalIgnoreCase))
                {
                    _list.Items.Add(element);
                }
            }
        }

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, new HtmlElementEventArgs());
            }
        }
    }

    public class HtmlWindow
    {
        private readonly ListBox _list;

        internal HtmlWindow(ListBox list)
        {
            _list = list;
        }

        // Brings the line at y (pixels from the top of the body) to the top, or the last lines into view.
        public void ScrollTo(int x, int y)
        {
            // x is ignored in this stub, whereas the framework's window scrolls horizontally as
            // well.
            if (_list.Items.Count > 0)
            {
                _list.TopIndex = Math.Max(0, Math.Min(y / Math.Max(1, _list.ItemHeight), _list.Items.Count - 1));
            }
        }
    }

    public class HtmlElementCollection
    {
        internal readonly List<HtmlElement> Items = new List<HtmlElement>();

        public int Count { get { return Items.Count; } }
        public HtmlElement this[int index] { get { return Items[index]; } }
    }

    public class HtmlElement
    {
        private readonly ListBox _list;
        private readonly HtmlElement _parent;
        private readonly HtmlElementCollection _children = new HtmlElementCollection();
        private string _html;
        private string _text;

        internal HtmlElement(ListBox list, HtmlElement parent, string html)
        {
            _list = list;
            _parent = parent;
            OuterHtml = html;
        }

        public HtmlElementCollection Children { get { return _children; } }

        public Rectangle ScrollRectangle
        {
            get { return _parent != null ? Rectangle.Empty : new Rectangle(0, 0, Math.Max(0, _list.ClientSize.Width), _list.Items.Count * _list.ItemHeight); }
        }

        // The shown text: tags stripped, entities decoded. Setting "" removes the element.
        public string OuterHtml
        {
            get { return _html; }
            set
            {
                _html = value ?? "";
                _text = WebUtility.HtmlDecode(Regex.Replace(_html, "<[^>]*>", "").Trim());
                if (_html.Length == 0 && _parent != null)
                {
                    _parent.Children.Items.Remove(this);
                    _list.Items.Remove(this);
                }
                _list.Invalidate();
            }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

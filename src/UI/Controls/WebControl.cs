/*
 * Keeps the message log as an HTML document written straight into a WebBrowser rather than loaded
 * from an address. init writes the document skeleton and the theme's start content, then turns
 * navigation off so the written page stays in place. Write appends each message as a div,
 * alternating the bg1 and bg2 classes, scrolls to the bottom when AutoScroll is set, and once
 * maxLine messages have been counted removes one old element per write to cap the log. Calls from
 * other threads are forwarded to the UI thread through Invoke.
 */
using System;
using System.Windows.Forms;
using Nirc.Data.Theme;

namespace Nirc.UI.Controls
{
    public class WebControl : WebBrowser
    {
        public WebControl ()
            : base()
        {
            _autoScroll = true;
            init();
        }
        private void init()
        {
            this.AllowWebBrowserDrop = false;
            this.Dock = DockStyle.Fill;
            this.Margin = new Padding(0, 0, 0, 0);
            this.ScriptErrorsSuppressed = true;
            this.DoubleBuffered = true;

            // The empty navigation comes before the writes so that Document exists for them.
            this.Navigate("");
            this.Document.Write("<HTML><HEAD>");
            this.Document.Write("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=windows-1257\">");
            this.Document.Write("</HEAD><HTML>");
            this.Document.Write("<body topmargin=\"0\" leftmargin=\"0\"></body>\n");
            this.Document.Write(Theme.Text.OnInit);
            // Navigation is disabled only after the page is written, so the Navigate call above
            // still runs.
            this.AllowNavigation = false;
            this.ScriptErrorsSuppressed = false;
        }

        private delegate void invWrite(string text);

        private int curLine;
        private bool _autoScroll = true;
        private bool _color = true;

        private int maxLine = 500;

        #region WriteFunction
        /// <summary>
        /// The text is written into the document as markup exactly as given, so callers pass
        /// already formatted HTML.
        /// </summary>
        public void Write(string text)
        {
            if (!InvokeRequired)
            {
                if (_color)
                {
                    this.Document.Write("<div class=\"bg1\">" + text + "</div>\n");
                    _color = false;
                }
                else
                {
                    this.Document.Write("<div class=\"bg2\">" + text + "</div>\n");
                    _color = true;
                }
                if (AutoScroll)
                {
                    Document.Window.ScrollTo(0, Document.Body.ScrollRectangle.Height);
                }             
                // Example: the first 500 writes raise curLine to 500; from the 501st on, each
                // write removes the body's child at index 1 after appending, so the count stays
                // steady. Child 0 is never removed, and nothing is removed while the body has two
                // or fewer children.
                if (curLine < maxLine)
                {
                    curLine += 1;
                }
                else
                {
                    if (this.Document.Body.Children.Count > 2)
                    {
                        this.Document.Body.Children[1].OuterHtml = "";
                    }                    
                }
            }
            else
            {
                this.Invoke(new invWrite(Write), new object[] { text });
            }
        }
        #endregion WriteFunction

        #region Properties
        public bool AutoScroll { get { return _autoScroll; } set { _autoScroll = value; } }
        #endregion Properties
    }
}

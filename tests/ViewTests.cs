/*
 * Writes 502 lines into a web view and checks that only the newest 500 remain, after the style
 * sheet.
 */
using System.Windows.Forms;
using Nirc.UI.Controls;
using Xunit;

namespace Nirc.Tests
{
    public class ViewTests
    {
        [Fact]
        public void PastFiveHundredLinesTheOldestLineIsDropped()
        {
            Env.Start(null);
            WebControl web = new WebControl();
            for (int i = 0; i < 502; i++) web.Write("line " + i);
            var lines = web.Document.Body.Children;
            // The style sheet, then the newest 500 lines.
            Assert.Equal(501, lines.Count);
            Assert.Contains("line 2<", lines[1].OuterHtml);
            Assert.Contains("line 501<", lines[500].OuterHtml);
        }
    }
}

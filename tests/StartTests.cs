/*
 * Checks that the connect menu lists the saved profile with Edit after it, and that the View
 * menu's toolbar entry hides the toolbar.
 */
using System.Windows.Forms;
using Xunit;

namespace Nirc.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowListsTheProfilesAndViewHidesTheToolbar()
        {
            Env.Start(Env.Profile("Local", "n", "r", null));
            Main main = Env.Open();
            try
            {
                ToolStripDropDownButton connect = Env.Field<ToolStripDropDownButton>(main, "ButtonConnect");
                Assert.Equal("Local", connect.DropDownItems[0].Text);
                Assert.Equal("Edit", connect.DropDownItems[2].Text);
                ToolStrip toolbar = Env.Field<ToolStrip>(main, "Toolbar");
                Assert.True(toolbar.Visible);
                // The toolbar entry toggles the toolbar's visibility.
                Env.Field<ToolStripMenuItem>(main, "toolbarToolStripMenuItem").PerformClick();
                Assert.False(toolbar.Visible);
            }
            finally
            {
                main.Close();
            }
        }
    }
}

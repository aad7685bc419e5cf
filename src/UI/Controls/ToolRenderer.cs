using System.Windows.Forms;

namespace Nirc.UI.Controls
{
    /// <summary>
    /// The renderer of the toolbar and the switchbar.
    /// </summary>
    public class ToolRenderer : ToolStripProfessionalRenderer
    {
    }
}

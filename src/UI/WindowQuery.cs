/*
 * Configures a WindowStandart as a closeable window with the query image and the given name.
 */
using Nirc.Data.Theme;
namespace Nirc.UI
{
    public class WindowQuery : WindowStandart
    {
        public WindowQuery(string name)
        {
            SetName(name);
            SetImage(Theme.Image.Query);
            CloseAble = true;
        }
    }
}

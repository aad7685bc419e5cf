/*
 * This says whether a window shows a channel or a private query.
 */
namespace Nirc.UI
{
    public enum WindowType
    {
        Channel,
        Query
    }
}

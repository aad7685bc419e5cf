namespace Nirc.UI
{
    /// <summary>
    /// What every window shares: its name and whether the user may close it.
    /// </summary>
    public abstract class WindowBase
    {
        private string _name;
        private bool _closeAble;

        public string Name { get { return _name; } set { _name = value; } }
        public bool CloseAble { get { return _closeAble; } set { _closeAble = value; } }
    }
}

namespace Nirc.Data
{
    /// <summary>
    /// Where the program keeps its files. DataDir ends in a separator; it starts as the program's
    /// own folder.
    /// </summary>
    public static class Path
    {
        public static string DataDir = System.AppDomain.CurrentDomain.BaseDirectory;
        public static string NetworkFile = "Network.xml";
    }
}

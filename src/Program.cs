using System;
using System.Windows.Forms;

namespace Nirc
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Theme images are read by the menu constructors, so themes load before any window
            // exists.
            Data.Theme.Theme.Read();
            Data.Net.Network.Read();
            // Both calls must precede creating the first window.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main());
        }
    }
}

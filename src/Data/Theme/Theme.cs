using System.Drawing;
using System.Reflection;

namespace Nirc.Data.Theme
{
    /// <summary>
    /// The look of the program: its images, its colours and the style sheet of the message view.
    /// </summary>
    public class Theme
    {
        /// <summary>
        /// Loads the images shipped in the program under Data/Theme/Images.
        /// </summary>
        public static void Read()
        {
            Image.ConnectionNo = Load("ConnectionNo");
            Image.ConnectionIn = Load("ConnectionIn");
            Image.ConnectionYes = Load("ConnectionYes");
            Image.Menu = Load("Menu");
            Image.Favorite = Load("Favorite");
            Image.Network = Load("Network");
            Image.Config = Load("Config");
            Image.Chan = Load("Chan");
            Image.Query = Load("Query");
            Image.Ok = Load("Ok");
            Image.CellEdit = Load("CellEdit");
            Image.Join = Load("Join");
            Image.Cancel = Load("Cancel");
            Image.Notify = Load("Notify");
            Image.Ignore = Load("Ignore");
        }

        private static Bitmap Load(string name)
        {
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Nirc.Data.Theme.Images." + name + ".png"));
        }

        public class Image
        {
            public static Bitmap ConnectionNo;
            public static Bitmap ConnectionIn;
            public static Bitmap ConnectionYes;
            public static Bitmap Menu;
            public static Bitmap Favorite;
            public static Bitmap Network;
            public static Bitmap Config;
            public static Bitmap Chan;
            public static Bitmap Query;
            public static Bitmap Ok;
            public static Bitmap CellEdit;
            public static Bitmap Join;
            public static Bitmap Cancel;
            public static Bitmap Notify;
            public static Bitmap Ignore;
        }

        public class Color
        {
            /// <summary>
            /// A switchbar button of an inactive window that got text.
            /// </summary>
            public static System.Drawing.Color Wait = System.Drawing.Color.Firebrick;
            public static System.Drawing.Color Null = System.Drawing.Color.Empty;
        }

        public class Text
        {
            /// <summary>
            /// bg1 and bg2 alternate from line to line; the others are the kinds of line iText writes.
            /// </summary>
            public static string OnInit = "<style type=\"text/css\">"
                + "body { font-family: Tahoma, sans-serif; font-size: 9pt; }"
                + ".bg1 { background-color: #FFFFFF; } .bg2 { background-color: #F3F3F3; }"
                + ".text { color: #000000; } .msg { color: #000000; } .action { color: #9C009C; }"
                + ".notice { color: #7F0000; } .join { color: #009300; } .part { color: #009300; }"
                + ".kick { color: #C00000; } .quit { color: #00007F; } .nick { color: #7F7F7F; }"
                + ".topic { color: #00007F; } .mode { color: #7F7F00; }"
                + "</style>";
        }
    }
}

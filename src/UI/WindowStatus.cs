/*
 * Creates the status window, which always exists: it is named Status, cannot be closed by the
 * user, and starts with the no-connection image and a few help lines written through iText.OnText.
 * ConNo, ConIn and ConYes swap the image to show the connection state.
 */
using Nirc.UI.Controls;
using Nirc.Data;
using Nirc.Data.Theme;

namespace Nirc.UI
{
    public class WindowStatus : WindowStandart
    {
        public WindowStatus()
            : base()
        {
            SetName("Status");
            SetImage(Theme.Image.ConnectionNo);
            CloseAble = false;
            Write(iText.OnText("Help:"));
            Write(iText.OnText('\x002'+"/server irc.data.lt"+'\x002'+" < Connects to Server"));
            Write(iText.OnText('\x002'+"/login nickname RealName"+'\x002'+" < Login to Server"));
            Write(iText.OnText('\x002'+"/join #nirc "+'\x002'+" < Joins a Channel"));
        }
        
        #region public methods

        public void ConNo()
        {
            SetImage(Theme.Image.ConnectionNo);
        }

        public void ConIn()
        {
            SetImage(Theme.Image.ConnectionIn);
        }

        public void ConYes()
        {
            SetImage(Theme.Image.ConnectionYes);
        }

        public void OverClose()
        {
            // CloseAble is set first so that the closing handler in WindowStandart lets this close
            // through.
            CloseAble = true;
            this.Form.Close();
        }
        #endregion public methods
    }
}

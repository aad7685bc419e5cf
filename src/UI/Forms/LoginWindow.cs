/*
 * The dialog is built in code as a small fixed-size window with labelled boxes for nick and real
 * name and Login and Cancel buttons. It reports the outcome through OnLogin or OnCancel and then
 * closes itself. Enter presses Login, because that button is the AcceptButton. Closing the window
 * with its title-bar button raises neither event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nirc.UI.Forms
{
    /// <summary>
    /// Asks for a nick and a real name when the profile has none saved.
    /// </summary>
    public class LoginWindow : Form
    {
        private TextBox _nick;
        private TextBox _name;
        private Button _login;
        private Button _cancel;

        public delegate void eOnLogin(string nick, string name);
        public delegate void eOnCancel();

        public event eOnLogin OnLogin;
        public event eOnCancel OnCancel;

        public LoginWindow()
        {
            init();
        }

        private void init()
        {
            _nick = new TextBox();
            _name = new TextBox();
            _login = new Button();
            _cancel = new Button();
            Label nick = new Label();
            Label name = new Label();

            nick.Text = "Nick";
            nick.Location = new Point(10, 13);
            nick.AutoSize = true;
            name.Text = "Real name";
            name.Location = new Point(10, 41);
            name.AutoSize = true;
            // The boxes start at x=80, to the right of the labels at x=10, and sit 3 pixels above
            // the label text so the two line up.
            _nick.Location = new Point(80, 10);
            _nick.Width = 160;
            _name.Location = new Point(80, 38);
            _name.Width = 160;
            _login.Text = "Login";
            _login.Location = new Point(84, 70);
            _login.Click += new EventHandler(_login_Click);
            _cancel.Text = "Cancel";
            _cancel.Location = new Point(165, 70);
            _cancel.Click += new EventHandler(_cancel_Click);

            this.Text = "Login";
            this.ClientSize = new Size(250, 102);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.AcceptButton = _login;
            this.Controls.AddRange(new Control[] { nick, _nick, name, _name, _login, _cancel });
        }

        /// <summary>
        /// Only a filled nick and real name log in.
        /// </summary>
        private void _login_Click(object sender, EventArgs e)
        {
            // The trimmed values are both checked and passed on, so " bob " logs in as "bob". A
            // blank field leaves the window open and shows no message.
            if (_nick.Text.Trim() != "" && _name.Text.Trim() != "")
            {
                if (OnLogin != null) OnLogin(_nick.Text.Trim(), _name.Text.Trim());
                // Close runs after the event, so subscribers handle the login while the window is
                // still open.
                this.Close();
            }
        }

        private void _cancel_Click(object sender, EventArgs e)
        {
            // Cancel always closes the window, whether or not anyone listens.
            if (OnCancel != null) OnCancel();
            this.Close();
        }
    }
}

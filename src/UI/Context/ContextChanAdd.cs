/*
 * Shows a two-item context menu where the user types a channel name and presses Add to pass it to
 * subscribers of OnText. The text box starts as "#", turns green while its text begins with "#"
 * and red otherwise, and goes back to "#" after each successful hand-off. Hovering over the box
 * moves focus into it, so typing works without an extra click.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Nirc.UI.Context
{
    public class ContextChanAdd : ContextMenuStrip
    {
        private ToolStripTextBox _text;
        private ToolStripMenuItem _add;

        /// <summary>
        /// Receives the raw box text, which does not have to begin with "#"; the color is only a
        /// hint to the user.
        /// </summary>
        public delegate void eOnText(String chan);
        public event eOnText OnText;

        public ContextChanAdd()
        {
            init();
        }

        private void init()
        {  
            _add = new ToolStripMenuItem("Add",Nirc.Data.Theme.Theme.Image.Ok);
            _text = new ToolStripTextBox();
            _text.Name = "None";
            _text.ForeColor = Color.ForestGreen;
            _text.Text = "#";
            _text.ToolTipText = "Channel";
            _add.MouseEnter += new EventHandler(_add_MouseEnter);
            _add.Click+=new EventHandler(_add_Click);
            _text.MouseEnter += new EventHandler(_text_MouseEnter);
            _text.MouseLeave += new EventHandler(_text_MouseLeave);
            _text.TextChanged += new EventHandler(_text_TextChanged);
            this.Items.Add(_text);
            this.Items.Add(_add);
        }

        private void _add_MouseEnter(Object sender, EventArgs e)
        {
            _add.Select();
        }

        private void _text_MouseEnter(Object sender, EventArgs e)
        {
            _text.Focus();
            // The caret is moved only when the box holds just the default "#": it goes after the
            // prefix with nothing selected, so the typed name follows the "#".
            if(_text.Text == "#")
            {
                _text.SelectionStart = _text.TextLength;
                _text.SelectionLength = 0;
            }
        }

        private void _text_MouseLeave(Object sender, EventArgs e)
        {

        }

        private void _text_TextChanged(Object sender, EventArgs e)
        {
            // Empty text leaves the previous color as it was; for example "#dev" turns green and
            // "dev" turns red.
            if(_text.TextLength > 0)
            {
                if(_text.Text.StartsWith("#"))
                {
                    _text.ForeColor = Color.ForestGreen;
                }
                else
                {
                    _text.ForeColor = Color.Firebrick;
                }
            }
        }

        private void _add_Click(Object sender,EventArgs e)
        {
            fireOnText();
        }

        private void fireOnText()
        {
            // Nothing happens without a subscriber or with an empty box, but a lone "#" still
            // passes. Setting the text back to "#" raises TextChanged again, which makes the color
            // green.
            if (OnText != null && _text.Text != null && _text.TextLength > 0)
            {
                OnText(_text.Text);
                _text.Text = "#";
            }
        }
    }
}

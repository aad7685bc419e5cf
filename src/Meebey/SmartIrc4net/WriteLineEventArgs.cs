/*
 * Two read-only event argument types that each carry one line of text, one for a line read and one
 * for a line written. Their constructors are internal, so only code in the same assembly creates
 * them.
 */
using System;

namespace Meebey.SmartIrc4net
{
    public class ReadLineEventArgs : EventArgs
    {
        private string _Line;
        public string Line
        {
            get
            {
                return _Line;
            }
        }
        internal ReadLineEventArgs(string line)
        {
            _Line = line;
        }
    }

    public class WriteLineEventArgs : EventArgs
    {
        private string _Line;
        public string Line
        {
            get
            {
                return _Line;
            }
        }
        internal WriteLineEventArgs(string line)
        {
            _Line = line;
        }
    }
}

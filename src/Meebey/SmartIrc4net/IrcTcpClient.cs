/*
 * Subclasses TcpClient and exposes its underlying Client socket under the name Socket; because the
 * class is internal, it is visible only within this assembly.
 */
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;

namespace Meebey.SmartIrc4net
{
    /// <summary>
    /// Extends the TcpClient object to provide additional support for Meebey.IrcLib.IrcClient class
    /// </summary>
    internal class IrcTcpClient : TcpClient
    {
        public Socket Socket
        {
            get { return Client; }
        }
    }
}

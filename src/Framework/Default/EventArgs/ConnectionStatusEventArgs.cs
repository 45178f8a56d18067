using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    /// <summary>
    /// Database connection status changed arguments
    /// </summary>
    public class ConnectionStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStatusEventArgs"/> class.
        /// </summary>
        public ConnectionStatusEventArgs(ConnectionStatus connected, FrmProgress frmProgress)
        {
            Connected = connected;
            FrmProgress = frmProgress;
        }

        /// <summary>
        /// Connection status
        /// </summary>
        public ConnectionStatus Connected { get; }

        /// <summary>
        /// Progress form that shows the steps of the reload, or null
        /// </summary>
        public FrmProgress FrmProgress { get; }
    }
}

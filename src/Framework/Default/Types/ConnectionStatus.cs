namespace PELDEBEX.Client.Framework.Default.Types
{
    /// <summary>
    /// Database connection status
    /// </summary>
    public enum ConnectionStatus
    {
        Connected,
        Disconnected
    }
}

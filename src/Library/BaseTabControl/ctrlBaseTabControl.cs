using DevExpress.XtraTab;

namespace PELDEBEX.Library.BaseTabControl
{
    /// <summary>
    /// Tab control of the client
    /// </summary>
    public class ctrlBaseTabControl : XtraTabControl
    {
    }
}

namespace PELDEBEX.ServerCluster.Object
{
    /// <summary>
    /// An item shown in the content panel
    /// </summary>
    public class Item
    {
    }
}

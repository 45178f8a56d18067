namespace PELDEBEX.ServerCluster.Object
{
    /// <summary>
    /// Type of an item shown in the content panel
    /// </summary>
    public enum ItemType
    {
        None
    }
}

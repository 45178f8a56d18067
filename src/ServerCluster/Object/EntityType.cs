namespace PELDEBEX.ServerCluster.Object
{
    /// <summary>
    /// Entity type
    /// </summary>
    public enum EntityType
    {
        Contact,
        Company,
        Category,
        Project,
        User
    }
}

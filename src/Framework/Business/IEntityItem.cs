using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business
{
    /// <summary>
    /// Entity
    /// </summary>
    public interface IEntityItem
    {
        /// <summary>
        /// Entity type
        /// </summary>
        EntityType EntityType { get; }

        /// <summary>
        /// Entity id
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Entity name
        /// </summary>
        string Name { get; set; }
    }
}

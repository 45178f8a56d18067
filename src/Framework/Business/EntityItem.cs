using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business
{
    /// <summary>
    /// Contact, company, category or project
    /// </summary>
    public class EntityItem : IEntityItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityItem"/> class.
        /// </summary>
        public EntityItem(EntityType entityType, int id, string name, int? ownerId)
        {
            EntityType = entityType;
            Id = id;
            Name = name;
            OwnerId = ownerId;
        }

        /// <summary>
        /// Entity type
        /// </summary>
        public EntityType EntityType { get; }

        /// <summary>
        /// Entity id
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Entity name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Id of the owning user, for contacts and companies
        /// </summary>
        public int? OwnerId { get; }

        /// <summary>
        /// Parent entity of the same type, or null
        /// </summary>
        public EntityItem Parent { get; set; }
    }
}

using System.Collections.Generic;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Select items action arguments
    /// </summary>
    public class SelectItemsArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectItemsArgs"/> class.
        /// </summary>
        public SelectItemsArgs(EntityType entityType, IList<IEntityItem> entities, ItemType itemType, Item item)
        {
            EntityType = entityType;
            Entities = entities;
            ItemType = itemType;
            Item = item;
        }

        /// <summary>
        /// Type of the entities
        /// </summary>
        public EntityType EntityType { get; }

        /// <summary>
        /// Entities to select
        /// </summary>
        public IList<IEntityItem> Entities { get; }

        /// <summary>
        /// Type of the item
        /// </summary>
        public ItemType ItemType { get; }

        /// <summary>
        /// Item to view, or null
        /// </summary>
        public Item Item { get; }
    }
}

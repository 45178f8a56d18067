using System.Collections.Generic;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Entity event arguments
    /// </summary>
    public class MultiEntityArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiEntityArgs"/> class.
        /// </summary>
        public MultiEntityArgs(EntityType type, IList<IEntityItem> contentItems, IList<IEntityItem> entities, IEntityItem entity, ItemType itemType, Item item)
        {
            Type = type;
            ContentItems = contentItems;
            Entities = entities;
            Entity = entity;
            ItemType = itemType;
            Item = item;
        }

        /// <summary>
        /// Type of the panel
        /// </summary>
        public EntityType Type { get; }

        /// <summary>
        /// Entities that the panel shows
        /// </summary>
        public IList<IEntityItem> ContentItems { get; }

        /// <summary>
        /// Entities of the event
        /// </summary>
        public IList<IEntityItem> Entities { get; }

        /// <summary>
        /// Entity of the event
        /// </summary>
        public IEntityItem Entity { get; }

        /// <summary>
        /// Type of the item
        /// </summary>
        public ItemType ItemType { get; }

        /// <summary>
        /// Item, or null
        /// </summary>
        public Item Item { get; }
    }
}

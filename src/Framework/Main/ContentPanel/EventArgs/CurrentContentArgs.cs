using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs
{
    /// <summary>
    /// Content panel view arguments
    /// </summary>
    public class CurrentContentArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentContentArgs"/> class.
        /// </summary>
        public CurrentContentArgs(ItemType itemType)
        {
            ItemType = itemType;
        }

        /// <summary>
        /// Type of the item to view
        /// </summary>
        public ItemType ItemType { get; }
    }
}

using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Business panel changed arguments
    /// </summary>
    public class BusinessPanelChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessPanelChangedEventArgs"/> class.
        /// </summary>
        public BusinessPanelChangedEventArgs(EntityType? type)
        {
            Type = type;
        }

        /// <summary>
        /// Type that the panel is locked to, or null for all
        /// </summary>
        public EntityType? Type { get; }
    }
}

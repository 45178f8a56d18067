using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Show tab page action arguments
    /// </summary>
    public class ShowTabPageArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowTabPageArgs"/> class.
        /// </summary>
        public ShowTabPageArgs(bool ifShowAll, EntityType type)
        {
            IfShowAll = ifShowAll;
            Type = type;
        }

        /// <summary>
        /// True shows all tabs
        /// </summary>
        public bool IfShowAll { get; }

        /// <summary>
        /// Type whose tab alone is shown
        /// </summary>
        public EntityType Type { get; }
    }
}

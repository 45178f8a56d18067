using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Selected tab page changed arguments
    /// </summary>
    public class SelectedTabPageChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedTabPageChangedArgs"/> class.
        /// </summary>
        public SelectedTabPageChangedArgs(EntityType type)
        {
            Type = type;
        }

        /// <summary>
        /// Type of the selected tab
        /// </summary>
        public EntityType Type { get; }
    }
}

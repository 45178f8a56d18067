using System.Collections.Generic;

using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Button states changed arguments
    /// </summary>
    public class ItemStateChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemStateChangedArgs"/> class.
        /// </summary>
        public ItemStateChangedArgs(IDictionary<ItemButtonType, bool> itemStates, EntityType type, bool isChecked)
        {
            ItemStates = itemStates;
            Type = type;
            IsChecked = isChecked;
        }

        /// <summary>
        /// Enabled state of each button
        /// </summary>
        public IDictionary<ItemButtonType, bool> ItemStates { get; }

        /// <summary>
        /// Type of the panel
        /// </summary>
        public EntityType Type { get; }

        /// <summary>
        /// True when the panel shows checked entities
        /// </summary>
        public bool IsChecked { get; }
    }
}

using System.Collections.Generic;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Panel that shows the entities of one type
    /// </summary>
    public interface ISinglePanel
    {
        /// <summary>
        /// Type of the entities shown
        /// </summary>
        EntityType PanelEntityType { get; }

        /// <summary>
        /// Entities shown
        /// </summary>
        IList<IEntityItem> PanelContentItems { get; }

        /// <summary>
        /// Where the panel sits
        /// </summary>
        PanelLocation PanelLocation { get; }
    }
}

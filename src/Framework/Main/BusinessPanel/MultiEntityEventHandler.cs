using System.Collections.Generic;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Handler of a panel's entity event
    /// </summary>
    public delegate void MultiEntityEventHandler(object sender, ISinglePanel panel, IList<IEntityItem> entities, IEntityItem entity, ItemType type, Item item);
}

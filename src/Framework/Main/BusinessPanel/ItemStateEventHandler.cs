using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Handler of a panel's button states
    /// </summary>
    public delegate void ItemStateEventHandler(object sender, ISinglePanel panel, IDictionary<ItemButtonType, bool> itemStates);
}

using System;

using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Raises BusinessPanelChanged
    /// </summary>
    public interface IBusinessPanelChanged
    {
        /// <summary>
        /// The panel was locked to one type, or to none
        /// </summary>
        event EventHandler<BusinessPanelChangedEventArgs> BusinessPanelChanged;
    }
}

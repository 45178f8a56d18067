using System.Collections.Generic;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Entity list of the business panel
    /// </summary>
    public interface IMultiPanel : ISinglePanel
    {
        /// <summary>
        /// Checked entities changed
        /// </summary>
        event MultiEntityEventHandler CheckedEntitiesChangedEvent;

        /// <summary>
        /// Selected entities changed
        /// </summary>
        event MultiEntityEventHandler SelectedEntitiesChanged;

        /// <summary>
        /// Entity double clicked
        /// </summary>
        event MultiEntityEventHandler DoubleClickEntity;

        /// <summary>
        /// Go to the entity's parent
        /// </summary>
        event MultiEntityEventHandler JumpToEntity;

        /// <summary>
        /// Panel received the focus
        /// </summary>
        event MultiEntityEventHandler PanelReceiveFocus;

        /// <summary>
        /// Button states changed
        /// </summary>
        event ItemStateEventHandler ItemStateChanged;

        /// <summary>
        /// Handles a button
        /// </summary>
        /// <param name="itemTag">The ItemButtonType of the button.</param>
        /// <returns>True when the panel handled it.</returns>
        bool ClickItem(object itemTag);

        /// <summary>
        /// Focuses the list
        /// </summary>
        void FocusPanel();

        /// <summary>
        /// Fits the list to the panel's width
        /// </summary>
        void SetWidth();

        /// <summary>
        /// Raises SelectedEntitiesChanged for the current selection
        /// </summary>
        void RaiseSelectedEntitiesChanged();

        /// <summary>
        /// Selects exactly these entities
        /// </summary>
        void SelectItems(IList<IEntityItem> entities, ItemType itemType, Item item);

        /// <summary>
        /// Loads the entities that the user sees
        /// </summary>
        void LoadItems(UserItem user);
    }
}

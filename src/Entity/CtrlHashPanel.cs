/*
 * Shows the entities of one type from Shared.EntityRelationDB in a checkable, multi-select
 * ListView and turns the list's WinForms events into the panel's entity events. LoadItems creates
 * one row per entity and stores the entity in the row's Tag. Selected, Checked, SelectItems and
 * the handlers all read entities back from that Tag. Renaming takes two steps: ClickItem switches
 * LabelEdit on for one row, and AfterLabelEdit switches it off and writes the new name onto the
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// Entity list of one type
    /// </summary>
    public class CtrlHashPanel : BaseUserControl, IMultiPanel
    {
        /// <summary>
        /// Business panel that hosts the list
        /// </summary>
        private readonly ITabPanel owner;
        /// <summary>
        /// List of the entities
        /// </summary>
        protected readonly ListView listView;
        /// <summary>
        /// Go to the parent of the selected entity
        /// </summary>
        private readonly ToolStripMenuItem menuGoTo;

        /// <summary>
        /// Most of these events are raised through Raise, which passes this panel as both sender
        /// arguments. JumpToEntity and ItemStateChanged are invoked directly with their own
        /// arguments.
        /// </summary>
        public event MultiEntityEventHandler CheckedEntitiesChangedEvent;
        public event MultiEntityEventHandler SelectedEntitiesChanged;
        public event MultiEntityEventHandler DoubleClickEntity;
        public event MultiEntityEventHandler JumpToEntity;
        public event MultiEntityEventHandler PanelReceiveFocus;
        public event ItemStateEventHandler ItemStateChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlHashPanel"/> class.
        /// </summary>
        /// <param name="owner">Business panel that hosts the list.</param>
        /// <param name="type">Type of the entities.</param>
        public CtrlHashPanel(ITabPanel owner, EntityType type)
        {
            this.owner = owner;
            PanelEntityType = type;
            menuGoTo = new ToolStripMenuItem(LanguageService.GetString("List.Menu.GoTo"));
            menuGoTo.Click += menuGoTo_Click;
            listView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                MultiSelect = true,
                CheckBoxes = true,
                FullRowSelect = true,
                HideSelection = false,
                ContextMenuStrip = new ContextMenuStrip()
            };
            listView.Columns.Add(LanguageService.GetString("List.Column.Name"), 200);
            listView.ContextMenuStrip.Items.Add(menuGoTo);
            // Checked each time the menu opens. With no selection, with a user, or with an entity
            // that has no Parent, ParentOf gives null and Go to is greyed out.
            listView.ContextMenuStrip.Opening += (sender, e) => menuGoTo.Enabled = ParentOf(Selected.FirstOrDefault()) != null;
            listView.SelectedIndexChanged += listView_SelectedIndexChanged;
            listView.ItemChecked += (sender, e) => Raise(CheckedEntitiesChangedEvent, Checked);
            listView.Enter += (sender, e) => Raise(PanelReceiveFocus, Selected);
            listView.DoubleClick += (sender, e) => Raise(DoubleClickEntity, Selected);
            listView.AfterLabelEdit += listView_AfterLabelEdit;
            Controls.Add(listView);
        }

        public EntityType PanelEntityType { get; }

        /// <summary>
        /// Empty until LoadItems runs. After that it holds exactly the entities shown as rows.
        /// </summary>
        public IList<IEntityItem> PanelContentItems { get; private set; } = [];

        public PanelLocation PanelLocation => PanelLocation.Left;

        private IList<IEntityItem> Selected => listView.SelectedItems.Cast<ListViewItem>().Select(item => (IEntityItem)item.Tag).ToList();

        private IList<IEntityItem> Checked => listView.CheckedItems.Cast<ListViewItem>().Select(item => (IEntityItem)item.Tag).ToList();

        /// <summary>
        /// Null for a null entity, for anything that is not an EntityItem (such as a UserItem), and
        /// for an entity without a Parent.
        /// </summary>
        private static EntityItem ParentOf(IEntityItem entity) => (entity as EntityItem)?.Parent;

        /// <summary>
        /// Fills the list with the entities that the user sees and tells the owner module
        /// </summary>
        public void LoadItems(UserItem user)
        {
            // For contacts and companies, only those owned by the given user are shown. That user
            // need not be the logged-in user.
            PanelContentItems = Shared.EntityRelationDB.GetEntities(PanelEntityType, user);
            // BeginUpdate and EndUpdate stop the list from repainting for every row during the
            // bulk add.
            listView.BeginUpdate();
            listView.Items.Clear();
            listView.Items.AddRange(PanelContentItems.Select(entity => new ListViewItem(entity.Name) { Tag = entity }).ToArray());
            listView.EndUpdate();
            // The same list is passed twice in the arguments: once as the loaded entities and once
            // as the content.
            owner.RaiseSupportedEvent(EventTopicNames.LoadResultsChanged, owner, new MultiEntityArgs(PanelEntityType, PanelContentItems, PanelContentItems, null, ItemType.None, null));
        }

        /// <summary>
        /// Change, when exactly one entity is selected, starts editing its name
        /// </summary>
        /// <returns>True when the button was handled.</returns>
        public bool ClickItem(object itemTag)
        {
            // Any button other than Change returns false, so the caller can handle it elsewhere.
            if (!(itemTag is ItemButtonType.Change) || listView.SelectedItems.Count != 1)
                return false;

            // LabelEdit stays off at other times, so clicking a row cannot start a rename.
            listView.LabelEdit = true;
            listView.SelectedItems[0].BeginEdit();
            return true;
        }

        public void FocusPanel()
        {
            listView.Focus();
        }

        /// <summary>
        /// Makes the name column fill the list's width
        /// </summary>
        public void SetWidth()
        {
            // A list whose client area is 300 pixels wide gets a 300-pixel name column.
            listView.Columns[0].Width = listView.ClientSize.Width;
        }

        public void RaiseSelectedEntitiesChanged()
        {
            Raise(SelectedEntitiesChanged, Selected);
        }

        /// <summary>
        /// Selects exactly the entities, matched by type and id, and brings the first into view
        /// </summary>
        public void SelectItems(IList<IEntityItem> entities, ItemType itemType, Item item)
        {
            foreach (ListViewItem listItem in listView.Items)
            {
                IEntityItem entity = (IEntityItem)listItem.Tag;
                // Entities are matched by type and id rather than by reference, so copies from
                // another list still match. Any row not in the list is deselected, and an empty
                // list clears the selection.
                listItem.Selected = entities.Any(selected => selected.EntityType == entity.EntityType && selected.Id == entity.Id);
            }
            // The first selected row in list order is scrolled into view.
            if (listView.SelectedItems.Count > 0)
                listView.SelectedItems[0].EnsureVisible();
        }

        private void Raise(MultiEntityEventHandler handler, IList<IEntityItem> entities)
        {
            // With no focused row, the entity argument is null.
            handler?.Invoke(this, this, entities, listView.FocusedItem?.Tag as IEntityItem, ItemType.None, null);
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            RaiseSelectedEntitiesChanged();
            // Change is enabled only when exactly one row is selected, the same condition
            // ClickItem checks.
            ItemStateChanged?.Invoke(this, this, new Dictionary<ItemButtonType, bool> { [ItemButtonType.Change] = listView.SelectedItems.Count == 1 });
        }

        private void menuGoTo_Click(object sender, EventArgs e)
        {
            IEntityItem entity = Selected.FirstOrDefault();
            // The parent goes out as the entity list, and the selected entity as the focused one.
            if (ParentOf(entity) != null)
                JumpToEntity?.Invoke(this, this, [ParentOf(entity)], entity, ItemType.None, null);
        }

        private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            listView.LabelEdit = false;
            // Label is null when the edit was cancelled, and then the name stays as it was. Only
            // the in-memory entity gets the new name.
            if (e.Label != null)
                ((IEntityItem)listView.Items[e.Item].Tag).Name = e.Label;
        }
    }
}

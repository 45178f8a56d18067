/*
 * Drives a business panel the way the program does, all on the UI thread that Ui.Run supplies.
 * Each test builds a panel through the module registry, sends it actions with
 * Actions.PerformAction addressed by the panel's PrimaryName, and listens for its events with
 * AddSupportedEvent. A test then reads the resulting state from the panel's tab control and list
 * views, which Ui finds by type. Every test starts from the same cache file. A test that changes
 * shared state, such as the language or handlers on the default module, restores it in a finally
 * block so the next test is unaffected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Entity.UserList.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;

using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Main.BusinessPanel;
using PELDEBEX.Library.BaseTabControl;
using PELDEBEX.ServerCluster.Object;

using Xunit;

namespace PELDEBEX.Tests
{
    public class BusinessPanelTests
    {
        [Fact]
        public void TabsFollowLoadOptionsAndTheFirstListLoadsWhenShown()
        {
            // With the second load option false, the panel leaves out the company tab. The other
            // tests use the default of all five options true, which yields five tabs.
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel(new LoadOptionsArgs(true, false, true, true, true));
                // This stays null unless the panel raises SelectedTabPageChanged, so the last
                // assert also proves that the event fired.
                EntityType? shown = null;
                panel.AddSupportedEvent(EventTopicNames.SelectedTabPageChanged, (topic, sender, e) => { shown = ((SelectedTabPageChangedArgs)e).Type; return null; }, false);
                ctrlBaseTabControl tabs = Ui.Find<ctrlBaseTabControl>(panel);

                Assert.Equal(["tabContactPanel", "tabCategoryPanel", "tabProjectPanel", "tabUserPanel"], tabs.TabPages.Cast<System.Windows.Forms.TabPage>().Select(page => page.Name));
                // Creating the panel builds no list yet. The contact list exists only once the
                // panel is shown, which the assert after Ui.Show checks.
                Assert.Null(Ui.List(panel, EntityType.Contact));

                // Showing the panel selects the first tab, loads its list from the cache and
                // raises SelectedTabPageChanged with that tab's entity type.
                using var form = Ui.Show(panel);
                Assert.Equal(["Jan", "Kasia", "Marek"], Ui.Names(panel, EntityType.Contact));
                Assert.Equal(EntityType.Contact, shown);
            });
        }

        /// <summary>
        /// Query actions answer with a ParameterEventArgs that carries the entity list. The cast
        /// throws if an action answers with anything else, which fails the test with a clear error.
        /// </summary>
        private static IList<IEntityItem> Answer(CtrlBusinessPanel panel, string action, System.EventArgs e = null)
        {
            return ((ParameterEventArgs<IList<IEntityItem>>)Actions.PerformAction(action, panel.PrimaryName, null, e)).Parameter;
        }

        [Fact]
        public void SelectItemsSwitchesTabSelectsAndViewsTheItem()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                CurrentContentArgs viewed = null;
                // Registering this action on the panel lets the test see whether SelectItems goes
                // on to view the item's content.
                panel.AddSupportedAction(ActionTopicNames.ContentPanelViewContent, (action, sender, e) => { viewed = (CurrentContentArgs)e; return null; }, false);

                // Category id 2 is the child category in Ui.Data. Selecting it switches the tab
                // control to the category tab and selects that row. A null last argument means no
                // content is viewed.
                Actions.PerformAction(ActionTopicNames.SelectItems, panel.PrimaryName, null, new SelectItemsArgs(EntityType.Category, [new EntityItem(EntityType.Category, 2, "", null)], ItemType.None, null));
                Assert.Equal("tabCategoryPanel", Ui.Find<ctrlBaseTabControl>(panel).SelectedTabPage.Name);
                Assert.Equal(["Key customers"], Ui.Selected(panel, EntityType.Category));
                Assert.Null(viewed);

                // A non-null item as the last argument makes the panel also perform
                // ContentPanelViewContent. The arguments passed to that action carry the requested
                // ItemType.
                Actions.PerformAction(ActionTopicNames.SelectItems, panel.PrimaryName, null, new SelectItemsArgs(EntityType.Category, [new EntityItem(EntityType.Category, 1, "", null)], ItemType.None, new Item()));
                Assert.Equal(["Customers"], Ui.Selected(panel, EntityType.Category));
                Assert.Equal(ItemType.None, viewed.ItemType);
            });
        }

        [Fact]
        public void ClickItemChangeRenamesOneSelectedContactAndEntityButtonsBuildTheirList()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel hidden = Ui.Panel();
                // ClickItem with the contact button builds the contact list even on a panel that
                // was never shown.
                Actions.PerformAction(ActionTopicNames.ClickItem, hidden.PrimaryName, null, new ClickItemArgs(ItemButtonType.Contact));
                Assert.Equal(["Jan", "Kasia", "Marek"], Ui.Names(hidden, EntityType.Contact));
                // The first panel is disposed here so that its actions and handlers are gone
                // before the second panel is created.
                hidden.Dispose();

                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                // Change answers null when no row is selected. Once one row is selected, it
                // answers EventArgs.Empty.
                Assert.Null(Actions.PerformAction(ActionTopicNames.ClickItem, panel.PrimaryName, null, new ClickItemArgs(ItemButtonType.Change)));

                Ui.Rows(panel, EntityType.Contact).Items[0].Selected = true;
                Assert.Same(System.EventArgs.Empty, Actions.PerformAction(ActionTopicNames.ClickItem, panel.PrimaryName, null, new ClickItemArgs(ItemButtonType.Change)));
                // Calls the list view's label-edit completion directly, as Windows Forms would
                // when the user finishes typing. The new text must then reach the entity held by
                // the list.
                Ui.Raise(Ui.Rows(panel, EntityType.Contact), "OnAfterLabelEdit", new LabelEditEventArgs(0, "Janek"));
                Assert.Equal("Janek", Ui.List(panel, EntityType.Contact).PanelContentItems[0].Name);
            });
        }

        [Fact]
        public void ShowTabPageHidesHeadersOnOneTypeAndShowAllBringsThemBack()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                ctrlBaseTabControl tabs = Ui.Find<ctrlBaseTabControl>(panel);
                List<EntityType?> changes = [];
                panel.BusinessPanelChanged += (sender, e) => changes.Add(e.Type);
                // This is the width of the page area while the headers are visible. It serves as
                // the baseline for both comparisons.
                int withHeaders = tabs.DisplayRectangle.Width;

                // Passing false hides the headers and keeps the view on the project tab. The page
                // area then grows into the space the headers used. Pump lets the layout run before
                // the widths are read.
                Actions.PerformAction(ActionTopicNames.ShowTabPage, panel.PrimaryName, null, new ShowTabPageArgs(false, EntityType.Project));
                Ui.Pump(50);
                Assert.Equal("tabProjectPanel", tabs.SelectedTabPage.Name);
                Assert.True(tabs.DisplayRectangle.Width > withHeaders);

                Actions.PerformAction(ActionTopicNames.ShowTabPage, panel.PrimaryName, null, new ShowTabPageArgs(true, EntityType.Project));
                Ui.Pump(50);
                Assert.Equal(withHeaders, tabs.DisplayRectangle.Width);
                // BusinessPanelChanged reports the single shown type when headers are hidden, and
                // null once all tabs are shown again.
                Assert.Equal([EntityType.Project, null], changes);
            });
        }

        [Fact]
        public void GetTabCtrlPageAndGetCompanyCtrlPageAnswerTheLastSelectionAndChecks()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);

                ListView contacts = Ui.Rows(panel, EntityType.Contact);
                // The second row is selected and the third is checked. The two query actions must
                // tell selection apart from checks.
                contacts.Items[1].Selected = true;
                contacts.Items[2].Checked = true;
                Assert.Equal(["Kasia"], Answer(panel, ActionTopicNames.GetTabCtrlPage).Select(entity => entity.Name));
                Assert.Equal(["Marek"], Answer(panel, ActionTopicNames.GetCompanyCtrlPage).Select(entity => entity.Name));
            });
        }

        [Fact]
        public void GetUserTabCtrlPageRegistersADropOnUsers()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                List<string> drops = [];
                // Registers a handler for one drop data format only. When a drop of that format
                // lands on a user row, the handler receives that user and the dropped data.
                Actions.PerformAction(ActionTopicNames.GetUserTabCtrlPage, panel.PrimaryName, null, new AddSupportedDropEventArgs("Test.Mail", (user, data) => drops.Add(user.Name + ":" + data)));
                // Index 4 is the user tab, the fifth of the five default tabs. Selecting it builds
                // the user list.
                Ui.Find<ctrlBaseTabControl>(panel).SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)Ui.Find<ctrlBaseTabControl>(panel).TabPages[4];
                Ui.Pump(50);

                ListView users = Ui.Rows(panel, EntityType.User);
                // DragEventArgs carries screen coordinates, so a point 5 by 2 pixels inside the
                // second user row is converted to screen space. That row is user 2 in Ui.Data.
                System.Drawing.Point onPiotr = users.PointToScreen(users.Items[1].Bounds.Location + new System.Drawing.Size(5, 2));
                // A drop in a format nobody registered reaches no handler. Only the second drop is
                // expected in the drops list.
                Ui.Raise(users, "OnDragDrop", new DragEventArgs(new DataObject("Other", "x"), 0, onPiotr.X, onPiotr.Y, DragDropEffects.Copy, DragDropEffects.Copy));
                Ui.Raise(users, "OnDragDrop", new DragEventArgs(new DataObject("Test.Mail", "hello"), 0, onPiotr.X, onPiotr.Y, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Equal(["Piotr:hello"], drops);
            });
        }

        [Fact]
        public void ConnectedReloadsBuiltListsAndDisconnectedChangesNothing()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                using FrmProgress progress = new();
                List<string> raised = [];
                EventModuleHandler reload = (topic, sender, e) => { raised.Add(topic); return null; };
                // DefaultModule is static and outlives the test. The finally block removes these
                // handlers again so later tests do not record into this list.
                ModuleInfoCollection.DefaultModule.AddSupportedEvent(EventTopicNames.ReloadGrid, reload, false);
                ModuleInfoCollection.DefaultModule.AddSupportedEvent(EventTopicNames.ShortKeyReloadGrid, reload, false);
                try
                {
                    // Renames the first contact in the file itself. Only a real reload can show
                    // the new name. Ui.Run writes the original data back before the next test.
                    System.IO.File.WriteAllText(Shared.FileName, Ui.Data.Replace("\"Jan\"", "\"Janusz\""));
                    // A Disconnected status must neither reload the lists nor raise the grid
                    // reload events.
                    Ui.Connect(ConnectionStatus.Disconnected, progress);
                    Assert.Equal("Jan", Ui.Names(panel, EntityType.Contact)[0]);
                    Assert.Empty(raised);

                    Ui.Connect(ConnectionStatus.Connected, progress);
                    Assert.Equal("Janusz", Ui.Names(panel, EntityType.Contact)[0]);
                    // The message is the localized adding-data text with the entity name in lower
                    // case. It shows that the contact list reloaded under this progress form.
                    Assert.Equal(LanguageService.GetString("Message.AddingDataMessage", EntityName.Contact.ToLower()), progress.Controls[0].Text);
                    Assert.Equal([EventTopicNames.ReloadGrid, EventTopicNames.ShortKeyReloadGrid], raised);
                }
                finally
                {
                    ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(EventTopicNames.ReloadGrid, reload);
                    ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(EventTopicNames.ShortKeyReloadGrid, reload);
                }
            });
        }

        [Fact]
        public void GoToAParentThatIsNotOwnedWarnsAndToAnOwnedOneSelectsIt()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                ListView contacts = Ui.Rows(panel, EntityType.Contact);
                // The first context menu item jumps to the parent of the selected contact.
                ToolStripItem goTo = contacts.ContextMenuStrip.Items[0];

                // The second row is contact 3, whose parent is contact 2, owned by user 2 rather
                // than the current user 1. The jump therefore shows exactly one warning naming
                // both contacts and leaves the selection unchanged.
                contacts.Items[1].Selected = true;
                List<string> warnings = Ui.ClosingMessageBoxes(goTo.PerformClick);
                Assert.Contains("Tomasz", Assert.Single(warnings));
                Assert.Contains("Kasia", warnings[0]);
                Assert.Equal(["Kasia"], Ui.Selected(panel, EntityType.Contact));

                contacts.Items[1].Selected = false;
                // The third row is contact 4, whose parent, contact 1, is owned by the current
                // user. So no box opens and the parent row becomes selected.
                contacts.Items[2].Selected = true;
                Assert.Empty(Ui.ClosingMessageBoxes(goTo.PerformClick));
                Assert.Equal(["Jan"], Ui.Selected(panel, EntityType.Contact));

                // A jump to an entity of another type selects it on that type's tab
                CtrlHashPanel list = Ui.List(panel, EntityType.Contact);
                // Index 1 of the current user's categories is category 2, the child category. The
                // private JumpToEntity handler is read by reflection and invoked with the list as
                // sender.
                IEntityItem category = Shared.EntityRelationDB.GetEntities(EntityType.Category, Shared.UserDB.CurrentUser())[1];
                ((MultiEntityEventHandler)typeof(CtrlHashPanel).GetField("JumpToEntity", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list))
                    .Invoke(list, list, [category], list.PanelContentItems[0], ItemType.None, null);
                Assert.Equal("tabCategoryPanel", Ui.Find<ctrlBaseTabControl>(panel).SelectedTabPage.Name);
                Assert.Equal(["Key customers"], Ui.Selected(panel, EntityType.Category));
            });
        }

        [Fact]
        public void ABurstOfFocusRaisesOnePanelReceiveFocusAfterTheDelayOnTheUiThread()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                List<int> threads = [];
                panel.AddSupportedEvent(EventTopicNames.PanelReceiveFocus, (topic, sender, e) => { threads.Add(Thread.CurrentThread.ManagedThreadId); return null; }, false);

                // Three Enter events arrive 100 ms apart. None of them raises PanelReceiveFocus
                // yet, and after the longer pump the burst yields exactly one event on the UI
                // thread.
                for (int i = 0; i < 3; i++)
                {
                    Ui.Raise(Ui.Rows(panel, EntityType.Contact), "OnEnter", System.EventArgs.Empty);
                    Ui.Pump(100);
                }
                Assert.Empty(threads);
                Ui.Pump(700);
                Assert.Equal([Thread.CurrentThread.ManagedThreadId], threads);
            });
        }

        [Fact]
        public void OnlyTheShownTabPassesSelectionsAndStatesOnButEveryTabPassesChecks()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                using var form = Ui.Show(panel);
                ctrlBaseTabControl tabs = Ui.Find<ctrlBaseTabControl>(panel);
                // Visiting the company tab and returning builds the company list while leaving the
                // contact tab shown.
                tabs.SelectedIndex = 1;
                tabs.SelectedIndex = 0;
                List<string> raised = [];
                foreach (string topic in new[] { EventTopicNames.CurrentSelectedPanelChanged, ActionTopicNames.ItemStateChangedHandle, EventTopicNames.CurrentCheckedPanelChanged })
                    panel.AddSupportedEvent(topic, (name, sender, e) => { raised.Add(name); return null; }, false);

                ListView companies = Ui.Rows(panel, EntityType.Company);
                // A selection on a tab that is not shown raises nothing. A check on that tab still
                // raises CurrentCheckedPanelChanged.
                companies.Items[0].Selected = true;
                Assert.Empty(raised);
                companies.Items[0].Checked = true;
                Assert.Equal([EventTopicNames.CurrentCheckedPanelChanged], raised);

                Ui.Rows(panel, EntityType.Contact).Items[0].Selected = true;
                // On the shown tab, a selection raises the selection event followed by the
                // item-state action.
                Assert.Equal([EventTopicNames.CurrentCheckedPanelChanged, EventTopicNames.CurrentSelectedPanelChanged, ActionTopicNames.ItemStateChangedHandle], raised);
            });
        }

        [Fact]
        public void DisposingSavesTheOpenedListsLayoutsAndRemovesActionsAndHandlers()
        {
            Ui.Run(() =>
            {
                // No using here: disposing the form also disposes the panel it hosts, which the
                // next assert checks.
                CtrlBusinessPanel panel = Ui.Panel();
                using (Ui.Show(panel))
                {
                    // The changed column width must be saved when the panel is disposed and
                    // restored by the next panel.
                    Ui.Rows(panel, EntityType.Contact).Columns[0].Width = 123;
                }
                Assert.True(panel.IsDisposed);
                // After disposal the panel's actions are removed, so the query answers null.
                Assert.Null(Actions.PerformAction(ActionTopicNames.GetTabCtrlPage, panel.PrimaryName, null, null));
                bool loaded = false;
                panel.AddSupportedEvent(EventTopicNames.LoadResultsChanged, (topic, sender, e) => { loaded = true; return null; }, false);
                // A connection announced after disposal must no longer reach the disposed panel's
                // handlers.
                Ui.Connect(ConnectionStatus.Connected);
                Assert.False(loaded);

                using CtrlBusinessPanel again = Ui.Panel();
                using var form = Ui.Show(again);
                Assert.Equal(123, Ui.Rows(again, EntityType.Contact).Columns[0].Width);
            });
        }

        [Fact]
        public void ALanguageChangeLabelsTheTabTooltipsAgain()
        {
            Ui.Run(() =>
            {
                using CtrlBusinessPanel panel = Ui.Panel();
                try
                {
                    // The tooltips follow the new language. The finally block switches back to
                    // English because the language is process-wide and later tests expect English
                    // texts.
                    LanguageService.ChangeLanguage("pl");
                    Assert.Equal(["Kontakty", "Firmy", "Kategorie", "Projekty", "Użytkownicy"], Ui.Find<ctrlBaseTabControl>(panel).TabPages.Cast<TabPage>().Select(page => page.ToolTipText));
                }
                finally
                {
                    LanguageService.ChangeLanguage("en");
                }
            });
        }
    }
}

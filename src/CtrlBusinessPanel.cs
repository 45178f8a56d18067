/*
 * Hosts a tab control with headers on the right and up to five entity list tabs (contact, company,
 * category, project and user), each added only when its load flag is set. GetPanelInstance builds
 * the list control behind a tab lazily, on first selection or on the first action that needs it,
 * then loads its saved layout and items and attaches its handlers once. Panel events are
 * republished as module events, and the latest selected and checked lists are kept for query
 * actions. Focus events pass through a timer and are raised back on the UI thread. SelectItems
 * sets ignoreChange so programmatic selection does not re-raise selection or focus events.
 */
using DevExpress.XtraTab;

using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Entity.UserList.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.ContentPanel.EventArgs;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTabControl;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Main.BusinessPanel
{
    /// <summary>
    /// Control Business Panel
    /// Include Category, Company, Contact, Project
    /// </summary>
    [Module("Main.BusinessPanel.Modules.ctrlBusinessPanel", AllowMultipleInstances = true)]
    public sealed class CtrlBusinessPanel : BaseUserControl, ITabPanel, IBusinessPanelChanged
    {
        /// <summary>
        /// The logger is created with the declaring type found by reflection, so its entries carry
        /// this class as their category.
        /// </summary>
        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// Created in InitializeComponent and docked to fill the control; every tab page built by
        /// InitControls is added to it, and its SelectedPageChanged event drives lazy panel
        /// creation.
        /// </summary>
        private ctrlBaseTabControl tabContentControl;
        /// <summary>
        /// The panel behind the selected tab, set only in tabContentControl_SelectedPageChanged. It
        /// stays null until a page that matches one of the five tabs is selected, and it keeps its
        /// old value if the selection matches none. ActionClickItem_Handler routes clicks by it and
        /// ifVisible compares against it.
        /// </summary>
        private IMultiPanel curMultiPanel;
        /// <summary>
        /// Decides which tabs InitControls creates and is passed on to each list control's
        /// constructor. The parameterless constructor passes true for all five arguments; the other
        /// constructor takes whatever object the caller supplies.
        /// </summary>
        private readonly LoadOptionsArgs loadOptions;
        /// <summary>
        /// Tab page
        /// </summary>
        private XtraTabPage tabCategoryPanel;
        /// <summary>
        /// Tab page
        /// </summary>
        private XtraTabPage tabCompanyPanel;
        /// <summary>
        /// Tab page
        /// </summary>
        private XtraTabPage tabContactPanel;
        /// <summary>
        /// Tab page
        /// </summary>
        private XtraTabPage tabProjectPanel;
        /// <summary>
        /// Tab page for user list
        /// </summary>
        private XtraTabPage tabUserPanel;
        /// <summary>
        /// Category panel
        /// </summary>
        private Control ctrlCategoryList;
        /// <summary>
        /// Company panel
        /// </summary>
        private Control ctrlCompanyList;
        /// <summary>
        /// Contact panel
        /// </summary>
        private Control ctrlContactList;
        /// <summary>
        /// Project panel
        /// </summary>
        private Control ctrlProjectList;
        /// <summary>
        /// User panel
        /// </summary>
        private Control ctrlUserList;

        /// <summary>
        /// Dictionary panel type and panel
        /// </summary>
        private readonly Dictionary<ServerCluster.Object.EntityType, XtraTabPage> panelDict;
        /// <summary>
        /// Ctrl panel dictionary
        /// </summary>
        private readonly Dictionary<ServerCluster.Object.EntityType, IMultiPanel> ctrlPanelDict;

        /// <summary>
        /// Entity change event
        /// </summary>
        public event System.EventHandler<BusinessPanelChangedEventArgs> BusinessPanelChanged;

        /// <summary>
        /// Captured at the end of InitControls from the synchronization context of the constructing
        /// thread. System.Timers.Timer raises Elapsed on a pool thread, so timer_Elapsed schedules
        /// _ControlChanged on this scheduler to raise the focus event back on the UI thread.
        /// </summary>
        private TaskScheduler uiThreadScheduler;

        /// <summary>
        /// Delay timer for panel focus changes
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Panel that last received focus
        /// </summary>
        private Tuple<ISinglePanel, IList<IEntityItem>, IEntityItem> curSelectedPanel;
        /// <summary>
        /// Delay before a focus change is raised
        /// </summary>
        private readonly double selectChangedDelay;
        /// <summary>
        /// Current selected entities
        /// </summary>
        private IList<IEntityItem> currentSelectedEntities;
        /// <summary>
        /// Current checked entities
        /// </summary>
        private IList<IEntityItem> currentCheckedEntities;
        /// <summary>
        /// Ignore selection changes while selecting items
        /// </summary>
        private bool ignoreChange;

        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlBusinessPanel"/> class.
        /// </summary>
        public CtrlBusinessPanel()
        {
            // The dictionaries must exist before InitControls runs, because it adds every created
            // tab page to panelDict.
            panelDict = [];
            ctrlPanelDict = [];
            // Milliseconds; this becomes the focus timer's Interval when
            // CtrlBusinessPanel_PanelReceiveFocus creates the timer.
            selectChangedDelay = 500.0;

            // InitializeComponent creates tabContentControl, which InitControls uses right after,
            // so this call must come first.
            InitializeComponent();

            // All five flags passed as true, so this constructor shows every tab.
            loadOptions = new LoadOptionsArgs(true, true, true, true, true);

            // Tabs are built before RegHandler subscribes to the tab control, and the Load handler
            // then runs the page-changed logic once so the tab selected at load gets its panel.
            InitControls();
            RegHandler();
            RegisterHandlers();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlBusinessPanel"/> class.
        /// </summary>
        /// <param name="param">The param.</param>
        public CtrlBusinessPanel(ConstructorParam param)
        {
            panelDict = [];
            ctrlPanelDict = [];
            selectChangedDelay = 500.0;

            InitializeComponent();

            // The parameter must be a LoadOptionsArgs, or the cast throws InvalidCastException. A
            // null parameter makes InitControls fail when it reads the first flag.
            loadOptions = (LoadOptionsArgs)param.Parameter;

            InitControls();
            RegHandler();
            RegisterHandlers();
        }
        /// <summary>
        /// Init controls
        /// </summary>
        private void InitControls()
        {
            // Layout is suspended while pages are added, and the finally block resumes it even if
            // adding a page throws.
            SuspendLayout();
            try
            {
                // The image list is assigned before any page is created, so the ImageIndex values
                // set below point into it.
                tabContentControl.Images = ControlIconList.ImageList;

                // Pages are added in this order (contact, company, category, project, user), which
                // gives the order of the tab headers. Each type is added to panelDict at most
                // once, so Add never meets a duplicate key.
                if (loadOptions.IfLoadContact)
                {
                    tabContactPanel = new XtraTabPage
                    {
                        // Tab Contact
                        Name = "tabContactPanel",
                        ImageIndex = ControlIconList.Contact
                    };
                    this.tabContentControl.TabPages.Add(tabContactPanel);
                    // SelectItems indexes panelDict by type, so only types whose load flag was set
                    // can be selected through it; any other type throws KeyNotFoundException
                    // there.
                    this.panelDict.Add(ServerCluster.Object.EntityType.Contact, this.tabContactPanel);
                }

                if (loadOptions.IfLoadCompany)
                {
                    this.tabCompanyPanel = new XtraTabPage
                    {
                        // Tab Company
                        Name = "tabCompanyPanel",
                        ImageIndex = ControlIconList.Company
                    };

                    this.tabContentControl.TabPages.Add(this.tabCompanyPanel);
                    this.panelDict.Add(ServerCluster.Object.EntityType.Company, this.tabCompanyPanel);
                }

                if (loadOptions.IfLoadCategory)
                {
                    tabCategoryPanel = new XtraTabPage
                    {
                        // Tab Category
                        Name = "tabCategoryPanel",
                        ImageIndex = ControlIconList.Category
                    };

                    this.tabContentControl.TabPages.Add(this.tabCategoryPanel);
                    this.panelDict.Add(ServerCluster.Object.EntityType.Category, this.tabCategoryPanel);
                }


                if (loadOptions.IfLoadProject)
                {
                    this.tabProjectPanel = new XtraTabPage
                    {
                        // Tab project
                        Name = "tabProjectPanel",
                        ImageIndex = ControlIconList.Project
                    };

                    this.tabContentControl.TabPages.Add(this.tabProjectPanel);
                    this.panelDict.Add(ServerCluster.Object.EntityType.Project, this.tabProjectPanel);
                }

                if (loadOptions.IfLoadUser)
                {
                    this.tabUserPanel = new XtraTabPage
                    {
                        // Tab User
                        Name = "tabUserPanel",
                        ImageIndex = ControlIconList.Group
                    };

                    this.tabContentControl.TabPages.Add(this.tabUserPanel);
                    this.panelDict.Add(ServerCluster.Object.EntityType.User, this.tabUserPanel);
                }

                // Tooltips are set only after all pages exist; SetTabControlTip skips pages whose
                // flag was off.
                DisplayLanguage();
            }
            finally
            {
                this.ResumeLayout(false);
            }

            // Must run on the UI thread that owns the control.
            // TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException
            // when the current thread has no synchronization context.
            uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }
        /// <summary>
        /// Reg hander
        /// </summary>
        private void RegHandler()
        {
            // Set evt
            this.Load += new System.EventHandler(this.CtrlBusinessPanel_Load);
            // This handler creates the panel for a newly selected tab and publishes the tab
            // change.
            this.tabContentControl.SelectedPageChanged += new TabPageChangedEventHandler(tabContentControl_SelectedPageChanged);
            // LanguageChanged is a static event, so it holds a reference to this control until
            // DisposeModule unsubscribes.
            LanguageService.LanguageChanged += OnLanguageChanged;
        }
        /// <summary>
        /// Reg Handlers
        /// </summary>
        public override void RegisterHandlers()
        {
            // Register for DatabaseConnectStatus Changed evt
            ModuleInfoCollection.DefaultModule.AddSupportedEvent(
                EventTopicNames.DatabaseConnectStatusChanged,
                new EventModuleHandler(DatabaseConnectStatus_Handler),
                false);

            // Register action handlers
            this.AddSupportedAction(ActionTopicNames.SelectItems, ActionSelectedItems_Handler, false);
            this.AddSupportedAction(ActionTopicNames.ClickItem, ActionClickItem_Handler, false);
            this.AddSupportedAction(ActionTopicNames.ShowTabPage, ActionShowTabPage_Handler, false);
            // Despite their names, these two actions return the cached selected list and the
            // cached checked list, wrapped in a ParameterEventArgs, not tab pages.
            this.AddSupportedAction(ActionTopicNames.GetTabCtrlPage, ActionGetTabCtrlPage_Handler, false);
            this.AddSupportedAction(ActionTopicNames.GetCompanyCtrlPage, ActionGetCompanyCtrlPage_Handler, false);
            // This topic maps to the user drop handler, which creates the user panel if needed and
            // forwards drop support to it.
            this.AddSupportedAction(ActionTopicNames.GetUserTabCtrlPage, ActionAddSupportedUserDrop_Handler, false);
        }
        /// <summary>
        /// Action click item handler
        /// </summary>
        /// <param name="actionName">The action name.</param>
        /// <param name="actionObject">The action object.</param>
        /// <param name="e">The <see cref="ActionEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private EventArgs ActionSelectedItems_Handler(string actionName, object actionObject, EventArgs e)
        {
            // The cast throws if the action is performed with any other argument type.
            SelectItemsArgs selectItems = (SelectItemsArgs)e;

            // SelectItems switches to the matching tab and selects the entities while ignoreChange
            // suppresses the re-raise of the old selection.
            this.SelectItems(selectItems.EntityType, selectItems.Entities, selectItems.ItemType, selectItems.Item);

            // This action returns no result.
            return null;
        }
        /// <summary>
        /// Action click a item
        /// </summary>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="actionObject">The action object.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private EventArgs ActionClickItem_Handler(string actionName, object actionObject, EventArgs e)
        {
            ClickItemArgs eClick = (ClickItemArgs)e;

            // With a selected tab, the click goes only to that tab's panel, and a false return
            // from ClickItem ends the action with a null result.
            if (this.curMultiPanel != null)
            {
                if (!this.curMultiPanel.ClickItem(eClick.ItemTag)) return null;
                // The Change button on a contact or company panel is the only case that returns
                // EventArgs.Empty instead of null, so the caller can tell it apart by the non-null
                // result.
                if ((ItemButtonType)eClick.ItemTag == ItemButtonType.Change && (this.curMultiPanel.PanelEntityType == ServerCluster.Object.EntityType.Contact || this.curMultiPanel.PanelEntityType == ServerCluster.Object.EntityType.Company))
                {
                    return EventArgs.Empty;
                }
            }
            else
            {
                // No tab has been selected yet. Each case creates the matching panel, which loads
                // its items, and then forwards the click to it through a CtrlHashPanel cast.
                // GetPanelInstance adds the new list to its tab page, so these cases rely on that
                // tab having been created by InitControls.
                switch ((ItemButtonType)eClick.ItemTag)
                {
                    case ItemButtonType.Contact:
                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.Company:
                        this.GetPanelInstance(ServerCluster.Object.EntityType.Company);
                        ((CtrlHashPanel)this.ctrlCompanyList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.Category:
                        this.GetPanelInstance(ServerCluster.Object.EntityType.Category);
                        ((CtrlHashPanel)this.ctrlCategoryList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.Project:
                        this.GetPanelInstance(ServerCluster.Object.EntityType.Project);
                        ((CtrlHashPanel)this.ctrlProjectList).ClickItem(eClick.ItemTag);
                        break;
                    // The mail, messaging, chat log, timer, priority and scheduler buttons all
                    // route to the contact panel, which is created on demand.
                    case ItemButtonType.SendMail:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.Msn:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.ChatLog:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.MailTimer:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.LowPriority:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.NormalPriority:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.HighPriority:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    case ItemButtonType.SchedulerMsg:
                        if (this.curMultiPanel != null)
                        {
                            this.curMultiPanel.ClickItem(eClick.ItemTag);
                            return null;
                        }

                        this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                        ((CtrlHashPanel)this.ctrlContactList).ClickItem(eClick.ItemTag);
                        break;
                    // Button types not listed here do nothing when no tab is selected.
                    default:
                        break;
                }
            }

            // All paths other than the Change case return null.
            return null;
        }
        /// <summary>
        /// Action show tab page handler
        /// </summary>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="actionObject">The action object.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private EventArgs ActionShowTabPage_Handler(string actionName, object actionObject, EventArgs e)
        {
            ShowTabPageArgs eArgs = (ShowTabPageArgs)e;

            // Showing all tabs turns on the headers and raises BusinessPanelChanged with a null
            // type. Otherwise the headers are hidden and the requested page is selected, which
            // runs tabContentControl_SelectedPageChanged and creates its panel. A type not tested
            // below, User included, only hides the headers and raises nothing.
            if (eArgs.IfShowAll)
            {
                this.tabContentControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;

                this.RaiseBusinessPanelChanged(null);
            }
            else
            {
                this.tabContentControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;

                if (eArgs.Type == ServerCluster.Object.EntityType.Category)
                {
                    this.tabContentControl.SelectedTabPage = this.tabCategoryPanel;
                    this.RaiseBusinessPanelChanged(ServerCluster.Object.EntityType.Category);
                }
                else if (eArgs.Type == ServerCluster.Object.EntityType.Company)
                {
                    this.tabContentControl.SelectedTabPage = this.tabCompanyPanel;
                    this.RaiseBusinessPanelChanged(ServerCluster.Object.EntityType.Company);
                }
                else if (eArgs.Type == ServerCluster.Object.EntityType.Contact)
                {
                    this.tabContentControl.SelectedTabPage = this.tabContactPanel;
                    this.RaiseBusinessPanelChanged(ServerCluster.Object.EntityType.Contact);
                }
                else if (eArgs.Type == ServerCluster.Object.EntityType.Project)
                {
                    this.tabContentControl.SelectedTabPage = this.tabProjectPanel;
                    this.RaiseBusinessPanelChanged(ServerCluster.Object.EntityType.Project);
                }
            }

            return null;
        }

        /// <summary>
        /// Listeners receive the chosen entity type, or null when all tabs are shown again; the
        /// null-conditional invoke skips the call when no one is subscribed.
        /// </summary>
        private void RaiseBusinessPanelChanged(ServerCluster.Object.EntityType? type)
        {
            this.BusinessPanelChanged?.Invoke(this, new BusinessPanelChangedEventArgs(type));
        }
        /// <summary>
        /// Actions the get tab page.
        /// </summary>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="actionObject">The action object.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private EventArgs ActionGetTabCtrlPage_Handler(string actionName, object actionObject, EventArgs e)
        {

            // Only panel_SelectedEntitiesChanged writes this field, and only for the panel in the
            // visible tab, so this is null until such a selection event arrives.
            return new ParameterEventArgs<IList<IEntityItem>>(currentSelectedEntities);
        }
        /// <summary>
        /// Actions the get company tab page.
        /// </summary>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="actionObject">The action object.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private EventArgs ActionGetCompanyCtrlPage_Handler(string actionName, object actionObject, EventArgs e)
        {
            // panel_CheckedEntitiesChanged stores checked lists from any created panel without a
            // visibility test, so this is the last checked list from whichever panel raised it
            // most recently.
            return new ParameterEventArgs<IList<IEntityItem>>(currentCheckedEntities);
        }

        private EventArgs ActionAddSupportedUserDrop_Handler(string actionName, object actionObject, EventArgs e)
        {
            // Creates the user panel through the module registry if it does not exist yet; the
            // cast to CtrlUserList matches how GetPanelInstance builds that panel.
            CtrlUserList ctrl = (CtrlUserList)this.GetPanelInstance(ServerCluster.Object.EntityType.User);
            // The cast throws if the action is performed with another argument type.
            AddSupportedDropEventArgs args = (AddSupportedDropEventArgs)e;

            ctrl.AddSupportedDrop(args);
            return null;
        }

        /// <summary>
        /// Set Tip
        /// </summary>
        private void SetTabControlTip()
        {
            // Set tip
            if (this.tabCategoryPanel != null)
                this.tabCategoryPanel.Tooltip = EntityName.CategoryPlural;
            if (this.tabCompanyPanel != null)
                this.tabCompanyPanel.Tooltip = EntityName.CompanyPlural;
            if (this.tabContactPanel != null)
                this.tabContactPanel.Tooltip = EntityName.ContactPlural;
            if (this.tabProjectPanel != null)
                this.tabProjectPanel.Tooltip = EntityName.ProjectPlural;
            // Each page exists only when its load flag was set, hence the null checks. The user
            // tab also has its Text cleared, and this method runs again through DisplayLanguage on
            // each language change.
            if (this.tabUserPanel != null)
            {
                this.tabUserPanel.Text = null;
                this.tabUserPanel.Tooltip = EntityName.UserPlural;
            }
        }
        /// <summary>
        /// Reload data when database connect status changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private EventArgs DatabaseConnectStatus_Handler(string eventTopic, object sender, EventArgs e)
        {
            ConnectionStatusEventArgs args = (ConnectionStatusEventArgs)e;

            // Only a transition to Connected triggers the reload; every other status is ignored
            // and returns null.
            if (args.Connected != ConnectionStatus.Connected)
                return null;
            #region initialize data
            Logger.LogDebug("Refreshing cache data...");
            // The progress form is optional; when present it shows one step for the cache refresh
            // and one for each loaded panel.
            args.FrmProgress?.Step(LanguageService.GetString("Message.RefreshingCacheDataMessage"));
            // The shared cache is reloaded before the current user is read and before any panel
            // loads, so the panels load from the refreshed cache.
            PELDEBEX.Client.Access.Cache.Shared.Reload();
            Logger.LogDebug("Cache data refreshed");

            UserItem user = PELDEBEX.Client.Access.Cache.Shared.UserDB.CurrentUser();
            // Only panels that have already been created are reloaded here. A panel that does not
            // exist yet loads its items from the cache when GetPanelInstance first creates it.
            if (this.ctrlCategoryList != null)
            {
                args.FrmProgress?.Step(string.Format(LanguageService.GetString("Message.AddingDataMessage"), EntityName.Category.ToLower()));
                ((IMultiPanel)this.ctrlCategoryList).LoadItems(user);
            }
            if (this.ctrlCompanyList != null)
            {
                args.FrmProgress?.Step(string.Format(LanguageService.GetString("Message.AddingDataMessage"), EntityName.Company.ToLower()));
                ((IMultiPanel)this.ctrlCompanyList).LoadItems(user);
            }
            if (this.ctrlContactList != null)
            {
                args.FrmProgress?.Step(string.Format(LanguageService.GetString("Message.AddingDataMessage"), EntityName.Contact.ToLower()));
                ((IMultiPanel)this.ctrlContactList).LoadItems(user);
            }
            if (this.ctrlProjectList != null)
            {
                args.FrmProgress?.Step(string.Format(LanguageService.GetString("Message.AddingDataMessage"), EntityName.Project.ToLower()));
                ((IMultiPanel)this.ctrlProjectList).LoadItems(user);
            }
            if (this.ctrlUserList != null)
            {
                args.FrmProgress?.Step(string.Format(LanguageService.GetString("Message.AddingDataMessage"), EntityName.User.ToLower()));
                ((IMultiPanel)this.ctrlUserList).LoadItems(user);
            }
            // After every created panel has reloaded, both grid reload events are raised to other
            // modules with the same connection arguments.
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(EventTopicNames.ReloadGrid, null, args);
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(EventTopicNames.ShortKeyReloadGrid, null, args);
            #endregion

            return null;
        }
        /// <summary>
        /// Dispose resource
        /// </summary>
        protected override void DisposeModule()
        {
            // Remove event
            ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(
                EventTopicNames.DatabaseConnectStatusChanged,
                new EventModuleHandler(this.DatabaseConnectStatus_Handler));

            // Layouts are saved for created panels only, keyed by this control's ToString and the
            // panel's ToString. These are the same keys GetPanelInstance uses with LoadLayout, so
            // changing either ToString breaks the match with layouts saved earlier.
            if (this.ctrlCategoryList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout(this.ToString(), this.ctrlCategoryList.ToString(), this.ctrlCategoryList);

            if (this.ctrlCompanyList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout(this.ToString(), this.ctrlCompanyList.ToString(), this.ctrlCompanyList);

            if (this.ctrlContactList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout(this.ToString(), this.ctrlContactList.ToString(), this.ctrlContactList);

            if (this.ctrlProjectList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout(this.ToString(), this.ctrlProjectList.ToString(), this.ctrlProjectList);

            if (this.ctrlUserList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout(this.ToString(), this.ctrlUserList.ToString(), this.ctrlUserList);

            // These calls remove the same six action topics that RegisterHandlers added.
            this.RemoveSupportedAction(ActionTopicNames.SelectItems);
            this.RemoveSupportedAction(ActionTopicNames.ClickItem);
            this.RemoveSupportedAction(ActionTopicNames.ShowTabPage);
            this.RemoveSupportedAction(ActionTopicNames.GetTabCtrlPage);
            this.RemoveSupportedAction(ActionTopicNames.GetCompanyCtrlPage);
            this.RemoveSupportedAction(ActionTopicNames.GetUserTabCtrlPage);

            // Unsubscribing from the static event releases this control's reference from
            // LanguageService.
            LanguageService.LanguageChanged -= OnLanguageChanged;

            // The focus timer goes with the module, so no pending tick raises a focus event later.
            if (timer != null)
                timer.Dispose();
        }
        /// <summary>
        /// Initialize component
        /// </summary>
        private void InitializeComponent()
        {
            tabContentControl = new ctrlBaseTabControl();
            ((System.ComponentModel.ISupportInitialize)(tabContentControl)).BeginInit();
            this.SuspendLayout();
            // 
            // tabContentControl
            // 
            tabContentControl.AllowDrop = true;
            tabContentControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            tabContentControl.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            tabContentControl.Dock = System.Windows.Forms.DockStyle.Fill;
            tabContentControl.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            tabContentControl.HeaderLocation = TabHeaderLocation.Right;
            tabContentControl.Location = new System.Drawing.Point(0, 0);
            tabContentControl.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            tabContentControl.Name = "tabContentControl";
            tabContentControl.Size = new System.Drawing.Size(480, 480);
            tabContentControl.TabIndex = 1;
            // 
            // CtrlBusinessPanel
            // 
            Controls.Add(tabContentControl);
            Name = "CtrlBusinessPanel";
            this.Size = new System.Drawing.Size(480, 480);
            ((System.ComponentModel.ISupportInitialize)(tabContentControl)).EndInit();
            this.ResumeLayout(false);

        }
        #region Event handler

        /// <summary>
        /// Runs the page-changed logic once at load with null arguments, which the handler does not
        /// read, so the page selected at load gets its panel created, focused and published.
        /// </summary>
        private void CtrlBusinessPanel_Load(object o, EventArgs e)
        {
            tabContentControl_SelectedPageChanged(this, null);
        }
        /// <summary>
        /// Selected tab page changed
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void tabContentControl_SelectedPageChanged(object o, TabPageChangedEventArgs e)
        {
            // Each branch creates the tab's panel if needed, focuses it, sets its width only when
            // the base reports IsPrimary, makes it the current panel and publishes the tab change
            // with its entity type. The branches compare against page fields that stay null for
            // tabs never created, so a null selected page could match one of them; this handler
            // relies on a real page being selected.
            if (this.tabContentControl.SelectedTabPage == this.tabCategoryPanel)
            {
                // Category List
                this.GetPanelInstance(ServerCluster.Object.EntityType.Category);
                ((IMultiPanel)this.ctrlCategoryList).FocusPanel();
                if (IsPrimary)
                    ((IMultiPanel)this.ctrlCategoryList).SetWidth();
                curMultiPanel = (IMultiPanel)this.ctrlCategoryList;

                this.RaiseSupportedEvent(EventTopicNames.SelectedTabPageChanged, this, new SelectedTabPageChangedArgs(ServerCluster.Object.EntityType.Category));
            }
            else if (this.tabContentControl.SelectedTabPage == this.tabCompanyPanel)
            {
                // Company List
                this.GetPanelInstance(ServerCluster.Object.EntityType.Company);
                ((IMultiPanel)this.ctrlCompanyList).FocusPanel();
                if (IsPrimary)
                    ((IMultiPanel)this.ctrlCompanyList).SetWidth();
                curMultiPanel = (IMultiPanel)this.ctrlCompanyList;

                this.RaiseSupportedEvent(EventTopicNames.SelectedTabPageChanged, this, new SelectedTabPageChangedArgs(ServerCluster.Object.EntityType.Company));
            }
            else if (this.tabContentControl.SelectedTabPage == this.tabContactPanel)
            {
                // Contact List
                this.GetPanelInstance(ServerCluster.Object.EntityType.Contact);
                ((IMultiPanel)this.ctrlContactList).FocusPanel();
                if (IsPrimary)
                    ((IMultiPanel)this.ctrlContactList).SetWidth();
                curMultiPanel = ((IMultiPanel)this.ctrlContactList);

                this.RaiseSupportedEvent(EventTopicNames.SelectedTabPageChanged, this, new SelectedTabPageChangedArgs(ServerCluster.Object.EntityType.Contact));
            }
            else if (this.tabContentControl.SelectedTabPage == this.tabProjectPanel)
            {
                // Project List
                this.GetPanelInstance(ServerCluster.Object.EntityType.Project);
                ((IMultiPanel)this.ctrlProjectList).FocusPanel();
                if (IsPrimary)
                    ((IMultiPanel)this.ctrlProjectList).SetWidth();
                curMultiPanel = ((IMultiPanel)this.ctrlProjectList);

                this.RaiseSupportedEvent(EventTopicNames.SelectedTabPageChanged, this, new SelectedTabPageChangedArgs(ServerCluster.Object.EntityType.Project));
            }
            else if (this.tabContentControl.SelectedTabPage == this.tabUserPanel)
            {
                // User List
                this.GetPanelInstance(ServerCluster.Object.EntityType.User);
                ((IMultiPanel)this.ctrlUserList).FocusPanel();
                if (IsPrimary)
                    ((IMultiPanel)this.ctrlUserList).SetWidth();
                curMultiPanel = ((IMultiPanel)this.ctrlUserList);

                this.RaiseSupportedEvent(EventTopicNames.SelectedTabPageChanged, this, new SelectedTabPageChangedArgs(ServerCluster.Object.EntityType.User));
            }

            // SelectItems sets ignoreChange while it switches tabs and selects the requested
            // entities. During that switch the current panel's existing selection is not
            // re-raised.
            if (ignoreChange)
                return;
            // Outside SelectItems, the new current panel re-raises its selection, so
            // panel_SelectedEntitiesChanged updates currentSelectedEntities for the tab just
            // shown.
            if (curMultiPanel != null)
                curMultiPanel.RaiseSelectedEntitiesChanged();
        }
        #endregion

        #region Private method
        /// <summary>
        /// Get Instance
        /// </summary>
        /// <param name="panelType">Panel type</param>
        /// <returns>Ctrl instance</returns>
        private IMultiPanel GetPanelInstance(ServerCluster.Object.EntityType panelType)
        {
            // ctrlPanel stays null when the panel already exists (the early returns) or the type
            // is unsupported. Because of this, the handler and load code after the switch runs
            // only once per panel.
            IMultiPanel ctrlPanel = null;

            switch (panelType)
            {
                // Category panel
                case ServerCluster.Object.EntityType.Category:
                    if (this.ctrlCategoryList != null)
                        return (IMultiPanel)this.ctrlCategoryList;

                    // Each list control gets this control and the load options, and fills its tab
                    // page.
                    this.ctrlCategoryList = new CtrlCategoryList(this, loadOptions)
                    {
                        Dock = DockStyle.Fill
                    };

                    // The list is placed on its tab page before its saved layout is applied.
                    this.tabCategoryPanel.Controls.Add(this.ctrlCategoryList);
                    // Load layout
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout(this.ToString(), this.ctrlCategoryList.ToString(), this.ctrlCategoryList);

                    ctrlPanel = (IMultiPanel)this.ctrlCategoryList;
                    // The indexer stores the panel so SelectItems can reach it by entity type.
                    ctrlPanelDict[ServerCluster.Object.EntityType.Category] = ctrlPanel;
                    break;
                // Company Panel
                case ServerCluster.Object.EntityType.Company:
                    if (this.ctrlCompanyList != null)
                        return (IMultiPanel)this.ctrlCompanyList;

                    this.ctrlCompanyList = new CtrlCompanyList(this, loadOptions)
                    {
                        Dock = DockStyle.Fill
                    };
                    this.tabCompanyPanel.Controls.Add(this.ctrlCompanyList);
                    // Load layout
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout(this.ToString(), this.ctrlCompanyList.ToString(), this.ctrlCompanyList);

                    ctrlPanel = (IMultiPanel)this.ctrlCompanyList;
                    ctrlPanelDict[ServerCluster.Object.EntityType.Company] = ctrlPanel;
                    break;
                // Contact Panel
                case ServerCluster.Object.EntityType.Contact:
                    if (this.ctrlContactList != null)
                        return (IMultiPanel)this.ctrlContactList;

                    this.ctrlContactList = new CtrlContactList(this, loadOptions)
                    {
                        Dock = DockStyle.Fill
                    };
                    this.tabContactPanel.Controls.Add(this.ctrlContactList);
                    // Load layout
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout(this.ToString(), this.ctrlContactList.ToString(), this.ctrlContactList);

                    ctrlPanel = (IMultiPanel)this.ctrlContactList;
                    ctrlPanelDict[ServerCluster.Object.EntityType.Contact] = ctrlPanel;
                    break;
                // Project Panel
                case ServerCluster.Object.EntityType.Project:
                    if (this.ctrlProjectList != null)
                        return (IMultiPanel)this.ctrlProjectList;

                    this.ctrlProjectList = new CtrlProjectList(this, loadOptions)
                    {
                        Dock = DockStyle.Fill
                    };
                    this.tabProjectPanel.Controls.Add(this.ctrlProjectList);
                    // Load layout
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout(this.ToString(), this.ctrlProjectList.ToString(), this.ctrlProjectList);

                    ctrlPanel = (IMultiPanel)this.ctrlProjectList;
                    ctrlPanelDict[ServerCluster.Object.EntityType.Project] = ctrlPanel;
                    break;
                // User Panel
                case ServerCluster.Object.EntityType.User:
                    if (this.ctrlUserList != null)
                        return (IMultiPanel)this.ctrlUserList;

                    // The user panel is created from the module registry by its function name and
                    // shown inside the user tab through ShowUI, not added to the page directly.
                    IModule userModule = ModuleInfoCollection.InstanceOf()[CtrlUserList.FUNCTIONNAME].CreateModule(this);
                    userModule.ShowUI(false, this.tabUserPanel, true);

                    // The cast throws if the registered module is not a CtrlUserList.
                    this.ctrlUserList = (CtrlUserList)userModule;
                    // Load layout
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout(this.ToString(), this.ctrlUserList.ToString(), this.ctrlUserList);

                    ctrlPanel = (IMultiPanel)this.ctrlUserList;
                    ctrlPanelDict[ServerCluster.Object.EntityType.User] = ctrlPanel;
                    break;
                default:
                    // Unsupported types are only logged, and the method returns null.
                    Logger.LogDebug("GetPanelInstance: Panel '{PanelType}' not supported.", panelType);
                    break;
            }
            if (ctrlPanel == null)
                return null;

            // The checked handler is attached before LoadItems and the other handlers after it.
            // Checked changes raised during the initial load reach this control, while selection,
            // double-click, jump, state and focus events raised during the load are not handled
            // here.
            ctrlPanel.CheckedEntitiesChangedEvent += new MultiEntityEventHandler(panel_CheckedEntitiesChanged);

            // Load data
            UserItem user = PELDEBEX.Client.Access.Cache.Shared.UserDB.CurrentUser();
            // Items are loaded for the current user read from the shared cache.
            ctrlPanel.LoadItems(user);

            ctrlPanel.SelectedEntitiesChanged += new MultiEntityEventHandler(panel_SelectedEntitiesChanged);
            ctrlPanel.DoubleClickEntity += new MultiEntityEventHandler(panel_DoubleClickEntity);
            ctrlPanel.JumpToEntity += new MultiEntityEventHandler(panel_JumpToEntity);
            ctrlPanel.ItemStateChanged += new ItemStateEventHandler(panel_ItemStateChanged);
            ctrlPanel.PanelReceiveFocus += new MultiEntityEventHandler(CtrlBusinessPanel_PanelReceiveFocus);

            return ctrlPanel;
        }

        /// <summary>
        /// Every focus change is handed to a timer, so focus is published after selectChangedDelay,
        /// on the UI thread.
        /// </summary>
        private void CtrlBusinessPanel_PanelReceiveFocus(object sender, ISinglePanel panel, IList<IEntityItem> entities, IEntityItem entity, ServerCluster.Object.ItemType type, ServerCluster.Object.Item item)
        {
            // Focus changes caused by SelectItems are ignored while it runs.
            if (ignoreChange)
                return;

            // The timer is created on first use and kept for the lifetime of the control;
            // DisposeModule disposes it.
            if (timer == null)
            {
                timer = new System.Timers.Timer
                {
                    Interval = this.selectChangedDelay
                };
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            }

            // Each call replaces the stored tuple, so only the latest focus is reported. For
            // example, focus on panel A and then on panel B within the delay gives one event, for
            // B.
            this.curSelectedPanel = new Tuple<ISinglePanel, IList<IEntityItem>, IEntityItem>(panel, entities, entity);

            // Enabling the timer schedules the tick that publishes the stored focus.
            timer.Enabled = true;
        }

        /// <summary>
        /// Runs on a pool thread. Disabling the timer first makes each enable produce a single
        /// tick.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Enabled = false;

            // The tuple is read when the timer fires, not when focus changed, and is then passed
            // to _ControlChanged on the UI scheduler.
            Task.Factory.StartNew(_ControlChanged, this.curSelectedPanel, Task.Factory.CancellationToken, TaskCreationOptions.None, uiThreadScheduler);
        }

        /// <summary>
        /// Runs on the UI thread through uiThreadScheduler.
        /// </summary>
        private void _ControlChanged(object parameter)
        {
            Tuple<ISinglePanel, IList<IEntityItem>, IEntityItem> focused = (Tuple<ISinglePanel, IList<IEntityItem>, IEntityItem>)parameter;

            ISinglePanel panel = focused.Item1;
            IList<IEntityItem> entities = focused.Item2;
            IEntityItem entity = focused.Item3;

            // The published event carries the panel's type and content items with the focused
            // entities, but the item type is always None and the item always null.
            this.RaiseSupportedEvent(EventTopicNames.PanelReceiveFocus, this, new MultiEntityArgs(panel.PanelEntityType, panel.PanelContentItems, entities, entity, ServerCluster.Object.ItemType.None, null));
        }
        /// <summary>
        /// Raises the item state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="itemStates">The item states.</param>
        void panel_ItemStateChanged(object sender, ISinglePanel panel, IDictionary<ItemButtonType, bool> itemStates)
        {
            // State changes are forwarded only while a page is selected.
            if (this.tabContentControl.SelectedTabPage == null)
                return;

            // Contains tests whether the sending panel lies inside the selected page, so state
            // changes from hidden tabs are dropped. The last flag is true when the panel sits in
            // the Checked location.
            if (this.tabContentControl.SelectedTabPage.Contains((Control)sender))
                this.RaiseSupportedEvent(ActionTopicNames.ItemStateChangedHandle, this, new ItemStateChangedArgs(itemStates, panel.PanelEntityType, panel.PanelLocation == PanelLocation.Checked));
        }
        /// <summary>
        /// Panel checked entities changed
        /// </summary>
        /// <param name="sender">Panel</param>
        /// <param name="panel">Panel</param>
        /// <param name="entities">Entities</param>
        private void panel_CheckedEntitiesChanged(object sender, ISinglePanel panel, IList<IEntityItem> entities, IEntityItem entity, ServerCluster.Object.ItemType type, ServerCluster.Object.Item item)
        {
            // Stored for GetCompanyCtrlPage and published with no test of which tab is visible.
            currentCheckedEntities = entities;
            this.RaiseSupportedEvent(EventTopicNames.CurrentCheckedPanelChanged, this, new MultiEntityArgs(panel.PanelEntityType, panel.PanelContentItems, entities, entity, type, item));
        }
        /// <summary>
        /// Panel selected entites changed
        /// </summary>
        /// <param name="sender">Panel</param>
        /// <param name="panel">Panel</param>
        /// <param name="entities">Entities</param>
        private void panel_SelectedEntitiesChanged(object sender, ISinglePanel panel, IList<IEntityItem> entities, IEntityItem entity, ServerCluster.Object.ItemType type, ServerCluster.Object.Item item)
        {
            // A selection change cancels any pending focus tick, so a focus notification still
            // waiting on the timer is dropped.
            if (timer != null)
                timer.Enabled = false;

            // Without a selected page no selection is stored or published.
            if (this.tabContentControl.SelectedTabPage == null)
                return;

            // Only the panel in the visible tab updates currentSelectedEntities and publishes the
            // change; selection events from hidden panels are ignored.
            if (this.tabContentControl.SelectedTabPage.Contains((Control)sender))
            {
                this.currentSelectedEntities = entities;
                this.RaiseSupportedEvent(EventTopicNames.CurrentSelectedPanelChanged, this, new MultiEntityArgs(panel.PanelEntityType, panel.PanelContentItems, entities, entity, type, item));
            }
        }
        /// <summary>
        /// Panel double click
        /// </summary>
        /// <param name="sender">Panel</param>
        /// <param name="entities">Entities</param>
        /// <param name="entity">double clicked entity</param>
        private void panel_DoubleClickEntity(object sender, ISinglePanel panel, IList<IEntityItem> entities, IEntityItem entity, ServerCluster.Object.ItemType type, ServerCluster.Object.Item item)
        {

        }
        /// <summary>
        /// Panel jump to entity
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="panel"></param>
        /// <param name="entities"></param>
        /// <param name="entity"></param>
        /// <param name="type"></param>
        /// <param name="item"></param>
        private void panel_JumpToEntity(object sender, ISinglePanel panel, IList<IEntityItem> entities, IEntityItem entity, ServerCluster.Object.ItemType type, ServerCluster.Object.Item item)
        {
            // Check if owner is people
            if (entities[0].EntityType == ServerCluster.Object.EntityType.Contact || entities[0].EntityType == ServerCluster.Object.EntityType.Company)
            {
                // Jumps to a contact or company require that the current user owns the first
                // entity. If not, a warning names both entities and the jump stops. This needs a
                // non-empty list and a non-null entity.
                if (!PELDEBEX.Client.Access.Cache.Shared.EntityRelationDB.IfOwnEntity(entities[0].EntityType, entities[0].Id))
                {
                    PELDEBEXMessageBox.Show(
                        this,
                        LanguageService.GetString("Message.JumpToInvalidMessage", PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(entities[0].EntityType, true, true), entities[0].Name, PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(entity.EntityType, true, false), entity.Name),
                        LanguageService.GetString("Message.JumpToInvalidTitle"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }
            }

            // Targets of other types skip the ownership check, and the whole list is selected in
            // the tab of the first entity's type.
            SelectItems(entities[0].EntityType, entities);
        }

        private void SelectItems(ServerCluster.Object.EntityType type, IList<IEntityItem> entities, ServerCluster.Object.ItemType itemType = ServerCluster.Object.ItemType.None, ServerCluster.Object.Item item = null)
        {
            // ignoreChange is set for the whole selection and always reset in finally, so an
            // exception cannot leave page-change and focus events suppressed.
            ignoreChange = true;
            try
            {
                // Get panel
                XtraTabPage panel = this.panelDict[type];
                // Activate
                this.tabContentControl.SelectedTabPage = panel;
                // Panel select items
                this.ctrlPanelDict[type].SelectItems(entities, itemType, item);

                // When a specific item is given, the content panel is asked through an action to
                // show that item type's detail view.
                if (item != null)
                {
                    // Switch to item detail tab
                    CurrentContentArgs e = new CurrentContentArgs(itemType);
                    Actions.PerformAction(ActionTopicNames.ContentPanelViewContent, PrimaryName, this, e);
                }
            }
            finally
            {
                ignoreChange = false;
            }
        }

        /// <summary>
        /// Returns true only when the given panel is the one behind the selected tab; null always
        /// gives false.
        /// </summary>
        public bool ifVisible(IMultiPanel panel)
        {
            if (panel == null)
                return false;

            return this.curMultiPanel == panel;
        }
        #endregion

        #region Handle language changed
        private void OnLanguageChanged(object sender, string currentLang)
        {
            // The language event may arrive on another thread; BeginInvoke queues DisplayLanguage
            // onto the UI thread without waiting for it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(DisplayLanguage));
                return;
            }

            DisplayLanguage();
        }
        /// <summary>
        /// Called from InitControls and on each language change; setting the tab tooltips is its
        /// only step.
        /// </summary>
        private void DisplayLanguage()
        {
            SetTabControlTip();
        }
        #endregion
    }
}

/*
 * Hosts up to five entity list panels (contact, company, category, project and user) as pages of
 * one tab control, and builds each panel only when its tab is first shown or an action needs it.
 * The load options given at construction decide which tab pages exist, so the constructor runs
 * InitializeComponent, stores the options, and only then calls InitControls, InitEvents and
 * RegisterHandlers. Module events and actions, keyed by string, come in to reload panels, retitle
 * tabs, select items or click buttons. Panel events go back out as module events, and selection
 * and item-state events pass only when the sending panel sits on the selected tab. On module
 * disposal, each panel that was built saves its layout under the same key it loaded from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraTab;

using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Common.Item;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Entity.CategoryList;
using PELDEBEX.Client.Framework.Entity.UserList;
using PELDEBEX.Client.Framework.Entity.UserList.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Services;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Library;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Library.BaseTabControl;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;

using log4net;

namespace PELDEBEX.Client.Main.BusinessPanel
{
	/// <summary>
	/// Summary description for ctrlBusinessPanel.
	/// </summary>
	[Module("Main.BusinessPanel.Modules.ctrlBusinessPanel", AllowMultipleInstances = true)]
	public class ctrlBusinessPanel : 
        BaseUserControl, ITabPanel, IDisposable
    {
        #region Private Field
        /// <summary>
        /// One logger per type; it is used only for the two debug messages in OnConnectionStatus.
        /// </summary>
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private Container components = null;

        private ctrlBaseTabControl m_tclMain;

        /// <summary>
        /// Each tab page is created in InitControls only when its load option is set, and otherwise
        /// stays null; SetEntityNames and the tab-selection handler compare against these fields,
        /// so a null page is never matched.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage m_tpgCategoryList;
        private DevExpress.XtraTab.XtraTabPage m_tpgCompanyList;
        private DevExpress.XtraTab.XtraTabPage m_tpgContactList;
        private DevExpress.XtraTab.XtraTabPage m_tpgProjectList;
        private DevExpress.XtraTab.XtraTabPage m_tpgUserList;
        /// <summary>
        /// Each panel field stays null until loadMultiPanel first builds that panel and wires its
        /// events to this control. A non-null field therefore means the panel exists, and the
        /// reload and layout-saving code tests for that before touching it.
        /// </summary>
        private Control m_ctrlCategoryList;
        private Control m_ctrlCompanyList;
        private Control m_ctrlContactList;
        private Control m_ctrlProjectList;
        private Control m_ctrlUserList;

        /// <summary>
        /// Last selection reported by the panel on the visible tab, stored as the same array
        /// reference; it is null until the first such report, and OnGetSelectedItems hands it out
        /// unchanged.
        /// </summary>
        private IEntityItem[] _selectedEntities;

        /// <summary>
        /// Panel of the most recently handled tab selection, set in m_tclMain_SelectedPageChanged;
        /// OnClickItem routes clicks to it and ifVisible compares against it.
        /// </summary>
        private IMultiPanel m_lastFocusedPanel;

        /// <summary>
        /// Decides which tab pages InitControls creates, and is also passed to the category,
        /// company, contact and project panel constructors.
        /// </summary>
        private LoadOptionsArgs m_loadOptions;
        #endregion

        #region Public Method
        /// <summary>
        /// Default constructor used when no ConstructorParam is supplied.
        /// </summary>
        public ctrlBusinessPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // The options must be set before InitControls, which reads them to choose the tab
            // pages; every flag passed here is true.
            m_loadOptions = new LoadOptionsArgs(true, true, true, true, true);

            InitControls();
            InitEvents();
            RegisterHandlers();
		}

        /// <summary>
        /// param.Parameter must hold a LoadOptionsArgs, or the cast throws InvalidCastException; a
        /// null Parameter casts to null and makes InitControls throw NullReferenceException on the
        /// first option check.
        /// </summary>
        public ctrlBusinessPanel(ConstructorParam param)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            m_loadOptions = (LoadOptionsArgs)param.Parameter;

            InitControls();
            InitEvents();
            RegisterHandlers();
        }
        #endregion

        #region Init Method
        /// <summary>
        /// Creates only the empty tab pages, in the fixed order contact, company, category,
        /// project, user, skipping any page whose option is false. The panels inside them are built
        /// later by loadMultiPanel. Layout is suspended while pages are added, and the finally
        /// block resumes it even if a step throws.
        /// </summary>
        private void InitControls()
        {
            this.SuspendLayout();
            try
            {
                // The image list is assigned before any page is added so each page's ImageIndex
                // refers to an entry in ControlIconList.ImageList.
                m_tclMain.Images = ControlIconList.ImageList;

                if (m_loadOptions.IfLoadContact)
                {
                    m_tpgContactList = new DevExpress.XtraTab.XtraTabPage();
                    m_tpgContactList.Name = "Contact";
                    m_tpgContactList.ImageIndex = ControlIconList.Contact;
                    m_tclMain.TabPages.Add(m_tpgContactList);
                }

                if (m_loadOptions.IfLoadCompany)
                {
                    m_tpgCompanyList = new DevExpress.XtraTab.XtraTabPage();
                    m_tpgCompanyList.Name = "Company";
                    m_tpgCompanyList.ImageIndex = ControlIconList.Company;
                    m_tclMain.TabPages.Add(m_tpgCompanyList);
                }

                if (m_loadOptions.IfLoadCategory)
                {
                    m_tpgCategoryList = new DevExpress.XtraTab.XtraTabPage();
                    m_tpgCategoryList.Name = "Category";
                    m_tpgCategoryList.ImageIndex = ControlIconList.Category;
                    m_tclMain.TabPages.Add(m_tpgCategoryList);
                }

                if (m_loadOptions.IfLoadProject)
                {
                    m_tpgProjectList = new DevExpress.XtraTab.XtraTabPage();
                    m_tpgProjectList.Name = "Project";
                    m_tpgProjectList.ImageIndex = ControlIconList.Project;
                    m_tclMain.TabPages.Add(m_tpgProjectList);
                }

                if (m_loadOptions.IfLoadUser)
                {
                    m_tpgUserList = new DevExpress.XtraTab.XtraTabPage();
                    m_tpgUserList.Name = "User";
                    // The user page takes the Group icon, not an icon named after users.
                    m_tpgUserList.ImageIndex = ControlIconList.Group;
                    m_tclMain.TabPages.Add(m_tpgUserList);
                }

                // Runs after all pages are added so every page created above receives its tooltip.
                SetEntityNames();
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// FullyPainted calls the page-changed handler directly, so the tab that is already
        /// selected when the control first paints has its panel built and focused without any page
        /// change taking place.
        /// </summary>
        private void InitEvents()
        {
            this.FullyPainted += new EventHandler(ctrlBusinessPanel_FullyPainted);
            this.m_tclMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.m_tclMain_SelectedPageChanged);
        }

        /// <summary>
        /// Two events are subscribed on the shared DefaultModule and are removed again in
        /// DisposeModule. The view-options event and the five actions are registered on this
        /// instance.
        /// </summary>
        public override void RegisterHandlers()
        {
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.EntityNameChanged", new EventModuleHandler(OnEntityNameChanged));
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.ConnectionStatus", new EventModuleHandler(OnConnectionStatus));

            this.AddSupportedEvent("Main.BusinessPanel.EventKeys.ViewOptionsChanged", new EventModuleHandler(OnViewOptionsChanged));

            this.AddSupportedAction("Main.BusinessPanel.SupportedKeys.SelectItems", new ActionModuleHandler(OnSelectItems));
            this.AddSupportedAction("Main.BusinessPanel.SupportedKeys.ClickItem", new ActionModuleHandler(OnClickItem));
            this.AddSupportedAction("Main.BusinessPanel.SupportedKeys.ShowTabPage", new ActionModuleHandler(OnShowTabPage));
            this.AddSupportedAction("Main.BusinessPanel.SupportedKeys.GetSelectedItems", new ActionModuleHandler(OnGetSelectedItems));
            this.AddSupportedAction("Main.BusinessPanel.SupportedKeys.AddSupportedUserListDrop", new ActionModuleHandler(OnAddSupportedUserListDrop));
        }

        /// <summary>
        /// Only Entities[0] is used; an empty array throws IndexOutOfRangeException before any
        /// panel is touched.
        /// </summary>
        private EventArgs OnSelectItems(string key, object sender, EventArgs e)
        {
            SelectItemsArgs se = (SelectItemsArgs)e;
            this.jumpToEntity(se.Type, se.Entities[0]);
            return null;
        }

        /// <summary>
        /// When a panel has been focused, the click goes to it, and a false result ends the call
        /// with null. LocateDuplicate on a company or contact panel returns EventArgs.Empty instead
        /// of null, so the caller can tell that case apart. With no panel focused yet, the switch
        /// sends each cross-group tag to the panel of its own type and the remaining listed tags to
        /// the contact panel, building the target panel first when needed. Tags not listed are
        /// ignored.
        /// </summary>
        private EventArgs OnClickItem(string key, object sender, EventArgs e)
        {
            ClickItemArgs se = (ClickItemArgs)e;
            if (m_lastFocusedPanel != null)
            {
                if (!m_lastFocusedPanel.ClickItem(se.ItemTag)) return null;

                // ItemTag must hold an ItemButtonType value, or this cast throws
                // InvalidCastException.
                if ((ItemButtonType)se.ItemTag == ItemButtonType.LocateDuplicate)
                    if (m_lastFocusedPanel.PanelEntityType == EntityType.Company ||
                        m_lastFocusedPanel.PanelEntityType == EntityType.Contact)
                        return EventArgs.Empty;
            }
            else
            {
                switch ((ItemButtonType)se.ItemTag)
                {
                    case ItemButtonType.ContactCrossGroup:
                        // loadMultiPanel is called only for its side effect of filling
                        // m_ctrlContactList, which the next line reads. It adds the new panel to
                        // m_tpgContactList, so that page must exist.
                        if (m_ctrlContactList == null) loadMultiPanel(EntityType.Contact);
                        ((ctrlContactList)m_ctrlContactList).ClickItem(se.ItemTag);
                        break;
                    case ItemButtonType.CompanyCrossGroup:
                        if (m_ctrlCompanyList == null) loadMultiPanel(EntityType.Company);
                        ((ctrlCompanyList)m_ctrlCompanyList).ClickItem(se.ItemTag);
                        break;
                    case ItemButtonType.CategoryCrossGroup:
                        if (m_ctrlCategoryList == null) loadMultiPanel(EntityType.Category);
                        ((ctrlCategoryList)m_ctrlCategoryList).ClickItem(se.ItemTag);
                        break;
                    case ItemButtonType.ProjectCrossGroup:
                        if (m_ctrlProjectList == null) loadMultiPanel(EntityType.Project);
                        ((ctrlProjectList)m_ctrlProjectList).ClickItem(se.ItemTag);
                        break;
                    case ItemButtonType.SearchDuplicate:
                        if (m_lastFocusedPanel != null)
                        {
                            if (!m_lastFocusedPanel.ClickItem(se.ItemTag)) return null;
                        }
                        else
                        {
                            if (m_ctrlContactList == null) loadMultiPanel(EntityType.Contact);
                            ((ctrlContactList)m_ctrlContactList).ClickItem(se.ItemTag);
                        }
                        break;
                    case ItemButtonType.SearchSide:
                        if (m_lastFocusedPanel != null)
                        {
                            if (!m_lastFocusedPanel.ClickItem(se.ItemTag)) return null;
                        }
                        else
                        {
                            if (m_ctrlContactList == null) loadMultiPanel(EntityType.Contact);
                            ((ctrlContactList)m_ctrlContactList).ClickItem(se.ItemTag);
                        }
                        break;
                    case ItemButtonType.JumpToOwnerContact:
                        if (m_lastFocusedPanel != null)
                        {
                            if (!m_lastFocusedPanel.ClickItem(se.ItemTag)) return null;
                        }
                        else
                        {
                            if (m_ctrlContactList == null) loadMultiPanel(EntityType.Contact);
                            ((ctrlContactList)m_ctrlContactList).ClickItem(se.ItemTag);
                        }
                        break;
                    case ItemButtonType.LocateCompletely:
                        if (m_lastFocusedPanel != null)
                        {
                            if (!m_lastFocusedPanel.ClickItem(se.ItemTag)) return null;
                        }
                        else
                        {
                            if (m_ctrlContactList == null) loadMultiPanel(EntityType.Contact);
                            ((ctrlContactList)m_ctrlContactList).ClickItem(se.ItemTag);
                        }
                        break;
                    case ItemButtonType.ShowAllAttachment:
                        if (m_lastFocusedPanel != null)
                        {
                            if (!m_lastFocusedPanel.ClickItem(se.ItemTag)) return null;
                        }
                        else
                        {
                            if (m_ctrlContactList == null) loadMultiPanel(EntityType.Contact);
                            ((ctrlContactList)m_ctrlContactList).ClickItem(se.ItemTag);
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// With IfShowAll set, the tab headers are shown and the selection is left alone. Otherwise
        /// the headers are hidden and the page for se.Type is selected. Setting SelectedTabPage
        /// raises SelectedPageChanged, which builds and focuses that panel. EntityType.User has no
        /// branch here, so the selection stays as it was.
        /// </summary>
        private EventArgs OnShowTabPage(string key, object sender, EventArgs e)
        {
            ShowTabPageArgs se = (ShowTabPageArgs)e;
            if (se.IfShowAll)
                m_tclMain.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            else
            {
                m_tclMain.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
                if (se.Type == EntityType.Category)
                    m_tclMain.SelectedTabPage = m_tpgCategoryList;
                else if (se.Type == EntityType.Company)
                    m_tclMain.SelectedTabPage = m_tpgCompanyList;
                else if (se.Type == EntityType.Contact)
                    m_tclMain.SelectedTabPage = m_tpgContactList;
                else if (se.Type == EntityType.Project)
                    m_tclMain.SelectedTabPage = m_tpgProjectList;
            }
            return null;
        }

        /// <summary>
        /// Wraps the stored array without copying it; the result may carry null if no visible panel
        /// has reported a selection yet.
        /// </summary>
        private EventArgs OnGetSelectedItems(string key, object sender, EventArgs e)
        {
            return new ParameterEventArgs<IEntityItem[]>(_selectedEntities);
        }

        /// <summary>
        /// loadMultiPanel returns the existing user panel if there is one, so repeated calls add
        /// drop support to the same instance rather than creating new panels.
        /// </summary>
        private EventArgs OnAddSupportedUserListDrop(string key, object sender, EventArgs e)
        {
            ctrlUserList ctrlUser = (ctrlUserList)loadMultiPanel(EntityType.User);
            AddSupportedDropEventArgs arg = (AddSupportedDropEventArgs)e;
            ctrlUser.addSupportedDrop(arg);
            return null;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Tab pages show their entity names only as tooltips taken from the current naming
        /// settings. The user page's Text is also cleared here. Pages that were never created are
        /// skipped.
        /// </summary>
        private void SetEntityNames()
        {
            if (m_tpgCategoryList != null)
            {
                m_tpgCategoryList.Tooltip = PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(EntityType.Category, false, true);
            }
            if (m_tpgCompanyList != null)
            {
                m_tpgCompanyList.Tooltip = PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(EntityType.Company, false, true);
            }
            if (m_tpgContactList != null)
            {
                m_tpgContactList.Tooltip = PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(EntityType.Contact, false, true);
            }
            if (m_tpgProjectList != null)
            {
                m_tpgProjectList.Tooltip = PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(EntityType.Project, false, true);
            }
            if (m_tpgUserList != null)
            {
                m_tpgUserList.Text = null;
                m_tpgUserList.Tooltip = PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(EntityType.User, false, true);
            }
        }

        /// <summary>
        /// Runs when entity names change, so every existing tooltip picks up the new wording.
        /// </summary>
        private EventArgs OnEntityNameChanged(string key, object sender, EventArgs e)
        {
            SetEntityNames();
            return null;
        }

        /// <summary>
        /// Acts only when the status is Logined. It reloads the Shared cache first, so that
        /// CurrentUser and every panel read fresh data. It then reloads each panel that already
        /// exists and steps the progress form once per panel, when a progress form is given. Panels
        /// not built yet are skipped and load their items on first paint through
        /// panel_FullyPainted.
        /// </summary>
        private EventArgs OnConnectionStatus(string key, object sender, EventArgs e)
        {
            ConnectionStatusEventArgs se = (ConnectionStatusEventArgs)e;
            if (se.Connected != ConnectionStatus.Logined) return null;
            
            m_logger.Debug("Refreshing business relations cache...");
            if (se.FrmProgress != null)
                se.FrmProgress.step(LanguageService.GetString("Form.Main.BusinessPanel.Progress.1"));
            // Must come before CurrentUser and LoadItems below, which read from the reloaded
            // cache.
            Shared.Reload();

            m_logger.Debug("Refreshing business relations display...");
            UserItem userItem = Shared.UserDB.CurrentUser();

            if (m_ctrlCategoryList != null)
            {
                if (se.FrmProgress != null)
                    se.FrmProgress.step(string.Format(LanguageService.GetString("Form.Main.BusinessPanel.Progress.2"), EntityName.BusinessEntityCategoryNameSingle.ToLower()));
                ((IMultiPanel)m_ctrlCategoryList).LoadItems(userItem);
            }
            if (m_ctrlCompanyList != null)
            {
                if (se.FrmProgress != null)
                    se.FrmProgress.step(string.Format(LanguageService.GetString("Form.Main.BusinessPanel.Progress.2"), EntityName.BusinessEntityCompanyNameSingle.ToLower()));
                ((IMultiPanel)m_ctrlCompanyList).LoadItems(userItem);
            }
            if (m_ctrlContactList != null)
            {
                if (se.FrmProgress != null)
                    se.FrmProgress.step(string.Format(LanguageService.GetString("Form.Main.BusinessPanel.Progress.2"), EntityName.BusinessEntityContactNameSingle.ToLower()));
                ((IMultiPanel)m_ctrlContactList).LoadItems(userItem);
            }
            if (m_ctrlProjectList != null)
            {
                if (se.FrmProgress != null)
                    se.FrmProgress.step(string.Format(LanguageService.GetString("Form.Main.BusinessPanel.Progress.2"), EntityName.BusinessEntityProjectNameSingle.ToLower()));
                ((IMultiPanel)m_ctrlProjectList).LoadItems(userItem);
            }
            if (m_ctrlUserList != null)
            {
                if (se.FrmProgress != null)
                    se.FrmProgress.step(string.Format(LanguageService.GetString("Form.Main.BusinessPanel.Progress.2"), EntityName.BusinessEntityUserNameSingle.ToLower()));
                ((IMultiPanel)m_ctrlUserList).LoadItems(userItem);
            }
            return null;
        }

        /// <summary>
        /// Same per-panel reload as OnConnectionStatus, but without refreshing the cache and
        /// without progress steps.
        /// </summary>
        private EventArgs OnViewOptionsChanged(string key, object sender, EventArgs e)
        {
            UserItem userItem = Shared.UserDB.CurrentUser();
            if (m_ctrlCategoryList != null)
                ((IMultiPanel)m_ctrlCategoryList).LoadItems(userItem);
            if (m_ctrlCompanyList != null)
                ((IMultiPanel)m_ctrlCompanyList).LoadItems(userItem);
            if (m_ctrlContactList != null)
                ((IMultiPanel)m_ctrlContactList).LoadItems(userItem);
            if (m_ctrlProjectList != null)
                ((IMultiPanel)m_ctrlProjectList).LoadItems(userItem);
            if (m_ctrlUserList != null)
                ((IMultiPanel)m_ctrlUserList).LoadItems(userItem);
            return null;
        }

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on the explicit disposing path;
			// base.Dispose always runs.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// The removed delegates are new instances, but they equal those added in RegisterHandlers
        /// because they share target and method. Each panel that was built saves its layout under
        /// "Client\\BusinessPanel", keyed by its ToString() value, the same key LoadLayout uses in
        /// loadMultiPanel.
        /// </summary>
        protected override void DisposeModule()
        {
            ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Default.EventKeys.EntityNameChanged", new EventModuleHandler(OnEntityNameChanged));
            ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Default.EventKeys.ConnectionStatus", new EventModuleHandler(OnConnectionStatus));

            if (m_ctrlCategoryList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout("Client\\BusinessPanel", m_ctrlCategoryList.ToString(), m_ctrlCategoryList);
            if (m_ctrlCompanyList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout("Client\\BusinessPanel", m_ctrlCompanyList.ToString(), m_ctrlCompanyList);
            if (m_ctrlContactList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout("Client\\BusinessPanel", m_ctrlContactList.ToString(), m_ctrlContactList);
            if (m_ctrlProjectList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout("Client\\BusinessPanel", m_ctrlProjectList.ToString(), m_ctrlProjectList);
            if (m_ctrlUserList != null)
                PELDEBEX.Client.Config.Layout.InstanceOf().SaveLayout("Client\\BusinessPanel", m_ctrlUserList.ToString(), m_ctrlUserList);
        }

		#region Component Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.m_tclMain = new PELDEBEX.Library.BaseTabControl.ctrlBaseTabControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_tclMain)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tclMain
            // 
            this.m_tclMain.AllowDrop = true;
            this.m_tclMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_tclMain.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_tclMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tclMain.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.m_tclMain.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Right;
            this.m_tclMain.Location = new System.Drawing.Point(0, 0);
            this.m_tclMain.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this.m_tclMain.Name = "m_tclMain";
            this.m_tclMain.Size = new System.Drawing.Size(480, 480);
            this.m_tclMain.TabIndex = 1;
            // 
            // ctrlBusinessPanel
            // 
            this.Controls.Add(this.m_tclMain);
            this.Name = "ctrlBusinessPanel";
            this.Size = new System.Drawing.Size(480, 480);
            ((System.ComponentModel.ISupportInitialize)(this.m_tclMain)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Passes null event args; the page-changed handler reads only SelectedTabPage, so nothing
        /// depends on them.
        /// </summary>
        private void ctrlBusinessPanel_FullyPainted(object sender, EventArgs e)
        {
            m_tclMain_SelectedPageChanged(this, null);
        }


        /// <summary>
        /// Builds the panel for the selected page if needed, focuses it, sets its width only when
        /// this instance IsPrimary, records it as the last focused panel and announces the entity
        /// type. m_lastFocusedPanel is set before the event is raised so listeners calling
        /// ifVisible see the new panel. The final RaiseSelectedEntitiesChanged passes the
        /// IMultiPanel_SelectedEntitiesChanged check, because the panel now sits on the selected
        /// page, and so publishes that tab's current selection. If no page matches, for example
        /// when nothing is selected, the previously focused panel raises again.
        /// </summary>
        private void m_tclMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (m_tclMain.SelectedTabPage == m_tpgCategoryList)
            {
                loadMultiPanel(EntityType.Category);
                ((IMultiPanel)m_ctrlCategoryList).FocusPanel();
                if (this.IsPrimary) ((IMultiPanel)m_ctrlCategoryList).SetWidth();
                m_lastFocusedPanel = (IMultiPanel)m_ctrlCategoryList;
                base.RaiseSupportedEvent("Main.BusinessPanel.EventKeys.SelectedTabPageChanged", this, new SelectedTabPageChangedArgs(EntityType.Category));
            }
            else if (m_tclMain.SelectedTabPage == m_tpgCompanyList)
            {
                loadMultiPanel(EntityType.Company);
                ((IMultiPanel)m_ctrlCompanyList).FocusPanel();
                if (this.IsPrimary) ((IMultiPanel)m_ctrlCompanyList).SetWidth();
                m_lastFocusedPanel = (IMultiPanel)m_ctrlCompanyList;
                base.RaiseSupportedEvent("Main.BusinessPanel.EventKeys.SelectedTabPageChanged", this, new SelectedTabPageChangedArgs(EntityType.Company));
            }
            else if (m_tclMain.SelectedTabPage == m_tpgContactList)
            {
                loadMultiPanel(EntityType.Contact);
                ((IMultiPanel)m_ctrlContactList).FocusPanel();
                if (this.IsPrimary) ((IMultiPanel)m_ctrlContactList).SetWidth();
                m_lastFocusedPanel = (IMultiPanel)m_ctrlContactList;
                base.RaiseSupportedEvent("Main.BusinessPanel.EventKeys.SelectedTabPageChanged", this, new SelectedTabPageChangedArgs(EntityType.Contact));
            }
            else if (m_tclMain.SelectedTabPage == m_tpgProjectList)
            {
                loadMultiPanel(EntityType.Project);
                ((IMultiPanel)m_ctrlProjectList).FocusPanel();
                if (this.IsPrimary) ((IMultiPanel)m_ctrlProjectList).SetWidth();
                m_lastFocusedPanel = (IMultiPanel)m_ctrlProjectList;
                base.RaiseSupportedEvent("Main.BusinessPanel.EventKeys.SelectedTabPageChanged", this, new SelectedTabPageChangedArgs(EntityType.Project));
            }
            else if (m_tclMain.SelectedTabPage == m_tpgUserList)
            {
                loadMultiPanel(EntityType.User);
                ((IMultiPanel)m_ctrlUserList).FocusPanel();
                if (this.IsPrimary) ((IMultiPanel)m_ctrlUserList).SetWidth();
                m_lastFocusedPanel = (IMultiPanel)m_ctrlUserList;
                base.RaiseSupportedEvent("Main.BusinessPanel.EventKeys.SelectedTabPageChanged", this, new SelectedTabPageChangedArgs(EntityType.User));
            }
            
            if (m_lastFocusedPanel != null)
                m_lastFocusedPanel.RaiseSelectedEntitiesChanged();
        }

        /// <summary>
        /// Returns the existing panel when one has already been built, which ensures the handlers
        /// below are attached only once per panel. Category, company, contact and project panels
        /// are constructed directly, docked to fill their page and added to it. The user panel is
        /// created through the module registry and shown inside its page by ShowUI. The saved
        /// layout is applied after the panel has been placed on its page.
        /// </summary>
        private IMultiPanel loadMultiPanel(EntityType type)
        {
            IMultiPanel ctrl = null;
            switch (type)
            {
                case EntityType.Category:
                    if (m_ctrlCategoryList != null) return (IMultiPanel)m_ctrlCategoryList;
                    m_ctrlCategoryList = new ctrlCategoryList(this, m_loadOptions);
                    m_ctrlCategoryList.Dock = DockStyle.Fill;
                    m_tpgCategoryList.Controls.Add(m_ctrlCategoryList);
                    // The layout key is "Client\\BusinessPanel" plus the panel's ToString() value,
                    // matching the SaveLayout call in DisposeModule.
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout("Client\\BusinessPanel", m_ctrlCategoryList.ToString(), m_ctrlCategoryList);
                    ctrl = (IMultiPanel)m_ctrlCategoryList;
                    break;
                case EntityType.Company:
                    if (m_ctrlCompanyList != null) return (IMultiPanel)m_ctrlCompanyList;
                    m_ctrlCompanyList = new ctrlCompanyList(this, m_loadOptions);
                    m_ctrlCompanyList.Dock = DockStyle.Fill;
                    m_tpgCompanyList.Controls.Add(m_ctrlCompanyList);
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout("Client\\BusinessPanel", m_ctrlCompanyList.ToString(), m_ctrlCompanyList);
                    ctrl = (IMultiPanel)m_ctrlCompanyList;
                    break;
                case EntityType.Contact:
                    if (m_ctrlContactList != null) return (IMultiPanel)m_ctrlContactList;
                    m_ctrlContactList = new ctrlContactList(this, m_loadOptions);
                    m_ctrlContactList.Dock = DockStyle.Fill;
                    m_tpgContactList.Controls.Add(m_ctrlContactList);
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout("Client\\BusinessPanel", m_ctrlContactList.ToString(), m_ctrlContactList);
                    ctrl = (IMultiPanel)m_ctrlContactList;
                    break;
                case EntityType.Project:
                    if (m_ctrlProjectList != null) return (IMultiPanel)m_ctrlProjectList;
                    m_ctrlProjectList = new ctrlProjectList(this, m_loadOptions);
                    m_ctrlProjectList.Dock = DockStyle.Fill;
                    m_tpgProjectList.Controls.Add(m_ctrlProjectList);
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout("Client\\BusinessPanel", m_ctrlProjectList.ToString(), m_ctrlProjectList);
                    ctrl = (IMultiPanel)m_ctrlProjectList;
                    break;
                case EntityType.User:
                    if (m_ctrlUserList != null) return (IMultiPanel)m_ctrlUserList;
                    // The user list is created as a module whose parent is this control, and the
                    // result is cast to ctrlUserList, so the registered module must be of that
                    // type.
                    IModule userListModule = ModuleInfoCollection.InstanceOf()["Entity.UserList.Modules.ctrlUserList"].CreateModule(this);
                    userListModule.ShowUI(false, m_tpgUserList);
                    m_ctrlUserList = (ctrlUserList)userListModule;
                    PELDEBEX.Client.Config.Layout.InstanceOf().LoadLayout("Client\\BusinessPanel", m_ctrlUserList.ToString(), m_ctrlUserList);
                    ctrl = (IMultiPanel)m_ctrlUserList;
                    break;
            }
            // A new panel loads its items only after its first full paint, through
            // panel_FullyPainted, rather than at construction.
            ctrl.FullyPainted += new EventHandler(panel_FullyPainted);
            ctrl.SelectedEntitiesChanged += new MultiEntityEventHandler(IMultiPanel_SelectedEntitiesChanged);
            ctrl.DoubleClickEntity       += new MultiEntityEventHandler(IMultiPanel_DoubleClickEntity);
            ctrl.JumpToEntity            += new MultiEntityEventHandler(IMultiPanel_JumpToEntity);
            ctrl.ItemStateChanged        += new ItemStateEventHandler(IMultiPanel_ItemStateChanged);
            ctrl.PanelReceiveFocus += new MultiEntityEventHandler(panel_PanelReceiveFocus);
            return ctrl;
        }

        /// <summary>
        /// The sender must implement IMultiPanel; the panel loads its items for the current user.
        /// </summary>
        private void panel_FullyPainted(object sender, EventArgs e)
        {
            UserItem userItem = Shared.UserDB.CurrentUser();
            ((IMultiPanel)sender).LoadItems(userItem);
        }

        /// <summary>
        /// Forwards focus on an inner single panel as a module event with that panel's type,
        /// content items and parent relation, whichever tab the sender is on.
        /// </summary>
        private void panel_PanelReceiveFocus(object sender, ISinglePanel panel, IEntityItem[] entities, IEntityItem parentEntity)
        {
            base.RaiseSupportedEvent(
                "Main.BusinessPanel.EventKeys.PanelReceiveFocus",
                this,
                new MultiEntityArgs(panel.PanelEntityType, panel.PanelContentItems, entities, parentEntity, panel.ParentRelation));
        }

        /// <summary>
        /// Item states are re-raised only when the sending panel is inside the selected page.
        /// Control.Contains also matches nested children. The final flag is true when the inner
        /// panel is on the left.
        /// </summary>
        private void IMultiPanel_ItemStateChanged(object sender, ISinglePanel panel, IDictionary<ItemButtonType, bool> itemStates)
        {
            if (m_tclMain.SelectedTabPage == null)
                return;
            if (m_tclMain.SelectedTabPage.Contains((Control)sender))
                base.RaiseSupportedEvent("Main.BusinessPanel.EventKeys.ItemStateChanged",
                    this,
                    new ItemStateChangedArgs(itemStates, panel.PanelEntityType, panel.PanelLocation == PanelLocation.Left));
        }

        /// <summary>
        /// Selections from panels on hidden tabs are dropped, so _selectedEntities and the raised
        /// event always describe the visible tab. A null selected page drops every selection.
        /// </summary>
        private void IMultiPanel_SelectedEntitiesChanged(object sender, ISinglePanel panel, IEntityItem[] entities, IEntityItem parentEntity)
        {
            if (m_tclMain.SelectedTabPage == null)
                return;
            if (m_tclMain.SelectedTabPage.Contains((Control)sender))
            {
                _selectedEntities = entities;
                base.RaiseSupportedEvent(
                    "Main.BusinessPanel.EventKeys.SelectedEntitiesChanged",
                    this,
                    new MultiEntityArgs(panel.PanelEntityType, panel.PanelContentItems, entities, parentEntity, panel.ParentRelation));
            }
        }

        private void IMultiPanel_DoubleClickEntity(object sender, ISinglePanel panel, IEntityItem[] entities, IEntityItem parentEntity)
        {
        }

        /// <summary>
        /// Only the first entity is used. A company or contact that the current user does not own
        /// produces a warning naming the entity type, the entity, the parent type and the parent,
        /// and no jump takes place. In that branch parentEntity must be non-null. Every other case
        /// jumps to the entity.
        /// </summary>
        private void IMultiPanel_JumpToEntity(object sender, ISinglePanel panel, IEntityItem[] entities, IEntityItem parentEntity)
        {
            if ((entities[0].EntityType == EntityType.Company ||
                entities[0].EntityType == EntityType.Contact) &&
                !Shared.EntityRelationDB.IfOwnEntity(entities[0].EntityType, entities[0].Id))
            {
                PELDEBEXMessageBox.Show(
                    this,
                    string.Format(
                        LanguageService.GetString("Common.Message.40"),
                        PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(entities[0].EntityType, true, true),
                        entities[0].Name,
                        PELDEBEX.Library.ClientLibrary.Entity.GetCurrentEntityName(parentEntity.EntityType, true, false),
                        parentEntity.Name),
                    LanguageService.GetString("Common.Message.26"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
                jumpToEntity(entities[0].EntityType, entities[0]);
        }

        /// <summary>
        /// Builds the panel if needed, switches it to the entity, selects that entity, then selects
        /// the panel's tab page. The page change fires SelectedPageChanged, which focuses the panel
        /// and raises the tab and selection events. The panel's Parent must be an XtraTabPage, as
        /// it is for the panels added in loadMultiPanel; otherwise the cast throws.
        /// </summary>
        private void jumpToEntity(EntityType type, IEntityItem entity)
        {
            IMultiPanel ctrl = loadMultiPanel(type);
            if (ctrl == null) return;
            ctrl.SwitchItems(entity);
            ctrl.SelectItems(new IEntityItem[] {entity});
            XtraTabPage page = (XtraTabPage)((Control)ctrl).Parent;
            m_tclMain.SelectedTabPage = page;
        }

        /// <summary>
        /// True only for the panel of the last handled tab selection; a null panel gives false.
        /// </summary>
        public bool ifVisible(IMultiPanel panel)
        {
            if (panel == null) return false;
            return m_lastFocusedPanel == panel;
        }
        #endregion

        #region ITabPanel
        /// <summary>
        /// This explicit IDisposable implementation hands on to Component.Dispose, which runs the
        /// Dispose(bool) override.
        /// </summary>
        void IDisposable.Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}

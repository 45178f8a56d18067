/*
 * Hosts a business-panel module inside a dialog and collects the entities the user picks in it.
 * Construction builds the controls, creates the module named by the load options' Type, and shows
 * its UI in the panel. It then subscribes to the module's selection and load-result events and
 * registers actions that return those cached lists. OK closes with DialogResult.OK only when at
 * least one entity is selected. Disposal unregisters the actions and the language handler.
 */
using DevExpress.XtraEditors;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using System;
using System.Windows.Forms;

namespace PELDEBEX.Client.Main.BusinessPanel
{
    [Module("Main.BusinessPanel.Modules.FrmChooseEntity",
        AllowMultipleInstances = true)]
    public sealed class FrmChooseEntity : BaseForm
    {
        #region Private vars

        private readonly LoadOptionsArgs mLoadOptions;
        private IModule mModule;

        private System.ComponentModel.IContainer components;
        private Panel m_pnlBusinessPanel;
        private SimpleButton m_btnOK;
        private SimpleButton m_btnCancel;
        private Label m_lblStatus;

        #endregion

        #region Ctors

        public FrmChooseEntity()
        {
            InitializeComponent();
            // Without a parameter, every LoadOptionsArgs flag is true; mLoadOptions must be set
            // before Init, which reads its Type.
            mLoadOptions = new LoadOptionsArgs(true, true, true, true, true);
            Init();
            HookEvents();
            RegisterHandlers();
        }

        public FrmChooseEntity(ConstructorParam param)
        {
            InitializeComponent();
            // param.Parameter must hold a LoadOptionsArgs, or this cast throws
            // InvalidCastException.
            mLoadOptions = (LoadOptionsArgs)param.Parameter;
            Init();
            HookEvents();
            RegisterHandlers();
        }

        private void Init()
        {
            SuspendLayout();
            // Cancel is the default result, so closing the window any way other than a valid OK
            // reports no selection.
            DialogResult = DialogResult.Cancel;
            // The key is built from Type, e.g. Type "X" gives "Main.BusinessPanel.Modules.X", and
            // the module is created with the same load options this form received.
            mModule =
                ModuleInfoCollection.InstanceOf()[
                    $"Main.BusinessPanel.Modules.{mLoadOptions.Type}"].
                    CreateModule(mLoadOptions, false);
            mModule.ShowUI(false, m_pnlBusinessPanel, true);
            SetLanguage();
            ResumeLayout(false);
        }

        private void HookEvents()
        {
            // Runs after Init because the module events below are added on mModule, which Init
            // assigns.
            m_btnOK.Click += OnOKClick;
            m_btnCancel.Click += OnCancelClick;
            mModule.AddSupportedEvent("SelectedEntitiesChanged",
                OnSelectedEntitiesChanged, false);
            mModule.AddSupportedEvent("LoadResultsChanged",
                OnLoadResultsChanged, false);

            // Detached again in Dispose(bool).
            LanguageService.LanguageChanged += SetLanguage;
        }

        public override void RegisterHandlers()
        {
            //w jaki sposób tej konkretnej kontrolce pobrać wybrane obiekty
            AddSupportedAction("GetSelectedEntities", GetSelectedEntities, false);

            // Lets callers read the module's loaded list as well as its selection.
            AddSupportedAction("GetLoadResults", GetLoadResults, false);
        }

        private EventArgs GetSelectedEntities(string action, object sender, EventArgs args)
        {
            // Returns null until the module has raised SelectedEntitiesChanged.
            return new ParameterEventArgs<System.Collections.Generic.IList<Framework.Business.IEntityItem>>(mSelectedEntities);
        }
        private EventArgs GetLoadResults(string action, object sender, EventArgs args)
        {
            // Falls back to a new empty list, so callers never receive null here.
            return new ParameterEventArgs<System.Collections.Generic.IList<Framework.Business.IEntityItem>>(mLoadResults ?? new System.Collections.Generic.List<Framework.Business.IEntityItem>());
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read by the caller after the dialog returns OK, when it holds at least one entity.
        /// </summary>
        public System.Collections.Generic.IList<IEntityItem> SelectedEntities
        {
            get
            {
                return mSelectedEntities;
            }
        }

        #endregion

        #region Event handling methods

        private System.Collections.Generic.IList<IEntityItem> mSelectedEntities;
        private System.Collections.Generic.IList<IEntityItem> mLoadResults;

        private EventArgs OnSelectedEntitiesChanged(string eventId,
            object sender,
            EventArgs args)
        {
            // wykonuje się gdy wybrane zostaną dane z listy roboczej
            if (sender != mModule)
            {
                // Events from any sender other than the hosted module leave the cached selection
                // unchanged.
                return null;
            }
            // Assumes the module always raises this event with MultiEntityArgs; the previous list
            // is replaced, not merged.
            MultiEntityArgs m = (MultiEntityArgs)args;
            mSelectedEntities = m.Entities;
            return null;
        }

        private EventArgs OnLoadResultsChanged(string eventId,
            object sender,
            EventArgs args)
        {
            // wykonuje się gdy program laduje liste roboczą
            if (sender != mModule)
            {
                return null;
            }
            MultiEntityArgs m = (MultiEntityArgs)args;
            // Only cached; nothing in this form checks it, it is just returned by GetLoadResults.
            mLoadResults = m.Entities;
            return null;
        }

        private void OnOKClick(object sender, EventArgs e)
        {
            // A null or empty selection keeps the dialog open and shows a warning instead.
            if (mSelectedEntities == null || mSelectedEntities.Count == 0)
            {
                PELDEBEXMessageBox.Show(this,
                    LanguageService.GetString("MESSAGE.INVALIDARGS"),
                    LanguageService.GetString("MESSAGEBOX.CAPTION.ERROR"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
            {
                // OK is set before Close so the caller of the dialog sees it as the result.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion



        protected override void DisposeModule()
        {
            // Removes both actions added in RegisterHandlers before the base teardown runs.
            RemoveSupportedAction("GetSelectedEntities");
            RemoveSupportedAction("GetLoadResults");

            base.DisposeModule();
        }

        private void SetLanguage(object sender, string cultureID)
        {
            // LanguageChanged may be raised off the UI thread; BeginInvoke queues the relabeling
            // onto it without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(SetLanguage));
            }
            else
            {
                SetLanguage();
            }
        }

        private void SetLanguage()
        {
            // Sets the label, both button captions and the window title from the current language.
            this.m_lblStatus.Text = LanguageService.GetString("MBZ_Page.m_lblStatus");
            this.m_btnOK.Text = LanguageService.GetString("MessageBox.BTN.OK");
            this.m_btnCancel.Text = LanguageService.GetString("MessageBox.BTN.Cancel");
            this.Text = LanguageService.GetString("FORM.CAPTION.SELECTDATA");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops SetLanguage from being called on this form after disposal.
                LanguageService.LanguageChanged -= SetLanguage;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The Cancel button also carries DialogResult.Cancel, and the panel anchors on all sides
        /// so the module UI resizes with the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChooseEntity));
            this.m_pnlBusinessPanel = new Panel();
            this.m_btnOK = new SimpleButton();
            this.m_btnCancel = new SimpleButton();
            this.m_lblStatus = new Label();
            this.SuspendLayout();
            // 
            // m_pnlBusinessPanel
            // 
            this.m_pnlBusinessPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.m_pnlBusinessPanel.Location = new System.Drawing.Point(14, 41);
            this.m_pnlBusinessPanel.Name = "m_pnlBusinessPanel";
            this.m_pnlBusinessPanel.Size = new System.Drawing.Size(356, 362);
            this.m_pnlBusinessPanel.TabIndex = 15;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_btnOK.Location = new System.Drawing.Point(194, 419);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(84, 28);
            this.m_btnOK.TabIndex = 16;
            this.m_btnOK.Text = "OK";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(286, 419);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(84, 28);
            this.m_btnCancel.TabIndex = 17;
            this.m_btnCancel.Text = "Cancel";
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.m_lblStatus.AutoSize = true;
            this.m_lblStatus.Location = new System.Drawing.Point(14, 14);
            this.m_lblStatus.Name = "m_lblStatus";
            this.m_lblStatus.Size = new System.Drawing.Size(334, 13);
            this.m_lblStatus.TabIndex = 14;
            this.m_lblStatus.Text = "m_lblStatus";
            // 
            // FrmChooseEntity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 461);
            this.Controls.Add(this.m_pnlBusinessPanel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_lblStatus);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 500);
            this.Name = "FrmChooseEntity";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FrmChooseEntity";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

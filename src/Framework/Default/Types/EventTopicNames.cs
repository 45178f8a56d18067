namespace PELDEBEX.Client.Framework.Default.Types
{
    /// <summary>
    /// Event topics
    /// </summary>
    public static class EventTopicNames
    {
        public const string DatabaseConnectStatusChanged = "DatabaseConnectStatusChanged";
        public const string SelectedTabPageChanged = "SelectedTabPageChanged";
        public const string PanelReceiveFocus = "PanelReceiveFocus";
        public const string CurrentCheckedPanelChanged = "CurrentCheckedPanelChanged";
        /// <summary>
        /// The topic on which FrmChooseEntity hears the business panel's selection
        /// </summary>
        public const string CurrentSelectedPanelChanged = "SelectedEntitiesChanged";
        /// <summary>
        /// The topic on which FrmChooseEntity hears the entities that a list has loaded
        /// </summary>
        public const string LoadResultsChanged = "LoadResultsChanged";
        public const string ReloadGrid = "ReloadGrid";
        public const string ShortKeyReloadGrid = "ShortKeyReloadGrid";
    }
}

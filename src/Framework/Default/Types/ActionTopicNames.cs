/*
 * Holds the action names, such as selecting or clicking items and getting tab pages, as string
 * constants so that every module that adds or performs these actions uses the same spelling.
 */
namespace PELDEBEX.Client.Framework.Default.Types
{
    /// <summary>
    /// Action topics
    /// </summary>
    public static class ActionTopicNames
    {
        public const string SelectItems = "SelectItems";
        public const string ClickItem = "ClickItem";
        public const string ShowTabPage = "ShowTabPage";
        public const string GetTabCtrlPage = "GetTabCtrlPage";
        public const string GetCompanyCtrlPage = "GetCompanyCtrlPage";
        public const string GetUserTabCtrlPage = "GetUserTabCtrlPage";
        public const string ItemStateChangedHandle = "ItemStateChangedHandle";
        public const string ContentPanelViewContent = "ContentPanelViewContent";
    }
}

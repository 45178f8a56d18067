using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// Category list
    /// </summary>
    public class CtrlCategoryList : CtrlHashPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlCategoryList"/> class.
        /// </summary>
        /// <param name="owner">Business panel that hosts the list.</param>
        /// <param name="loadOptions">Lists that the business panel loads.</param>
        public CtrlCategoryList(ITabPanel owner, LoadOptionsArgs loadOptions)
            : base(owner, EntityType.Category)
        {
        }
    }
}

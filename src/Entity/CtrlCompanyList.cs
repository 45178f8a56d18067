using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// Company list
    /// </summary>
    public class CtrlCompanyList : CtrlHashPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlCompanyList"/> class.
        /// </summary>
        /// <param name="owner">Business panel that hosts the list.</param>
        /// <param name="loadOptions">Lists that the business panel loads.</param>
        public CtrlCompanyList(ITabPanel owner, LoadOptionsArgs loadOptions)
            : base(owner, EntityType.Company)
        {
        }
    }
}

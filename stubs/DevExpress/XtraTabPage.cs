// Stand-in for DevExpress's XtraTabPage (a commercial library that no registry here serves),
// written over the Windows Forms TabPage with only the members that the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Tab page
    /// </summary>
    public class XtraTabPage : TabPage
    {
        /// <summary>
        /// Tool tip of the tab header
        /// </summary>
        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }
    }
}

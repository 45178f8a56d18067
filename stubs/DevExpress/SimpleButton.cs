// Stand-in for DevExpress's SimpleButton (a commercial library that no registry here serves):
// a Windows Forms Button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Button
    /// </summary>
    public class SimpleButton : Button
    {
    }
}

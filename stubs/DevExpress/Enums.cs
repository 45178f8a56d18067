// Stand-in for DevExpress's TabHeaderLocation, DefaultBoolean and BorderStyles (a commercial
// library that no registry here serves), with only the values that the program uses or maps.
namespace DevExpress.XtraTab
{
    /// <summary>
    /// Side of the tab headers, in the order of TabAlignment
    /// </summary>
    public enum TabHeaderLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }
}

namespace DevExpress.Utils
{
    /// <summary>
    /// Three-state boolean
    /// </summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Border styles
    /// </summary>
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}

// Stand-in for DevExpress's TabPageChangedEventArgs and its handler (a commercial library that no
// registry here serves), with only the members that the program calls.
using System;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Selected page changed handler
    /// </summary>
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>
    /// Selected page changed arguments
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TabPageChangedEventArgs"/> class.
        /// </summary>
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        /// <summary>
        /// Page selected before
        /// </summary>
        public XtraTabPage PrevPage { get; }

        /// <summary>
        /// Page selected now
        /// </summary>
        public XtraTabPage Page { get; }
    }
}

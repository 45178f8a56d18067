// Stand-in for DevExpress's XtraTabControl (a commercial library that no registry here serves),
// written over the Windows Forms TabControl with only the members that the program calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Tab control
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private Size headerSize;
        private XtraTabPage previousPage;
        private DefaultBoolean showTabHeader = DefaultBoolean.Default;

        /// <summary>
        /// Initializes a new instance of the <see cref="XtraTabControl"/> class.
        /// </summary>
        public XtraTabControl()
        {
            ShowToolTips = true;
        }

        /// <summary>
        /// Raised when the selected page changes
        /// </summary>
        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>
        /// Selected page
        /// </summary>
        [Browsable(false)]
        public XtraTabPage SelectedTabPage
        {
            get { return (XtraTabPage)SelectedTab; }
            set { SelectedTab = value; }
        }

        /// <summary>
        /// Images of the tab headers
        /// </summary>
        public ImageList Images
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        /// <summary>
        /// False hides the tab headers, so the view stays on the selected page
        /// </summary>
        public DefaultBoolean ShowTabHeader
        {
            get { return showTabHeader; }
            set
            {
                bool hidden = value == DefaultBoolean.False;
                if (hidden && showTabHeader != DefaultBoolean.False)
                    headerSize = ItemSize;
                showTabHeader = value;
                Appearance = hidden ? TabAppearance.FlatButtons : TabAppearance.Normal;
                SizeMode = hidden ? TabSizeMode.Fixed : TabSizeMode.Normal;
                ItemSize = hidden ? new Size(0, 1) : headerSize;
            }
        }

        /// <summary>
        /// Side of the tab headers
        /// </summary>
        public TabHeaderLocation HeaderLocation
        {
            get { return (TabHeaderLocation)Alignment; }
            set { Alignment = (TabAlignment)value; }
        }

        /// <summary>
        /// True puts the headers on several rows
        /// </summary>
        public DefaultBoolean MultiLine
        {
            get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; }
            set { Multiline = value == DefaultBoolean.True; }
        }

        /// <summary>
        /// True stretches the headers over the whole side
        /// </summary>
        public DefaultBoolean HeaderAutoFill
        {
            get { return SizeMode == TabSizeMode.FillToRight ? DefaultBoolean.True : DefaultBoolean.False; }
            set { SizeMode = value == DefaultBoolean.True ? TabSizeMode.FillToRight : TabSizeMode.Normal; }
        }

        /// <summary>
        /// Border of the control; Windows Forms draws its own
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        /// <summary>
        /// Border of the pages; Windows Forms draws its own
        /// </summary>
        public BorderStyles BorderStylePage { get; set; }

        /// <summary>
        /// Raises SelectedPageChanged
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            if (page == previousPage)
                return;

            TabPageChangedEventArgs args = new TabPageChangedEventArgs(previousPage, page);
            previousPage = page;
            SelectedPageChanged?.Invoke(this, args);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

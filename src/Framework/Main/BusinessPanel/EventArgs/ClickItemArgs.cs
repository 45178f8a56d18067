namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Click item action arguments
    /// </summary>
    public class ClickItemArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClickItemArgs"/> class.
        /// </summary>
        public ClickItemArgs(object itemTag)
        {
            ItemTag = itemTag;
        }

        /// <summary>
        /// The ItemButtonType of the button
        /// </summary>
        public object ItemTag { get; }
    }
}

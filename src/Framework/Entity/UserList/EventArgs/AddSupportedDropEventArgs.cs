using System;

using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Framework.Entity.UserList.EventArgs
{
    /// <summary>
    /// A data format that may be dropped on a user, and what the drop does
    /// </summary>
    public class AddSupportedDropEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddSupportedDropEventArgs"/> class.
        /// </summary>
        public AddSupportedDropEventArgs(string format, Action<UserItem, object> dropHandler)
        {
            Format = format;
            DropHandler = dropHandler;
        }

        /// <summary>
        /// Data format
        /// </summary>
        public string Format { get; }

        /// <summary>
        /// Called with the user and the data dropped on it
        /// </summary>
        public Action<UserItem, object> DropHandler { get; }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Entity.UserList.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// User list, on whose users registered data may be dropped
    /// </summary>
    [Module(CtrlUserList.FUNCTIONNAME, AllowMultipleInstances = true)]
    public class CtrlUserList : CtrlHashPanel
    {
        public const string FUNCTIONNAME = "Entity.UserList.Modules.CtrlUserList";

        /// <summary>
        /// Drop handler by data format
        /// </summary>
        private readonly Dictionary<string, Action<UserItem, object>> dropHandlers = [];

        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlUserList"/> class.
        /// </summary>
        /// <param name="param">Its parameter is the business panel that hosts the list.</param>
        public CtrlUserList(ConstructorParam param)
            : base((ITabPanel)param.Parameter, EntityType.User)
        {
            listView.DragOver += (sender, e) => e.Effect = Target(e) == null ? DragDropEffects.None : DragDropEffects.Copy;
            listView.DragDrop += listView_DragDrop;
        }

        /// <summary>
        /// From now on, data in the args' format may be dropped on a user, calling its handler
        /// </summary>
        public void AddSupportedDrop(AddSupportedDropEventArgs args)
        {
            dropHandlers[args.Format] = args.DropHandler;
            listView.AllowDrop = true;
        }

        /// <summary>
        /// The user row under the drag and a registered format of its data, or null
        /// </summary>
        private Tuple<UserItem, string> Target(DragEventArgs e)
        {
            Point point = listView.PointToClient(new Point(e.X, e.Y));
            ListViewItem row = listView.GetItemAt(point.X, point.Y);
            string format = dropHandlers.Keys.FirstOrDefault(e.Data.GetDataPresent);
            return row == null || format == null ? null : Tuple.Create((UserItem)row.Tag, format);
        }

        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            Tuple<UserItem, string> target = Target(e);
            if (target != null)
                dropHandlers[target.Item2](target.Item1, e.Data.GetData(target.Item2));
        }
    }
}

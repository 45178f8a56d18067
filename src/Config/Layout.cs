using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Column widths of the lists, saved in one file in the user's application data folder
    /// </summary>
    public sealed class Layout
    {
        private static readonly Layout instance = new();

        private Layout()
        {
        }

        /// <summary>
        /// The layout store
        /// </summary>
        public static Layout InstanceOf()
        {
            return instance;
        }

        private static string FileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PELDEBEX", "Layout.xml");

        /// <summary>
        /// Puts back the column widths saved under owner and key on the list inside control
        /// </summary>
        public void LoadLayout(string owner, string key, Control control)
        {
            ListView list = control.Controls.OfType<ListView>().FirstOrDefault();
            XElement layout = File.Exists(FileName) ? Find(XElement.Load(FileName), owner, key) : null;
            if (list == null || layout == null)
                return;

            int[] widths = layout.Value.Split(',').Select(int.Parse).ToArray();
            for (int i = 0; i < Math.Min(widths.Length, list.Columns.Count); i++)
                list.Columns[i].Width = widths[i];
        }

        /// <summary>
        /// Saves the column widths of the list inside control under owner and key
        /// </summary>
        public void SaveLayout(string owner, string key, Control control)
        {
            ListView list = control.Controls.OfType<ListView>().FirstOrDefault();
            if (list == null)
                return;

            XElement root = File.Exists(FileName) ? XElement.Load(FileName) : new XElement("layouts");
            Find(root, owner, key)?.Remove();
            root.Add(new XElement("layout",
                new XAttribute("owner", owner),
                new XAttribute("key", key),
                string.Join(",", list.Columns.Cast<ColumnHeader>().Select(column => column.Width))));
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            root.Save(FileName);
        }

        private static XElement Find(XElement root, string owner, string key)
        {
            return root.Elements("layout").FirstOrDefault(layout => (string)layout.Attribute("owner") == owner && (string)layout.Attribute("key") == key);
        }
    }
}

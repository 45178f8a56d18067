/*
 * Creates the entity chooser through the module registry and raises DatabaseConnectStatusChanged
 * with Connected status on the default module while a progress window is shown. It then shows the
 * chooser as a modal dialog and, on OK, writes the type and name of each selected entity to
 * standard output.
 */
using System;
using System.Windows.Forms;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Main.BusinessPanel;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Client
{
    /// <summary>
    /// Start
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Opens the dialog that chooses entities and prints the chosen ones, one a line
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            using FrmChooseEntity form = (FrmChooseEntity)ModuleInfoCollection.InstanceOf()["Main.BusinessPanel.Modules.FrmChooseEntity"]
                .CreateModule(new LoadOptionsArgs(true, true, true, true, true));

            using (FrmProgress progress = new FrmProgress())
            {
                progress.Show();
                // Handlers get the progress window through the event arguments; the using block
                // closes it once they return, before the dialog opens.
                ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(EventTopicNames.DatabaseConnectStatusChanged, null, new ConnectionStatusEventArgs(ConnectionStatus.Connected, progress));
            }

            if (form.ShowDialog() != DialogResult.OK)
                return;
            foreach (IEntityItem entity in form.SelectedEntities)
                Console.WriteLine($"{entity.EntityType} {entity.Name}");
        }
    }
}

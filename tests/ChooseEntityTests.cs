/*
 * Tests the entity chooser dialog, created through the registry as a secondary module and queried
 * by action names given as strings. They check that its list loads only once the dialog is shown.
 * OK with nothing selected only warns. OK with a selection closes with that selection. Cancel also
 * closes. Its texts follow a language change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Main.BusinessPanel;
using PELDEBEX.Library.BaseTabControl;
using PELDEBEX.ServerCluster.Object;

using Xunit;

namespace PELDEBEX.Tests
{
    public class ChooseEntityTests
    {
        /// <summary>
        /// The query actions need no arguments, so null is passed. The answer is cast to the entity
        /// list.
        /// </summary>
        private static IList<IEntityItem> Answer(FrmChooseEntity form, string action)
        {
            return ((ParameterEventArgs<IList<IEntityItem>>)Actions.PerformAction(action, form.PrimaryName, null, null)).Parameter;
        }

        [Fact]
        public void OkClosesWithTheSelectionAndWarnsWithoutOneAndCancelCloses()
        {
            Ui.Run(() =>
            {
                FrmChooseEntity form = Ui.Create<FrmChooseEntity>("FrmChooseEntity");
                // Before the form is shown, nothing is loaded and the load results are empty.
                Assert.Empty(Answer(form, "GetLoadResults"));
                form.Show();
                Ui.Pump(50);
                Assert.Equal(["Jan", "Kasia", "Marek"], Answer(form, "GetLoadResults").Select(entity => entity.Name));

                // OK with no selection opens exactly one message box, and the dialog stays open.
                Assert.Single(Ui.ClosingMessageBoxes(((Button)form.Controls["m_btnOK"]).PerformClick));
                Assert.True(form.Visible);

                Ui.Rows(form, EntityType.Contact).Items[2].Selected = true;
                Assert.Equal(["Marek"], Answer(form, "GetSelectedEntities").Select(entity => entity.Name));
                ((Button)form.Controls["m_btnOK"]).PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(["Marek"], form.SelectedEntities.Select(entity => entity.Name));
                Assert.True(form.IsDisposed);
                Assert.Null(Actions.PerformAction("GetSelectedEntities", form.PrimaryName, null, null));

                using FrmChooseEntity cancelled = Ui.Create<FrmChooseEntity>("FrmChooseEntity");
                cancelled.Show();
                ((Button)cancelled.Controls["m_btnCancel"]).PerformClick();
                Assert.Equal(DialogResult.Cancel, cancelled.DialogResult);
                Assert.True(cancelled.IsDisposed);
            });
        }

        [Fact]
        public void ALanguageChangeLabelsTheDialogAgain()
        {
            Ui.Run(() =>
            {
                using FrmChooseEntity form = Ui.Create<FrmChooseEntity>("FrmChooseEntity");
                // In English, the OK button's text is checked. In Polish, the test checks the
                // status label instead, together with the title and Cancel.
                Assert.Equal(["Select data", "OK", "Cancel"], new[] { form.Text, form.Controls["m_btnOK"].Text, form.Controls["m_btnCancel"].Text });
                try
                {
                    LanguageService.ChangeLanguage("pl");
                    Assert.Equal(["Wybór danych", "Wybierz obiekty i naciśnij OK:", "Anuluj"], new[] { form.Text, form.Controls["m_lblStatus"].Text, form.Controls["m_btnCancel"].Text });
                    Assert.Equal("Kontakty", Ui.Find<ctrlBaseTabControl>(form).TabPages[0].ToolTipText);
                }
                finally
                {
                    LanguageService.ChangeLanguage("en");
                }
            });
        }
    }
}

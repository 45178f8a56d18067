using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary
{
    /// <summary>
    /// Shows the step that a long task is at
    /// </summary>
    public class FrmProgress : Form
    {
        private readonly Label lblStep;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmProgress"/> class.
        /// </summary>
        public FrmProgress()
        {
            lblStep = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(lblStep);
            ClientSize = new Size(320, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Shows the step's text
        /// </summary>
        public void Step(string text)
        {
            lblStep.Text = text;
            lblStep.Update();
        }
    }
}

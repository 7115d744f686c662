/*
 * A fixed tool window with a caption label above a progress bar. Both are public fields, so the
 * caller writes the text and moves the bar directly.
 */
using System.Windows.Forms;

namespace AGE
{
    /// <summary>Janela de andamento dos processos longos.</summary>
    public class PROGRESS : Form
    {
        public ProgressBar andamento = new ProgressBar() { Left = 12, Top = 36, Width = 360, Height = 20 };
        public Label txtAndamento = new Label() { Left = 12, Top = 10, Width = 360 };

        public PROGRESS()
        {
            Text = "AgEngine";
            ClientSize = new System.Drawing.Size(384, 68);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(txtAndamento);
            Controls.Add(andamento);
        }
    }
}

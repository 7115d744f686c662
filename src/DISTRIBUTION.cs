/*
 * Asks the user for one value in a modal dialog, and also holds a borderless splash window and
 * blank bitmaps for the dialogs' pictures. ENTRADA takes its inputs from static fields, which it
 * reads in Load, and leaves its answer in RETORNO when FormClosing runs. So the caller sets the
 * statics before ShowDialog and reads RETORNO after it returns. Because these fields are static,
 * every ENTRADA shares one set of them. Each Resources property builds a new Bitmap on every read,
 * so the caller owns that bitmap and must dispose it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace AGENGINE_DISTRIBUTION
{
    /// <summary>
    /// Entrada de um valor (AGE_PROMPT). TIPO "I..." = inteiro, "D..." ou "F..." = decimal com
    /// DECIMAIS casas, outro = texto. O número fica entre MIN e MAX e começa em VAL; o valor volta em RETORNO
    /// (vazio quando cancelado).
    /// </summary>
    public class ENTRADA : Form
    {
        public static string TITULO, TIPO, MENSAGEM;
        public static int DECIMAIS;
        public static double MIN, MAX, VAL;
        public static bool CLICAR;
        public static string RETORNO = "";

        public Label lblMensagem = new Label() { Left = 12, Top = 12, Width = 296, Height = 36 };
        /// <summary>
        /// nrValor and txtValor sit at the same spot; Load shows only the one that matches TIPO.
        /// </summary>
        public NumericUpDown nrValor = new NumericUpDown() { Left = 12, Top = 52, Width = 296 };
        public TextBox txtValor = new TextBox() { Left = 12, Top = 52, Width = 296 };
        public Button btnOK = new Button() { Text = "OK", Left = 152, Top = 84, DialogResult = DialogResult.OK };
        public Button btnCancelar = new Button() { Text = "Cancelar", Left = 233, Top = 84, DialogResult = DialogResult.Cancel };

        public ENTRADA()
        {
            ClientSize = new Size(320, 116);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            AcceptButton = btnOK;
            CancelButton = btnCancelar;
            Controls.AddRange(new Control[] { lblMensagem, nrValor, txtValor, btnOK, btnCancelar });
            Load += ENTRADA_Load;
            FormClosing += ENTRADA_FormClosing;
        }

        // Os membros estáticos são preenchidos depois do construtor, antes de ShowDialog.
        private void ENTRADA_Load(object sender, EventArgs e)
        {
            Text = TITULO;
            lblMensagem.Text = MENSAGEM;
            // Cleared each time the dialog is shown, so an answer left by an earlier prompt can't
            // be read while this one is open.
            RETORNO = "";
            if (Numero)
            {
                // An integer type shows no decimals whatever DECIMAIS holds.
                nrValor.DecimalPlaces = Inteiro ? 0 : DECIMAIS;
                // The bounds go in before Value because NumericUpDown throws
                // ArgumentOutOfRangeException for a Value outside Minimum..Maximum. A VAL outside
                // MIN..MAX throws here anyway, and so does a double that decimal can't hold, such
                // as NaN.
                nrValor.Minimum = (decimal)MIN;
                nrValor.Maximum = (decimal)MAX;
                nrValor.Value = (decimal)VAL;
            }
            nrValor.Visible = Numero;
            txtValor.Visible = !Numero;
        }

        private void ENTRADA_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing with Cancelar, Esc or the window's close box leaves a result other than OK,
            // which gives "". The number is written with a dot in every culture. For example, TIPO
            // "F" with DECIMAIS 2 and 3.5 gives "3.50", and TIPO "I" with 7 gives "7".
            if (DialogResult != DialogResult.OK) RETORNO = "";
            else if (Numero) RETORNO = nrValor.Value.ToString(Inteiro ? "0" : "F" + DECIMAIS, CultureInfo.InvariantCulture);
            else RETORNO = txtValor.Text;
        }

        /// <summary>
        /// The match ignores case and reads only the first letter: a null TIPO means text, "int"
        /// means integer and "double" means decimal.
        /// </summary>
        private static bool Inteiro => (TIPO ?? "").ToUpper().StartsWith("I");
        private static bool Numero => Inteiro || (TIPO ?? "").ToUpper().StartsWith("D") || (TIPO ?? "").ToUpper().StartsWith("F");
    }

    /// <summary>Tela de abertura, sem borda.</summary>
    public class SPLASH : Form
    {
        public SPLASH()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 200);
            Controls.Add(new Label() { Text = "AgEngine", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}

namespace AGENGINE_DISTRIBUTION.Properties
{
    /// <summary>Imagens dos diálogos: marcadores em branco no lugar das ilustrações.</summary>
    public static class Resources
    {
        /// <summary>
        /// Each read makes a new blank bitmap of this size.
        /// </summary>
        public static Bitmap BREAK_DIS => new Bitmap(160, 120);
        public static Bitmap TURNS1 => new Bitmap(160, 120);
        public static Bitmap PAT0 => new Bitmap(80, 60);
        public static Bitmap PAT1 => new Bitmap(80, 60);
    }
}

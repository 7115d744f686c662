/*
 * Lets the user choose one criterion for breaking curves into segments (distance, vertex count or
 * minimum angle) and a rounding mode, saving each change at once through AGENGINE.AGE_SETKEY under
 * keys BRE_01 to BRE_07. BREAK_Load reads those keys back into the controls, and the
 * CheckedChanged and ValueChanged handlers write them again. Closing leaves the outcome in the
 * static AGENGINE._breakRet: RETURN = 1 with every value on Apply, RETURN = 0 on Cancel or Escape.
 * liga_desliga_controles runs after each criterion change so that only the matching numeric box is
 * enabled.
 */
using AGK_Translation_Loader;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace AGE {
  public class BREAK : Form {
    /// <summary>
    /// Used to format and parse the stored numbers, so a value saved as "200.00" reads back as 200
    /// whatever the user's locale is.
    /// </summary>
    public static CultureInfo INVARIANT = CultureInfo.InvariantCulture;
    private IContainer components = null;
    private GroupBox grpCriterio;
    private RadioButton rbAngMin;
    private RadioButton rbNVertices;
    private RadioButton rbDistancia;
    private NumericUpDown nrAngMin;
    private NumericUpDown nrNVertices;
    private NumericUpDown nrDistancia;
    private Button btnCancelar;
    private Button btnAplicar;
    private PictureBox pctIlustra;
    private Panel panel1;
    private GroupBox grpRound;
    private RadioButton rbExato;
    private RadioButton rbAbaixo;
    private RadioButton rbAcima;

    public BREAK() {
      // This changes the culture of the calling thread for all later code on that thread, not only
      // for this form.
      Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
      this.InitializeComponent();
      this.Text = I18n.TXT("@BREAK_BREAK");
      this.grpCriterio.Text = I18n.TXT("@BREAK_grpCriterio");
      this.rbDistancia.Text = I18n.TXT("@BREAK_rbDistancia");
      this.rbNVertices.Text = I18n.TXT("@BREAK_rbNVertices");
      this.rbAngMin.Text = I18n.TXT("@BREAK_rbAngMin");
      this.btnAplicar.Text = I18n.TXT("@BREAK_btnAplicar");
      this.btnCancelar.Text = I18n.TXT("@BREAK_btnCancelar");
      this.grpRound.Text = I18n.TXT("@BREAK_grpRound");
      this.rbAbaixo.Text = I18n.TXT("@BREAK_rbAbaixo");
      this.rbAcima.Text = I18n.TXT("@BREAK_rbAcima");
      this.rbExato.Text = I18n.TXT("@BREAK_rbExato");
    }

    protected override bool ProcessDialogKey(Keys keyData) {
      // Escape with no modifier keys acts like Cancel; the base method still runs afterwards.
      if (Control.ModifierKeys == Keys.None && keyData == Keys.Escape) {
        AGENGINE._breakRet = new BREAK_RET() { RETURN = 0 };
        this.DialogResult = DialogResult.Cancel;
        this.Close();
      }
      return base.ProcessDialogKey(keyData);
    }

    private void rbAngMin_CheckedChanged(object sender, EventArgs e) {
      try {
        // BRE_01, BRE_02 and BRE_03 act as one-hot flags for distance, vertices and angle, in that
        // order.
        AGENGINE.AGE_SETKEY("BRE_01", "0");
        AGENGINE.AGE_SETKEY("BRE_02", "0");
        AGENGINE.AGE_SETKEY("BRE_03", "1");
        this.liga_desliga_controles();
        // The new image is loaded before the old one is disposed. If the file is missing, the
        // empty catch skips the swap and the previous picture stays shown.
        Image image = Image.FromFile("C:\\Mapsoft\\AGENGINE\\IMAGES\\BREAK_A.png");
        // a imagem anterior é liberada, com o arquivo que ela prende
        this.pctIlustra.Image?.Dispose();
        this.pctIlustra.Image = image;
      } catch {
      }
    }

    private void btnAplicar_Click(object sender, EventArgs e) {
      string criterio = "";
      if (this.rbDistancia.Checked)
        criterio = "Distancia";
      if (this.rbNVertices.Checked)
        criterio = "Vertices";
      if (this.rbAngMin.Checked)
        criterio = "Angulo";
      // Rounding falls back to "1" if no radio button is checked. The codes 0 (Acima), 1 (Abaixo)
      // and 2 (Exato) match those stored in BRE_07.
      string arredonda = "1";
      if (this.rbAcima.Checked) {
        arredonda = "0";
      }
      if (this.rbAbaixo.Checked) {
        arredonda = "1";
      }
      if (this.rbExato.Checked) {
        arredonda = "2";
      }
      // Criterio stays empty if no criterion is checked. nrNVertices has no decimal places, so
      // ToInt32 receives a whole number.
      AGENGINE._breakRet = new BREAK_RET() { Criterio = criterio, Distancia = Convert.ToDouble(this.nrDistancia.Value), Vertices = Convert.ToInt32(this.nrNVertices.Value), Angulo = Convert.ToDouble(this.nrAngMin.Value), Round = arredonda, RETURN = 1 };
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void btnCancelar_Click(object sender, EventArgs e) {
      AGENGINE._breakRet = new BREAK_RET() { RETURN = 0 };
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void BREAK_Load(object sender, EventArgs e) {
      // BRE_01 defaults to "1", so on a first run distance is selected. Setting Checked raises the
      // criterion handlers, which rewrite the flags and load the picture.
      if (AGENGINE.AGE_GETKEY("BRE_01", "1") == "1")
        this.rbDistancia.Checked = true;
      else if (AGENGINE.AGE_GETKEY("BRE_02", "0") == "1")
        this.rbNVertices.Checked = true;
      else if (AGENGINE.AGE_GETKEY("BRE_03", "0") == "1")
        this.rbAngMin.Checked = true;
      // If BRE_07 holds any value other than 0, 1 or 2, no rounding button is checked and Apply
      // sends "1".
      if (AGENGINE.AGE_GETKEY("BRE_07", "0") == "0")
        this.rbAcima.Checked = true;
      if (AGENGINE.AGE_GETKEY("BRE_07", "0") == "1")
        this.rbAbaixo.Checked = true;
      if (AGENGINE.AGE_GETKEY("BRE_07", "0") == "2") {
        this.rbExato.Checked = true;
      }
      this.liga_desliga_controles();
      // Each assignment raises ValueChanged, which writes the same value back. A stored value
      // outside the control's Minimum and Maximum (for example 0 for the angle, whose range is 1
      // to 179) makes NumericUpDown throw, and nothing here catches it.
      this.nrDistancia.Value = Convert.ToDecimal(AGENGINE.AGE_GETKEY("BRE_04", "200.00"), BREAK.INVARIANT);
      this.nrNVertices.Value = Convert.ToDecimal(AGENGINE.AGE_GETKEY("BRE_05", "1000.00"), BREAK.INVARIANT);
      this.nrAngMin.Value = Convert.ToDecimal(AGENGINE.AGE_GETKEY("BRE_06", "150.00"), BREAK.INVARIANT);
    }

    /// <summary>
    /// All three boxes are disabled first and then only the checked criterion's box is enabled. The
    /// rounding group is enabled only for distance.
    /// </summary>
    public void liga_desliga_controles() {
      this.nrDistancia.Enabled = false;
      this.nrNVertices.Enabled = false;
      this.nrAngMin.Enabled = false;
      if (this.rbDistancia.Checked)
        this.nrDistancia.Enabled = true;
      if (this.rbNVertices.Checked)
        this.nrNVertices.Enabled = true;
      if (this.rbAngMin.Checked)
        this.nrAngMin.Enabled = true;
      if (this.rbDistancia.Checked)
        this.grpRound.Enabled = true;
      else
        this.grpRound.Enabled = false;
    }

    private void nrDistancia_ValueChanged(object sender, EventArgs e) {
      try {
        // The value is saved with two invariant decimals; for example 12.5 is stored as "12.50",
        // the format BREAK_Load parses.
        AGENGINE.AGE_SETKEY("BRE_04", this.nrDistancia.Value.ToString("0.00", BREAK.INVARIANT));
      } catch {
      }
    }

    private void rbDistancia_CheckedChanged(object sender, EventArgs e) {
      try {
        AGENGINE.AGE_SETKEY("BRE_01", "1");
        AGENGINE.AGE_SETKEY("BRE_02", "0");
        AGENGINE.AGE_SETKEY("BRE_03", "0");
        this.liga_desliga_controles();
        Image image = Image.FromFile("C:\\Mapsoft\\AGENGINE\\IMAGES\\BREAK_D.png");
        // a imagem anterior é liberada, com o arquivo que ela prende
        this.pctIlustra.Image?.Dispose();
        this.pctIlustra.Image = image;
      } catch {
      }
    }

    private void rbNVertices_CheckedChanged(object sender, EventArgs e) {
      try {
        AGENGINE.AGE_SETKEY("BRE_01", "0");
        AGENGINE.AGE_SETKEY("BRE_02", "1");
        AGENGINE.AGE_SETKEY("BRE_03", "0");
        this.liga_desliga_controles();
        Image image = Image.FromFile("C:\\Mapsoft\\AGENGINE\\IMAGES\\BREAK_V.png");
        // a imagem anterior é liberada, com o arquivo que ela prende
        this.pctIlustra.Image?.Dispose();
        this.pctIlustra.Image = image;
      } catch {
      }
    }

    private void nrNVertices_ValueChanged(object sender, EventArgs e) {
      try {
        AGENGINE.AGE_SETKEY("BRE_05", this.nrNVertices.Value.ToString("0.00", BREAK.INVARIANT));
      } catch {
      }
    }

    private void nrAngMin_ValueChanged(object sender, EventArgs e) {
      try {
        AGENGINE.AGE_SETKEY("BRE_06", this.nrAngMin.Value.ToString("0.00", BREAK.INVARIANT));
      } catch {
      }
    }

    private void chkExata_CheckedChanged(object sender, EventArgs e) {
    }

    private void rbAcima_CheckedChanged(object sender, EventArgs e) {
      try {
        // The rounding handlers each write their own code into BRE_07.
        AGENGINE.AGE_SETKEY("BRE_07", "0");
      } catch {
      }
    }

    private void rbAbaixo_CheckedChanged(object sender, EventArgs e) {
      try {
        AGENGINE.AGE_SETKEY("BRE_07", "1");
      } catch {
      }
    }

    private void rbExato_CheckedChanged(object sender, EventArgs e) {
      try {
        AGENGINE.AGE_SETKEY("BRE_07", "2");
      } catch {
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each Value is assigned before its ValueChanged handler is attached, so building the form
    /// writes no keys. The defaults set here, such as 160 for the angle, are replaced by the stored
    /// values in BREAK_Load.
    /// </summary>
    private void InitializeComponent() {
      this.grpCriterio = new GroupBox();
      this.nrAngMin = new NumericUpDown();
      this.nrNVertices = new NumericUpDown();
      this.nrDistancia = new NumericUpDown();
      this.rbAngMin = new RadioButton();
      this.rbNVertices = new RadioButton();
      this.rbDistancia = new RadioButton();
      this.btnCancelar = new Button();
      this.btnAplicar = new Button();
      this.panel1 = new Panel();
      this.pctIlustra = new PictureBox();
      this.grpRound = new GroupBox();
      this.rbAcima = new RadioButton();
      this.rbAbaixo = new RadioButton();
      this.rbExato = new RadioButton();
      this.grpCriterio.SuspendLayout();
      this.nrAngMin.BeginInit();
      this.nrNVertices.BeginInit();
      this.nrDistancia.BeginInit();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.pctIlustra).BeginInit();
      this.grpRound.SuspendLayout();
      this.SuspendLayout();
      this.grpCriterio.Controls.Add(this.nrAngMin);
      this.grpCriterio.Controls.Add(this.nrNVertices);
      this.grpCriterio.Controls.Add(this.nrDistancia);
      this.grpCriterio.Controls.Add(this.rbAngMin);
      this.grpCriterio.Controls.Add(this.rbNVertices);
      this.grpCriterio.Controls.Add(this.rbDistancia);
      this.grpCriterio.Location = new Point(12, 240);
      this.grpCriterio.Margin = new Padding(4, 4, 4, 4);
      this.grpCriterio.Name = "grpCriterio";
      this.grpCriterio.Padding = new Padding(4, 4, 4, 4);
      this.grpCriterio.Size = new Size(382, 154);
      this.grpCriterio.TabIndex = 0;
      this.grpCriterio.TabStop = false;
      this.grpCriterio.Text = "Quebrar Curvas por";
      this.nrAngMin.DecimalPlaces = 2;
      this.nrAngMin.Location = new Point(246, 111);
      this.nrAngMin.Margin = new Padding(2, 2, 2, 2);
      this.nrAngMin.Maximum = new Decimal(new int[4] { 179, 0, 0, 0 });
      this.nrAngMin.Minimum = new Decimal(new int[4] { 1, 0, 0, 0 });
      this.nrAngMin.Name = "nrAngMin";
      this.nrAngMin.Size = new Size(120, 28);
      this.nrAngMin.TabIndex = 4;
      this.nrAngMin.TextAlign = HorizontalAlignment.Center;
      this.nrAngMin.Value = new Decimal(new int[4] { 160, 0, 0, 0 });
      this.nrAngMin.ValueChanged += new EventHandler(this.nrAngMin_ValueChanged);
      this.nrNVertices.Location = new Point(246, 72);
      this.nrNVertices.Margin = new Padding(2, 2, 2, 2);
      this.nrNVertices.Maximum = new Decimal(new int[4] { 100000, 0, 0, 0 });
      this.nrNVertices.Minimum = new Decimal(new int[4] { 2, 0, 0, 0 });
      this.nrNVertices.Name = "nrNVertices";
      this.nrNVertices.Size = new Size(120, 28);
      this.nrNVertices.TabIndex = 3;
      this.nrNVertices.TextAlign = HorizontalAlignment.Center;
      this.nrNVertices.Value = new Decimal(new int[4] { 1000, 0, 0, 0 });
      this.nrNVertices.ValueChanged += new EventHandler(this.nrNVertices_ValueChanged);
      this.nrDistancia.DecimalPlaces = 2;
      this.nrDistancia.Location = new Point(246, 35);
      this.nrDistancia.Margin = new Padding(2, 2, 2, 2);
      this.nrDistancia.Maximum = new Decimal(new int[4] { 100000, 0, 0, 0 });
      this.nrDistancia.Name = "nrDistancia";
      this.nrDistancia.Size = new Size(120, 28);
      this.nrDistancia.TabIndex = 1;
      this.nrDistancia.TextAlign = HorizontalAlignment.Center;
      this.nrDistancia.Value = new Decimal(new int[4] { 200, 0, 0, 0 });
      this.nrDistancia.ValueChanged += new EventHandler(this.nrDistancia_ValueChanged);
      this.rbAngMin.Location = new Point(19, 111);
      this.rbAngMin.Margin = new Padding(2, 2, 2, 2);
      this.rbAngMin.Name = "rbAngMin";
      this.rbAngMin.Size = new Size(174, 30);
      this.rbAngMin.TabIndex = 2;
      this.rbAngMin.TabStop = true;
      this.rbAngMin.Text = "Ângulo Mínimo";
      this.rbAngMin.UseVisualStyleBackColor = true;
      this.rbAngMin.CheckedChanged += new EventHandler(this.rbAngMin_CheckedChanged);
      this.rbNVertices.Location = new Point(19, 72);
      this.rbNVertices.Margin = new Padding(2, 2, 2, 2);
      this.rbNVertices.Name = "rbNVertices";
      this.rbNVertices.Size = new Size(205, 30);
      this.rbNVertices.TabIndex = 1;
      this.rbNVertices.TabStop = true;
      this.rbNVertices.Text = "Número de Vértices";
      this.rbNVertices.UseVisualStyleBackColor = true;
      this.rbNVertices.CheckedChanged += new EventHandler(this.rbNVertices_CheckedChanged);
      this.rbDistancia.Location = new Point(19, 35);
      this.rbDistancia.Margin = new Padding(2, 2, 2, 2);
      this.rbDistancia.Name = "rbDistancia";
      this.rbDistancia.Size = new Size(142, 30);
      this.rbDistancia.TabIndex = 0;
      this.rbDistancia.TabStop = true;
      this.rbDistancia.Text = "Distância";
      this.rbDistancia.UseVisualStyleBackColor = true;
      this.rbDistancia.CheckedChanged += new EventHandler(this.rbDistancia_CheckedChanged);
      this.btnCancelar.Location = new Point(215, 496);
      this.btnCancelar.Margin = new Padding(2, 2, 2, 2);
      this.btnCancelar.Name = "btnCancelar";
      this.btnCancelar.Size = new Size(179, 41);
      this.btnCancelar.TabIndex = 1;
      this.btnCancelar.Text = "Cancelar";
      this.btnCancelar.UseVisualStyleBackColor = true;
      this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);
      this.btnAplicar.Location = new Point(11, 496);
      this.btnAplicar.Margin = new Padding(2, 2, 2, 2);
      this.btnAplicar.Name = "btnAplicar";
      this.btnAplicar.Size = new Size(192, 41);
      this.btnAplicar.TabIndex = 2;
      this.btnAplicar.Text = "Aplicar";
      this.btnAplicar.UseVisualStyleBackColor = true;
      this.btnAplicar.Click += new EventHandler(this.btnAplicar_Click);
      this.panel1.Controls.Add(this.grpRound);
      this.panel1.Controls.Add(this.pctIlustra);
      this.panel1.Controls.Add(this.btnAplicar);
      this.panel1.Controls.Add(this.btnCancelar);
      this.panel1.Controls.Add(this.grpCriterio);
      this.panel1.Location = new Point(0, 0);
      this.panel1.Margin = new Padding(2, 2, 2, 2);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(409, 555);
      this.panel1.TabIndex = 4;
      this.pctIlustra.Image = AGENGINE_DISTRIBUTION.Properties.Resources.BREAK_DIS;
      this.pctIlustra.Location = new Point(12, 11);
      this.pctIlustra.Margin = new Padding(2, 2, 2, 2);
      this.pctIlustra.Name = "pctIlustra";
      this.pctIlustra.Size = new Size(382, 222);
      this.pctIlustra.SizeMode = PictureBoxSizeMode.Zoom;
      this.pctIlustra.TabIndex = 3;
      this.pctIlustra.TabStop = false;
      this.grpRound.Controls.Add(this.rbExato);
      this.grpRound.Controls.Add(this.rbAbaixo);
      this.grpRound.Controls.Add(this.rbAcima);
      this.grpRound.Location = new Point(12, 405);
      this.grpRound.Name = "grpRound";
      this.grpRound.Size = new Size(382, 75);
      this.grpRound.TabIndex = 5;
      this.grpRound.TabStop = false;
      this.grpRound.Text = "Arredondamento";
      this.rbAcima.AutoSize = true;
      this.rbAcima.Location = new Point(19, 32);
      this.rbAcima.Name = "rbAcima";
      this.rbAcima.Size = new Size(80, 26);
      this.rbAcima.TabIndex = 0;
      this.rbAcima.TabStop = true;
      this.rbAcima.Text = "Acima";
      this.rbAcima.UseVisualStyleBackColor = true;
      this.rbAcima.CheckedChanged += new EventHandler(this.rbAcima_CheckedChanged);
      this.rbAbaixo.AutoSize = true;
      this.rbAbaixo.Location = new Point(122, 32);
      this.rbAbaixo.Name = "rbAbaixo";
      this.rbAbaixo.Size = new Size(86, 26);
      this.rbAbaixo.TabIndex = 1;
      this.rbAbaixo.TabStop = true;
      this.rbAbaixo.Text = "Abaixo";
      this.rbAbaixo.UseVisualStyleBackColor = true;
      this.rbAbaixo.CheckedChanged += new EventHandler(this.rbAbaixo_CheckedChanged);
      this.rbExato.AutoSize = true;
      this.rbExato.Location = new Point(233, 32);
      this.rbExato.Name = "rbExato";
      this.rbExato.Size = new Size(124, 26);
      this.rbExato.TabIndex = 2;
      this.rbExato.TabStop = true;
      this.rbExato.Text = "Valor Exato";
      this.rbExato.UseVisualStyleBackColor = true;
      this.rbExato.CheckedChanged += new EventHandler(this.rbExato_CheckedChanged);
      AutoScaleDimensions = new SizeF(120f, 120f);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.AutoSize = true;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.ClientSize = new Size(409, 556);
      this.ControlBox = false;
      this.Controls.Add(this.panel1);
      this.Font = new Font("Microsoft Sans Serif", 10.8f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Margin = new Padding(4, 4, 4, 4);
      this.Name = nameof (BREAK);
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Quebrar curvas em segmentos";
      this.Load += new EventHandler(this.BREAK_Load);
      this.grpCriterio.ResumeLayout(false);
      this.nrAngMin.EndInit();
      this.nrNVertices.EndInit();
      this.nrDistancia.EndInit();
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)this.pctIlustra).EndInit();
      this.grpRound.ResumeLayout(false);
      this.grpRound.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}

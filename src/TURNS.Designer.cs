namespace AGE
{
  partial class TURNS
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.nrRG = new System.Windows.Forms.NumericUpDown();
      this.lblRG = new System.Windows.Forms.Label();
      this.btnSair = new System.Windows.Forms.Button();
      this.lblAfa = new System.Windows.Forms.Label();
      this.nrAfa = new System.Windows.Forms.NumericUpDown();
      this.lblStep = new System.Windows.Forms.Label();
      this.nrStep = new System.Windows.Forms.NumericUpDown();
      this.chkDelete = new System.Windows.Forms.CheckBox();
      this.lblEspV = new System.Windows.Forms.Label();
      this.nrEspV = new System.Windows.Forms.NumericUpDown();
      this.panel1 = new System.Windows.Forms.Panel();
      this.pctTURN = new System.Windows.Forms.PictureBox();
      this.grpCortar = new System.Windows.Forms.GroupBox();
      this.btnCortar = new System.Windows.Forms.Button();
      this.grpApply = new System.Windows.Forms.GroupBox();
      this.pctPat1 = new System.Windows.Forms.PictureBox();
      this.pctPat0 = new System.Windows.Forms.PictureBox();
      this.grpCriarMan = new System.Windows.Forms.GroupBox();
      this.chkCaracol = new System.Windows.Forms.CheckBox();
      this.btnAplicar = new System.Windows.Forms.Button();
      this.chkMn13524 = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.nrRG)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nrAfa)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nrStep)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nrEspV)).BeginInit();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pctTURN)).BeginInit();
      this.grpCortar.SuspendLayout();
      this.grpApply.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pctPat1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pctPat0)).BeginInit();
      this.grpCriarMan.SuspendLayout();
      this.SuspendLayout();
      // 
      // nrRG
      // 
      this.nrRG.AutoSize = true;
      this.nrRG.DecimalPlaces = 2;
      this.nrRG.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.nrRG.Location = new System.Drawing.Point(417, 43);
      this.nrRG.Margin = new System.Windows.Forms.Padding(5);
      this.nrRG.Name = "nrRG";
      this.nrRG.Size = new System.Drawing.Size(110, 30);
      this.nrRG.TabIndex = 0;
      this.nrRG.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.nrRG.Value = new decimal(new int[] {
            15,
            0,
            0,
            65536});
      this.nrRG.ValueChanged += new System.EventHandler(this.nrRG_ValueChanged);

      // 
      // lblRG
      // 
      this.lblRG.AutoSize = true;
      this.lblRG.Location = new System.Drawing.Point(22, 45);
      this.lblRG.Name = "lblRG";
      this.lblRG.Size = new System.Drawing.Size(291, 25);
      this.lblRG.TabIndex = 1;
      this.lblRG.Text = "Raio de Giro Mínimo ou Ideal [R]";
      // 
      // btnSair
      // 
      this.btnSair.AutoSize = true;
      this.btnSair.Location = new System.Drawing.Point(584, 345);
      this.btnSair.Name = "btnSair";
      this.btnSair.Size = new System.Drawing.Size(192, 44);
      this.btnSair.TabIndex = 4;
      this.btnSair.Text = "Sair";
      this.btnSair.UseVisualStyleBackColor = true;
      this.btnSair.Click += new System.EventHandler(this.btnSair_Click);
      // 
      // lblAfa
      // 
      this.lblAfa.AutoSize = true;
      this.lblAfa.Location = new System.Drawing.Point(22, 42);
      this.lblAfa.Name = "lblAfa";
      this.lblAfa.Size = new System.Drawing.Size(153, 25);
      this.lblAfa.TabIndex = 6;
      this.lblAfa.Text = "Afastamento [A]";
      // 
      // nrAfa
      // 
      this.nrAfa.AutoSize = true;
      this.nrAfa.DecimalPlaces = 2;
      this.nrAfa.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.nrAfa.Location = new System.Drawing.Point(250, 40);
      this.nrAfa.Margin = new System.Windows.Forms.Padding(5);
      this.nrAfa.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
      this.nrAfa.Name = "nrAfa";
      this.nrAfa.Size = new System.Drawing.Size(110, 30);
      this.nrAfa.TabIndex = 5;
      this.nrAfa.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.nrAfa.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
      this.nrAfa.ValueChanged += new System.EventHandler(this.nrAfa_ValueChanged);

      // 
      // lblStep
      // 
      this.lblStep.AutoSize = true;
      this.lblStep.Location = new System.Drawing.Point(22, 125);
      this.lblStep.Name = "lblStep";
      this.lblStep.Size = new System.Drawing.Size(349, 25);
      this.lblStep.TabIndex = 9;
      this.lblStep.Text = "Conectar Linhas com Manobra a Cada";
      // 
      // nrStep
      // 
      this.nrStep.Location = new System.Drawing.Point(417, 123);
      this.nrStep.Margin = new System.Windows.Forms.Padding(5);
      this.nrStep.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
      this.nrStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nrStep.Name = "nrStep";
      this.nrStep.Size = new System.Drawing.Size(110, 30);
      this.nrStep.TabIndex = 8;
      this.nrStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.nrStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nrStep.ValueChanged += new System.EventHandler(this.nrStep_ValueChanged);
      // 
      // chkDelete
      // 
      this.chkDelete.AutoSize = true;
      this.chkDelete.Location = new System.Drawing.Point(27, 235);
      this.chkDelete.Name = "chkDelete";
      this.chkDelete.Size = new System.Drawing.Size(243, 29);
      this.chkDelete.TabIndex = 10;
      this.chkDelete.Text = "Apagar Linhas Originais";
      this.chkDelete.UseVisualStyleBackColor = true;
      this.chkDelete.CheckedChanged += new System.EventHandler(this.chkDelete_CheckedChanged);
      // 
      // lblEspV
      // 
      this.lblEspV.AutoSize = true;
      this.lblEspV.Location = new System.Drawing.Point(22, 85);
      this.lblEspV.Name = "lblEspV";
      this.lblEspV.Size = new System.Drawing.Size(320, 25);
      this.lblEspV.TabIndex = 12;
      this.lblEspV.Text = "Distância Mínima entre Vértices (m)";
      // 
      // nrEspV
      // 
      this.nrEspV.AutoSize = true;
      this.nrEspV.DecimalPlaces = 2;
      this.nrEspV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.nrEspV.Location = new System.Drawing.Point(417, 83);
      this.nrEspV.Margin = new System.Windows.Forms.Padding(5);
      this.nrEspV.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            131072});
      this.nrEspV.Name = "nrEspV";
      this.nrEspV.Size = new System.Drawing.Size(110, 30);
      this.nrEspV.TabIndex = 11;
      this.nrEspV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.nrEspV.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.nrEspV.ValueChanged += new System.EventHandler(this.nrEspV_ValueChanged);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.pctTURN);
      this.panel1.Controls.Add(this.grpCortar);
      this.panel1.Controls.Add(this.grpApply);
      this.panel1.Controls.Add(this.grpCriarMan);
      this.panel1.Controls.Add(this.btnSair);
      this.panel1.Location = new System.Drawing.Point(2, 5);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(794, 422);
      this.panel1.TabIndex = 13;
      // 
      // pctTURN
      // 
      this.pctTURN.Image = global::AGENGINE_DISTRIBUTION.Properties.Resources.TURNS1;
      this.pctTURN.Location = new System.Drawing.Point(580, 19);
      this.pctTURN.Name = "pctTURN";
      this.pctTURN.Size = new System.Drawing.Size(196, 307);

      this.pctTURN.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pctTURN.TabIndex = 2;
      this.pctTURN.TabStop = false;
      // 
      // grpCortar
      // 
      this.grpCortar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      this.grpCortar.Controls.Add(this.btnCortar);
      this.grpCortar.Controls.Add(this.lblAfa);
      this.grpCortar.Controls.Add(this.nrAfa);
      this.grpCortar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.grpCortar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
      this.grpCortar.Location = new System.Drawing.Point(18, 19);
      this.grpCortar.Name = "grpCortar";
      this.grpCortar.Size = new System.Drawing.Size(545, 89);
      this.grpCortar.TabIndex = 19;
      this.grpCortar.TabStop = false;
      this.grpCortar.Text = "Cortar Linhas para Criar Afastamento";
      // 
      // btnCortar
      // 
      this.btnCortar.AutoSize = true;
      this.btnCortar.Location = new System.Drawing.Point(385, 32);
      this.btnCortar.Name = "btnCortar";
      this.btnCortar.Size = new System.Drawing.Size(142, 44);
      this.btnCortar.TabIndex = 18;
      this.btnCortar.Text = "Aplicar";
      this.btnCortar.UseVisualStyleBackColor = true;
      this.btnCortar.Click += new System.EventHandler(this.btnCortar_Click);
      // 
      // grpApply
      // 
      this.grpApply.Controls.Add(this.pctPat1);
      this.grpApply.Controls.Add(this.pctPat0);
      this.grpApply.Location = new System.Drawing.Point(569, 19);
      this.grpApply.Name = "grpApply";
      this.grpApply.Size = new System.Drawing.Size(189, 136);
      this.grpApply.TabIndex = 16;
      this.grpApply.TabStop = false;
      this.grpApply.Text = "Apply";
      // 
      // pctPat1
      // 
      this.pctPat1.BackColor = System.Drawing.SystemColors.ButtonFace;
      this.pctPat1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pctPat1.Image = global::AGENGINE_DISTRIBUTION.Properties.Resources.PAT1;
      this.pctPat1.Location = new System.Drawing.Point(101, 40);
      this.pctPat1.Name = "pctPat1";
      this.pctPat1.Size = new System.Drawing.Size(74, 79);
      this.pctPat1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pctPat1.TabIndex = 15;
      this.pctPat1.TabStop = false;
      this.pctPat1.Click += new System.EventHandler(this.pctPat1_Click);
      // 
      // pctPat0
      // 
      this.pctPat0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pctPat0.Image = global::AGENGINE_DISTRIBUTION.Properties.Resources.PAT0;
      this.pctPat0.Location = new System.Drawing.Point(15, 40);
      this.pctPat0.Name = "pctPat0";
      this.pctPat0.Size = new System.Drawing.Size(77, 79);
      this.pctPat0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pctPat0.TabIndex = 14;
      this.pctPat0.TabStop = false;
      this.pctPat0.Click += new System.EventHandler(this.pctPat0_Click);
      // 
      // grpCriarMan
      // 
      this.grpCriarMan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.grpCriarMan.Controls.Add(this.chkMn13524);
      this.grpCriarMan.Controls.Add(this.chkCaracol);
      this.grpCriarMan.Controls.Add(this.nrRG);
      this.grpCriarMan.Controls.Add(this.btnAplicar);
      this.grpCriarMan.Controls.Add(this.lblRG);
      this.grpCriarMan.Controls.Add(this.nrStep);
      this.grpCriarMan.Controls.Add(this.lblEspV);
      this.grpCriarMan.Controls.Add(this.lblStep);
      this.grpCriarMan.Controls.Add(this.nrEspV);
      this.grpCriarMan.Controls.Add(this.chkDelete);
      this.grpCriarMan.Location = new System.Drawing.Point(18, 119);
      this.grpCriarMan.Name = "grpCriarMan";
      this.grpCriarMan.Size = new System.Drawing.Size(545, 286);
      this.grpCriarMan.TabIndex = 18;
      this.grpCriarMan.TabStop = false;
      this.grpCriarMan.Text = "Criar Manobras";
      // 
      // chkCaracol
      // 
      this.chkCaracol.AutoSize = true;
      this.chkCaracol.Location = new System.Drawing.Point(27, 165);
      this.chkCaracol.Name = "chkCaracol";
      this.chkCaracol.Size = new System.Drawing.Size(227, 29);
      this.chkCaracol.TabIndex = 18;
      this.chkCaracol.Text = "Manobras em Caracol";
      this.chkCaracol.UseVisualStyleBackColor = true;
      this.chkCaracol.CheckedChanged += new System.EventHandler(this.chkCaracol_CheckedChanged);
      // 
      // btnAplicar
      // 
      this.btnAplicar.AutoSize = true;
      this.btnAplicar.Location = new System.Drawing.Point(385, 225);
      this.btnAplicar.Name = "btnAplicar";
      this.btnAplicar.Size = new System.Drawing.Size(142, 44);
      this.btnAplicar.TabIndex = 17;
      this.btnAplicar.Text = "Aplicar";
      this.btnAplicar.UseVisualStyleBackColor = true;
      this.btnAplicar.Click += new System.EventHandler(this.btnAplicar_Click_1);
      // 
      // chkMn13524
      // 
      this.chkMn13524.AutoSize = true;
      this.chkMn13524.Location = new System.Drawing.Point(27, 200);
      this.chkMn13524.Name = "chkMn13524";
      this.chkMn13524.Size = new System.Drawing.Size(250, 29);
      this.chkMn13524.TabIndex = 19;
      this.chkMn13524.Text = "Manobras Padrão 13524";
      this.chkMn13524.UseVisualStyleBackColor = true;
      this.chkMn13524.CheckedChanged += new System.EventHandler(this.chkMn13524_CheckedChanged);

      // 
      // TURNS
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(799, 431);
      this.ControlBox = false;
      this.Controls.Add(this.panel1);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Margin = new System.Windows.Forms.Padding(5);
      this.Name = "TURNS";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Manobras";
      this.Load += new System.EventHandler(this.TURNS_Load);
      ((System.ComponentModel.ISupportInitialize)(this.nrRG)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nrAfa)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nrStep)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nrEspV)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pctTURN)).EndInit();
      this.grpCortar.ResumeLayout(false);
      this.grpCortar.PerformLayout();
      this.grpApply.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pctPat1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pctPat0)).EndInit();
      this.grpCriarMan.ResumeLayout(false);
      this.grpCriarMan.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    private System.Windows.Forms.NumericUpDown nrRG;
    private System.Windows.Forms.Label lblRG;
    private System.Windows.Forms.PictureBox pctTURN;
    private System.Windows.Forms.Button btnSair;
    private System.Windows.Forms.Label lblAfa;
    private System.Windows.Forms.NumericUpDown nrAfa;
    private System.Windows.Forms.Label lblStep;
    private System.Windows.Forms.NumericUpDown nrStep;
    private System.Windows.Forms.CheckBox chkDelete;
    private System.Windows.Forms.Label lblEspV;
    private System.Windows.Forms.NumericUpDown nrEspV;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.PictureBox pctPat0;
    private System.Windows.Forms.PictureBox pctPat1;
    private System.Windows.Forms.GroupBox grpApply;
    private System.Windows.Forms.Button btnAplicar;
    private System.Windows.Forms.GroupBox grpCriarMan;
    private System.Windows.Forms.GroupBox grpCortar;
    private System.Windows.Forms.Button btnCortar;
    private System.Windows.Forms.CheckBox chkCaracol;
    private System.Windows.Forms.CheckBox chkMn13524;
  }
}

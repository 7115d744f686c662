namespace AGE
{
    partial class MEMORIAL
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSalvar = new System.Windows.Forms.Button();
            this.btnZerar = new System.Windows.Forms.Button();
            this.btnCarregar = new System.Windows.Forms.Button();
            this.btnDesenhar = new System.Windows.Forms.Button();
            this.btnSair = new System.Windows.Forms.Button();
            this.dgMemo = new System.Windows.Forms.DataGridView();
            this.DE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ATE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TIPOANG = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ANG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DIST = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpTipoAng = new System.Windows.Forms.GroupBox();
            this.rbAzimute = new System.Windows.Forms.RadioButton();
            this.rbRumo = new System.Windows.Forms.RadioButton();
            this.grpOrigem = new System.Windows.Forms.GroupBox();
            this.btnOrigem = new System.Windows.Forms.Button();
            this.lblY = new System.Windows.Forms.Label();
            this.nrY = new System.Windows.Forms.NumericUpDown();
            this.lblX = new System.Windows.Forms.Label();
            this.nrX = new System.Windows.Forms.NumericUpDown();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMemo)).BeginInit();
            this.grpTipoAng.SuspendLayout();
            this.grpOrigem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nrY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrX)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSalvar);
            this.panel1.Controls.Add(this.btnZerar);
            this.panel1.Controls.Add(this.btnCarregar);
            this.panel1.Controls.Add(this.btnDesenhar);
            this.panel1.Controls.Add(this.btnSair);
            this.panel1.Controls.Add(this.dgMemo);
            this.panel1.Controls.Add(this.grpTipoAng);
            this.panel1.Controls.Add(this.grpOrigem);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(864, 496);
            this.panel1.TabIndex = 0;
            // 
            // btnSalvar
            // 
            this.btnSalvar.Location = new System.Drawing.Point(527, 18);
            this.btnSalvar.Name = "btnSalvar";
            this.btnSalvar.Size = new System.Drawing.Size(156, 34);
            this.btnSalvar.TabIndex = 12;
            this.btnSalvar.Text = "Salvar...";
            this.btnSalvar.UseVisualStyleBackColor = true;
            this.btnSalvar.Click += new System.EventHandler(this.btnSalvar_Click);
            // 
            // btnZerar
            // 
            this.btnZerar.Location = new System.Drawing.Point(251, 18);
            this.btnZerar.Name = "btnZerar";
            this.btnZerar.Size = new System.Drawing.Size(270, 34);
            this.btnZerar.TabIndex = 9;
            this.btnZerar.Text = "Zerar Memorial";
            this.btnZerar.UseVisualStyleBackColor = true;
            this.btnZerar.Click += new System.EventHandler(this.btnNovo_Click);
            // 
            // btnCarregar
            // 
            this.btnCarregar.Location = new System.Drawing.Point(689, 18);
            this.btnCarregar.Name = "btnCarregar";
            this.btnCarregar.Size = new System.Drawing.Size(156, 34);
            this.btnCarregar.TabIndex = 7;
            this.btnCarregar.Text = "Carregar...";
            this.btnCarregar.UseVisualStyleBackColor = true;
            this.btnCarregar.Click += new System.EventHandler(this.btnCarregar_Click);
            // 
            // btnDesenhar
            // 
            this.btnDesenhar.Location = new System.Drawing.Point(631, 446);
            this.btnDesenhar.Name = "btnDesenhar";
            this.btnDesenhar.Size = new System.Drawing.Size(133, 34);
            this.btnDesenhar.TabIndex = 6;
            this.btnDesenhar.Text = "Desenhar";
            this.btnDesenhar.UseVisualStyleBackColor = true;
            this.btnDesenhar.Click += new System.EventHandler(this.btnDesenhar_Click);
            // 
            // btnSair
            // 
            this.btnSair.Location = new System.Drawing.Point(770, 446);
            this.btnSair.Name = "btnSair";
            this.btnSair.Size = new System.Drawing.Size(75, 34);
            this.btnSair.TabIndex = 5;
            this.btnSair.Text = "Sair";
            this.btnSair.UseVisualStyleBackColor = true;
            this.btnSair.Click += new System.EventHandler(this.btnSair_Click);
            // 
            // dgMemo
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMemo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgMemo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgMemo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DE,
            this.ATE,
            this.TIPOANG,
            this.ANG,
            this.DIST});
            this.dgMemo.Location = new System.Drawing.Point(251, 73);
            this.dgMemo.Name = "dgMemo";
            this.dgMemo.RowHeadersWidth = 51;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgMemo.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgMemo.RowTemplate.Height = 24;
            this.dgMemo.Size = new System.Drawing.Size(594, 358);
            this.dgMemo.TabIndex = 2;
            this.dgMemo.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMemo_CellContentClick);
            this.dgMemo.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMemo_CellEndEdit);
            this.dgMemo.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMemo_CellEnter);
            this.dgMemo.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMemo_CellLeave);
            this.dgMemo.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgMemo_RowsAdded);
            this.dgMemo.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgMemo_UserAddedRow);
            // 
            // DE
            // 
            this.DE.HeaderText = "De";
            this.DE.MinimumWidth = 30;
            this.DE.Name = "DE";
            this.DE.Width = 60;
            // 
            // ATE
            // 
            this.ATE.HeaderText = "Até";
            this.ATE.MinimumWidth = 30;
            this.ATE.Name = "ATE";
            this.ATE.Width = 60;
            // 
            // TIPOANG
            // 
            this.TIPOANG.HeaderText = "Tipo";
            this.TIPOANG.Items.AddRange(new object[] {
            "RUM",
            "AZM"});
            this.TIPOANG.MinimumWidth = 80;
            this.TIPOANG.Name = "TIPOANG";
            this.TIPOANG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.TIPOANG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.TIPOANG.Width = 80;
            // 
            // ANG
            // 
            this.ANG.HeaderText = "Ângulo";
            this.ANG.MinimumWidth = 6;
            this.ANG.Name = "ANG";
            this.ANG.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ANG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ANG.Width = 150;
            // 
            // DIST
            // 
            this.DIST.HeaderText = "Distância";
            this.DIST.MinimumWidth = 6;
            this.DIST.Name = "DIST";
            this.DIST.Width = 150;
            // 
            // grpTipoAng
            // 
            this.grpTipoAng.Controls.Add(this.rbAzimute);
            this.grpTipoAng.Controls.Add(this.rbRumo);
            this.grpTipoAng.Location = new System.Drawing.Point(17, 244);
            this.grpTipoAng.Name = "grpTipoAng";
            this.grpTipoAng.Size = new System.Drawing.Size(215, 109);
            this.grpTipoAng.TabIndex = 1;
            this.grpTipoAng.TabStop = false;
            this.grpTipoAng.Text = "Tipo de Ângulo Padrão";
            // 
            // rbAzimute
            // 
            this.rbAzimute.AutoSize = true;
            this.rbAzimute.Checked = true;
            this.rbAzimute.Location = new System.Drawing.Point(27, 65);
            this.rbAzimute.Name = "rbAzimute";
            this.rbAzimute.Size = new System.Drawing.Size(91, 24);
            this.rbAzimute.TabIndex = 1;
            this.rbAzimute.TabStop = true;
            this.rbAzimute.Text = "Azimute";
            this.rbAzimute.UseVisualStyleBackColor = true;
            // 
            // rbRumo
            // 
            this.rbRumo.AutoSize = true;
            this.rbRumo.Location = new System.Drawing.Point(27, 35);
            this.rbRumo.Name = "rbRumo";
            this.rbRumo.Size = new System.Drawing.Size(74, 24);
            this.rbRumo.TabIndex = 0;
            this.rbRumo.Text = "Rumo";
            this.rbRumo.UseVisualStyleBackColor = true;
            // 
            // grpOrigem
            // 
            this.grpOrigem.Controls.Add(this.btnOrigem);
            this.grpOrigem.Controls.Add(this.lblY);
            this.grpOrigem.Controls.Add(this.nrY);
            this.grpOrigem.Controls.Add(this.lblX);
            this.grpOrigem.Controls.Add(this.nrX);
            this.grpOrigem.Location = new System.Drawing.Point(17, 18);
            this.grpOrigem.Name = "grpOrigem";
            this.grpOrigem.Size = new System.Drawing.Size(215, 207);
            this.grpOrigem.TabIndex = 0;
            this.grpOrigem.TabStop = false;
            this.grpOrigem.Text = "Origem (Ponto 1)";
            // 
            // btnOrigem
            // 
            this.btnOrigem.Location = new System.Drawing.Point(27, 155);
            this.btnOrigem.Name = "btnOrigem";
            this.btnOrigem.Size = new System.Drawing.Size(160, 34);
            this.btnOrigem.TabIndex = 4;
            this.btnOrigem.Text = "Clicar >>";
            this.btnOrigem.UseVisualStyleBackColor = true;
            this.btnOrigem.Click += new System.EventHandler(this.btnOrigem_Click);
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(23, 94);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(77, 20);
            this.lblY.TabIndex = 3;
            this.lblY.Text = "Y (Norte)";
            // 
            // nrY
            // 
            this.nrY.DecimalPlaces = 2;
            this.nrY.Location = new System.Drawing.Point(27, 117);
            this.nrY.Maximum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            0});
            this.nrY.Minimum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            -2147483648});
            this.nrY.Name = "nrY";
            this.nrY.Size = new System.Drawing.Size(160, 27);
            this.nrY.TabIndex = 2;
            this.nrY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(23, 32);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(79, 20);
            this.lblX.TabIndex = 1;
            this.lblX.Text = "X (Leste)";
            // 
            // nrX
            // 
            this.nrX.DecimalPlaces = 2;
            this.nrX.Location = new System.Drawing.Point(27, 55);
            this.nrX.Maximum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            0});
            this.nrX.Minimum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            -2147483648});
            this.nrX.Name = "nrX";
            this.nrX.Size = new System.Drawing.Size(160, 27);
            this.nrX.TabIndex = 0;
            this.nrX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // MEMORIAL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(867, 503);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MEMORIAL";
            this.ShowIcon = false;
            this.Text = "Polígono a partir de Dados de  Memorial";
            this.Load += new System.EventHandler(this.MEMORIAL_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgMemo)).EndInit();
            this.grpTipoAng.ResumeLayout(false);
            this.grpTipoAng.PerformLayout();
            this.grpOrigem.ResumeLayout(false);
            this.grpOrigem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nrY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nrX)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grpOrigem;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.NumericUpDown nrX;
        private System.Windows.Forms.Button btnOrigem;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.NumericUpDown nrY;
        private System.Windows.Forms.GroupBox grpTipoAng;
        private System.Windows.Forms.RadioButton rbAzimute;
        private System.Windows.Forms.RadioButton rbRumo;
        private System.Windows.Forms.Button btnSair;
        private System.Windows.Forms.DataGridView dgMemo;
        private System.Windows.Forms.Button btnDesenhar;
        private System.Windows.Forms.Button btnZerar;
        private System.Windows.Forms.Button btnCarregar;
        private System.Windows.Forms.Button btnSalvar;
        private System.Windows.Forms.DataGridViewTextBoxColumn DE;
        private System.Windows.Forms.DataGridViewTextBoxColumn ATE;
        private System.Windows.Forms.DataGridViewComboBoxColumn TIPOANG;
        private System.Windows.Forms.DataGridViewTextBoxColumn ANG;
        private System.Windows.Forms.DataGridViewTextBoxColumn DIST;
    }
}

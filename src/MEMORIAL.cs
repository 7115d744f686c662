/*
 * Lets the user type a memorial as rows of From, To, angle type, angle and distance, checks each
 * row, and passes the valid rows back through AGENGINE._memorialRet. On load, the grid and the
 * origin fields are rebuilt from the default memorial file, and check_dgMemo runs again after
 * every cell edit. check_dgMemo fills the static DADOS list and enables Desenhar when at least one
 * row is valid. Every way of closing the form first writes the grid to the default file with
 * INFO_GRAVACAO, then sets a RETURN code: 0 for Sair or Esc, 1 for Desenhar with DADOS and the
 * origin, and 2 for picking the origin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace AGE
{
    public partial class MEMORIAL : Form
    {
        /// <summary>
        /// Static, so it outlives the form; check_dgMemo replaces it with a new list, one inner
        /// list of eight strings per valid grid row.
        /// </summary>
        public static List<List<string>> DADOS = new List<List<string>>();
        /// <summary>
        /// Origin X and Y handed in from outside; -999 in both entries means "not set".
        /// MEMORIAL_Load copies it into nrX/nrY only when both entries differ from -999, then
        /// resets both.
        /// </summary>
        public static List<double> ORIGEM = new List<double> { -999, -999};
        public static string ARQUIVO = "";


        /// <summary>
        /// Quadrant suffixes compared against the fourth part of a rumo angle. MEMORIAL_Load
        /// replaces them with translated texts, so typed suffixes must match those texts after
        /// upper-casing.
        /// </summary>
        public string VNE = "NE";
        public string VNO = "NO";
        public string VSE = "SE";
        public string VSO = "SO";

        /// <summary>
        /// Builds the designer controls, then replaces every visible caption with its translated
        /// text.
        /// </summary>
        public MEMORIAL()
        {
            InitializeComponent();
            Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_GOMEM");
            this.grpOrigem.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_grpOrigem");
            this.lblX.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_lblX");
            this.lblY.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_lblY");
            this.btnOrigem.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_btnOrigem");
            this.grpTipoAng.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_grpTipoAng");
            this.rbRumo.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_rbRumo");
            this.rbAzimute.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_rbAzimute");
            this.btnZerar.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_btnZerar");
            this.btnSalvar.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_btnSalvar");
            this.btnCarregar.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_btnCarregar");
            this.btnDesenhar.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_btnDesenhar");
            this.btnSair.Text = AGK_Translation_Loader.I18n.TXT("@GOMEM_btnSair");
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Saves the grid to the default file, reports RETURN = 0 and closes with Cancel, so the
        /// caller draws nothing.
        /// </summary>
        private void btnSair_Click(object sender, EventArgs e)
        {
            INFO_GRAVACAO(@"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem");

            AGE.AGENGINE._memorialRet = new MEMORIAL_RET { RETURN = 0 };
            this.DialogResult = DialogResult.Cancel;
            this.Close();



        }

        private void RESTAURAR_DADOS(string ARQ)
        {
            if (File.Exists(ARQ))
            {
                string[] linhas = System.IO.File.ReadAllLines(ARQ);
                
                //COPIANDO AS ORIGENS 
                this.nrX.Value = Convert.ToDecimal(Convert.ToDouble(linhas[0]));
                this.nrY.Value = Convert.ToDecimal(Convert.ToDouble(linhas[1]));
                // If the third line is neither RUM nor AZM, the radio buttons keep their current
                // state.
                if (linhas[2].Trim().ToUpper() == "RUM")
                {
                    this.rbRumo.Checked = true;
                }
                if (linhas[2].Trim().ToUpper() == "AZM")
                {
                    this.rbAzimute.Checked = true;
                }
                //RESTAURANDO O DADATGRID
                this.dgMemo.Rows.Clear();
                // The grid is filled row by row below, so any bound source is detached first.
                dgMemo.DataSource = null;
                dgMemo.Update();
                // Starts at index 3 to skip the three header lines, and skips blank lines.
                for (int i = 3; i < linhas.Length; i++)
                {
                    if (linhas[i].Trim() != "")
                    {
                        int ROWBASE = dgMemo.Rows.Add();
                        // A saved row such as "1;2;AZM;45;10.0000;" splits into six parts because
                        // of the trailing ';'; only the first five are copied into the cells.
                        string[] linha = linhas[i].Split(';');
                        dgMemo.Rows[ROWBASE].Cells[0].Value = linha[0];
                        dgMemo.Rows[ROWBASE].Cells[1].Value = linha[1];
                        dgMemo.Rows[ROWBASE].Cells[2].Value = linha[2];
                        dgMemo.Rows[ROWBASE].Cells[3].Value = linha[3];
                        dgMemo.Rows[ROWBASE].Cells[4].Value = linha[4];

                    }
                }
            }
        }
        /// <summary>
        /// Order matters here: build the columns, restore the default file, validate, apply any
        /// ORIGEM that was handed in, translate the quadrant labels, then clear ORIGEM.
        /// </summary>
        private void MEMORIAL_Load(object sender, EventArgs e)
        {
            // Drops the designer columns, including the combo-box type column, and adds five plain
            // text columns in their place. The cell indexes 0 to 4 used elsewhere follow this
            // order.
            dgMemo.Columns.Clear();
               
            this.dgMemo.Columns.Add("DE", AGK_Translation_Loader.I18n.TXT("@GOMEM_string3"));
            this.dgMemo.Columns["DE"].Width = 60;
            this.dgMemo.Columns["DE"].MinimumWidth = 60;
            this.dgMemo.Columns.Add("ATE", AGK_Translation_Loader.I18n.TXT("@GOMEM_string4"));
            this.dgMemo.Columns["ATE"].Width = 60;
            this.dgMemo.Columns["ATE"].MinimumWidth = 60;
            this.dgMemo.Columns.Add("TIP", AGK_Translation_Loader.I18n.TXT("@GOMEM_string5"));
            this.dgMemo.Columns["TIP"].Width = 80;
            this.dgMemo.Columns["TIP"].MinimumWidth = 80;
            this.dgMemo.Columns.Add("ANG", AGK_Translation_Loader.I18n.TXT("@GOMEM_string6"));
            this.dgMemo.Columns["ANG"].Width = 150;
            this.dgMemo.Columns["ANG"].MinimumWidth = 150;

            this.dgMemo.Columns.Add("DIS", AGK_Translation_Loader.I18n.TXT("@GOMEM_string7"));
            this.dgMemo.Columns["DIS"].Width = 150;
            this.dgMemo.Columns["DIS"].MinimumWidth = 150;
            
            // The origin from the file is loaded here first; it is overwritten a few lines below
            // if ORIGEM was set.
            RESTAURAR_DADOS(@"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem");

            // This validation runs while VNE to VSO still hold their starting values, because they
            // are translated only further down.
            check_dgMemo();
            if (DADOS.Count>0)
            {
                this.btnDesenhar.Enabled = true;
            }
            else
            {
                this.btnDesenhar.Enabled = false;
            }
            if(ORIGEM[0] != -999 && ORIGEM[1] != -999)
            {
                this.nrX.Value = Convert.ToDecimal( ORIGEM[0] );
                this.nrY.Value = Convert.ToDecimal(ORIGEM[1]);
            }
            VNE = AGK_Translation_Loader.I18n.TXT("@GOMEM_NE");
            VNO = AGK_Translation_Loader.I18n.TXT("@GOMEM_NO");
            VSE = AGK_Translation_Loader.I18n.TXT("@GOMEM_SE");
            VSO = AGK_Translation_Loader.I18n.TXT("@GOMEM_SO");
            // Resetting the sentinel means a handed-in origin is applied to one opening only.
            ORIGEM[0] = -999;
            ORIGEM[1] = -999;

        }

        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Esc with no modifier keys takes the same path as Sair: save, RETURN = 0, Cancel.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape && Control.ModifierKeys == 0)
            {
                INFO_GRAVACAO(@"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem");

                AGE.AGENGINE._memorialRet = new MEMORIAL_RET { RETURN = 0 };
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Re-validates the whole grid after any edit, so DADOS, the cell colours and the Desenhar
        /// button always match the grid.
        /// </summary>
        private void dgMemo_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //VERIFICA OS DADOS
            check_dgMemo();



        }

        private void dgMemo_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

        }

        private void dgMemo_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// Saves the grid, then returns RETURN = 1 with the current DADOS and a new two-element
        /// origin list taken from nrX/nrY.
        /// </summary>
        private void btnDesenhar_Click(object sender, EventArgs e)
        {
            INFO_GRAVACAO(@"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem");

            AGE.AGENGINE._memorialRet = new MEMORIAL_RET { RETURN = 1, DADOS = DADOS, ORIGEM = new List<double> { Convert.ToDouble(this.nrX.Value), Convert.ToDouble(this.nrY.Value) } };
            this.DialogResult = DialogResult.OK;
            this.Close();



        }

        /// <summary>
        /// Checks every committed row, paints it, and rebuilds DADOS from the rows that pass. Cells
        /// 0 and 1 must parse as Int32, cells 2 and 3 must pass verifica_angulo, and cell 4 must
        /// parse as a double. The cell indexes of any failures are collected in COLUNAVAZIA.
        /// </summary>
        void check_dgMemo()
        {
            DADOS = new List<List<string>>();
            bool TA = false;
            string VALSTR = "";
            double VALANG = -1;

            // Count - 1 leaves out the grid's last row, the empty new-row placeholder.
            for (int i = 0; i < dgMemo.Rows.Count - 1; i++)
            {
                List<int> COLUNAVAZIA = new List<int>();
                //INICIANDO O CHECK
                if (dgMemo.Rows[i].Cells[0].Value == null)
                {  COLUNAVAZIA.Add(0); }
                else
                {
                    // Only the parse is tested here; the parsed value is discarded.
                    try
                    { Convert.ToInt32(dgMemo.Rows[i].Cells[0].Value.ToString()); }
                    catch
                    { COLUNAVAZIA.Add(0); }
                }
                //CELULA1
                if (dgMemo.Rows[i].Cells[1].Value == null)
                { COLUNAVAZIA.Add(1); }
                else
                {
                    try
                    { Convert.ToInt32(dgMemo.Rows[i].Cells[1].Value.ToString()); }
                    catch
                    { COLUNAVAZIA.Add(1); }
                }
                //CELULA2 E CELULA 3
                if (dgMemo.Rows[i].Cells[2].Value == null)
                { COLUNAVAZIA.Add(2); COLUNAVAZIA.Add(3); }
                else if (dgMemo.Rows[i].Cells[3].Value == null)
                { COLUNAVAZIA.Add(3); }
                else
                {
                   
                    (bool VALORCORRETO, string VALORTEXTO, double VALORANG) = verifica_angulo(dgMemo.Rows[i].Cells[3].Value.ToString().Trim(), dgMemo.Rows[i].Cells[2].Value.ToString().Trim().ToUpper());
                    // If the type cell is empty, both type and angle are marked as bad and
                    // verifica_angulo is not called.
                    TA = VALORCORRETO;
                    VALSTR = VALORTEXTO;
                    VALANG = VALORANG;
                    // The angle cell is rewritten even on failure; verifica_angulo then returns
                    // the trimmed input unchanged.
                    dgMemo.Rows[i].Cells[3].Value = VALSTR;
                    if (TA == false)
                    {
                        COLUNAVAZIA.Add(3);
                    }
                    

                }
                //CELULA4
                if (dgMemo.Rows[i].Cells[4].Value == null)
                { COLUNAVAZIA.Add(4); }
                else
                {
                    try
                    {
                        Convert.ToDouble(dgMemo.Rows[i].Cells[4].Value.ToString());
                        // A valid distance is normalised in place to four decimals, so "12.5"
                        // becomes "12.5000".
                        dgMemo.Rows[i].Cells[4].Value = Convert.ToDouble(dgMemo.Rows[i].Cells[4].Value.ToString()).ToString("0.0000");
                    }
                    catch
                    { COLUNAVAZIA.Add(4); }
                }




                // A valid row stays white; a row with errors turns light green, and its failing
                // cells are then painted light pink.
                Color CORBASE = Color.White;
                if (COLUNAVAZIA.Count > 0) { CORBASE = Color.LightGreen; }
                for (int colunas = 0; colunas < 5; colunas++)
                {
                    dgMemo.Rows[i].Cells[colunas].Style.BackColor = CORBASE;
                }
                if (COLUNAVAZIA.Count > 0)
                {
                    foreach (var CV in COLUNAVAZIA)
                    {
                        dgMemo.Rows[i].Cells[CV].Style.BackColor = Color.LightPink;
                    }
                }
                else
                {
                    // Runs only when all five cells passed. Any exception while formatting skips
                    // the row silently, so it never reaches DADOS.
                    try
                    {
                        string DIST = Convert.ToDouble(dgMemo.Rows[i].Cells[4].Value.ToString()).ToString("0.00") + " m";
                        string ANG = dgMemo.Rows[i].Cells[3].Value.ToString();
                        // The number of space-separated parts picks the display form: "45" becomes
                        // "45.00°", "30 NE" becomes "30.00° NE", "10 20 30" becomes "10°20'30\"",
                        // and four parts add the suffix after the seconds.
                        string[] SPLITANG = ANG.Split(' ');
                        if (SPLITANG.Length == 1)
                        { ANG = Convert.ToDouble(SPLITANG[0]).ToString("0.00") + "°" ; }
                        if (SPLITANG.Length == 2)
                        { ANG = Convert.ToDouble(SPLITANG[0]).ToString("0.00") + "° " + SPLITANG[1]; }
                        if (SPLITANG.Length == 3)
                        { ANG = SPLITANG[0] + "°" + SPLITANG[1] + "'"  + SPLITANG[2] + "\""; }
                        if (SPLITANG.Length == 4)
                        { ANG = SPLITANG[0] + "°" + SPLITANG[1] + "'" + SPLITANG[2] + "\"" + " "  + SPLITANG[3]; }
                        // Entries 0 to 4 are the cell texts, entry 5 is the computed angle to four
                        // decimals, and entries 6 and 7 are the display distance (for example
                        // "12.50 m") and the display angle.
                        DADOS.Add(new List<string> {dgMemo.Rows[i].Cells[0].Value.ToString(), dgMemo.Rows[i].Cells[1].Value.ToString(),
                        dgMemo.Rows[i].Cells[2].Value.ToString(), dgMemo.Rows[i].Cells[3].Value.ToString(), 
                        dgMemo.Rows[i].Cells[4].Value.ToString(), VALANG.ToString("0.0000"), DIST, ANG});
                    }
                    catch
                    { }
                }

            }
            if (DADOS.Count > 0)
            {
                this.btnDesenhar.Enabled = true;
            }
            else
            {
                this.btnDesenhar.Enabled = false;
            }

        }

        /// <summary>
        /// Writes X and Y to two decimals, the default angle type, and one "c0;c1;c2;c3;c4;" line
        /// per grid row, to ARQ. The same lines are returned as a list. Rows whose five cells are
        /// all null become ";;;;;" and are skipped, which also leaves out the empty placeholder
        /// row.
        /// </summary>
        List<string> INFO_GRAVACAO(string ARQ)
        {
            //guardando as configurações
            List<string> CONFIG = new List<string>();
            CONFIG.Add(Convert.ToDouble(this.nrX.Value).ToString("0.00"));
            CONFIG.Add(Convert.ToDouble(this.nrY.Value).ToString("0.00"));
            // If neither radio button is checked, no type line is written, and RESTAURAR_DADOS
            // would then read the first grid row as the third header line.
            if (this.rbRumo.Checked)
            {
                CONFIG.Add("RUM");
            }
            if (this.rbAzimute.Checked)
            {
                CONFIG.Add("AZM");
            }
            //COLOCANDO DADOS DENTRO DA LISTA
            for (int i = 0; i < dgMemo.Rows.Count; i++)
            {
                string INFO = "";
                if(dgMemo.Rows[i].Cells[0].Value != null) { INFO += dgMemo.Rows[i].Cells[0].Value.ToString() + ";"; }
                else { INFO += ";"; }
                if (dgMemo.Rows[i].Cells[1].Value != null) { INFO += dgMemo.Rows[i].Cells[1].Value.ToString() + ";"; }
                else { INFO += ";"; }
                if (dgMemo.Rows[i].Cells[2].Value != null) { INFO += dgMemo.Rows[i].Cells[2].Value.ToString() + ";"; }
                else { INFO += ";"; }
                if (dgMemo.Rows[i].Cells[3].Value != null) { INFO += dgMemo.Rows[i].Cells[3].Value.ToString() + ";"; }
                else { INFO += ";"; }
                if (dgMemo.Rows[i].Cells[4].Value != null) { INFO += dgMemo.Rows[i].Cells[4].Value.ToString() + ";"; }
                else { INFO += ";"; }
                if(INFO != ";;;;;")
                {
                    CONFIG.Add(INFO);
                }
                

            }
            // Only the default folder is created; ARQ may point anywhere.
            if (!System.IO.Directory.Exists(@"C:\Tecgraf\AgEngine\CONFIG\MEM"))
            {
                System.IO.Directory.CreateDirectory(@"C:\Tecgraf\AgEngine\CONFIG\MEM");
            }
           
            // StreamWriter overwrites any existing file. Blank entries in CONFIG are not written.
            using (StreamWriter outputFile = new StreamWriter(ARQ))
            {
                foreach (string line in CONFIG){
                    if (line.Trim().Length > 0)
                    {
                        outputFile.WriteLine(line);
                    }
                }
                
            }

            return CONFIG;
        }

        /// <summary>
        /// FUNÇÃO PARA VERIFICAR SE OS ANGULOS ESTÃO CORRETOS
        /// </summary>
        /// <param name="VALTXT"></param>
        /// <param name="TIPO"></param>
        /// <returns></returns>
        (bool, string, double) verifica_angulo(string VALTXT, string TIPO)
        {
            // Checks an angle text for the given type and returns a success flag, the normalised
            // text and a converted angle (-1 when invalid). Rumo takes "deg min sec quadrant" or
            // "deg quadrant" with a value from 0 to 90. Azimuth takes "deg min sec" or "deg" with
            // a value from 0 to 360.
            bool TA = false;
            string VALTXTRET = VALTXT;
            double VALANG = -1;
            // Repeated spaces produce empty parts, which are dropped, so "30  15 0  NE" still has
            // four parts.
            string[] SPLITTEXTO = VALTXT.Split(' ');
            List<string> ANG = new List<string>();
            foreach (string PARTE in SPLITTEXTO)
            {
                if (PARTE.Trim().Length > 0)
                {
                    ANG.Add(PARTE.Trim().ToUpper());
                }
            }

            if (TIPO.ToUpper().Trim() == "RUM")
            {
                if (ANG.Count == 4)
                {
                    try
                    {
                        string Grau = Convert.ToDouble(ANG[0]).ToString();
                        string Min = Convert.ToDouble(ANG[1]).ToString();
                        string Seg = Convert.ToDouble(ANG[2]).ToString();
                        string TIPO_ANG = ANG[3];
                        // Degrees, minutes and seconds are combined into decimal degrees; with 30
                        // 15 36 this gives 30.26.
                        double VALDEC = GMS2DEC(Convert.ToDouble(ANG[0]), Convert.ToDouble(ANG[1]), Convert.ToDouble(ANG[2]));
                        if (VALDEC <= 90 && VALDEC >= 0)
                            {
                                if(TIPO_ANG == VNE || TIPO_ANG == VNO || TIPO_ANG == VSE || TIPO_ANG == VSO)
                            {
                                // Rumo conversion by quadrant: NE gives 90 - v, NO gives 90 + v,
                                // SE gives 270 + v, SO gives 270 - v. For example, 30 NE gives 60
                                // and 30 SO gives 240.
                                if (TIPO_ANG == VNE) { VALANG = 90 - VALDEC; }
                                if (TIPO_ANG == VNO) { VALANG = 90 + VALDEC; }
                                if (TIPO_ANG == VSE) { VALANG = 270 + VALDEC; }
                                if (TIPO_ANG == VSO) { VALANG = 270 - VALDEC; }

                                TA = true;
                                // Each number is re-rendered by double.ToString, so "30 05 00 NE"
                                // becomes "30 5 0 NE".
                                VALTXTRET = Grau + " " + Min + " " + Seg + " " + TIPO_ANG;
                            }
                                
                            }
                        

                    }
                    catch { }

                }
                // A count other than 4 or 2 leaves TA false, so the angle cell is flagged.
                if (ANG.Count == 2)
                {
                    try
                    {
                        string Grau = Convert.ToDouble(ANG[0]).ToString();
                        string TIPO_ANG = ANG[1];

                        double VALDEC = Convert.ToDouble(ANG[0]);
                        if (VALDEC <= 90 && VALDEC >= 0)
                        {
                            if (TIPO_ANG == VNE || TIPO_ANG == VNO || TIPO_ANG == VSE || TIPO_ANG == VSO)
                            {
                                if (TIPO_ANG == VNE) { VALANG = 90 - VALDEC; }
                                if (TIPO_ANG == VNO) { VALANG = 90 + VALDEC; }
                                if (TIPO_ANG == VSE) { VALANG = 270 + VALDEC; }
                                if (TIPO_ANG == VSO) { VALANG = 270 - VALDEC; }

                                TA = true;
                                VALTXTRET = Grau + " " + TIPO_ANG;
                            }

                        }


                    }
                    catch { }

                }
            }

            if (TIPO.ToUpper().Trim() == "AZM")
            {
                if (ANG.Count == 3)
                {
                    try
                    {
                        string Grau = Convert.ToDouble(ANG[0]).ToString();
                        string Min = Convert.ToDouble(ANG[1]).ToString();
                        string Seg = Convert.ToDouble(ANG[2]).ToString();
                        double VALDEC = GMS2DEC(Convert.ToDouble(ANG[0]), Convert.ToDouble(ANG[1]), Convert.ToDouble(ANG[2]));
                        // Azimuth conversion: the four branches all come to 450 - az, reduced into
                        // the 0 to 360 range. For example, 0 gives 90, 90 gives 0, 120 gives 330
                        // and 300 gives 150.
                        if (VALDEC <= 360 && VALDEC >= 0)
                        {
                            if (VALDEC <= 90)
                            {
                                VALDEC = 90 - VALDEC;
                            }
                            else if (VALDEC > 90 && VALDEC <= 180)
                            {
                                VALDEC = 360 - (VALDEC - 90);
                            }
                            else if (VALDEC > 180 && VALDEC <= 270)
                            {
                                VALDEC = 270 - (VALDEC - 180);
                            }
                            else if (VALDEC > 270)
                            {
                                VALDEC = 180 - (VALDEC - 270);
                            }
                            VALANG = VALDEC;
                            TA = true;
                            VALTXTRET = Grau + " " + Min + " " + Seg;
                        }


                    }
                    catch { }

                }
                // The single-value azimuth uses the same mapping as the three-part case; 45 gives
                // 45.
                if (ANG.Count == 1)
                {
                    try
                    {
                        string Grau = Convert.ToDouble(ANG[0]).ToString();

                        double VALDEC = Convert.ToDouble(ANG[0]);
                        if (VALDEC <= 360 && VALDEC >= 0)
                        {
                            if (VALDEC <= 90)
                            {
                                VALDEC = 90 - VALDEC;
                            }
                            else if (VALDEC > 90 && VALDEC <= 180)
                            {
                                VALDEC = 360 - (VALDEC - 90);
                            }
                            else if (VALDEC > 180 && VALDEC <= 270)
                            {
                                VALDEC = 270 - (VALDEC - 180);
                            }
                            else if (VALDEC > 270)
                            {
                                VALDEC = 180 - (VALDEC - 270);
                            }
                            VALANG = VALDEC;
                            TA = true;
                            VALTXTRET = Grau;
                        }


                    }
                    catch { }

                }
            }
            // A type other than RUM or AZM falls through to here with TA false, the input text and
            // -1.
            return (TA, VALTXTRET, VALANG);
        }

            /// <summary>
            /// Plain sum of degrees, minutes over 60 and seconds over 3600; negative parts are not
            /// handled in any special way.
            /// </summary>
            double GMS2DEC(double G, double M, double S)
        {
            return G + (M / 60) + (S / 3600);
        }

        private void dgMemo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// On entering any cell, fills the current row's type cell with the default angle type
        /// chosen by the radio buttons, if that cell is empty. Uses CurrentCell.RowIndex rather
        /// than e.RowIndex.
        /// </summary>
        private void dgMemo_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            string ANGTIPO = "";
            if (this.rbRumo.Checked)
            {
                ANGTIPO = "RUM";
            }
            if (this.rbAzimute.Checked)
            {
                ANGTIPO = "AZM";
            }
            if(dgMemo.Rows[dgMemo.CurrentCell.RowIndex].Cells[2].Value == null)
            {
                dgMemo.Rows[dgMemo.CurrentCell.RowIndex].Cells[2].Value = ANGTIPO;
            }
            
        }

        private void dgMemo_CellLeave(object sender, DataGridViewCellEventArgs e)
        {



        }

        /// <summary>
        /// Clears ORIGEM, saves the grid, and returns RETURN = 2 with OK; the saved grid is what
        /// MEMORIAL_Load restores when the form opens again.
        /// </summary>
        private void btnOrigem_Click(object sender, EventArgs e)
        {
            ORIGEM[0] = -999;
            ORIGEM[1] = -999;
            INFO_GRAVACAO(@"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem");

            AGE.AGENGINE._memorialRet = new MEMORIAL_RET { RETURN = 2};
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnNovo_Click(object sender, EventArgs e)
        {
            // Only a Yes answer clears anything.
            if (MessageBox.Show(AGK_Translation_Loader.I18n.TXT("@GOMEM_string1"), AGK_Translation_Loader.I18n.TXT("@GOMEM_string2"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.dgMemo.Rows.Clear();
                dgMemo.Update();
                // After the clear, the default file is written with only the header lines, so the
                // emptied memorial persists.
                DADOS = new List<List<string>>();

                INFO_GRAVACAO(@"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem");

                check_dgMemo();
                if (DADOS.Count > 0)
                {
                    this.btnDesenhar.Enabled = true;
                }
                else
                {
                    this.btnDesenhar.Enabled = false;
                }


            }
           }

        /// <summary>
        /// Writes the same layout as the default file to the chosen path; cancelling the dialog
        /// writes nothing.
        /// </summary>
        private void btnSalvar_Click(object sender, EventArgs e)
        {
            SaveFileDialog savefiledialog = new SaveFileDialog();
            savefiledialog.Filter = "MEM Files (*.MEM)|*.MEM";
            savefiledialog.FilterIndex = 2;
            savefiledialog.RestoreDirectory = true;
            savefiledialog.InitialDirectory = @"C:\Tecgraf\AgEngine\CONFIG\MEM\";

            if (savefiledialog.ShowDialog() == DialogResult.OK)
            {
                INFO_GRAVACAO(savefiledialog.FileName);
            }

        }

        private void btnCarregar_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openfiledialog = new OpenFileDialog())
            {
              
                openfiledialog.InitialDirectory = @"c:\tecgraf\agengine\config\MEM\";
                openfiledialog.Filter = "MEM Files (*.MEM)|*.MEM";
                openfiledialog.FilterIndex = 2;
                openfiledialog.RestoreDirectory = true;

                if (openfiledialog.ShowDialog() == DialogResult.OK)
                {
                    // Restores the grid and origin from the chosen file, then re-validates so the
                    // colours, DADOS and Desenhar match the loaded rows.
                    RESTAURAR_DADOS(openfiledialog.FileName);
                    check_dgMemo();
                    if (DADOS.Count > 0)
                    {
                        this.btnDesenhar.Enabled = true;
                    }
                    else
                    {
                        this.btnDesenhar.Enabled = false;
                    }
                }
            }
        }


    }
}

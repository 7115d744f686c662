/*
 * Shows a dialog that collects the parameters for creating manoeuvres or cutting lines, restores
 * the last used values from AGENGINE keys TRN_01 to TRN_08 on Load, and writes each value back to
 * its key as soon as the control changes. The Apply, Cut, pattern-picture and Exit handlers, plus
 * Escape, store the user's choice in the shared AGENGINE._turnsRet field as a TURNS_RET and close
 * the form. RETURN is 0 for leaving, 1 for creating manoeuvres (PAT 0 or 1 from the picture
 * clicked) and 2 for cutting.
 */
using System;
using System.Windows.Forms;

namespace AGE
{
  public partial class TURNS : Form
  {
    /// <summary>
    /// Culture used to parse the stored key strings, so a value saved as "1.50" reads back as 1.5
    /// whatever the machine's locale.
    /// </summary>
    public static System.Globalization.CultureInfo INVARIANT = System.Globalization.CultureInfo.InvariantCulture;
    /// <summary>
    /// The thread culture is switched to invariant before anything is formatted, so the
    /// ToString("0.00") calls in the change handlers write a dot separator that matches the
    /// INVARIANT parsing in TURNS_Load.
    /// </summary>
    public TURNS()
    {
      //* internacionalização
      System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
      InitializeComponent();
      Text = AGK_Translation_Loader.I18n.TXT("@TURNS_TURNS");
      lblRG.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_lblRG");
      lblAfa.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_lblAfa");
      lblEspV.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_lblEspV");
      btnAplicar.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_btnAplicar");
      // The Cut button and the Apply group reuse the Apply button's translation key.
      btnCortar.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_btnAplicar");
      grpApply.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_btnAplicar");
      btnSair.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_btnSair");
      lblStep.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_lblStep");
      grpCortar.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_grpCortar");
      grpCriarMan.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_grpCriarMan");
      chkDelete.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_chkDelete");
      chkCaracol.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_chkCaracol");
      chkMn13524.Text = AGK_Translation_Loader.I18n.TXT("@TURNS_chkMn13524");
    }

    private void TURNS_Load(object sender, EventArgs e)
    {
      // Atualiza Valores dos Últimos Parâmetros de Entrada do Turns
      nrRG.Value = Convert.ToDecimal(AGENGINE.AGE_GETKEY("TRN_01", "1.50"), INVARIANT); // RG
      // nrAfa has a Minimum of 0.5, and assigning a NumericUpDown a Value below its Minimum
      // throws, so a stored value such as "0.20" is raised to 0.50 first.
      decimal decAfa = Convert.ToDecimal(AGENGINE.AGE_GETKEY("TRN_02", "0.50"), INVARIANT); // Afa
      if (decAfa < Convert.ToDecimal(0.5)) { decAfa = Convert.ToDecimal(0.5); }
      nrAfa.Value = decAfa;
      string patLastUsed = AGENGINE.AGE_GETKEY("TRN_03", "0"); // PAT
      nrStep.Value = Convert.ToDecimal(AGENGINE.AGE_GETKEY("TRN_04", "1"), INVARIANT); // STEP        
      string delLastUsed = AGENGINE.AGE_GETKEY("TRN_05", "0"); // DEL
      // Setting Checked here fires chkDelete_CheckedChanged, which writes TRN_05 back.
      if (delLastUsed == "1") chkDelete.Checked = true ;
      nrEspV.Value = Convert.ToDecimal(AGENGINE.AGE_GETKEY("TRN_06", "5.00"), INVARIANT); // ESPV
      string snaLastUsed = AGENGINE.AGE_GETKEY("TRN_07", "0"); // SNA
      // Caracol is applied first; its handler writes TRN_08 as "0" before TRN_08 is read on the
      // next line, so the two exclusive options are not both restored as checked.
      if (snaLastUsed == "1") chkCaracol.Checked = true;
      string m135LastUsed = AGENGINE.AGE_GETKEY("TRN_08", "0"); // M135
      if (m135LastUsed == "1") chkMn13524.Checked = true;
      btnAplicar.Focus();
      // Makes the Apply button the active control when the form opens.
      btnAplicar.Select();
    }

    private void nrRG_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        // Assigning Value in TURNS_Load also lands here, so every restored value is written
        // straight back. If storing fails, the field falls back to its 1.50 default.
        AGENGINE.AGE_SETKEY("TRN_01", nrRG.Value.ToString("0.00"));
      } catch
      {
        nrRG.Value = Convert.ToDecimal("1.5");
      }
    }

    private void btnSair_Click(object sender, EventArgs e)
    {
      // RETURN 0 tells the caller that nothing should be applied.
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RETURN = 0
      };
      Close();
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
      // Escape is treated like Exit only when no modifier key is held. The key is still passed to
      // the base handler afterwards.
      if (Control.ModifierKeys == Keys.None && keyData == Keys.Escape)
      {
        AGENGINE._turnsRet = new TURNS_RET()
        {
          RETURN = 0
        };
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close();
      }
      return base.ProcessDialogKey(keyData);
    }

    private void btnAplicar_Click(object sender, EventArgs e)
    {
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RG = Convert.ToDouble(nrRG.Value),
        AFA = Convert.ToDouble(nrAfa.Value),
        STEP = Convert.ToInt32(nrStep.Value),
        JOIN = true,
        DEL = chkDelete.Checked,
        ESPV = Convert.ToDouble(nrEspV.Value),
        SNA = chkCaracol.Checked,
        M135 = chkMn13524.Checked,
        PAT = 0,
        RETURN = 1
      };
      Close();
    }

    private void nrAfa_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        AGENGINE.AGE_SETKEY("TRN_02", nrAfa.Value.ToString("0.00"));
      } catch
      {
        nrAfa.Value = Convert.ToDecimal("0.50");
      }
    }

    private void chkDelete_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        string chk = "0";
        if (chkDelete.Checked) chk = "1";
        AGENGINE.AGE_SETKEY("TRN_05", chk);
      } catch
      {
        chkDelete.Checked = false;
      }
    }

    private void nrStep_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        // STEP is a whole number from 1 to 50, so it is stored without decimals.
        AGENGINE.AGE_SETKEY("TRN_04", nrStep.Value.ToString("0"));
      } catch
      {
        nrStep.Value = Convert.ToDecimal("1");
      }
    }

    private void nrEspV_ValueChanged(object sender, EventArgs e)
    {
      try
      {
        AGENGINE.AGE_SETKEY("TRN_06", nrEspV.Value.ToString("0.00"));
      } catch
      {
        nrEspV.Value = Convert.ToDecimal("5.00");
      }
    }

    private void button1_Click(object sender, EventArgs e)
    {
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RG = Convert.ToDouble(nrRG.Value),
        AFA = Convert.ToDouble(nrAfa.Value),
        STEP = Convert.ToInt32(nrStep.Value),
        JOIN = true,
        DEL = chkDelete.Checked,
        ESPV = Convert.ToDouble(nrEspV.Value),
        SNA = chkCaracol.Checked,
        M135 = chkMn13524.Checked,
        PAT = 1,
        RETURN = 1
      };
      Close();
    }

    private void pctPat1_Click(object sender, EventArgs e)
    {
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RG = Convert.ToDouble(nrRG.Value),
        AFA = Convert.ToDouble(nrAfa.Value),
        STEP = Convert.ToInt32(nrStep.Value),
        JOIN = true,
        DEL = chkDelete.Checked,
        ESPV = Convert.ToDouble(nrEspV.Value),
        SNA = chkCaracol.Checked,
        M135 = chkMn13524.Checked,
        PAT = 1,
        RETURN = 1
      };
      Close();
    }

    private void pctPat0_Click(object sender, EventArgs e)
    {
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RG = Convert.ToDouble(nrRG.Value),
        AFA = Convert.ToDouble(nrAfa.Value),
        STEP = Convert.ToInt32(nrStep.Value),
        JOIN = true,
        DEL = chkDelete.Checked,
        ESPV = Convert.ToDouble(nrEspV.Value),
        SNA = chkCaracol.Checked,
        M135 = chkMn13524.Checked,
        PAT = 0,
        RETURN = 1
      };
      Close();
    }

    private void btnAplicar_Click_1(object sender, EventArgs e)
    {
      // RETURN 1 means create manoeuvres. PAT is 0 here, the same as clicking the first pattern
      // picture.
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RG = Convert.ToDouble(nrRG.Value),
        AFA = Convert.ToDouble(nrAfa.Value),
        STEP = Convert.ToInt32(nrStep.Value),
        JOIN = true,
        DEL = chkDelete.Checked,
        ESPV = Convert.ToDouble(nrEspV.Value),
        SNA = chkCaracol.Checked,
        M135 = chkMn13524.Checked,
        PAT = 0,
        RETURN = 1
      };
      Close();
    }

    private void btnCortar_Click(object sender, EventArgs e)
    {
      // RETURN 2 selects cutting. Only AFA from the Cut group matters for this choice, but every
      // field is filled the same way as for Apply.
      AGENGINE._turnsRet = new TURNS_RET()
      {
        RG = Convert.ToDouble(nrRG.Value),
        AFA = Convert.ToDouble(nrAfa.Value),
        STEP = Convert.ToInt32(nrStep.Value),
        JOIN = true,
        DEL = chkDelete.Checked,
        ESPV = Convert.ToDouble(nrEspV.Value),
        SNA = chkCaracol.Checked,
        M135 = chkMn13524.Checked,
        PAT = 0,
        RETURN = 2
      };
      Close();
    }

    private void chkCaracol_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        string chk = "0";
        if (chkCaracol.Checked)
        {
          chk = "1";
          // Caracol and 13524 are mutually exclusive. Unchecking the other box fires its handler
          // too, which also writes its own key as "0".
          chkMn13524.Checked = false;
          AGENGINE.AGE_SETKEY("TRN_08", "0");
        }
        AGENGINE.AGE_SETKEY("TRN_07", chk);
      }
      catch
      {
        // Unchecking re-enters this handler with Checked false, and that pass writes TRN_07 as
        // "0".
        chkCaracol.Checked = false;
      }
    }

    private void chkMn13524_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        string chk = "0";
        if (chkMn13524.Checked)
        {
          chk = "1";
          // This mirrors chkCaracol_CheckedChanged, so checking either box clears the other in
          // both the UI and the stored keys.
          chkCaracol.Checked = false;
          AGENGINE.AGE_SETKEY("TRN_07", "0");
        }
        AGENGINE.AGE_SETKEY("TRN_08", chk);
      }
      catch
      {
        chkMn13524.Checked = false;
      }
    }
  }
}

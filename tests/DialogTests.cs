/*
 * Drives the BREAK, TURNS and MEMORIAL dialogs the way the host does. Each test hands UI.ANSWER a
 * handler before the blocking ShowDialog call, and that handler reads and sets controls on the
 * open form and then closes it by a button, a picture click or a key. After ShowDialog returns,
 * the test reads the result the dialog left in AGENGINE (_breakRet, _turnsRet, _memorialRet) or in
 * MEMORIAL's static lists. Each later open in a test depends on the registry keys or files the
 * earlier open stored, so the order of the steps inside a test matters.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AGE;
using Xunit;

// The dialogs as the host shows them: fields set and buttons pressed from inside their message
// loop, the *_RET read back, and the registry keys and files they keep checked on the next open.
[Collection("AGE")]
public class DialogTests
{
    [Fact]
    public void BREAK_returns_the_criterion_and_keeps_it_for_the_next_open()
    {
        // The form is gone once ShowDialog returns, so its caption is captured inside the handler
        // and asserted afterwards.
        string title = null;
        UI.ANSWER<BREAK>(f =>
        {
            title = f.Text;
            // Distância is chosen with 123.45 and rounding set to Exato. Aplicar then closes the
            // form with RETURN 1, and rbExato comes back as Round "2".
            UI.C<RadioButton>(f, "rbDistancia").Checked = true;
            UI.C<NumericUpDown>(f, "nrDistancia").Value = 123.45m;
            UI.C<RadioButton>(f, "rbExato").Checked = true;
            UI.C<Button>(f, "btnAplicar").PerformClick();
        });
        new BREAK().ShowDialog();
        // Read only after ShowDialog returns, so it holds what btnAplicar set.
        var r = AGENGINE._breakRet;
        Assert.Equal("Quebrar Linhas", title);
        Assert.Equal((1, "Distancia", 123.45, "2"), (r.RETURN, r.Criterio, r.Distancia, r.Round));

        // Reopened: the stored keys come back; Nº de Vértices enables its box; Esc returns 0.
        bool restored = false, enabled = false;
        // This second open checks that the values from the first open were restored before
        // anything is changed.
        UI.ANSWER<BREAK>(f =>
        {
            restored = UI.C<NumericUpDown>(f, "nrDistancia").Value == 123.45m && UI.C<RadioButton>(f, "rbExato").Checked;
            UI.C<RadioButton>(f, "rbNVertices").Checked = true;
            // Choosing Nº de Vértices must enable its own box and disable the Distância box.
            enabled = UI.C<NumericUpDown>(f, "nrNVertices").Enabled && !UI.C<NumericUpDown>(f, "nrDistancia").Enabled;
            UI.KEY(f, Keys.Escape);
        });
        new BREAK().ShowDialog();
        Assert.True(restored && enabled);
        Assert.Equal(0, AGENGINE._breakRet.RETURN);
        // The stored keys are text. BRE_04 holds the distance as "123.45", the value applied on
        // the first open.
        Assert.Equal(("1", "123.45"), (AGENGINE.AGE_GETKEY("BRE_02", ""), AGENGINE.AGE_GETKEY("BRE_04", "")));

        // btnCancelar gives the same 0 as Esc.
        UI.ANSWER<BREAK>(f => UI.C<Button>(f, "btnCancelar").PerformClick());
        new BREAK().ShowDialog();
        Assert.Equal(0, AGENGINE._breakRet.RETURN);
    }

    /// <summary>
    /// The first open sets every numeric field and both check boxes, then applies. SNA follows
    /// chkCaracol and DEL follows chkDelete.
    /// </summary>
    [Fact]
    public void TURNS_returns_what_each_button_and_pattern_sets()
    {
        UI.ANSWER<TURNS>(f =>
        {
            UI.C<NumericUpDown>(f, "nrRG").Value = 2.5m;
            UI.C<NumericUpDown>(f, "nrAfa").Value = 1m;
            UI.C<NumericUpDown>(f, "nrStep").Value = 3;
            UI.C<NumericUpDown>(f, "nrEspV").Value = 4m;
            UI.C<CheckBox>(f, "chkDelete").Checked = true;
            UI.C<CheckBox>(f, "chkCaracol").Checked = true;
            UI.C<Button>(f, "btnAplicar").PerformClick();
        });
        new TURNS().ShowDialog();
        var r = AGENGINE._turnsRet;
        Assert.Equal((1, 0, 2.5, 1.0, 3, 4.0, true, true, false, true), (r.RETURN, r.PAT, r.RG, r.AFA, r.STEP, r.ESPV, r.DEL, r.SNA, r.M135, r.JOIN));

        // Reopened with the stored values; 1-3-5-2-4 unchecks Caracol; the second pattern gives PAT 1.
        string texto = null;
        // No button is pressed here. Clicking the pctPat1 picture closes the dialog by itself,
        // with RETURN 1 and PAT 1.
        UI.ANSWER<TURNS>(f =>
        {
            texto = UI.C<Label>(f, "lblRG").Text;
            UI.C<CheckBox>(f, "chkMn13524").Checked = true;
            UI.CLICK(UI.C<PictureBox>(f, "pctPat1"));
        });
        new TURNS().ShowDialog();
        r = AGENGINE._turnsRet;
        Assert.Equal("Raio de Giro:", texto);
        // chkMn13524 sets M135 true and clears Caracol, so SNA comes back false. RG and STEP carry
        // over from the keys stored on the first open.
        Assert.Equal((1, 1, 2.5, 3, true, false, true), (r.RETURN, r.PAT, r.RG, r.STEP, r.DEL, r.SNA, r.M135));
        // The keys are stored as text, so RG 2.5 comes back as "2.50".
        Assert.Equal(("2.50", "1", "0"), (AGENGINE.AGE_GETKEY("TRN_01", ""), AGENGINE.AGE_GETKEY("TRN_08", ""), AGENGINE.AGE_GETKEY("TRN_07", "")));

        UI.ANSWER<TURNS>(f => UI.CLICK(UI.C<PictureBox>(f, "pctPat0")));
        new TURNS().ShowDialog();
        Assert.Equal((1, 0), (AGENGINE._turnsRet.RETURN, AGENGINE._turnsRet.PAT));
        // btnCortar returns 2. AFA is still 1.0 because it is restored from the stored keys.
        UI.ANSWER<TURNS>(f => UI.C<Button>(f, "btnCortar").PerformClick());
        new TURNS().ShowDialog();
        Assert.Equal((2, 1.0), (AGENGINE._turnsRet.RETURN, AGENGINE._turnsRet.AFA));
        UI.ANSWER<TURNS>(f => UI.C<Button>(f, "btnSair").PerformClick());
        new TURNS().ShowDialog();
        Assert.Equal(0, AGENGINE._turnsRet.RETURN);
    }

    // Types one leg into the grid the way a person does: each cell edited and left (CellEndEdit).
    static void LEG(DataGridView g, params string[] cells)
    {
        // The last row is the grid's empty new row, so each call fills a fresh leg below the ones
        // already typed.
        int row = g.Rows.Count - 1;
        for (int c = 0; c < cells.Length; c++)
        {
            g.CurrentCell = g.Rows[row].Cells[c];
            // BeginEdit(true) opens the cell's editor, and EndEdit commits the text and fires
            // CellEndEdit, which is the path a person's typing takes.
            g.BeginEdit(true);
            g.EditingControl.Text = cells[c];
            g.EndEdit();
        }
    }

    [Fact]
    public void MEMORIAL_draws_saves_loads_and_restores_its_legs()
    {
        // GetFullPath turns the forward-slash path into the form the file APIs and the saved-file
        // check use.
        string mem = Path.GetFullPath("c:/tecgraf/agengine/config/mem/TALHAO.MEM");
        UI.ANSWER<MEMORIAL>(f =>
        {
            var g = UI.C<DataGridView>(f, "dgMemo");
            g.Rows.Clear();
            UI.C<NumericUpDown>(f, "nrX").Value = 500000;
            UI.C<NumericUpDown>(f, "nrY").Value = 7500000;
            LEG(g, "1", "2", "AZM", "90", "100");
            LEG(g, "2", "3", "AZM", "180", "100");
            LEG(g, "3", "4", "RUM", "30 15 36 NE", "50");
            // Set before btnSalvar so that the save writes to mem instead of asking for a file.
            UI.ANSWER_FILE(mem);
            UI.C<Button>(f, "btnSalvar").PerformClick();
            UI.C<Button>(f, "btnDesenhar").PerformClick();
        });
        new MEMORIAL().ShowDialog();
        var r = AGENGINE._memorialRet;
        Assert.Equal(1, r.RETURN);
        // Column 5 is 90 minus the azimuth, wrapped into 0..360. 90 gives 0; 180 gives -90,
        // wrapped to 270. The bearing 30 15 36 NE is 30.26°, so 90 - 30.26 gives 59.74.
        Assert.Equal(new[] { "0.0000", "270.0000", "59.7400" }, r.DADOS.Select(d => d[5]));
        // The distance is stored as "100.0000", and columns 6 and 7 are the display texts "100.00
        // m" and "90.00°".
        Assert.Equal(new List<string> { "1", "2", "AZM", "90", "100.0000", "0.0000", "100.00 m", "90.00°" }, r.DADOS[0]);
        Assert.Equal(new List<double> { 500000, 7500000 }, r.ORIGEM);
        // The saved file opens with the origin X written to two decimals.
        Assert.Equal("500000.00", File.ReadLines(mem).First());

        // Reopened with an origin the host set: the autosave comes back, the origin replaces its X
        // and Y. A leg is dropped, then Carregar brings the saved file back; Origem returns 2.
        MEMORIAL.ORIGEM = new List<double> { 1000, 2000 };
        int restored = 0;
        decimal x = 0;
        UI.ANSWER<MEMORIAL>(f =>
        {
            var g = UI.C<DataGridView>(f, "dgMemo");
            // Rows.Count includes the empty new row, so subtracting 1 counts only the legs
            // restored by the autosave.
            restored = g.Rows.Count - 1;
            x = UI.C<NumericUpDown>(f, "nrX").Value;
            // A leg is dropped so that the count of 3 after Carregar can only come from the
            // reloaded file.
            g.Rows.RemoveAt(0);
            UI.ANSWER_FILE(mem);
            UI.C<Button>(f, "btnCarregar").PerformClick();
            UI.C<Button>(f, "btnOrigem").PerformClick();
        });
        new MEMORIAL().ShowDialog();
        // 1000 shows that MEMORIAL.ORIGEM replaced the autosaved X, and btnOrigem closes the form
        // with 2.
        Assert.Equal((3, 1000m, 2), (restored, x, AGENGINE._memorialRet.RETURN));
        Assert.Equal(3, MEMORIAL.DADOS.Count);

        UI.ANSWER<MEMORIAL>(f => UI.C<Button>(f, "btnSair").PerformClick());
        new MEMORIAL().ShowDialog();
        Assert.Equal(0, AGENGINE._memorialRet.RETURN);
    }

    [Fact]
    public void MEMORIAL_takes_a_two_part_bearing_in_the_translated_quadrants()
    {
        Color cor = Color.Empty;
        UI.ANSWER<MEMORIAL>(f =>
        {
            // VNO is set before typing, so the grid accepts the quadrant written as "NW".
            f.VNO = "NW";
            var g = UI.C<DataGridView>(f, "dgMemo");
            g.Rows.Clear();
            LEG(g, "1", "2", "RUM", "30 NW", "100");
            cor = g.Rows[0].Cells[3].Style.BackColor;
            UI.KEY(f, Keys.Escape);
        });
        new MEMORIAL().ShowDialog();
        Assert.Equal(Color.White, cor);
        Assert.Equal("120.0000", MEMORIAL.DADOS.Single()[5]);
    }

    [Fact]
    public void MEMORIAL_refuses_a_leg_with_a_bad_angle()
    {
        bool desenhar = true;
        Color cor = Color.Empty;
        UI.ANSWER<MEMORIAL>(f =>
        {
            var g = UI.C<DataGridView>(f, "dgMemo");
            g.Rows.Clear();
            // 400 exceeds a full turn of 360.
            LEG(g, "1", "2", "AZM", "400", "100");
            desenhar = UI.C<Button>(f, "btnDesenhar").Enabled;
            cor = g.Rows[0].Cells[3].Style.BackColor;
            UI.KEY(f, Keys.Escape);
        });
        new MEMORIAL().ShowDialog();
        Assert.False(desenhar);
        Assert.Equal(Color.LightPink, cor);
        // A refused leg never reaches DADOS, and Desenhar stays disabled, so the dialog can only
        // be left with Esc and RETURN 0.
        Assert.Empty(MEMORIAL.DADOS);
        Assert.Equal(0, AGENGINE._memorialRet.RETURN);
    }
}

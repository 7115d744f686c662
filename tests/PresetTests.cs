/*
 * Drives the engine's preset routines with real WinForms controls. HOST builds the set of controls
 * a host form would pass, and its CALL overloads hand them over in each routine's parameter order.
 * Before any call that opens a modal file dialog or message box, a UI.ANSWER_FILE or UI.ANSWER_BOX
 * is queued, because the routine blocks until that dialog closes. Results are checked either as
 * file text or by loading into a fresh HOST and comparing VALUES and CHECKS. The colour fact
 * overwrites the shipped configuration file and writes it back at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

// Colour options, the presets of the host's Lines, Smoothing and Statistics dialogs (the host
// passes its own controls; file dialogs and the confirmation box are answered), and the
// statistics report.
[Collection("AGE")]
public class PresetTests
{
    // The readers parse and the writers format invariant; these tests fix the culture as the
    // dialogs do.
    public PresetTests() => Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// File dialogs are answered by typing a path into the dialog, so every preset file is passed
    /// as a full path.
    /// </summary>
    static string PATH(string p) => Path.GetFullPath(p);

    [Fact]
    public void Colour_options_ship_with_defaults_and_read_back_what_is_saved()
    {
        // The shipped text is kept before any save so it can be written back at the end. Otherwise
        // the test colours would stay in the configuration for later runs.
        string cfg = "c:/tecgraf/agengine/config/cfg/default.cfg", shipped = File.ReadAllText(cfg);
        AGENGINE.AGE_READ_OPTIONS();
        // With the shipped file, the fields colour reads as 222, 222, 80.
        Assert.Equal((222, 222, 80), (AGENGINE.RGB_FIELDS.R, AGENGINE.RGB_FIELDS.G, AGENGINE.RGB_FIELDS.B));

        // Only two colours are set here. After the read, the guidelines colour comes back as
        // black, as the third check expects.
        AGENGINE.AGE_SAVE_OPTIONS(new AGENGINE.AGE_OPTIONSCFG { COLOR_FIELDS = "10,20,30", COLOR_COVERED = "1,2,3" });
        AGENGINE.AGE_READ_OPTIONS();
        Assert.Equal((10, 20, 30), (AGENGINE.RGB_FIELDS.R, AGENGINE.RGB_FIELDS.G, AGENGINE.RGB_FIELDS.B));
        Assert.Equal(Color.FromArgb(1, 2, 3), AGENGINE.RGB_COVERED);
        Assert.Equal(Color.FromArgb(0, 0, 0), AGENGINE.RGB_GUIDELINES);

        // The original text is restored and read again so the static colours match the shipped
        // defaults for later facts.
        File.WriteAllText(cfg, shipped);
        AGENGINE.AGE_READ_OPTIONS();
    }

    /// <summary>
    /// The parameter order matches AE_SAVE_LINES, AE_LOAD_LINES and AE_DEFAULT_LINES, so a method
    /// group of any of these converts to this delegate and picks the first CALL overload.
    /// </summary>
    delegate void LINES(RadioButton rbG, RadioButton rbGC, RadioButton rbC, NumericUpDown nrEspCurvas, NumericUpDown nrLinhas, NumericUpDown nrEspac, NumericUpDown nrPassadas, NumericUpDown nrVertices, CheckBox chkVertices, CheckBox chkRound, NumericUpDown nrCarreadores, CheckBox chkCarreadores, RadioButton rbNone, RadioButton rbBegin, RadioButton rbSimm, RadioButton rbFast, RadioButton rbRefined, NumericUpDown nrAngInc);

    // The host's controls: radio buttons grouped as in a form, numbers wide enough for any field.
    class HOST
    {
        /// <summary>
        /// Eight radios, eleven numbers and five checkboxes cover the largest routine. The Maximum
        /// of 100000 lets values such as 60000 be set, and the two decimal places keep values like
        /// 2.5 and 0.5.
        /// </summary>
        public RadioButton[] rb = Enumerable.Range(0, 8).Select(i => new RadioButton()).ToArray();
        public NumericUpDown[] nr = Enumerable.Range(0, 11).Select(i => new NumericUpDown { Maximum = 100000, DecimalPlaces = 2 }).ToArray();
        public CheckBox[] chk = Enumerable.Range(0, 5).Select(i => new CheckBox()).ToArray();
        public HOST()
        {
            // Each panel makes one radio group: indices 0 to 2, 3 to 5, and 6 to 7. Checking one
            // radio in a group unchecks the others in that group only.
            new Panel().Controls.AddRange(rb.Take(3).ToArray());
            new Panel().Controls.AddRange(rb.Skip(3).Take(3).ToArray());
            new Panel().Controls.AddRange(rb.Skip(6).ToArray());
        }
        /// <summary>
        /// Mapping: rb[0..2] are G, GC and C; nr[0..4] are the first five numbers; chk[0] and
        /// chk[1] are vertices and round; nr[5] and chk[2] are the carreadores pair; rb[3..5] are
        /// None, Begin and Simm; rb[6..7] are Fast and Refined; nr[6] is the angle increment.
        /// </summary>
        public void CALL(LINES m) => m(rb[0], rb[1], rb[2], nr[0], nr[1], nr[2], nr[3], nr[4], chk[0], chk[1], nr[5], chk[2], rb[3], rb[4], rb[5], rb[6], rb[7], nr[6]);
        /// <summary>
        /// Five numbers and five checkboxes, the shape the smoothing routines take.
        /// </summary>
        public void CALL(Action<NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, CheckBox, CheckBox, CheckBox, CheckBox, CheckBox> m) =>
            m(nr[0], nr[1], nr[2], nr[3], nr[4], chk[0], chk[1], chk[2], chk[3], chk[4]);
        /// <summary>
        /// Eleven numbers, the shape the statistics routines take.
        /// </summary>
        public void CALL(Action<NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown, NumericUpDown> m) =>
            m(nr[0], nr[1], nr[2], nr[3], nr[4], nr[5], nr[6], nr[7], nr[8], nr[9], nr[10]);
        public decimal[] VALUES => nr.Select(n => n.Value).ToArray();
        /// <summary>
        /// Radios come first, then checkboxes, so two hosts compare equal only if every toggle
        /// matches.
        /// </summary>
        public bool[] CHECKS => rb.Select(r => r.Checked).Concat(chk.Select(c => c.Checked)).ToArray();
    }

    [Fact]
    public void LINES_preset_saved_then_loaded_sets_the_same_controls()
    {
        var a = new HOST();
        // One radio is checked in each group: GC, Simm and Refined.
        a.rb[1].Checked = a.rb[5].Checked = a.rb[7].Checked = true;
        a.chk[0].Checked = a.chk[1].Checked = a.chk[2].Checked = true;
        // These seven values fill nr[0] to nr[6], the numbers LINES passes.
        decimal[] v = { 2.5m, 4, 1.5m, 2, 50, 12, 7.5m };
        for (int i = 0; i < v.Length; i++) a.nr[i].Value = v[i];
        string lin = PATH("c:/tecgraf/agengine/config/lin/TALHAO.LIN");
        UI.ANSWER_FILE(lin);
        a.CALL(AGENGINE.AE_SAVE_LINES);
        // The text opens with 0;1;0, meaning only GC is checked among the first three radios, and
        // ends with 7.5 from nr[6]. The values 2.5 and 1.5 are written with four decimals, while
        // 4, 2, 50 and 12 get two.
        Assert.Equal("0;1;0;2.5000;4.00;1.5000;2.00;50.00;1;1;1;12.00;2;1;7.5", File.ReadAllText(lin).Trim());

        // The default written without carreadores, loaded from the LIN folder, disables their
        // number; the saved preset then brings back every control, the number enabled again.
        var b = new HOST();
        // The default routine asks for confirmation, so its message box is answered with its
        // default button.
        UI.ANSWER_BOX();
        b.CALL(AGENGINE.AE_DEFAULT_LINES);
        UI.ANSWER_FILE(PATH("c:/tecgraf/agengine/config/lin/DEFAULT.LIN"));
        b.CALL(AGENGINE.AE_LOAD_LINES);
        Assert.True(b.rb[3].Checked && b.rb[6].Checked && !b.nr[5].Enabled);
        UI.ANSWER_FILE(lin);
        b.CALL(AGENGINE.AE_LOAD_LINES);
        // A fresh host loaded from the same file ends with every number and every toggle equal to
        // the host that saved it.
        Assert.Equal(a.VALUES, b.VALUES);
        Assert.Equal(a.CHECKS, b.CHECKS);
        Assert.True(b.nr[4].Enabled && b.nr[5].Enabled);
    }

    [Fact]
    public void Presets_saved_under_a_comma_culture_load_back_the_same_values()
    {
        var a = new HOST();
        // Eleven statistics values, where 5.5 and 0.5 carry fractions that a culture-dependent
        // format would write differently.
        decimal[] s = { 80, 5.5m, 20, 3, 6, 600, 80, 0.5m, 5, 200, 15 };
        for (int i = 0; i < s.Length; i++) a.nr[i].Value = s[i];
        string sts = PATH("c:/tecgraf/agengine/config/sts/VIRGULA.STS"), lin = PATH("c:/tecgraf/agengine/config/lin/VIRGULA.LIN");
        var b = new HOST();
        var c = new HOST();
        var d = new HOST();
        // pt-BR uses a comma as the decimal separator. Saves and loads done under it must still
        // round-trip the values.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        try
        {
            UI.ANSWER_FILE(sts);
            a.CALL(AGENGINE.AE_SAVE_STATISTICS);
            UI.ANSWER_FILE(sts);
            b.CALL(AGENGINE.AE_LOAD_STATISTICS);
            UI.ANSWER_FILE(lin);
            a.CALL(AGENGINE.AE_SAVE_LINES);
            UI.ANSWER_FILE(lin);
            c.CALL(AGENGINE.AE_LOAD_LINES);
            UI.ANSWER_BOX();
            a.CALL(AGENGINE.AE_DEFAULT_STATISTICS);
            UI.ANSWER_FILE(PATH("c:/tecgraf/agengine/config/sts/DEFAULT.STS"));
            d.CALL(AGENGINE.AE_LOAD_STATISTICS);
        }
        finally { Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; }
        Assert.Equal(s, b.VALUES);
        // LINES passes only nr[0] to nr[6], so only the first seven values are compared; c's other
        // numbers are never set.
        Assert.Equal(s.Take(7), c.VALUES.Take(7));
        // The statistics default written under pt-BR loads back equal to every value saved.
        Assert.Equal(s, d.VALUES);
    }

    [Fact]
    public void Smoothing_and_statistics_defaults_load_from_their_dialog_folders()
    {
        var a = new HOST();
        decimal[] v = { 5, 1.5m, 3, 10, 6 };
        for (int i = 0; i < v.Length; i++) a.nr[i].Value = v[i];
        a.chk[0].Checked = a.chk[1].Checked = a.chk[3].Checked = a.chk[4].Checked = true; // Apagar, EspMin, AngInc, RaioG
        UI.ANSWER_BOX();
        a.CALL(AGENGINE.AE_DEFAULT_SMOOTHING);
        var b = new HOST();
        UI.ANSWER_FILE(PATH("c:/tecgraf/agengine/config/smo/DEFAULT.SMO"));
        b.CALL(AGENGINE.AE_LOAD_SMOOTHING);
        // The third number comes back as 0, not 3, together with the third box unchecked. Every
        // other number and box matches what was set.
        Assert.Equal(new[] { 5, 1.5m, 0, 10, 6 }, b.VALUES.Take(5));
        Assert.Equal(new[] { true, true, false, true, true }, b.chk.Select(c => c.Checked));

        // AE_DEFAULT_STATISTICS writes c:\examplevendor\...\sts\DEFAULT.STS; the STS dialog finds it.
        decimal[] s = { 80, 5, 20, 3, 6, 60000, 80, 0.5m, 5, 200, 15 };
        // The value 60000 in the sixth slot needs the raised Maximum set in HOST.
        for (int i = 0; i < s.Length; i++) a.nr[i].Value = s[i];
        UI.ANSWER_BOX();
        a.CALL(AGENGINE.AE_DEFAULT_STATISTICS);
        UI.ANSWER_FILE(PATH("c:/tecgraf/agengine/config/sts/DEFAULT.STS"));
        b.CALL(AGENGINE.AE_LOAD_STATISTICS);
        Assert.Equal(s, b.VALUES);
    }

    [Fact]
    public void Statistics_report_fills_the_box_and_saves_as_rtf()
    {
        var square = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 100), new Coordinate(0, 100), new Coordinate(0, 0) };
        var rtb = new RichTextBox();
        // The field is the 100 by 100 square, which is 10000 m², reported as 1.0000 ha. The report
        // goes both into the box and into the static LTABELA_STATS string.
        AGENGINE.AE_STATISTICS(rtb, 0, 0, 10, 10000, 0, 0, 0, 0, 0, 0, AGENGINE.AE_MPOLYGONS(new List<List<Coordinate>> { square }),
            new List<LineString>(), 5, 20, 3, 6, 60000, 80, 0.5, 5, 200, 15);
        foreach (string line in new[] { "1000.00 m", "Manobras: 0 h 13 min ", "\r\nDeslocamento:\t2 h 0 min ", "1.0000 ha" })
            Assert.Contains(line, AGENGINE.LTABELA_STATS);
        // The box text carries the Portuguese report title as well as the area line.
        Assert.Contains("ESTATÍSTICAS DE PLANTIO", rtb.Text);
        Assert.Contains("1.0000 ha", rtb.Text);

        string rtf = PATH("c:/examplesoft/agrocad/data/ESTATISTICAS.rtf");
        UI.ANSWER_FILE(rtf);
        // The save goes through a file dialog. The written file must start with the RTF header,
        // not plain text.
        AGENGINE.AE_SAVE_STATS(rtb);
        Assert.StartsWith(@"{\rtf", File.ReadAllText(rtf));
    }
}

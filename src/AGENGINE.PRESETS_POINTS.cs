/*
 * Saves and restores three groups of form settings (statistics, smoothing and lines), each as one
 * semicolon-separated line of numbers and 0/1 flags formatted with INVARIANT. They go through a
 * file dialog or, for smoothing and lines, to a fixed DEFAULT file, and the statistics screen can
 * also be saved as RTF. Each load method reads fields by position, so the field order in a save
 * method is the file format and must match its loader. The rest are geometry helpers on
 * NetTopologySuite coordinates: polygons from coordinate lists, polar offsets, cubic and Bezier
 * interpolation, angles, segment intersection, one-sided offset curves and circles through three
 * points. GetPointAtDist combines DistPts, angpts and PolarPoint.
 */
using AGK_Translation_Loader; // I18n
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Resources;
using NetTopologySuite.Noding.Snap;
using NetTopologySuite.Index.Strtree;
using BitMiracle.LibTiff.Classic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing;
using RestSharp;
using Stream = System.IO.Stream;
using System.IO;

namespace AGE {
public partial class AGENGINE {
  /// <summary>
  /// Writes the eleven statistics values as one line, each with two decimals via INVARIANT and no
  /// separator after the last field. The order here is the index order AE_LOAD_STATISTICS reads, so
  /// the two must change together. Example: values 1.5 and 8 become "1.50;8.00;...".
  /// </summary>
  public static void AE_SAVE_STATISTICS(NumericUpDown nrTempoManobra, NumericUpDown nrVelocidadeMedia, NumericUpDown nrConsumoMedio, NumericUpDown nrLarguraTerracos, NumericUpDown nrLargMaximaCar, NumericUpDown nrDensidadeDesejada, NumericUpDown nrPoderGerminativo, NumericUpDown nrEntreLinhas, NumericUpDown nrCapMaquina, NumericUpDown nrPesoPor1000, NumericUpDown nrTempoRecarga) {
    // escreve user settings num ficheiro de texto
    SaveFileDialog salva = new SaveFileDialog();
    salva.Filter = "STS Files (*.STS)|*.STS";
    salva.FilterIndex = 2;
    salva.RestoreDirectory = true;
    salva.InitialDirectory = @"c:\tecgraf\agengine\config\STS\";
    // On cancel nothing is written and no existing file is touched.
    if (salva.ShowDialog() == DialogResult.OK) {
      string sLin = "";
      sLin += nrTempoManobra.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrVelocidadeMedia.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrConsumoMedio.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrLarguraTerracos.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrLargMaximaCar.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrDensidadeDesejada.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrPoderGerminativo.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrEntreLinhas.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrCapMaquina.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrPesoPor1000.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrTempoRecarga.Value.ToString("0.00", INVARIANT);
      // StreamWriter with a path creates the file or overwrites it, so saving again to the same
      // name replaces the whole previous line.
      using (StreamWriter sw = new StreamWriter(salva.FileName)) {
        sw.WriteLine(sLin);
        sw.Close();
      }
    }
  }

  /// <summary>
  /// Reads back the line written by AE_SAVE_STATISTICS; only the first line of the file is used.
  /// </summary>
  public static void AE_LOAD_STATISTICS(NumericUpDown nrTempoManobra, NumericUpDown nrVelocidadeMedia, NumericUpDown nrConsumoMedio, NumericUpDown nrLarguraTerracos, NumericUpDown nrLargMaximaCar, NumericUpDown nrDensidadeDesejada, NumericUpDown nrPoderGerminativo, NumericUpDown nrEntreLinhas, NumericUpDown nrCapMaquina, NumericUpDown nrPesoPor1000, NumericUpDown nrTempoRecarga) {
    // importa settings de um ficheiro anteriormente exportado
    using (OpenFileDialog openFileDialog1 = new OpenFileDialog()) {
      openFileDialog1.InitialDirectory = @"c:\tecgraf\agengine\config\STS\";
      openFileDialog1.Filter = "STS Files (*.STS)|*.STS";
      openFileDialog1.FilterIndex = 2;
      openFileDialog1.RestoreDirectory = true;
      if (openFileDialog1.ShowDialog() == DialogResult.OK) {
        using (StreamReader sw = new StreamReader(openFileDialog1.FileName)) {
          // An empty file makes ReadLine return null, so Split throws. A line with fewer than
          // eleven fields throws IndexOutOfRangeException when an index past the end is reached.
          string sLin = sw.ReadLine();
          string[] Split = sLin.Split(';');
          // Each field is parsed as a double with INVARIANT and then converted to decimal for the
          // control. Controls are assigned one at a time, so if a later field fails to parse or
          // lies outside a control's Minimum/Maximum (NumericUpDown throws
          // ArgumentOutOfRangeException), the earlier controls already hold the new values.
          nrTempoManobra.Value = Convert.ToDecimal(Convert.ToDouble(Split[0], INVARIANT));
          nrVelocidadeMedia.Value = Convert.ToDecimal(Convert.ToDouble(Split[1], INVARIANT));
          nrConsumoMedio.Value = Convert.ToDecimal(Convert.ToDouble(Split[2], INVARIANT));
          nrLarguraTerracos.Value = Convert.ToDecimal(Convert.ToDouble(Split[3], INVARIANT));
          nrLargMaximaCar.Value = Convert.ToDecimal(Convert.ToDouble(Split[4], INVARIANT));
          nrDensidadeDesejada.Value = Convert.ToDecimal(Convert.ToDouble(Split[5], INVARIANT));
          nrPoderGerminativo.Value = Convert.ToDecimal(Convert.ToDouble(Split[6], INVARIANT));
          nrEntreLinhas.Value = Convert.ToDecimal(Convert.ToDouble(Split[7], INVARIANT));
          nrCapMaquina.Value = Convert.ToDecimal(Convert.ToDouble(Split[8], INVARIANT));
          nrPesoPor1000.Value = Convert.ToDecimal(Convert.ToDouble(Split[9], INVARIANT));
          nrTempoRecarga.Value = Convert.ToDecimal(Convert.ToDouble(Split[10], INVARIANT));
          sw.Close();
        }
      }
    }
  }

  /// <summary>
  /// Builds the same six-field line as AE_SAVE_SMOOTHING but writes it straight to the fixed
  /// DEFAULT.SMO file with no dialog, overwriting any previous default.
  /// </summary>
  public static void AE_DEFAULT_SMOOTHING(NumericUpDown nrSpcSamples, NumericUpDown nrEspMin, NumericUpDown nrEspMax, NumericUpDown nrAngInc, NumericUpDown nrRaio, CheckBox chkApagar, CheckBox chkEspMin, CheckBox chkEspMax, CheckBox chkAngInc, CheckBox chkRaioG) {
    // escreve user settings como default no sistema
    string sLin = "";
    sLin += nrSpcSamples.Value.ToString("0.00", INVARIANT) + ";";
    // An unchecked option is stored as the literal "0" instead of its value; AE_LOAD_SMOOTHING
    // uses exactly that text to clear the matching check box.
    if (chkEspMin.Checked) sLin += nrEspMin.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
    if (chkEspMax.Checked) sLin += nrEspMax.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
    if (chkAngInc.Checked) sLin += nrAngInc.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
    if (chkRaioG.Checked) sLin += nrRaio.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
    // The last field is a bare flag, "1" or "0", with no trailing separator.
    if (chkApagar.Checked) sLin += "1"; else sLin += "0";
    using (StreamWriter sw = new StreamWriter(@"c:\tecgraf\agengine\config\smo\" + "DEFAULT" + ".SMO")) {
      sw.WriteLine(sLin);
      // Close flushes the line to disk before the confirmation text from I18n is shown.
      sw.Close();
      MessageBox.Show(I18n.TXT("@AGENGINE_008"));
    }
  }

  /// <summary>
  /// Fields, in order: sample spacing, the four optional values (each "0" when its check box is
  /// off) and the chkApagar flag.
  /// </summary>
  public static void AE_SAVE_SMOOTHING(NumericUpDown nrSpcSamples, NumericUpDown nrEspMin, NumericUpDown nrEspMax, NumericUpDown nrAngInc, NumericUpDown nrRaio, CheckBox chkApagar, CheckBox chkEspMin, CheckBox chkEspMax, CheckBox chkAngInc, CheckBox chkRaioG) {
    // escreve user settings num ficheiro de texto
    SaveFileDialog salva = new SaveFileDialog();
    salva.Filter = "SMO Files (*.SMO)|*.SMO";
    salva.FilterIndex = 2;
    salva.RestoreDirectory = true;
    salva.InitialDirectory = @"c:\tecgraf\agengine\config\SMO\";
    if (salva.ShowDialog() == DialogResult.OK) {
      string sLin = "";
      sLin += nrSpcSamples.Value.ToString("0.00", INVARIANT) + ";";
      // A checked option whose value is zero is written as "0.00", not "0", so on load it comes
      // back checked; only the bare "0" from an unchecked box means off.
      if (chkEspMin.Checked) sLin += nrEspMin.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
      if (chkEspMax.Checked) sLin += nrEspMax.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
      if (chkAngInc.Checked) sLin += nrAngInc.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
      if (chkRaioG.Checked) sLin += nrRaio.Value.ToString("0.00", INVARIANT) + ";"; else sLin += "0" + ";";
      if (chkApagar.Checked) sLin += "1"; else sLin += "0";
      using (StreamWriter sw = new StreamWriter(salva.FileName)) {
        sw.WriteLine(sLin);
        sw.Close();
      }
    }
  }

  public static void AE_LOAD_SMOOTHING(NumericUpDown nrSpcSamples, NumericUpDown nrEspMin, NumericUpDown nrEspMax, NumericUpDown nrAngInc, NumericUpDown nrRaio, CheckBox chkApagar, CheckBox chkEspMin, CheckBox chkEspMax, CheckBox chkAngInc, CheckBox chkRaioG) {
    // importa settings de um ficheiro anteriormente exportado
    using (OpenFileDialog openFileDialog1 = new OpenFileDialog()) {
      openFileDialog1.InitialDirectory = @"c:\tecgraf\agengine\config\SMO\";
      openFileDialog1.Filter = "SMO Files (*.SMO)|*.SMO";
      openFileDialog1.FilterIndex = 2;
      openFileDialog1.RestoreDirectory = true;
      if (openFileDialog1.ShowDialog() == DialogResult.OK) {
        using (StreamReader sw = new StreamReader(openFileDialog1.FileName)) {
          // Only the first line is read; an empty file or a line with fewer than six fields raises
          // an exception before or during the assignments below.
          string sLin = sw.ReadLine();
          string[] Split = sLin.Split(';');

          nrSpcSamples.Value = Convert.ToDecimal(Convert.ToDouble(Split[0], INVARIANT));
          // A field equal to the text "0" leaves that control's current value untouched instead of
          // setting it to zero.
          if (Split[1] != "0") nrEspMin.Value = Convert.ToDecimal(Convert.ToDouble(Split[1], INVARIANT));
          if (Split[2] != "0") nrEspMax.Value = Convert.ToDecimal(Convert.ToDouble(Split[2], INVARIANT));
          if (Split[3] != "0") nrAngInc.Value = Convert.ToDecimal(Convert.ToDouble(Split[3], INVARIANT));
          if (Split[4] != "0") nrRaio.Value = Convert.ToDecimal(Convert.ToDouble(Split[4], INVARIANT));

          // The check boxes follow the same text test as the values above: "0" unchecks, anything
          // else, including "0.00", checks.
          if (Split[1] != "0") chkEspMin.Checked = true;
          else chkEspMin.Checked = false;
          if (Split[2] != "0") chkEspMax.Checked = true;
          else chkEspMax.Checked = false;
          if (Split[3] != "0") chkAngInc.Checked = true;
          else chkAngInc.Checked = false;
          if (Split[4] != "0") chkRaioG.Checked = true;
          else chkRaioG.Checked = false;

          // The flag is parsed as a number, so "1" and "1.0" both check chkApagar and any other
          // number clears it.
          if (Convert.ToDouble(Split[5], INVARIANT) == 1) chkApagar.Checked = true; else chkApagar.Checked = false;

          sw.Close();
        }
      }
    }
  }

  /// <summary>
  /// Reads the fifteen-field line written by AE_SAVE_LINES or AE_DEFAULT_LINES. Fields 0 to 8 must
  /// be present. Fields 9 to 14 are read only when the line is long enough, and a control whose
  /// field is missing keeps its current state.
  /// </summary>
  public static void AE_LOAD_LINES(RadioButton rbG, RadioButton rbGC, RadioButton rbC, NumericUpDown nrEspCurvas, NumericUpDown nrLinhas, NumericUpDown nrEspac, NumericUpDown nrPassadas, NumericUpDown nrVertices, CheckBox chkVertices, CheckBox chkRound, NumericUpDown nrCarreadores, CheckBox chkCarreadores, RadioButton rbNone, RadioButton rbBegin, RadioButton rbSimm, RadioButton rbFast, RadioButton rbRefined, NumericUpDown nrAngInc) {
    // importa settings de um ficheiro anteriormente exportado
    using (OpenFileDialog openFileDialog1 = new OpenFileDialog()) {
      openFileDialog1.InitialDirectory = @"c:\tecgraf\agengine\config\LIN\";
      openFileDialog1.Filter = "LIN Files (*.LIN)|*.LIN";
      openFileDialog1.FilterIndex = 2;
      openFileDialog1.RestoreDirectory = true;

      if (openFileDialog1.ShowDialog() == DialogResult.OK) {
        using (StreamReader sw = new StreamReader(openFileDialog1.FileName)) {
          string sLin = sw.ReadLine();
          string[] Split = sLin.Split(';');

          // The three type flags are set individually from fields 0 to 2, each true only for the
          // integer 1. Convert.ToInt32 throws on text such as "1.00", so these fields must hold
          // whole numbers, as the save methods write them.
          if (Convert.ToInt32(Split[0], INVARIANT) == 1) rbG.Checked = true; else rbG.Checked = false;
          if (Convert.ToInt32(Split[1], INVARIANT) == 1) rbGC.Checked = true; else rbGC.Checked = false;
          if (Convert.ToInt32(Split[2], INVARIANT) == 1) rbC.Checked = true; else rbC.Checked = false;

          nrEspCurvas.Value = Convert.ToDecimal(Convert.ToDouble(Split[3], INVARIANT));
          nrLinhas.Value = Convert.ToDecimal(Convert.ToDouble(Split[4], INVARIANT));
          nrEspac.Value = Convert.ToDecimal(Convert.ToDouble(Split[5], INVARIANT));
          nrPassadas.Value = Convert.ToDecimal(Convert.ToDouble(Split[6], INVARIANT));
          nrVertices.Value = Convert.ToDecimal(Convert.ToDouble(Split[7], INVARIANT));

          // The vertex count control is enabled only while its check box is on, keeping the two in
          // step after loading.
          if (Convert.ToInt32(Split[8], INVARIANT) == 1) { chkVertices.Checked = true; nrVertices.Enabled = true; }
          else { chkVertices.Checked = false; nrVertices.Enabled = false; }

          if (Split.Length >= 10) {
            if (Convert.ToInt32(Split[9], INVARIANT) == 1) chkRound.Checked = true; else chkRound.Checked = false;
          }

          if (Split.Length >= 11) {
            // Same pairing as the vertices: the carreadores value control is enabled exactly when
            // field 10 is 1.
            if (Convert.ToInt32(Split[10], INVARIANT) == 1) { chkCarreadores.Checked = true; nrCarreadores.Enabled = true; }
            else { chkCarreadores.Checked = false; nrCarreadores.Enabled = false; }
          }

          if (Split.Length >= 12)
            nrCarreadores.Value = Convert.ToDecimal(Convert.ToDouble(Split[11], INVARIANT));

          if (Split.Length >= 13) {
            // Field 12 selects one of three radio buttons by its trimmed text. Any text other than
            // "0", "1" or "2" leaves the current selection unchanged, and Trim lets a padded field
            // still match.
            if (Split[12].Trim() == "0") rbNone.Checked = true;
            if (Split[12].Trim() == "1") rbBegin.Checked = true;
            if (Split[12].Trim() == "2") rbSimm.Checked = true;
          }

          if (Split.Length >= 14) {
            // Field 13 picks rbFast for "0" and rbRefined for "1"; other text changes nothing.
            if (Split[13].Trim() == "0") rbFast.Checked = true;
            if (Split[13].Trim() == "1") rbRefined.Checked = true;
          }

          if (Split.Length >= 15) {
            nrAngInc.Value = Convert.ToDecimal(Convert.ToDouble(Split[14], INVARIANT));
          }

          sw.Close();
        }
      }
    }
  }

  /// <summary>
  /// Writes fifteen fields in the order AE_LOAD_LINES reads them: three type flags, the five
  /// numeric values, the vertex, round and carreadores flags, the carreadores value, the spin mode,
  /// the refined flag and the angle.
  /// </summary>
  public static void AE_SAVE_LINES(RadioButton rbG, RadioButton rbGC, RadioButton rbC, NumericUpDown nrEspCurvas, NumericUpDown nrLinhas, NumericUpDown nrEspac, NumericUpDown nrPassadas, NumericUpDown nrVertices, CheckBox chkVertices, CheckBox chkRound, NumericUpDown nrCarreadores, CheckBox chkCarreadores, RadioButton rbNone, RadioButton rbBegin, RadioButton rbSimm, RadioButton rbFast, RadioButton rbRefined, NumericUpDown nrAngInc) {
    // escreve user settings num ficheiro de texto
    SaveFileDialog salva = new SaveFileDialog();
    salva.Filter = "LIN Files (*.LIN)|*.LIN";
    salva.FilterIndex = 2;
    salva.RestoreDirectory = true;
    salva.InitialDirectory = @"c:\tecgraf\agengine\config\LIN\";

    if (salva.ShowDialog() == DialogResult.OK) {
      // Every flag starts as "0", so an unchecked control is still written explicitly and the
      // field count stays fixed at fifteen.
      string Gs = "0";
      string GCs = "0";
      string Cs = "0";
      string Vs = "0";
      string Rs = "0";
      string Cars = "0";
      string Refined = "0";

      if (rbG.Checked) Gs = "1";
      if (rbGC.Checked) GCs = "1";
      if (rbC.Checked) Cs = "1";
      if (chkVertices.Checked) Vs = "1";
      if (chkRound.Checked) Rs = "1";
      if (chkCarreadores.Checked) Cars = "1";
      if (rbRefined.Checked) Refined = "1";

      // Spin mode is one field, 0 to 2, and 0 is written whenever neither rbBegin nor rbSimm is
      // checked; rbNone itself is never read here. rbSimm is tested last, so if both were checked
      // "2" would be written.
      string Spins = "0";
      if (rbBegin.Checked) Spins = "1";
      if (rbSimm.Checked) Spins = "2";

      string sLin = "";
      sLin += Gs + ";";
      sLin += GCs + ";";
      sLin += Cs + ";";
      // Curve spacing and spacing keep four decimals, the angle one, and the rest two. These
      // widths set how much precision survives a save and reload, since a value with more decimals
      // is rounded to that width.
      sLin += nrEspCurvas.Value.ToString("0.0000", INVARIANT) + ";";
      sLin += nrLinhas.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrEspac.Value.ToString("0.0000", INVARIANT) + ";";
      sLin += nrPassadas.Value.ToString("0.00", INVARIANT) + ";";
      sLin += nrVertices.Value.ToString("0.00", INVARIANT) + ";";
      sLin += Vs + ";";
      sLin += Rs + ";";
      sLin += Cars + ";";
      sLin += nrCarreadores.Value.ToString("0.00", INVARIANT) + ";";
      sLin += Spins + ";";
      sLin += Refined + ";";
      sLin += nrAngInc.Value.ToString("0.0", INVARIANT);
      using (StreamWriter sw = new StreamWriter(salva.FileName)) {
        sw.WriteLine(sLin);
        sw.Close();
      }
    }
  }

  /// <summary>
  /// Builds the same fifteen-field line as AE_SAVE_LINES and writes it to the fixed DEFAULT.LIN
  /// file without a dialog, overwriting any previous default, then shows a confirmation text from
  /// I18n.
  /// </summary>
  public static void AE_DEFAULT_LINES(RadioButton rbG, RadioButton rbGC, RadioButton rbC, NumericUpDown nrEspCurvas, NumericUpDown nrLinhas, NumericUpDown nrEspac, NumericUpDown nrPassadas, NumericUpDown nrVertices, CheckBox chkVertices, CheckBox chkRound, NumericUpDown nrCarreadores, CheckBox chkCarreadores, RadioButton rbNone, RadioButton rbBegin, RadioButton rbSimm, RadioButton rbFast, RadioButton rbRefined, NumericUpDown nrAngInc) {
    // escreve user settings como default no sistema
    string Gs = "0";
    string GCs = "0";
    string Cs = "0";
    string Vs = "0";
    string Rs = "0";
    string Cars = "0";
    string Refined = "0";

    if (rbG.Checked) Gs = "1";
    if (rbGC.Checked) GCs = "1";
    if (rbC.Checked) Cs = "1";
    if (chkVertices.Checked) Vs = "1";
    if (chkRound.Checked) Rs = "1";
    if (chkCarreadores.Checked) Cars = "1";
    if (rbRefined.Checked) Refined = "1";

    string Spins = "0";
    if (rbBegin.Checked) Spins = "1";
    if (rbSimm.Checked) Spins = "2";

    string sLin = "";
    sLin += Gs + ";";
    sLin += GCs + ";";
    sLin += Cs + ";";
    sLin += nrEspCurvas.Value.ToString("0.0000", INVARIANT) + ";";
    sLin += nrLinhas.Value.ToString("0.00", INVARIANT) + ";";
    sLin += nrEspac.Value.ToString("0.0000", INVARIANT) + ";";
    sLin += nrPassadas.Value.ToString("0.00", INVARIANT) + ";";
    sLin += nrVertices.Value.ToString("0.00", INVARIANT) + ";";
    sLin += Vs + ";";
    sLin += Rs + ";";
    sLin += Cars + ";";
    sLin += nrCarreadores.Value.ToString("0.00", INVARIANT) + ";";
    sLin += Spins + ";";
    sLin += Refined + ";";
    sLin += nrAngInc.Value.ToString("0.0", INVARIANT);
    using (StreamWriter sw = new StreamWriter(@"c:\tecgraf\agengine\config\lin\" + "DEFAULT" + ".LIN")) {
      sw.WriteLine(sLin);
      sw.Close();
      MessageBox.Show(I18n.TXT("@AGENGINE_008"));
    }
  }

  /// <summary>
  /// RichTextBox.SaveFile with only a path writes the whole content in RTF format, overwriting the
  /// chosen file; cancelling the dialog saves nothing.
  /// </summary>
  public static void AE_SAVE_STATS(RichTextBox RTB) {
    // FUNÇÃO USADA PARA GUARDAR O CONTEUDO DO ECRA DE ESTATÍSTICAS
    SaveFileDialog salva = new SaveFileDialog();
    salva.Filter = "RTF Files (*.rtf)|*.rtf";
    salva.FilterIndex = 2;
    salva.RestoreDirectory = true;
    if (salva.ShowDialog() == DialogResult.OK) {
      RTB.SaveFile(salva.FileName);
    }
  }
  /// <summary>
  /// Turns each coordinate list into a polygon with that list as its shell and no holes, then
  /// gathers them all into one MultiPolygon. The returned list holds that single MultiPolygon,
  /// which is empty when LCOORDS is empty.
  /// </summary>
  public static List<NetTopologySuite.Geometries.MultiPolygon> AE_MPOLYGONS(List<List<NetTopologySuite.Geometries.Coordinate>> LCOORDS) {
    // FUNÇÃO USADA PARA GERAR UM MULTIPOLYGON A PARTIR DE LIST<COORDS>
    List<NetTopologySuite.Geometries.MultiPolygon> res = new List<NetTopologySuite.Geometries.MultiPolygon>();
    List<NetTopologySuite.Geometries.Polygon> polys = new List<NetTopologySuite.Geometries.Polygon>();
    foreach (List<NetTopologySuite.Geometries.Coordinate> list in LCOORDS) {
      // Each list must form a closed ring, first coordinate equal to the last, or NetTopologySuite
      // rejects it when building the LinearRing.
      NetTopologySuite.Geometries.LinearRing shell = new NetTopologySuite.Geometries.LinearRing(list.ToArray());
      polys.Add(new NetTopologySuite.Geometries.Polygon(shell));
    }
    NetTopologySuite.Geometries.MultiPolygon gpol = new NetTopologySuite.Geometries.MultiPolygon(polys.ToArray());
    if (gpol != null) res.Add(gpol);

    return res;
  }
  /// <summary>
  /// dAng is in radians, as Math.Cos and Math.Sin expect, measured from the positive X axis toward
  /// positive Y. Example: from (1,1), angle PI/2 and distance 2 give (1,3).
  /// </summary>
  public static NetTopologySuite.Geometries.Coordinate PolarPoint(NetTopologySuite.Geometries.Coordinate pPt, double dAng, double dDis) {
    // GERA UM PONTO DE UM PONTO, UM ANGULO E UMA DISTANCIA
    return new NetTopologySuite.Geometries.Coordinate(
            pPt.X + dDis * Math.Cos(dAng),
            pPt.Y + dDis * Math.Sin(dAng)
        );
  }
  /// <summary>
  /// Interpolates between y1 and y2, with y0 and y3 shaping the curve: mu 0 returns d = y1, and mu
  /// 1 returns a+b+c+d, which reduces to y2. Example: y0 to y3 = 0,1,2,3 give a=2, b=-3, c=2, d=1,
  /// and mu 0.5 yields 0.25-0.75+1+1 = 1.5.
  /// </summary>
  private static double CubicInterpolate(double y0, double y1, double y2, double y3, double mu) {
    // INTERPOLAÇÃO CÚBICA ENTRE 4 VALORES A PARTIR DE UM MULTIPLICADOR
    double a, b, c, d;
    double mu2 = mu * mu;
    a = y3 - y2 - y0 + y1;
    b = y0 - y1 - a;
    c = y2 - y0;
    d = y1;
    return a * mu * mu2 + b * mu2 + c * mu + d;
  }
  /// <summary>
  /// Evaluates a cubic Bezier curve in polynomial form, with c, b and a as the coefficients of t,
  /// t² and t³. t=0 gives p0 and t=1 gives p3, while p1 and p2 act as control points. Example: p0
  /// (0,0), p1 (0,1), p2 (1,1), p3 (1,0) give cx=0, cy=3, bx=3, by=-3, ax=-2, ay=0, and t=0.5
  /// yields (0.5, 0.75).
  /// </summary>
  public static NetTopologySuite.Geometries.Coordinate GetPoint(
      double t,
      NetTopologySuite.Geometries.Coordinate p0,
      NetTopologySuite.Geometries.Coordinate p1,
      NetTopologySuite.Geometries.Coordinate p2,
      NetTopologySuite.Geometries.Coordinate p3) {
    double cx = 3 * (p1.X - p0.X);
    double cy = 3 * (p1.Y - p0.Y);
    double bx = 3 * (p2.X - p1.X) - cx;
    double by = 3 * (p2.Y - p1.Y) - cy;
    double ax = p3.X - p0.X - cx - bx;
    double ay = p3.Y - p0.Y - cy - by;

    double t3 = t * t * t;
    double t2 = t * t;

    double x = (ax * t3) + (bx * t2) + (cx * t) + p0.X;
    double y = (ay * t3) + (by * t2) + (cy * t) + p0.Y;

    return new NetTopologySuite.Geometries.Coordinate(x, y);
  }
  /// <summary>
  /// Walks the polyline segment by segment, summing lengths in DIST_PCT until a segment reaches
  /// DIS. It then steps DIS-DIST_PCT from that segment's start along the angle angpts gives for it.
  /// Example: points (0,0),(3,0),(3,4) with DIS 5: the first segment ends at 3 and the second
  /// reaches 7, so PolarPoint is called from (3,0) with distance 2.
  /// </summary>
  public static NetTopologySuite.Geometries.Coordinate GetPointAtDist(List<NetTopologySuite.Geometries.Coordinate> LPTS, double DIS) {
    // DESCUBRE UM PONTO EM MEIO DE UM POLILINHA DOUBLE A PARTIR DA DISTANCIA
    NetTopologySuite.Geometries.Coordinate ptRes = new NetTopologySuite.Geometries.Coordinate(0, 0);
    double DIST_PCT = 0;
    for (int i = 1; i < LPTS.Count; i++) {
      double DIS_IPT = AGENGINE.DistPts(LPTS[i - 1], LPTS[i]);
      if (DIST_PCT + DIS_IPT >= DIS) {
        double ANG = AGENGINE.angpts(LPTS[i - 1], LPTS[i]);
        return AGENGINE.PolarPoint(LPTS[i - 1], ANG, DIS - DIST_PCT);
      }
      DIST_PCT += DIS_IPT;
    }
    // When DIS is beyond the total length, or the list has fewer than two points, no segment
    // matches and (0,0) is returned.
    return ptRes;
  }
  /// <summary>
  /// Returns the angle at c between the rays toward p0 and p1, in radians from 0 to PI, by the law
  /// of cosines: a and b are the sides meeting at c and c1 is the side opposite. Example: p0 (1,0),
  /// c (0,0), p1 (0,1) give a=b=1, c1=√2, cosine 0 and angle PI/2.
  /// </summary>
  public static double included_angle(NetTopologySuite.Geometries.Coordinate p0,
      NetTopologySuite.Geometries.Coordinate c,      // Point
      NetTopologySuite.Geometries.Coordinate p1
      ) {
    //Краткое описание: Через три точки, найти угол, образованный с лучами, образованным центром точек
    double a = Math.Sqrt((c.X - p0.X) * (c.X - p0.X) + (c.Y - p0.Y) * (c.Y - p0.Y));//P1P2
    double b = Math.Sqrt((c.X - p1.X) * (c.X - p1.X) + (c.Y - p1.Y) * (c.Y - p1.Y));//P2P3
    double c1 = Math.Sqrt((p1.X - p0.X) * (p1.X - p0.X) + (p1.Y - p0.Y) * (p1.Y - p0.Y));//P3P1

    // Any NaN from Acos returns PI. This happens when c coincides with p0 or p1, because a or b is
    // zero and the quotient becomes 0/0, or when rounding pushes the cosine just outside -1 to 1.
    if (Double.IsNaN(Math.Acos((b * b + a * a - c1 * c1) / (2.000 * b * a)))) {
      return Math.PI;
    }

    return Math.Acos((b * b + a * a - c1 * c1) / (2.000 * b * a));
  }
  /// <summary>
  /// Euclidean distance in the XY plane; Z is not used.
  /// </summary>
  private static double DistPts(NetTopologySuite.Geometries.Coordinate P1, NetTopologySuite.Geometries.Coordinate P2) {
    return Math.Sqrt(Math.Pow(P2.X - P1.X, 2) + Math.Pow(P2.Y - P1.Y, 2));
  }
  /// <summary>
  /// With infinite false, only a crossing inside both segments counts; with infinite true, the two
  /// are treated as unbounded lines.
  /// </summary>
  private static NetTopologySuite.Geometries.Coordinate lineIntersect(NetTopologySuite.Geometries.Coordinate a1, NetTopologySuite.Geometries.Coordinate a2, NetTopologySuite.Geometries.Coordinate b1, NetTopologySuite.Geometries.Coordinate b2, Boolean infinite) {
    // FUNÇÃO QUE DESCOBRE A INTEESECÇÃO ENTRE DOIS SEGMENTOS DE RETA
    double dxa = a2.X - a1.X;
    double dya = a2.Y - a1.Y;
    double dxb = b2.X - b1.X;
    double dyb = b2.Y - b1.Y;
    // A zero determinant means the segments are parallel or collinear, or one has zero length, and
    // (0,0) is returned as the no-intersection result.
    if (dxb * dya - dyb * dxa == 0) return new NetTopologySuite.Geometries.Coordinate(0, 0);
    // u_a is the parameter along a1→a2 and u_b is the parameter along b1→b2, so the point is
    // built from a1 with u_a. Example: a (0,0)-(2,2) and b (0,2)-(2,0) give 0.5 for
    // both and the point (1,1).
    double u_b = (dxa * (b1.Y - a1.Y) + dya * (a1.X - b1.X)) / (dxb * dya - dyb * dxa);
    double u_a = (dxb * (a1.Y - b1.Y) + dyb * (b1.X - a1.X)) / (dyb * dxa - dxb * dya);

    // Both parameters between 0 and 1, ends included, mean the crossing lies on both segments, so
    // touching endpoints count.
    if (u_b >= 0.0 & u_b <= 1.0 & u_a >= 0.0 & u_a <= 1.0) return new NetTopologySuite.Geometries.Coordinate(a1.X + u_a * dxa, a1.Y + u_a * dya);
    else {
      if (infinite) return new NetTopologySuite.Geometries.Coordinate(a1.X + u_a * dxa, a1.Y + u_a * dya);
    }

    // (0,0) is also the result when the lines cross outside either segment and infinite is false.
    return new NetTopologySuite.Geometries.Coordinate(0, 0);
  }
  /// <summary>
  /// The curve is built with the input geometry's own factory and precision model, so the result
  /// shares that model. Only geom.Coordinates is read, and the result is a LineString, not a
  /// polygon.
  /// </summary>
  public static NetTopologySuite.Geometries.Geometry SingleSidedBufferCurve(NetTopologySuite.Geometries.Geometry geom, Double distance) {
    // Buffers a LineString on one side only.

    // 1) Build a BufferParameters var with singleSided=true
    NetTopologySuite.Operation.Buffer.BufferParameters bufferParameters = new NetTopologySuite.Operation.Buffer.BufferParameters();
    bufferParameters.IsSingleSided = true;

    // 2) Use an OffsetCurveBuilder to offset the linestring - on one side only (left only for positive widths, right only for negative widths)
    NetTopologySuite.Operation.Buffer.OffsetCurveBuilder offsetBuilder = new NetTopologySuite.Operation.Buffer.OffsetCurveBuilder(geom.Factory.PrecisionModel, bufferParameters);
    NetTopologySuite.Geometries.Coordinate[] curvePts = offsetBuilder.GetLineCurve(geom.Coordinates, distance);

    // 3) Turn the 1-sided buffer curve back to a geometry
    return geom.Factory.CreateLineString(curvePts);
  }

  /// <summary>
  /// Finds the circle through three points from the intersection of the perpendicular bisectors of
  /// p1p2 and p2p3, writing the center to xc and yc and the squared radius to r. It returns false
  /// when the points are treated as collinear: all three y values equal within 0.000001, or both
  /// bisector slopes equal.
  /// </summary>
  public static bool circum(double x1, double y1, double x2, double y2, double x3, double y3, ref double xc, ref double yc, ref double r) {
    // CALCULA O CENTRO E O QUADRADO DO RAIO DA CIRCUNFERÊNCIA QUE PASSA POR TRÊS PONTOS
    bool d_line = true;
    double ma, mb;

    // For a false result the center is set to p1. r is overwritten at the end in every branch, so
    // it ends as the squared distance from p2 to p1, not 1e+12.
    if (Math.Abs(y1 - y2) < 0.000001 && Math.Abs(y2 - y3) < 0.000001) {
      d_line = false;
      xc = x1;
      yc = y1;
      r = 1e+12;
    }

    else if (Math.Abs(y2 - y1) < 0.000001) {
      // When p1 and p2 share a y value, their bisector is the vertical line x = (x1+x2)/2, so only
      // p2p3's bisector slope is needed. Example: (0,0),(2,0),(0,2) give mb=1, xc=1, yc=1 and r=2.
      mb = -(x3 - x2) / (y3 - y2);
      double mid_xb = (x2 + x3) / 2.0;
      double mid_yb = (y2 + y3) / 2.0;
      xc = (x2 + x1) / 2.0;
      yc = mb * (xc - mid_xb) + mid_yb;
    }

    else if (Math.Abs(y3 - y2) < 0.000001) {
      // Mirror case: p2p3 is horizontal, so its bisector is vertical at (x2+x3)/2 and p1p2's
      // bisector slope gives yc.
      ma = -(x2 - x1) / (y2 - y1);
      double mid_xa = (x1 + x2) / 2.0;
      double mid_ya = (y1 + y2) / 2.0;
      xc = (x3 + x2) / 2.0;
      yc = ma * (xc - mid_xa) + mid_ya;
    }

    else {
      // ma and mb are the negative reciprocals of the chord slopes, that is, the bisector slopes;
      // a vertical chord with equal x values gives a bisector slope of zero here.
      ma = -(x2 - x1) / (y2 - y1);
      mb = -(x3 - x2) / (y3 - y2);
      if (Math.Abs(ma - mb) < 0.000001) {
        d_line = false;
        xc = x1;
        yc = y1;
        r = 1e+12;
      }

      else {
        double mid_xa = (x1 + x2) / 2.0, mid_xb = (x2 + x3) / 2.0;
        double mid_ya = (y1 + y2) / 2.0, mid_yb = (y2 + y3) / 2.0;
        // Solving ma(x - mid_xa) + mid_ya = mb(x - mid_xb) + mid_yb for x gives this expression.
        xc = (ma * mid_xa - mb * mid_xb + mid_yb - mid_ya) / (ma - mb);
        yc = ma * (xc - mid_xa) + mid_ya;
      }
    }
    // The squared radius is measured from p2, which lies on the circle in each non-collinear case.
    double nx = x2 - xc;
    double ny = y2 - yc;
    r = nx * nx + ny * ny;
    return d_line;
  }
  /// <summary>
  /// Same computation as PolarPoint, with radians from the positive X axis. Example: from (0,0),
  /// angle 0 and distance 5 give (5,0).
  /// </summary>
  public static NetTopologySuite.Geometries.Coordinate PolarPoints(NetTopologySuite.Geometries.Coordinate pPt, double dAng, double dDis) {
    return new NetTopologySuite.Geometries.Coordinate(
            pPt.X + dDis * Math.Cos(dAng),
            pPt.Y + dDis * Math.Sin(dAng)
        );
  }
}

}

/*
 * Merges lists of coordinates into longer polylines with NetTopologySuite's LineMerger, and
 * resamples point sequences by cubic interpolation or at even spacing along a line. The merge
 * comes in three forms: plain, averaged length, and one that first adds short bridge segments
 * between nearby line ends. AE_STATISTICS turns counts, lengths, field polygons and machine
 * settings into a formatted planting report in a RichTextBox. Each piece of text goes through
 * AE_REPORT_LINE, which also appends it to the shared LTABELA_STATS list, so AE_STATISTICS resets
 * that list before writing. AE_DEFAULT_STATISTICS saves eleven numeric control values to a
 * settings file as one line.
 */
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Data.Odbc;
using System.Windows.Forms;
using NetTopologySuite.Operation.Linemerge;
using System.IO;
using NetTopologySuite.Operation.Union;

namespace AGE
{
    public partial class AGENGINE
    {

        #region Geometries

        /// <summary>
        /// Builds a LineString from each coordinate list, hands them all to one LineMerger and
        /// returns the merged sequences as coordinate lists. Lines that meet end to end are joined
        /// into one. An empty input, or one with no list of two or more points, returns an empty
        /// list.
        /// </summary>
        public static List<List<Coordinate>> AGK_JOIN_LINES_SIMPLE(List<List<Coordinate>> LCOORDS)
        {

            var LSPLITTED = new List<List<Coordinate>>();

            if (LCOORDS.Count > 0)
            {

                var LLINES = new List<LineString>();

                foreach (var L in LCOORDS)
                {
                    // A list with fewer than two coordinates would not form a valid LineString, so
                    // it is dropped rather than passed to the merger.
                    if (L.Count > 1)
                    {
                        var LINE = new LineString(L.ToArray());
                        LLINES.Add(LINE);
                    }
                }

                var MERGER = new LineMerger();

                MERGER.Add(LLINES);

                // The merger joins lines only through nodes where exactly two line ends meet, so
                // ends shared by three or more lines stay as separate results.
                var L_SELECTED_COORDS = MERGER.GetMergedLineStrings();
                foreach (var ls in L_SELECTED_COORDS)
                {
                    LSPLITTED.Add(ls.Coordinates.ToList());
                }
            }

            return LSPLITTED;

        }
        /// <summary>
        /// Runs the same merge as AGK_JOIN_LINES_SIMPLE and returns the total merged length divided
        /// by the number of merged lines. Example: (0,0)-(10,0), (10,0)-(20,0) and (0,5)-(0,15)
        /// merge into lines of length 20 and 10, so the result is 30 / 2 = 15.
        /// </summary>
        public static double AGK_JOIN_LINES_AVG(List<List<Coordinate>> LCOORDS)
        {

            double retorno = 0;
            double qtde = 0;
            double comp = 0;

            var LSPLITTED = new List<List<Coordinate>>();
            if (LCOORDS.Count > 0)
            {
                var LLINES = new List<LineString>();
                foreach (var L in LCOORDS)
                {
                    if (L.Count > 1)
                    {
                        var LINE = new LineString(L.ToArray());
                        LLINES.Add(LINE);
                    }
                }

                var MERGER = new LineMerger();

                MERGER.Add(LLINES);

                var L_SELECTED_COORDS = MERGER.GetMergedLineStrings();
                foreach(var item in L_SELECTED_COORDS)
                {
                    LSPLITTED.Add(item.Coordinates.ToList());
                }

            }
            qtde = LSPLITTED.Count;
            // AE_LENGTH_FEATURES measures the merged lines, so lengths are in the coordinates' own
            // units.
            comp = AE_LENGTH_FEATURES(LSPLITTED);
            // With no merged lines the method returns 0 instead of dividing by a zero count, which
            // would give NaN.
            if (qtde == 0) { retorno = 0; }
            else
            {
                retorno = comp / qtde;
            }
            return retorno;
        }
        /// <summary>
        /// Closes small gaps before merging: each line end is paired greedily with the nearest end
        /// of another line lying closer than MAXSP. A two-point bridge is added for each pair, and
        /// the originals plus the bridges go through LineMerger. Returns the merged lines and the
        /// distinct handles of every line that got a bridge. LHANDLES is read at the same index as
        /// LCOORDS, so it needs at least as many entries, and each coordinate list is used without
        /// the two-point check done in the other join methods.
        /// </summary>
        public static (List<List<Coordinate>> lCoordinates, List<String> newJoinedHands) AGK_JOIN_LINES_SPACE
            (List<List<Coordinate>> LCOORDS, List<String> LHANDLES, double MAXSP)
        {

            List<List<Coordinate>> LSPLITTED = new List<List<Coordinate>>();
            List<String> LNEWJOINEDHANDS = new List<string>();
            // Holds two nodes per input line, its start and its end, at indices 2i and 2i+1.
            var List_AGENGINE_NODES = new List<NODES>();
            var LLINES = new List<LineString>();
            for (int i = 0; i < LCOORDS.Count; i++)
            {

                var TMP_LSTR = new LineString(LCOORDS[i].ToArray());
                LLINES.Add(TMP_LSTR);
                // The hash code tags both ends of the same line, so a line is never bridged to
                // itself; CODE 0 is later used as the "already bridged" mark.
                int TMP_CODE = TMP_LSTR.GetHashCode();

                var TMP_IN = TMP_LSTR.Coordinates[0];
                var TMP_END = TMP_LSTR.Coordinates.Last();
                var ND1 = new NODES();
                ND1.CODE = TMP_CODE;
                ND1.COORD = TMP_IN;
                ND1.HANDLE = LHANDLES[i];

                List_AGENGINE_NODES.Add(ND1);

                var ND2 = new NODES();
                ND2.CODE = TMP_CODE;
                ND2.COORD = TMP_END;
                ND2.HANDLE = LHANDLES[i];
                List_AGENGINE_NODES.Add(ND2);
            }

            // Pairing follows list order, not the best overall match. Example with MAXSP 5: ends
            // at (0,0), (3,0) and (1,0) on three lines; the node at (0,0) takes (1,0), and (3,0)
            // then finds no free partner.
            for (int i = 0; i < List_AGENGINE_NODES.Count; i++)
            {
                // A node already bridged as a partner takes no second bridge.
                if (List_AGENGINE_NODES[i].CODE == 0) continue;

                double valorMenor = double.MaxValue;
                int indiceMenor = -1;

                for (int j = 0; j < List_AGENGINE_NODES.Count; j++)
                {
                    // Skips ends that already took part in a bridge.
                    if (List_AGENGINE_NODES[j].CODE != 0)
                    {
                        if (List_AGENGINE_NODES[i].CODE != List_AGENGINE_NODES[j].CODE)
                        {
                            var TMP_DIST = List_AGENGINE_NODES[i].COORD.Distance(List_AGENGINE_NODES[j].COORD);
                            // The test is strict, so a gap of exactly MAXSP is not bridged, and a
                            // MAXSP of zero or less makes no bridges at all.
                            if (TMP_DIST < MAXSP)
                            {

                                if (TMP_DIST < valorMenor)
                                {
                                    valorMenor = TMP_DIST;
                                    indiceMenor = j;
                                }

                            }
                        }

                    }
                }

                // An index of -1 means no free end of another line lay within MAXSP.
                if (indiceMenor != -1)
                {
                    // Both ends are zeroed so neither receives a second bridge. These writes go
                    // through the list indexer, which works because NODES is a reference type.
                    List_AGENGINE_NODES[indiceMenor].CODE = 0;
                    List_AGENGINE_NODES[i].CODE = 0;
                    // The bridge shares exact coordinates with both ends, so the merger can chain
                    // line, bridge and line when those ends have no other lines meeting there.
                    LLINES.Add(new LineString(new Coordinate[] { List_AGENGINE_NODES[i].COORD, List_AGENGINE_NODES[indiceMenor].COORD }));
                    // The Contains checks keep each handle once, even when both ends of a line get
                    // bridges.
                    if (!LNEWJOINEDHANDS.Contains(List_AGENGINE_NODES[i].HANDLE))
                    {
                        LNEWJOINEDHANDS.Add(List_AGENGINE_NODES[i].HANDLE);
                    }

                    if (!LNEWJOINEDHANDS.Contains(List_AGENGINE_NODES[indiceMenor].HANDLE))
                    {
                        LNEWJOINEDHANDS.Add(List_AGENGINE_NODES[indiceMenor].HANDLE);
                    }
                }
            }

            // The merger sees the original lines plus all bridges added above.
            var MERGER = new LineMerger();

            MERGER.Add(LLINES);

            var L_SELECTED_COORDS = MERGER.GetMergedLineStrings();
            foreach (var ls in L_SELECTED_COORDS)
            {
                LSPLITTED.Add(ls.Coordinates.ToList());
            }

            return (LSPLITTED, LNEWJOINEDHANDS);
        }
        /// <summary>
        /// Samples a smoothed path through PONTOS: for each pair of neighbouring points it calls
        /// CubicInterpolate at parameters 0 and 0.5, using the points before and after as the outer
        /// two of four inputs. The point after the last segment start is not emitted, since the
        /// inner loop stops before 1.0. Example with 3 points: i=0 uses indices 0,0,1,2 and i=1
        /// uses 0,1,2,2, giving 4 output points; fewer than two input points give an empty list.
        /// </summary>
        public static List<Coordinate> AGK_SPL_BY_POINTS(List<Coordinate> PONTOS)
        {
            var retorno = new List<Coordinate>();

            var retCordX = 0.0;
            var retCordY = 0.0;

            for (var i = 0; i < PONTOS.Count - 1; i++)
            {
                try
                {
                    var a0 = i - 1;
                    // At the first segment there is no point before, so index 0 is repeated.
                    if (i - 1 < 0) { a0 = 0; }
                    var a1 = i;
                    var a2 = i + 1;
                    var a3 = i + 2;
                    // At the last segment there is no point after, so the last index is repeated.
                    if (i + 2 > PONTOS.Count - 1)
                    { a3 = PONTOS.Count - 1; }
                    for (var j = 0.0; j < 1.0; j += 0.5)
                    {

                        retCordX = CubicInterpolate(PONTOS[a0].X, PONTOS[a1].X, PONTOS[a2].X, PONTOS[a3].X, j);
                        retCordY = CubicInterpolate(PONTOS[a0].Y, PONTOS[a1].Y, PONTOS[a2].Y, PONTOS[a3].Y, j);
                        retorno.Add(new Coordinate(retCordX, retCordY));
                    }
                }
                catch (Exception ex)
                {
                    // The error is kept in the shared _exception field and the loop carries on, so
                    // that segment contributes no further points.
                    _exception = ex;                 
                }
            }
            return retorno;
        }
        /// <summary>
        /// Returns points spaced evenly along the line through LPTS, always including its first and
        /// last coordinate. SPC is first shrunk to divide the length into a whole number of equal
        /// steps. Example: length 10 and SPC 3 give Truncate(3.33) = 3 steps of 3.333, so points at
        /// 0, 3.333, 6.667 and the end.
        /// </summary>
        public static List<Coordinate> AGK_CURVE_SAMPLE(List<Coordinate> LPTS, double SPC)
        {
            var LN = new LineString(LPTS.ToArray());
            double LTOTAL = LN.Length;
            // When SPC exceeds the total length, the step count truncates to 0 and SPC becomes
            // infinite, so the loop adds nothing and only the two end points are returned.
            SPC = LTOTAL / (Math.Truncate(LTOTAL / SPC));
            var RETORNO = new List<Coordinate>();
            RETORNO.Add(LPTS[0]);
            for (var t = SPC; t < LTOTAL; t += SPC)
            {
                // AGE_POINTATDIST gives the point at distance t along LPTS; repeated coordinates
                // are added only once.
                var TMP_CORD = AGE_POINTATDIST(LPTS, t);
                if (!RETORNO.Contains(TMP_CORD))
                {
                    RETORNO.Add(TMP_CORD);
                }

            }
            if (!RETORNO.Contains(LPTS.Last()))
            {
                RETORNO.Add(LPTS.Last());
            }
            return RETORNO;
        }


        #endregion
        #region Statistics
        /// <summary>
        /// Sums the LineString lengths of all lists, in coordinate units; an empty list gives 0.
        /// </summary>
        public static double AE_LENGTH_FEATURES(List<List<Coordinate>> LCOORDS)
        {
            double LEN = 0;
            foreach (var L in LCOORDS)
            {
                var LSTR = new LineString(L.ToArray());
                LEN += LSTR.Length;
            }
            return LEN;
        }
        /// <summary>
        /// Rebuilds the report from scratch. It covers counts, lengths and averages for guide
        /// lines, optimized lines, croplines and point rows; estimated manoeuvre and travel times;
        /// fuel; field, carreadores and terrace areas; and the seed weight and refills needed.
        /// Lengths are printed as metres and areas are converted from square metres to hectares.
        /// </summary>
        public static void AE_STATISTICS(RichTextBox RTB, double NUM_POINTROWS, double LEN_POINTROWS, double NUM_GUIDELINES, double LEN_GUIDELINES, double NUM_CROPLINES,
                    double LEN_CROPLINES, double NUM_OPTIMIZEDS, double LEN_OPTIMIZEDS, double NUM_TERRACES, double LEN_TERRACES, List<MultiPolygon> POL_FIELDS,
                    List<LineString> LST_TERRACES, double VMED, double CONSUMO_MEDIO, double LARG_TERRACOS, double LARG_CARREADORES, double G_DENSIDADE, double G_GERMINATIVO, double G_ESPACAMENTO,
                    double G_CAPACIDADE, double G_PESO1000, double G_TEMPORECARGA)
        {

            RTB.Clear();
            // Must be reset before the first AE_REPORT_LINE call, which appends every printed text
            // to this list.
            LTABELA_STATS = new List<string>();

            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_009")); //"\r\nESTATÍSTICAS DE PLANTIO\r\n"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Bold, AGK_Translation_Loader.I18n.TXT("@AGENGINE_010"));   //""Linhas Guia""
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_011")); //"Número: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, NUM_GUIDELINES.ToString("0") + AGK_Translation_Loader.I18n.TXT("@AGENGINE_012"));
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_013")); //"Comprimento: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, LEN_GUIDELINES.ToString("0.00") + " m");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_014")); //"Comprimento Médio: "
            // Each average falls back to 0 when its count is 0.
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, (NUM_GUIDELINES > 0 ? LEN_GUIDELINES / NUM_GUIDELINES : 0).ToString("0.00") + " m");


            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Bold, AGK_Translation_Loader.I18n.TXT("@AGENGINE_015")); //"Linhas Otimizadas"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_011")); //"Número: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, NUM_OPTIMIZEDS.ToString("0") + AGK_Translation_Loader.I18n.TXT("@AGENGINE_012"));
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_013")); //"Comprimento: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, LEN_OPTIMIZEDS.ToString("0.00") + " m");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_014")); //"Comprimento Médio: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, (NUM_OPTIMIZEDS > 0 ? LEN_OPTIMIZEDS / NUM_OPTIMIZEDS : 0).ToString("0.00") + " m");


            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_016")); //"Carreadores"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_011")); //"Número: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, NUM_CROPLINES.ToString("0") + AGK_Translation_Loader.I18n.TXT("@AGENGINE_012"));
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_013")); //"Comprimento: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, LEN_CROPLINES.ToString("0.00") + " m");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_014")); //"Comprimento Médio: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, (NUM_CROPLINES > 0 ? LEN_CROPLINES / NUM_CROPLINES : 0).ToString("0.00") + " m");

            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_033")); //"Linhas de Plantio"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_011")); //"Número: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, NUM_POINTROWS.ToString("0") + AGK_Translation_Loader.I18n.TXT("@AGENGINE_012"));
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_013")); //"Comprimento: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, LEN_POINTROWS.ToString("0.00") + " m");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_014")); //"Comprimento Médio: " 
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, (NUM_POINTROWS > 0 ? LEN_POINTROWS / NUM_POINTROWS : 0).ToString("0.00") + " m");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_034")); //"% de Linhas Guia Otimizadas: "
            // This ratio has no zero check like the averages have: with LEN_GUIDELINES at 0 the
            // printed value is not a finite number. Example: 1500 over 2000 gives 75.00%.
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Bold, ((LEN_POINTROWS / LEN_GUIDELINES) * 100).ToString("0.00") + "%");

            //Tempo de Manobra + tempo de deslocamento

            var TMP_TMANOBRA_GUIDELINE = NUM_GUIDELINES * 80 / 3600;
            // Each count is multiplied by a fixed 80 and divided by 3600 to give hours. Whole
            // hours are the truncated value and minutes are the truncated fraction times 60.
            // Example: 100 lines give 2.222, shown as 2 h 13 min.
            var TEMPO_MANOBRA_GUIDELINE_H = Math.Truncate(TMP_TMANOBRA_GUIDELINE);
            var TEMPO_MANOBRA_GUIDELINE_MIN = Math.Truncate((TMP_TMANOBRA_GUIDELINE - TEMPO_MANOBRA_GUIDELINE_H) * 60);

            var TMP_TMANOBRA_OPTIMIZED = NUM_OPTIMIZEDS * 80 / 3600;
            var TEMPO_MANOBRA_OPTIMIZED_H = Math.Truncate(TMP_TMANOBRA_OPTIMIZED);
            var TEMPO_MANOBRA_OPTIMIZED_MIN = Math.Truncate((TMP_TMANOBRA_OPTIMIZED - TEMPO_MANOBRA_OPTIMIZED_H) * 60);

            // Length / 1000 divided by VMED gives hours. Example: 12000 m at VMED 6 gives 2 h 0
            // min; a VMED of 0 gives an infinite time.
            var TMP_TDESLOCAMENTO_GUIDELINE_H = ((LEN_GUIDELINES / 1000) / (VMED));
            var TEMPO_DESLOCAMENTO_GUIDELINE_H = Math.Truncate((TMP_TDESLOCAMENTO_GUIDELINE_H));
            var TEMPO_DESLOCAMENTO_GUIDELINE_MIN = Math.Truncate((TMP_TDESLOCAMENTO_GUIDELINE_H - TEMPO_DESLOCAMENTO_GUIDELINE_H) * 60);

            var TMP_TDESLOCAMENTO_OPTIMIZED_H = ((LEN_OPTIMIZEDS / 1000) / (VMED));
            var TEMPO_DESLOCAMENTO_OPTIMIZED_H = Math.Truncate((TMP_TDESLOCAMENTO_OPTIMIZED_H));
            var TEMPO_DESLOCAMENTO_OPTIMIZED_MIN = Math.Truncate((TMP_TDESLOCAMENTO_OPTIMIZED_H - TEMPO_DESLOCAMENTO_OPTIMIZED_H) * 60);

            // Totals add the unrounded hours, so the total can exceed the sum of the shown parts.
            // Example: 0.5083 h plus 0.5083 h shows 30 min twice but a total of 1 h 1 min.
            var TMP_TTOTAL_GUIDELINE = TMP_TMANOBRA_GUIDELINE + TMP_TDESLOCAMENTO_GUIDELINE_H;
            var TEMPO_TOTAL_GUIDELINE_H = Math.Truncate(TMP_TTOTAL_GUIDELINE);
            var TEMPO_TOTAL_GUIDELINE_MIN = Math.Truncate((TMP_TTOTAL_GUIDELINE - TEMPO_TOTAL_GUIDELINE_H) * 60);

            var TMP_TTOTAL_OPTIMIZED = TMP_TMANOBRA_OPTIMIZED + TMP_TDESLOCAMENTO_OPTIMIZED_H;
            var TEMPO_TOTAL_OPTIMIZED_H = Math.Truncate(TMP_TTOTAL_OPTIMIZED);
            var TEMPO_TOTAL_OPTIMIZED_MIN = Math.Truncate((TMP_TTOTAL_OPTIMIZED - TEMPO_TOTAL_OPTIMIZED_H) * 60);

            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_017")); //"TEMPO ESTIMADO"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Bold, AGK_Translation_Loader.I18n.TXT("@AGENGINE_010")); //"Linhas Guia"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_018") + TEMPO_MANOBRA_GUIDELINE_H.ToString("0") + " h " + TEMPO_MANOBRA_GUIDELINE_MIN.ToString("0") + " min "); //"Manobra: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_019") + "\t" + TEMPO_DESLOCAMENTO_GUIDELINE_H.ToString("0") + " h " + TEMPO_DESLOCAMENTO_GUIDELINE_MIN.ToString("0") + " min "); //"Deslocamento: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_020") + TEMPO_TOTAL_GUIDELINE_H.ToString("0") + " h " + TEMPO_TOTAL_GUIDELINE_MIN.ToString("0") + " min ");//"Total: "

            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Bold, AGK_Translation_Loader.I18n.TXT("@AGENGINE_015")); //"Linhas Otimizadas"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_018") + TEMPO_MANOBRA_OPTIMIZED_H.ToString("0") + " h " + TEMPO_MANOBRA_OPTIMIZED_MIN.ToString("0") + " min "); //"Manobra: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_019") + "\t" + TEMPO_DESLOCAMENTO_OPTIMIZED_H.ToString("0") + " h " + TEMPO_DESLOCAMENTO_OPTIMIZED_MIN.ToString("0") + " min "); //"Deslocamento: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_020") + TEMPO_TOTAL_OPTIMIZED_H.ToString("0") + " h " + TEMPO_TOTAL_OPTIMIZED_MIN.ToString("0") + " min ");//"Total: "


            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_021")); //"CONSUMO MÉDIO ESTIMADO"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_010")); //"Linhas Guia"
            // Fuel is manoeuvre hours times CONSUMO_MEDIO; travel time is not included.
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, (NUM_GUIDELINES * 80 / 3600 * CONSUMO_MEDIO).ToString("0.00") + AGK_Translation_Loader.I18n.TXT("@AGENGINE_022")); //" L de Combustível"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_015")); //"Linhas Otimizadas"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, (NUM_OPTIMIZEDS * 80 / 3600 * CONSUMO_MEDIO).ToString("0.00") + AGK_Translation_Loader.I18n.TXT("@AGENGINE_022")); //" L de Combustível"

            double VAR_AREA = 0;
            double VAR_AREA_CARREADORES = 0;
            double VAR_AREA_CULT_TOLERADA = 0;

            // With no field polygons all three areas stay 0.
            if (POL_FIELDS.Count > 0)
            {
                //Carreadores


                foreach (var FIELD in POL_FIELDS)
                {
                    VAR_AREA += FIELD.Area;
                }
                // Growing every field by LARG_CARREADORES, uniting them and shrinking back by the
                // same width fills gaps narrower than about twice that width. The area gained over
                // the summed field areas is the carreadores area. Example: two 100 m squares 6 m
                // apart with width 4 gain roughly the 6 x 100 = 600 m2 strip between them.
                Geometry TMP_GEO = POL_FIELDS[0].Buffer(LARG_CARREADORES);
                for (int i = 1; i < POL_FIELDS.Count; i++)
                {
                    TMP_GEO = TMP_GEO.Union(POL_FIELDS[i].Buffer(LARG_CARREADORES));
                }
                TMP_GEO = TMP_GEO.Buffer(-LARG_CARREADORES);

                VAR_AREA_CARREADORES = TMP_GEO.Area - VAR_AREA;

                //COM CULTURA TOLERADA
                TMP_GEO = POL_FIELDS[0];
                for (int i = 1; i < POL_FIELDS.Count; i++)
                {
                    TMP_GEO = TMP_GEO.Union(POL_FIELDS[i]);
                }

                // Buffering a terrace line by LARG_TERRACOS cuts a strip twice that width with
                // rounded ends from the united fields. The area removed is reported as
                // tolerated-crop area. Example: a 100 m terrace inside a field with width 2
                // removes about 400 m2 plus its end caps.
                for (int i = 0; i < LST_TERRACES.Count; i++)
                {
                    TMP_GEO = TMP_GEO.Difference(LST_TERRACES[i].Buffer(LARG_TERRACOS));
                }
                VAR_AREA_CULT_TOLERADA = VAR_AREA - TMP_GEO.Area;

            }




            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_023")); //"ÁREA TOTAL"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_024")); //"Área do Talhão: "
            // Square metres divided by 10000 give hectares.
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, (VAR_AREA / 10000).ToString("0.0000") + " ha");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_025")); //"Área Usada de Carreadores: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, (VAR_AREA_CARREADORES / 10000).ToString("0.0000") + " ha");
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_026")); //"Área Tolerada de Cultura: "
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, (VAR_AREA_CULT_TOLERADA / 10000).ToString("0.0000") + " ha");



            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Arial Black", 12, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_027")); //"NECESSIDADE"
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_028")); //"Sementes Utilizadas: "
            // Crop-line length times G_ESPACAMENTO / 10000, scaled up by 100 / G_GERMINATIVO and
            // times G_DENSIDADE. Example: 0.5 x 20000 / 10000 = 1, times 100/80 = 1.25, times 12
            // gives 15 seeds.
            var TOTAL_SEMENTES = G_ESPACAMENTO * LEN_CROPLINES / 10000 * (100 / G_GERMINATIVO) * G_DENSIDADE;
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, TOTAL_SEMENTES.ToString("0"));

            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_029")); //"Peso de Sementes: "
            //peso por semente
            //Dividir por 1000 e multiplicar pelo peso de 1000

            var TOTAL_SEMENTES_KG = (TOTAL_SEMENTES / 1000) * (G_PESO1000 / 1000);
            // Seeds in thousands times G_PESO1000, with the second division by 1000 rescaling to
            // the kg printed. Example: 15000 seeds with G_PESO1000 400 give 15 x 0.4 = 6.00 kg.
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, TOTAL_SEMENTES_KG.ToString("0.00") + " kg");

            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_030")); //"N° de Recargas: "
            // The truncated quotient plus one counts a refill even when the weight is an exact
            // multiple of capacity. Example: 6 kg at capacity 3 gives 3 refills; at capacity 4 it
            // gives 2.
            var TOTAL_RECARGAS = (Math.Truncate(TOTAL_SEMENTES_KG / G_CAPACIDADE) + 1);
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, TOTAL_RECARGAS.ToString("0"));
            AE_REPORT_LINE(RTB, System.Drawing.Color.Blue, "Arial", 10, System.Drawing.FontStyle.Regular, AGK_Translation_Loader.I18n.TXT("@AGENGINE_031")); //"Tempo Gasto em Recargas: "

            // G_TEMPORECARGA is multiplied by 60 to get seconds and then split into hours and
            // minutes. Example: 3 refills at 5 give 900 s, shown as 0 h 15 min.
            var TOTAL_RECARGAS_SEG = TOTAL_RECARGAS * G_TEMPORECARGA * 60;
            var TOTAL_RECARGAS_H = Math.Truncate(TOTAL_RECARGAS_SEG / 3600);
            var TOTAL_RECARGAS_MIN2 = Math.Truncate((TOTAL_RECARGAS_SEG / 3600 - TOTAL_RECARGAS_H) * 60);
            AE_REPORT_LINE(RTB, System.Drawing.Color.Black, "Courier New", 10, System.Drawing.FontStyle.Regular, TOTAL_RECARGAS_H.ToString("0") + " h " + TOTAL_RECARGAS_MIN2.ToString("0") + " min");

        }
        /// <summary>
        /// Sets the selection font and colour before AppendText so that the appended text takes
        /// this formatting. It then records the same text in LTABELA_STATS, which must already
        /// exist before this is called.
        /// </summary>
        public static void AE_REPORT_LINE(RichTextBox RTB, System.Drawing.Color COLOR, string FONT, int SIZE, System.Drawing.FontStyle STYLE, string TEXT)
        {
            RTB.SelectionFont = new System.Drawing.Font(FONT, SIZE, STYLE);
            RTB.SelectionColor = COLOR;
            RTB.AppendText(TEXT);
            LTABELA_STATS.Add(TEXT);
        }
        /// <summary>
        /// Saves the eleven values as one semicolon-separated line in this fixed order, which is
        /// the file layout. "0.00" is written with INVARIANT, so the decimal mark is always a point.
        /// </summary>
        public static void AE_DEFAULT_STATISTICS(
            NumericUpDown nrTempoManobra,
            NumericUpDown nrVelocidadeMedia,
            NumericUpDown nrConsumoMedio,
            NumericUpDown nrLarguraTerracos,
            NumericUpDown nrLargMaximaCar,
            NumericUpDown nrDensidadeDesejada,
            NumericUpDown nrPoderGerminativo,
            NumericUpDown nrEntreLinhas,
            NumericUpDown nrCapMaquina,
            NumericUpDown nrPesoPor1000,
            NumericUpDown nrTempoRecarga)
        {

            var tmpSTS = "";
            tmpSTS += nrTempoManobra.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrVelocidadeMedia.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrConsumoMedio.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrLarguraTerracos.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrLargMaximaCar.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrDensidadeDesejada.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrPoderGerminativo.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrEntreLinhas.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrCapMaquina.Value.ToString("0.00", INVARIANT) + ";";
            tmpSTS += nrPesoPor1000.Value.ToString("0.00", INVARIANT) + ";";
            // The last value has no trailing separator, so the line splits into exactly eleven
            // fields.
            tmpSTS += nrTempoRecarga.Value.ToString("0.00", INVARIANT);

            // StreamWriter with only a path overwrites the file, so it holds just the latest
            // settings line.
            using (StreamWriter sw = new StreamWriter(@"c:\examplevendor\agengine\config\sts\DEFAULT.STS"))
            {
                sw.WriteLine(tmpSTS);
                sw.Close();
                // The confirmation appears only after Close has flushed the line to the file.
                MessageBox.Show(AGK_Translation_Loader.I18n.TXT("@AGENGINE_008"));
            }
        }


        #endregion

    }
}

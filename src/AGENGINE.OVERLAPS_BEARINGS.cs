/*
 * Geometry routines built on NetTopologySuite coordinates, most shaped for drawing output. They
 * find where pairs of lines run close together, total polygon areas and their pairwise overlaps,
 * and build grid lines with text labels. They also extend or split lines, write vertex and side
 * tables with bearings, buffer points, lines and polygons, and place a length label beyond a line
 * end. All the methods are static, and the only outside state they read is
 * COORDINATES.AE_EPSG_CODE, used when the vertex table converts points. AGE_VERTICES_TABLE calls
 * AGE_BEARING_AZIMUTH for each side of the ring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using RestSharp;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index;
using NetTopologySuite.Index.Strtree;
using NetTopologySuite.LinearReferencing;
using Microsoft.Win32;
using NetTopologySuite.Geometries.Prepared;

namespace AGE
{
    public partial class AGENGINE
    {

        /// <summary>
        /// Compares every pair of lines (i, ii) with i &lt; ii, so n lines give n(n-1)/2 tests, and
        /// returns one two-element entry per close-running stretch: the piece of line i, then the
        /// piece of line ii. Each line needs at least two coordinates, because its middle segment
        /// is read at Count/2 - 1.
        /// </summary>
        public static List<List<List<Coordinate>>> AGE_PROCESSA(List<List<Coordinate>> LINHAS, double DIST)
        {
            List<List<List<Coordinate>>> RET = new List<List<List<Coordinate>>>();
            // Shows a progress form while the pairs are built and closes it before returning. The
            // bar's Maximum is LINHAS.Count and its value runs from 0 to Count - 1.
            PROGRESS FPROG = new PROGRESS();
            FPROG.Show();
            FPROG.andamento.BackColor = System.Drawing.Color.White;
            FPROG.andamento.Style = ProgressBarStyle.Continuous;
            FPROG.andamento.Maximum = LINHAS.Count;
            FPROG.andamento.Minimum = 0;
            FPROG.andamento.Value = 0;
            FPROG.txtAndamento.Text = "MONTANDO PARES...";
            FPROG.txtAndamento.Refresh();
            //PROCURA SOBREPOSIÇÃO LINHAS
            for (int i = 0; i < LINHAS.Count; i++)
            {
                FPROG.andamento.Value = i;
                LineString LNOF1=new LineString(LINHAS[i].ToArray());
                //DETERMINA O ANGULO DO SEGMENTO DO MEIO DA LINHA
                Coordinate C1 = LINHAS[i][LINHAS[i].Count/2];
                // The middle segment joins the vertices at Count/2 - 1 and Count/2. For five
                // vertices these are indices 1 and 2, and for four they are 1 and 2 as well.
                Coordinate C2 = LINHAS[i][LINHAS[i].Count / 2 - 1];
                double angulo = angpts(C1, C2);
                //DETERMINA A LINHA PERPENDICULAR AO SEGMENTO DO MEIO DA LINHA
                Coordinate C3 = new Coordinate((C1.X + C2.X) / 2, (C1.Y + C2.Y) / 2);
                // Two points taken at angulo plus and minus 90 degrees from the segment's
                // midpoint, each with DIST, form a crossing line. Line i's crossing line is built
                // once and reused for every later ii.
                Coordinate CP1 = PolarPoint(C3, angulo + Math.PI / 2, DIST);
                Coordinate CP2 = PolarPoint(C3, angulo - Math.PI / 2, DIST);
                LineString LNOFR1 = new LineString(new List<Coordinate> { CP1, CP2 }.ToArray());
                //VERIFICA INTERSEÇÃO COM AS SEGUINTES
                for (int ii = i + 1; ii < LINHAS.Count; ii++)
                {
                    // Line ii gets its own crossing line in the same way. The pair is kept when
                    // either crossing line meets the other line.
                    LineString LOF1 = new LineString(LINHAS[ii].ToArray());
                    //PEGA O SEGMENTO DO MEIO PARA CALCULAR O ANGULO
                    C1 = LINHAS[ii][LINHAS[ii].Count / 2];
                    C2 =LINHAS[ii][LINHAS[ii].Count / 2-1];
                    angulo = angpts(C1, C2);
                    C3 = new Coordinate((C1.X+C2.X)/2, (C1.Y+C2.Y)/2);
                    CP1 = PolarPoint(C3, angulo + Math.PI / 2, DIST);
                    CP2 = PolarPoint(C3, angulo - Math.PI / 2, DIST);
                    LineString LNOFR2 = new LineString(new List<Coordinate> { CP1, CP2 }.ToArray());
                    //VERIFICA INTERSEÇÃO ENTRE LINHAS E PERPENDICULARES
                    if (LNOFR1.Intersects(LOF1)||LNOFR2.Intersects(LNOF1))
                    {
                        //GERA BUFFER DAS LINHAS
                        Geometry BUF1 = LNOF1.Buffer(DIST/2);
                        // Each line is buffered by DIST/2 and the two buffers are intersected. The
                        // common area is then grown by DIST, so the clipping that follows reaches
                        // a little past where the lines actually lie close.
                        Geometry BUF2 = LOF1.Buffer(DIST/2);
                        //DETERMINA ÁREA DE INTERSEÇÃO ENTRE LINHAS
                        Geometry INT = BUF1.Intersection(BUF2);
                        INT = INT.Buffer(DIST);
                        if (INT != null)
                        {
                            for (int gg = 0; gg < INT.NumGeometries; gg++)
                            {
                                // Each part of the grown area clips both lines. When a clip comes
                                // out in several pieces, Coordinates returns all their points in
                                // one list, and a list with one point or none is dropped.
                                Geometry INT_OF = INT.GetGeometryN(gg).Intersection(LNOF1);
                                if (INT_OF != null)
                                {
                                    List<Coordinate> CLL1 = INT_OF.Coordinates.ToList();
                                    if (CLL1.Count > 1)
                                    {
                                        Geometry INT_OF2 = INT.GetGeometryN(gg).Intersection(LOF1);
                                        if (INT_OF2 != null)
                                        {
                                            List<Coordinate> CLL2 = INT_OF2.Coordinates.ToList();
                                            if (CLL2.Count > 1)
                                            {
                                                RET.Add(new List<List<Coordinate>> { CLL1, CLL2 });
                                            }
                                        }
                                    }
                                }
                            }
                           
                        }
                    }
                }


            }
            FPROG.Close();
            return (RET);
        }
       
        /// <summary>
        /// Returns the overlap parts found between every pair of polygons, the summed area of all
        /// the polygons, and the summed area of the overlap parts. The total is a plain sum, so
        /// overlapping ground counts once per polygon. An overlap shared by three polygons is
        /// counted once for each pair that holds it.
        /// </summary>
        public static (List<List<Coordinate>>, double, double) AGE_OVERLAP_APP(List<List<Coordinate>> AREAS)
        {
            List<List<Coordinate>> INT_APP = new List<List<Coordinate>>();
            double AREA = 0;
            double AREA_SOBREP = 0;
            List<Polygon> LPOLYAPP = new List<Polygon>();
            for (int i = 0; i < AREAS.Count; i++)
            {
                try
                {
                    // Rings the LinearRing or Polygon constructor rejects, such as unclosed lists,
                    // are skipped without notice and count toward neither total.
                    LinearRing LRING = new LinearRing(AREAS[i].ToArray());
                    Polygon POLYAPP = new Polygon(LRING);                    
                    LPOLYAPP.Add(POLYAPP);
                } catch
                {
                }
            }
            // The outer loop adds every polygon's area except the last, and the last is added
            // after the loop. With three polygons the loop adds 0 and 1, then 2 is added. With one
            // polygon the loop does not run and only the final addition applies.
            for (int i = 0; i < LPOLYAPP.Count - 1; i++)
            {
                AREA +=  LPOLYAPP[i].Area;
                for (int j = i + 1; j < LPOLYAPP.Count; j++)
                {
                    if (LPOLYAPP[i].Intersects(LPOLYAPP[j]))
                    {
                       
                        try
                        {
                            // Buffer(0) is applied to both polygons before the intersection. An
                            // intersection of 0.1 square units or less is ignored as a whole. Any
                            // exception skips that pair only.
                            Geometry APP_INT = LPOLYAPP[i].Buffer(0).Intersection(LPOLYAPP[j].Buffer(0));
                            if (APP_INT != null)
                            {
                                if (APP_INT.Area > 0.1)
                                {
                                    for (int ii = 0; ii < APP_INT.NumGeometries; ii++)
                                    {
                                        AREA_SOBREP += APP_INT.GetGeometryN(ii).Area;
                                        INT_APP.Add(APP_INT.GetGeometryN(ii).Coordinates.ToList());
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            if (LPOLYAPP.Count > 0)
            {
                AREA += LPOLYAPP.Last().Area;
            }
            return (INT_APP, AREA, AREA_SOBREP);
        }        
        /// <summary>
        ///  RETORNA COORDENADAS DAS LINHAS NORTE-SUL E LESTE-OESTE 
        /// </summary>
        public static (List<List<Coordinate>> COORD_EW, List<List<Coordinate>> COORD_NS, List<List<string>> TXT_EW, List<List<string>> TXT_NS) AGE_GRID_COORDS(Coordinate C1, Coordinate C2, double ESPX, double ESPY, int PRECPROJ, int PRECLL)
        {

            List<List<Coordinate>> RET_E_W = new List<List<Coordinate>>();
            List<List<Coordinate>> RET_N_S = new List<List<Coordinate>>();
            List<List<string>> RET_E_W_TXT = new List<List<string>>();
            List<List<string>> RET_N_S_TXT = new List<List<string>>();

            // LES_LIN_COORDS holds the X values of the lines returned as COORD_EW, each running
            // from the lowest to the highest Y. LN_SU_LIN_COORDS holds the Y values of the
            // COORD_NS lines.
            List<double> LES_LIN_COORDS = new List<double>();
            List<double> LN_SU_LIN_COORDS = new List<double>();
            double PXMIN = Math.Min(C1.X, C2.X);
            double PYMIN = Math.Min(C1.Y, C2.Y);
            LES_LIN_COORDS.Add(PXMIN);
            LN_SU_LIN_COORDS.Add(PYMIN);
            // Floor rounds down, also for negatives. For example, PXMIN 1250 with ESPX 100 gives X1
            // 1200, so the interior lines start at 1300; PXMIN -1250 gives -1300, so they start at
            // -1200. The exact box edges are always added as the first and last lines.
            double X1 = Math.Floor(PXMIN / ESPX) * ESPX;
            double Y1 = Math.Floor(PYMIN / ESPY) * ESPY;
            double PROX_X = X1 + ESPX;
            double PROX_Y = Y1 + ESPY;

            double PXMAX = Math.Max(C1.X, C2.X);
            double PYMAX = Math.Max(C1.Y, C2.Y);
            // ESPX and ESPY must be positive for these loops to end. The strict comparison keeps
            // the box edge from being added twice. For X from 1250 to 1530 with ESPX 100, the list
            // is 1250, 1300, 1400, 1500, 1530.
            for (double XX = PROX_X; XX < PXMAX; XX += ESPX)
            {
                LES_LIN_COORDS.Add(XX);
            }
            for (double YY = PROX_Y; YY < PYMAX; YY += ESPY)
            {
                LN_SU_LIN_COORDS.Add(YY);
            }

            LES_LIN_COORDS.Add(PXMAX);
            LN_SU_LIN_COORDS.Add(PYMAX);

            foreach (double EW in LES_LIN_COORDS)
            {
                // Both lists are built in ascending order, so Min and Max are the box edges
                // PYMIN/PYMAX or PXMIN/PXMAX. Every line therefore spans the full box.
                RET_E_W.Add(new List<Coordinate> { new Coordinate(EW, LN_SU_LIN_COORDS.Min()), new Coordinate(EW, LN_SU_LIN_COORDS.Max()) });
                // Labels use two decimals and the current culture's decimal separator.
                RET_E_W_TXT.Add(new List<string> { EW.ToString("0.00") });
            }
            foreach (double NS in LN_SU_LIN_COORDS)
            {
                RET_N_S.Add(new List<Coordinate> { new Coordinate(LES_LIN_COORDS.Min(), NS), new Coordinate(LES_LIN_COORDS.Max(), NS) });
                RET_N_S_TXT.Add(new List<string> { NS.ToString("0.00") });
            }
            return (RET_E_W, RET_N_S, RET_E_W_TXT, RET_N_S_TXT);
        }
        /// <summary>
        /// FUNÇÃO PARA ESTENDER A "LINHA" EM DETERMINADA DISTÂNCIA E NO PONTO ESCOLHIDO (PT). AUXILIA NO REBATIMENTO DAS LINHAS DE AVALIAÇÃO.
        /// </summary>
        public static List<Coordinate> AGE_EXTEND_CURVE(List<Coordinate> LINHA, double DIST, Coordinate PT)
        {
            bool EXT_INICIO = false;
            bool EXT_FIM = false;

            // A PT at exactly (0, 0) asks for both ends to be extended. Otherwise only the end
            // nearer PT is extended, and an equal distance picks the final end.
            if (PT.X == 0 && PT.Y == 0)
            {
                EXT_INICIO = true;
                EXT_FIM = true;
            }
            else if (PT.Distance(LINHA[0]) < PT.Distance(LINHA.Last()))
            {
                EXT_INICIO = true;
                EXT_FIM = false;
            }
            else
            {
                EXT_INICIO = false;
                EXT_FIM = true;
            }
            return AE_ESTENDE_CURVA2(LINHA, DIST, EXT_INICIO, EXT_FIM);
        }
        /// <summary>
        /// FUNÇÃO PARA DIVIDIR UMA LINHA EM DIVERSAS PARTES POR INTERMÉDIO DE PONTOS ESCOLHIDOS NA MESMA.
        /// </summary>
        public static List<List<Coordinate>> AGE_SPLIT_LS_BYPOINTS(List<Coordinate> LCOORDS, Coordinate[] pts)
        {

            // Only exact duplicate coordinates are removed here. Distinct points that project to
            // the same place share one cut below.
            pts = pts.ToList().Distinct().ToArray();
            List<List<Coordinate>> RET = new List<List<Coordinate>>();
            try
            {
              
                // Each point is projected onto the line as a length index, keyed in a sorted list.
                // Consecutive keys then give the pieces in order along the line.
                LineString ls = new LineString(LCOORDS.ToArray());
                LengthLocationMap locater0 = new LengthLocationMap(ls);
                LengthIndexedLine lil = new LengthIndexedLine(ls);
                ExtractLineByLocation extractor = new ExtractLineByLocation(ls);
                List<LineString> segments = new List<LineString>();
                LinearLocation loc0 = null;
                LinearLocation loc1 = null;
                SortedList<double, LinearLocation> splits = new SortedList<double, LinearLocation>();
                // Key 0 and key ls.Length are always present, so the first piece starts at the
                // line's start and the last ends at its end. On a line of length 100, points
                // projecting to 30 and 70 give keys 0, 30, 70 and 100, and three pieces.
                splits.Add(0.0, new LinearLocation(0, 0.0));
                foreach (var p in pts)
                {
                    double locIndex = lil.Project(p);
                    // A point that projects to 0, to the full length, or to the same length index
                    // as another point takes the same key, so it cuts the line only once.
                    splits[locIndex] = locater0.GetLocation(locIndex);
                }
                loc1 = new LinearLocation();
                loc1.SetToEnd(ls);
                splits[ls.Length] = loc1;
                loc0 = null;
                // Each location is paired with the one before it, so n keys produce n - 1 pieces.
                foreach (var loc in splits.Values)
                {
                    if (loc0 != null)
                        segments.Add((LineString)extractor.Extract(loc0, loc));
                    loc0 = loc;
                }
                foreach (var item in segments)
                {
                    RET.Add(item.Coordinates.ToList());
                }
                // When the line is closed (ends within 0.001) and has more than two pieces, the
                // pieces that touch the start point are joined by AGK_JOIN_LINES_2D. This keeps
                // the ring's own seam from acting as a cut. The joined result is placed after the
                // other pieces, and a single cut on a ring leaves two pieces unjoined.
                if (LCOORDS.Last().Distance(LCOORDS.First()) < .001)
                {
                    if (RET.Count > 2)
                    {
                        List<List<Coordinate>> LISTCOORD = new List<List<Coordinate>>();
                        List<List<Coordinate>> CLOSECOORD = new List<List<Coordinate>>();
                        for (int i = 0; i < RET.Count; i++)
                        {
                            // A piece is kept apart only if neither of its ends lies within 0.001
                            // of the ring's start.
                            if (RET[i].First().Distance(LCOORDS.First()) > .001 && RET[i].Last().Distance(LCOORDS.First()) > .001)
                            {
                                LISTCOORD.Add(RET[i]);
                            }
                            else
                            {
                                CLOSECOORD.Add(RET[i]);
                            }
                        }
                        List<List<Coordinate>> JOIN_LINES = AGK_JOIN_LINES_2D(CLOSECOORD);
                        LISTCOORD.AddRange(JOIN_LINES);
                        RET = LISTCOORD;
                    }
                }
            }
            catch
            { }
            // Any exception is swallowed. The result is then empty if the failure came before the
            // pieces were copied, or the unjoined pieces if it came during joining.
            return RET;
        }
        /// <summary>
        /// FUNÇÃO PARA CRIAR TABELAS DE VÉRTICES, AZIMUTE E DISTÂNCIA PARA SER USADO NA GERAÇÃO DO LAYOUT
        /// </summary>
        public static (List<Coordinate> COORD, List<List<string>> TAB_PE, List<List<string>> TAB_VER) AGE_VERTICES_TABLE(List<Coordinate> COORDS, Coordinate PT, string SEN_D)
        {
            // COORDS needs at least three vertices. Orientation 1 (clockwise ring) maps to "A" and
            // anything else maps to "H". SEN_D is compared without regard to case.
            int SENTIDO = NetTopologySuite.Algorithm.Orientation.IsCCW(COORDS.Concat(new[] { COORDS[0] }).ToArray()) ? 2 : 1;
            string SEN_DA = "H";
            if (SENTIDO == 1)
            {
                SEN_DA = "A";
            }
            // When the ring's direction differs from SEN_D, the caller's COORDS list is reversed
            // in place, not copied.
            if (SEN_DA != SEN_D.ToUpper())
            {
                COORDS.Reverse();
            }
            // Finds the vertex nearest PT. The strict comparison keeps the first one on a tie.
            int PTIRAIZ = 0; double DISTPT = double.MaxValue;
            for (int i = 0; i < COORDS.Count; i++)
            {
                Coordinate G1 = COORDS[i];
                if (G1.Distance(PT) < DISTPT)
                {
                    PTIRAIZ = i;
                    DISTPT = G1.Distance(PT);
                }
            }
            // Rotates the ring so that the nearest vertex comes first. With five vertices and
            // nearest index 3, the order becomes 3, 4, 0, 1, 2. COORDS is expected to be open,
            // without a repeated first vertex, because the closing side is added separately below.
            List<Coordinate> NEW_COORD = new List<Coordinate>();
            for (int i = PTIRAIZ; i < COORDS.Count; i++)
            {
                NEW_COORD.Add(COORDS[i]);
            }
            for (int i = 0; i < PTIRAIZ; i++)
            {
                NEW_COORD.Add(COORDS[i]);
            }
            List<List<string>> RET = new List<List<string>>();
            List<List<string>> RET_V = new List<List<string>>();
            List<string> ITENS = new List<string>();
            List<string> ITENS_V = new List<string>();
            double DEC = 0;
            double DIST = 0;
            string BEARING = ""; string AZIMUTH = "";
            List<Coordinate> XYPT = new List<Coordinate>();
            // Row i describes vertex i-1 as number i (1-based), giving its Y, X and the converted
            // point's Y and X in DMS. It also describes the side from that vertex to the next as
            // "i - i+1", with the distance, the decimal angle, the bearing text and the azimuth
            // text.
            for (int i = 1; i < NEW_COORD.Count; i++)
            {
                ITENS = new List<string>();

                ITENS_V = new List<string>();
                ITENS_V.Add(i.ToString("0"));
                ITENS_V.Add(NEW_COORD[i - 1].Y.ToString("0.00"));
                ITENS_V.Add(NEW_COORD[i - 1].X.ToString("0.00"));
                // The vertex is converted with the EPSG code stored in COORDINATES.AE_EPSG_CODE.
                XYPT = AGE_GET_LL(new List<Coordinate> { new Coordinate(NEW_COORD[i - 1].X, NEW_COORD[i - 1].Y) }, System.Convert.ToInt32(COORDINATES.AE_EPSG_CODE));
                ITENS_V.Add(AGE_DECIMAL_DMS(XYPT[0].Y));
                ITENS_V.Add(AGE_DECIMAL_DMS(XYPT[0].X));

                ITENS.Add(i.ToString("0") + " - " + (i + 1).ToString("0"));
                DIST = NEW_COORD[i - 1].Distance(NEW_COORD[i]);
                ITENS.Add(DIST.ToString("0.00"));
                var TUP_AZ_BEAR = AGE_BEARING_AZIMUTH(NEW_COORD[i - 1], NEW_COORD[i]);
                DEC = TUP_AZ_BEAR.Item1; BEARING = TUP_AZ_BEAR.Item2; AZIMUTH = TUP_AZ_BEAR.Item3;
                ITENS.Add(DEC.ToString("0.00"));
                ITENS.Add(BEARING);
                ITENS.Add(AZIMUTH);
                RET.Add(ITENS);
                RET_V.Add(ITENS_V);
            }
            //ULTIMO
            ITENS = new List<string>();
            // The last vertex gets its own row, and the closing side back to vertex 1 is labeled
            // "n - 1". Both tables therefore have as many rows as there are vertices.
            ITENS_V = new List<string>();
            ITENS_V.Add(NEW_COORD.Count.ToString("0"));
            ITENS_V.Add(NEW_COORD.Last().Y.ToString("0.00"));
            ITENS_V.Add(NEW_COORD.Last().X.ToString("0.00"));
            XYPT = AGE_GET_LL(new List<Coordinate> { new Coordinate(NEW_COORD.Last().X, NEW_COORD.Last().Y) }, System.Convert.ToInt32(COORDINATES.AE_EPSG_CODE));
            ITENS_V.Add(AGE_DECIMAL_DMS(XYPT[0].Y));
            ITENS_V.Add(AGE_DECIMAL_DMS(XYPT[0].X));
            ITENS.Add(NEW_COORD.Count.ToString("0") + " - 1");
            DIST = NEW_COORD.Last().Distance(NEW_COORD[0]);
            ITENS.Add(DIST.ToString("0.00"));
            var TUP_AZ_BEARING = AGE_BEARING_AZIMUTH(NEW_COORD.Last(), NEW_COORD[0]);
            DEC = TUP_AZ_BEARING.Item1; BEARING = TUP_AZ_BEARING.Item2; AZIMUTH = TUP_AZ_BEARING.Item3;
            ITENS.Add(DEC.ToString("0.00"));
            ITENS.Add(BEARING);
            ITENS.Add(AZIMUTH);
            RET.Add(ITENS);
            RET_V.Add(ITENS_V);
            return (NEW_COORD, RET, RET_V);
        }
        //CALCULA O BEARING/AZIMUTE A PARTIR DOS PONTOS INICIAIL E FINAL DE UMA LINHA 
        public static (double DECIMAL, string AZIMUTE, string SENTIDO) AGE_BEARING_AZIMUTH(Coordinate P1, Coordinate P2)
        {
            // The code treats this angle as counterclockwise from +X: 0 is labeled E and 90 N.
            // Negative results are moved into the range 0 to 2π.
            double BEAR_RAD = angpts(P1, P2);
            if (BEAR_RAD < 0)
            {
                BEAR_RAD = BEAR_RAD + (2 * Math.PI);
            }
            double BEAR_DEG = (BEAR_RAD / Math.PI) * 180;
            double BDEG = BEAR_DEG;
            // Exact multiples of 90 get a single letter. Other angles get a quadrant bearing
            // measured from N or S. For example, 30 gives "N" + DMS(60) + " E", 120 gives N 30 W,
            // 210 gives S 60 W, and 300 gives S 30 E.
            double QUADRANT = BDEG / 90;
            string BEARING = "";
            switch (QUADRANT)
            {
                case 0:
                    BEARING = "E";
                    break;
                case 1:
                    BEARING = "N";
                    break;
                case 2:
                    BEARING = "W";
                    break;
                case 3:
                    BEARING = "S";
                    break;
                default:
                    if (QUADRANT > 0 && QUADRANT < 1)
                    {
                        BEARING = "N " + AGE_DECIMAL_DMS(90 - BDEG) + " E";
                    }
                    if (QUADRANT > 1 && QUADRANT < 2)
                    {
                        BEARING = "N " + AGE_DECIMAL_DMS(BDEG - 90) + " W";
                    }
                    if (QUADRANT > 2 && QUADRANT < 3)
                    {
                        BEARING = "S " + AGE_DECIMAL_DMS(270 - BDEG) + " W";
                    }
                    if (QUADRANT > 3 && QUADRANT < 4)
                    {
                        BEARING = "S " + AGE_DECIMAL_DMS(BDEG - 270) + " E";
                    }
                    break;
            }
            BDEG = BEAR_DEG;
            // Each branch works out to 450 minus the angle, which turns counterclockwise-from-east
            // into clockwise-from-north. For example, 30 becomes 60, 120 becomes 330, 210 becomes
            // 240 and 300 becomes 150. The first returned value stays the unconverted angle.
            if (Math.Sin(BEAR_RAD) >= 0 && Math.Cos(BEAR_RAD) > 0)
            {
                BDEG = 90 - BDEG;
            }
            if (Math.Sin(BEAR_RAD) > 0 && Math.Cos(BEAR_RAD) < 0)
            {
                BDEG = 360 - (BDEG - 90);
            }
            if (Math.Sin(BEAR_RAD) < 0 && Math.Cos(BEAR_RAD) < 0)
            {
                BDEG = 270 - (BDEG - 180);
            }
            if (Math.Sin(BEAR_RAD) < 0 && Math.Cos(BEAR_RAD) > 0)
            {
                BDEG = 180 - (BDEG - 270);
            }
            string AZIMUTH = AGE_DECIMAL_DMS(BDEG);
            return (BEAR_DEG, BEARING, AZIMUTH);
        }

        //CRIA BUFFER DE VÉRTICES, LINHAS E POLIGONOS
        public static List<List<Coordinate>> AGE_BUFFER(List<List<Coordinate>> LLCOORDS, double DIST, bool UNIR)
        {
            List<List<Coordinate>> RET = new List<List<Coordinate>>();
            List<Geometry> DADOS_B1 = new List<Geometry>();
            foreach (List<Coordinate> COORDS in LLCOORDS)
            {
                // A list with one coordinate is buffered as a point, an open list (last not equal
                // to first in 2D) as a line, and a closed list as a polygon. An empty input list
                // returns an empty result.
                if (COORDS.Count == 1)
                {
                    Point P1 = new Point(COORDS[0]);
                    Geometry B1 = P1.Buffer(DIST);
                    if (B1 != null)
                    {
                        DADOS_B1.Add(B1);
                    }
                }
                else if (!COORDS.Last().Equals2D(COORDS[0]))
                {
                    LineString L1 = new LineString(COORDS.ToArray());
                    Geometry B2 = L1.Buffer(DIST);
                    if (B2 != null)
                    {
                        for (int i = 0; i < B2.NumGeometries; i++)
                        {
                            DADOS_B1.Add(B2.GetGeometryN(i));
                        }
                    }
                }
                else
                {
                    // A closed list must meet LinearRing's needs, at least four coordinates, or
                    // this constructor throws.
                    Polygon P2 = new Polygon(new LinearRing(COORDS.ToArray()));
                    Geometry B3 = P2.Buffer(DIST);
                    if (B3 != null)
                    {
                        for (int i = 0; i < B3.NumGeometries; i++)
                        {
                            DADOS_B1.Add(B3.GetGeometryN(i));
                        }
                    }
                }
            }
            if (DADOS_B1.Count > 0)
            {
                if (UNIR)
                {
                    // With UNIR set, the buffers are unioned one by one into a single geometry, so
                    // touching buffers merge before their parts are listed.
                    Geometry B4 = DADOS_B1[0];
                    for (int i = 1; i < DADOS_B1.Count; i++)
                    {
                        B4 = B4.Union(DADOS_B1[i]);
                    }
                    for (int i = 0; i < B4.NumGeometries; i++)
                    {
                        // Each part's Coordinates go to AGE_CONTROL_SPACES with 3.0 and 3.0. For a
                        // part with holes, the shell and hole points come as one list.
                        List<Coordinate> L1 = AGE_CONTROL_SPACES(B4.GetGeometryN(i).Coordinates.ToList(), 3.0, 3.0);
                        RET.Add(L1);
                    }
                }
                else
                {
                    for (int i = 0; i < DADOS_B1.Count; i++)
                    {
                        List<Coordinate> L1 = AGE_CONTROL_SPACES(DADOS_B1[i].Coordinates.ToList(), 3.0, 3.0);
                        RET.Add(L1);
                    }
                }

            }
            return RET;
        }
        /// <summary>
        /// Returns a label position past the line end nearer PTREF, the text angle, and the line's
        /// full length. An equal distance picks the final end. LCOORDS needs at least two points.
        /// </summary>
        public static (Coordinate texto_pos, double angulo, double lenlinha) AGE_LABEL_LENGTH(List<Coordinate> LCOORDS, Coordinate PTREF, double HT)
        {
            Coordinate ccTXT = PTREF;
            double ANG = 0;
            double LENLINHA = 0;
            LineString LL1 = new LineString(LCOORDS.ToArray());
            LENLINHA = LL1.Length;
            // The direction runs from the neighbouring vertex out through the end vertex. The
            // label point is then set 3.5 times HT beyond that end along the same direction.
            if (LCOORDS[0].Distance(PTREF) < LCOORDS.Last().Distance(PTREF))
            {
                ANG = angpts(LCOORDS[1], LCOORDS[0]);
                ccTXT = PolarPoint(LCOORDS[0], ANG, HT * 3.5);

            }
            else
            {
                ANG = angpts(LCOORDS[LCOORDS.Count - 2], LCOORDS[LCOORDS.Count - 1]);
                ccTXT = PolarPoint(LCOORDS[LCOORDS.Count - 1], ANG, HT * 3.5);
            }
            // An angle pointing left is turned by π so that its cosine is not negative. The
            // position has already been computed, so this turn does not move it.
            if (Math.Cos(ANG) < 0)
            {
                ANG = ANG + Math.PI;
            }
            return (ccTXT, ANG, LENLINHA);

        }
    }
}

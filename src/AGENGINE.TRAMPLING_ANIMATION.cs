/*
 * Builds planar geometry with NetTopologySuite from coordinate lists: paired offset lines along a
 * curve, a turn-direction test, a label point and area for a polygon, tyre strips from vehicle
 * paths measured against bands around rows, swept quadrilaterals along paths with the uncovered
 * part of a boundary, and rows cut where they come within a distance of each other. Each method is
 * static and takes only its arguments, so they can be called in any order; AGE_TOO_CLOSE hands its
 * DEL case to AGE_CUT_TOO_CLOSE. AGE_LABEL_AREA and AGE_ANIMATION change the lists passed to them.
 * Several overlay steps sit in empty catch blocks, so a failing operation yields defaults or
 * partial results.
 */
using AGE;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AGE
{
    public partial class AGENGINE
    {
		//FILLET3
		public static List<List<Coordinate>> AGE_FILLET3(List<Coordinate> CURVE, List<Coordinate> CURVE_ORI, List<Coordinate> COORDSH, double RGiro)
        {
            // The result always holds six coordinate lists in the fixed order V1P, V1N, V2P, V2N,
            // AP, AN, so callers pick lines by index.
            List<List<Coordinate>> lret = new List<List<Coordinate>>();
            
            // For a 5-point curve P0..P4, Verde1 is P0,P1, Azul is P1,P2,P3 (GetRange(1, 3)) and
            // Verde2 is P3,P4; with 2 points Azul is empty and with fewer GetRange throws.
            // GetRange returns new lists, but the Coordinate objects are shared with CURVE.
            List<Coordinate> Verde1 = CURVE.GetRange(0, 2);
            List<Coordinate> Azul = CURVE.GetRange(1, CURVE.Count - 2);
            List<Coordinate> Verde2 = CURVE.GetRange(CURVE.Count - 2, 2);

            // All three pieces go through AE_ESTENDE_CURVA2 with the same arguments before any
            // offset, so the offsets are taken from whatever that call leaves in each list.
            AE_ESTENDE_CURVA2(Verde1, 1000, true, true);
            AE_ESTENDE_CURVA2(Verde2, 1000, true, true);
            AE_ESTENDE_CURVA2(Azul, 1000, true, true);

            
            // Each piece is offset once with +RGiro and once with -RGiro, giving one pair of lines
            // per piece.
            LineString V1P = new LineString(AgkOffset_Fast(Verde1, RGiro, false, true).ToArray());
            LineString V1N = new LineString(AgkOffset_Fast(Verde1, -RGiro, false, true).ToArray());

            LineString V2P = new LineString(AgkOffset_Fast(Verde2, RGiro, false, true).ToArray());
            LineString V2N = new LineString(AgkOffset_Fast(Verde2, -RGiro, false, true).ToArray());

            LineString AP = new LineString(AgkOffset_Fast(Azul, RGiro, false, true).ToArray());
            LineString AN = new LineString(AgkOffset_Fast(Azul, -RGiro, false, true).ToArray());

            List<LineString> lFIOS = new List<LineString>();
            lFIOS.Add(V1P);
            lFIOS.Add(V1N);
            lFIOS.Add(V2P);
            lFIOS.Add(V2N);
            lFIOS.Add(AP);
            lFIOS.Add(AN);

            foreach (LineString lfio in lFIOS)
            lret.Add(lfio.Coordinates.ToList());

            return lret;
        }

		//**************************
		//Check linestring relative position
		//**************************
		public static int AGE_ORIENTATION(Coordinate p1, Coordinate p2, Coordinate p3)
        {
            // The sign of this cross product of p1→p2 and p2→p3 gives the turn: for (0,0), (1,0),
            // (1,1), a = 0*0 - 1*1 = -1, so the result is 2. The test against zero is exact, so
            // nearly collinear points with rounding error return 1 or 2.
            double a = (p2.Y - p1.Y) * (p3.X - p2.X) - (p2.X - p1.X) * (p3.Y - p2.Y);
            if (a == 0) return 0;    //Collinear
            if (a > 0) return 1;    //Clockwise
            else return 2;                  //Counterclockwise
        }		
        
        /// <summary>
        /// Returns a label point inside the polygon and its area, or (0,0) and 0 when anything
        /// fails. The label is the midpoint of the first piece where a long line through the
        /// centroid crosses the polygon; that piece lies wholly inside, so the label stays inside
        /// even when the centroid of a concave shape does not.
        /// </summary>
        public static (Coordinate, double) AGE_LABEL_AREA(List<Coordinate> LCOORDS)
        {
            Coordinate CENTROID = new Coordinate(0, 0);
            double area = 0;

            try
            {
                // Closes the ring by appending the first point to the caller's own list; an empty
                // list makes Last() throw, and a ring of fewer than four points makes LinearRing
                // throw, both ending in the catch.
                if(LCOORDS.Last().Distance(LCOORDS[0])>0)
                LCOORDS.Add(LCOORDS[0]);

                var poligono = new Polygon(new LinearRing(LCOORDS.ToArray()));

                Point p = poligono.Centroid;

                // The line is built from PolarPoint at angle 0 with distances 10000 and -10000, so
                // polygons reaching farther than that from the centroid are only partly crossed.
                LineString Li = new LineString(new List<Coordinate>() { PolarPoint(p.Coordinate, 0, 10000), PolarPoint(p.Coordinate, 0, -10000) }.ToArray());

                if (poligono.Intersects(Li))
                {
                    Geometry inter_geo = poligono.Intersection(Li);
                    if (inter_geo != null)
                    {
                        // GetGeometryN(0) is the first segment of a multi-part result or the line
                        // itself; if the piece is only a touching point, Coordinates[1] throws and
                        // the catch returns the defaults. For a segment from (0,5) to (10,5) the
                        // label is (5,5).
                        Coordinate P1 = inter_geo.GetGeometryN(0).Coordinates[0];
                        Coordinate P2 = inter_geo.GetGeometryN(0).Coordinates[1];

                        double CX = (P1.X + P2.X) / 2;
                        double CY = (P1.Y + P2.Y) / 2;

                        CENTROID = new Coordinate(CX, CY);

                        area = poligono.Area;
                    }
                }
            }
            catch { }


            return (CENTROID, area);
        }
		
		
        //LPLA: Lista de linhas de plantio
        //LVEI : Lista de vias
        //ESPLAN: espacamento entre fios
        //ESPNEU : Largura do neumatico
        //LEIXO : Distancia entre eixos
        public static (List<List<Coordinate>>, List<List<Coordinate>>, List<List<Coordinate>>, List<List<Coordinate>>, double, double, double, double) AGE_TRAMPLING(List<List<Coordinate>> LPLA, List<List<Coordinate>> LVEI, double ESPLAN, double ESPNEU, double LEIXO)
        {
            // Tuple order: outer-band parts, middle-band parts, inner-band parts, full row-band
            // polygons, then full band area, outer, middle and inner areas. Each list entry is
            // Geometry.Coordinates, so a polygon with holes has all its rings joined in one list.
            List<List<Coordinate>> RESULT_GERAL = new List<List<Coordinate>>();
            List<List<Coordinate>> RESULT_JAPISADO = new List<List<Coordinate>>();
            List<List<Coordinate>> RESULT_PARCIAL_PISADO = new List<List<Coordinate>>();
            List<List<Coordinate>> NAO_PISADO = new List<List<Coordinate>>();

            double Total_Parcela_Pisado = 0;
            double total_pisado_parcial = 0;
            double Total_Parcela_japisado_p = 0;
            double TotalJaPisado = 0;

            // All inputs are full widths and the geometry uses half of each: ESPLAN 3 gives bands
            // 0–0.5, 0.5–1.0 and 1.0–1.5 from each row.
            ESPLAN = ESPLAN / 2;      //Metade da largura do plantio
            ESPNEU = ESPNEU / 2;      //Metade do pneu
            LEIXO = LEIXO / 2;        //metade do eixo

            //***************************************
            //Ajusta as passadas dependendo do processo.
            //***************************************
            List<LineString> LVEI1 = new List<LineString>();
                for (int i1 = 0; i1 < LVEI.Count; i1++)
                {
                    // Each path becomes two wheel lines offset by ±half of LEIXO; LEIXO 2 gives
                    // offsets of +1 and -1.
                    List<Coordinate> LVEI_E1 = AgkOffset_Fast(LVEI[i1], LEIXO, false, false);
                    List<Coordinate> LVEI_E2 = AgkOffset_Fast(LVEI[i1], -LEIXO, false, false);

                    LineString VEIC1 = new LineString(LVEI_E1.ToArray());
                    LineString VEIC2 = new LineString(LVEI_E2.ToArray());

                    LVEI1.Add(VEIC1);
                    LVEI1.Add(VEIC2);
                }

            // Buffering with the half tyre width and flat ends makes each wheel line a strip one
            // full tyre width wide, with no extension past the path ends. Buffering them as one
            // MultiLineString merges overlapping strips, so shared ground is counted once. LTU
            // holds this single geometry, so the loop below runs once.
            Geometry buff_line = new MultiLineString(LVEI1.ToArray()).Buffer(ESPNEU, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat);
            List<Geometry> LTU = new List<Geometry>() { buff_line };

            List<LineString> LPLAM_LS = new List<LineString>();

            for (int i = 0; i < LPLA.Count; i++)
            {
                LineString LS = new LineString(LPLA[i].ToArray());
                LPLAM_LS.Add(LS);
            }

            //Montagem da multiLIneString
            MultiLineString MLF = new MultiLineString(LPLAM_LS.ToArray());

            // buffer_l2 is the inner third, buffer_l4 the ring from one to two thirds and
            // buffer_l6 the ring from two thirds to the full half-width. The outer buffer in
            // buffer_l6 uses default round ends while the subtracted one is flat, so buffer_l6
            // also holds rounded caps beyond the row ends.
            var buffer_l2 = MLF.Buffer(ESPLAN / 3, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat);
            var buffer_l4 = MLF.Buffer((ESPLAN / 3) * 2, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat).Difference(buffer_l2);
            var buffer_l6 = MLF.Buffer(ESPLAN).Difference(MLF.Buffer((ESPLAN / 3) * 2, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat));
            var buffer_l3 = MLF.Buffer(ESPLAN, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat);


            // Rows closer than the full ESPLAN merge into one polygon in buffer_l3, so their
            // shared band is listed and summed once.
            for (int it = 0; it < buffer_l3.NumGeometries; it++)
            {
                Geometry lrr = buffer_l3.GetGeometryN(it);

                if (lrr.Area > 0)
                {
                    TotalJaPisado += lrr.Area;
                    NAO_PISADO.Add(lrr.Coordinates.ToList());
                }
            }

            foreach (Geometry g1 in LTU)
            {
                try
                {
                    // Only strips that meet the row band are measured; within each band, parts
                    // with zero area (lines or points where a strip only touches) are skipped.
                    if (g1.Intersects(buffer_l3))
                    {
                        //**************************************
                        //Calculo do espaço atravessado pelos tratores
                        //**************************************
                        if (g1.Intersects(buffer_l6))
                        {
                            // Outer band parts feed RESULT_PARCIAL_PISADO and
                            // Total_Parcela_Pisado.
                            Geometry LTUI2 = g1.Intersection(buffer_l6);
                            if (LTUI2 != null)
                            {
                                for (int it = 0; it < LTUI2.NumGeometries; it++)
                                {
                                    Geometry lrr = LTUI2.GetGeometryN(it);

                                    if (lrr.Area > 0)
                                    {
                                        Total_Parcela_Pisado += lrr.Area;
                                        RESULT_PARCIAL_PISADO.Add(lrr.Coordinates.ToList());
                                    }
                                }
                            }
                        }

                        //**************************************
                        //Calculo do espaço onde os pneus
                        //**************************************
                        if (g1.Intersects(buffer_l4))
                        {
                            // Middle band parts feed RESULT_JAPISADO and Total_Parcela_japisado_p.
                            Geometry LTUI3 = g1.Intersection(buffer_l4);
                            if (LTUI3 != null)
                            {
                                for (int it = 0; it < LTUI3.NumGeometries; it++)
                                {
                                    Geometry lrr = LTUI3.GetGeometryN(it);

                                    if (lrr.Area > 0)
                                    {
                                        Total_Parcela_japisado_p += lrr.Area;
                                        RESULT_JAPISADO.Add(lrr.Coordinates.ToList());
                                    }
                                }
                            }
                        }

                        if (g1.Intersects(buffer_l2))
                        {
                            // Inner band parts feed RESULT_GERAL and total_pisado_parcial; a throw
                            // in any overlay ends the remaining bands, keeping what was already
                            // added.
                            Geometry LTUI4 = g1.Intersection(buffer_l2);
                            if (LTUI4 != null)
                            {
                                for (int it = 0; it < LTUI4.NumGeometries; it++)
                                {
                                    Geometry lrr = LTUI4.GetGeometryN(it);
                                    if (lrr.Area > 0)
                                    {
                                        total_pisado_parcial += lrr.Area;
                                        RESULT_GERAL.Add(lrr.Coordinates.ToList());
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }


            return (RESULT_PARCIAL_PISADO, RESULT_JAPISADO, RESULT_GERAL, NAO_PISADO, TotalJaPisado, Total_Parcela_Pisado, Total_Parcela_japisado_p, (total_pisado_parcial));
        }

        //TRACKS : FAIXAS 
        //LVEI : Lista de vias
        //ESPNEU : Largura do neumatico
        //LEIXO : Distancia entre eixos
        public static List<List<Coordinate>> AGE_TRACKS(List<List<Coordinate>> LVEI, double ESPNEU, double LEIXO)
        {
            // Uses the same half-width offsets as AGE_TRAMPLING but buffers each wheel line alone,
            // so the output holds two strips per path, +LEIXO first then -LEIXO, and overlapping
            // strips stay separate.
            List<List<Coordinate>> RESULT_GERAL = new List<List<Coordinate>>();

            ESPNEU = ESPNEU / 2;      //Metade do pneu
            LEIXO = LEIXO / 2;        //metade do eixo

            //***************************************
            //Ajusta as passadas dependendo do processo.
            //***************************************
            List<LineString> LVEI1 = new List<LineString>();
            for (int i1 = 0; i1 < LVEI.Count; i1++)
            {
                List<Coordinate> LVEI_E1 = AgkOffset_Fast(LVEI[i1], LEIXO, false, false);
                List<Coordinate> LVEI_E2 = AgkOffset_Fast(LVEI[i1], -LEIXO, false, false);

                LineString VEIC1 = new LineString(LVEI_E1.ToArray());
                LineString VEIC2 = new LineString(LVEI_E2.ToArray());

                LVEI1.Add(VEIC1);
                LVEI1.Add(VEIC2);

                RESULT_GERAL.Add((VEIC1.Buffer(ESPNEU, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat)).Coordinates.ToList());
                RESULT_GERAL.Add((VEIC2.Buffer(ESPNEU, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat)).Coordinates.ToList());
            }

            return (RESULT_GERAL);
        }
        
        //Animação 
        public static (List<List<Coordinate>>, List<List<Coordinate>>, double) AGE_ANIMATION(List<List<Coordinate>> LPATH, List<Coordinate> LBND, double STEP, double WIDTH, bool CALCULATEGAPS, bool ANIMATE)
        {
            // Returns the swept quadrilaterals, the uncovered polygons inside the boundary and
            // their total area.
            List<List<Coordinate>> RESULT_ANIMATION = new List<List<Coordinate>>();

            List<LineString> lsLN = new List<LineString>();



            // Closes the caller's boundary list in place when its ends are more than 0.0001 apart.
            if (LBND.Count > 0 && LBND.First().Distance(LBND.Last())> 0.0001)
            {
                LBND.Add(LBND.First());
            }

            for (int i = 0; i < LPATH.Count; i++)
            {
                // Distinct drops every repeated coordinate, not only consecutive ones, and
                // replaces the caller's list entry; a path left with fewer than two points makes
                // LPATH[i][1] throw, outside any catch.
                LPATH[i] = LPATH[i].Distinct().ToList();
                
                LineString LS = new LineString(LPATH[i].ToArray());
                lsLN.Add(LS);

                Coordinate F0A = new Coordinate(0, 0);
                Coordinate F0AA = new Coordinate(0, 0);
                Coordinate AINICIAL = LPATH[i][0];
                double ANG = angpts(LPATH[i][0], LPATH[i][1]);
                // The starting corners lie half of WIDTH to either side of the first point, at
                // right angles to the first segment.
                Coordinate F0 = PolarPoint(AINICIAL, ANG + (Math.PI / 2), WIDTH / 2);
                Coordinate F0B = PolarPoint(AINICIAL, ANG - (Math.PI / 2), WIDTH / 2);


                for (int k = 1; k < LPATH[i].Count; k++)
                {
                    AINICIAL = LPATH[i][k - 1];
                    ANG = angpts(LPATH[i][k - 1], LPATH[i][k]);
                    double DIST_ANIMACAO = LPATH[i][k - 1].Distance(LPATH[i][k]);
                    double DIST_ANIMACAO_AUX = STEP;
                    double VOLTAS_ANIMACAO = 0;

                    // Each segment is split into whole steps of equal length: length 10 with STEP
                    // 3 gives 3 steps of 3.333; length 2 with STEP 3 gives one step of 2.
                    if (DIST_ANIMACAO > STEP)
                    {
                        VOLTAS_ANIMACAO = Math.Truncate(DIST_ANIMACAO / STEP);
                        DIST_ANIMACAO_AUX = DIST_ANIMACAO / VOLTAS_ANIMACAO;
                    }
                    else
                    {
                        DIST_ANIMACAO_AUX = DIST_ANIMACAO;
                    }

                    double DI1 = DIST_ANIMACAO_AUX;

                    // The 0.001 tolerance keeps the last step when summing the step lengths falls
                    // just short of the segment length, as 3.333 + 3.333 + 3.333 does.
                    while (DI1 <= DIST_ANIMACAO + 0.001)
                    {
                        Coordinate CC = PolarPoint(AINICIAL, ANG, DIST_ANIMACAO_AUX);

                        F0AA = PolarPoint(CC, ANG + (Math.PI / 2), WIDTH / 2);
                        F0A = PolarPoint(CC, ANG - (Math.PI / 2), WIDTH / 2);


                        // F0 and F0B are the corners carried from the previous step and F0AA and
                        // F0A the new ones, so the four points go round the strip swept by this
                        // step; the ring is not closed.
                        List<Coordinate> LCC = new List<Coordinate>() { F0, F0AA, F0A, F0B };

                        RESULT_ANIMATION.Add(LCC);

                        AINICIAL = CC;
                        // Carrying the new corners forward makes consecutive frames share an edge;
                        // at a vertex the next segment starts from corners set on the old heading.
                        F0 = F0AA;
                        F0B = F0A;

                        DI1 += DIST_ANIMACAO_AUX;
                    }

                }

            }

            List<List<Coordinate>> NPISADO = new List<List<Coordinate>>();
            double S_NAO_CALC = 0;
            if (CALCULATEGAPS)
            {
                // Building the boundary polygon and the path buffer is outside the try, so their
                // exceptions reach the caller; only the difference is caught.
                Polygon Q1 = new Polygon(new LinearRing(LBND.ToArray()));
                // The extra 0.001 in the width closes hairline slivers between passes laid exactly
                // WIDTH apart.
                Geometry LTUI = (new MultiLineString(lsLN.ToArray())).Buffer((WIDTH + 0.001) / 2, NetTopologySuite.Operation.Buffer.EndCapStyle.Flat);
                if (LTUI != null)
                {
                    try
                    {
                        var FFA = Q1.Difference(LTUI);

                        if (FFA != null)
                        {
                            for (int D = 0; D < FFA.NumGeometries; D++)
                            {
                                // Uncovered parts of 0.25 or less in area are dropped from both
                                // the list and the total.
                                if (FFA.GetGeometryN(D).Area > 0.25)
                                {
                                    NPISADO.Add(FFA.GetGeometryN(D).Coordinates.ToList());
                                    S_NAO_CALC += FFA.GetGeometryN(D).Area;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                }
            }

            return (RESULT_ANIMATION, NPISADO, S_NAO_CALC);
        }
		
		
        /// <summary>
        /// Each row gets a round-ended zone of MAXDIS minus 0.02, so rows exactly MAXDIS apart are
        /// not reported: rows 1.0 apart are flagged with MAXDIS 1.2 (zone 1.18) but not with MAXDIS
        /// 1.0 (zone 0.98).
        /// </summary>
        public static List<List<Coordinate>> AGE_TOO_CLOSE(List<List<Coordinate>> LPLA, double MAXDIS, bool DEL = false)
        {
            List<List<Coordinate>> RESULT_TOO_CLOSE = new List<List<Coordinate>>();


            List<LineString> lln = new List<LineString>();
            List<Geometry> lzones = new List<Geometry>();

            for (int i = 0; i < LPLA.Count; i++)
            {
                LineString LN = new LineString(LPLA[i].ToArray());

                //*****************************
                //Define geometria inicial.
                //*****************************
                lzones.Add(LN.Buffer(MAXDIS-0.02));
                lln.Add(LN);
            }

            if (!DEL)
            {
                // Every ordered pair of different rows is tested, so a close pair yields pieces
                // from both rows; a point contact adds a one-coordinate list.
                for (int i = 0; i < lln.Count; i++)
                {
                    for (int j = 0; j < lzones.Count; j++)
                    {
                        if (i != j)
                        {
                            if (lzones[j].Intersects(lln[i]))
                            {
                                Geometry geo_n1 = lzones[j].Intersection(lln[i]);

                                if (geo_n1 != null)
                                {
                                    if (geo_n1.NumGeometries > 0)
                                    {
                                        for (int r = 0; r < geo_n1.NumGeometries; r++)
                                        {
                                            RESULT_TOO_CLOSE.Add(geo_n1.GetGeometryN(r).Coordinates.ToList());

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Each row cut by the zones of the later rows it meets, as one flat list.
                RESULT_TOO_CLOSE = AGE_CUT_TOO_CLOSE(LPLA, MAXDIS).SelectMany(l => l).ToList();
            }



            return RESULT_TOO_CLOSE;
        }		
		
		
		

        /// <summary>
        /// Returns one entry per input row in input order, each holding the pieces of that row left
        /// outside the zones of later rows it meets.
        /// </summary>
        public static List<List<List<Coordinate>>> AGE_CUT_TOO_CLOSE(List<List<Coordinate>> LPLA, double MAXDIS, bool DEL = false)
        {
            List<List<List<Coordinate>>> RESULT_TOO_CLOSE = new List<List<List<Coordinate>>>();

            List<LineString> lln = new List<LineString>();
            List<Geometry> lzones = new List<Geometry>();

            for (int i = 0; i < LPLA.Count; i++)
            {
                LineString LN = new LineString(LPLA[i].ToArray());

                //*****************************
                //Define geometria inicial.
                //*****************************
                lzones.Add(LN.Buffer(MAXDIS-0.02));
                lln.Add(LN);
            }

            List<List<Geometry>> CT1 = new List<List<Geometry>>();
            for (int i = 0; i < lln.Count; i++)
            {
                List<Geometry> CT2 = new List<Geometry>();

                // Only rows with a higher index are checked, so of two close rows only the earlier
                // one is cut and the later one stays whole.
                for (int j = i + 1; j < lzones.Count; j++)
                {
                    if (lzones[j].Intersects(lln[i]))
                    {
                        CT2.Add(lzones[j]);
                    }
                }
                CT1.Add(CT2);
            }



            for (int i = 0; i < lln.Count; i++)
            {
                List<List<Coordinate>> LSAIDA = new List<List<Coordinate>>();
                if (CT1[i].Count > 0)
                {
                    // Subtracting the zones one after another removes every stretch of the row
                    // lying in any of them, which can split it into several pieces.
                    Geometry ROWCUT = lln[i].Difference(CT1[i][0]);
                    for (int kk = 1; kk < CT1[i].Count; kk++)
                    {
                        ROWCUT = ROWCUT.Difference(CT1[i][kk]);
                    }

                    for (int w = 0; w < ROWCUT.NumGeometries; w++)
                    {
                        // Pieces with fewer than two coordinates are dropped, so a row wholly
                        // inside the zones comes back as an empty list.
                        if (ROWCUT.GetGeometryN(w).Coordinates.Count() > 1)
                        {
                            LSAIDA.Add(ROWCUT.GetGeometryN(w).Coordinates.ToList());
                        }
                    }
                }
                else
                {
                    LSAIDA.Add(lln[i].Coordinates.ToList());
                }

                RESULT_TOO_CLOSE.Add(LSAIDA);
            }


            return RESULT_TOO_CLOSE;



        }

    }
}

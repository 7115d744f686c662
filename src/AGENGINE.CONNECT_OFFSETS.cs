/*
 * Joins polylines end to end, builds NetTopologySuite geometries from coordinate lists, derives
 * buffer and offset lines along a curve, extends or trims curve ends, and draws a polyline into a
 * bitmap. AGE_CONNECT pairs lines through AGE_BEST_CONNECTION, which scores the four end-to-end
 * pairings of two lines by distance and by included_angle; AGE_CONNECT_OLD instead takes the first
 * acceptable partner. AGK_CVR_SBUFFER must run before AGK_COVER_OFFSET, because it stores the
 * signed side distance in the shared static DIST_FURROWS, which AGK_COVER_OFFSET reads to choose
 * the side and the number of offsets it writes into the shared LST_FURROWS. Several methods
 * reverse, extend or remove from the lists passed to them, so callers see their inputs altered.
 */
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Linemerge;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// given a list of list of points it returns the same list but all the lists that can be sequentated are in a single list
        /// </summary>
        /// <param name="LLPTS"></param>
        /// <param name="MAXDIS"></param>
        /// <param name="MINANG"></param>
        /// <returns></returns>
        public static List<List<Coordinate>> AGE_CONNECT_OLD(List<List<Coordinate>> LLPTS, double MAXDIS, double MINANG)
        {
            // Each line is taken in order and joined with at most one later line, the first whose
            // nearby end passes the angle test; a joined line is not compared again, so each
            // output holds one or two inputs. rad90 is the bound for the absolute sine of each
            // included_angle result, so a larger MINANG makes the test stricter. Every line needs
            // at least two points, since second and second-to-last points are read.
            double rad90 = Math.PI - MINANG;

            // Holds references to the input lists themselves, which are reversed and extended in
            // place rather than copied.
            List<List<Coordinate>> LLPTS_CONNECT = new List<List<Coordinate>>();

            //p - list of points
            //c - counter for list of points
            for (int p = 0; p < LLPTS.Count; p++)
            {
                List<Coordinate> CURRENT_L = LLPTS[p];

                //bool for exceptions
                bool fail = false;

                //c - list of points current
                // Only the lines after p are partners: the earlier ones are already in the result,
                // and removing one of them would shift the next line out of reach.
                for (int c = p + 1; c < LLPTS.Count; c++)
                {
                    // The else-if chain tries only the first end pairing that lies within MAXDIS;
                    // if its angle test fails, the other pairings of the same two lines are not
                    // tried.
                    List<Coordinate> COMPARE_L = LLPTS[c];
                    // Reference comparison: it is false only when the same list object appears
                    // twice in LLPTS.
                    if (CURRENT_L != COMPARE_L)
                    {
                        //P vs C
                        if (DistPts(CURRENT_L[0], COMPARE_L[0]) <= MAXDIS)
                        {
                            // included_angle is called with a neighbour point, an end point and
                            // the other line's end, once from each line's side of the gap.
                            double rad1 = included_angle(COMPARE_L[1], COMPARE_L[0], CURRENT_L[0]);
                            double rad2 = included_angle(CURRENT_L[1], CURRENT_L[0], COMPARE_L[0]);

                            // Both sides must pass; the absolute sine gives an angle and its
                            // supplement the same value, e.g. 30° and 150° both give 0.5.
                            if ((Math.Abs(Math.Sin(rad1)) < rad90) && (Math.Abs(Math.Sin(rad2)) < rad90))
                            {
                                // First-to-first: COMPARE_L is reversed so its old first point
                                // becomes its last, and CURRENT_L then follows on from the shared
                                // ends.
                                COMPARE_L.Reverse();

                                COMPARE_L.AddRange(CURRENT_L);

                                LLPTS_CONNECT.Add(COMPARE_L);
                                // Removing index c is allowed because c > p, so the outer loop's
                                // position is unaffected; the partner also disappears from the
                                // caller's list.
                                LLPTS.RemoveAt(c);
                                // Marks that CURRENT_L already reached the result inside a merged
                                // line, so it is not added a second time below.
                                fail = true;
                                break;
                            }

                        }
                        else if (DistPts(CURRENT_L[0], COMPARE_L.Last()) <= MAXDIS)
                        {
                            // Start of CURRENT_L near the end of COMPARE_L: COMPARE_L already ends
                            // where CURRENT_L starts, so it is extended without reversal.
                            double radd1 = included_angle(COMPARE_L[COMPARE_L.Count - 2], COMPARE_L[COMPARE_L.Count - 1], CURRENT_L[0]);
                            double radd2 = included_angle(CURRENT_L[1], CURRENT_L[0], COMPARE_L.Last());

                            if ((Math.Abs(Math.Sin(radd1)) < rad90) && (Math.Abs(Math.Sin(radd2)) < rad90))
                            {
                                COMPARE_L.AddRange(CURRENT_L);
                                LLPTS_CONNECT.Add(COMPARE_L);
                                LLPTS.RemoveAt(c);
                                fail = true;
                                break;

                            }

                        }
                        else if (DistPts(CURRENT_L.Last(), COMPARE_L[0]) <= MAXDIS)
                        {
                            // End of CURRENT_L near the start of COMPARE_L: CURRENT_L is extended
                            // in place by COMPARE_L.
                            double rad_1 = included_angle(COMPARE_L[1], COMPARE_L[0], CURRENT_L.Last());
                            double rad_2 = included_angle(CURRENT_L[CURRENT_L.Count - 2], CURRENT_L.Last(), COMPARE_L[0]);

                            if ((Math.Abs(Math.Sin(rad_1)) < rad90) && (Math.Abs(Math.Sin(rad_2)) < rad90))
                            {
                                CURRENT_L.AddRange(COMPARE_L);
                                LLPTS_CONNECT.Add(CURRENT_L);
                                LLPTS.RemoveAt(c);
                                fail = true;
                                break;

                            }

                        }
                        else if ((DistPts(CURRENT_L.Last(), COMPARE_L.Last()) <= MAXDIS) && (Math.Abs(Math.Sin(included_angle(COMPARE_L[COMPARE_L.Count - 2], COMPARE_L.Last(), CURRENT_L.Last())))) < rad90 && ((Math.Abs(Math.Sin(included_angle(CURRENT_L[CURRENT_L.Count - 2], CURRENT_L.Last(), COMPARE_L.Last())))) < rad90))
                        {


                            // Last-to-last: the angle tests sit in the condition itself, and
                            // COMPARE_L is reversed so it starts at the end that meets CURRENT_L.
                            COMPARE_L.Reverse();
                            CURRENT_L.AddRange(COMPARE_L);
                            LLPTS_CONNECT.Add(CURRENT_L);
                            LLPTS.RemoveAt(c);
                            fail = true;
                            break;

                        }

                    }
                }
                // A line with no accepted partner is kept unchanged.
                if (!fail)
                {
                    LLPTS_CONNECT.Add(CURRENT_L);
                }

            }

            return LLPTS_CONNECT;
        }




        /// <summary>
        /// given a list of list of points it returns the same list but all the lists that can be sequentated are in a single list
        /// </summary>
        /// <param name="LLPTS"></param>
        /// <param name="MAXDIS"></param>
        /// <param name="MINANG"></param>
        /// <returns></returns>
        public static List<List<Coordinate>> AGE_CONNECT(List<List<Coordinate>> LLPTS, double MAXDIS, double MINANG)
        {
            //LINKS ASSOCIATED TO POINTS
            List<List<Coordinate>> LLPTS_CONNECT = new List<List<Coordinate>>();
            // Two passes. Pass one joins only mutual best pairs: line i is joined with j only if
            // the best for j among unused lines is i. Lines whose best is not mutual wait in
            // othersAuxList for pass two, and lines with no candidate go straight into the result.
            List<List<Coordinate>> othersAuxList = new List<List<Coordinate>>();
            // Indexes into whichever list is being scanned; it is reset when the second pass
            // switches lists, since the indexes then refer to othersAuxList.
            List<int> USADAS = new List<int>();


            for (int contLinkAtual = 0; contLinkAtual < LLPTS.Count; contLinkAtual++)
            {
                //verifica se a linha ja foi usada
                if (!USADAS.Contains(contLinkAtual))
                {
                    // Best partner among lines not in USADAS, as {index, end code}, or {-1, -1}
                    // when there is none.
                    List<int> BEST = AGE_BEST_CONNECTION(contLinkAtual, LLPTS, USADAS, MAXDIS, MINANG);
                    //if there's a connection
                    if (BEST[0] >= 0)
                    {
                        List<int> SOMEBEST = AGE_BEST_CONNECTION(BEST[0], LLPTS, USADAS, MAXDIS, MINANG);
                        if (SOMEBEST[0] == contLinkAtual)
                        {

                            // Both indexes are marked so neither is scanned again nor offered as a
                            // partner.
                            USADAS.Add(contLinkAtual);
                            USADAS.Add(BEST[0]);

                            // COMBINE is the input list itself, so the join reverses and extends
                            // the caller's line in place.
                            List<Coordinate> COMBINE = LLPTS[contLinkAtual];
                            List<Coordinate> SOMEBESTCORD = LLPTS[BEST[0]];

                            // Orients both lines so COMBINE ends where SOMEBESTCORD starts; code 3
                            // (last of current to first of best) needs no reversal and so has no
                            // case.
                            switch (BEST[1])
                            {
                                //current[first] best[first]
                                case 1:
                                    {
                                        //reverses current
                                        COMBINE.Reverse();

                                        // Current's old first point is now its last, next to
                                        // best's first point.
                                        break;
                                    }
                                //current[first] best[last]
                                case 2:
                                    {
                                        //reverses both
                                        COMBINE.Reverse();
                                        // Current's first becomes its last and best's last becomes
                                        // its first, so the two touching ends meet in the middle.
                                        SOMEBESTCORD.Reverse();

                                        break;
                                    }

                                //current[last] best[last]
                                case 4:
                                    {
                                        //reverses best
                                        SOMEBESTCORD.Reverse();

                                        // Best now starts at its old last point, which touches
                                        // current's last point.
                                        break;
                                    }

                            }
                            // The joined line holds both inputs' points in order; the two touching
                            // end points are both kept.
                            COMBINE.AddRange(SOMEBESTCORD);
                            LLPTS_CONNECT.Add(COMBINE);
                        }
                        else
                        {
                            // Not a mutual best, so it is left for the greedy second pass; a line
                            // added here can still be taken later in this pass as another line's
                            // mutual partner.
                            othersAuxList.Add(LLPTS[contLinkAtual]);
                        }

                    }
                    else
                    {

                        //sem conexão principal (continua analise)
                        LLPTS_CONNECT.Add(LLPTS[contLinkAtual]);
                    }

                }


            }

            // Drops waiting lines that were used later as a partner in pass one; IndexOf finds
            // them in the original list by reference, since List<T> does not override Equals.
            othersAuxList.RemoveAll(OTHER => USADAS.Contains(LLPTS.IndexOf(OTHER)));
            USADAS = new List<int>();
            // Only the local parameter is reassigned; the caller's list keeps all its lines.
            LLPTS = othersAuxList;

            // Pass two is greedy: each unused line takes its best remaining partner without
            // checking that the partner would choose it back.
            for (int contLinkAtual = 0; contLinkAtual < LLPTS.Count; contLinkAtual++)
            {
                //verifica se a linha ja foi usada
                if (!USADAS.Contains(contLinkAtual))
                {
                    //best preferencial
                    List<int> BEST = AGE_BEST_CONNECTION(contLinkAtual, LLPTS, USADAS, MAXDIS, MINANG);

                    

                    //if there's a connection
                    if (BEST[0] >= 0)
                    {

                        {

                            USADAS.Add(contLinkAtual);
                            USADAS.Add(BEST[0]);

                            List<Coordinate> COMBINE = LLPTS[contLinkAtual];
                            List<Coordinate> SOMEBESTCORD = LLPTS[BEST[0]];

                            switch (BEST[1])
                            {
                                //current[first] best[first]
                                case 1:
                                    {
                                        //reverses current
                                        COMBINE.Reverse();

                                        break;
                                    }
                                //current[first] best[last]
                                case 2:
                                    {
                                        //reverses both
                                        COMBINE.Reverse();
                                        SOMEBESTCORD.Reverse();

                                        break;
                                    }

                                //current[last] best[last]
                                case 4:
                                    {
                                        //reverses best
                                        SOMEBESTCORD.Reverse();

                                        break;
                                    }

                            }
                            COMBINE.AddRange(SOMEBESTCORD);
                            LLPTS_CONNECT.Add(COMBINE);
                        }

                    }
                    else
                    {

                        //sem conexão principal (continua analise)
                        LLPTS_CONNECT.Add(LLPTS[contLinkAtual]);
                        // In this pass an unmatched line is also marked, so it is not offered as a
                        // partner to later lines.
                        USADAS.Add(contLinkAtual);
                    }

                }


            }


            // Each output line is one input or two inputs joined, so a chain of three or more
            // pieces is only partly joined by one call.
            return LLPTS_CONNECT;
        }

        /// <summary>
        /// finds the best connection (sequential and larger angle) for a curve based on it's communication nodes (first and last)
        /// </summary>
        /// <param name="i"></param>
        /// <param name="LLPTS"></param>
        /// <param name="USADAS"></param>
        /// <param name="MAXDIS"></param>
        /// <param name="MINANG"></param>
        /// <returns></returns>
        public static List<int> AGE_BEST_CONNECTION(int i, List<List<Coordinate>> LLPTS, List<int> USADAS, double MAXDIS, double MINANG)
        {
            // Stays {-1, -1} when no other unused line has an end within MAXDIS whose two angles
            // both reach MINANG.
            List<int> INTA = new List<int> { -1, -1 };
            // Score to beat; starting at 0, the first pairing that passes the angle test wins
            // unless a later one scores at least as much.
            double ANGMAX = 0;

            // CURRENT and every candidate need at least two points, since second and
            // second-to-last points are read.
            List<Coordinate> CURRENT = LLPTS[i];

            //coordinates of first point, second point, last point and second to last point
            Coordinate p1 = CURRENT[0];
            // p2 and p4 are the neighbours of the end points and give each end its direction for
            // included_angle.
            Coordinate p2 = CURRENT[1];
            Coordinate p3 = CURRENT[CURRENT.Count - 1];
            Coordinate p4 = CURRENT[CURRENT.Count - 2];

            

            //para rodar apenas as curvas 
            for (int con = 0; con < LLPTS.Count; con++)
            {
                // Skips the line itself and every line already in USADAS.
                if (!USADAS.Contains(con) && i != con)
                {
                    List<Coordinate> COCURRENT = LLPTS[con];

                    //coordinates of first point, second point, last point and second to last point
                    Coordinate cop1 = COCURRENT[0];
                    Coordinate cop2 = COCURRENT[1];
                    Coordinate cop3 = COCURRENT[COCURRENT.Count - 1];
                    Coordinate cop4 = COCURRENT[COCURRENT.Count - 2];

                    //current - first cocurrent - first
                    if (p1.Distance(cop1) <= MAXDIS)
                    {
                        // Code 1: current's first point and candidate's first point;
                        // Coordinate.Distance is the planar distance between them.
                        double ang1 = included_angle(p2, p1, cop1);
                        double ang2 = included_angle(cop2, cop1, p1);
                        // Both angles, one taken at each line's end, must reach MINANG, so one
                        // poor side rejects the pairing even when the other side is good.
                        if (ang1 >= MINANG && ang2 >= MINANG)
                        {

                            // The sum ranks pairings; e.g. angles 2.5 + 2.8 = 5.3 beat an earlier
                            // 2.4 + 2.6 = 5.0.
                            double angT = ang1 + ang2;
                            // With >=, a tie goes to the pairing checked later, whether a later
                            // end code or a later candidate.
                            if (angT >= ANGMAX)
                            {
                                ANGMAX = angT;
                                INTA = new List<int> { con, 1 };
                            }

                        }

                    }

                    //current - first cocurrent - last
                    if (p1.Distance(cop3) <= MAXDIS)
                    {
                        // Code 2: current's first point and candidate's last point; cop4 gives the
                        // candidate's direction at that end.
                        double ang1 = included_angle(p2, p1, cop3);
                        double ang2 = included_angle(cop4, cop3, p1);
                        if (ang1 >= MINANG && ang2 >= MINANG)
                        {

                            double angT = ang1 + ang2;
                            if (angT >= ANGMAX)
                            {
                                ANGMAX = angT;
                                INTA = new List<int> { con, 2 };
                            }

                        }

                    }

                    //current - last cocurrent - first
                    if (p3.Distance(cop1) <= MAXDIS)
                    {
                        // Code 3: current's last point and candidate's first point.
                        double ang1 = included_angle(p4, p3, cop1);
                        double ang2 = included_angle(cop2, cop1, p3);
                        if (ang1 >= MINANG && ang2 >= MINANG)
                        {

                            double angT = ang1 + ang2;
                            if (angT >= ANGMAX)
                            {
                                ANGMAX = angT;
                                INTA = new List<int> { con, 3 };
                            }

                        }

                    }

                    // current - last cocurrent - last
                    if (p3.Distance(cop3) <= MAXDIS)
                    {
                        // Code 4: both last points.
                        double ang1 = included_angle(p4, p3, cop3);
                        double ang2 = included_angle(cop4, cop3, p3);
                        if (ang1 >= MINANG && ang2 >= MINANG)
                        {

                            double angT = ang1 + ang2;
                            if (angT >= ANGMAX)
                            {
                                ANGMAX = angT;
                                INTA = new List<int> { con, 4 };
                            }

                        }

                    }
                }
            }

            // AGE_CONNECT reads the end code to decide which of the two lines to reverse.
            return INTA;
        }

        /// <summary>
        /// coordinates in a multipolygon object AGE_MPOLYGON
        /// </summary>
        /// <param name="COORDS"></param>
        /// <returns></returns>
        public static MultiPolygon AGE_MPOLYGON(List<List<Coordinate>> COORDS)
        {
            // Each list becomes the outer shell of one polygon with no holes, so it must close on
            // its first coordinate to form a LinearRing.
            List<Polygon> LP = new List<Polygon>();
            for (int i = 0; i < COORDS.Count; i++)
            {
                Polygon P = new Polygon(new LinearRing(COORDS[i].ToArray<Coordinate>()));
                LP.Add(P);
            }
            // An empty COORDS gives null rather than an empty multipolygon.
            if (LP.Count > 0)
            {
                return new MultiPolygon(LP.ToArray<Polygon>());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Coordinates in a linestring object AGE_LINESTRING
        /// </summary>
        /// <param name="COORDS"></param>
        /// <returns></returns>
        public static LineString AGE_LINESTRING(List<Coordinate> COORDS)
        {
            // An empty list gives null.
            if (COORDS.Count > 0)
            {
                return new LineString(COORDS.ToArray<Coordinate>());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// symetric multiple buffer
        /// </summary>
        /// <param name="CURVE"></param>
        /// <param name="SPC"></param>
        /// <param name="REP"></param>
        /// <returns></returns>
        public static List<Geometry> AGE_SYMM_MBUFFER(LineString CURVE, double SPC, int REP)
        {
            // Two-sided buffers with round corners and flat ends, one at distance SPC * i for each
            // i from 0 to REP - 1; e.g. SPC 2 and REP 3 give distances 0, 2 and 4, and REP of 0 or
            // less gives an empty list.
            BufferParameters bparameters = new BufferParameters
            {

                IsSingleSided = false,
                JoinStyle = JoinStyle.Round,
                EndCapStyle = EndCapStyle.Flat
            };


            List<Geometry> geomens = new List<Geometry>();
            for (int i = 0; i < REP; i++)
            {
                Geometry g = CURVE.Buffer((SPC * i), bparameters);
                // A buffer can come back in several parts; each part is added separately, so the
                // result can have more than REP entries.
                for (int a = 0; a < g.NumGeometries; a++)
                {
                    geomens.Add(g.GetGeometryN(a));
                }

            }
            return geomens;
        }

        /// <summary>
        /// "creates buffers inside a curve"
        /// </summary>
        /// <param name="BND"></param>
        /// <param name="CURVE"></param>
        /// <param name="SPC"></param>
        /// <returns></returns>
        public static List<Geometry> AGK_CVR_MBUFFER(MultiPolygon BND, LineString CURVE, double SPC)
        {
            // Grows two-sided buffers around CURVE in steps of SPC, with mitred corners and round
            // ends, and keeps the part of each that lies inside BND; e.g. with SPC 3 the distances
            // are 3, 6, 9 and so on.
            BufferParameters bparameters = new BufferParameters
            {

                IsSingleSided = false,
                JoinStyle = JoinStyle.Mitre,
                EndCapStyle = EndCapStyle.Round
            };
            Geometry part = CURVE.Buffer(SPC, bparameters);
            List<Geometry> MB = new List<Geometry>();
            // Multiplier for the next buffer; the first one was built with 1 before the loop.
            int c = 2;

            // Overlaps is true only while buffer and boundary share interior and neither contains
            // the other, so the loop ends once the buffer contains BND, and it never runs if the
            // first buffer lies fully inside BND or misses it.
            while (BND.Overlaps(part))
            {
                Geometry inter = part.Intersection(BND);
                if (inter != null)
                {
                    for (int i = 0; i < inter.NumGeometries; i++)
                    {
                        // Each part of the clipped buffer is added as its own geometry.
                        MB.Add(inter.GetGeometryN(i));
                    }

                }
                part = CURVE.Buffer(SPC * c, bparameters);
                c++;
            }

           

            return MB;
        }

        /// <summary>
        /// "creates first curve for the software "
        /// </summary>
        /// <param name="CURVE"></param>
        /// <param name="COO"></param>
        /// <returns></returns>
        public static List<Coordinate> AGK_CVR_SBUFFER(LineString CURVE, Coordinate COO)
        {
            // Finds the side of CURVE on which COO lies and returns a one-sided offset on that
            // side at COO's distance from the curve.
            List<Coordinate> LC = new List<Coordinate>();
            BufferParameters bparameters = new BufferParameters
            {

                IsSingleSided = true,
                JoinStyle = JoinStyle.Round,
                EndCapStyle = EndCapStyle.Flat
            };

            // Only X and Y of COO are kept.
            Point po = new Point(new Coordinate(COO.X, COO.Y));

            double dist = po.Distance(CURVE);
            BufferOp BO = new BufferOp(CURVE, bparameters);
            // One BufferOp serves both single-sided buffers; distances +dist and -dist place them
            // on opposite sides of the curve.
            Geometry outside = BO.GetResultGeometry(dist);
            Geometry inside = BO.GetResultGeometry(-(dist));


          
            // The side whose buffer is nearer to COO is taken as COO's side; on a tie the negative
            // side is used.
            if (po.Distance(outside) < po.Distance(inside))
            {
                // Only the first part's coordinates are returned; any further parts of a split
                // buffer are dropped.
                LC = outside.GetGeometryN(0).Coordinates.ToList<Coordinate>();
                // The sign records the side and the size records the distance; AGK_COVER_OFFSET
                // reads this value.
                DIST_FURROWS = dist;
            }
            else
            {
                LC = inside.GetGeometryN(0).Coordinates.ToList<Coordinate>();
                DIST_FURROWS = -(dist);
            }

            return LC;
        }
      
        /// <summary>
        /// cria os geometrycollections dos furrows
        /// </summary>
        /// <param name="LCURVE"></param>
        /// <param name="SPC"></param>
        /// <returns></returns>
        public static List<Geometry> AGK_COVER_OFFSET(List<Coordinate> LCURVE, double SPC)
        {
            // MB is returned as built; the offset lines go into the shared LST_FURROWS, which is
            // replaced with a new empty list on every call.
            List<Geometry> MB= new List<Geometry>();

            LST_FURROWS = new List<Geometry>();

            if (LST_FURROWS.Count == 0)
            {
                BufferParameters bparameters = new BufferParameters
                {

                    IsSingleSided = true,
                    JoinStyle = JoinStyle.Round,
                    EndCapStyle = EndCapStyle.Flat
                };



                //inidica se vai ser pra fora ou para dentro 
                double defin = DIST_FURROWS / Math.Abs(DIST_FURROWS);

                //total de faixas para um dos lados
                int total = Convert.ToInt32(System.Math.Truncate(Math.Abs(DIST_FURROWS) / SPC));

                // defin is +1 or -1, the sign of DIST_FURROWS, and total is how many whole SPC
                // steps fit in its size; e.g. -10.5 with SPC 3 gives defin -1 and total 3, so
                // offsets at -3, -6 and -9. If DIST_FURROWS is 0, total is 0 and no line is made.
                BufferOp BO = new BufferOp(new LineString(LCURVE.ToArray<Coordinate>()), bparameters);
                for (int i = 1; i <= total; i++)
                {



                    // Each step reuses the same BufferOp with a new distance.
                    Geometry g = BO.GetResultGeometry(i * SPC * defin);
                    if (g != null)
                    {
                        for (int p = 0; p < g.NumGeometries; p++)
                        {
                            List<Coordinate> LCOR = new List<Coordinate>();
                            foreach (Coordinate c in g.GetGeometryN(p).Coordinates)
                            {
                                // Drops vertices equal in X and Y to a vertex of LCURVE, keeping
                                // those that lie off the source curve.
                                if (!LCURVE.Contains(c))
                                {
                                    LCOR.Add(c);
                                }
                            }

                            // A gap under 0.25 units between first and last kept vertex means the
                            // remaining vertices still form a closed ring that has to be opened.
                            double dist = Math.Sqrt(Math.Pow(LCOR[0].X - LCOR.Last().X, 2) + Math.Pow(LCOR[0].Y - LCOR.Last().Y, 2));

                            //bufferings ja vem fechados
                            if (dist < 0.25)
                            {
                                //localização da maior distância entre dois pontos seguidos
                                double dist2 = 0;
                                //indice anterior do maior
                                int indice = 0;
                                //existem alguns furados por loops (erro na criação do buffer)
                                for (int o = 1; o < LCOR.Count; o++)
                                {
                                    // Finds the longest step between consecutive vertices; indice
                                    // is the index just before it.
                                    dist = Math.Sqrt(Math.Pow(LCOR[o].X - LCOR[o - 1].X, 2) + Math.Pow(LCOR[o].Y - LCOR[o - 1].Y, 2));
                                    if (dist > dist2)
                                    {
                                        dist2 = dist;
                                        indice = o - 1;
                                    }
                                }


                                // Rotates the list to start just after the longest step, opening
                                // the ring there; e.g. with six vertices and the longest step
                                // between 2 and 3, indice is 2 and the order becomes 3, 4, 5, 0,
                                // 1, 2.
                                List<Coordinate> newlist = new List<Coordinate>();
                                List<Coordinate> oldcoords = new List<Coordinate>(LCOR.GetRange(0, indice + 1));
                                List<Coordinate> newcoords = new List<Coordinate>(LCOR.GetRange(indice + 1, LCOR.Count - (indice + 1)));
                                newlist.AddRange(newcoords);
                                newlist.AddRange(oldcoords);
                                LCOR = new List<Coordinate>(newlist);

                            }

                            if (LCOR.Count > 0)
                            {
                              // Each buffer part becomes a separate LineString.
                              LST_FURROWS.Add(new LineString(LCOR.ToArray()));
                              
                            }
                        }

                    }
                }
            }

            return MB;
        }

        /// <summary>
        /// angle of two coordinates
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double angpts(Coordinate p1, Coordinate p2)
        {
            // Direction from p1 to p2 in radians, from -π to π, measured counter-clockwise from
            // the positive X axis; e.g. (0,0) to (0,1) gives π/2.
            return Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

        }

        /// <summary>
        /// estende uma curva em até a delta no inicio e no final
        /// legacy
        /// </summary>
        /// <param name="LPTS_ORI"></param>
        /// <param name="DELTA"></param>
        /// <param name="INI"></param>
        /// <param name="FIM"></param>
        /// <returns></returns>
        public static List<Coordinate> AE_ESTENDE_CURVA(List<Coordinate> LPTS_ORI, double DELTA, bool INI, bool FIM)
        {
            List<Coordinate> EXT = new List<Coordinate>();
            // A1 is the direction from the second point toward the first, pointing outward at the
            // start, and A2 points outward at the end; e.g. for (0,0), (1,0), (2,0), A1 is π and
            // A2 is 0.
            double A1 = angpts(LPTS_ORI[1], LPTS_ORI[0]);
            double A2 = angpts(LPTS_ORI[LPTS_ORI.Count - 2], LPTS_ORI[LPTS_ORI.Count - 1]);
            // PolarPoint is given each end point, its outward direction and DELTA.
            Coordinate C1 = PolarPoint(LPTS_ORI[0], A1, DELTA);
            Coordinate C2 = PolarPoint(LPTS_ORI[LPTS_ORI.Count - 1], A2, DELTA);

            // The original end points are removed from the caller's list, so C1 and C2 replace
            // them; an end whose flag is false loses its point with nothing in its place. In the
            // three-point example only (1,0) stays between C1 and C2, and with two points only C1
            // and C2 can remain.
            LPTS_ORI.RemoveAt(0);
            LPTS_ORI.RemoveAt(LPTS_ORI.Count - 1);

            if (INI)
            {
                EXT.Add(C1);
            }
            if (LPTS_ORI.Count > 0)
            {
                EXT.AddRange(LPTS_ORI);

            }
            if (FIM)
            {
                EXT.Add(C2);
            }


            return EXT;
        }

        /// <summary>
        /// estende uma curva em até a delta no inicio e no final
        /// metodo antigo
        /// </summary>
        /// <param name="LPTS_ORI"></param>
        /// <param name="DELTA"></param>
        /// <param name="INI"></param>
        /// <param name="FIM"></param>
        /// <returns></returns>
        public static List<Coordinate> AE_ESTENDE_CURVA2(List<Coordinate> LPTS_ORI, double DELTA, bool INI, bool FIM)
        {
            List<Coordinate> EXT = new List<Coordinate>();
            // A positive DELTA lengthens: all original points are kept, the input is not altered,
            // and C1 and C2 are added outside the ends.
            if (DELTA > 0)
            {
                double A1 = angpts(LPTS_ORI[1], LPTS_ORI[0]);
                double A2 = angpts(LPTS_ORI[LPTS_ORI.Count - 2], LPTS_ORI[LPTS_ORI.Count - 1]);
                Coordinate C1 = PolarPoint(LPTS_ORI[0], A1, DELTA);
                Coordinate C2 = PolarPoint(LPTS_ORI[LPTS_ORI.Count - 1], A2, DELTA);

                if (INI)
                {
                    EXT.Add(C1);
                }
                if (LPTS_ORI.Count > 0)
                {
                    EXT.AddRange(LPTS_ORI);

                }
                if (FIM)
                {
                    EXT.Add(C2);
                }

            }
            else
            {
                // Zero or negative DELTA shortens instead: each flagged end is cut back by |DELTA|
                // along the line.
                LineString l = new LineString(LPTS_ORI.ToArray());
                double p = 0;
                // p counts the ends to cut, and the line must be longer than the total removed;
                // e.g. length 10, DELTA -3 and both flags give p 2 and 10 > 6, while a length of 5
                // fails and an empty list is returned.
                if (INI)
                {
                    p++;
                }
                if (FIM)
                {
                    p++;
                }

                if (l.Length > Math.Abs(DELTA) * p)
                {
                    Coordinate c1 = LPTS_ORI.First(), c2 = LPTS_ORI.Last();
                    if (INI)
                    {
                        // AGE_POINTATDIST is called with |DELTA| for the start cut and with length
                        // minus |DELTA| for the end cut, 3 and 7 in the example; an unflagged end
                        // keeps its original point.
                        c1 = AGE_POINTATDIST(LPTS_ORI, Math.Abs(DELTA));
                    }
                    if (FIM)
                    {
                        c2 = AGE_POINTATDIST(LPTS_ORI, (l.Length - Math.Abs(DELTA)));
                    }

                    // Each cut point is located on l as a LinearLocation, a segment index and
                    // fraction, and ExtractLineByLocation returns the part of l between the two
                    // locations.
                    NetTopologySuite.LinearReferencing.LinearLocation L1 = NetTopologySuite.LinearReferencing.LocationIndexOfPoint.IndexOf(l, c1);
                    NetTopologySuite.LinearReferencing.LinearLocation L2 = NetTopologySuite.LinearReferencing.LocationIndexOfPoint.IndexOf(l, c2);

                    NetTopologySuite.Geometries.Geometry Gtemp = NetTopologySuite.LinearReferencing.ExtractLineByLocation.Extract(l, L1, L2);

                    EXT = Gtemp.Coordinates.ToList<Coordinate>();
                }

            }
            return EXT;
        }

        /// <summary>
        /// grays scale AGE_BITMAP
        /// </summary>
        /// <param name="COORDS"></param>
        /// <param name="R"></param>
        /// <param name="G"></param>
        /// <param name="B"></param>
        /// <param name="ESP"></param>
        /// <param name="COMFUNDO"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap AGE_BITMAP(System.Collections.Generic.List<NetTopologySuite.Geometries.Coordinate> COORDS, int R, int G, int B, int ESP, bool COMFUNDO)
        {
            // Bounding box of all coordinates; COORDS must not be empty, since COORDS[0] is read
            // below.
            double MAXX = double.MinValue, MINX = double.MaxValue, MAXY = double.MinValue, MINY = double.MaxValue;
            foreach (NetTopologySuite.Geometries.Coordinate COR in COORDS)
            {
                if (COR.X > MAXX)
                {
                    MAXX = COR.X;
                }
                if (COR.Y > MAXY)
                {
                    MAXY = COR.Y;
                }
                if (COR.X < MINX)
                {
                    MINX = COR.X;
                }
                if (COR.Y < MINY)
                {
                    MINY = COR.Y;
                }
            }

            double DX = MAXX - MINX, DY = MAXY - MINY;

            // The larger extent is scaled to 700 pixels, keeping the aspect ratio; e.g. DX 350 and
            // DY 175 give ESCALA 2.
            double ESCALA = 700.0 / DX;
            if (DX < DY)
            {
                ESCALA = 700.0 / DY;
            }

            // Fixed 800 by 800 pixels; without COMFUNDO the background is left as the new bitmap
            // was created.
            System.Drawing.Bitmap b = new System.Drawing.Bitmap(800, 800);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
            {
                if (COMFUNDO)
                {
                    g.Clear(System.Drawing.Color.White);
                }

                // Transforms are prepended, so the translation applies first and a point's y
                // becomes 800 - y, putting Y = 0 on the bottom row with Y growing upward.
                g.ScaleTransform(1, -1);
                g.TranslateTransform(0, -(800));


                // Centres the drawing in the 700-pixel area inside a 50-pixel margin; with the
                // example, MXS is 50 and MYS is 50 + (700 - 350) / 2 = 225.
                float MYS = (float)(50F + ((800.0F - 100F) - (DY * ESCALA)) / 2F);
                float MXS = (float)(50F + ((800.0F - 100F) - (DX * ESCALA)) / 2F);

                //pega os X e Y do ponto
                float XB = (float)((COORDS[0].X - MINX) * ESCALA) + MXS; float YA = (float)((COORDS[0].Y - MINY) * ESCALA) + MYS;

                // Connects consecutive points with segments; a single coordinate draws nothing.
                for (int i = 1; i < COORDS.Count; i++)
                {
                    //pega os X e Y do ponto
                    float XD = (float)((COORDS[i].X - MINX) * ESCALA) + MXS; float YD = (float)((COORDS[i].Y - MINY) * ESCALA) + MYS;

                    //cria uma caneta com a espessura e definiçao dos argumentos
                    System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.FromArgb(R, G, B), ESP);

                    g.DrawLine(p, XB, YA, XD, YD);
                    // The end of this segment becomes the start of the next.
                    XB = XD; YA = YD;
                }
            }
            // The Bitmap is not disposed here; the caller receives it.
            return b;
        }
    }
}

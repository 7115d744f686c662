/*
 * Builds and joins turn geometry for path polylines with NetTopologySuite. AGE_FILLET finds sharp
 * corners in the buffer outline of a curve and replaces the curve's passage near each corner with
 * a circular arc of the turning radius. AGE_CONNECT_TURNS cuts path lines where turn maneuvers
 * end. When asked, it then chains maneuvers and path pieces whose ends lie within 0.10 of each
 * other and turns each chain to start near a given point. AGE_FILLET2 takes the smaller side of a
 * curve's radius band, rebuilds an offset outline from it, clips that outline against a shrunken
 * boundary polygon and joins what remains into one coordinate list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Algorithm.Locate;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Triangulate;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Returns a list holding the filleted curve, or an empty list when the buffer is null or
        /// has three or fewer distinct vertices. CURVE is only reassigned to new lists, never
        /// modified, so when no corner gets an arc OUT holds the caller's own list.
        /// </summary>
        public static List<List<Coordinate>> AGE_FILLET(List<Coordinate> CURVE, double RGiro)
        {
            List<List<Coordinate>> OUT = new List<List<Coordinate>>();

            LineString line1 = new LineString(CURVE.ToArray());
            // The buffer uses default round joins and caps, so bends show as rounded arcs on their
            // outer side and as sharp vertices on their inner side; those sharp vertices are the
            // corners sought below.
            Geometry bff = line1.Buffer(RGiro);

            if (bff != null)
            {
                List<Coordinate> LCOORD = new List<Coordinate>();
                Coordinate[] CS = bff.Coordinates;
                // Distinct drops the ring's repeated closing point and any other repeats, so the
                // triples that wrap around the ring's start are checked separately after the loop.
                CS = CS.Distinct().ToArray();
                
                if (CS.Length > 2)
                {
                    // Each triple tests its middle vertex; the result of included_angle is turned
                    // from radians to degrees, and under 160° marks a corner. With the default 8
                    // segments per quarter circle, a rounded arc turns 11.25° per vertex, leaving
                    // about 168.75° at each, so arc vertices are not taken.
                    for (int i = 2; i < CS.Length; i++)
                    {
                        Coordinate p1 = CS[i - 2];
                        Coordinate p2 = CS[i - 1];
                        Coordinate p3 = CS[i];
                        double angle = AGENGINE.included_angle(p1, p2, p3);
                        if (angle / Math.PI * 180.0 < 160)
                        {
                            LCOORD.Add(CS[i - 1]);
                        }

                    }

                    // These two checks close the ring: the last vertex is tested with the
                    // second-last and the first, then the first vertex with the last and the
                    // second.
                    if (AGENGINE.included_angle(CS[CS.Length - 2], CS[CS.Length - 1], CS[0]) / Math.PI * 180.0 < 160)
                    {
                        LCOORD.Add(CS[CS.Length - 1]);
                    }


                    if (AGENGINE.included_angle(CS[CS.Length - 1], CS[0], CS[1]) / Math.PI * 180.0 < 160)
                    {
                        LCOORD.Add(CS[0]);
                    }

                   

                    //Segmentos da curva original
                    List<LineString> LS = new List<LineString>();
                    // LCOORD is taken once from the original buffer, while LS is rebuilt after
                    // each fillet below, so later corners are tested against the already filleted
                    // curve.
                    for (int i = 1; i < CURVE.Count; i++)
                    {
                        LineString LINE = new LineString(
                            new Coordinate[] {
                               CURVE[i-1],
                               CURVE[i]
                            }
                            );

                        LS.Add(LINE);
                    }

                    foreach (Coordinate CI in LCOORD)
                    {
                        Point pt = new Point(CI);
                        // The circle is 0.025 wider than RGiro, so segments lying at exactly RGiro
                        // from the corner, where arc points are placed, still intersect it.
                        Geometry buffCI = pt.Buffer(RGiro + 0.025);
                        // to_out gathers the curve before the corner, LADD the curve after it, and
                        // f_intersection one point from each segment that meets the circle.
                        List<Coordinate> to_out = new List<Coordinate>();
                        List<Coordinate> LADD = new List<Coordinate>();
                        List<Coordinate> LNOADD = new List<Coordinate>();
                        List<Coordinate> f_intersection = new List<Coordinate>();

                        // Segments are walked in curve order. Before a second hit, segment starts
                        // go to to_out, and both ends go there when a segment misses the circle.
                        // From the second hit on, segment ends go to LADD. With exactly one hit so
                        // far, a missing segment is dropped. Example: curve A,B,C bending at B
                        // with both segments crossing the circle: AB gives hit x1 and to_out=[A];
                        // BC gives hit x2 and LADD=[C].
                        for (int i = 0; i < LS.Count; i++)
                        {
                            LineString xlinha = LS[i];

                            if (buffCI.Intersects(xlinha))
                            {
                                Geometry xi = buffCI.Intersection(xlinha);

                                if (xi.NumGeometries > 0)
                                {
                                    if (xi.Coordinates.ToList().Count > 0)
                                    {
                                        // Only the first coordinate of the clipped piece is kept,
                                        // so each segment adds at most one point.
                                        f_intersection.Add(xi.Coordinates.ToList()[0]);

                                    }

                                    if (f_intersection.Count > 1)
                                    {
                                        LADD.Add(xlinha.Coordinates[1]);
                                    }
                                    else
                                    {
                                        to_out.Add(xlinha.Coordinates[0]);
                                    }

                                   

                                }
                            }
                            else
                            {
                                if (f_intersection.Count == 0)
                                {
                                    to_out.Add(xlinha.Coordinates[0]);
                                    to_out.Add(xlinha.Coordinates[1]);
                                }
                                else
                                {
                                    if (f_intersection.Count > 1)
                                    {
                                        LADD.Add(xlinha.Coordinates[0]);
                                        LADD.Add(xlinha.Coordinates[1]);
                                    }
                                   
                                }
                            }



                        }

                        // With fewer than two hits the corner is left alone, and to_out and LADD
                        // are discarded.
                        if (f_intersection.Count > 1)
                        {
                            double ang_i = angpts(CI, f_intersection[0]);

                            Coordinate p_start = f_intersection[0];

                            double ang_i1 = angpts(CI, f_intersection.Last());

                            Coordinate p_end = f_intersection.Last();
                            // sig picks the turning direction: p_start is offset 0.1 at ang_i plus
                            // and minus a right angle, and the offset nearer p_end decides whether
                            // the arc steps by plus or minus adif.
                            Coordinate p_start_t = AGENGINE.PolarPoint(p_start, ang_i + Math.PI / 2.0, 0.1);
                            Coordinate p_start_t2 = AGENGINE.PolarPoint(p_start, ang_i - Math.PI / 2.0, 0.1);
                            double sig = 1.0;

                            if (p_end.Distance(p_start_t) > p_end.Distance(p_start_t2))
                            {
                                sig = -1.0;
                            }

                           

                            double angle = included_angle(p_start, CI, p_end);
                            // The angle at CI is cut into 10 equal steps; 9 interior points at
                            // radius RGiro plus the two hit points make 11 arc vertices. Example:
                            // a 90° angle gives steps of 9°.
                            double adif = angle / 10.0;
                            List<Coordinate> cX = new List<Coordinate>();
                            cX.Add(p_start);
                            for (int i = 0; i < 9; i++)
                            {
                                ang_i += adif * sig;
                                Coordinate p = AGENGINE.PolarPoint(CI, ang_i, RGiro);
                                cX.Add(p);
                            }

                            cX.Add(p_end);

                            // Continuing the example, the new curve is [A, x1, nine arc points,
                            // x2, C]; Distinct removes points that were added twice where
                            // consecutive segments shared an end.
                            to_out.AddRange(cX);
                            to_out.AddRange(LADD);

                            CURVE = to_out.Distinct().ToList();

                            //refaz segmentos
                            LS = new List<LineString>();
                            for (int i = 1; i < CURVE.Count; i++)
                            {
                                LineString LINE = new LineString(
                                    new Coordinate[] {
                               CURVE[i-1],
                               CURVE[i]
                                    }
                                    );

                                LS.Add(LINE);
                            }

                        }

                    }


                    OUT.Add(CURVE);

                }
            }



            return OUT;

        }


        /// <summary>
        /// Lists in MANOBRAS and the path pieces are reversed, trimmed and extended in place, and
        /// the returned lists are those same objects, so with JOIN the caller's maneuver lists
        /// change. Without JOIN the result is the path pieces followed by the MANOBRAS lists.
        /// </summary>
        public static List<List<Coordinate>> AGE_CONNECT_TURNS(List<List<Coordinate>> MANOBRAS, List<List<Coordinate>> CAMINHOS, Coordinate PINI, bool JOIN)
        {
            List<List<Coordinate>> to_out = new List<List<Coordinate>>();
            List<LineString> l_stubs = new List<LineString>();
            List<LineString> l_s = new List<LineString>();

            foreach (List<Coordinate> L in MANOBRAS)
            {
                // Maneuvers with two or fewer points get no stubs, so they never cut a path.
                if (L.Count > 2)
                {
                    //Primeiro
                    double ang_P1 = AGENGINE.angpts(L[0], L[1]);
                    double ang_PU = AGENGINE.angpts(L[(L.Count - 1)], L[(L.Count - 2)]);

                    //Detecta o ponto inicial
                    Coordinate P_first = L[0];
                    Coordinate P_last = L[(L.Count - 1)];

                    // Each end gets a stub 0.5 long, starting at the end point and running at the
                    // angle angpts gives for that point and its neighbour.
                    Coordinate P_firstT = AGENGINE.PolarPoints(P_first, ang_P1, 0.5);
                    Coordinate P_lastT = AGENGINE.PolarPoints(P_last, ang_PU, 0.5);

                    l_stubs.Add(new LineString((new List<Coordinate>() { P_first, P_firstT }).ToArray()));
                    l_stubs.Add(new LineString((new List<Coordinate>() { P_last, P_lastT }).ToArray()));

                   
                }
                
            }

            foreach (List<Coordinate> C in CAMINHOS)
            {
                l_s.Add(new LineString(C.ToArray()));
            }

            MultiLineString ml_manobrasBuff = new MultiLineString(l_stubs.ToArray());
            MultiLineString ml_caminhosBuff = new MultiLineString(l_s.ToArray());

            BufferParameters bp = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Flat,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Round
            };

            // With flat caps, each stub becomes a strip 0.2 wide that covers only its 0.5 length.
            // With no stubs the geometry is empty and the paths pass through whole.
            Geometry gmanobras = new BufferOp(ml_manobrasBuff, bp).GetResultGeometry(0.10);

           foreach(LineString xl in l_s)
            {
                // Subtracting the strips splits each path where a maneuver end crosses it; every
                // resulting part becomes its own entry in to_out.
                Geometry DIFF = xl.Difference(gmanobras);

                if(DIFF != null)
                {
                    for(int k = 0; k < DIFF.NumGeometries; k++)
                    {
                        to_out.Add(DIFF.GetGeometryN(k).Coordinates.ToList());
                    }
                }

               
            }


            List<List<Coordinate>> lremain = new List<List<Coordinate>>();

            // Joining works in three passes with a 0.10 end tolerance: attach each maneuver to one
            // path piece, chain the results together, then attach one more unused piece.
            if (JOIN)
            {

                bool achamerge = false;
                // indexp records path pieces already used, so no piece is attached to two
                // maneuvers.
                List<int> indexp = new List<int>();

                for(int km = 0; km < MANOBRAS.Count; km++)
                {
                    List<Coordinate> MT = MANOBRAS[km];
                    achamerge = false;

                    for (int kp = 0; kp < to_out.Count; kp++)
                    {
                        // Four end pairings are tried in order. In each, the maneuver's touching
                        // point is dropped as a duplicate and the maneuver is appended after the
                        // piece, with either list reversed first so the touching ends meet.
                        // Example: piece [P,Q] and maneuver [Q',R,S] with Q' within 0.10 of Q give
                        // [P,Q,R,S].
                        if(to_out[kp].Count > 1 && !indexp.Contains(kp) && MT.Count > 1)
                        {
                            List<Coordinate> OUT_PCOORD = to_out[kp];
                            if(OUT_PCOORD.Last().Distance(MT[0]) < 0.10)
                            {
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain.Add(OUT_PCOORD);

                                indexp.Add(kp);
                                achamerge = true;
                                break;
  
                            }


                            if (OUT_PCOORD.Last().Distance(MT.Last()) < 0.10)
                            {
                                MT.Reverse();
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain.Add(OUT_PCOORD);

                                indexp.Add(kp);
                                achamerge = true;
                                break;

                            }


                            if (OUT_PCOORD[0].Distance(MT[0]) < 0.10)
                            {
                                OUT_PCOORD.Reverse();
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain.Add(OUT_PCOORD);

                                indexp.Add(kp);
                                achamerge = true;
                                break;

                            }

                            if (OUT_PCOORD[0].Distance(MT.Last()) < 0.10)
                            {
                                OUT_PCOORD.Reverse();
                                MT.Reverse();
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain.Add(OUT_PCOORD);

                                indexp.Add(kp);
                                achamerge = true;
                                break;

                            }

                           

                        }
                        
                    }

                    // A maneuver touching no piece is kept alone. Path pieces not joined in this
                    // pass reach the result only through the last pass.
                    if (!achamerge)
                    {
                        lremain.Add(MT);
                    }

                }

                List<List<Coordinate>> tmerge = new List<List<Coordinate>>();
                // Each round takes the first list and merges into it every later list whose end
                // lies within 0.10 of its current ends, using the same four pairings with the
                // roles swapped. Lists of one point or fewer are dropped. If the round removed
                // anything, the grown list goes back to the end for another round; otherwise it is
                // finished and moves to tmerge. Each round shortens lremain, so the loop ends.
                while (lremain.Count > 0)
                {
                    List<Coordinate> mthis = lremain[0];
                    lremain.RemoveAt(0);
                    List<List<Coordinate>> newlist = new List<List<Coordinate>>();

                    for (int kp = 0; kp < lremain.Count; kp++)
                    {
                        bool notfind = true;

                        if(lremain[kp].Count > 1)
                        {
                            List<Coordinate> m_o_atual = lremain[kp];

                            // mthis is replaced by the merged list, so later comparisons in the
                            // same scan use its new ends.
                            if (m_o_atual.Last().Distance(mthis[0]) < 0.10)
                            {
                                mthis.RemoveAt(0);
                                m_o_atual.AddRange(mthis);
                                mthis = m_o_atual;
                                notfind = false;
                                
                            }

                            else if (m_o_atual.Last().Distance(mthis.Last()) < 0.10)
                            {
                                mthis.Reverse();
                                mthis.RemoveAt(0);
                                m_o_atual.AddRange(mthis);
                                mthis = m_o_atual;
                                notfind = false;
                            }

 

                            else if (m_o_atual[0].Distance(mthis[0]) < 0.10)
                            {
                                m_o_atual.Reverse();
                                mthis.RemoveAt(0);
                                m_o_atual.AddRange(mthis);
                                mthis = m_o_atual;
                                notfind = false;

                            }

                            else if (m_o_atual[0].Distance(mthis.Last()) < 0.10)
                            {
                                m_o_atual.Reverse();
                                mthis.Reverse();
                                mthis.RemoveAt(0);
                                m_o_atual.AddRange(mthis);
                                mthis = m_o_atual;
                                notfind = false;

                            }

                            if (notfind)
                            {
                                newlist.Add(lremain[kp]);
                            }

                        }
                        

                    }

                    if (newlist.Count < lremain.Count)
                    {

                        lremain = newlist;
                        lremain.Add(mthis);

                    }
                    else {
                        tmerge.Add(mthis);
                    }

                }


                lremain = tmerge;

                //Realiza ligações das ponteiras
                achamerge = false;
                // achamerge is checked at the top of the outer loop, so the pass stops after the
                // first successful join: at most one extra piece is attached in total.
                for (int km = 0; km < lremain.Count; km++)
                {
                    List<Coordinate> MT = lremain[km];
                    if (achamerge)
                    {
                        break;
                    }

                    for (int kp = 0; kp < to_out.Count; kp++)
                    {
                        // Only pieces not claimed in the first pass are considered; indexp is not
                        // updated here.
                        if (!indexp.Contains(kp))
                        {
                            List<Coordinate> OUT_PCOORD = to_out[kp];
                            if (OUT_PCOORD.Last().Distance(MT[0]) < 0.10)
                            {
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain[km] = OUT_PCOORD;

                                achamerge = true;
                                break;

                            }


                            if (OUT_PCOORD.Last().Distance(MT.Last()) < 0.10)
                            {
                                MT.Reverse();
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain[km] = OUT_PCOORD;


                                achamerge = true;
                                break;

                            }


                            if (OUT_PCOORD[0].Distance(MT[0]) < 0.10)
                            {
                                OUT_PCOORD.Reverse();
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain[km] = OUT_PCOORD;

                                achamerge = true;
                                break;

                            }

                            if (OUT_PCOORD[0].Distance(MT.Last()) < 0.10)
                            {
                                OUT_PCOORD.Reverse();
                                MT.Reverse();
                                MT.RemoveAt(0);
                                OUT_PCOORD.AddRange(MT);
                                lremain[km] = OUT_PCOORD;

                                achamerge = true;
                                break;

                            }
                        }

                    }

                }


                //Finaliza
                for (int k = 0; k < lremain.Count; k++)
                {
                    // Each chain is turned so its start is the end nearer PINI; on a tie it is
                    // left as is.
                    if(lremain[k].Last().Distance(PINI) < lremain[k].First().Distance(PINI))
                    {
                        lremain[k].Reverse();
                    }
              
                }


            }
            else
            {
                // Without JOIN the result is to_out itself, with the maneuver lists appended.
                lremain = to_out;
                lremain.AddRange(MANOBRAS);
            }


            return lremain;

        }

        /// <summary>
        /// When the merge step finds lines, the result is a single list; it is empty when no band
        /// piece is found or nothing survives clipping. COORDSH must close on itself to form the
        /// LinearRing.
        /// </summary>
        public static List<List<Coordinate>> AGE_FILLET2(List<Coordinate> CURVE, List<Coordinate> COORDSH, double RGiro)
        {
            // bp2, bp3 and bp4 are identical: flat caps, round joins and 64 segments per quarter
            // circle.
            BufferParameters bp2 = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Flat,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Round,
                SimplifyFactor = 0.1,
                QuadrantSegments = 64
            };


            BufferParameters bp3 = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Flat,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Round,
                SimplifyFactor = 0.1,
                QuadrantSegments = 64
            };


            BufferParameters bp4 = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Flat,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Round,
                SimplifyFactor = 0.1,
                QuadrantSegments = 64
            };

            LineString line = new LineString(CURVE.ToArray());
            LineString EstendLine = new LineString(AE_ESTENDE_CURVA2(CURVE, RGiro / 4.0, true, true).ToArray());


            // A negative buffer shrinks the polygon, so gCoordsH is the part of COORDSH lying more
            // than twice RGiro inside its boundary; output inside it is removed later.
            Geometry gCoordsH = (new Polygon(new LinearRing(COORDSH.ToArray()))).Buffer(-RGiro * 2.0,
                64);

            

            List<List<Coordinate>> LOUTPUT = new List<List<Coordinate>>();

            // g2 is the band reaching RGiro to each side of the curve, with flat ends, and g3 is a
            // 0.01 strip along the extended curve. Removing g3 from g2 can cut the band along its
            // centre into pieces on each side of the curve.
            Geometry g2 = new BufferOp(line, bp3).GetResultGeometry(RGiro);
            Geometry g3 = new BufferOp(EstendLine, bp4).GetResultGeometry(0.01);
            

            

            Geometry xm = null;

            Geometry gdif3 = g2.Difference(g3);

            if (gdif3 != null)
            {
                // The piece with the smallest area is kept; on equal areas the earlier one wins.
                for (int k = 0; k < gdif3.NumGeometries; k++)
                {
                    if (xm == null)
                    {
                        xm = gdif3.GetGeometryN(k);
                    }
                    else
                    {
                        if (gdif3.GetGeometryN(k).Area < xm.Area)
                        {
                            xm = gdif3.GetGeometryN(k);
                        }
                    }
                }
            }




           if(xm != null)
            {
                // buff_xm widens that piece by 0.10, so the outline rebuilt below can be clipped
                // to the piece's neighbourhood.
                Geometry buff_xm = new BufferOp(xm, bp2).GetResultGeometry(0.10);
                
                List<Coordinate> LTO = new List<Coordinate>();

                // Vertices more than 0.06 from the curve are kept; this drops those along the cut,
                // which lie within about 0.01 of the curve, and leaves the piece's outer side.
                for(int j = 0; j < xm.Coordinates.Count(); j++)
                {
                    Point pj = new Point(xm.Coordinates[j]);
                    if(line.Distance(pj) > 0.06)
                    {
                        LTO.Add(xm.Coordinates[j]);
                    }
                }

                List<Coordinate> LTO2 = new List<Coordinate>();
                // For each curve vertex the nearest kept vertex is taken, which puts LTO2 in curve
                // order. Neighbouring curve vertices can pick the same vertex, so repeats are
                // possible.
                for(int jp = 0; jp < CURVE.Count; jp++)
                {
                    double dist = Double.MaxValue;
                    Coordinate cnear = new Coordinate(0.0, 0.0);
                    for (int jt = 0; jt < LTO.Count; jt++)
                    {
                        double d1 = CURVE[jp].Distance(LTO[jt]);
                        if(d1 < dist)
                        {
                            dist = d1;
                            cnear = LTO[jt];
                        }
                    }

                    if(cnear != new Coordinate(0.0, 0.0))
                    {
                        LTO2.Add(cnear);
                    }



                }

                LTO = LTO2;

                LineString lf0 = new LineString(LTO.ToArray());

              

               if((LTO[0].Distance(LTO.Last()) < 0.10) && (!lf0.IsSimple))
                {
                    LTO = AGE_REORDENA_COORDS(LTO);
                }
                

                if (LTO.Count > 1)
                {
                    // The points are buffered by RGiro with 64 segments per quarter circle and
                    // default round caps; the outline's vertices are then walked as one open line.
                    xm = new LineString(LTO.ToArray()).Buffer(RGiro,
                    64);

                    if (xm != null)
                    {
                        List<Coordinate> lvert = xm.Coordinates.ToList();

                        LTO = new List<Coordinate>();

                        for (int k = 0; k < lvert.Count; k++)
                        {
                            Point pk = new Point(lvert[k]);
                            if (line.Distance(pk) < 1.0)
                            {
                                LTO.Add(lvert[k]);
                            }

                        }

                        LineString lscoord = new LineString(lvert.ToArray());

                        // Only the stretches of that outline inside the widened piece are kept,
                        // and then anything inside gCoordsH is removed; each remaining part
                        // becomes an entry of LOUTPUT.
                        Geometry xm2 = buff_xm.Intersection(lscoord);

                        Geometry gremain = xm2.Difference(gCoordsH);
                        if (gremain != null)
                        {
                            for (int jj = 0; jj < gremain.NumGeometries; jj++)
                            {
                                LOUTPUT.Add(gremain.GetGeometryN(jj).Coordinates.ToList());
                            }
                        }
                    }
                }

                    // LineMerger joins parts that share end nodes; the merged lines are then
                    // concatenated by distance into one list, starting from the first merged line.
                    LineMerger lmp = new LineMerger();
                    foreach (List<Coordinate> lstr in LOUTPUT)
                {
                    LineString ll = new LineString(lstr.ToArray());
                    lmp.Add(ll);
                }

                IList<Geometry> merged = lmp.GetMergedLineStrings();
                if (merged.Count > 0)
                    {
                        LOUTPUT = new List<List<Coordinate>>();
                        List<Coordinate> lcoordM = merged[0].Coordinates.ToList();

                        for (int k = 1; k < merged.Count; k++)
                        {
                            List<Coordinate> lk = merged[k].Coordinates.ToList();

                            // A merged line whose first point is the nearer to the end of
                            // lcoordM is added there. Otherwise its last point meets whichever
                            // end of lcoordM lies nearer it, so it is reversed before being
                            // added at the end, or inserted as it is at the front.
                            if (lk[0].Distance(lcoordM.Last()) < lk.Last().Distance(lcoordM.Last()))
                            {
                                lcoordM.AddRange(lk);
                            }
                            else if (lk.Last().Distance(lcoordM.Last()) < lk.Last().Distance(lcoordM[0]))
                            {
                                lk.Reverse();
                                lcoordM.AddRange(lk);
                            }
                            else
                            {
                                lcoordM.InsertRange(0, lk);
                            }


                        }


                        LOUTPUT.Add(lcoordM);
                    }

            }


            return LOUTPUT;
        }
    }
}

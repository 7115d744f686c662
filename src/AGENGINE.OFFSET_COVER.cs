/*
 * Builds parallel offset curves, coverage strips and guide lines from polylines with
 * NetTopologySuite geometry. AgkOffset_Fast offsets each segment sideways, keeps only the offset
 * segments that really lie at the requested distance, joins neighbours at their intersections and
 * can round the corners. AGE_COVER uses that offset for open curves, and polygon buffering for
 * closed ones, to build a ring from a curve out to a whole multiple of SPC on the side of a given
 * point. AGE_COVERED cuts field polygons down to that ring minus earlier coverages, and
 * AGE_CROP_LINES lays out NLINES parallel lines per curve with single-sided buffers. Most geometry
 * errors are caught and ignored, so callers get partial or empty lists rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NetTopologySuite;
using NetTopologySuite.Geometries;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Offsets the polyline LPTS by |DIS|; the sign of DIS picks the side, positive to the +90°
        /// side of each segment and negative to the -90° side. It works in three passes: build the
        /// offset segments and keep the valid ones, join them into one chain, then optionally
        /// fillet the corners. When fewer than two segments survive, the result is an empty list.
        /// </summary>
        public static List<Coordinate> AgkOffset_Fast(List<Coordinate> LPTS, double DIS, bool ROUND, bool XTEND = true)
        {
            List<Coordinate> CURVE = new List<Coordinate>();

            // A single segment gets its midpoint inserted, so the later passes see two segments.
            if (LPTS.Count == 2)
            {
                Coordinate p3 = new Coordinate((LPTS[0].X + LPTS.Last().X) / 2, (LPTS[0].Y + LPTS.Last().Y) / 2);
                LPTS = new List<Coordinate>() { LPTS[0], p3, LPTS.Last() };
            }
            // XTEND first passes the input through AE_ESTENDE_CURVA2 with length 1000 and both
            // flags set. The distance checks below then measure against that processed line.
            if (XTEND == true)
            {
                LPTS = AE_ESTENDE_CURVA2(LPTS, 1000, true, true);
            }

            List<List<Coordinate>> L2 = new List<List<Coordinate>>();
            LineString mybufline = new LineString(LPTS.ToArray());

            bool ok = false;

            // MULT keeps the signed value for the side choices in this method, and DIS becomes the
            // magnitude used for every distance.
            double MULT = DIS;
            DIS = Math.Abs(DIS);

            // Each input segment t-1..t is shifted perpendicular by DIS to give the candidate
            // offset segment p1-p2.
            for (int t = 1; t < LPTS.Count; t++)
            {
                double a1 = angpts(LPTS[t - 1], LPTS[t]);

                Coordinate p1 = PolarPoint(LPTS[t - 1], a1 + Math.PI / 2, DIS);
                Coordinate p2 = PolarPoint(LPTS[t], a1 + Math.PI / 2, DIS);

                if (MULT < 0)
                {
                    p1 = PolarPoint(LPTS[t - 1], a1 - Math.PI / 2, DIS);
                    p2 = PolarPoint(LPTS[t], a1 - Math.PI / 2, DIS);
                }

                double disp1p2 = DistPts(p1, p2);

                try
                {
                    ok = false;

                    // Samples the offset segment near its middle, at fractions from 0.45 by steps
                    // of 0.05. If the nearest distance from a sample to the whole line is DIS
                    // within ±0.00015, the segment counts as valid. Segments next to a tight bend
                    // are closer than DIS to another part of the line, so they fail and are
                    // dropped.
                    for (double k = 0.45; k <= 0.55; k = k + 0.05)
                    {
                        Point pt = new Point(PolarPoint(p1, a1, disp1p2 * k));

                        NetTopologySuite.Operation.Distance.DistanceOp dist = new NetTopologySuite.Operation.Distance.DistanceOp(mybufline, pt);
                        dist.NearestPoints();
                        double d = dist.Distance();

                        if ((d >= DIS - 0.00015) && (d <= DIS + 0.00015))
                        {
                            ok = true;
                            break;
                        }
                    }

                    // Only validated segments go into L2. A geometry exception in the test also
                    // drops the segment silently.
                    if (ok)
                        L2.Add(new List<Coordinate>() { p1, p2 });
                }
                catch
                {

                }
            }

            // Join pass: start at the first kept segment's start point. For each segment, search
            // the later segments for an intersection with it.
            if (L2.Count > 1)
            {
                CURVE.Add(L2[0][0]);

                for (int t = 0; t < L2.Count; t++)
                {
                    for (int t2 = t + 1; t2 < L2.Count; t2++)
                    {
                        Coordinate ptint = lineIntersect(L2[t][0], L2[t][1], L2[t2][0], L2[t2][1], true);

                        // lineIntersect signals "no intersection" through an X of 0. A real
                        // intersection at X = 0 is therefore treated the same as none.
                        if (ptint.X != 0)
                        {
                            // The intersection is used only if it lies closer to segment t's end
                            // than the gap from that end to segment t2's start. This rejects
                            // far-away crossings of nearly parallel segments.
                            if (ptint.Distance(L2[t][1]) < L2[t][1].Distance(L2[t2][0]))
                            {
                                CURVE.Add(ptint);
                                // Sets t to t2-1 so the outer loop's increment resumes at t2,
                                // skipping the segments between, which get no vertex.
                                t = t2 - 1;
                                break;
                            }
                        }
                    }
                }
                // The chain always ends at the last kept segment's end point.
                CURVE.Add(L2.Last()[1]);

                List<Coordinate> Z1 = new List<Coordinate>();

                // Cleanup pass over the joined chain. When the segment CURVE[t]..CURVE[t+1]
                // crosses the segment CURVE[t+2]..CURVE[t+3], the small loop is cut at the
                // crossing, and t += 2 plus the loop increment resumes at CURVE[t+3].
                for (int t = 0; t < CURVE.Count; t++)
                {
                    if (t < CURVE.Count - 3)
                    {
                        Coordinate ptint = lineIntersect(CURVE[t], CURVE[t + 1], CURVE[t + 2], CURVE[t + 3], false);

                        if (ptint.X != 0)
                        {
                            Z1.Add(CURVE[t]);
                            Z1.Add(ptint);
                            t = t + 2;
                        }
                        else
                        {
                            // With no crossing, CURVE[t+1] is dropped when CURVE[t] is already
                            // nearer to CURVE[t+2] than CURVE[t+1] is, which removes a backward
                            // spike.
                            if (CURVE[t].Distance(CURVE[t + 2]) < CURVE[t + 1].Distance(CURVE[t + 2]))
                            {
                                Z1.Add(CURVE[t]);
                                t++;
                            }
                            else
                            {
                                Z1.Add(CURVE[t]);
                            }
                        }
                    }
                    else
                    {
                        // The last three vertices are copied unchanged because there are not
                        // enough points after them for the crossing test.
                        Z1.Add(CURVE[t]);
                    }
                }

                CURVE = Z1;

                // Rounding pass: interior vertices are replaced by circular arcs of radius DIS.
                // The first and last vertices are kept as they are.
                if ((ROUND == true) && (CURVE.Count >= 3))
                {
                    List<Coordinate> Z = new List<Coordinate>() { CURVE[0] };

                    for (int t = 2; t < CURVE.Count; t++)
                    {
                        Coordinate p1 = CURVE[t - 2], p2 = CURVE[t - 1], p3 = CURVE[t];

                        // Only bends sharper than π - π/60, a deviation of more than 3°, get an
                        // arc. Straighter vertices are copied.
                        if (included_angle(p1, p2, p3) < Math.PI - Math.PI / 60)
                        {
                            // Builds each adjacent segment's parallel at DIS back toward the
                            // original line, on the side opposite the offset. Their intersection
                            // ptint is then the arc centre, at distance DIS from both offset
                            // segments.
                            double a2 = angpts(p1, p2);

                            double a3 = a2 - (Math.PI / 2);
                            if (MULT < 0)
                            {
                                a3 = a2 + (Math.PI / 2);
                            }

                            Coordinate pt1 = PolarPoint(p1, a3, DIS), pt2 = PolarPoint(p2, a3, DIS);

                            double a4 = angpts(p2, p3);

                            double a5 = a4 - (Math.PI / 2d);
                            if (MULT < 0)
                            {
                                a5 = a4 + (Math.PI / 2d);
                            }

                            Coordinate pt3 = PolarPoint(p2, a5, DIS), pt4 = PolarPoint(p3, a5, DIS);

                            Coordinate ptint = lineIntersect(pt1, pt2, pt3, pt4, false);

                            if (ptint.X != 0)
                            {
                                try
                                {

                                    double a6 = angpts(p1, p2);

                                    double a7 = a6 + (Math.PI / 2);
                                    if (MULT < 0)
                                    {
                                        a7 = a6 - (Math.PI / 2);
                                    }

                                    double a8 = angpts(p2, p3);

                                    double a9 = a8 + (Math.PI / 2d);
                                    if (MULT < 0)
                                    {
                                        a9 = a8 - (Math.PI / 2d);
                                    }

                                    // pc1 and pc2 are the tangent points on the two offset
                                    // segments, and d is the angle they span at the centre.
                                    Coordinate pc1 = PolarPoint(ptint, a7, DIS), pc2 = PolarPoint(ptint, a9, DIS);

                                    DistPts(pc1, pc2);

                                    double d = included_angle(pc1, ptint, pc2);

                                    // Point count, with the arc length DIS·d divided by about 1.8.
                                    // For example, DIS = 10 and d = π/2 give 15.7/1.8 = 8.7, so np
                                    // = 9 and the loop makes 10 arc points.
                                    double np = Math.Truncate(2 * DIS * Math.PI / 2 * (d / Math.PI) / 1.8) + 1;

                                    double da = (a9 - a7) / np;
                                    // The step is d/np, made negative for a positive offset so the
                                    // sweep turns in the direction of that side, starting from
                                    // pc1's direction a7.
                                    da = (d) / np;
                                    if (MULT > 0)
                                        da = da * -1;

                                    List<Coordinate> A1 = new List<Coordinate>();

                                    for (double t2 = 0; t2 <= np; t2++)
                                    {
                                        double a = a7 + (da * t2);
                                        A1.Add(PolarPoint(ptint, a, DIS));
                                    }
                                    // The arc is reversed if its end is nearer the previous output
                                    // point, so the chain runs on without doubling back.
                                    if (A1.Last().Distance(Z.Last()) < A1.First().Distance(Z.Last()))
                                    {
                                        A1.Reverse();
                                    }

                                    Z.AddRange(A1);
                                }
                                catch
                                {
                                    // If the arc fails, or there is no centre or sharp bend (the
                                    // else branches below), the vertex itself is kept.
                                    Z.Add(p2);
                                }

                            }
                            else
                            {
                                Z.Add(p2);
                            }
                        }
                        else
                        {
                            Z.Add(p2);
                        }
                    }
                    Z.Add(CURVE.Last());
                    CURVE = Z;
                }

            }
            return CURVE;

        }

        /// <summary>
        /// Returns a coverage ring reaching from CURVE toward PT in whole steps of SPC, and a flag
        /// from AGE_EVAL_CURVE on the offset curve. Open and closed curves are handled differently.
        /// </summary>
        public static (List<Coordinate>, bool) AGE_COVER(List<Coordinate> CURVE, Coordinate PT, double SPC)
        {
            bool ok_deletar_cobertura = false;

            bool ok_talhao_fechado = false;
            // A curve whose ends meet within 0.0001 counts as closed. It is simplified with 0.01
            // and then gets its first point appended again, so it closes as a ring.
            if (CURVE.Last().Distance(CURVE.First()) < 0.0001)
            {
                CURVE = AGE_SIMPLIFY_CURVE(CURVE, 0.01);
                CURVE.Add(CURVE.First());
                ok_talhao_fechado = true;
            }
            else
            {
                CURVE = AGE_SIMPLIFY_CURVE(CURVE, 0.01);
            }

            if (ok_talhao_fechado == false)
            {
                // Open curves are passed through AE_ESTENDE_CURVA with length 1000 and both flags
                // set before any offsetting.
                CURVE = AE_ESTENDE_CURVA(CURVE, 1000, true, true);
            }

            List<Coordinate> Coor_cob_total = new List<Coordinate>();

            if (ok_talhao_fechado == false)
            {
                try
                {
                    LineString MYLINE = AGE_LINESTRING(CURVE);
                    Point MYPT = new Point(PT);
                    double d2 = MYLINE.Distance(MYPT);

                    // The side of PT is found by comparing its distance to offsets at +0.1 and
                    // -0.1. If the negative offset is nearer, sinal becomes -1.
                    LineString MYLINE2 = AGE_LINESTRING(AgkOffset_Fast(CURVE, 0.1, false, true));
                    LineString MYLINE3 = AGE_LINESTRING(AgkOffset_Fast(CURVE, -0.1, false, true));

                    double d3 = MYLINE2.Distance(MYPT);

                    double d4 = MYLINE3.Distance(MYPT);

                    double sinal = 1;

                    if (d3 > d4)
                    {
                        sinal = -1;
                    }
                    // This reduces to trunc(d2/SPC)·SPC·sinal, the whole multiple of SPC at or
                    // below PT's distance. For example, SPC = 3 and d2 = 7.4 give (6 + 1.5) - 1.5
                    // = 6. A point closer than SPC gives 0.
                    double dist = (Math.Truncate(d2 / SPC) * SPC + SPC / 2) * sinal - SPC / 2 * sinal;
                    double dist2 = SPC / 2 * -sinal + SPC / 2 * sinal;

                    List<Coordinate> curve1 = AgkOffset_Fast(CURVE, dist, false, true);
                    List<Coordinate> curve2 = AgkOffset_Fast(CURVE, dist2, false, true);

                    curve2 = CURVE;

                    // curve1 is reversed when it starts beside CURVE[0]. Walking CURVE forward and
                    // then curve1 back, plus the start point again, then traces a closed strip
                    // outline.
                    if (CURVE[0].Distance(curve1[0]) < CURVE[0].Distance(curve1.Last()))
                    {
                        curve1.Reverse();
                    }

                    Coor_cob_total.AddRange(curve2);
                    Coor_cob_total.AddRange(curve1);

                    // Closes the ring at curve2's first point.
                    Coor_cob_total.Add(curve2[0]);

                    List<Coordinate> L = new List<Coordinate>();

                    // The flag is set only when the third item returned by AGE_EVAL_CURVE for the
                    // offset curve is non-empty. If that call throws, the ring built above is
                    // still returned with the flag false.
                    var curves_cover = AGE_EVAL_CURVE(curve1, 0.001, 100000, AGE_MIN_ANGLE_CURVE, 0.001);

                    L = curves_cover.Item3;
                    if (L.Count > 0)
                    {
                        ok_deletar_cobertura = true;
                    }
                }
                catch (Exception ex)
                {

                }

            }
            else
            {
                try
                {
                    // Closed case: the simplified ring becomes a polygon, and ±0.1 buffers tell
                    // whether PT lies outside (sinal 1) or inside (sinal -1).
                    Geometry poly2 = new Polygon(new LinearRing(CURVE.ToArray()));
                    LineString MYLINE = new LineString(CURVE.ToArray());
                    Point MYPT = new Point(PT);
                    double d2 = MYLINE.Distance(MYPT);

                    LineString MYLINE2 = new LineString(poly2.Buffer(0.1).Coordinates);
                    LineString MYLINE3 = new LineString(poly2.Buffer(-0.1).Coordinates);

                    double d3 = MYLINE2.Distance(MYPT);

                    double d4 = MYLINE3.Distance(MYPT);

                    double sinal = 1;

                    if (d3 > d4)
                    {
                        sinal = -1;
                    }

                    // Same rounding as the open case. The polygon is buffered by trunc(d2/SPC)·SPC
                    // outward or inward; for example, d2 = 7.4 with SPC = 3 gives a buffer of ±6.
                    d2 = Math.Truncate(d2 / SPC) * SPC + (SPC / 2);
                    Geometry g4 = poly2.Buffer(d2 * sinal - SPC / 2 * sinal);

                    if (g4 != null)
                    {
                        // The result is the flattened coordinate list of the buffer, with every
                        // ring of every part in order. Any exception leaves the list empty.
                        Coor_cob_total = g4.Coordinates.ToList<Coordinate>();
                    }
                }
                catch (Exception ex)
                {

                }
            }
            return (Coor_cob_total, ok_deletar_cobertura);
        }

        /// <summary>
        /// Returns the pieces of each field that fall inside the coverage ring COORDS_COVER, after
        /// removing the existing coverages in LCOBERTURAS. Every ring must be closed, because each
        /// is built into a LinearRing.
        /// </summary>
        public static List<List<Coordinate>> AGE_COVERED(List<List<Coordinate>> LFIELDS, List<Coordinate> COORDS_COVER, List<List<Coordinate>> LCOBERTURAS, List<Coordinate> CURVECOORDS = null)
        {
            LineString MYCURVE = null;

            // CURVECOORDS is optional. When given, it is used below to filter the pieces by how
            // near they lie to that curve.
            if (CURVECOORDS != null)
            {
                MYCURVE = new LineString(CURVECOORDS.ToArray());
            }

            List<List<Coordinate>> Lcober = new List<List<Coordinate>>();

            try
            {
                // If the coverage ring cannot form a polygon, the whole method returns an empty
                // list.
                Polygon MYCOBER = new Polygon(new LinearRing(COORDS_COVER.ToArray()));

                foreach (List<Coordinate> coords1 in LFIELDS)
                {
                    Geometry MYFIELD = new Polygon(new LinearRing(coords1.ToArray()));
                    // Each existing coverage that touches the field is subtracted after a 0.1
                    // buffer, so thin slivers along shared edges are removed too. A failing
                    // coverage is skipped.
                    foreach (List<Coordinate> Lc in LCOBERTURAS)
                    {
                        Polygon POLYCOVER = new Polygon(new LinearRing(Lc.ToArray()));
                        try
                        {
                            if (POLYCOVER.Intersects(MYFIELD))
                            {
                                MYFIELD = MYFIELD.Difference(POLYCOVER.Buffer(0.1));
                            }
                        }
                        catch { }
                    }

                    try
                    {
                        // Buffer(0) on the coverage polygon is the usual way to get a valid
                        // polygon before intersecting it.
                        Geometry g5 = MYFIELD.Intersection(MYCOBER.Buffer(0));

                        if (g5 != null)
                        {
                            for (int m = 0; m < g5.NumGeometries; m++)
                            {
                                List<Coordinate> coords4 = new List<Coordinate>();
                                // The distance test does not depend on m2, so each part is kept or
                                // dropped as a whole. It is kept when it lies within 0.25 of the
                                // remaining field's own distance to the curve.
                                for (int m2 = 0; m2 < g5.GetGeometryN(m).Coordinates.Count(); m2++)
                                {
                                    if (MYCURVE != null)
                                    {
                                        if (g5.GetGeometryN(m).Distance(MYCURVE) < MYFIELD.Distance(MYCURVE) + 0.25)
                                        {
                                            coords4.Add(g5.GetGeometryN(m).Coordinates[m2]);
                                        }
                                    }
                                    else
                                    {
                                        coords4.Add(g5.GetGeometryN(m).Coordinates[m2]);
                                    }
                                }
                                // Parts that were filtered out leave empty lists, which are not
                                // added. A failure on one field skips only that field.
                                if (coords4.Count > 0)
                                    Lcober.Add(coords4);
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {

            }

            return Lcober;
        }

        /// <summary>
        /// Creates NLINES parallel lines per curve in LCURVES, spaced SPC apart, and returns them.
        /// Open curves are clipped to the boundary polygons in LBNDS. ROUND is not read.
        /// </summary>
        public static List<List<Coordinate>> AGE_CROP_LINES(List<List<Coordinate>> LCURVES, List<List<Coordinate>> LBNDS, int NLINES, double SPC, bool ROUND)
        {
            // Single-sided buffers with flat caps and mitred joins give polygons whose far edge is
            // the offset line on one side only.
            var bufferParameters = new NetTopologySuite.Operation.Buffer.BufferParameters();
            bufferParameters.IsSingleSided = true;
            bufferParameters.EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Flat;
            bufferParameters.JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Mitre;

            bool idpar = false;

            // NLINES2 is the number of lines per side. For an even NLINES, the lines are shifted
            // by SPC/2 so they straddle the curve. For NLINES = 4 and SPC = 3, the offsets are
            // ±1.5 and ±4.5. For NLINES = 3, the offsets are ±3 and the curve itself is a line.
            int NLINES2 = System.Convert.ToInt32(Math.Truncate((double)NLINES / 2));

            if (NLINES2 * 2 == NLINES)
            {
                idpar = true;
            }

            double dshift = 0;
            if (idpar == true)
            {
                dshift = SPC / 2;
            }

            List<List<Coordinate>> lines = new List<List<Coordinate>>();
            List<List<Coordinate>> limiteLinesPerTalhao = new List<List<Coordinate>>();

            for (int j = 0; j < LCURVES.Count; j++)
            {
                // A curve whose ends are more than 0.1 apart is handled as open, and anything else
                // as closed.
                if (LCURVES[j][0].Distance(LCURVES[j].Last()) > 0.1)
                {
                    //Open Curve!
                    List<Coordinate> curve = AE_ESTENDE_CURVA(LCURVES[j], 0.05, true, true);

                    LineString myline = new LineString(curve.ToArray());
                    List<Coordinate> curve2 = curve;

                    // With boundaries present, the curve is passed through AE_ESTENDE_CURVA again
                    // with 10. The offsets then start from that longer line, while the proximity
                    // test below still uses myline.
                    if (LBNDS.Count > 0)
                    {
                        curve2 = AE_ESTENDE_CURVA(curve2, 10, true, true);
                    }

                    // For an odd NLINES, the centre line is the curve itself.
                    if (idpar == false)
                        lines.Add(curve2);

                    LineString MYLINE = new LineString(curve2.ToArray());
                    NetTopologySuite.Operation.Buffer.BufferOp buffer = new NetTopologySuite.Operation.Buffer.BufferOp(MYLINE, bufferParameters);

                    double DIS = SPC;

                    // For each line index t0, the inner loop flips sinal to +1 and then -1, giving
                    // one offset at t0·SPC - dshift on each side.
                    for (int t0 = 1; t0 <= NLINES2; t0++)
                    {
                        int sinal = -1;
                        for (int t2 = 0; t2 <= 1; t2++)
                        {
                            sinal = sinal * -1;

                            Geometry MYGEO = buffer.GetResultGeometry((t0 * DIS - dshift) * sinal);

                            if (MYGEO != null)
                            {
                                for (int m = 0; m < MYGEO.NumGeometries; m++)
                                {
                                    List<Coordinate> LPTS = new List<Coordinate>();

                                    foreach (Coordinate c in MYGEO.GetGeometryN(m).Coordinates)
                                    {
                                        // Coordinate equality drops the buffer vertices that lie
                                        // on the base curve, which leaves mostly the offset edge.
                                        if (curve2.Contains(c) == false)
                                        {
                                            LPTS.Add(c);
                                        }
                                    }

                                    double dis = Math.Sqrt(Math.Pow(LPTS[0].X - LPTS.Last().X, 2) + Math.Pow(LPTS[0].Y - LPTS.Last().Y, 2));

                                    // If what remains begins and ends within 0.25, it is a loop.
                                    // The list is rotated to start just after the widest gap
                                    // between consecutive points, so the line opens there.
                                    if (dis < 0.25)
                                    {
                                        //Ring: open it at the widest gap
                                        double dismax = 0;
                                        int imax = 0;

                                        for (int k = 1; k < LPTS.Count; k++)
                                        {
                                            dis = Math.Sqrt(Math.Pow(LPTS[k].X - LPTS[k - 1].X, 2) + Math.Pow(LPTS[k].Y - LPTS[k - 1].Y, 2));
                                            if (dis > dismax)
                                            {
                                                dismax = dis;
                                                imax = k - 1;
                                            }
                                        }

                                        List<Coordinate> LORDER = new List<Coordinate>();
                                        List<Coordinate> LSTART = LPTS.GetRange(0, imax + 1);
                                        List<Coordinate> LEND = LPTS.GetRange(imax + 1, LPTS.Count - (imax + 1));
                                        LORDER.AddRange(LEND);
                                        LORDER.AddRange(LSTART);
                                        LPTS = LORDER;
                                    }

                                    if (LPTS.Count > 0)
                                        lines.Add(LPTS);
                                }
                            }

                            DIS = SPC;
                        }
                    }

                    // The returned list gets open-curve lines only in this branch, so an open
                    // curve with an empty LBNDS adds nothing to the result.
                    if (LBNDS.Count > 0)
                    {
                        List<LineString> lcur2 = new List<LineString>();

                        for (int t = 0; t < lines.Count; t++)
                        {
                            lcur2.Add(new LineString(lines[t].ToArray()));
                        }
                        lines = new List<List<Coordinate>>();
                        for (int t = 0; t < LBNDS.Count; t++)
                        {

                            Polygon myhull2 = new Polygon(new LinearRing(LBNDS[t].ToArray()));

                            // Only boundaries within 0.1 of the curve clip its lines. Each clipped
                            // part becomes a separate line in the result.
                            if (myline.IsWithinDistance(myhull2, 0.1))
                            {
                                foreach (LineString lcur22 in lcur2)
                                {
                                    Geometry myint = myhull2.Intersection(lcur22);
                                    if (myint != null)
                                    {
                                        for (int t2 = 0; t2 < myint.NumGeometries; t2++)
                                        {
                                            List<Coordinate> curveaux = new List<Coordinate>();

                                            for (int r = 0; r < myint.GetGeometryN(t2).Coordinates.Count(); r++)
                                            {
                                                curveaux.Add(myint.GetGeometryN(t2).Coordinates[r]);
                                            }

                                            limiteLinesPerTalhao.Add(curveaux);
                                        }
                                    }

                                }
                            }
                        }
                    }


                }
                else
                {
                    //Close Curve!

                    NetTopologySuite.Operation.Buffer.BufferOp buffer = new NetTopologySuite.Operation.Buffer.BufferOp(new LineString(LCURVES[j].ToArray()), bufferParameters);

                    // Closed curve: a single-sided buffer of the closed line. The curve itself is
                    // added first when NLINES is odd.
                    int sinal = 1;

                    if ((Math.Truncate((double)NLINES / 2) * 2 < NLINES))
                    {
                        limiteLinesPerTalhao.Add(LCURVES[j]);
                    }

                    double DIS = SPC;
                    // t3 = 0 uses a positive distance and t3 = 1 a negative one. Each side gets
                    // NLINES/2 rings at SPC·(t2+1) - dshift.
                    for (int t3 = 0; t3 < 2; t3++)
                    {
                        for (int t2 = 0; t2 < Math.Truncate((double)NLINES / 2); t2++)
                        {

                            Geometry MYGEO = buffer.GetResultGeometry((DIS * (t2 + 1) - dshift) * sinal);

                            for (int m = 0; m < MYGEO.NumGeometries; m++)
                            {
                                List<Coordinate> LCOORDS = new List<Coordinate>();

                                for (int m2 = 0; m2 < MYGEO.GetGeometryN(m).Coordinates.Count(); m2++)
                                {

                                    LCOORDS.Add(MYGEO.GetGeometryN(m).Coordinates[m2]);
                                }

                                // The first coordinate is appended again. Points equal to
                                // base-curve vertices are then removed, leaving the offset ring.
                                LCOORDS.Add(MYGEO.GetGeometryN(m).Coordinates[0]);

                                List<Coordinate> LC2 = new List<Coordinate>();

                                for (int ca = 0; ca < LCOORDS.Count(); ca++)
                                {
                                    if (LCURVES[j].Contains(LCOORDS[ca]) == false)
                                    {
                                        LC2.Add(LCOORDS[ca]);
                                    }
                                }

                                // The ring is added once, and only if AGE_ALLOWED_LIMITS_SELECTED
                                // holds at least one entry.
                                foreach (List<Tecgraf.FieldData.Point> L in AGE_ALLOWED_LIMITS_SELECTED)
                                {
                                    limiteLinesPerTalhao.Add(LC2);
                                    break;
                                }
                            }
                        }
                        sinal = sinal * -1;
                    }
                }
            }

            // Only limiteLinesPerTalhao is returned.
            return limiteLinesPerTalhao;

        }

    }
}

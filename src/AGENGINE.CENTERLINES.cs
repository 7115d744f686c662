/*
 * Turns lists of ring coordinates into centerline polylines by pairing points on opposite sides of
 * each shape and averaging them. Four variants do this, differing in how they split a ring into
 * sides. Each variant passes its per-shape lines through AGK_JOIN_LINES_SIMPLE before returning. A
 * shape that throws while being processed is skipped by an empty catch, so the output can have
 * fewer lines than there are shapes. AGE_POLYGONBYAXIS buffers a midline built by AGE_MIDLIN into
 * a band polygon, and AGE_FIXGAPS snaps centerline points onto crossing segments. The methods
 * share no state, but AGE_CVG2AXS_OLD2 and AGE_CVG2AXS_OLDER change the caller's inner lists in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Polygonize;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Centerline algorithm 1.0
        /// </summary>
        /// <param name="LCVGS">Coordinates lists</param>
        public static List<List<Coordinate>> AGE_CVG2AXS_OLD2(List<List<Coordinate>> LCVGS, int SENTIDO)
        {
            // Each ring is split at sharp corners into runs and must yield exactly four runs.
            // Opposite runs are averaged point by point into two candidate sets, and the set with
            // fewer lines after joining is returned.
            List<List<Coordinate>> AXIS = new List<List<Coordinate>>();
            List<List<Coordinate>> LMID1 = new List<List<Coordinate>>();
            List<List<Coordinate>> LMID2 = new List<List<Coordinate>>();
            foreach (List<Coordinate> l in LCVGS)
            {
                try
                {
                    // L is the same list object as l, so appending l[0] and l[1] lengthens the
                    // caller's list. The two extra points let the loop test the corners at the
                    // ring's first two vertices.
                    List<Coordinate> L = l;
                    L.Add(l[0]);
                    L.Add(l[1]);
                    List<List<Coordinate>> P_X_Corners = new List<List<Coordinate>>();
                    List<Coordinate> PX = new List<Coordinate>() { L[0] };

                    for (int i = 2; i < L.Count; i++)
                    {
                        PX.Add(L[i - 1]);
                        // 2.0943951023931953 radians is 120 degrees. When the included_angle value
                        // at L[i-1] falls below it, the current run ends at that vertex, and the
                        // vertex also starts the next run, so adjacent runs share their corner.
                        if (included_angle(L[i - 2], L[i - 1], L[i]) < 2.0943951023931953)
                        {
                            if (PX.Count > 1) { P_X_Corners.Add(PX); }
                            PX = new List<Coordinate>() { L[i - 1] };
                        }
                    }
                    if (PX.Count > 1) { P_X_Corners.Add(PX); }
                    // Take an unclosed rectangle A(0,0), B(10,0), C(10,2), D(0,2), with
                    // included_angle reporting each right angle below the threshold. L becomes
                    // A,B,C,D,A,B and the runs are [A,B], [B,C], [C,D], [D,A]; the last PX holds
                    // only A and is not added.
                    if (P_X_Corners.Count == 4)
                    {
                        List<Coordinate> LMID = new List<Coordinate>();

                        P_X_Corners[2].Reverse();
                        // The loop runs over run 0's count. If run 2 is shorter, the index throws,
                        // the catch drops the whole shape, and neither midline from it is kept.
                        for (int i = 0; i < P_X_Corners[0].Count; i++)
                        {
                            LMID.Add(new Coordinate((P_X_Corners[0][i].X + P_X_Corners[2][i].X) / 2, (P_X_Corners[0][i].Y + P_X_Corners[2][i].Y) / 2));
                        }
                        // In the rectangle example, LMID is (0,1),(10,1) along the length. RMID
                        // pairs [B,C] with reversed [A,D], giving (5,0),(5,2) across the width.
                        List<Coordinate> RMID = new List<Coordinate>();

                        P_X_Corners[3].Reverse();
                        for (int i = 0; i < P_X_Corners[1].Count; i++)
                        {
                            RMID.Add(new Coordinate((P_X_Corners[1][i].X + P_X_Corners[3][i].X) / 2, (P_X_Corners[1][i].Y + P_X_Corners[3][i].Y) / 2));
                        }
                        LMID1.AddRange(new List<List<Coordinate>>() { LMID });
                        LMID2.AddRange(new List<List<Coordinate>>() { RMID });
                    }
                }
                catch (Exception exception)
                {
                }
            }
            LMID1 = AGK_JOIN_LINES_SIMPLE(LMID1);
            LMID2 = AGK_JOIN_LINES_SIMPLE(LMID2);
            // On equal counts the second set, LMID2, is returned.
            if (LMID1.Count < LMID2.Count)
            {
                AXIS = LMID1;
            }
            else
            {
                AXIS = LMID2;
            }

            return AXIS;
        }

        public static List<List<Coordinate>> AGE_CVG2AXS_OLD(List<List<Coordinate>> LCVGS, int SENTIDO)
        {
            // Corners are found by angle, and only the first four points of the corner list (or of
            // the raw ring) are used. From these it builds a two-point line through the midpoints
            // of sides 0-1 and 2-3, and another through the midpoints of sides 1-2 and 3-0.
            List<List<Coordinate>> AXIS = new List<List<Coordinate>>();
            List<List<Coordinate>> AXIS_S1 = new List<List<Coordinate>>();
            List<List<Coordinate>> AXIS_S2 = new List<List<Coordinate>>();
            foreach (var L in LCVGS)
            {
                try
                {
                    List<Coordinate> LX = L;
                    List<Coordinate> AP = new List<Coordinate>();
                    AP.Add(LX.First());
                    for (int i = 2; i < LX.Count; i++)
                    {
                        // The first arm runs from the last kept corner, not from LX[i-2]. The
                        // final point of LX is never tested as a corner.
                        if (included_angle(AP.Last(), LX[i - 1], LX[i]) < 2.0943951023931953)
                        {
                            AP.Add(LX[i - 1]);
                        }
                    }
                    List<Coordinate> APC = AP;
                    // For an unclosed rectangle A,B,C,D, D is never tested, AP is [A,B,C], and the
                    // raw points are used. With a closing point A appended, D is tested and AP
                    // becomes [A,B,C,D].
                    if (AP.Count < 4)
                    {
                        APC = LX;
                    }
                    // If APC has fewer than four points, these indexers throw and the shape is
                    // skipped by the catch.
                    List<Coordinate> RS1 = new List<Coordinate>() { APC[0], APC[1] };
                    List<Coordinate> RS2 = new List<Coordinate>() { APC[2], APC[3] };
                    List<Coordinate> RSM1 = new List<Coordinate>() { APC[1], APC[2] };
                    List<Coordinate> RSM2 = new List<Coordinate>() { APC[3], APC[0] };

                    // Midpoints are rounded to two decimals. For the rectangle
                    // (0,0),(10,0),(10,2),(0,2), MIDS1 is (5,0),(5,2) and MIDS2 is (10,1),(0,1).
                    List<Coordinate> MIDS1 = new List<Coordinate>()
                                {new Coordinate(Math.Round( (RS1[0].X + RS1[1].X)/2,2),Math.Round( (RS1[0].Y + RS1[1].Y)/2,2)),
                                 new Coordinate(Math.Round((RS2[0].X + RS2[1].X)/2,2),Math.Round( (RS2[0].Y + RS2[1].Y)/2,2))};
                    List<Coordinate> MIDS2 = new List<Coordinate>()
                                {new Coordinate(Math.Round((RSM1[0].X + RSM1[1].X)/2,2),Math.Round((RSM1[0].Y + RSM1[1].Y)/2,2)),
                                 new Coordinate(Math.Round((RSM2[0].X + RSM2[1].X)/2,2),Math.Round((RSM2[0].Y + RSM2[1].Y)/2,2))};
                    AXIS_S1.Add(MIDS1); AXIS_S2.Add(MIDS2);

                }
                catch (Exception exception) { }
            }
            AXIS_S1 = AGK_JOIN_LINES_SIMPLE(AXIS_S1);
            AXIS_S2 = AGK_JOIN_LINES_SIMPLE(AXIS_S2);
            // As in the other variant, a tie picks the second set.
            if (AXIS_S1.Count < AXIS_S2.Count)
            {
                AXIS = AXIS_S1;
            }
            else
            {
                AXIS = AXIS_S2;
            }

            return AXIS;
        }
        /// <summary>
        /// Centerline algorithm 2.1
        /// </summary>
        public static List<List<Coordinate>> AGE_CVG2AXS_OLDER(List<List<Coordinate>> LCVGS, int SENTIDO)
        {

            // Each shape is oriented so that its first half and reversed second half face each
            // other. Their pointwise midpoints form one axis, which is then chained onto the
            // previous axis when their ends meet within one unit.
            List<List<Coordinate>> AXIS = new List<List<Coordinate>>();
            // LASTLINE accumulates the points of the current chain; its last point is what the
            // next axis must start or end near.
            List<Coordinate> LASTLINE = new List<Coordinate>();
            for (int l = 0; l < LCVGS.Count; l++)
            {
                try
                {
                    // LINE is the caller's list, so the Reverse and RemoveAt calls below change
                    // the input.
                    List<Coordinate> LINE = LCVGS[l];
                    int LINE_CNT1 = LINE.Count;
                    if (LINE.Count > 5)
                    {
                        // For rings of more than five points, the ring is reversed when the angle
                        // at LINE[1] is under 135 degrees in degree terms.
                        if (included_angle(LINE[0], LINE[1], LINE[2]) / Math.PI * 180 < 135)
                        {
                            LINE.Reverse();
                        }
                    }
                    else
                    {
                        // len1 is the first edge, LINE[0] to LINE[1], and len2 is the second,
                        // LINE[1] to LINE[2]; the shorter one decides orientation.
                        double len1 = Math.Sqrt(Math.Pow(LINE[1].X - LINE[0].X, 2) + Math.Pow(LINE[1].Y - LINE[0].Y, 2));
                        double len2 = Math.Sqrt(Math.Pow(LINE[2].X - LINE[1].X, 2) + Math.Pow(LINE[2].Y - LINE[1].Y, 2));
                        // A closed rectangle A(0,0),B(10,0),C(10,2),D(0,2),A has len1 10 and len2
                        // 2, so it stays as is, and dropping index 4 leaves A,B,C,D.
                        if (LINE.Count == 5)
                        {

                            if (len2 > len1) { LINE.Reverse(); }
                            LINE.RemoveAt(4);
                        }
                        else
                        {
                            // The unclosed A,B,C,D becomes A,B,C,D,A, is reversed to A,D,C,B,A
                            // because len1 > len2, and loses index 0, leaving D,C,B,A.
                            LINE.Add(LINE[0]);
                            if (len1 > len2) { LINE.Reverse(); }
                            LINE.RemoveAt(0);
                        }
                    }

                    // NPIs uses the count from before the edits, truncated: 5 and 4 both give 2,
                    // and 9 gives 4, using LINE[0..7].
                    int NPIs = Convert.ToInt32(Math.Truncate((double)LINE_CNT1 / 2));
                    List<Coordinate> Loop1 = new List<Coordinate>();

                    List<Coordinate> Loop2 = new List<Coordinate>();
                    for (int i = 0; i < NPIs; i++)
                    {
                        Coordinate PL1 = LINE[i];
                        Loop1.Add(PL1);

                    }
                    for (int i = NPIs; i < NPIs * 2; i++)
                    {
                        Coordinate PL1 = LINE[i];
                        Loop2.Add(PL1);

                    }
                    Loop2.Reverse();
                    List<Coordinate> AX = new List<Coordinate>();
                    // In both rectangle cases Loop1 and reversed Loop2 pair points across the
                    // short edges, giving the axis (0,1),(10,1).
                    for (int i = 0; i < NPIs; i++)
                    {
                        double x_ = (Loop1[i].X + Loop2[i].X) / 2;
                        double y_ = (Loop1[i].Y + Loop2[i].Y) / 2;
                        AX.Add(new Coordinate(x_, y_));
                    }
                    //Checks if the position of the new is possible
                    if (AX.Count > 1)
                    {
                        // An axis whose start lies within 1 unit of the chain end is appended as
                        // is. One whose end lies within 1 is reversed first, so the chain stays
                        // continuous.
                        if (LASTLINE.Count > 0)
                        {
                            Coordinate FirstPoint = LASTLINE[0];
                            Coordinate LastPoint = LASTLINE[LASTLINE.Count - 1];
                            Coordinate LastPointAX1 = AX[0];
                            Coordinate LastPointAX2 = AX[AX.Count - 1];
                            double DISTANCE1 = Math.Sqrt(Math.Pow(LastPointAX1.X - LastPoint.X, 2) + Math.Pow(LastPointAX1.Y - LastPoint.Y, 2));
                            double DISTANCE2 = Math.Sqrt(Math.Pow(LastPointAX2.X - LastPoint.X, 2) + Math.Pow(LastPointAX2.Y - LastPoint.Y, 2));
                            if (DISTANCE1 < 1)
                            {
                                AXIS.Add(AX);
                                LASTLINE.AddRange(AX.ToArray());
                            }
                            else if (DISTANCE2 < 1)
                            {
                                AX.Reverse();
                                AXIS.Add(AX);
                                LASTLINE.AddRange(AX.ToArray());
                            }
                            else
                            {
                                // No end matched, so the chain restarts from this axis.
                                AXIS.Add(AX);
                                LASTLINE.Clear();
                                LASTLINE.AddRange(AX.ToArray());

                            }
                        }
                        else
                        {
                            AXIS.Add(AX);
                            LASTLINE.AddRange(AX.ToArray());
                        }


                    }
                }
                catch { }
            }
            AXIS = AGK_JOIN_LINES_SIMPLE(AXIS);
            return AXIS;
        }

        public static List<List<Coordinate>> AGE_CVG2AXS(List<List<Coordinate>> LCVGS, int METODO)
        {
            // Each ring is deduplicated, closed and thinned, then split into sides by METODO 0
            // (halves) or 1 (corners). Any other METODO adds no axis, so the result is empty.
            List<List<Coordinate>> AXIS = new List<List<Coordinate>>();
            List<List<Coordinate>> JOINED = new List<List<Coordinate>>();
            for (int l = 0; l < LCVGS.Count; l++)
            {
                try
                {
                    // Distinct compares coordinates by X and Y and keeps first occurrences, so a
                    // closing duplicate is removed and the next line closes the ring again.
                    List<Coordinate> LINE = LCVGS[l].Distinct().ToList();
                    LINE.Add(LINE[0]);
                    List<Coordinate> CLEAN = new List<Coordinate>() { LINE[0] };
                    for (int i = 1; i < LINE.Count; i++)
                    {
                        // A point is kept only when it lies more than 0.25 from the last kept
                        // point. The closing point is dropped too if it falls within that
                        // distance.
                        if (CLEAN.Last().Distance(LINE[i]) > 0.25)
                        {
                            CLEAN.Add(LINE[i]);
                        }
                    }
                    LINE = CLEAN;
                    List<List<Coordinate>> SIDES = new List<List<Coordinate>>();
                    if (METODO == 0)
                    {
                        // With n points after closing, the first side is indices 0..(n-1)/2-1 and
                        // the second is the same count taken backwards from the point before the
                        // closing one. For n = 7 the pairs are (0,5), (1,4), (2,3).
                        SIDES.Add(LINE.GetRange(0, (LINE.Count - 1) / 2));
                        LINE.Reverse();
                        SIDES.Add(LINE.GetRange(1, (LINE.Count - 1) / 2));
                        List<Coordinate> AX = new List<Coordinate>();
                        for (int i = 0; i < Math.Min(SIDES[0].Count, SIDES[1].Count); i++)
                        {
                            try
                            {
                                double x_ = (SIDES[0][i].X + SIDES[1][i].X) / 2;
                                double y_ = (SIDES[0][i].Y + SIDES[1][i].Y) / 2;
                                AX.Add(new Coordinate(x_, y_));
                            }
                            catch { }
                        }
                        AXIS.Add(AX);
                    }
                    if (METODO == 1)
                    {
                        // Sides are built by walking the closed ring and cutting at corners.
                        // SIDES[0] is paired with SIDES[2], and SIDES[1] with SIDES[3].
                        List<Coordinate> PX = new List<Coordinate>() { LINE[0] };
                        for (int i = 2; i < LINE.Count; i++)
                        {
                            double ANG = included_angle(LINE[i - 2], LINE[i - 1], LINE[i]) / Math.PI * 180;
                            // Bends under 45 or over 135 degrees stay on the current side. Angles
                            // from 45 to 135 inclusive close the side at LINE[i-1], and that point
                            // also starts the next side.
                            if (ANG > 135 || ANG < 45)
                            {
                                PX.Add(LINE[i - 1]);
                            }
                            else
                            {
                                PX.Add(LINE[i - 1]);
                                SIDES.Add(PX);
                                PX = new List<Coordinate>() { LINE[i - 1] };
                            }
                        }
                        // The loop already added the point before the closing one.
                        PX.Add(LINE[LINE.Count - 1]);
                        SIDES.Add(PX);
                        // For the closed rectangle A,B,C,D,A the sides are [A,B], [B,C], [C,D],
                        // [D,A]. After reversal LMID is (0,1),(10,1) and RMID is (5,0),(5,2). With
                        // fewer than four sides this indexer throws and the shape is skipped;
                        // sides past the fourth are ignored.
                        SIDES[2].Reverse();
                        SIDES[3].Reverse();
                        List<Coordinate> LMID = new List<Coordinate>();
                        for (int i = 0; i < SIDES[0].Count; i++)
                        {
                            // Each point has its own catch, so when the opposite side is shorter
                            // the extra indices fail one by one and LMID ends at the shorter
                            // count.
                            try
                            {
                                double x_ = (SIDES[0][i].X + SIDES[2][i].X) / 2;
                                double y_ = (SIDES[0][i].Y + SIDES[2][i].Y) / 2;
                                LMID.Add(new Coordinate(x_, y_));
                            }
                            catch { }
                        }
                        List<Coordinate> RMID = new List<Coordinate>();
                        for (int i = 0; i < SIDES[1].Count; i++)
                        {
                            try
                            {
                                double x_ = (SIDES[1][i].X + SIDES[3][i].X) / 2;
                                double y_ = (SIDES[1][i].Y + SIDES[3][i].Y) / 2;
                                RMID.Add(new Coordinate(x_, y_));
                            }
                            catch { }
                        }
                        AXIS.Add(LMID);
                        AXIS.Add(RMID);
                    }
                }
                catch { }
            }
            JOINED = AGK_JOIN_LINES_SIMPLE(AXIS);
            AXIS = new List<List<Coordinate>>();
            if (METODO == 0)
            {
                AXIS = JOINED;
            }
            else
            {
                foreach (List<Coordinate> AX in JOINED)
                {
                    // Only joined lines with more than two points survive, so a two-point crossing
                    // like the rectangle's RMID is dropped unless joining lengthened it.
                    if (AX.Count > 2)
                    {
                        AXIS.Add(AX);
                    }
                }
            }
            return AXIS;
        }
        #region TOUCHING POLYGONS SIMPLIFICATION ALGORITHMS 4.0
        /// <summary>
        /// Main method to AGE Centerline algorithm V.2.0
        /// </summary>
        public static (List<Coordinate>, List<Coordinate>) AGE_POLYGONBYAXIS(List<Coordinate> REF1, List<Coordinate> REF2)
        {
            // A midline is built between two reference lines, and a band polygon around it is
            // returned alongside it.
            LineString REF1_ = new LineString(REF1.ToArray());
            LineString REF2_ = new LineString(REF2.ToArray());
            // DISTANCE is the minimum distance between the two lines and also scales the value
            // passed to AGE_MIDLIN.
            double DISTANCE = REF1_.Distance(REF2_);
            List<Coordinate> MIDLINE_ = AGE_MIDLIN(REF1, REF2, DISTANCE * 2);
            List<Coordinate> LARGEST_POLYGON = new List<Coordinate>();
            LineString MID_ = new LineString(MIDLINE_.ToArray());
            Geometry MIDPOLY_ = MID_.Buffer(DISTANCE / 4);
            if (MIDPOLY_ != null)
            {
                double area_max = 0;
                // Only the outer shell of the largest-area part is returned; holes and smaller
                // parts are discarded.
                for (int j = 0; j < MIDPOLY_.NumGeometries; j++)
                {
                    if (MIDPOLY_.GetGeometryN(j).Area > area_max)
                    {
                        area_max = MIDPOLY_.GetGeometryN(j).Area;
                        LARGEST_POLYGON = ((Polygon)MIDPOLY_.GetGeometryN(j)).Shell.Coordinates.ToList();
                    }
                }
            }
            return (MIDLINE_, LARGEST_POLYGON);
        }
        /// <summary>
        /// Centerline Instersection and Gap Fixing
        /// </summary>
        public static List<Coordinate> AGE_FIXGAPS(List<Coordinate> CMID, List<List<Coordinate>> LCSEGS)
        {
            // Each centerline point is snapped onto a segment of LCSEGS when a perpendicular
            // through it meets exactly one segment. The result keeps the input's point count and
            // order.
            List<Coordinate> CMID_ = new List<Coordinate>();
            List<LineString> LINES = new List<LineString>();
            foreach (List<Coordinate> SEG in LCSEGS)
            {
                // The segments become LineStrings once here and are reused for every
                // perpendicular.
                LineString LX = new LineString(SEG.ToArray());
                LINES.Add(LX);
            }
            // i runs from 1 to CMID.Count, so CMID[i-1] visits every point. For three points, the
            // last one uses the direction from CMID[1] to CMID[2] because STEP is clamped to 2.
            for (int i = 1; i <= CMID.Count && CMID.Count > 1; i++)
            {
                //PERVENDICULAR LINE
                int STEP = Math.Min(i, CMID.Count - 1);
                double AG = angpts(CMID[STEP - 1], CMID[STEP]);
                // This builds a 2000-unit cross line through the earlier point of each step,
                // perpendicular to that step; the last point takes the last step's.
                Coordinate PERVIN = PolarPoints(CMID[i - 1], AG + (Math.PI / 2), 1000);
                Coordinate PERVOUT = PolarPoints(CMID[i - 1], AG - (Math.PI / 2), 1000);
                LineString PERVLINE = new LineString(new List<Coordinate>() { PERVIN, PERVOUT }.ToArray());
                int CNT = 0;
                Coordinate ptMove = null;
                foreach (LineString LX in LINES)
                {
                    // CNT counts segments, not crossing points, and the scan stops at the second
                    // hit because the point will stay put anyway.
                    if (LX.Intersects(PERVLINE))
                    {
                        CNT++;
                        if (CNT > 1) { break; }
                        Geometry Inter_ = LX.Intersection(PERVLINE);
                        if (Inter_ != null)
                        {
                            // The Coordinate of the intersection geometry is its first coordinate.
                            // A segment that crosses the perpendicular twice therefore moves the
                            // point to the first crossing.
                            ptMove = Inter_.Coordinate;
                        }
                    }
                }
                // A point moves only when exactly one segment crosses its perpendicular; none or
                // several keep it in place. An empty or single-point CMID gives an empty list.
                if (CNT == 0 || CNT > 1)
                {
                    CMID_.Add(CMID[i - 1]);
                }
                else
                {
                    CMID_.Add(ptMove);
                }
            }
            return CMID_;
        }
        #endregion
    }
}

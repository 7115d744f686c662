/*
 * Static geometry helpers built on NetTopologySuite that reshape coordinate lists. They split a
 * closed outline into pieces at sharp corners and extend the open ones, cut a line around given
 * points and extend the pieces, trim a line to a length from either end, and add vertices near the
 * endpoints. They also flag closed rings holding none of a set of points, project a point onto a
 * line, and trace a path trailing behind sampled positions. One more writes rows to a
 * semicolon-separated file. AGE_EXTEND_HEADLANDS_AT_POINTS uses AGE_CLOSEST_POINT, and several
 * methods change the caller's list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Distance;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.IO.Compression;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Edits COORDS in place and returns the same list. It needs at least two points. The end
        /// is handled first, so with two points 5 apart and DTIE 1, the start check then sees the
        /// new point 4 away and also inserts, giving four points.
        /// </summary>
        public static List<Coordinate> AGE_TIE_ENDPOINTS(List<Coordinate> COORDS, double DTIE)
        {
            //--verify end point
            if (COORDS.Last().Distance(COORDS[COORDS.Count - 2]) > DTIE * 2)
            {
                double ANG = angpts(COORDS[COORDS.Count - 2], COORDS.Last());
                Coordinate COORD_ADD = PolarPoints(COORDS.Last(), ANG, -DTIE);
                // Inserts just before the last point when the last segment is longer than twice
                // DTIE. For example, with DTIE 1 and a last segment of 5, a point is added 1 before
                // the end.
                COORDS.Insert(COORDS.Count - 1, COORD_ADD);
            }
            //---verify start point
            if (COORDS.First().Distance(COORDS[1]) > DTIE * 2)
            {
                // Adds a point DTIE from the start along the first segment, so the first segment
                // becomes exactly DTIE long.
                double ANG = angpts(COORDS.First(), COORDS[1]);
                Coordinate COORD_ADD = PolarPoints(COORDS.First(), ANG, DTIE);
                COORDS.Insert(1, COORD_ADD);
            }
            return COORDS;
        }
        /// <summary>
        /// Only closed rings, with ends within 0.001, produce an entry, so the result lines up with
        /// COORDS_CVD only when every ring is closed.
        /// </summary>
        public static List<bool> AGE_INDEX_EMPTY_COVERED(List<Coordinate> COORDS_PTS, List<List<Coordinate>> COORDS_CVD)
        {
            List<bool> EMPTY = new List<bool>();
            List<Point> PTS = new List<Point>();
            foreach (Coordinate COORD in COORDS_PTS)
            {
                Point PT = new Point(COORD);
                PTS.Add(PT);
            }
            MultiPoint MPT = new MultiPoint(PTS.ToArray());
            foreach (List<Coordinate> COORD_CVERED in COORDS_CVD)
            {
                if (COORD_CVERED.Last().Distance(COORD_CVERED.First()) < 0.001)
                {
                    // Replaces the last vertex with an exact copy of the first, because LinearRing
                    // needs exactly equal ends and the test above allows a 0.001 gap.
                    Polygon PLGN = new Polygon(new LinearRing(COORD_CVERED.Take(COORD_CVERED.Count - 1).Append(COORD_CVERED[0]).ToArray()));
                    // Intersects also counts points on the boundary, so a ring is flagged empty
                    // (true) only if no point touches it.
                    if (PLGN.Intersects(MPT))
                    { EMPTY.Add(false); }
                    else { EMPTY.Add(true); }
                }

            }
            return EMPTY;
        }
        public static Coordinate AGE_CLOSEST_POINT(List<Coordinate> COORDS_LIN, Coordinate COORD)
        {
            LineString LSTRG = new LineString(COORDS_LIN.ToArray());
            Point PT = new Point(COORD);
            // NearestPoints returns the pair in argument order, so index 1 is the point on the
            // line.
            return new DistanceOp(PT, LSTRG).NearestPoints()[1];
        }
        public static List<Coordinate> AGE_EXTRACT_EXT(List<Coordinate>COORDS,double DIS,bool END_EXT)
        {
            List<Coordinate> COORDS2 = new List<Coordinate>();
            LineString LN = new LineString(COORDS.ToArray());
            // Reverses a copy, so the caller's list keeps its order.
            if (END_EXT == true) { COORDS = COORDS.ToList(); COORDS.Reverse(); }
            // With END_EXT the distance is measured from the original end, because the list was
            // reversed first.
            Coordinate COORD = AGE_POINTATDIST(COORDS, DIS);
            for (int i = 0; i < COORDS.Count; i++)
            {
                // Keeps vertices while AGE_DISTATPOINT is below DIS, then closes the piece with
                // the interpolated point and stops; if every vertex is below DIS, no end point is
                // appended.
                if (AGE_DISTATPOINT(COORDS, COORDS[i]) < DIS)
                { COORDS2.Add(COORDS[i]); }
                else { COORDS2.Add(COORD); break; }
            }
            // Restores the original direction, so an end piece runs toward the line's last point.
            if (END_EXT == true) { COORDS2.Reverse(); }
            return COORDS2;
        }
        /// <summary>
        /// Overwrites ARQ; each row is its values joined by ';', and an empty row writes an empty
        /// line.
        /// </summary>
        public static void AGE_SAVE_CSV(List<List<string>> LATTS, string ARQ)
        {
            using (StreamWriter writer = new StreamWriter(ARQ))
            {
                foreach (List<string> LST in LATTS)
                {
                    try
                    {
                        string LATT = "";
                        foreach (string STR in LST)
                        {
                            LATT += STR + ";";
                        }
                        if(LATT.Length>0)
                        { LATT = LATT.Substring(0, LATT.Length - 1); }
                        writer.WriteLine(LATT);
                    }
                    catch { }
                }
                writer.Close();
            }
        }
        public static List<List<Coordinate>> AGE_EXTEND_HEADLANDS(List<Coordinate> BDD, double MINANG, double MINLEN, double MAXEXT)
        {
            List<List<Coordinate>> HLS = new List<List<Coordinate>>();

            double ANG = 0;
            // Closes the outline by appending its first point to the caller's list.
            if (BDD.Last().Distance(BDD.First()) > 0.001) { BDD.Add(BDD.First()); }
            List<List<Coordinate>> HL = new List<List<Coordinate>>();
            List<Coordinate> HL_TMP = new List<Coordinate>() { BDD.First() };
            for (int i = 2; i < BDD.Count; i++)
            {
                ANG = included_angle(BDD[i - 2], BDD[i - 1], BDD[i]);
                HL_TMP.Add(BDD[i - 1]);

                // MINANG is in degrees; 120 becomes about 2.094 radians. A corner below it ends
                // the current piece, and the corner vertex also starts the next one.
                if (ANG < MINANG / 180 * Math.PI)
                {
                    HL.Add(HL_TMP);
                    HL_TMP = new List<Coordinate>() { BDD[i - 1] };
                }
            }
            HL_TMP.Add(BDD.Last());
            if (HL_TMP.Count() > 1) { HL.Add(HL_TMP); }
            try
            {
                // If the corner at the start point is not sharp, the first piece is joined onto
                // the last, so a straight run crossing the start stays one piece. The try covers
                // an outline too short to index.
                ANG = included_angle(HL.Last()[HL.Last().Count - 2], HL.First()[0], HL.First()[1]);
                if (HL.Count > 1 && ANG >= MINANG / 180 * Math.PI)
                {
                    HL.First().RemoveAt(0);
                    HL.Last().AddRange(HL.First());
                    HL.RemoveAt(0);
                }
            }
            catch { }

            for (int i = 0; i < HL.Count; i++)
            {
                LineString LN = new LineString(HL[i].ToArray());
                if (LN.Length > MINLEN)
                {
                    // Only open pieces are extended; a closed piece, such as an outline with no
                    // sharp corner, is kept unchanged.
                    if (HL[i].First().Distance(HL[i].Last()) > 0.001)
                    {
                        // Distinct drops repeated coordinates anywhere in the piece, not just
                        // neighbours, before the end segments are measured.
                        HL[i] = HL[i].Distinct().ToList();
                        // Both angles point outward, from the inner vertex toward the end, so each
                        // end moves MAXEXT further out.
                        double ANG1 = angpts(HL[i][1], HL[i][0]);
                        double ANG2 = angpts(HL[i][HL[i].Count - 2], HL[i][HL[i].Count - 1]);
                        Coordinate COORD1 = PolarPoints(HL[i].First(), ANG1, MAXEXT);
                        Coordinate COORD2 = PolarPoints(HL[i].Last(), ANG2, MAXEXT);
                        HL[i].Add(COORD2);
                        // Reversing, adding and reversing again puts COORD1 in front of the first
                        // point.
                        HL[i].Reverse();
                        HL[i].Add(COORD1);
                        HL[i].Reverse();
                    }
                    HLS.Add(HL[i]);
                }
            }
            return HLS;
        }
        public static List<List<Coordinate>> AGE_EXTEND_HEADLANDS_AT_POINTS(List<Coordinate> BDD, List<Coordinate> LBRKPTS, double EXTLEN)
        {
            List<List<Coordinate>> HLS = new List<List<Coordinate>>();
            double LNLEN = BDD.First().Distance(BDD.Last());
            List<Polygon> PLGLS = new List<Polygon>();

            foreach (Coordinate COORD in LBRKPTS)
            {
                // Builds a small polygon from AGE_CIRCLE around the point of BDD nearest each
                // break point; subtracting these cuts the line there.
                Polygon PLG = new Polygon(new LinearRing(AGE_CIRCLE(AGE_CLOSEST_POINT(BDD, COORD), 0.5, 0.05).ToArray()));
                if (PLG != null) { PLGLS.Add(PLG); }
            }
            // With no break points, HLS stays empty and an empty list is returned.
            if (PLGLS.Count > 0)
            {
                MultiPolygon MLP = new MultiPolygon(PLGLS.ToArray());
                Geometry GEO = new LineString(BDD.ToArray()).Difference(MLP);
                if (GEO != null)
                {
                    for (int i = 0; i < GEO.NumGeometries; i++)
                    { HLS.Add(GEO.GetGeometryN(i).Coordinates.ToList()); }
                }

                List<List<Coordinate>> HLS_EXT = new List<List<Coordinate>>();

                HLS = AGK_JOIN_LINES_SIMPLE(HLS);

                foreach (List<Coordinate> CVD in HLS)
                {
                    // Pieces with two or fewer vertices are dropped before extension.
                    if (CVD.Count > 2)
                    {
                        List<Coordinate> EXT = AE_ESTENDE_CURVA2(CVD, EXTLEN, true, true);
                        HLS_EXT.Add(EXT);
                    }
                }
                HLS = HLS_EXT;
            }

            return HLS;
        }
        public static List<Coordinate> AGE_HINGED_PATH(List<Coordinate> COORDS, double GPS2HITCH, double STEP)
        {
            List<Coordinate> HCOORDS = new List<Coordinate>();
            LineString LN = new LineString(COORDS.ToArray());
            //--inicio
            Coordinate COORD1 = LN.StartPoint.Coordinate;
            Coordinate COORD1_OLD = COORD1;
            double ANG = 0;
            // Samples the line every STEP; with length 10 and STEP 4, samples fall at 4 and 8, and
            // the end adds a third point.
            for (double i = STEP; i < LN.Length; i += STEP)
            {
                COORD1 = AGE_POINTATDIST(COORDS, i);
                ANG = angpts(COORD1_OLD, COORD1);
                // Adding π reverses the heading from the previous sample, placing each output
                // point GPS2HITCH behind the current position.
                HCOORDS.Add(PolarPoints(COORD1, ANG + Math.PI, GPS2HITCH));
                COORD1_OLD = COORD1;
            }
            //--ultimo ponto
            COORD1 = LN.EndPoint.Coordinate;
            ANG = angpts(COORD1_OLD, COORD1);
            HCOORDS.Add(PolarPoints(COORD1, ANG + Math.PI, GPS2HITCH));
            return HCOORDS;
        }

    }
}

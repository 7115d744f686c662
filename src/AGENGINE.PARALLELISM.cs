/*
 * Measures and traces where polylines run parallel, and reshapes coordinate rings, using
 * NetTopologySuite buffers, intersections and nearest-point queries. The parallelism routines
 * buffer each line and intersect its neighbours with distance bands, then return the overlapping
 * pieces, connector segments and summed lengths. The pairwise overload builds a shared midline
 * from two lines. The remaining helpers restart a ring at its longest segment or at a given point,
 * shrink a closed ring inward with a negative buffer, and clip a line to boundary polygons. All
 * methods are static and share no state; some modify the lists passed in.
 */
namespace AGE
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.Operation.Buffer;
    using NetTopologySuite.Operation.Distance;
    public partial class AGENGINE
    {
        /// <summary>
        /// For each ordered pair of distinct lines, where line j touches line i's DMAX buffer, the
        /// pieces of j inside i's DMIN buffer and inside the DMIN–DMAX band are each grown by 0.1
        /// into small zones. Every line, including j itself, is then cut by every zone. Returns
        /// those cut pieces, the total length of all input lines, and the summed length of the
        /// pieces. A piece covered by several zones is added once per zone.
        /// </summary>
        public static (List<List<Coordinate>> lpara, double lpy, double lpara_minimo) AGE_PARALLELISM_OLD(List<List<Coordinate>> LCOORDS, double DMIN, double DMAX)
        {
            // Flat end caps keep the buffers from reaching past line ends. Round joins and a
            // two-sided buffer give a symmetric corridor around each line.
            BufferParameters bufferParameters2 = new BufferParameters()
            {
                IsSingleSided = false,
                EndCapStyle = EndCapStyle.Flat,
                JoinStyle = JoinStyle.Round
            };

            List<List<Coordinate>> lpara_maximo = new List<List<Coordinate>>();
            List<List<Coordinate>> lpara_minimo = new List<List<Coordinate>>();
            List<List<Coordinate>> lpara = new List<List<Coordinate>>();
            List<List<Coordinate>> bufexcluido = new List<List<Coordinate>>();

            List<LineString> lineStrings = new List<LineString>();

            foreach (List<Coordinate> LC in LCOORDS)
            {
                Coordinate[] cc = LC.ToArray();
                LineString l = new LineString(cc);
                lineStrings.Add(l);
            }
            MultiLineString multi2 = new MultiLineString(lineStrings.ToArray());

            List<Geometry> geomT_minima = new List<Geometry>();
            List<Geometry> geomT_intervalo = new List<Geometry>();
            List<Geometry> geomT_maxima = new List<Geometry>();
            List<Geometry> buffer_exclude = new List<Geometry>();

            foreach (LineString p in lineStrings)
            {
                // One BufferOp serves both distances, so for each line i the three lists stay
                // aligned by index i.
                BufferOp bufferOp = new BufferOp(p, bufferParameters2);
                Geometry buf = bufferOp.GetResultGeometry(DMIN);
                Geometry bufLarger = bufferOp.GetResultGeometry(DMAX);
                geomT_minima.Add(buf);
                // This is the band between DMIN and DMAX. With DMIN 2 and DMAX 5, it holds points
                // farther than 2 but no farther than 5 from line i.
                geomT_intervalo.Add(bufLarger.Difference(buf));
                geomT_maxima.Add(bufLarger);

            }

            buffer_exclude = new List<Geometry>();
            for (int i = 0; i < geomT_maxima.Count; i++)
            {
                for (int j = 0; j < lineStrings.Count; j++)
                {
                    // Intersecting the outer buffer is only a coarse filter; the pieces kept below
                    // come from the inner buffer and the band.
                    if (j != i && lineStrings[j].Intersects(geomT_maxima[i]))
                    {
                        Geometry geomX_maximo = lineStrings[j].Intersection(geomT_minima[i]);
                        if (geomX_maximo != null)
                        {
                            for (int k = 0; k < geomX_maximo.NumGeometries; k++)
                            {
                                lpara_maximo.Add(geomX_maximo.GetGeometryN(k).Coordinates.ToList());
                            }
                            // The 0.1 buffer turns a line piece into an area, so the later
                            // Intersects and Intersection calls against whole lines can return
                            // segments.
                            buffer_exclude.Add(geomX_maximo.Buffer(0.1));
                        }
                        Geometry geomX_minimo = lineStrings[j].Intersection(geomT_intervalo[i]);
                        if (geomX_minimo != null)
                        {
                            for (int k = 0; k < geomX_minimo.NumGeometries; k++)
                            {
                                lpara_minimo.Add(geomX_minimo.GetGeometryN(k).Coordinates.ToList());
                            }
                            buffer_exclude.Add(geomX_minimo.Buffer(0.1));

                        }
                    }
                }
            }

            List<List<Coordinate>> lbuf_exlcuir = new List<List<Coordinate>>();
            double lpara_minimo_ = 0;
            double lpy = 0;
            // lpy adds up every line's length, whether or not any zone touches it.
            foreach (LineString p in lineStrings)
            {
                lpy += p.Length;
                foreach (Geometry buf in buffer_exclude)
                {
                    if (buf.Intersects(p))
                    {
                        Geometry geomT = buf.Intersection(p);
                        if (geomT != null)
                        {
                            for (int L = 0; L < geomT.NumGeometries; L++)
                            {
                                lbuf_exlcuir.Add(geomT.GetGeometryN(L).Coordinates.ToList());
                                lpara_minimo_ += geomT.GetGeometryN(L).Length;
                            }
                        }
                    }
                }
            }
            return (lbuf_exlcuir, lpy, lpara_minimo_);
        }

        /// <summary>
        /// For each pair with j greater than i, line i is measured against line j only, so each
        /// unordered pair is handled once. Line i's length inside the band from DMAX to 1.5×DMAX
        /// around j adds to LPARA_MAXIMO. Its length inside j's DMIN buffer adds to LPARA_MINIMO.
        /// Long pieces are also sampled into nearest-point segments toward j. LPT is the total
        /// length of all input lines.
        /// </summary>
        public static (List<List<Coordinate>> lpara_maximo, List<List<Coordinate>> lpara_minimo, double LPT, double LPARA_MINIMO, double LPARA_MAXIMO) AGE_PARALLELISM(List<List<Coordinate>> LCOORDS, double DMIN, double DMAX)
        {
            /*
             * Calcula o paralelismo das linhas
            */
            BufferParameters bufferParameters2 = new BufferParameters()
            {
                IsSingleSided = false,
                EndCapStyle = EndCapStyle.Flat,
                JoinStyle = JoinStyle.Round
            };

            List<List<Coordinate>> lpara_maximo = new List<List<Coordinate>>();
            List<List<Coordinate>> lpara_minimo = new List<List<Coordinate>>();
            double lpt = 0;
            double lpara_minimo_ = 0;
            double lpara_maximo_ = 0;

            List<LineString> lineStrings = new List<LineString>();
            List<Geometry> buffer_B = new List<Geometry>();

            foreach (List<Coordinate> LC in LCOORDS)
            {
                Coordinate[] cc = LC.ToArray();
                LineString l = new LineString(cc);
                lineStrings.Add(l);
                buffer_B.Add(l.Buffer(DMAX + DMAX * 0.5, bufferParameters2));
                lpt += l.Length;
            }
            for (int i = 0; i < lineStrings.Count; i++)
            {
                List<LineString> g = new List<LineString>();
                for (int j = i + 1; j < lineStrings.Count; j++)
                {
                    if (i != j && buffer_B[j].Intersects(lineStrings[i]))
                    {
                        {
                            g.Add(lineStrings[j]);
                        }
                    }
                }
                if (g.Count > 0)
                {
                    for (int gg = 0; gg < g.Count; gg++)
                    {
                        Geometry bufferG = g[gg].Buffer(DMAX + DMAX * 0.5, bufferParameters2);
                        Geometry bufferInt = g[gg].Buffer(DMAX, bufferParameters2);
                        // Subtracting the DMAX buffer leaves only the band from DMAX to 1.5×DMAX
                        // around neighbour g[gg].
                        bufferG = bufferG.Difference(bufferInt);
                        Geometry geom = lineStrings[i].Intersection(bufferG);
                        if (geom != null)
                        {
                            for (int x = 0; x < geom.NumGeometries; x++)
                            {
                                Coordinate[] cc = geom.GetGeometryN(x).Coordinates;
                                // Single-coordinate results are points and carry no length, so
                                // they are skipped.
                                if (cc.Length > 1)
                                {
                                    double len = geom.GetGeometryN(x).Length;
                                    lpara_maximo_ += len;
                                    // Only pieces longer than three times DMIN are sampled;
                                    // shorter ones still count toward the length total.
                                    if (len > DMIN * 3)
                                    {
                                        // The spacing is just over 2 units, chosen so the steps
                                        // land exactly on the piece's end. For len 7,
                                        // Math.Truncate(3.5) gives 3 and dp is 2.333, so samples
                                        // fall at 0, 2.333, 4.667 and 7. When len is under 2, the
                                        // truncation gives 0 and dp is infinite, so only the start
                                        // is sampled.
                                        double dp = len / Math.Truncate(len / 2.0);
                                        double posicao = 0;
                                        while (posicao <= len * 2)
                                        {
                                            Coordinate c = AGE_POINTATDIST(cc.ToList(), posicao);
                                            // Position 0 uses the piece's first vertex, and any
                                            // position at or past len uses its last vertex, so
                                            // both ends are sampled exactly.
                                            if (posicao == 0)
                                                c = cc.First();

                                            if (posicao >= len)
                                                c = cc.Last();

                                            // NearestPoints returns the sample itself first and
                                            // its closest point on g[gg] second, so each stored
                                            // pair is a connector from line i to its neighbour.
                                            Coordinate[] cg = new DistanceOp(new Point(c), g[gg]).NearestPoints();
                                            // A sample lying exactly at the origin produces no
                                            // connector.
                                            if (cg[0].X != 0 || cg[0].Y != 0)
                                            {
                                                lpara_maximo.Add(cg.ToList());
                                            }
                                            // Stops right after the end sample, so the len*2 bound
                                            // only matters if dp never reaches len.
                                            if (posicao >= len)
                                                break;
                                            posicao += dp;
                                        }
                                    }
                                }
                            }
                        }
                        // The same sampling is repeated for the part of line i inside the plain
                        // DMIN buffer of g[gg], with no inner area removed. Its results go to the
                        // minimum lists.
                        bufferG = g[gg].Buffer(DMIN, bufferParameters2);
                        geom = lineStrings[i].Intersection(bufferG);
                        if (geom != null)
                        {
                            for (int x = 0; x < geom.NumGeometries; x++)
                            {
                                Coordinate[] cc = geom.GetGeometryN(x).Coordinates;
                                if (cc.Length > 1)
                                {
                                    double len = geom.GetGeometryN(x).Length;
                                    lpara_minimo_ += len;
                                    if (len > DMIN * 3)
                                    {
                                        double dp = len / Math.Truncate(len / 2.0);
                                        double posicao = 0;
                                        while (posicao <= len * 2)
                                        {
                                            Coordinate c = AGE_POINTATDIST(cc.ToList(), posicao);
                                            if (posicao == 0)
                                                c = cc.First();

                                            if (posicao >= len)
                                                c = cc.Last();

                                            Coordinate[] cg = new DistanceOp(new Point(c), g[gg]).NearestPoints();
                                            if (cg[0].X != 0 || cg[0].Y != 0)
                                            {
                                                lpara_minimo.Add(cg.ToList());
                                            }
                                            if (posicao >= len)
                                                break;
                                            posicao += dp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return (lpara_maximo, lpara_minimo, lpt, lpara_minimo_, lpara_maximo_);
        }

        public static List<Coordinate> AGE_PARALLELISM(List<Coordinate> COORDS1, List<Coordinate> COORDS2, double DPROX, double DDIST, double MAXDIS)
        {
            List<Coordinate> E1_SHARED = new List<Coordinate>();
            // When the first segment is longer than 0.25, a PolarPoint vertex is inserted 0.25
            // along it, after the original start.
            if (COORDS1[0].Distance(COORDS1[1]) > 0.25)
                COORDS1.Insert(1, AGENGINE.PolarPoint(COORDS1[0], AGENGINE.angpts(COORDS1[0], COORDS1[1]), 0.25));
            if (COORDS2[0].Distance(COORDS2[1]) > 0.25)
                COORDS2.Insert(1, AGENGINE.PolarPoint(COORDS2[0], AGENGINE.angpts(COORDS2[0], COORDS2[1]), 0.25));

            // At the far end, a vertex is inserted 0.25 back toward the previous vertex, just
            // before the last one.
            if (COORDS1.Last().Distance(COORDS1[COORDS1.Count - 2]) > 0.25)
                COORDS1.Insert(COORDS1.Count - 1, AGENGINE.PolarPoint(COORDS1.Last(), AGENGINE.angpts(COORDS1.Last(), COORDS1[COORDS1.Count - 2]), 0.25));
            if (COORDS2.Last().Distance(COORDS2[COORDS2.Count - 2]) > 0.25)
                COORDS2.Insert(COORDS2.Count - 1, AGENGINE.PolarPoint(COORDS2.Last(), AGENGINE.angpts(COORDS2.Last(), COORDS2[COORDS2.Count - 2]), 0.25));

            try
            {
                LineString E1 = new LineString(COORDS1.ToArray());
                // Each midpoint is appended in COORDS2 order. Nearest points that match an end
                // coordinate of E1 under the != test are excluded.
                for (int k = 0; k < COORDS2.Count; k++)
                {
                    Point E3 = new Point(COORDS2[k]);
                    DistanceOp op = new DistanceOp(E1, E3);
                    Coordinate[] nearestPoints = op.NearestPoints();

                    if (op.Distance() < 2 && nearestPoints[0] != COORDS1[0] && nearestPoints[0] != COORDS1.Last() && nearestPoints[1] != COORDS1[0] && nearestPoints[1] != COORDS1.Last())
                    {
                        Coordinate COORD_MEDIO = new Coordinate((nearestPoints[0].X + nearestPoints[1].X) / 2, (nearestPoints[0].Y + nearestPoints[1].Y) / 2);
                        E1_SHARED.Add(COORD_MEDIO);
                    }
                }

                LineString E2 = new LineString(COORDS2.ToArray());
                // An empty E1_SHARED makes the E1_SHARED[0] read throw. The catch then ends both
                // passes and returns whatever points were gathered.
                for (int kk = 0; kk < COORDS1.Count; kk++)
                {
                    Point E3 = new Point(COORDS1[kk]);
                    DistanceOp op = new DistanceOp(E2, E3);
                    Coordinate[] nearestPoints = op.NearestPoints();

                    Coordinate COORD_MEDIO = new Coordinate((nearestPoints[0].X + nearestPoints[1].X) / 2, (nearestPoints[0].Y + nearestPoints[1].Y) / 2);

                    if (op.Distance() < MAXDIS * 1.33333 && nearestPoints[0] != COORDS2[0] && nearestPoints[0] != COORDS2.Last() && nearestPoints[1] != COORDS2[0] && nearestPoints[1] != COORDS2.Last())
                    {
                        List<Coordinate> cc = new List<Coordinate>();
                        cc.Add(E1_SHARED[0]);
                        bool CROSSES = false;
                        bool CROSSED = false;

                        Coordinate inter = new Coordinate(0, 0);
                        // Each consecutive pair of the path is tested against the connector
                        // segment. Where they cross, the midpoint is placed before the pair's
                        // second point, unless it lies within 0.25 of either point. A connector
                        // crossing several pairs can insert the midpoint more than once.
                        for (int iii = 1; iii < E1_SHARED.Count; iii++)
                        {
                            var CROSSING = AGE_LINES_INTERSECTION(E1_SHARED[iii - 1], E1_SHARED[iii], nearestPoints[0], nearestPoints[1]);
                            CROSSES = CROSSING.Item1;

                            if (CROSSES)
                            {
                                if (COORD_MEDIO.Distance(E1_SHARED[iii - 1]) > 0.25 && COORD_MEDIO.Distance(E1_SHARED[iii]) > 0.25)
                                    cc.Add(COORD_MEDIO);
                                cc.Add(E1_SHARED[iii]);
                                CROSSED = true;
                            }
                            else
                            {
                                cc.Add(E1_SHARED[iii]);
                            }
                        }
                        E1_SHARED = cc;
                        // With no crossing, the midpoint extends whichever end of the path is
                        // nearer, again only if it is more than 0.25 from that end.
                        if (!CROSSED)
                        {
                            if (E1_SHARED[0].Distance(COORD_MEDIO) < E1_SHARED.Last().Distance(COORD_MEDIO))
                            {
                                if (COORD_MEDIO.Distance(E1_SHARED[0]) > 0.25)
                                    E1_SHARED.Insert(0, COORD_MEDIO);
                            }
                            else
                            {
                                if (COORD_MEDIO.Distance(E1_SHARED.Last()) > 0.25)
                                    E1_SHARED.Add(COORD_MEDIO);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            return E1_SHARED;
        }

        /// <summary>
        /// Rotates the list to start at the end vertex of its longest segment. For A, B, C, D with
        /// B–C longest, IMAX is 2 and the result is C, D, A, B. Distinct then drops repeated
        /// coordinates, such as a closing vertex equal to the start. With fewer than two points,
        /// IMAX stays 0 and only deduplication applies.
        /// </summary>
        public static List<Coordinate> AGE_REORDENA_COORDS(List<Coordinate> COORDS)
        {
            List<Coordinate> C = new List<Coordinate>();
            double MAX = 0;
            int IMAX = 0;
            for (int i = 1; i < COORDS.Count; i++)
            {
                double L = COORDS[i - 1].Distance(COORDS[i]);
                if (L > MAX)
                {
                    MAX = L;
                    IMAX = i;
                }
            }
            for (int i = IMAX; i < COORDS.Count; i++)
            {
                C.Add(COORDS[i]);
            }
            for (int i = 0; i < IMAX; i++)
            {
                C.Add(COORDS[i]);
            }
            return C.Distinct().ToList();
        }

        /// <summary>
        /// Restarts a ring at PTO. A 0.02-long probe segment through PTO finds the first ring
        /// segment that crosses it. The result is PTO, the vertices after that segment's start, the
        /// vertices up to and including that start, then PTO again.
        /// </summary>
        public static List<Coordinate> AGE_MUDA_INICIO(List<Coordinate> COORDS, Coordinate PTO)
        {

            // PolarPoint is called with a fixed angle 44 and opposite offsets of 0.01, giving
            // probe ends on either side of PTO.
            Coordinate C1 = AGENGINE.PolarPoint(PTO, 44, -0.01);
            Coordinate C2 = AGENGINE.PolarPoint(PTO, 44, 0.01);
            LineString L2 = new LineString((new List<Coordinate>() { C1, C2 }).ToArray());
            List<Coordinate> cc = new List<Coordinate>();
            List<Coordinate> nc = new List<Coordinate>();
            nc.Add(PTO);

            bool FOUND = false;
            for (int i = 1; i < COORDS.Count; i++)
            {
                LineString L1 = new LineString((new List<Coordinate>() { COORDS[i - 1], COORDS[i] }).ToArray());
                // Once set, FOUND stays true, so every later segment sends its end vertex to nc.
                if (L1.Intersects(L2))
                    FOUND = true;

                if (!FOUND)
                {
                    cc.Add(COORDS[i - 1]);
                }
                else
                {
                    // nc holds only PTO at the first hit, so the hit segment's start vertex joins
                    // cc exactly once. For P0..P4 with the hit on P1–P2, the result is PTO, P2,
                    // P3, P4, P0, P1, PTO.
                    if (nc.Count == 1)
                        cc.Add(COORDS[i - 1]);
                    nc.Add(COORDS[i]);
                }
            }
            nc.AddRange(cc);
            nc.Add(PTO);
            return nc;
        }

        /// <summary>
        /// Shrinks a ring inward by AFA through a negative polygon buffer. The caller's list is
        /// closed in place if its ends are more than 0.0001 apart.
        /// </summary>
        public static List<Coordinate> AGE_AFASTA(List<Coordinate> COORDS, double AFA)
        {
            if (COORDS[0].Distance(COORDS.Last()) > 0.0001)
            {
                COORDS.Add(COORDS[0]);
            }
            // This alias means the closed input list itself is returned when the buffer result is
            // null.
            List<Coordinate> newcoords = COORDS;
            Polygon p = new Polygon(new LinearRing(COORDS.ToArray()));
            Geometry bufferP = p.Buffer(-AFA);
            if (bufferP != null)
            {
                // Coordinates of all parts and holes merge into one list. If the shrink leaves
                // nothing, the list stays empty.
                newcoords = bufferP.Coordinates.Distinct().ToList();
                // Distinct removed the closing copy of the first coordinate, so it is appended
                // again to keep the ring closed.
                if (newcoords.Count > 0)
                    newcoords.Add(newcoords.First());
            }
            return newcoords;
        }

        /// <summary>
        /// Works like AGE_AFASTA but keeps each part of the shrunk result as its own list. A part's
        /// list also includes its hole coordinates after the shell.
        /// </summary>
        public static List<List<Coordinate>> AGE_AFASTA_BDY(List<Coordinate> COORDS, double AFA)
        {
            if (COORDS[0].Distance(COORDS.Last()) > 0.0001)
            {
                COORDS.Add(COORDS[0]);
            }

            List<List<Coordinate>> LBDY = new List<List<Coordinate>>();
            Polygon p = new Polygon(new LinearRing(COORDS.ToArray()));
            Geometry bufferP = p.Buffer(-AFA);
            if (bufferP != null)
            {
                for (int k = 0; k < bufferP.NumGeometries; k++)
                {
                    // Parts with two or fewer coordinates cannot form a ring and are dropped.
                    if (bufferP.GetGeometryN(k).Coordinates.Count() > 2)
                        LBDY.Add(bufferP.GetGeometryN(k).Coordinates.ToList());
                }
            }
            return LBDY;
        }

        /// <summary>
        /// Clips the line to each boundary polygon in turn and collects every inside piece longer
        /// than 1. A line crossing several polygons yields pieces from each one. Open boundary
        /// rings are closed in place in the caller's lists.
        /// </summary>
        public static List<List<Coordinate>> AGE_CUT_LINE(List<Coordinate> COORDS, List<List<Coordinate>> LBDY)
        {

            List<List<Coordinate>> NN = new List<List<Coordinate>>();

            LineString l1 = new LineString(COORDS.ToArray());
            foreach (List<Coordinate> c in LBDY)
            {
                if (c.Last().Distance(c.First()) > 0.0001)
                {
                    c.Add(c.First());
                }
                Polygon p = new Polygon(new LinearRing(c.ToArray()));
                Geometry intersection = p.Intersection(l1);
                if (intersection != null)
                {
                    for (int g = 0; g < intersection.NumGeometries; g++)
                    {
                        // Point results have length 0, so the length test alone drops them; the
                        // coordinate count adds a second guard.
                        if (intersection.GetGeometryN(g).Length > 1 && intersection.GetGeometryN(g).Coordinates.Count() > 1)
                        {
                            NN.Add(intersection.GetGeometryN(g).Coordinates.ToList());
                        }
                    }
                }
            }
            return NN;
        }
    }
}

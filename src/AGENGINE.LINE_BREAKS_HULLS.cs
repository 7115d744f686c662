/*
 * Static geometry helpers that turn coordinate lists into NetTopologySuite geometries, run one
 * operation on them (densifying, clipping, hulls, splitting, area measurement, reprojection) and
 * return plain coordinate lists or numbers. The methods keep no shared state and can be called in
 * any order. ConvexHull works with LeftMost, IsLeft, ToPolar and Normalize. AGE_STRETCH_LINE and
 * AGE_CUT_BYBUFFER change the lists passed to them as well as returning a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

using System.Windows.Forms;
using NetTopologySuite.IO;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Adds vertices so that no segment is longer than TOL, keeping the original vertices. Any
        /// exception, for example a one-point line that LineString rejects, returns an empty list
        /// instead of propagating.
        /// </summary>
        public static List<Coordinate> AGE_DENSIFY_CURVE(List<Coordinate> LWP, double TOL)
        {
            List < Coordinate> result = new List<Coordinate>();

            try
            {
                NetTopologySuite.Densify.Densifier dense = new NetTopologySuite.Densify.Densifier(new LineString(LWP.ToArray()));
                dense.DistanceTolerance = TOL;

                Geometry GEOMETRY = dense.GetResultGeometry();
                if (GEOMETRY != null) { result = GEOMETRY.Coordinates.ToList(); }  
            }
            catch
            {
                result = new List<Coordinate>();
            }

            return result;
        }

        /// <summary>
        /// Each LLIMS list becomes a polygon shell, so each must be a closed ring of at least four
        /// points or the LinearRing constructor throws. With INVERTE false the result holds the
        /// parts of each line inside the limits. With INVERTE true it holds the parts outside, plus
        /// every line that misses the limits entirely.
        /// </summary>
        public static List<List<Coordinate>> AGE_TRIM(List<List<Coordinate>> LLIMS, List<List<Coordinate>> LLCOORDS, bool INVERTE)
        {
            List<List<Coordinate>> result = new List<List<Coordinate>>();
            List < Polygon > LPOLS = new List<Polygon>();

            foreach (var LIM in LLIMS)
            {
                LinearRing L = new LinearRing(LIM.ToArray());
                LPOLS.Add(new Polygon(L));
            }

            MultiPolygon MPOLS = new MultiPolygon(LPOLS.ToArray());

            foreach (var COORD in LLCOORDS)
            {
                LineString LIN = new LineString(COORD.ToArray());

                if (MPOLS.Intersects(LIN))
                {
                    if (INVERTE == false) 
                    {
                        Geometry GEO = MPOLS.Intersection(LIN);
                        if (GEO != null)
                        {
                            // A clipped line can split into several pieces, and each becomes its
                            // own list. A line that only touches a limit can give a point, which
                            // appears as a one-coordinate list.
                            for (int i = 0; i < GEO.NumGeometries; i++)
                            {
                                List<Coordinate> COORDS = GEO.GetGeometryN(i).Coordinates.ToList();
                                result.Add(COORDS);
                            }
                        }
                    }
                    else
                    {
                        Geometry GEO = LIN.Difference(MPOLS);
                        if (GEO != null)
                        {
                            for (int i = 0; i < GEO.NumGeometries; i++)
                            {
                                List<Coordinate> COORDS = GEO.GetGeometryN(i).Coordinates.ToList();
                                result.Add(COORDS);
                            }
                        }
                    }


                }
                else
                {
                    if (INVERTE == true)
                    {
                        result.Add(LIN.Coordinates.ToList());
                    }
                }
            }
            return result;
        }

        public static List<Coordinate> AGE_BOUNDARY_OLD(List<Coordinate> COORDS)
        {
            // Convex-hull variant that runs the gift-wrapping walk in ConvexHull.
            return ConvexHull(COORDS.ToArray());
        }

        /// <summary>
        /// Gift wrapping: it starts at the leftmost point and, from each hull point, scans every
        /// point, keeping the candidate that lies most counterclockwise. The walk therefore runs
        /// clockwise and stops on returning to the first hull point. The returned ring does not
        /// repeat its first point, and an empty input throws in LeftMost.
        /// </summary>
        public static List<Coordinate> ConvexHull(IList<Coordinate> points)
        {
            var current = LeftMost(points);
            var polygon = new List<Coordinate>();
            Coordinate next;
            do
            {
                polygon.Add(current);
                next = points[0];

                foreach (var nextPoint in points.Skip(1))
                {
                    // The candidate must be replaced while it is still the current point, because
                    // a zero-length direction gives no usable angle.
                    if (next == current || IsLeft(nextPoint, current, next))
                        next = nextPoint;
                }

                current = next;
            }
            while (next != polygon[0]);
            return polygon;
        }

        private static Coordinate LeftMost(IEnumerable<Coordinate> points)
        {
            // On equal X the earlier point is kept.
            return points.Aggregate((v1, v2) => { if (v2.X < v1.X) return v2; return v1; });
        }

        private static bool IsLeft(Coordinate nextPoint, Coordinate lastPoint, Coordinate currentPoint)
        {
            var nextAngle = ToPolar(nextPoint, lastPoint);
            var currentAngle = ToPolar(currentPoint, lastPoint);
            // A candidate at the same position as lastPoint is never preferred. The difference is
            // folded before testing, so angles 170 and -170 degrees give -20 degrees, which is not
            // left, rather than 340.
            return nextAngle.Radius != 0 && Normalize(nextAngle.Angle - currentAngle.Angle) > 0;
        }

        private static PolarVector ToPolar(Coordinate target, Coordinate start)
        {
            var vector = new Coordinate(target.X - start.X, target.Y - start.Y);
            // Length and Atan2 angle, in the range -pi to pi, of the vector from start to target.
            return new PolarVector
            {
                Radius = Math.Sqrt((vector.Y * vector.Y) + (vector.X * vector.X)),
                Angle = Math.Atan2(vector.Y, vector.X)
            };
        }

        /// <summary>
        /// Folds an angle difference into -pi to pi, so 3pi/2 becomes -pi/2.
        /// </summary>
        private static double Normalize(double radians)
        {
            while (radians > Math.PI)
                radians -= Math.PI * 2;
            while (radians < -Math.PI)
                radians += Math.PI * 2;
            return radians;
        }

        /// <summary>
        /// Concave hull of the points, using X and Y only. MaximumEdgeLength is 30 in the
        /// coordinates' own units, so hull edges longer than that are cut in further where
        /// possible. A polygon result comes back as its ring, with the first point repeated at the
        /// end.
        /// </summary>
        public static List<Coordinate> AGE_BOUNDARY(List<Coordinate> coordinates)
        {
            List<Coordinate> LCOORDS = new List<Coordinate>();

            GeometryFactory gemf = new GeometryFactory();

            Point[] pts = new Point[coordinates.Count];

            for (int i = 0; i < coordinates.Count; i++)
            {
                pts[i] = new Point(coordinates[i].X, coordinates[i].Y);
            }

            Geometry mpts = gemf.CreateMultiPoint(pts);
            // Puts the points in canonical order before the hull is built.
            mpts.Normalize();

            NetTopologySuite.Algorithm.Hull.ConcaveHull conc = new NetTopologySuite.Algorithm.Hull.ConcaveHull(mpts);
            conc.MaximumEdgeLength = 30;

            Geometry concaveHull = conc.GetHull();



            for (int i = 0; i < concaveHull.Coordinates.Count(); i++)
            {
                LCOORDS.Add(concaveHull.Coordinates[i]);
            }

            return LCOORDS;
        }

        /// <summary>
        /// Orders the points by greedy nearest-neighbour chaining from the first point, so the
        /// output has as many entries as the input. For (0,0), (5,0), (1,0) the order is (0,0),
        /// (1,0), (5,0). An empty list gives an empty result.
        /// </summary>
        public static List<Coordinate> AGE_CONNECT_POINTS(List<Coordinate> COORDS)
        {
            List<Coordinate> LCOORDS = new List<Coordinate>();
            List<Coordinate> COORDFILA = new List<Coordinate>(COORDS);
            Coordinate P2 = COORDS.FirstOrDefault();

            for (int i = 0; i < COORDS.Count; i++)
            {
                LCOORDS.Add(P2);
                COORDFILA.Remove(P2);
                double DISTANCIA = double.MaxValue;
                Point PONTO1 = new Point(P2.X, P2.Y);
                for (int j = 0; j < COORDFILA.Count; j++)
                {
                    Coordinate PONTOLIVRE = COORDFILA[j];

                    Point PONTO2 = new Point(PONTOLIVRE.X, PONTOLIVRE.Y);
                    double DISTPNTS = PONTO1.Distance(PONTO2);

                    // Candidates at distance 0 are skipped. If only such duplicates remain, P2
                    // does not change, and the same point is added again on the next pass.
                    if (DISTPNTS > 0 && DISTPNTS < DISTANCIA)
                    {
                        DISTANCIA = DISTPNTS;
                        P2 = PONTOLIVRE;
                    }
                }
            }

            return LCOORDS;
        }

        /// <summary>
        /// Splits each closed polygon along the lines in CVS and returns every resulting piece with
        /// its area at the same index in the two lists. Polygons that no line touches are left out,
        /// so an empty CVS gives two empty lists.
        /// </summary>
        public static (List<List<Coordinate>>, List<double>) AGE_ENCLOSED_AREAS(List<List<Coordinate>> POLS, List<List<Coordinate>> CVS)
        {
            List<List<Coordinate>> RET = new List<List<Coordinate>>();
            List<double> LISTAREAS = new List<double>();
            List<Polygon> POL = new List<Polygon>();
            List<LineString> LLINS = new List<LineString>();

            for (int i = 0; i < POLS.Count; i++)
            {
                // Only lists whose ends lie within 0.0001 of each other become polygons, closed on
                // the first point; open ones are skipped.
                if (POLS[i].Last().Distance(POLS[i].First()) < 0.0001)
                {
                    // The last point is replaced by an exact copy of the first, because LinearRing
                    // needs exact closure and the test above allows a small gap.
                    LinearRing LIMITE = new LinearRing(POLS[i].Take(POLS[i].Count - 1).Append(POLS[i][0]).ToArray());
                    Polygon POLG = new Polygon(LIMITE);
                    POL.Add(POLG);
                }
            }

            for (int i = 0; i < CVS.Count; i++)
            {
                LineString LIN = new LineString(CVS[i].ToArray());
                LLINS.Add(LIN);
            }

            MultiLineString MLCVS = new MultiLineString(LLINS.ToArray());

            for (int i = 0; i < POL.Count; i++)
            {
                if (POL[i].Intersects(MLCVS))
                {
                    // A line has no width, so subtracting it would leave the polygon whole. The
                    // 0.00001 buffer gives the lines just enough width to split it. A piece with
                    // holes lists the coordinates of every ring one after another.
                    Geometry GEO = POL[i].Difference(MLCVS.Buffer(0.00001));

                    if (GEO != null)
                    {
                        for (int j = 0; j < GEO.NumGeometries; j++)
                        {
                            Geometry PGON = GEO.GetGeometryN(j);
                            RET.Add(PGON.Coordinates.ToList());
                            LISTAREAS.Add(PGON.Area);
                        }
                    }
                }
            }

            return (RET, LISTAREAS);
        }

        /// <summary>
        /// Keeps every STEP-th point from index 0, so 10 points with STEP 3 keep indices 0, 3, 6
        /// and 9. STEP must be at least 1. When STEP is not below the count, the result is empty.
        /// </summary>
        public static List<CoordinateZ> AGE_POINTS_SAMPLING_BYSTEP(List<CoordinateZ> LCOORDS, int STEP)
        {
            List<CoordinateZ> LISTAID = new List<CoordinateZ>();

            if(STEP < LCOORDS.Count)
            {
                for (int i = 0; i < LCOORDS.Count; i = i+STEP)
                {
                    LISTAID.Add(LCOORDS[i]);
                }
            }
            return LISTAID;
        }

        public static List<Coordinate> AGE_GET_LL(List<Coordinate> LCOORDS, int EPSGPROJETO)
        {
            // Reprojects from the project's EPSG code to EPSG 4326, which is WGS 84 geographic
            // coordinates.
            return Tecgraf.GeoAPI.CS_Convertion.Reproject(LCOORDS, EPSGPROJETO, 4326);
        }

        public static string AGE_DECIMAL_DMS(double DEC_ANGLE)
        {
            // Rounds to whole seconds before splitting, so 59.6" carries into the minute. For
            // 12.5: 45000 s gives 12d 30' 0". A negative input keeps its sign on the degrees, or
            // before them when they are 0.
            int DMS = (int)System.Math.Round(DEC_ANGLE * 3600);
            int D = DMS / 3600;
            DMS = Math.Abs(DMS % 3600);
            int M = DMS / 60;
            DMS = DMS % 60;

            // For -0.5: -1800 s gives D 0 and remainder 1800, so M is 30 and the result is "-0d
            // 30' 0\"".
            return (D == 0 && DEC_ANGLE < 0 && M + DMS > 0 ? "-" : "") + D.ToString("0") + "d " + M + "' " + DMS + "\"";
        }

        /// <summary>
        /// Returns the area of each ring in input order, followed by their total, so the list has
        /// one more entry than LLIMS. The area is taken from Buffer(0) of the polygon. A ring that
        /// fails to build shows a message box and records 0, which adds nothing to the total.
        /// </summary>
        public static List<double> AGE_SUM_AREAS(List<List<Coordinate>> LLIMS)
        {
            List<double> LISTAREAS = new List<double>();
            double SOMAAREA = 0;

            foreach (var L in LLIMS)
            {
                try
                {
                    LinearRing LIMITE = new LinearRing(L.ToArray());
                    LineString LIM = new LineString(L.ToArray());
                    Polygon POLG = new Polygon(LIMITE);

                    double AREA = POLG.Buffer(0).Area;
                    LISTAREAS.Add(AREA);
                    SOMAAREA = SOMAAREA + AREA;
                }
                catch
                {
                    MessageBox.Show("ERRO");
                    LISTAREAS.Add(0);
                }

            }

            LISTAREAS.Add(SOMAAREA);
            return LISTAREAS;
        }

        /// <summary>
        /// Moves one or both end vertices outward by INC and returns the same list it changed,
        /// which needs at least two points. ANG1 points from the second vertex out through the
        /// first, and ANG2 from the second-to-last through the last. Each angle goes to PolarPoint
        /// with INC to give the new end.
        /// </summary>
        public static List<Coordinate> AGE_STRETCH_LINE(List<Coordinate> LIN, double INC, Coordinate PSIDE)
        {
            List<Coordinate> RET = new List<Coordinate>();

            var ANG1 = System.Math.Atan2(LIN[0].Y - LIN[1].Y, LIN[0].X - LIN[1].X);
            var ANG2 = System.Math.Atan2(LIN[LIN.Count - 1].Y - LIN[LIN.Count - 2].Y, LIN[LIN.Count - 1].X - LIN[LIN.Count - 2].X);

            Coordinate NPTI = PolarPoint(LIN[0], ANG1, INC);
            Coordinate NPTF = PolarPoint(LIN.Last(), ANG2, INC);

            double DIST1 = PSIDE.Distance(NPTI);
            double DIST2 = PSIDE.Distance(NPTF);

            // PSIDE chooses the end: the extended end nearer to it is replaced, and on a tie both
            // are. PSIDE at (0,0) always extends both ends.
            if (PSIDE.Equals2D(new Coordinate(0, 0)) || DIST1 <= DIST2)
            {
                LIN.RemoveAt(0);
                LIN.Insert(0, NPTI);
            }

            if (PSIDE.Equals2D(new Coordinate(0, 0)) || DIST1 >= DIST2)
            {
                LIN.RemoveAt(LIN.Count-1);
                // Inserting at Count appends, so the new point takes the place of the removed last
                // vertex.
                LIN.Insert(LIN.Count, NPTF);
            }
            return LIN;
        }

        public static bool AGE_IS_LINE_SHORT(List<Coordinate> LIN, double LEN)
        {
            bool RET = false;

            LineString ls = new LineString(LIN.ToArray());

            // A line exactly LEN long counts as short.
            if (ls.Length <= LEN)
            {
                RET = true;
            }

            return RET;
        }

        /// <summary>
        /// Cuts the line into runs of NUMVERT vertices that share their joining vertex. When
        /// NUMVERT is not below the point count, the result is empty.
        /// </summary>
        public static List<List<Coordinate>> AGE_BREAK_BYVERTICES(List<Coordinate> LIN, int NUMVERT)
        {
            List<List<Coordinate>> RET = new List<List<Coordinate>>();

            if (NUMVERT < LIN.Count)
            {
                // The step is NUMVERT - 1, so each piece starts on the last vertex of the previous
                // one. For 10 points and NUMVERT 4 the pieces start at 0, 3 and 6. NUMVERT must
                // be at least 2 or i never advances.
                for (int i = 0; i < LIN.Count - 1; i = i + NUMVERT - 1)
                {
                    // The final run takes whatever is left. With 9 points and NUMVERT 4 the runs
                    // are 0-3 and 3-6, and the last is GetRange(6, 3), covering points 6 to 8.
                    if (i + NUMVERT < LIN.Count)
                    {
                        List<Coordinate> LCOORDS = LIN.GetRange(i, NUMVERT);
                        RET.Add(LCOORDS);
                    }
                    else
                    {
                        List<Coordinate> LCOORDS = LIN.GetRange(i, LIN.Count - i);
                        RET.Add(LCOORDS);
                    }
                }
            }

            return RET;
        }

        /// <summary>
        /// Splits the line at every vertex whose included angle is not greater than MINANG, with
        /// the breaking vertex ending one piece and starting the next. A line of two or fewer
        /// points is returned as the single piece, as the same list instance.
        /// </summary>
        public static List<List<Coordinate>> AGE_BREAK_BYANGLE(List<Coordinate> LIN, double MINANG)
        {
            List<List<Coordinate>> RET = new List<List<Coordinate>>();

            // Degrees to radians, so 90 becomes pi/2 before it is compared with included_angle.
            MINANG = MINANG / 180.0 * Math.PI;

            if (LIN.Count > 2)
            {
                List<Coordinate> LCOORDS = new List<Coordinate>() { LIN[0] };

                for (int i = 2; i < LIN.Count; i++)
                {
                    if (included_angle(LIN[i - 2], LIN[i - 1], LIN[i]) > MINANG)
                    {
                        LCOORDS.Add(LIN[i - 1]);
                    }
                    else
                    {
                        LCOORDS.Add(LIN[i - 1]);
                        RET.Add(LCOORDS);
                        LCOORDS = new List<Coordinate>() { LIN[i - 1] };
                    }
                }
                LCOORDS.Add(LIN.Last());
                RET.Add(LCOORDS);
            }
            else
            {
                RET.Add(LIN);
            }

            return RET;
        }

        /// <summary>
        /// ROUND "1" keeps SEGLEN, so the last piece holds the remainder. "0" spreads the same
        /// number of cuts evenly. "2" adds cuts until every even piece is no longer than SEGLEN.
        /// For length 100 and SEGLEN 30, "1" cuts at 30, 60 and 90, giving four pieces. "0" cuts
        /// every 33.3, with its last cut on the line's end, giving three pieces. "2" cuts every 25,
        /// giving four.
        /// </summary>
        public static List<List<Coordinate>> AGE_BREAK_BYDIST(List<Coordinate> LIN, double SEGLEN, string ROUND = "1")
        {
            LineString ls = new LineString(LIN.ToArray());

            double SEGLENTMP = SEGLEN;
            double LENGTH = ls.Length;
            double NUMPIQ = Math.Truncate(LENGTH / SEGLEN);

            if (ROUND == "2")
            {
                SEGLEN = LENGTH / NUMPIQ;
                while (SEGLEN > SEGLENTMP)
                {
                    NUMPIQ += 1;
                    SEGLEN = LENGTH / NUMPIQ;
                }
            }

            if (ROUND == "0")
            {
                SEGLEN = LENGTH / NUMPIQ;
            }

            List<List<Coordinate>> RET = new List<List<Coordinate>>();

            Geometry UNION = null;

            for (int i = 1; i <= NUMPIQ; i++)
            {
                // The cut point is where AGE_POINTATDIST puts the distance SEGLEN times i along
                // LIN.
                Point P = new Point(AGE_POINTATDIST(LIN, SEGLEN * i));
                // Each cut is a 0.001 disc subtracted from the line, so neighbouring pieces end
                // about 0.001 short of the cut point instead of sharing it. With no cuts the
                // whole line is the one piece.
                Geometry GEO = P.Buffer(0.001);

                if (GEO != null)
                {
                    if (UNION == null) { UNION = GEO; }
                    else
                    {
                        // The discs are merged so a single Difference makes every cut at once.
                        UNION = UNION.Union(GEO);
                    }
                }
            }

            if (UNION != null)
            {
                Geometry GEO = ls.Difference(UNION);

                for (int i = 0; i < GEO.NumGeometries; i++)
                {
                    RET.Add(GEO.GetGeometryN(i).Coordinates.ToList());
                }
            }
            else { RET.Add(ls.Coordinates.ToList()); }
            return RET;
        }

        /// <summary>
        /// Walks each run of three consecutive vertices and reports segments shorter than EspMin or
        /// longer than EspMax as point pairs. It also reports middle vertices whose included angle
        /// is below AngInc, given in degrees. When circum succeeds, it reports CX, CY and the
        /// square root of QR2 wherever that root is below RGiro. A parameter of zero or less turns
        /// its check off.
        /// </summary>
        public static (List<List<Coordinate>>, List<List<Coordinate>>, List<Coordinate>, List<List<double>>) AGE_EVAL_CURVE(List<Coordinate> COORDS,
            double EspMin, double EspMax, double AngInc, double RGiro)
        {
            List<List<Coordinate>> RETESPEMIN = new List<List<Coordinate>>();
            List<List<Coordinate>> RETESPEMAX = new List<List<Coordinate>>();
            List<Coordinate> RETANGMIN = new List<Coordinate>();
            List<List<double>> RETGIRO = new List<List<double>>();


            AngInc = AngInc / 180.0 * Math.PI;

            for (int i = 2; i < COORDS.Count; i++)
            {
                var C1 = COORDS[i - 2];
                var C2 = COORDS[i - 1];
                var C3 = COORDS[i];

                double CX = 0.0;
                double CY = 0.0;
                double QR2 = 0.0;

                // Only the segment from C1 to C2 is measured here, so each segment is measured
                // once.
                double DIST = COORDS[i - 2].Distance(COORDS[i - 1]);

                if (EspMin > 0)
                {
                    if (DIST < EspMin)
                    {
                        RETESPEMIN.Add(new List<Coordinate>() { COORDS[i - 2], COORDS[i - 1] });
                    }
                }

                if (EspMax > 0)
                {
                    if (DIST > EspMax)
                    {
                        RETESPEMAX.Add(new List<Coordinate>() { COORDS[i - 2], COORDS[i - 1] });
                    }
                }


                if (AngInc > 0 && (included_angle(C1, C2, C3) < AngInc))
                {
                    RETANGMIN.Add(COORDS[i - 1]);
                }

                if (RGiro > 0 && circum(C1.X, C1.Y, C2.X, C2.Y, C3.X, C3.Y, ref CX, ref CY, ref QR2) && Math.Sqrt(QR2) < RGiro)
                {
                    RETGIRO.Add(new List<double> { CX, CY, Math.Sqrt(QR2) });
                }

            }
            // The loop above measures each segment from its start, so the last one is measured here.
            double DISTF = COORDS.Count > 1 ? COORDS[COORDS.Count - 2].Distance(COORDS.Last()) : double.NaN;
            if (EspMin > 0 && DISTF < EspMin) { RETESPEMIN.Add(new List<Coordinate>() { COORDS[COORDS.Count - 2], COORDS.Last() }); }
            if (EspMax > 0 && DISTF > EspMax) { RETESPEMAX.Add(new List<Coordinate>() { COORDS[COORDS.Count - 2], COORDS.Last() }); }

            return (RETESPEMIN, RETESPEMAX, RETANGMIN, RETGIRO);
        }
        /// <summary>
        /// Returns the coordinates of line C1 lying inside polygon CB shrunk inward by OFFSET. A
        /// negative OFFSET grows the polygon instead. Separate pieces are joined end to end in one
        /// list, with no marker between them.
        /// </summary>
        public static List<Coordinate> AGE_CUT_BYBUFFER(List<Coordinate> C1, List<Coordinate> CB, double OFFSET)
        {
            List<Coordinate> RET = new List<Coordinate>();

            // If the first and last entries differ, CB is closed by appending its first point,
            // which changes the caller's list.
            if (CB[0] != CB.Last())
            {
                CB.Add(CB[0]);
            }

            LinearRing LIM = new LinearRing(CB.ToArray());
            NetTopologySuite.Geometries.Polygon POL = new Polygon(LIM);

            Geometry BUF = POL.Buffer(-OFFSET);

            LineString LS = new LineString(C1.ToArray());

            Geometry INTERSECT = BUF.Intersection(LS);

            if (INTERSECT != null && INTERSECT.NumGeometries > 0)
            {
                for (int i = 0; i < INTERSECT.NumGeometries; i++)
                {
                    RET.AddRange(INTERSECT.GetGeometryN(i).Coordinates.ToList());

                }
            }
            return RET;
        }




    }
}

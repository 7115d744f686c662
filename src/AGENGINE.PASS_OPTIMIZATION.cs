/*
 * Generates parallel passes that cover a polygon, scores how well other lines follow them, and
 * builds a centre line between two polylines, all using NetTopologySuite geometry.
 * AGE_OPTIMIZE_LINES sweeps every whole-degree direction from 0 to 179 and reports the total
 * length, average length and count of the passes for each one. AGE_OPTIMIZE_COVER builds the
 * passes for a single direction, spacing them so the leftover width is split equally between both
 * sides. AGE_ADHERE splits the lines in LEXE into parts inside and outside a buffer around the
 * lines in LPRO. AGE_MIDLIN uses AGE_LINES_INTERSECTION to place each new midpoint in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Tries every direction for passes spaced ESP apart inside the boundary LLIM. Entry k of
        /// each returned list belongs to k degrees: LESTA holds [angle, total length, average
        /// length, count] and LGLOB holds the clipped passes as coordinate lists.
        /// </summary>
        public static (List<List<double>>,List<List<List<Coordinate>>>) AGE_OPTIMIZE_LINES(List<Coordinate> LLIM, double ESP)
        {
            // Closes the ring when the last point is more than 0.0001 from the first, because a
            // LinearRing must be closed; this appends to the caller's list.
            if (LLIM.Last().Distance(LLIM.First()) > 0.0001)
            {
                LLIM.Add(LLIM.First());
            }
            List<List<double>> LESTA = new List<List<double>>();
            List<List<List<Coordinate>>> LGLOB = new List<List<List<Coordinate>>>();
            Polygon AREA1 = new Polygon(new LinearRing(LLIM.ToArray()));
            Geometry AREAE = AREA1.Envelope;
            if (AREAE != null)
            {
                // The centre of the bounding box is only an anchor for the far reference line
                // built below, so it does not need to lie inside the polygon.
                Coordinate NUCLEO = AREAE.Centroid.Coordinate;
                // Angles run from 0 to 179 degrees only, because a line at I + 180 degrees has the
                // same direction as one at I.
                for (double I = 0; I < 180; I++)
                {
                    double NLIN = 0;
                    double TOTL = 0;
                    List<LineString> GLOB = new List<LineString>();
                    // Converts degrees to radians, e.g. I = 90 gives π/2.
                    double ANG = (I / 180) * Math.PI;
                    // Builds a long reference line along ANG, shifted 99999 units toward ANG +
                    // π/2, so it lies well outside any polygon of ordinary size.
                    Coordinate Seg1 = PolarPoint(NUCLEO, ANG, 99999);
                    Coordinate Seg2 = PolarPoint(NUCLEO, ANG, -99999);
                    Seg1 = PolarPoint(Seg1, ANG + (Math.PI / 2), 99999);
                    Seg2 = PolarPoint(Seg2, ANG + (Math.PI / 2), 99999);
                    LineString SMEDIO = new LineString(new[] { Seg1, Seg2 });
                    double MIND = double.MaxValue;
                    Coordinate CMIND = NUCLEO;
                    // The vertex nearest that far line is the outermost one on the ANG + π/2 side,
                    // and the sweep starts there. Because the test is strict, the first of several
                    // tied vertices is kept.
                    foreach (Coordinate coordenada in LLIM)
                    {
                        double DIST = SMEDIO.Distance(new Point(coordenada));
                        if (DIST < MIND)
                        {
                            MIND = DIST;
                            CMIND = coordenada;
                        }
                    }
                    // Each pass reaches 99999 units either way from CMIND along ANG; parts of the
                    // polygon beyond that reach would not be covered.
                    Seg1 = PolarPoint(CMIND, ANG, 99999);
                    Seg2 = PolarPoint(CMIND, ANG, -99999);
                    Coordinate A = Seg1;
                    Coordinate B = Seg2;
                    bool CONTA = true;
                    double RESES = ESP / 2;
                    // Tests the line through CMIND first, then steps ESP/2 and after that ESP
                    // toward ANG + π/2. It stops at the first line that misses the polygon.
                    while (CONTA == true)
                    {
                        LineString MEDIAN = new LineString(new[] { A, B });
                        if (AREA1.Intersects(MEDIAN))
                        {
                            GLOB.Add(MEDIAN);
                        }
                        else
                        {
                            CONTA = false;
                        }
                        A = PolarPoint(A, ANG + (Math.PI / 2), RESES);
                        B = PolarPoint(B, ANG + (Math.PI / 2), RESES);
                        RESES = ESP;
                    }
                    A = Seg1;
                    B = Seg2;
                    CONTA = true;
                    RESES = ESP / 2;
                    // This loop steps before it tests, so the passes lie at ESP/2, 3·ESP/2 and so
                    // on toward ANG − π/2. With ESP = 10 they sit at 5, 15, 25 and onward.
                    // Stopping at the first miss is enough, because the offsets that meet one
                    // connected polygon form a single unbroken range.
                    while (CONTA == true)
                    {
                        A = PolarPoint(A, ANG - (Math.PI / 2), RESES);
                        B = PolarPoint(B, ANG - (Math.PI / 2), RESES);
                        LineString MEDIAN = new LineString(new[] { A, B });
                        if (AREA1.Intersects(MEDIAN))
                        {
                            GLOB.Add(MEDIAN);
                        }
                        else
                        {
                            CONTA = false;
                        }
                        RESES = ESP;
                    }
                    // Clips all passes at once. Every line piece inside the polygon becomes one
                    // component of LINA.
                    MultiLineString MGLOB = new MultiLineString(GLOB.ToArray());
                    List<List<Coordinate>> LGLO = new List<List<Coordinate>>();
                    Geometry LINA = AREA1.Intersection(MGLOB);
                    
                    if (LINA != null && LINA.NumGeometries > 0)
                    {
                        for (int LL = 0; LL < LINA.NumGeometries; LL++)
                        {
                            Geometry L1 = LINA.GetGeometryN(LL);
                            // Drops components with a single coordinate, such as the point where a
                            // pass only touches a vertex.
                            if (L1.Coordinates.Count() > 1)
                            {
                                LGLO.Add(L1.Coordinates.ToList());
                                TOTL = TOTL + L1.Length;
                                NLIN = NLIN + 1;
                            }
                        }
                    }
                    // If no pieces were found, NLIN is 0 and the average is 0/0, which is NaN.
                    LESTA.Add(new List<double> { I, TOTL, TOTL / NLIN, NLIN });
                    LGLOB.Add(LGLO);
                }
            }

            return (LESTA, LGLOB);
        }
        /// <summary>
        /// Builds the passes for one angle ANG, given in degrees, over the width between the two
        /// outermost vertices across that direction. This method does not close LLIM, so the ring
        /// must already be closed.
        /// </summary>
        public static List<List<Coordinate>> AGE_OPTIMIZE_COVER(List<Coordinate> LLIM, double ANG, double ESP)
        {
            List<List<Coordinate>> LGLO = new List<List<Coordinate>>();
            
            Polygon AREA1 = new Polygon(new LinearRing(LLIM.ToArray()));
            Geometry AREAE = AREA1.Envelope;
            if (AREAE != null)
            {
                Coordinate NUCLEO = AREAE.Centroid.Coordinate;
                ANG = (ANG / 180) * Math.PI;
                // This is the same far reference line as in AGE_OPTIMIZE_LINES. Its nearest vertex
                // marks the outer edge on the ANG + π/2 side, and SegA–SegB is the line through
                // that vertex.
                Coordinate Seg1 = PolarPoint(NUCLEO, ANG, 99999);
                Coordinate Seg2 = PolarPoint(NUCLEO, ANG, -99999);
                Coordinate SegA = PolarPoint(Seg1, ANG + (Math.PI / 2), 99999);
                Coordinate SegB = PolarPoint(Seg2, ANG + (Math.PI / 2), 99999);
                LineString SMEDIO = new LineString(new[] { SegA, SegB });
                
                double MIND = double.MaxValue;
                Coordinate CMIND = NUCLEO;
                foreach (Coordinate coordenada in LLIM)
                {
                    double DIST = SMEDIO.Distance(new Point(coordenada));
                    if (DIST < MIND)
                    {
                        MIND = DIST;
                        CMIND = coordenada;
                    }
                }

                SegA = PolarPoint(CMIND, ANG, 99999);
                SegB = PolarPoint(CMIND, ANG, -99999);
                
                // Offsets the far line toward ANG − π/2 instead, so the nearest vertex is the
                // outermost one on the opposite side; SegC–SegD passes through it.
                Coordinate SegC = PolarPoint(Seg1, ANG - (Math.PI / 2), 99999);
                Coordinate SegD = PolarPoint(Seg2, ANG - (Math.PI / 2), 99999);
                
                SMEDIO = new LineString(new[] { SegC, SegD });
                MIND = double.MaxValue;
                CMIND = NUCLEO;
                foreach (Coordinate coordenada in LLIM)
                {
                    double DIST = SMEDIO.Distance(new Point(coordenada));
                    if (DIST < MIND)
                    {
                        MIND = DIST;
                        CMIND = coordenada;
                    }
                }

                SegC = PolarPoint(CMIND, ANG, 99999);
                SegD = PolarPoint(CMIND, ANG, -99999);
                LineString SM1 = new LineString(new List<Coordinate> { SegA, SegB }.ToArray());
                LineString SM2 = new LineString(new List<Coordinate> { SegC, SegD }.ToArray());
                // DIF is the width of the polygon measured across the passes, taken between the
                // two parallel edge lines.
                double DIF = SM1.Distance(SM2);
                
                // Half of the width left after fitting whole spacings. With DIF = 95 and ESP = 10,
                // 9 spacings use 90, and RESES = 5 / 2 = 2.5.
                double RESES = (DIF - (Math.Truncate(DIF / ESP) * ESP)) / 2;
                List<LineString> GLOB = new List<LineString>();
                
                Coordinate A = SegA;
                Coordinate B = SegB;
                bool CONTA = true;
                double RESI = RESES;
                // Tests the edge line first, then steps RESES and after that ESP outward. When DIF
                // is an exact multiple of ESP, RESES is 0 and the edge line is added twice.
                while (CONTA == true)
                {
                    LineString MEDIAN = new LineString(new[] { A, B });
                    if (AREA1.Intersects(MEDIAN))
                    {
                        GLOB.Add(MEDIAN);
                    }
                    else
                    {
                        CONTA = false;
                    }
                    A = PolarPoint(A, ANG + (Math.PI / 2), RESI);
                    B = PolarPoint(B, ANG + (Math.PI / 2), RESI);
                    RESI = ESP;
                }
                A = SegA;
                B = SegB;
                CONTA = true;
                RESI = RESES;
                // Steps inward from the edge by RESES and then ESP. In the example the passes fall
                // at 2.5, 12.5 … 92.5, so both sides keep a margin of 2.5, and the loop stops at
                // 102.5.
                while (CONTA == true)
                {
                    A = PolarPoint(A, ANG - (Math.PI / 2), RESI);
                    B = PolarPoint(B, ANG - (Math.PI / 2), RESI);
                    LineString MEDIAN = new LineString(new[] { A, B });
                    if (AREA1.Intersects(MEDIAN))
                    {
                        GLOB.Add(MEDIAN);
                    }
                    else
                    {
                        CONTA = false;
                    }
                    RESI = ESP;
                }
                // Clips the passes as AGE_OPTIMIZE_LINES does and keeps only pieces with more than
                // one coordinate. No statistics are computed here.
                MultiLineString MGLOB = new MultiLineString(GLOB.ToArray());
                LGLO = new List<List<Coordinate>>();
                Geometry LINA = AREA1.Intersection(MGLOB);
                if (LINA != null && LINA.NumGeometries > 0)
                {
                    for (int LL = 0; LL < LINA.NumGeometries; LL++)
                    {
                        Geometry L1 = LINA.GetGeometryN(LL);
                        if (L1.Coordinates.Count() > 1)
                        {
                            LGLO.Add(L1.Coordinates.ToList());                   
                        }
                    }
                }
            }

            return LGLO;
        }
        
        /// <summary>
        /// Splits the segment from P1 to P2 into equal pieces no longer than MAXD. A segment no
        /// longer than MAXD is returned as just its two endpoints.
        /// </summary>
        public static List<Coordinate> AGE_SUBDIVIDE(Coordinate P1, Coordinate P2, double MAXD)
        {
            List<Coordinate> SALIDA = new List<Coordinate>();
            double DISTP = P1.Distance(P2);
            if (DISTP <= MAXD)
            {
                SALIDA=new List<Coordinate>{P1,P2};
                return SALIDA;
            }
            // Rounds the piece count up. With length 25 and MAXD 10, the truncated count 2 covers
            // only 20, so it becomes 3 and each piece is 8.33 long.
            double NSEGME = Math.Truncate(DISTP / MAXD);
            if (NSEGME*MAXD<DISTP)
            {
                NSEGME++;
            }
            double SEGDIST = DISTP / NSEGME;
            double AngLin = angpts(P1, P2);
            Coordinate COOR = P1;
            // Adds NSEGME + 1 points by stepping from P1. The last point is reached by stepping
            // rather than copied from P2, so it can differ from P2 by rounding.
            for (double I = 0; I <= NSEGME; I++)
            {
                SALIDA.Add(COOR);
                COOR = PolarPoint(COOR, AngLin, SEGDIST);
            }

            return SALIDA;
        }
        /// <summary>
        /// Measures how much of the LEXE lines lie within MAXDES of the LPRO lines. It returns the
        /// parts inside and outside that band, followed by their summed lengths. Each inner list
        /// must form a valid LineString.
        /// </summary>
        public static (List<List<Coordinate>>, List<List<Coordinate>>, double, double) AGE_ADHERE(List<List<Coordinate>> LPRO, List<List<Coordinate>> LEXE, double MAXDES)
        {
            double LADHE = 0;
            double LNOAD = 0;
            List<LineString> LISTA = new List<LineString>();
            foreach (List<Coordinate> cord in LPRO)
            {
                LineString LS1=new LineString(cord.ToArray());
                LISTA.Add(LS1);
            }
            MultiLineString MS1=new MultiLineString(LISTA.ToArray());
            // Buffering the LPRO lines as one geometry merges the bands around them, so
            // overlapping passes are not counted twice.
            Geometry BUFFER = MS1.Buffer(MAXDES);
            LISTA=new List<LineString>();
            foreach (List<Coordinate> cord in LEXE)
            {
                LineString LS1 = new LineString(cord.ToArray());
                LISTA.Add(LS1);
            }
            MultiLineString LMEX = new MultiLineString(LISTA.ToArray());
            // The parts of the LEXE lines inside the band count as adhering, and their lengths are
            // added to LADHE.
            Geometry INTERSE = BUFFER.Intersection(LMEX);
            List<List<Coordinate>> LADHR = new List<List<Coordinate>>();
            if (INTERSE != null)
            {
                for (int I = 0; I < INTERSE.NumGeometries; I++)
                {
                    Geometry LADH1 = INTERSE.GetGeometryN(I);
                    LADHE = LADHE + LADH1.Length;
                    LADHR.Add(LADH1.Coordinates.ToList());
                }
            }
            // The remainder of the LEXE lines outside the band counts as not adhering. Inside and
            // outside parts together cover the full LEXE lines.
            Geometry DIFERE = LMEX.Difference(BUFFER);
            List<List<Coordinate>> LNOAR = new List<List<Coordinate>>();
            if (DIFERE != null)
            {
                for (int I = 0; I < DIFERE.NumGeometries; I++)
                {
                    Geometry LNOA1 = DIFERE.GetGeometryN(I);
                    LNOAD = LNOAD + LNOA1.Length;
                    LNOAR.Add(LNOA1.Coordinates.ToList());
                }
            }

            return (LADHR, LNOAR, LADHE, LNOAD);
        }
        /// <summary>
        /// Builds a centre line between two polylines from midpoints of nearest-point pairs closer
        /// than MAXDIS. Points closer than 0.25 to an existing point are skipped when inserted.
        /// </summary>
        public static List<Coordinate> AGE_MIDLIN(List<Coordinate> COORDS1, List<Coordinate> COORDS2, double MAXDIS)
        {
            List<Coordinate> SALIDA = new List<Coordinate>();
            // A two-point line gets its midpoint inserted, so it has an interior vertex that can
            // be projected onto the other line.
            if (COORDS1.Count == 2)
            {
                COORDS1 = new List<Coordinate> {COORDS1.First(),
                    new Coordinate((COORDS1.First().X + COORDS1.Last().X) / 2, (COORDS1.First().Y + COORDS1.Last().Y) / 2),COORDS1.Last()};
            }
            if (COORDS2.Count==2)
            {
                COORDS2 = new List<Coordinate> {COORDS2.First(),
                    new Coordinate((COORDS2.First().X + COORDS2.Last().X) / 2, (COORDS2.First().Y + COORDS2.Last().Y) / 2),COORDS2.Last()};

            }
            // The angle from the second point to the first points outward, so C1 lies 0.25 beyond
            // the start. C2 is placed the same way beyond the end.
            double ANG = angpts(COORDS1[1], COORDS1[0]);
            Coordinate C1 = PolarPoint(COORDS1[0], ANG, 0.25);
            ANG = angpts(COORDS1[COORDS1.Count - 2], COORDS1[COORDS1.Count - 1]);
            Coordinate C2 = PolarPoint(COORDS1.Last(), ANG, 0.25);
            // Reverse, Add, Reverse puts C1 at the front. A list with more than two points is the
            // caller's own list, so the caller's list grows by two points.
            COORDS1.Reverse();
            COORDS1.Add(C1);
            COORDS1.Reverse();
            COORDS1.Add(C2);
            ANG = angpts(COORDS2[1], COORDS2[0]);
            C1 = PolarPoint(COORDS2[0], ANG, 0.25);
            ANG = angpts(COORDS2[COORDS2.Count - 2], COORDS2[COORDS2.Count - 1]);
            C2 = PolarPoint(COORDS2.Last(), ANG, 0.25);
            COORDS2.Reverse();
            COORDS2.Add(C1);
            COORDS2.Reverse();
            COORDS2.Add(C2);

            // Any exception, such as SALIDA[0] on an empty SALIDA, is swallowed, and the points
            // gathered so far are returned.
            try
            {
                var WLinestring1 = new LineString(COORDS1.ToArray());
                // The first pass projects each vertex of COORDS2 onto COORDS1 and adds the
                // midpoints in the order of COORDS2. This sets the order of SALIDA.
                for (var I = 0; I < COORDS2.Count; I++)
                {
                    var pPoint = new Point(COORDS2[I]);
                    var distOp = new NetTopologySuite.Operation.Distance.DistanceOp(WLinestring1, pPoint);
                    // NearestPoints returns the point on the line first and the vertex second.
                    Coordinate[] POINTS = distOp.NearestPoints();
                    if (distOp.Distance() < MAXDIS)
                    {
                        // Pairs whose nearest point equals either 0.25 extension tip of COORDS1
                        // are skipped.
                        if (POINTS[0] != COORDS1[0] && POINTS[0] != COORDS1.Last() && POINTS[1] != COORDS1[0] && POINTS[1] != COORDS1.Last())
                        {
                            Coordinate MEDIO = new Coordinate((POINTS[0].X + POINTS[1].X) / 2, (POINTS[0].Y + POINTS[1].Y) / 2);
                            SALIDA.Add(MEDIO);
                        }
                    }
                }

                LineString LS2 = new LineString(COORDS2.ToArray());
                // The second pass projects the vertices of COORDS1 onto COORDS2 and slots each
                // midpoint into the existing SALIDA.
                for (var I = 0; I < COORDS1.Count; I++)
                {
                    var pPoint = new Point(COORDS1[I]);
                    var distOp = new NetTopologySuite.Operation.Distance.DistanceOp(LS2, pPoint);
                    Coordinate[] POINTS = distOp.NearestPoints();
                    Coordinate MEDIO = new Coordinate((POINTS[0].X + POINTS[1].X) / 2, (POINTS[0].Y + POINTS[1].Y) / 2);
                    if (distOp.Distance() < MAXDIS)
                    {
                        if (POINTS[0] != COORDS2[0] && POINTS[0] != COORDS2.Last() && POINTS[1] != COORDS2[0] && POINTS[1] != COORDS2.Last())
                        {
                            // Rebuilds SALIDA with MEDIO inserted before the first segment that
                            // the connector from POINTS[0] to POINTS[1] crosses.
                            List<Coordinate> NEWSAL = new List<Coordinate>
                            {
                                SALIDA[0]
                            };
                            bool INSE = false;
                            bool INSS = false;
                            Coordinate PINT = new Coordinate(  0,  0  );
                            for (int I1 = 1; I1 < SALIDA.Count; I1++)
                            {

                                // After one insertion, INSS stops further tests, so each midpoint
                                // is inserted at most once.
                                if (!INSS)
                                {
                                    (INSE, PINT) = AGE_LINES_INTERSECTION(SALIDA[I1 - 1], SALIDA[I1], POINTS[0], POINTS[1]);
                                }

                                if (INSE==true)
                                {
                                    // MEDIO is left out when it is within 0.25 of either end of
                                    // the crossed segment, but the rebuilt list still keeps
                                    // SALIDA[I1].
                                    if(MEDIO.Distance(SALIDA[I1-1])>0.25 && MEDIO.Distance(SALIDA[I1]) > 0.25){
                                        NEWSAL.Add(MEDIO);}

                                    NEWSAL.Add(SALIDA[I1]);
                                    INSS = true;
                                }
                                else
                                {
                                    NEWSAL.Add(SALIDA[I1]);
                                }
                                INSE = false;
                            }

                            SALIDA = NEWSAL;
                            // If no segment was crossed, MEDIO goes on whichever end of SALIDA is
                            // nearer, unless it is within 0.25 of that end.
                            if (INSS==false)
                            {
                                if (SALIDA[0].Distance(MEDIO) < SALIDA.Last().Distance(MEDIO))
                                {
                                    if (MEDIO.Distance(SALIDA[0]) > 0.25){
                                    SALIDA.Insert(0, MEDIO);}
                                }
                                else
                                {
                                    if (MEDIO.Distance(SALIDA.Last()) > 0.25){
                                        SALIDA.Add(MEDIO);}
                                }

                            } 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                
            }

            return SALIDA;

        }

        /// <summary>
        /// Tests whether segments P1–P2 and P3–P4 meet and returns one shared point. When they do
        /// not meet, the point is (0, 0), so callers must check the flag first.
        /// </summary>
        public static (bool, Coordinate) AGE_LINES_INTERSECTION(Coordinate P1, Coordinate P2, Coordinate P3, Coordinate P4)
        {
            bool INSE = false;
            Coordinate PINT = new Coordinate(0, 0);
            LineString LS1 = new LineString(new List<Coordinate> { P1, P2 }.ToArray());
            LineString LS2 = new LineString(new List<Coordinate> { P3, P4 }.ToArray());
            if (LS1.Intersects(LS2))
            {
                INSE = true;
                Geometry GCOR = LS1.Intersection(LS2);
                if (GCOR != null)
                {
                    // For collinear overlapping segments the intersection is a line, and
                    // Coordinate gives its first point.
                    PINT = GCOR.Coordinate;
                }
            }

            return (INSE,PINT);
        }
    }
}

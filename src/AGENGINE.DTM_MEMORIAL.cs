using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Triangulate.Polygon;
using NetTopologySuite.Triangulate.Tri;
using System;
using System.Collections.Generic;
using System.Linq;


namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Generates the contour lines of the triangulated terrain
        /// </summary>
        /// <param name="TRIANGLES">Terrain's triangles</param>
        /// <param name="DV">Equidistance between contours</param>
        /// <returns>Contour lines ordered by elevation</returns>
        public static List<CNIVEL> AGE_DTM_CONTOURS(List<Tri> TRIANGLES, double DV)
        {
            List<TRECHO> TRECHOS = new List<TRECHO>();
            foreach (var tri in TRIANGLES)
            {
                CoordinateZ p1 = new CoordinateZ(tri.GetCoordinate(0).X, tri.GetCoordinate(0).Y, tri.GetCoordinate(0).Z);
                CoordinateZ p2 = new CoordinateZ(tri.GetCoordinate(1).X, tri.GetCoordinate(1).Y, tri.GetCoordinate(1).Z);
                CoordinateZ p3 = new CoordinateZ(tri.GetCoordinate(2).X, tri.GetCoordinate(2).Y, tri.GetCoordinate(2).Z);
                double MIN = Math.Min(Math.Min(p1.Z, p2.Z), p3.Z);
                double MAX = Math.Max(Math.Max(p1.Z, p2.Z), p3.Z);
                double MINP1P2 = Math.Min(p1.Z, p2.Z);
                double MAXP1P2 = Math.Max(p1.Z, p2.Z);
                double MINP2P3 = Math.Min(p2.Z, p3.Z);
                double MAXP2P3 = Math.Max(p2.Z, p3.Z);
                double MINP3P1 = Math.Min(p3.Z, p1.Z);
                double MAXP3P1 = Math.Max(p3.Z, p1.Z);
                // First multiple of DV at or above MIN. Example: MIN 12.3 and DV 5 give 10, which
                // is then raised to 15. Truncation rounds negatives toward zero, so MIN -3.2 and
                // DV 1 give -3 with no raise. Each level is a whole number times DV, so every
                // triangle computes the same level to the last bit.
                double ECOTA = Math.Truncate(MIN / DV) * DV;
                if (ECOTA < MIN)
                    ECOTA = (Math.Round(ECOTA / DV) + 1) * DV;
                for (double CV = ECOTA; CV <= MAX; CV = (Math.Round(CV / DV) + 1) * DV)
                {
                    int cota_index = 0;
                    // Bit mask of the edges with one end below the level and the other at or
                    // above it: 1 for p1-p2, 2 for p2-p3, 4 for p3-p1. Cases 3, 5 and 6 cut two
                    // edges, so a level through a vertex or along a level edge is cut once.
                    if (CV > MINP1P2 && CV <= MAXP1P2)
                        cota_index += 1;
                    if (CV > MINP2P3 && CV <= MAXP2P3)
                        cota_index += 2;
                    if (CV > MINP3P1 && CV <= MAXP3P1)
                        cota_index += 4;
                    List<CoordinateZ> PONTOSONCOTA = new List<CoordinateZ>();
                    CoordinateZ PONTO = new CoordinateZ(0, 0, 0);
                    switch(cota_index)
                    {
                        case 3:
                            PONTO = Ponto_na_Cota(p1, p2, CV);
                            PONTOSONCOTA.Add(PONTO);
                            PONTO = Ponto_na_Cota(p2, p3, CV);
                            PONTOSONCOTA.Add(PONTO);
                            break;
                        case 5:
                            PONTO = Ponto_na_Cota(p1, p2, CV);
                            PONTOSONCOTA.Add(PONTO);
                            PONTO = Ponto_na_Cota(p3, p1, CV);
                            PONTOSONCOTA.Add(PONTO);
                            break;
                        case 6:
                            PONTO = Ponto_na_Cota(p2, p3, CV);
                            PONTOSONCOTA.Add(PONTO);
                            PONTO = Ponto_na_Cota(p3, p1, CV);
                            PONTOSONCOTA.Add(PONTO);
                            break;
                        case 7:
                            PONTO = Ponto_na_Cota(p1, p2, CV);
                            PONTOSONCOTA.Add(PONTO);
                            PONTO = Ponto_na_Cota(p2, p3, CV);
                            // Repeated points are skipped so that a level through a vertex still
                            // yields exactly two points; only a two-point result becomes a
                            // segment.
                            if (!PONTOSONCOTA.Contains(PONTO))
                                PONTOSONCOTA.Add(PONTO);
                            PONTO = Ponto_na_Cota(p3, p1, CV);
                            if (!PONTOSONCOTA.Contains(PONTO))
                                PONTOSONCOTA.Add(PONTO);
                            break;
                    }
                    if(PONTOSONCOTA.Count==2 && !PONTOSONCOTA[0].Equals2D(PONTOSONCOTA[1]))
                    {
                        TRECHO trecho = new TRECHO();
                        trecho.COTA = CV;
                        trecho.P1 = PONTOSONCOTA[0];
                        trecho.P2 = PONTOSONCOTA[1];
                        TRECHOS.Add(trecho);
                    }
                }
            }
            // Sorting by level makes each level's segments contiguous, which the grouping loop
            // below relies on.
            TRECHOS = TRECHOS.OrderBy(x => x.COTA).ToList();
            List<List<List<CoordinateZ>>> CNS = new List<List<List<CoordinateZ>>>();
            List<CNIVEL> Contours = new List<CNIVEL>();
            List<List<CoordinateZ>> CN = new List<List<CoordinateZ>>();
            double ECO = 0;
            foreach (TRECHO T in TRECHOS)
            {
                // Levels are grouped by exact equality of COTA, so segments join only when their
                // levels are bitwise identical. Starting ECO at 0 is harmless, because level 0
                // segments then go into the initial empty group.
                if(T.COTA!=ECO)
                {
                    if(CN.Count>0)
                        CNS.Add(CN);
                    CN = new List<List<CoordinateZ>>();
                    ECO = T.COTA;
                    CN.Add(new List<CoordinateZ> { T.P1, T.P2 });
                }
                else
                    CN.Add(new List<CoordinateZ> { T.P1, T.P2 });
            }
            if (CN.Count > 0)
                CNS.Add(CN);
            for (int I = 0; I < CNS.Count; I++)
            {
                // One level can give several separate lines, and each becomes its own contour.
                var LINES = AGK_JOIN_LINES(CNS[I]);
                foreach (List<Coordinate> L in LINES)
                {
                    CNIVEL cont = new CNIVEL();
                    cont.COORDS = L;
                    // The level is read from the Z of the first point of the group's first
                    // segment, not from TRECHO.COTA.
                    cont.COTA = CNS[I][0][0].Z;
                    Contours.Add(cont);
                }
            }
            Contours = Contours.OrderBy(x => x.COTA).ToList();
            return Contours;
        }
        /// <summary>
        /// Returns a list of the triangulated terrain's boundary lines joined for using in clipping opreations
        /// </summary>
        /// <returns>List of lines</returns>
        public static List<List<Coordinate>> AGE_DTM_BOUNDARY()
        {
            List<List<Coordinate>> BOUNDARY = new List<List<Coordinate>>();
            foreach (Tri TRI in AGE_TERRAIN_TRIANGLES)
            {
                // Only triangles with at least one edge on the hull are checked. Edge i runs from
                // vertex i to vertex i+1.
                if (TRI.IsBorder())
                {
                    if (TRI.IsBoundary(0))
                        BOUNDARY.Add(new List<Coordinate> { TRI.GetCoordinate(0), TRI.GetCoordinate(1) });
                    if (TRI.IsBoundary(1))
                        BOUNDARY.Add(new List<Coordinate> { TRI.GetCoordinate(1), TRI.GetCoordinate(2) });
                    if (TRI.IsBoundary(2))
                        BOUNDARY.Add(new List<Coordinate> { TRI.GetCoordinate(2), TRI.GetCoordinate(0) });
                }
            }
            // The loose hull edges are chained into continuous lines.
            BOUNDARY = AGK_JOIN_LINES_SIMPLE(BOUNDARY);
            return BOUNDARY;
        }
        /// <summary>
        /// Returns the terrain triangle in wich a point is inside
        /// </summary>
        /// <param name="PT">XY point</param>
        /// <returns>Respective Tri</returns>
        public static Tri AGE_DTM_TRI_FROM_PT(Coordinate PT)
        {
            Tri Triangle = null;
            for (int I = 0; I < AGE_TERRAIN_TRIANGLES.Count; I++)
            {
                Coordinate P1 = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(0);
                Coordinate P2 = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(1);
                Coordinate P3 = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(2);
                // The first matching triangle wins, so a point on a shared edge goes to whichever
                // triangle comes first. The result stays null when no triangle holds the point.
                if (AGE_DTM_PT_IN_TRIANGLE(PT, P1, P2, P3))
                {
                    Triangle = AGE_TERRAIN_TRIANGLES[I];
                    break;
                }
            }
            return Triangle;
        } 
        /// <summary>
        /// Returns the elevation of a XY point at the terrain
        /// </summary>
        /// <param name="PT">XY Point</param>
        /// <returns>Elevation in the terrain</returns>
        public static double AGE_DTM_ELE_FROM_PT(Coordinate PT)
        {
            double ELE = 0;
            for (int I = 0; I < AGE_TERRAIN_TRIANGLES.Count; I++)
            {
                Coordinate P1 = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(0);
                Coordinate P2 = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(1);
                Coordinate P3 = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(2);
                Coordinate A = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(0);
                Coordinate B = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(1);
                Coordinate C = AGE_TERRAIN_TRIANGLES[I].GetCoordinate(2);
                if (AGE_DTM_PT_IN_TRIANGLE(PT, P1, P2, P3))
                {
                    // Plane through A, B and C solved for Z. The shared denominator is twice the
                    // signed XY area of the triangle. Example: A(0,0,10), B(10,0,20), C(0,10,10)
                    // give a denominator of 100, a Y term of 0 and an X term of 1, so the point
                    // (5,5) gets 15.
                    ELE = A.Z + (((B.X - A.X) * (C.Z - A.Z)) - ((C.X - A.X) * (B.Z - A.Z))) / (((B.X - A.X) * (C.Y - A.Y)) - ((C.X - A.X) * (B.Y - A.Y))) * (PT.Y - A.Y) - (((B.Y - A.Y) * (C.Z - A.Z)) - ((C.Y - A.Y) * (B.Z - A.Z))) / (((B.X - A.X) * (C.Y - A.Y)) - ((C.X - A.X) * (B.Y - A.Y))) * (PT.X - A.X);
                    break;
                }
            }
            // Stays 0 when no triangle holds the point, which cannot be told apart from a true 0
            // elevation.
            return ELE;
        }
        /// <summary>
        /// Checks if a point is in a triangle
        /// </summary>
        /// <param name="pt">Point</param>
        /// <param name="v1">First vertex from triangle</param>
        /// <param name="v2">Second vertex from triangle</param>
        /// <param name="v3">Third vertex from trianlge</param>
        /// <returns>True if the point is inside or on the edge of the triangle</returns>
        public static bool AGE_DTM_PT_IN_TRIANGLE(Coordinate pt, Coordinate v1, Coordinate v2, Coordinate v3)
        {
            // 2D cross product: its sign tells which side of the line p2-p3 the point p1 lies on.
            double sign(Coordinate p1, Coordinate p2, Coordinate p3)
            {
                return (p1.X - p3.X) * (p2.Y - p3.Y) - (p2.X - p3.X) * (p1.Y - p3.Y);
            };
            double d1 = sign(pt, v1, v2);
            double d2 = sign(pt, v2, v3);
            double d3 = sign(pt, v3, v1);
            bool hasNeg = (d1 < 0) || (d2 < 0) || (d3 < 0);
            bool hasPos = (d1 > 0) || (d2 > 0) || (d3 > 0);
            // The point is inside when no two signs disagree. Zeros count as on an edge, so edge
            // points are inside, and either vertex winding works.
            return !(hasNeg && hasPos);
        }
        /// <summary>
        /// Calculates the natural surface slope of the triangle
        /// </summary>
        /// <param name="TRI">Tri</param>
        /// <returns>Natural slope angle, percent slope, apex, slope direction and size of the tri arrow</returns>
        public static (double NIA, double PC, Coordinate NIAA, Coordinate NIAP, double SIZA) AGE_DTM_TRIANGLE_NATURAL_SLOPE(Tri TRI)
        {
            List<Coordinate> COORDS = new List<Coordinate> { TRI.GetCoordinate(0), TRI.GetCoordinate(1), TRI.GetCoordinate(2) };
            // Sorted by Z ascending, so COORDS[2] is the highest vertex and COORDS[0] the lowest.
            COORDS = COORDS.OrderBy(EL => EL.Z).ToList();
            double distOP = COORDS[2].Distance(COORDS[1]);
            double angOP = angpts(new Coordinate(COORDS[2].X, COORDS[2].Y), new Coordinate(COORDS[1].X, COORDS[1].Y));
            double declividadeOP = Math.Abs((COORDS[1].Z - COORDS[2].Z) / distOP);
            // The reference level is halfway between the highest and middle vertices. For heights
            // 20 and 10 it is 15. The points at this level on the two edges leaving the highest
            // vertex form a level line. The perpendicular from the highest vertex to that line
            // gives the steepest descent direction.
            // When the highest and middle vertices share Z, the level is taken halfway to the
            // lowest vertex instead, and its first point is the middle of the middle-lowest edge.
            bool TOPO_PLANO = COORDS[2].Z == COORDS[1].Z;
            double ref_z = (COORDS[2].Z + COORDS[TOPO_PLANO ? 0 : 1].Z) / 2.0;
            double distp_ref = (COORDS[2].Z - ref_z) / declividadeOP;
            Coordinate PRefOP = TOPO_PLANO ? new Coordinate((COORDS[1].X + COORDS[0].X) / 2.0, (COORDS[1].Y + COORDS[0].Y) / 2.0) : PolarPoints(COORDS[2], angOP, distp_ref);
            double distOP2 = COORDS[2].Distance(COORDS[0]);
            double angOP2 = angpts(new Coordinate(COORDS[2].X, COORDS[2].Y), new Coordinate(COORDS[0].X, COORDS[0].Y));
            double declividadeOP2 = Math.Abs((COORDS[0].Z - COORDS[2].Z) / distOP2);
            double distp_ref2 = ((COORDS[2].Z - ref_z) / declividadeOP2);
            Coordinate PReOP2 = PolarPoints(COORDS[2], angOP2, distp_ref2);
            Coordinate pp = AGE_POINT_PERPTO_LINE(PRefOP, PReOP2, COORDS[2]);
            double angref = angpts(COORDS[2], pp);
            // ref_z never exceeds the highest Z, so the percentage is zero or negative. Example: a
            // drop of 5 over 25 gives -20.
            double decref = (ref_z - COORDS[2].Z) / COORDS[2].Distance(pp) * 100;
            Coordinate MIDTRI = new Coordinate((COORDS[0].X + COORDS[1].X + COORDS[2].X) / 3.0, (COORDS[0].Y + COORDS[1].Y + COORDS[2].Y) / 3.0);
            Coordinate LINEARR = PolarPoints(MIDTRI, angref, 1000);
            Coordinate IA = lineIntersect(MIDTRI, LINEARR, COORDS[0], COORDS[1], false);
            // A zero X from lineIntersect is treated as no crossing, and the next edge is tried.
            if (IA.X == 0)
                IA = lineIntersect(MIDTRI, LINEARR, COORDS[0], COORDS[2], false);
            if (IA.X == 0)
                IA = lineIntersect(MIDTRI, LINEARR, COORDS[1], COORDS[2], false);
            // Example: an area of 100 gives an arrow size of 2.
            double SIZA = Math.Sqrt(TRI.Area) / 5;
            return (angref, decref, MIDTRI, IA, SIZA);
        }
        /// <summary>
        /// Returns the projection point of the point C at the line AB
        /// </summary>
        /// <param name="A">Line start</param>
        /// <param name="B">Line end</param>
        /// <param name="C">Point to be projected</param>
        /// <returns>The projected point</returns>
        public static Coordinate AGE_POINT_PERPTO_LINE(Coordinate A, Coordinate B, Coordinate C)
        {
            double xdelta = B.X - A.X;
            double ydelta = B.Y - A.Y;
            // u is the position along AB. It is not clamped, so values outside 0..1 project onto
            // the extended line. Example: A(0,0), B(10,0), C(3,4) give u 0.3 and the point (3,0).
            double u = ((C.X - A.X) * xdelta + (C.Y - A.Y) * ydelta) / (xdelta * xdelta + ydelta * ydelta);
            double xclosest = A.X + u * xdelta;
            double yclosest = A.Y + u * ydelta;
            return new Coordinate(xclosest, yclosest);
        }
        /// <summary>
        /// Samples the terrain's elevation where the line crosses the triangles' edges
        /// </summary>
        /// <param name="TRIANGLES">Terrain's triangles</param>
        /// <param name="LINE">List of coordinates</param>
        /// <returns>List of coordinates with the terrain's elevation at the crossings of the line with the triangles' edges</returns>
        public static List<CoordinateZ> AGE_DTM_SAMPLE_ELEVATIONS(List<Tri> TRIANGLES, List<Coordinate> LINE)
        {
            List<CoordinateZ> PTS = new List<CoordinateZ>();
            LineString LIN = new LineString(LINE.ToArray());
            foreach (Tri TRI in TRIANGLES)
            {
                CoordinateZ p1 = new CoordinateZ(TRI.GetCoordinate(0).X, TRI.GetCoordinate(0).Y, TRI.GetCoordinate(0).Z);
                CoordinateZ p2 = new CoordinateZ(TRI.GetCoordinate(1).X, TRI.GetCoordinate(1).Y, TRI.GetCoordinate(1).Z);
                CoordinateZ p3 = new CoordinateZ(TRI.GetCoordinate(2).X, TRI.GetCoordinate(2).Y, TRI.GetCoordinate(2).Z);
                LineString Li = new LineString(new List<CoordinateZ> { p1, p2, p3, p1}.ToArray());
                // Each triangle's closed outline is intersected with the line. An interior edge
                // belongs to two triangles, so its crossing is found twice. Results are neither
                // deduplicated nor ordered along the line.
                if (Li.Intersects(LIN))
                {
                    Geometry GG = Li.Intersection(LIN);
                    if (GG != null)
                    {
                        for (int I = 0; I < GG.NumGeometries; I++)
                        {
                            try
                            {
                                // Only the first coordinate of each part is used. A part where the
                                // line overlaps an edge therefore contributes one point.
                                Coordinate PT = GG.GetGeometryN(I).Coordinate;
                                // Elevation comes from the whole terrain model, not from the
                                // TRIANGLES argument.
                                double ELEV = AGE_DTM_ELE_FROM_PT(PT);
                                PTS.Add(new CoordinateZ(PT.X, PT.Y, ELEV));
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            return PTS;
        }
        /// <summary>
        /// Elevations of the points inside the boundary polygon at the 3d surface
        /// </summary>
        /// <param name="COORDSBND">List of coordinates representing the boundary polygon</param>
        /// <returns>List of CoordinateZ</returns>
        public static List<CoordinateZ> AGE_DTM_CUT_SURFACE(List<Coordinate> COORDSBND)
        {
            List<CoordinateZ> PTS = new List<CoordinateZ>();
            // NetTopologySuite requires the ring to be closed, with the first coordinate equal to
            // the last, and to have at least four coordinates.
            Polygon pp = new Polygon(
                new LinearRing(
                    COORDSBND.ToArray()));
            PTS = AGE_DTM_SAMPLE_ELEVATIONS(AGE_TERRAIN_TRIANGLES, COORDSBND);
            
            foreach(var tpp in AGE_TERRAIN_POINTS)
            {
                // Contains excludes points lying on the boundary. The boundary itself is covered
                // by the crossing points sampled above.
                if(pp.Contains(new Point(tpp.X,tpp.Y)))
                {
                    PTS.Add(tpp);
                }
            }
            return PTS;

        }
        /// <summary>
        /// Converts the data from a memorial to a list of coordinates
        /// </summary>
        /// <param name="DADOS">Data of the memorial</param>
        /// <param name="ORIGEM">XY origin coordinates</param>
        /// <returns>List of coordinates, types from these coordinates (1 regular, 2 deflection), point for reference text</returns>
        public static (List<Coordinate> COORDS, List<int> TYPES, List<Coordinate> POINTS) AGE_MEMORIAL_COORDS(List<List<string>> DADOS, List<double> ORIGEM)
        {
            List<Coordinate> PTS = new List<Coordinate>();
            List<int> TIPOS = new List<int>();
            PTS.Add(new Coordinate(ORIGEM[0], ORIGEM[1]));
            TIPOS.Add(1);
            foreach (List<string> ED in DADOS)
            {
                TIPOS.Add(Convert.ToInt32(ED[1]));
                // Each point is chained from the previous one. ED[5] is an angle in degrees,
                // converted to radians, and ED[4] is the distance. Parsing uses the current
                // culture.
                PTS.Add(PolarPoints(PTS.Last(), Convert.ToDouble(ED[5]) / 180 * Math.PI, Convert.ToDouble(ED[4])));
            }
            //pontos
            List<Coordinate> PontosRef = new List<Coordinate>();
            // Needs at least one data row, since PTS[1] is read. The first label is placed 5 units
            // perpendicular to the first leg.
            Coordinate PRI = PolarPoint(new Coordinate(PTS[0].X, PTS[0].Y), angpts(PTS[0], PTS[1]) + Math.PI / 2, 5);
            PontosRef.Add(PRI);
            for (int P = 2; P < PTS.Count; P++)
            {
                // Points 0.01 along each adjacent leg are averaged. The label goes 5 units from
                // the vertex, away from that average, which places it outside the corner.
                Coordinate P1 = PolarPoint(PTS[P - 1], angpts(PTS[P - 1], PTS[P - 2]), 0.01);
                Coordinate P2 = PolarPoint(PTS[P - 1], angpts(PTS[P - 1], PTS[P]), 0.01);
                Coordinate A = new Coordinate((P1.X + P2.X) / 2.0, (P1.Y + P2.Y) / 2.0);
                double AA = angpts(A, PTS[P - 1]);
                Coordinate PP = PolarPoint(PTS[P - 1], AA, 5);
                PontosRef.Add(PP);
            }
            // The last label sits 5 units perpendicular to the last leg, like the first one.
            PRI = PolarPoint(new Coordinate(PTS.Last().X, PTS.Last().Y), angpts(PTS[PTS.Count - 2], PTS[PTS.Count - 1]) + Math.PI / 2, 5);
            PontosRef.Add(PRI);
            return (PTS, TIPOS, PontosRef);
        }
        /// <summary>
        /// Generates the offset line for memorials
        /// </summary>
        /// <param name="COORDS">List of points</param>
        /// <param name="DIS">Distance in meters for offset</param>
        /// <returns>List of two points likes as offset</returns>
        public static (List<List<Coordinate>> LOFF, List<List<List<Coordinate>>> LLIN, List<Coordinate> LIREC) AGE_OFFSET(List<Coordinate> COORDS, double DIS)
        {
            List<List<Coordinate>> OFFLIN = new List<List<Coordinate>>();
            List<List<Coordinate>> POLO = new List<List<Coordinate>>();
            List<double> ANNLINES = new List<double>();
            for (int i = 0; i < COORDS.Count; i++)
            {
                // Each vertex's line bisects its corner, square to the line at the two ends.
                ANNLINES.Add((angpts(COORDS[Math.Max(i - 1, 0)], COORDS[Math.Max(i, 1)]) + angpts(COORDS[Math.Min(i, COORDS.Count - 2)], COORDS[Math.Min(i + 1, COORDS.Count - 1)])) / 2 + Math.PI / 2);
                Coordinate A = PolarPoint(COORDS[i], ANNLINES[i], DIS * 100);
                Coordinate B = PolarPoint(COORDS[i], ANNLINES[i] + Math.PI, DIS * 100);
                POLO.Add(new List<Coordinate> { A, B });
            }
            List<List<Coordinate>> LOFFSETN = new List<List<Coordinate>>();
            List<List<List<Coordinate>>> LINTERS = new List<List<List<Coordinate>>>();
            for (int i = 1; i < COORDS.Count; i++)
            {
                // Each segment is extended 1000 units at both ends so that neighbouring offsets
                // still cross near sharp corners.
                Coordinate A = PolarPoint(COORDS[i - 1], angpts(COORDS[i - 0], COORDS[i - 1]), 1000);
                Coordinate B = PolarPoint(COORDS[i - 0], angpts(COORDS[i - 1], COORDS[i - 0]), 1000);
                // The offset is to the left of the direction COORDS[i-1] to COORDS[i]. A negative
                // DIS moves it to the right.
                Coordinate AOFF = PolarPoint(A, angpts(A, B) + Math.PI / 2, DIS);
                Coordinate BOFF = PolarPoint(B, angpts(A, B) + Math.PI / 2, DIS);
                LOFFSETN.Add(new List<Coordinate> { AOFF, BOFF });
                Coordinate IIP = lineIntersect(POLO[i - 1][0], POLO[i - 1][1], POLO[i - 0][0], POLO[i - 0][1], false);
                if (IIP.X == 0 && IIP.Y == 0)
                {
                    LINTERS.Add(new List<List<Coordinate>> { POLO[i - 1], POLO[i - 0] });
                }
                else
                {
                    double angII1P = angpts(IIP, COORDS[i - 1]);
                    double angII2P = angpts(IIP, COORDS[i - 0]);
                    Coordinate dil1 = PolarPoint(COORDS[i - 1], angII1P, Math.Abs(DIS * 2));
                    Coordinate dil2 = PolarPoint(COORDS[i - 0], angII2P, Math.Abs(DIS * 2));
                    LINTERS.Add(new List<List<Coordinate>> { new List<Coordinate> { IIP, dil1 }, new List<Coordinate> { IIP, dil2 } });
                }
            }
            for (int i = 0; i < LOFFSETN.Count; i++)
            {
                Coordinate Inter1 = lineIntersect(LOFFSETN[i][0], LOFFSETN[i][1], LINTERS[i][0][0], LINTERS[i][0][1], false);
                Coordinate Inter2 = lineIntersect(LOFFSETN[i][0], LOFFSETN[i][1], LINTERS[i][1][0], LINTERS[i][1][1], false);
                // A segment is kept only when both coordinates of its first crossing are non-zero.
                if (Inter1.X != 0 && Inter1.Y != 0)
                {
                    OFFLIN.Add(new List<Coordinate> { Inter1, Inter2 });
                }
            }
            // The joined offset line starts at the first offset segment, then takes the crossing
            // of each consecutive pair, and ends at the last segment.
            List<Coordinate> iilin = new List<Coordinate> { OFFLIN[0][0] };
            for (int i = 1; i < OFFLIN.Count; i++)
            {
                var ii = lineIntersect(OFFLIN[i - 1][0], OFFLIN[i - 1][1], OFFLIN[i][0], OFFLIN[i][1], true);
                iilin.Add(ii);
            }

            iilin.Add(OFFLIN.Last().Last());
            return (OFFLIN, LINTERS, iilin);
        }
    }
}

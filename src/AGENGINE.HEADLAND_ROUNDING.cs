/*
 * Builds headland turn paths from the end of one working line (LPTS_LIN1) to the start of the next
 * (LPTS_LIN2). It also has helpers that cut a polyline at a point, merge headland lines into one
 * transition path, and stretch a line out to a plot boundary. AGE_ROUND_GEOMETRY first tries to
 * take the turn from the area itself: it opens the area polygon by buffering inward and then
 * outward by RAIO, keeps the piece near the curve LPTS_CON, and trims that piece between the two
 * lines. When the trimming has to fall back to the curve, it calls AGE_REMOVE_SEGMENT to append
 * the rest of the curve. Only when the area yields no piece does it build an S-shaped pair of
 * radius-RAIO arcs in 5-degree steps. All methods are static, keep no state between calls, and
 * work on their arguments through NetTopologySuite geometry operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.Operation.Buffer;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Algoritmo de fazer o round em uma área
        /// </summary>
        public static (List<List<Coordinate>> LLCOORDSH, List<List<Coordinate>> LLCOORDSR, Coordinate INITIAL_SPL, Coordinate INITIAL_RND) 
            AGE_ROUND_GEOMETRY
            (
            List<Coordinate> LPTS_ENC, double RAIO, List<Coordinate> LPTS_CON, List<Coordinate> LPTS_HEA, List<Coordinate> LPTS_LIN1, List<Coordinate> LPTS_LIN2
            )
        {
            // LLCOORDS collects the result paths. In the rounded-area branch it holds the one
            // chosen piece, and in the zigzag branch it holds the two arcs.
            List<List<Coordinate>> LLCOORDS = new List<List<Coordinate>>();
            Coordinate pontoCurva = new Coordinate(0, 0);
            List<List<Coordinate>> LLCOORDSR = new List<List<Coordinate>>();
            // LPTS_ENC must form a closed ring with at least four coordinates, or the LinearRing
            // constructor rejects it.
            Polygon GAREA = new Polygon(new LinearRing(LPTS_ENC.ToArray()));
            LineString LINE1 = new LineString(LPTS_LIN1.ToArray());
            LineString LINE2 = new LineString(LPTS_LIN2.ToArray());
            LineString linhaCabeceira = new LineString(LPTS_HEA.ToArray());
            LineString LCURVE = new LineString(LPTS_CON.ToArray());
            List<Coordinate> LCOORDS = new List<Coordinate>();
            // Shrinking by RAIO and then growing back by RAIO removes parts of the area narrower
            // than 2*RAIO and rounds convex corners to radius RAIO. The 64 is the number of
            // segments per quarter circle.
            Geometry spl = GAREA.Buffer(-RAIO, 64);
            if (spl != null)
            {
                Geometry spl1 = spl.Buffer(RAIO, 64);
                if (spl1 != null)
                {
                    // Keeps only the part of the opened area within 2*RAIO of the curve. Square
                    // caps let that band reach past the curve's ends.
                    Geometry spl2 = LCURVE.Buffer(2 * RAIO, 64, EndCapStyle.Square).Intersection(spl1);
                    if (spl2 != null)
                    {
                        double distOld = Double.MaxValue;
                        // When the intersection splits into several pieces, the one nearest the
                        // first curve point wins. On equal distance the earlier piece is kept,
                        // because the test is strict.
                        for (int g = 0; g < spl2.NumGeometries; g++)
                        {
                            double distance = spl2.GetGeometryN(g).Distance(new Point(LPTS_CON.First()));
                            if (distance < distOld)
                            {
                                distOld = distance;
                                // For a polygon piece these coordinates are its shell followed by
                                // any holes, in that order.
                                LCOORDS = spl2.GetGeometryN(g).Coordinates.ToList();
                            }
                        }
                        if (LCOORDS.Count > 0) { LLCOORDS.Add(LCOORDS); }
                    }
                }
            }
            Coordinate initialSpl = new Coordinate(0, 0);
            Coordinate initialRnd = new Coordinate(0, 0);
            // The arc construction runs only when no rounded piece of the area was found near the
            // curve.
            if (LCOORDS.Count == 0)
            {
                // Flat end caps stop the band around each line at the line's ends, so candidate
                // points stay alongside LINE1 and do not wrap around its tip.
                BufferParameters bufferParameters = new BufferParameters { IsSingleSided = false, EndCapStyle = EndCapStyle.Flat, JoinStyle = JoinStyle.Mitre, MitreLimit = 0.1, QuadrantSegments = 64 };

                // The band polygon's coordinates are turned into a LineString, so later
                // intersections return crossing points on its outline rather than an area.
                LineString linhaUnidaProLado = new LineString(LINE1.Buffer(RAIO, bufferParameters).Coordinates);
                LineString linhaUnidaProLado2 = new LineString(LINE2.Buffer(RAIO, bufferParameters).Coordinates);

                List<Coordinate> COORDVALIDATION = new List<Coordinate>();
                List<Coordinate> COORDVALIDATION2 = new List<Coordinate>();
                try
                {
                    Polygon POLVALIDATION = new Polygon(new LinearRing(LPTS_HEA.ToArray()));

                    // This is the headland polygon offset inward by RAIO. If LPTS_HEA is not a
                    // valid ring, the catch leaves this list empty.
                    COORDVALIDATION = POLVALIDATION.Buffer(-RAIO).Coordinates.ToList();
                }
                catch
                {

                }

                // This is the fallback candidate source: the outline of a RAIO buffer around the
                // curve after AE_ESTENDE_CURVA2 has lengthened it.
                COORDVALIDATION2 = new LineString(AE_ESTENDE_CURVA2(LPTS_CON, RAIO, true, true).ToArray()).Buffer(RAIO, EndCapStyle.Square).Coordinates.ToList<Coordinate>();

                // These are the crossings between the headland's inner offset and the outline of
                // LINE1's band. Each crossing is a possible centre for the first arc.
                Geometry LINEVALIDATION = new LineString(COORDVALIDATION.ToArray()).Intersection(linhaUnidaProLado);
                // There are at most two attempts. The first uses the inner offset of the headland,
                // and the second uses the buffer of the extended curve. The second runs only
                // through the continue below, the catch, or a first attempt with no candidate point.
                // If the second finds none either, nothing is added.
                for (int p = 0; p < 2; p++)
                {
                    if (LINEVALIDATION != null)
                    {
                        try
                        {
                            double distOld = double.MaxValue;
                            Coordinate coordNear = null;
                            // Of all crossings, the one nearest the first point of LINE2 becomes
                            // the first arc centre. Ties keep the earlier crossing.
                            foreach (var coord in LINEVALIDATION.Coordinates)
                            {
                                try
                                {
                                    double distance = coord.Distance(LINE2.Coordinates.First());
                                    if (distance < distOld)
                                    {
                                        distOld = distance;
                                        coordNear = coord;
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            if (coordNear != null)
                            {
                                Point point = new Point(coordNear);
                                // NearestPoints returns the pair in argument order, so index 1 is
                                // the point on LINE1. That point becomes the start of the turn.
                                initialSpl = new DistanceOp(point, LINE1).NearestPoints()[1];

                                Coordinate spl2 = new DistanceOp(new Point(initialSpl), LINE2).NearestPoints()[1];

                                // distP1 is the spacing between the two working lines, measured
                                // from initialSpl.
                                double distP1 = initialSpl.Distance(spl2);

                                // This is the leg of a right triangle whose hypotenuse is the
                                // 2*RAIO distance between the two circle centres. For example,
                                // RAIO 5 and distP1 6 give sqrt(100 - 36) = 8. It needs distP1 no
                                // larger than 2*RAIO; beyond that the root is NaN.
                                double cateto = Math.Sqrt(Math.Pow(RAIO * 2, 2) - Math.Pow(distP1, 2));

                                double angTemp = angpts(LPTS_LIN1[LPTS_LIN1.Count - 1], LPTS_LIN1[LPTS_LIN1.Count - 2]);

                                // The second circle's centre is cateto along the direction of the
                                // last segment of LPTS_LIN1, then distP1 across towards LINE2.
                                // That puts it 2*RAIO from coordNear.
                                Coordinate ziguezaguePt = PolarPoints(PolarPoints(coordNear, angTemp, cateto), angpts(initialSpl, coordNear), distP1);
                                // LNPT is the segment joining the two centres. Two radius-RAIO
                                // circles whose centres are 2*RAIO apart touch at its midpoint, so
                                // crossing LNPT marks the point where the first arc hands over to
                                // the second.
                                LineString LNPT = new LineString(new List<Coordinate> { coordNear, ziguezaguePt }.ToArray());
                                double angpt = angpts(coordNear, initialSpl);

                                // Two probes lie on the circle 2.5 degrees either side of the
                                // start direction. Whichever is nearer the end of LPTS_LIN1
                                // decides which way the arc sweeps.
                                Coordinate plus = PolarPoints(coordNear, (angpt + (Math.PI * 2.5 / 180)), RAIO);
                                Coordinate minus = PolarPoints(coordNear, (angpt - (Math.PI * 2.5 / 180)), RAIO);

                                // se o último ponto da linha da cabeceira [1] estiver
                                // mais perto do ponto menos (-) então o multiplicador
                                // da posição do ponto deve se tornar (-)

                                double multiProx = 1;

                                if (LPTS_LIN1.Last().Distance(plus) > LPTS_LIN1.Last().Distance(minus))
                                {
                                    multiProx = -1;
                                }

                                List<Coordinate> LNCOORD1 = new List<Coordinate> { initialSpl };

                                // Each step turns PI/36, which is 5 degrees. For example, d = 3
                                // places a point 15 degrees from the start. With d up to 71 the
                                // arc can cover at most 355 degrees before it gives up.
                                for (int d = 1; d < 72; d++)
                                {
                                    LNCOORD1.Add(PolarPoints(coordNear, (angpt + ((Math.PI * d / 36) * multiProx)), RAIO));

                                    if (LNCOORD1.Count > 1)
                                    {
                                        LineString LN = new LineString(LNCOORD1.ToArray());
                                        if (LN.Intersects(LNPT))
                                        {
                                            // The vertex that overshot LNPT is dropped and
                                            // replaced by the exact crossing, so the arc ends on
                                            // the segment between the centres.
                                            LNCOORD1.RemoveAt(LNCOORD1.Count - 1);
                                            Geometry LNCROSS = LNPT.Intersection(LN);
                                            if (LNCROSS != null) { LNCOORD1.Add(LNCROSS.Coordinate); }
                                            break;
                                        }
                                    }
                                }

                                // segunda letra do zig zague começa no último ponto do LNCOORD1
                                List<Coordinate> LNCOORD2 = new List<Coordinate> { LNCOORD1.Last() };

                                LineString LN3 = null;

                                // The second arc turns the opposite way to the first, which gives
                                // the S shape.
                                multiProx = multiProx * -1;

                                // The start angle is measured from the second centre to the first
                                // arc's last point, so the second arc begins exactly where the
                                // first one ended.
                                angpt = angpts(ziguezaguePt, LNCOORD1.Last());

                                bool isSpiral = false;
                                double spiralRadius = 0;
                                double spiralGrowth = 0;
                                initialRnd = null;

                                // pt final da letra è a intersecção com a linha do pê
                                LineString cLineFinal = new LineString(new List<Coordinate> { ziguezaguePt, PolarPoints(ziguezaguePt, angpts(coordNear, initialSpl), 2 * RAIO) }.ToArray());
                                // iiIn is the crossing of the end ray with LINE2. The end ray runs
                                // 2*RAIO from the second centre, parallel to the direction from
                                // coordNear to initialSpl. A non-empty crossing switches the
                                // second arc into a spiral that ends on LINE2.
                                Geometry iiIn = cLineFinal.Intersection(LINE2);

                                if (iiIn != null)
                                {
                                    if (iiIn.Coordinates.Count() > 0)
                                    {
                                        spiralRadius = ziguezaguePt.Distance(LNCOORD1.Last());
                                        spiralGrowth = ziguezaguePt.Distance(iiIn.Coordinate) - spiralRadius;
                                        isSpiral = true;
                                        initialRnd = iiIn.Coordinate;
                                    }
                                    else
                                    {
                                        // On the first attempt the candidates are swapped for the
                                        // extended-curve crossings, and the pass restarts.
                                        if (p == 0)
                                        {
                                            LINEVALIDATION = new LineString(COORDVALIDATION2.ToArray()).Intersection(linhaUnidaProLado);
                                            continue;
                                        }
                                        else
                                        {
                                            // After both attempts fail, the curve itself is
                                            // returned as the path, with both turn points reset to
                                            // (0,0).
                                            LLCOORDS.Add(LPTS_CON);
                                            initialSpl = new Coordinate(0, 0);
                                            initialRnd = new Coordinate(0, 0);
                                            return (LLCOORDSR, LLCOORDS, initialSpl, initialRnd);
                                        }
                                    }
                                }
                                else
                                {
                                    Point PB = new Point(ziguezaguePt);

                                    initialRnd = new DistanceOp(PB, LINE2).NearestPoints()[2];
                                }

                                // extendido records at which 5-degree step the second arc crossed
                                // the end ray. The spiral below reuses that count.
                                double extendido = 0;

                                for (int d = 1; d < 72; d++)
                                {
                                    LNCOORD2.Add(PolarPoints(ziguezaguePt, (angpt + ((Math.PI * d / 36) * multiProx)), RAIO));

                                    if (LNCOORD2.Count > 1)
                                    {
                                        LN3 = new LineString(LNCOORD2.ToArray());
                                        if (LN3.Intersects(cLineFinal))
                                        {
                                            LNCOORD2.RemoveAt(LNCOORD2.Count - 1);
                                            Geometry rt2 = cLineFinal.Intersection(LN3);
                                            // A spiral keeps no crossing here because the spiral
                                            // is rebuilt from scratch below.
                                            if (rt2 != null && !isSpiral)
                                            {
                                                LNCOORD2.Add(rt2.Coordinate);
                                            }
                                            extendido = d;
                                            break;
                                        }
                                    }
                                }

                                if (isSpiral)
                                {
                                    LNCOORD2 = new List<Coordinate> { LNCOORD1.Last() };
                                    // When the end line meets LINE2, the second arc becomes a
                                    // spiral. Its radius grows linearly from spiralRadius so the last
                                    // step lands on that crossing. For example, spiralRadius 3, a
                                    // crossing 4.2 from the centre and 6 steps give 0.2 per step.
                                    // That yields radii 3.0, 3.2 … 4.0, and then the final point
                                    // is replaced by initialRnd.
                                    double spiralStep = spiralGrowth / extendido;
                                    for (int bb = 0; bb < extendido; bb++)
                                    {
                                        LNCOORD2.Add(PolarPoints(ziguezaguePt, (angpt + ((Math.PI * bb / 36) * multiProx)), spiralRadius + spiralStep * bb));
                                    }
                                    LNCOORD2.RemoveAt(LNCOORD2.Count - 1);
                                    LNCOORD2.Add(initialRnd);
                                }
                                // Without a spiral, the last point is the crossing with the end
                                // ray. With a spiral it is the LINE2 crossing placed above.
                                initialRnd = LNCOORD2.Last();
                                // The arcs are added in travel order: first around coordNear, then
                                // around ziguezaguePt.
                                LLCOORDS.Add(LNCOORD1);
                                LLCOORDS.Add(LNCOORD2);
                            }
                            // Setting p to 2 ends the attempt loop after a pass that found a
                            // candidate and did not hit the continue. A pass with no candidate
                            // moves on to the extended-curve candidates.
                            if (coordNear != null) p = 2;
                            else LINEVALIDATION = new LineString(COORDVALIDATION2.ToArray()).Intersection(linhaUnidaProLado);
                        }
                        catch (Exception ex)
                        {

                            LINEVALIDATION = new LineString(COORDVALIDATION2.ToArray()).Intersection(linhaUnidaProLado);
                        }

                    }
                }
            }
            else
            {
                // This branch trims the rounded piece so that it runs from a point beside LINE1 to
                // a point beside LINE2.
                int SHIFT = 0;

                int SHIFT2 = 0;

                for (int F = 0; F < LLCOORDS.Count; F++)
                {
                    // The list is reversed before the index searches, so SHIFT and SHIFT2 are
                    // indices into the reversed order.
                    LLCOORDS[F].Reverse();

                    // achar ponto mais próximo da LINE1 aumentando a tolerância de 0.005 em 0.005 até ter intersecção
                    SHIFT = 0;
                    double distRef = double.MinValue;
                    bool achouSHIFT = false;

                    // The tolerance grows in 0.005 steps up to 0.1. The first tolerance that
                    // catches any vertex ends the search. Within it, the vertex with the largest
                    // AGE_DISTATPOINT value on LPTS_LIN1 wins.
                    for (double d = 0.005; d <= 0.1; d += 0.005)
                    {
                        for (int g = 0; g < LLCOORDS[F].Count; g++)
                        {
                            if (new Point(LLCOORDS[F][g]).Distance(LINE1) < d)
                            {
                                double thisD = AGE_DISTATPOINT(LPTS_LIN1, LLCOORDS[F][g]);
                                if (thisD > distRef)
                                {
                                    SHIFT = g;
                                    distRef = thisD;
                                    achouSHIFT = true;
                                }
                            }
                        }
                        if (achouSHIFT)
                        {
                            break;
                        }
                    }

                    if (achouSHIFT)
                    {
                        Point pt1 = new Point(LLCOORDS[F][SHIFT]);
                        // Since LINE1 is the first argument, index 0 is the point on LINE1 nearest
                        // the chosen vertex.
                        initialSpl = new DistanceOp(LINE1, pt1).NearestPoints()[0];
                    }

                    // achar ponto mais próximo da LINE2 aumentando a tolerância de 0.005 em 0.005 até ter intersecção

                    SHIFT2 = 0;
                    double distRefInv = double.MaxValue;
                    achouSHIFT = false;

                    // This mirrors the LINE1 search, except that it keeps the vertex with the
                    // smallest AGE_DISTATPOINT value on LPTS_LIN2.
                    for (double d = 0.005; d <= 0.1; d += 0.005)
                    {
                        for (int g = 0; g < LLCOORDS[F].Count; g++)
                        {
                            if (new Point(LLCOORDS[F][g]).Distance(LINE2) < d)
                            {
                                double thisD = AGE_DISTATPOINT(LPTS_LIN2, LLCOORDS[F][g]);
                                if (thisD < distRefInv)
                                {
                                    SHIFT2 = g;
                                    distRefInv = thisD;
                                    achouSHIFT = true;
                                }
                            }
                        }
                        if (achouSHIFT)
                        {
                            break;
                        }
                    }

                    // If no vertex comes near LINE2, the end index becomes the vertex within 0.01
                    // of the curve that has the largest AGE_DISTATPOINT value on LPTS_CON. That
                    // vertex is remembered in pontoCurva, and initialRnd is left unchanged.
                    if (!achouSHIFT)
                    {
                        // buscar caso não tenha encontrado o lado
                        // que maximiza com a curva
                        distRef = double.MinValue;
                        for (int g = 0; g < LLCOORDS[F].Count; g++)
                        {
                            if (new Point(LLCOORDS[F][g]).Distance(LCURVE) < 0.01)
                            {
                                double thisD = AGE_DISTATPOINT(LPTS_CON, LLCOORDS[F][g]);
                                if (thisD > distRef)
                                {
                                    SHIFT2 = g;
                                    distRef = thisD;
                                    pontoCurva = LLCOORDS[F][g];
                                }
                            }
                        }
                    }

                    if (achouSHIFT)
                    {
                        Point pt2 = new Point(LLCOORDS[F][SHIFT2]);
                        initialRnd = new DistanceOp(LINE2, pt2).NearestPoints()[0];
                    }

                    // GetRange takes the inclusive span between the two indices in either order.
                    // For example, SHIFT 7 and SHIFT2 3 give GetRange(3, 5), which holds indices 3
                    // to 7. If neither search hit, both indices are 0 and one vertex remains.
                    if (SHIFT > SHIFT2)
                    {
                        LLCOORDS[F] = LLCOORDS[F].GetRange((SHIFT2), SHIFT - SHIFT2 + 1);
                    }
                    else
                    {
                        LLCOORDS[F] = LLCOORDS[F].GetRange(SHIFT, (SHIFT2 - SHIFT + 1));
                    }
                }

                // remove segmento da curva na cabeceira 

                try
                {
                    // pontoCurva holds (0,0) unless the curve fallback set it. Only then is the
                    // rest of the curve appended.
                    if (pontoCurva.X != 0 && pontoCurva.Y != 0)
                    {
                        // REF 1 keeps the part of the curve from pontoCurva to its end, so the
                        // path continues along the curve from where the trimmed piece stops.
                        LLCOORDS.Add(AGE_REMOVE_SEGMENT(LPTS_CON, pontoCurva, 1));
                    }
                }
                catch
                {

                }
            }

            // The computed paths travel in the second tuple slot. initialSpl and initialRnd are
            // where the turn meets LINE1 and LINE2, and they stay (0,0) when no point was found.
            return (LLCOORDSR, LLCOORDS, initialSpl, initialRnd);
        }

        /// <summary>
        /// Remove o segmento que intersecciona o Ponto
        /// </summary>
        /// <param name="COORDS"></param>
        /// <returns></returns>
        public static List<Coordinate> AGE_REMOVE_SEGMENT(List<Coordinate> COORDS, Coordinate PT, int REF)
        {
            // Cuts COORDS at PT. REF 0 keeps the part before PT, and any other REF keeps the part
            // after it. PT itself is inserted as the new end or start.
            List<Coordinate> LNOUT = new List<Coordinate>();

            if (COORDS.Count > 1)
            {
                if (REF == 0)
                {
                    for (int i = 1; i < COORDS.Count; i++)
                    {
                        double distance = COORDS[i - 1].Distance(COORDS[i]);
                        double ang = angpts(COORDS[i - 1], COORDS[i]);

                        // A crosswise probe 0.1 long is centred on PT, with ends offset by PI/2
                        // either side of the segment angle. A segment registers as hit when it
                        // passes within about 0.05 of PT.
                        Coordinate lat1 = PolarPoint(PT, (ang + (Math.PI / 2)), 0.05);
                        Coordinate lat2 = PolarPoint(PT, (ang - (Math.PI / 2)), 0.05);

                        var (Flag, Temp) = AGE_LINES_INTERSECTION(COORDS[i - 1], COORDS[i], lat1, lat2);

                        if (Flag)
                        {
                            // The vertices before the hit segment are kept, PT closes the line,
                            // and the scan stops at the first segment that passes PT.
                            LNOUT.Add(COORDS[i - 1]);
                            LNOUT.Add(PT);
                            break;
                        }
                        else
                        {
                            LNOUT.Add(COORDS[i - 1]);
                        }
                    }
                }
                else
                {
                    // pastPT flips at the first hit segment. From then on every later vertex is
                    // copied without further tests.
                    bool pastPT = false;
                    for (int i = 1; i < COORDS.Count; i++)
                    {
                        if (!pastPT)
                        {
                            double ang = angpts(COORDS[i - 1], COORDS[i]);
                            Coordinate lat1 = PolarPoint(PT, (ang + (Math.PI / 2)), 0.05);
                            Coordinate lat2 = PolarPoint(PT, (ang - (Math.PI / 2)), 0.05);

                            var (Flag, Temp) = AGE_LINES_INTERSECTION(COORDS[i - 1], COORDS[i], lat1, lat2);

                            if (Flag)
                            {
                                pastPT = true;
                                LNOUT.Add(PT);
                                LNOUT.Add(COORDS[i]);
                            }
                        }
                        else
                        {
                            LNOUT.Add(COORDS[i]);
                        }
                    }
                }
            }

            // With fewer than two points the result is empty. If no segment passes PT, REF 0
            // returns every vertex except the last, and other REF values return an empty list.
            return LNOUT;
        }

        /// <summary>
        /// Criar mais uma área de corte com inversão larga. Essa área é boa
        /// para ir up-up-up-down-down na margem lateral
        /// </summary>
        /// <param name="LLCOORDSH"></param>
        /// <param name="LCURVE"></param>
        /// <returns></returns>
        public static List<List<Coordinate>> AGE_HEADLAND_TRANSITION(List<List<Coordinate>> LLCOORDSH, List<Coordinate> LCURVE)
        {
            // Builds one transition path by cutting each headland line where it runs within 0.25
            // of the curve and joining the pieces end to end.
            List<List<Coordinate>> LLCOORDS = new List<List<Coordinate>>();
            LineString LLH = new LineString(LCURVE.ToArray());
            Geometry HEADBUFFER = LLH.Buffer(0.25); // cria a linha a ser subtraída

            if (HEADBUFFER != null)
            {
                List<List<Coordinate>> LLCOORDSTRANSITION = new List<List<Coordinate>>();

                for (int v = 0; v < LLCOORDSH.Count; v++)
                {
                    List<List<Coordinate>> LLCOORDSP = new List<List<Coordinate>>();
                    LineString LINE2DIFF = new LineString(LLCOORDSH[v].ToArray());
                    // Removing the 0.25 buffer can split one line into several pieces. Each piece
                    // is collected, and AGK_JOIN_LINES_2D merges them per line.
                    Geometry RESULT2DIFF = LINE2DIFF.Difference(HEADBUFFER);

                    if (RESULT2DIFF != null)
                    {
                        for (int i = 0; i < RESULT2DIFF.NumGeometries; i++)
                        {
                            LLCOORDSP.Add(RESULT2DIFF.GetGeometryN(i).Coordinates.ToList());
                        }
                    }

                    if (LLCOORDSP.Count > 0)
                    {
                        List<List<Coordinate>> LLCOORDSPROCESS = AGK_JOIN_LINES_2D(LLCOORDSP);

                        LLCOORDSTRANSITION.AddRange(LLCOORDSPROCESS);
                    }
                }

                // puxar as ligações entre os segmentos de linha

                List<List<Coordinate>> LLCONNECTION = new List<List<Coordinate>>();

                // For each neighbouring pair of lines, a connector is added. It runs from the
                // previous line's end nearer the curve start to the next line's end farther from
                // it. That produces the back-and-forth pattern.
                for (int j = 1; j < LLCOORDSTRANSITION.Count; j++)
                {
                    Coordinate choosedCoord = LLCOORDSTRANSITION[j - 1].First();
                    if (LCURVE.First().Distance(LLCOORDSTRANSITION[j - 1].First()) > LCURVE.First().Distance(LLCOORDSTRANSITION[j - 1].Last()))
                    {
                        choosedCoord = LLCOORDSTRANSITION[j - 1].Last();
                    }

                    Coordinate choosedCoord2 = LLCOORDSTRANSITION[j].First();
                    if (LCURVE.First().Distance(LLCOORDSTRANSITION[j].First()) < LCURVE.First().Distance(LLCOORDSTRANSITION[j].Last()))
                    {
                        choosedCoord2 = LLCOORDSTRANSITION[j].Last();
                    }

                    LLCONNECTION.Add(new List<Coordinate> { choosedCoord, choosedCoord2 });
                }

                if (LLCONNECTION.Count > 0)
                {
                    LLCOORDSTRANSITION.AddRange(LLCONNECTION);
                }

                if (LLCOORDSTRANSITION.Count > 0)
                {
                    
                    // A second join merges the lines and connectors into longer polylines.
                    LLCOORDSTRANSITION = AGK_JOIN_LINES_2D(LLCOORDSTRANSITION);


                    // orienta a linha para começar no lado mais próximo do início da curva

                    if (LLCOORDSTRANSITION[0].First().Distance(LCURVE.First()) > LLCOORDSTRANSITION[0].Last().Distance(LCURVE.First()))
                    {
                        // The first path is reversed when its last point is nearer the curve
                        // start, so it begins on the curve-start side.
                        LLCOORDSTRANSITION[0].Reverse();
                    }
                }

                // If the curve buffer is null, an empty list is returned.
                LLCOORDS = LLCOORDSTRANSITION;
            }
            return LLCOORDS;
        }


        /// <summary>
        /// Ajustar o final da linha com o final do talhao ou o início da linha com 
        /// o início do talhão
        /// </summary>
        /// <returns></returns>
        public static List<Coordinate> AGE_STRETCH_CUT(List<Coordinate> COORDS_LIN, List<Coordinate> COORDS_BND)
        {
            // COORDS_OUT starts as the same list object as COORDS_LIN. When no stretch happens,
            // the caller gets its own list back.
            List<Coordinate> COORDS_OUT = COORDS_LIN;

            LineString L1 = new LineString(COORDS_LIN.ToArray());

            if (COORDS_BND.First().Distance(COORDS_BND.Last()) > 0.0001)
            {
                // The first point is appended to the caller's boundary list itself. An open
                // boundary therefore comes back closed.
                COORDS_BND.Add(COORDS_BND.First());
                // a líne poligónica está aberta
                // precisa fechar para encontrar os laterais
            }

            // The boundary must have at least four points once closed, or the LinearRing
            // constructor rejects it.
            Polygon BND = new Polygon(new LinearRing(COORDS_BND.ToArray()));

            LineString LAD1 = new LineString(COORDS_BND.ToArray());

            Point L1_1 = new Point(COORDS_LIN.First()); // calcular a menor distância
            double ld1 = new DistanceOp(L1_1, LAD1).Distance();
            double ld2 = new DistanceOp(new Point(COORDS_LIN.Last()), LAD1).Distance();

            // The line is stretched only when at least one of its ends lies more than 0.00001 from
            // the boundary outline.
            if (ld1 > 0.00001 || ld2 > 0.00001)
            {
                // The line is lengthened by 1000 at both ends through AE_ESTENDE_CURVA2, so it can
                // reach across the whole boundary.
                LineString LXT1 = new LineString(AE_ESTENDE_CURVA2(COORDS_LIN, 1000, true, true).ToArray());

                if (BND.Intersects(LXT1))
                {
                    double dist = Double.MaxValue;
                    // Clipping to the boundary polygon can leave several pieces when the boundary
                    // is not convex. The loop keeps the piece closest to the original line.
                    Geometry row = BND.Intersection(LXT1);

                    if (row != null)
                    {

                        for (int k = 0; k < row.NumGeometries; k++)
                        {
                            if (row.GetGeometryN(k).Distance(L1) < dist)
                            {
                                dist = row.GetGeometryN(k).Distance(L1);
                                COORDS_OUT = row.GetGeometryN(k).Coordinates.ToList();
                            }
                        }
                    }
                }
            }
            // Returns the clipped, stretched line. If the line already touched the boundary, or
            // the extension never meets it, the input list is returned.
            return COORDS_OUT;
        }
    }
}

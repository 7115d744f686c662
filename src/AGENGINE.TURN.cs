/*
 * Builds a connecting path, LC, between the end of pass C1 and the start of pass C2 inside the
 * closed border CB, using the turn radius RGiro. It measures the gap between the two passes and
 * bridges them for a moment with two points made by PolarPoints. It then tests whether the parts
 * of the bridged passes inside the border, each buffered by RGiro, overlap. When they overlap, or
 * the gap is at most two radii, and the ends are not too far apart, it builds a two-arc turn. The
 * first arc runs around a centre found on the border shrunk by RGiro; the second runs around a
 * centre exactly 2 x RGiro away and bends onto the extended neighbouring pass; BEst is then false.
 * Otherwise it follows the border between the points where the bridged passes cross it, and BEst
 * is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.LinearReferencing;
using NetTopologySuite.Operation;

namespace AGE;

public partial class AGENGINE
{
    /// <summary>
    /// CV1 and CV2 are used only as the shapes buffered by RGiro to find the first arc centre. C1
    /// and C2 are the passes to be joined, CB is the border ring and RGiro is the radius. The first
    /// result slot carries LC, which is empty when no centre, cut point or border extract is found.
    /// The CenterLines slot carries CLs, which nothing here adds to.
    /// </summary>
    public static (List<Coordinate> CV1, bool BEst, List<List<Coordinate>> CenterLines) AGE_TURN(List<Coordinate> CV1, List<Coordinate> CV2, List<Coordinate> C1, List<Coordinate> C2,
        List<Coordinate> CB,  double RGiro)
    {
        var LC = new List<Coordinate>();
        var BEst = false;
        var CLs = new List<List<Coordinate>>();

        // When the != test finds that the first and last coordinates differ, CB is closed by
        // appending its first coordinate. This changes the caller's list. The closed ring is
        // needed by the LinearRing below and by the vertex walks in the border branch.
        if (CB[0] != CB.Last())
        {
            CB.Add(CB[0]);
        }

        var Lin01 = new LineString(C1.ToArray());
        var Lin02 = new LineString(C2.ToArray());
        var LBorder = new LineString(CB.ToArray());
        var PolyBorder = new Polygon(new LinearRing(CB.ToArray()));

        var PPN1 = C1.Last();
        // Lin01E and Lin02E are the passes run through AE_ESTENDE_CURVA2 with 1000. They are the
        // targets that the second arc is steered onto, so the turn can reach a line even beyond a
        // pass's own ends.
        var Lin01E = new LineString(AE_ESTENDE_CURVA2(C1, 1000,true,true).ToArray());
        var Lin02E = new LineString(AE_ESTENDE_CURVA2(C2, 1000,true,true).ToArray());

        var PL1 = new Point(C1.Last());
        // DistanceOp returns its nearest points in argument order: NP12[0] lies on C2's line and
        // NP12[1] is C1's end. DIST12 is that gap. The block below measures C2's start against
        // C1's line in the same way.
        var Dist01 = new NetTopologySuite.Operation.Distance.DistanceOp(Lin02, PL1);
        var NP12 = Dist01.NearestPoints();
        var DIST12 = Dist01.Distance();
        var ANGPTS1= angpts(NP12[0], NP12[1]);


        var PL2 = new Point(C2[0]);
        var Dist02 = new NetTopologySuite.Operation.Distance.DistanceOp(Lin01, PL2);
        var NP21 = Dist02.NearestPoints();
        var DIST21 = Dist02.Distance();
        var ANGPTS2 = angpts(NP21[0], NP21[1]);

        // The smaller of the two gaps is taken as the turn's width. linha_buraco records which
        // measure gave it: 1 only when the measure from C1's end is strictly shorter, otherwise 2,
        // so a tie such as 24 and 24 gives 2.
        var distancia_dois_fim = Math.Min(DIST12, DIST21);
        var linha_buraco = 1;
        if (distancia_dois_fim == DIST21)
        {
            linha_buraco = 2;
        }


        // Both bridge points come from PolarPoints, using the bearing toward the other pass and
        // 100, starting from the two nearest points. When linha_buraco is 2 they are rebuilt from
        // NP21, with the bearing toward C1's end.
        var angulo_entrada = angpts(NP12[0], C2[0]);

        var pp_anterior = PolarPoints(NP12[0], angulo_entrada, 100);
        var pp_posterior = PolarPoints(NP12[1], angulo_entrada, 100);

        if (distancia_dois_fim == DIST21)
        {

            angulo_entrada = angpts(NP21[0], C1.Last());

            pp_anterior = PolarPoints(NP21[0], angulo_entrada, 100);
            pp_posterior = PolarPoints(NP21[1], angulo_entrada, 100);
        }

        // The bridged lists built next are fresh copies, so these references keep the unbridged
        // passes for use after the overlap test.
        var C1_Original = C1;
        var C2_Original = C2;

        // For linha_buraco 1, pp_posterior is appended to C1 and pp_anterior is put before C2; for
        // 2 the two points swap roles. The border branch below repeats this same construction.
        if (linha_buraco == 1)
        {
            var Novo_C1 = new List<Coordinate>();

            if (C1.Count > 0) Novo_C1.AddRange(C1);
            Novo_C1.Add(pp_posterior);
            C1 = Novo_C1;

            Novo_C1 = new List<Coordinate>();
            Novo_C1.Add(pp_anterior);

            if (C2.Count > 0) Novo_C1.AddRange(C2);
            C2 = Novo_C1;
        }
        else
        {
            var Novo_C1 = new List<Coordinate>();

            if (C1.Count > 0) Novo_C1.AddRange(C1);
            Novo_C1.Add(pp_anterior);
            C1 = Novo_C1;

            Novo_C1 = new List<Coordinate>();
            Novo_C1.Add(pp_posterior);
            if (C2.Count > 0) Novo_C1.AddRange(C2);
            C2 = Novo_C1;
        }



        Lin01 = new LineString(C1.ToArray());
        Lin02 = new LineString(C2.ToArray());

        // BAB starts false and stays false if the overlay or buffer throws, since the catch is
        // empty.
        var BAB = false;
        try
        {
            // Only the part of each bridged pass inside the border polygon is buffered. Two such
            // parts overlap when they come within about 2 x RGiro of each other inside the field.
            var PG1 = PolyBorder.Intersection(Lin01).Buffer(RGiro);
            var PG2 = PolyBorder.Intersection(Lin02).Buffer(RGiro);

            if (PG1 != null && PG2 != null && PG1.Intersects(PG2))
            {
                BAB = true;
            }

        }
        catch 
        {
        }

        // From here on the unbridged passes are used again. Lin01 and Lin02 are rebuilt from them
        // and keep describing the untrimmed passes even if C1 and C2 are trimmed below.
        C1 = C1_Original;
        C2 = C2_Original;

         Lin01 = new LineString(C1.ToArray());
        Lin02 = new LineString(C2.ToArray());

        // BAjuste is never changed, so the second-arc step runs in every arc branch.
        var BAjuste = true;
      

        // When the buffers overlap but the gap is wider than two radii, the radius grows so that
        // two arcs span the gap with ten percent to spare. For example, a gap of 30 with RGiro 10
        // gives RGiro 16.5, so 2 x RGiro is 33. Both passes are then trimmed by AGE_CUT_BYBUFFER
        // using twice the new radius.
        if (BAB && distancia_dois_fim > RGiro * 2)
        {
            RGiro = distancia_dois_fim / 2 * 1.1;
            var C1a = C1;
            C1 = AGE_CUT_BYBUFFER(C1, CB, RGiro * 2);

            // A pass that lies wholly within 2 x RGiro of the border is cut away: there is no
            // turn, and the empty path is returned with BEst false.
            if (C1.Count == 0) return (LC, BEst, CLs);

            // If the trimmed pass came back reversed, its last point lies nearer the old first
            // point than its own first point does. In that case it is turned round to keep the
            // original direction; C2 gets the same test below.
            if (C1.Last().Distance(C1a[0]) < C1[0].Distance(C1a[0])) C1.Reverse();
            var C2a = C2;
            C2 = AGE_CUT_BYBUFFER(C2, CB, RGiro * 2);

            if (C2.Count == 0) return (LC, BEst, CLs);
            if (C2.Last().Distance(C2a[0]) < C2[0].Distance(C2a[0])) C2.Reverse();

        }




        // A gap of at most two radii always chooses the arc method. After the enlargement above
        // this also holds, since the gap is then below 2 x RGiro.
        if (distancia_dois_fim <= RGiro * 2)
        {
            BAB = true;
        }

        // For linha_buraco 1, the arc method is dropped when C1's end lies more than 10 x RGiro
        // from C2's start, for example 120 with RGiro 10. That turn goes along the border instead.
        // For linha_buraco 2 this test is skipped.
        var dist = C1.Last().Distance(C2[0]);
        if (linha_buraco == 1)
        {

            if (BAB && dist > RGiro * 10)
            {
                BAB = false;
            }

        }

        // PolyRef is the border shrunk inward by RGiro. Every point of its outline lies RGiro from
        // the border, so a circle of that radius centred there stays within the border.
        var PolyRef = PolyBorder.Buffer(-RGiro);


        // cenario 1   
        
        if (BAB)
        {
            // In the arc method LC is returned from inside this block. It is returned empty if
            // PolyRef is null, no cut point is found, or no centre is found.
            BEst = false;

            if (PolyRef != null)
            {
                // The coordinates of the first geometry, closed again if needed, form LEdgebuffer.
                // For a polygon these include any hole rings.
                var CedgeB = PolyRef.GetGeometryN(0).Coordinates.ToList();

                if (CedgeB.Last() != CedgeB[0])
                {
                    CedgeB.Add(CedgeB[0]);
                }

                var LEdgebuffer = new LineString(CedgeB.ToArray());

                var CutAngle1 = angpts(C1[C1.Count - 2], C1[C1.Count - 1]);
                var dt1a = PolarPoint(C1[C1.Count - 1], CutAngle1 + (Math.PI / 2), 50);
                var dt1b = PolarPoint(C1[C1.Count - 1], CutAngle1 - (Math.PI / 2), 50);

                var LCut1 = new LineString(new List<Coordinate> { dt1a, dt1b }.ToArray());

                var PointCut1 = LCut1.Intersection(Lin02);

                if (PointCut1 != null)
                {

                    if (PointCut1.NumPoints > 0)
                    {

                        // AngCut1 is the bearing from C1's end across to C2. The first arc starts
                        // at this bearing from its centre.
                        var AngCut1 = angpts(C1[C1.Count - 1], PointCut1.Coordinate);

                        // Candidate centres for the first circle are where the border, shrunk by
                        // RGiro, meets the outline of CV2 buffered by RGiro. Each candidate is
                        // RGiro from both, and the one nearest the end of C1 is kept. When
                        // they do not meet, no centre is found and the path stays empty.
                        var POINT1 = LEdgebuffer.Intersection(new LineString(new LineString(CV2.ToArray()).Buffer(RGiro).Coordinates));

                        if (!POINT1.IsEmpty)
                        {
                            // Of all the intersection coordinates, the one closest to C1's end
                            // becomes the first arc centre, POINT1C.
                            var POINT1C = POINT1.Coordinates[0];
                            var DIST2 = double.MaxValue;
                            foreach (var CC in POINT1.Coordinates)
                            {
                                if (CC.Distance(C1[C1.Count - 1]) < DIST2)
                                {
                                    DIST2 = CC.Distance(C1[C1.Count - 1]);
                                    POINT1C = CC;
                                }
                            }


                            // opo_ is the tangent length from C2's start to the circle of radius
                            // RGiro around POINT1C. For example, a distance of 50 with RGiro 30
                            // gives sqrt(2500 - 900) = 40. If the start lies inside that circle,
                            // the root is NaN.
                            var hip = C2[0].Distance(POINT1C);
                            var cat = RGiro;

                            var opo_ = Math.Sqrt((hip * hip) - (cat * cat));

                            var included_angle_1 = included_angle(POINT1C, C1[C1.Count - 1], C2[0]);
                            var CutAngle1_3 = angpts(C1[C1.Count - 1], POINT1C);

                            // p1 and p2 lie opo_ from C1's end, turned by included_angle_1 to
                            // either side of the bearing to the centre. The one that is not nearer
                            // C2's start is kept and moved onto the circle as Point1b.
                            var p1 = PolarPoint(C1[C1.Count - 1], CutAngle1_3 + included_angle_1, opo_);
                            var p2 = PolarPoint(C1[C1.Count - 1], CutAngle1_3 - included_angle_1, opo_);


                            var Point1b = p1;
                            if (p1.Distance(C2[0]) < p2.Distance(C2[0]))
                            {
                                Point1b = p2;
                            }

                            var AngPPoint1b = angpts(POINT1C, Point1b);
                            Point1b = PolarPoint(POINT1C, AngPPoint1b, RGiro);
                            // LC starts at C2's start. p2a and p2 are circle points 9 degrees
                            // (PI/20) to either side of Point1b. Which of them lies farther from
                            // C1's end decides which way both arcs turn.
                            LC.Add(C2[0]);
                            var p2a = PolarPoint(POINT1C, AngPPoint1b + (Math.PI / 20), RGiro);
                            p2 = PolarPoint(POINT1C, AngPPoint1b - (Math.PI / 20), RGiro);
                            // The second centre is placed 2 x RGiro from POINT1C so that the two
                            // circles touch. It is offset cat2 to the side of AngCut1 and then
                            // C2Dist back along it, and cat2 squared plus C2Dist squared equals (2
                            // x RGiro) squared. For example, RGiro 10 and C2Dist 12 give cat2 =
                            // sqrt(400 - 144) = 16. A C2Dist above 2 x RGiro makes cat2 NaN.
                            var C2Dist = C1[C1.Count - 1].Distance(PointCut1.Coordinate);
                            var cat2 = Math.Sqrt(Math.Pow(RGiro * 2, 2) - Math.Pow(C2Dist, 2));

                            var NPoint1 = PolarPoint(POINT1C, AngCut1 + (Math.PI / 2), cat2);
                            NPoint1 = PolarPoint(NPoint1, AngCut1 + Math.PI, C2Dist);


                            var NPoint2 = PolarPoint(POINT1C, AngCut1 - (Math.PI / 2), cat2);
                            NPoint2 = PolarPoint(NPoint2, AngCut1 + Math.PI, C2Dist);

                            // LineTangent1 joins the two centres and passes through the point
                            // where the circles touch. The first arc stops where it reaches this
                            // line. AngToP1 is the bearing from the second centre back to the
                            // first, which is where the second arc begins.
                            var LineTangent1 = new LineString(new List<Coordinate> { POINT1C, NPoint2 }.ToArray());

                            var AngToP1 = angpts(NPoint2, POINT1C);

                            var AngPoint1E = NPoint2;

                            // When p2a is farther from C1's end than p2, the first arc steps to
                            // decreasing angles and NPoint1 is the second centre. Otherwise
                            // NPoint2 is the second centre and the angles increase.
                            if (p2a.Distance(C1[C1.Count - 1]) > p2.Distance(C1[C1.Count - 1]))
                            {
                                LineTangent1 = new LineString(new List<Coordinate> { POINT1C, NPoint1 }.ToArray());
                                AngToP1 = angpts(NPoint1, POINT1C);
                                AngPoint1E = NPoint1;
                            }

                            // AngToP1a is the running bearing of the second arc; AngToP1 keeps its
                            // starting value for the redo below.
                            var AngToP1a = AngToP1;


                            // The bearing to C2's start is overwritten at once, so the first arc
                            // always begins at AngCut1.
                            var AngPointP1 = angpts(POINT1C, C2[0]);

                            AngPointP1 = AngCut1;

                            if (p2a.Distance(C1[C1.Count - 1]) > p2.Distance(C1[C1.Count - 1]))
                            {

                                var contagem1 = 0;
                                // The first arc steps 9 degrees at a time around POINT1C for at
                                // most 361 steps. From the second arc point on, each new chord is
                                // tested against LineTangent1. The point whose chord meets the
                                // line is removed and the arc ends, less than one step short of
                                // the touching point. The chord from C2's start to the first arc
                                // point is not tested.
                                for (double totc = 0; totc <= 360; totc++)
                                {
                                    AngPointP1 -= (Math.PI / 20);

                                    var PointBT = PolarPoint(POINT1C, AngPointP1, RGiro);

                                    LC.Add(PointBT);

                                    if (contagem1 > 0)
                                    {
                                        var CHORD = new LineString(new List<Coordinate>
                                            { LC[LC.Count - 2], LC[LC.Count - 1] }.ToArray());

                                        if (LineTangent1.Intersects(CHORD))
                                        {
                                            LC.RemoveAt(LC.Count - 1);
                                            break;
                                        }

                                    }

                                    contagem1 += 1;
                                }



                                //Fim do Loop
                                if (BAjuste)
                                {
                                    var NC2 = new List<Coordinate>();
                                    var DISTN1 = double.MaxValue;
                                    var Cid = 0;
                                    // The second arc walks around the second centre in the
                                    // opposite sense, 5 degrees per step for at most 21 steps. It
                                    // keeps each point that is closer to Lin01E than the last and
                                    // stops at the first that is not. NC2 then holds Cid + 1
                                    // points.
                                    for (var Cd = 0; Cd <= 20; Cd++)
                                    {
                                        AngToP1a += (5 * (Math.PI / 180));

                                        var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RGiro);
                                        var DPG2 = new Point(PPoint3);

                                        // The first step always counts as closer than MaxValue, so
                                        // NC2 never ends up empty and indices 0 to Cid are valid
                                        // below.
                                        if (DPG2.Distance(Lin01E) < DISTN1)
                                        {
                                            DISTN1 = DPG2.Distance(Lin01E);
                                            NC2.Add(PPoint3);
                                            Cid = Cd;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    // A ray 1000 long is cast from the second centre at the
                                    // bearing where the walk stopped and intersected with Lin01E.
                                    // On a hit, the walk is redone over Cid + 2 points with a
                                    // radius that changes evenly. After an early stop, the last
                                    // redone point then falls on that ray at the hit distance.
                                    var PointInt = new LineString(new List<Coordinate> { AngPoint1E, PolarPoint(AngPoint1E, AngToP1a, 1000) }.ToArray()).Intersection(Lin01E);

                                    if (!PointInt.IsEmpty)
                                    {

                                        NC2 = new List<Coordinate>();

                                        var DCont = AngPoint1E.Distance(PointInt.Coordinate) - RGiro;
                                        // For example, a hit 16 away with RGiro 10 and Cid 2 gives
                                        // DCont 6 and DVar 2, so the radii are 10, 12, 14 and 16.
                                        // A negative DCont shrinks the radius instead. Cid + 1 is
                                        // at least 1, so the division never fails.
                                        var DVar = Math.Abs(DCont / (Cid + 1));

                                        AngToP1a = AngToP1;
                                        var RAtual = RGiro;
                                        for (var Cd = 0; Cd <= Cid + 1; Cd++)
                                        {
                                            AngToP1a += (5 * (Math.PI / 180));

                                            var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RAtual);

                                            NC2.Add(PPoint3);

                                            if (DCont > 0)
                                            {
                                                RAtual += DVar;
                                            }
                                            else
                                            {
                                                RAtual -= DVar;
                                            }
                                            LC.Add(PPoint3);
                                        }

                                    }
                                    else
                                    {
                                        // Without a hit, the kept walk points are added unchanged.
                                        for (var Cd = 0; Cd <= Cid; Cd++)
                                        {
                                            LC.Add(NC2[Cd]);
                                        }
                                    }

                                    // C1's end is appended only when the path after its first
                                    // point does not cross the border shrunk by 2 x RGiro.
                                    // Otherwise LC ends on the second arc.
                                    if (!new LineString(LC.GetRange(1, LC.Count - 1).ToArray()).Crosses(PolyBorder.Buffer(-RGiro * 2)))
                                    {
                                        LC.Add(C1[C1.Count - 1]);
                                    }
                                }




                            }
                            else
                            {
                                var contagem = 0;
                                for (double totc = 0; totc <= 360; totc++)
                                {
                                    // This is the increasing-angle case: the same two arcs as
                                    // above, with every rotation reversed.
                                    AngPointP1 += (Math.PI / 20);

                                    var PointBT = PolarPoint(POINT1C, AngPointP1, RGiro);

                                    LC.Add(PointBT);

                                    if (contagem > 0)
                                    {
                                        var CHORD = new LineString(new List<Coordinate>
                                            { LC[LC.Count - 2], LC[LC.Count - 1] }.ToArray());

                                        if (LineTangent1.Intersects(CHORD))
                                        {
                                            LC.RemoveAt(LC.Count - 1);
                                            break;
                                        }

                                    }

                                    contagem += 1;
                                }

                                if (BAjuste)
                                {
                                    var NC2 = new List<Coordinate>();
                                    var DISTN1 = double.MaxValue;
                                    var Cid = 0;
                                    for (var Cd = 0; Cd <= 20; Cd++)
                                    {
                                        AngToP1a -= (5 * (Math.PI / 180));

                                        var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RGiro);
                                        var DPG2 = new Point(PPoint3);

                                        if (DPG2.Distance(Lin01E) < DISTN1)
                                        {
                                            DISTN1 = DPG2.Distance(Lin01E);
                                            NC2.Add(PPoint3);
                                            Cid = Cd;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    var PointInt = new LineString(new List<Coordinate> { AngPoint1E, PolarPoint(AngPoint1E, AngToP1a, 1000) }.ToArray()).Intersection(Lin01E);

                                    if (!PointInt.IsEmpty)
                                    {

                                        NC2 = new List<Coordinate>();

                                        var DCont = AngPoint1E.Distance(PointInt.Coordinate) - RGiro;
                                        var DVar = Math.Abs(DCont / (Cid + 1));

                                        AngToP1a = AngToP1;
                                        var RAtual = RGiro;
                                        for (var Cd = 0; Cd <= Cid + 1; Cd++)
                                        {
                                            AngToP1a -= (5 * (Math.PI / 180));

                                            var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RAtual);

                                            NC2.Add(PPoint3);

                                            if (DCont > 0)
                                            {
                                                RAtual += DVar;
                                            }
                                            else
                                            {
                                                RAtual -= DVar;
                                            }
                                            LC.Add(PPoint3);
                                        }

                                    }
                                    else
                                    {
                                        for (var Cd = 0; Cd <= Cid; Cd++)
                                        {
                                            LC.Add(NC2[Cd]);
                                        }
                                    }

                                    if (!new LineString(LC.GetRange(1, LC.Count - 1).ToArray()).Crosses(PolyBorder.Buffer(-RGiro * 2)))
                                    {
                                        LC.Add(C1[C1.Count - 1]);
                                    }
                                }

                            }
                        }


                        // The path is returned here even when POINT1 was empty, in which case LC
                        // is empty.
                        return (LC, BEst, CLs);

                    }

                    // This mirrored case is reached only when the first cross line result has no
                    // points. A cross line square to C2's first segment at its start is tested
                    // against C1's line. The centre is sought on CV1 buffered by RGiro, and the
                    // path runs from C1's end to C2's start.
                    CutAngle1 = angpts(C2[1], C2[0]);
                    dt1a = PolarPoint(C2[0], CutAngle1 + (Math.PI / 2), 50);
                    dt1b = PolarPoint(C2[0], CutAngle1 - (Math.PI / 2), 50);

                    LCut1 = new LineString(new List<Coordinate> { dt1a, dt1b }.ToArray());

                    PointCut1 = LCut1.Intersection(Lin01);

                    if (PointCut1 != null && PointCut1.NumPoints > 0)
                    {
                        var AngCut1 = angpts(C2[0], PointCut1.Coordinate);

                        var POINT1 = LEdgebuffer.Intersection(new LineString(new LineString(CV1.ToArray()).Buffer(RGiro).Coordinates));

                        if (!POINT1.IsEmpty)
                        {
                            // The centre is again the candidate nearest C1's end, and opo_ is now
                            // the tangent length from C1's end.
                            var POINT1C = POINT1.Coordinates[0];
                            var DIST2 = double.MaxValue;
                            foreach (var CC in POINT1.Coordinates)
                            {
                                if (CC.Distance(C1.Last()) < DIST2)
                                {
                                    DIST2 = CC.Distance(C1.Last());
                                    POINT1C = CC;
                                }
                            }


                            var hip = C1.Last().Distance(POINT1C);
                            var cat = RGiro;

                            var opo_ = Math.Sqrt((hip * hip) - (cat * cat));

                            var included_angle_1 = included_angle(POINT1C, C1[C1.Count - 1], C2[0]);
                            var CutAngle1_3 = angpts(C1[C1.Count - 1], POINT1C);

                            var p1 = PolarPoint(C1[C1.Count - 1], CutAngle1_3 + included_angle_1, opo_);
                            var p2 = PolarPoint(C1[C1.Count - 1], CutAngle1_3 - included_angle_1, opo_);


                            var Point1b = p1;
                            if (p1.Distance(C1[C1.Count - 1]) < p2.Distance(C1[C1.Count - 1]))
                            {
                                Point1b = p2;
                            }

                            var AngPPoint1b = angpts(POINT1C, Point1b);

                            Point1b = PolarPoint(POINT1C, AngPPoint1b, RGiro);

                            // The path starts at C1's end here, the opposite end from the case
                            // above.
                            LC.Add(C1.Last());
                            var p2a = PolarPoint(POINT1C, AngPPoint1b + (Math.PI / 20), RGiro);
                            p2 = PolarPoint(POINT1C, AngPPoint1b - (Math.PI / 20), RGiro);

                            // C2Dist is the gap from C2's start across to C1. The second centre is
                            // again placed 2 x RGiro from the first by the same cat2 construction.
                            var C2Dist = C2[0].Distance(PointCut1.Coordinate);

                            var cat2 = Math.Sqrt(Math.Pow(RGiro * 2, 2) - Math.Pow(C2Dist, 2));

                            var NPoint1 = PolarPoint(POINT1C, AngCut1 + (Math.PI / 2), cat2);
                            NPoint1 = PolarPoint(NPoint1, AngCut1 + Math.PI, C2Dist);


                            var NPoint2 = PolarPoint(POINT1C, AngCut1 - (Math.PI / 2), cat2);
                            NPoint2 = PolarPoint(NPoint2, AngCut1 + Math.PI, C2Dist);

                            var LineTangent1 = new LineString(new List<Coordinate> { POINT1C, NPoint2 }.ToArray());

                            var AngToP1 = angpts(NPoint2, POINT1C);

                            var AngPoint1E = NPoint2;

                            // Here the turning sense, and the choice of NPoint1 or NPoint2,
                            // depends on which of p2a and p2 is nearer C2's start.
                            if (p2a.Distance(C2[0]) < p2.Distance(C2[0]))
                            {
                                LineTangent1 = new LineString(new List<Coordinate> { POINT1C, NPoint1 }.ToArray());
                                AngToP1 = angpts(NPoint1, POINT1C);
                                AngPoint1E = NPoint1;
                            }

                            var AngToP1a = AngToP1;

                            var AngPointP1 = angpts(POINT1C, C1[C1.Count - 1]);


                            // As above, the first arc begins at AngCut1, here measured from C2's
                            // start.
                            AngPointP1 = AngCut1;
                            if (p2a.Distance(C2[0]) < p2.Distance(C2[0]))
                            {


                                var contagem1 = 0;
                                for (double totc = 0; totc <= 360; totc++)
                                {
                                    AngPointP1 -= (Math.PI / 20);

                                    var PointBT = PolarPoint(POINT1C, AngPointP1, RGiro);

                                    LC.Add(PointBT);

                                    if (contagem1 > 0)
                                    {
                                        var CHORD = new LineString(new List<Coordinate>
                                            { LC[LC.Count - 2], LC[LC.Count - 1] }.ToArray());

                                        if (LineTangent1.Intersects(CHORD))
                                        {
                                            LC.RemoveAt(LC.Count - 1);
                                            break;
                                        }

                                    }

                                    contagem1 += 1;
                                }

                                //Fim do Loop
                                if (BAjuste)
                                {
                                    var NC2 = new List<Coordinate>();
                                    var DISTN1 = double.MaxValue;
                                    var Cid = 0;
                                    // The second arc is steered onto Lin02E instead of Lin01E. On
                                    // a hit it spirals onto that line as shown in the worked
                                    // example above.
                                    for (var Cd = 0; Cd <= 20; Cd++)
                                    {
                                        AngToP1a += (5 * (Math.PI / 180));

                                        var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RGiro);
                                        var DPG2 = new Point(PPoint3);

                                        if (DPG2.Distance(Lin02E) < DISTN1)
                                        {
                                            DISTN1 = DPG2.Distance(Lin02E);
                                            NC2.Add(PPoint3);
                                            Cid = Cd;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    var PointInt = new LineString(new List<Coordinate> { AngPoint1E, PolarPoint(AngPoint1E, AngToP1a, 1000) }.ToArray()).Intersection(Lin02E);

                                    if (!PointInt.IsEmpty)
                                    {

                                        NC2 = new List<Coordinate>();

                                        var DCont = AngPoint1E.Distance(PointInt.Coordinate) - RGiro;
                                        var DVar = Math.Abs(DCont / (Cid + 1));

                                        AngToP1a = AngToP1;
                                        var RAtual = RGiro;
                                        for (var Cd = 0; Cd <= Cid + 1; Cd++)
                                        {
                                            AngToP1a += (5 * (Math.PI / 180));

                                            var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RAtual);

                                            NC2.Add(PPoint3);

                                            if (DCont > 0)
                                            {
                                                RAtual += DVar;
                                            }
                                            else
                                            {
                                                RAtual -= DVar;
                                            }
                                            LC.Add(PPoint3);
                                        }

                                    }
                                    else
                                    {
                                        for (var Cd = 0; Cd <= Cid; Cd++)
                                        {
                                            LC.Add(NC2[Cd]);
                                        }
                                    }

                                    // C2's start closes the path under the same shrunk-border
                                    // test.
                                    if (!new LineString(LC.GetRange(1, LC.Count - 1).ToArray()).Crosses(PolyBorder.Buffer(-RGiro * 2)))
                                    {
                                        LC.Add(C2[0]);
                                    }
                                }




                            }
                            else
                            {
                                var contagem = 0;
                                for (double totc = 0; totc <= 360; totc++)
                                {
                                    // This is the increasing-angle mirror: both arcs turn the
                                    // other way.
                                    AngPointP1 += (Math.PI / 20);

                                    var PointBT = PolarPoint(POINT1C, AngPointP1, RGiro);

                                    LC.Add(PointBT);

                                    if (contagem > 0)
                                    {
                                        var CHORD = new LineString(new List<Coordinate>
                                            { LC[LC.Count - 2], LC[LC.Count - 1] }.ToArray());

                                        if (LineTangent1.Intersects(CHORD))
                                        {
                                            LC.RemoveAt(LC.Count - 1);
                                            break;
                                        }

                                    }

                                    contagem += 1;
                                }

                                //Fim do Loop
                                if (BAjuste)
                                {
                                    var NC2 = new List<Coordinate>();
                                    var DISTN1 = double.MaxValue;
                                    var Cid = 0;
                                    for (var Cd = 0; Cd <= 20; Cd++)
                                    {
                                        AngToP1a -= (5 * (Math.PI / 180));

                                        var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RGiro);
                                        var DPG2 = new Point(PPoint3);

                                        if (DPG2.Distance(Lin02E) < DISTN1)
                                        {
                                            DISTN1 = DPG2.Distance(Lin02E);
                                            NC2.Add(PPoint3);
                                            Cid = Cd;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }

                                    var PointInt = new LineString(new List<Coordinate> { AngPoint1E, PolarPoint(AngPoint1E, AngToP1a, 1000) }.ToArray()).Intersection(Lin02E);

                                    if (!PointInt.IsEmpty)
                                    {

                                        NC2 = new List<Coordinate>();

                                        var DCont = AngPoint1E.Distance(PointInt.Coordinate) - RGiro;
                                        var DVar = Math.Abs(DCont / (Cid + 1));

                                        AngToP1a = AngToP1;
                                        var RAtual = RGiro;
                                        for (var Cd = 0; Cd <= Cid + 1; Cd++)
                                        {
                                            AngToP1a -= (5 * (Math.PI / 180));

                                            var PPoint3 = PolarPoint(AngPoint1E, AngToP1a, RAtual);

                                            NC2.Add(PPoint3);

                                            if (DCont > 0)
                                            {
                                                RAtual += DVar;
                                            }
                                            else
                                            {
                                                RAtual -= DVar;
                                            }
                                            LC.Add(PPoint3);
                                        }

                                    }
                                    else
                                    {
                                        for (var Cd = 0; Cd <= Cid; Cd++)
                                        {
                                            LC.Add(NC2[Cd]);
                                        }
                                    }

                                    if (!new LineString(LC.GetRange(1, LC.Count - 1).ToArray()).Crosses(PolyBorder.Buffer(-RGiro * 2)))
                                    {
                                        LC.Add(C2[0]);
                                    }
                                }

                            }
                        }


                        // The mirrored path is returned. If neither cross line reached the other
                        // pass, control falls through and LC is returned empty at the end.
                        return (LC, BEst, CLs);

                    }



                }
            }
        }
        else
        {

            // In the border method BEst is true. The bridged passes are rebuilt from the current
            // C1 and C2, which may have been trimmed above. AT1 and AT2 keep the unbridged passes
            // for the distance tests.
            BEst = true;
            var AT1 = C1;
            var AT2 = C2;
            if (linha_buraco == 1)
            {
                var Novo_C1 = new List<Coordinate>();

                if (C1.Count > 0) Novo_C1.AddRange(C1);
                Novo_C1.Add(pp_posterior);
                C1 = Novo_C1;

                Novo_C1 = new List<Coordinate>();
                Novo_C1.Add(pp_anterior);

                if (C2.Count > 0) Novo_C1.AddRange(C2);
                C2 = Novo_C1;
            }
            else
            {
                var Novo_C1 = new List<Coordinate>();

                if (C1.Count > 0) Novo_C1.AddRange(C1);

                Novo_C1.Add(pp_anterior);
                C1 = Novo_C1;

                Novo_C1 = new List<Coordinate>();
                Novo_C1.Add(pp_posterior);
                if (C2.Count > 0) Novo_C1.AddRange(C2);
                C2 = Novo_C1;
            }

            Lin01 = new LineString(C1.ToArray());
            Lin02 = new LineString(C2.ToArray());

            // POINT1C is the crossing of bridged C1 with the border line that lies nearest C1's
            // unbridged end. If they do not meet, it stays at (0, 0).
            var Min1 = double.MaxValue;
            var POINT1C = new Coordinate(0, 0);
            if (Lin01.Intersects(LBorder))
            {
                var Pol1 = Lin01.Intersection(LBorder);

                if (Pol1 != null)
                {
                    for (var COfPol1 = 0; COfPol1 < Pol1.NumGeometries; COfPol1++)
                    {
                        var Points = Pol1.GetGeometryN(COfPol1).Coordinates.ToList();

                        for (var CPol = 0; CPol < Points.Count; CPol++)
                        {
                            if (AT1.Last().Distance(Points[CPol]) < Min1)
                            {
                                POINT1C = Points[CPol];
                                Min1 = AT1.Last().Distance(Points[CPol]);
                            }
                        }
                    }
                }
            }

            Min1 = double.MaxValue;
            var POINT1Cb = new Coordinate(0, 0);
            // POINT1Cb is found the same way, for bridged C2 and nearest to C2's start.
            if (Lin02.Intersects(LBorder))
            {
                var Pol1 = Lin02.Intersection(LBorder);

                if (Pol1 != null)
                {
                    for (var COfPol1 = 0; COfPol1 < Pol1.NumGeometries; COfPol1++)
                    {
                        var Points = Pol1.GetGeometryN(COfPol1).Coordinates.ToList();

                        for (var CPol = 0; CPol < Points.Count; CPol++)
                        {
                            if (AT2[0].Distance(Points[CPol]) < Min1)
                            {
                                POINT1Cb = Points[CPol];
                                Min1 = AT2[0].Distance(Points[CPol]);
                            }
                        }
                    }
                }
            }

            // Both crossings are located along the border line. LPathA1 runs from C1's crossing to
            // C2's, and LPathA2 is extracted with the two locations swapped.
            var L1q1a = LocationIndexOfPoint.IndexOf(LBorder, POINT1C);
            var L1q2a = LocationIndexOfPoint.IndexOf(LBorder, POINT1Cb);


            var LPathA1 = ExtractLineByLocation.Extract(LBorder, L1q1a, L1q2a);
            var LPathA2 = ExtractLineByLocation.Extract(LBorder, L1q2a, L1q1a);

            // When both extracts are longer than half the ring, the path is built from the CB
            // vertices outside LPathA1. Vertices are compared with Contains, which uses Coordinate
            // equality.
            if (LPathA1.Length > LBorder.Length / 2 && LPathA2.Length > LBorder.Length / 2)
            {
                //Aqui nas duas situações

                var ValidCoordinatesF = LPathA1.Coordinates.ToList().Distinct().ToList();

                var AddF1 = new List<Coordinate>();

                // AddF1 takes CB from its start until it meets a vertex of LPathA1, and AddF2 does
                // the same from the end backwards. With ring v0..v5 (v0 repeated at the end) and
                // LPathA1 covering v2 to v4, AddF1 is v0, v1 and AddF2 is v0, v5. Reversing AddF1
                // gives v1, v0, v0, v5.
                for (var Ctd2 = 0; Ctd2 < CB.Count; Ctd2++)
                {
                    var ccd = CB[Ctd2];

                    if (ValidCoordinatesF.Contains(ccd)) break;

                    AddF1.Add(ccd);
                }
                var AddF2 = new List<Coordinate>();
                for (var Ctd2 = CB.Count - 1;Ctd2 >= 0;Ctd2--)
                {
                    var ccd = CB[Ctd2];

                    if (ValidCoordinatesF.Contains(ccd)) break;

                    AddF2.Add(ccd);
                }
                AddF1.Reverse();
                LC.AddRange(AddF1);

                LC.AddRange(AddF2);



                // LPathA1's two ends are put at the ends of LC, each beside the vertex nearer to
                // it, giving for example start, v1, v0, v0, v5, end. Distinct then drops the
                // repeated v0.
                if (LPathA1.Coordinates[0].Distance(LC[0]) < LPathA1.Coordinates[0].Distance(LC.Last()))
                {
                    LC.Reverse();
                    LC.Add(LPathA1.Coordinates[0]);
                    LC.Reverse();
                    LC.Add(LPathA1.Coordinates.Last());
                }

                    else
                    {
                        LC.Reverse();
                        LC.Add(LPathA1.Coordinates.Last());
                        LC.Reverse();
                        LC.Add(LPathA1.Coordinates[0]);
                    }

                LC = LC.Distinct().ToList();

            }
            else if (LPathA1 != null)
            {
                //Aqui apenas em uma situação
                if (LPathA1.Length <= LPathA2.Length)
                {
                    // Otherwise the shorter extract becomes the path, with LPathA1 chosen when the
                    // lengths are equal.
                    LC = LPathA1.Coordinates.ToList();
                }
                else
                {
                    LC = LPathA2.Coordinates.ToList();
                }
            }
            else
            {
                LC = new List<Coordinate>();
            }


        }

        // CLs is returned as it was created, empty.
        return (LC, BEst, CLs);
    }
}

/*
 * Reroutes each input path around closed obstacle outlines. Each obstacle is grown by AFA. The
 * stretch of path that enters it is cut out with a narrow buffer, and in its place go the outline
 * of one side of the obstacle plus short arcs of radius RAIO joining path and outline. For every
 * path, each obstacle is handled in its own try block that gathers replacement pieces in LSULpara
 * and cut areas in ISUb. The cut areas and all grown obstacles are then merged and subtracted from
 * the path, and the leftover pieces plus the gathered ones are stitched together by
 * AGK_JOIN_LINES_2D and AGK_JOIN_TOL. INTER skips the detour so paths are only trimmed at
 * obstacles, VOLTA makes the detour go out along one side and return, and paths touching no cut
 * area come back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Mathematics;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.LinearReferencing;
using NetTopologySuite.Algorithm;
using NetTopologySuite.IO;
using NetTopologySuite.Triangulate;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// LOBS holds obstacle rings and LSUL the paths to reroute. AFA is the growth distance
        /// applied to every obstacle and RAIO the radius of the joining arcs. PTLADO, when both its
        /// X and Y are non-zero, chooses which side of an obstacle is followed. LPLA is never read
        /// and LPLAs is never filled, so the second tuple item is always an empty list. A path
        /// passed through unchanged is returned as the caller's own coordinate list, not a copy.
        /// </summary>
        public static (List<List<Coordinate>>, List<List<Coordinate>>) AGE_OBSTACLES(List<List<Coordinate>> LOBS, List<List<Coordinate>> LSUL, List<List<Coordinate>> LPLA, double AFA, double RAIO, Boolean INTER, Boolean VOLTA, Coordinate PTLADO)
        {
            // Only closed rings can become Polygon shells, so open outlines are dropped here. A
            // ring is kept when its first and last coordinates are less than 0.001 apart: a gap of
            // 0.0005 passes, a gap of 0.002 does not. An empty ring makes First() throw here,
            // outside any try block.
            List<List<Coordinate>> L_OBS_FECHADO = new List<List<Coordinate>>();
            for (int ob = 0; ob < LOBS.Count; ob++)
            {
                if (LOBS[ob].First().Distance(LOBS[ob].Last()) < 0.001)
                {
                    L_OBS_FECHADO.Add(LOBS[ob]);
                }
            }
            // Reassigns only the local parameter, so the caller's list still holds the open
            // outlines.
            LOBS = L_OBS_FECHADO;

            // LSULs gathers the rebuilt lines of every path, in path order, and is the first value
            // returned.
            List<List<Coordinate>> LSULs = new List<List<Coordinate>>();
            List<List<Coordinate>> LPLAs = new List<List<Coordinate>>();

            for (int i = 0; i < LSUL.Count; i++)
            {
                //Geometrias a serem mantidas e seus percursos paralelos
                LineString SUL = new LineString(LSUL[i].ToArray());
                // Replacement pieces for this path only: arcs, stretches of obstacle outline, and
                // later the parts of the path left after cutting. All of them are joined into
                // lines at the end of the path's loop.
                List<List<Coordinate>> LSULpara = new List<List<Coordinate>>();

                //Geometrias a serem removidas e suas buffers
                List<Geometry> ISUb = new List<Geometry>();

                // Each obstacle is processed inside its own try block. Any exception from a
                // geometry constructor or operation falls into the empty catch, and the rest of
                // that obstacle is skipped. Examples are a grown outline whose coordinates do not
                // form a valid ring, or a side too short for GetRange. Pieces already added to
                // LSULpara or ISUb for that obstacle stay.
                for (int j = 0; j < LOBS.Count; j++)
                {
                    try
                    {
                        Polygon OBja = new Polygon(new LinearRing(LOBS[j].ToArray()));
                        // OBJb, the obstacle grown by AFA, is the shape the path has to keep clear
                        // of. All crossing tests and both ways around the obstacle are measured on
                        // it.
                        Geometry OBJb = OBja.Buffer(AFA);

                        // Outline of OBJb grown a further 0.01, taken as an open line. It is used
                        // only by the VOLTA branches, as the target onto which the return leg's
                        // points are projected so that leg runs just outside the outward one.
                        LineString OBJ = new LineString(OBJb.Buffer(0.01).Coordinates);
                        if (OBJb != null)
                        {
                            // A detour is built only when the path crosses the grown obstacle and
                            // INTER is false. With INTER true this whole block is skipped and ISUb
                            // stays empty. The path is then handled only by the later subtraction
                            // of the grown obstacles.
                            if (SUL.Intersects(OBJb) && !INTER)
                            {
                                // APS2 and OB2 are the outlines lying RAIO away from the path and
                                // from the grown obstacle. Their crossing points, pcroa, are
                                // therefore RAIO from both shapes. This makes them candidate
                                // centres for arcs of radius RAIO that touch the path and the
                                // obstacle outline.
                                LineString APS2 = new LineString(SUL.Buffer(RAIO).Coordinates);
                                LineString OB2 = new LineString(OBJb.Buffer(RAIO).Coordinates);
                                Geometry pcroa = APS2.Intersection(OB2);

                                // For each accepted centre, PCSU gets the point where the arc
                                // leaves the path and PCSL the point where it meets the followed
                                // side. The first and last entries of each bound the stretches
                                // that are cut out of the path and kept from the side.
                                List<Coordinate> PCSU = new List<Coordinate>();
                                List<Coordinate> PCSL = new List<Coordinate>();

                                // Part of the path lying inside the grown obstacle. Its first and
                                // last coordinates serve as the entry and exit points on the
                                // outline.
                                Geometry Diffs = SUL.Intersection(OBJb);

                                if (Diffs != null)
                                {
                                    // The outline's coordinates are reordered by AGE_MUDA_INICIO,
                                    // given the last coordinate of Diffs, and then read in both
                                    // directions. OBJl runs forwards. OBJl2 runs backwards because
                                    // Reverse changes OBS_ORD in place after OBJl was already
                                    // built from it.
                                    List<Coordinate> OBS_ORD = AGE_MUDA_INICIO(OBJb.Coordinates.ToList(), Diffs.Coordinates.Last());
                                    LineString OBJl = new LineString(OBS_ORD.ToArray());

                                    OBS_ORD.Reverse();
                                    LineString OBJl2 = new LineString(OBS_ORD.ToArray());
                                    // Entry and exit are located on both directions of the
                                    // outline. Extracting between them gives PObS and PObS2, the
                                    // two ways around the obstacle between the same pair of
                                    // points.
                                    LinearLocation pisu = LocationIndexOfPoint.IndexOf(OBJl, Diffs.Coordinates[0]);
                                    LinearLocation pfsu = LocationIndexOfPoint.IndexOf(OBJl, Diffs.Coordinates.Last());
                                    LinearLocation pisu2 = LocationIndexOfPoint.IndexOf(OBJl2, Diffs.Coordinates[0]);
                                    LinearLocation pfsu2 = LocationIndexOfPoint.IndexOf(OBJl2, Diffs.Coordinates.Last());
                                    Geometry PObS = ExtractLineByLocation.Extract(OBJl, pisu, pfsu);
                                    Geometry PObS2 = ExtractLineByLocation.Extract(OBJl2, pisu2, pfsu2);

                                    if (PObS != null && PObS2 != null)
                                    {
                                        // By default the longer way is rejected. With lengths 30
                                        // for PObS and 20 for PObS2, QPObS_maior is true and PObS2
                                        // is the side followed.
                                        Boolean QPObS_maior = PObS.Length > PObS2.Length;
                                        //Verificar o lado
                                        if (PTLADO.X != 0 && PTLADO.Y != 0)
                                        {
                                            // With a side point set, length is replaced by the
                                            // mean distance of each way's vertices from PTLADO. If
                                            // PObS averages 12 and PObS2 averages 5, QPObS_maior
                                            // is true and PObS2, the way nearer PTLADO, is
                                            // followed. A point with one zero coordinate, such as
                                            // (0, 5), leaves the length rule in force.
                                            double dist1 = 0;
                                            double dist2 = 0;

                                            if (PObS.Coordinates.Count() > 0)
                                            {
                                                foreach (Coordinate P1 in PObS.Coordinates)
                                                {
                                                    dist1 += PTLADO.Distance(P1);
                                                }
                                                dist1 /= PObS.Coordinates.Count();
                                            }
                                            if (PObS2.Coordinates.Count() > 0)
                                            {
                                                foreach (Coordinate P2 in PObS2.Coordinates)
                                                {
                                                    dist2 += PTLADO.Distance(P2);
                                                }
                                                dist2 /= PObS2.Coordinates.Count();
                                            }
                                            QPObS_maior = dist1 > dist2;
                                        }
                                        // True follows PObS2 and false follows PObS. Inside each,
                                        // !VOLTA follows that side once, while VOLTA also runs
                                        // along the other way and back. The two halves of each
                                        // pair differ only in which of PObS and PObS2 plays which
                                        // role.
                                        if (QPObS_maior)
                                        {
                                            if (!VOLTA)
                                            {
                                                // Distinct drops repeated coordinates, such as a
                                                // ring's closing duplicate, before the side becomes
                                                // a line for nearest-point and location queries.
                                                List<Coordinate> POBS_PTS3 = PObS2.Coordinates.Distinct().ToList();
                                                LineString LC_POBS_PTS3 = new LineString(POBS_PTS3.ToArray());

                                                //procurar objetos dentro da buffer da linha
                                                if (pcroa != null)
                                                {
                                                    // Every crossing point of the two RAIO outlines is
                                                    // tried as an arc centre. Several may be accepted,
                                                    // each adding one arc.
                                                    int nqfz = pcroa.Coordinates.Length;

                                                    for (int k = 0; k < nqfz; k++)
                                                    {
                                                        // Circle of radius RAIO around the candidate centre,
                                                        // built by AGE_CIRCLE. The centre is kept only if
                                                        // this circle passes within 0.1 of the followed
                                                        // side. This rejects centres whose arc would meet
                                                        // the way on the other side of the obstacle.
                                                        LineString fzn = new LineString(AGE_CIRCLE(pcroa.Coordinates[k], RAIO, RAIO / 10).ToArray());
                                                        if (fzn.IsWithinDistance(PObS2, 0.1))
                                                        {
                                                            Point pfzn = new Point(pcroa.Coordinates[k]);
                                                            // NearestPoints lists the point on its first
                                                            // geometry first. So arpfzn1b[0] is the path point
                                                            // nearest the centre and arpfzn2[0] is the nearest
                                                            // point on the followed side.
                                                            Coordinate[] arpfzn1b = new DistanceOp(SUL, pfzn).NearestPoints();
                                                            PCSU.Add(arpfzn1b[0]);
                                                            Coordinate[] arpfzn2 = new DistanceOp(LC_POBS_PTS3, pfzn).NearestPoints();
                                                            PCSL.Add(arpfzn2[0]);

                                                            // The arc starts at the angle from the centre toward
                                                            // the path point. The difference computed next is
                                                            // overwritten at once. The step becomes one sixth of
                                                            // the included_angle at the centre between path
                                                            // point and side point. Its sign is flipped when
                                                            // AGE_ORIENTATION returns 2, so the arc turns toward
                                                            // the side point.
                                                            double angpt1 = angpts(pcroa.Coordinates[k], arpfzn1b[0]);
                                                            double inc = (angpts(pcroa.Coordinates[k], arpfzn2[0]) - angpt1) / 6;

                                                            inc = included_angle(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) / 6;

                                                            if(AGE_ORIENTATION(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) == 2)
                                                            {
                                                                inc *= -1;
                                                            }

                                                            List<Coordinate> parcCross1 = new List<Coordinate>();
                                                            // Seven points, n from 0 to 6, each RAIO from the
                                                            // centre and inc further round. With an included
                                                            // angle of 0.9 the step is 0.15, giving angles
                                                            // start, start+0.15, up to start+0.9. Six steps thus
                                                            // span the whole angle from path point to side
                                                            // point.
                                                            for (int n = 0; n <= 6; n++)
                                                            {
                                                                parcCross1.Add(PolarPoint(pcroa.Coordinates[k], angpt1, RAIO));
                                                                angpt1 += inc;
                                                            }
                                                            LSULpara.Add(parcCross1);
                                                        }
                                                    }
                                                }

                                                // The whole side is kept when fewer than two tangent
                                                // points were found. Otherwise it is cut between the
                                                // first and last side tangent points so it ends
                                                // where the arcs do.
                                                List<Coordinate> SULs = POBS_PTS3.ToList();

                                                if (PCSL.Count > 1)
                                                {
                                                    LinearLocation pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS3, PCSL[0]);
                                                    LinearLocation pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS3, PCSL.Last());
                                                    SULs = ExtractLineByLocation.Extract(LC_POBS_PTS3, pisu3, pfsu3).Coordinates.ToList();

                                                }
                                                LSULpara.Add(SULs);
                                            }
                                            else
                                            {
                                                // Builds one continuous piece: the followed side
                                                // from a tangent point to its far end, across the
                                                // other way, then back along the followed side just
                                                // outside the obstacle.
                                                List<Coordinate> POBS_PTS = PObS2.Coordinates.Distinct().ToList();
                                                LineString LC_POBS_PTS = new LineString(POBS_PTS.ToArray());
                                                List<Coordinate> SULap1 = new List<Coordinate>();
                                                List<Coordinate> SULap2 = new List<Coordinate>();
                                                //procurar objetos dentro da buffer da linha
                                                if (pcroa != null)
                                                {
                                                    int nqfz = pcroa.Coordinates.Length;

                                                    for (int k = 0; k < nqfz; k++)
                                                    {
                                                        LineString fzn = new LineString(AGE_CIRCLE(pcroa.Coordinates[k], RAIO, RAIO / 10).ToArray());
                                                        if (fzn.IsWithinDistance(PObS2, 0.1))
                                                        {
                                                            Point pfzn = new Point(pcroa.Coordinates[k]);
                                                            Coordinate[] arpfzn1b = new DistanceOp(SUL, pfzn).NearestPoints();
                                                            PCSU.Add(arpfzn1b[0]);
                                                            Coordinate[] arpfzn2 = new DistanceOp(LC_POBS_PTS, pfzn).NearestPoints();
                                                            PCSL.Add(arpfzn2[0]);
                                                            double angpt1 = angpts(pcroa.Coordinates[k], arpfzn1b[0]);
                                                            double inc = (angpts(pcroa.Coordinates[k], arpfzn2[0]) - angpt1) / 6;

                                                            inc = included_angle(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) / 6;

                                                            if (AGE_ORIENTATION(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) == 2)
                                                            {
                                                                inc *= -1;
                                                            }

                                                            List<Coordinate> parcCross1 = new List<Coordinate>();
                                                            for (int n = 0; n <= 6; n++)
                                                            {
                                                                parcCross1.Add(PolarPoint(pcroa.Coordinates[k], angpt1, RAIO));
                                                                angpt1 += inc;
                                                            }
                                                            LSULpara.Add(parcCross1);
                                                        }
                                                    }
                                                }

                                                // SULap1 and SULap2 stay as the whole side when
                                                // fewer than two tangent points were found.
                                                List<Coordinate> POBS_PTS2 = POBS_PTS.ToList();

                                                SULap1 = POBS_PTS2.ToList();
                                                SULap2 = POBS_PTS2.ToList();

                                                // SULAP1 runs from a tangent point to the side's
                                                // last vertex and SULAP2 from the other tangent
                                                // point to its first vertex. When the first tangent
                                                // point lies nearer the last vertex, the tangent
                                                // points swap roles. Either way, SULap1 ends at the
                                                // last vertex and SULap2 at the first.
                                                if (PCSL.Count > 1)
                                                {
                                                    LinearLocation pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL[0]);
                                                    LinearLocation pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS.Last());

                                                    Geometry SULAP1 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);

                                                    pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL.Last());
                                                    pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS[0]);
                                                    Geometry SULAP2 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);


                                                    if (PCSL[0].Distance(POBS_PTS2[0]) > PCSL[0].Distance(POBS_PTS2.Last()))
                                                    {
                                                        pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL[0]);
                                                        pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS[0]);
                                                        SULAP2 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);

                                                        pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL.Last());
                                                        pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS.Last());
                                                        SULAP1 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);
                                                    }

                                                    SULap1 = SULAP1.Coordinates.ToList();
                                                    SULap2 = SULAP2.Coordinates.ToList();
                                                }


                                                // The other way around the obstacle is reversed when
                                                // its last end is nearer the followed side's last
                                                // vertex. That makes it start where SULap1 ends.
                                                List<Coordinate> POBS_PTS3 = PObS.Coordinates.Distinct().ToList();

                                                if (POBS_PTS2.Last().Distance(POBS_PTS3.First()) > POBS_PTS2.Last().Distance(POBS_PTS3.Last()))
                                                {
                                                    POBS_PTS3.Reverse();
                                                }

                                                // lsplinr1 is the same list object as SULap1, so
                                                // every Add below extends SULap1 itself. rotOBSint
                                                // drops the other way's end vertices, which it
                                                // shares with the followed side. A way with fewer
                                                // than two vertices makes GetRange throw into the
                                                // catch.
                                                List<Coordinate> lsplinr1 = SULap1;
                                                List<Coordinate> rotOBSint = POBS_PTS3.ToList().GetRange(1, POBS_PTS3.Count - 2);
                                                
                                                // Reversed, SULap2 runs from the side's first vertex
                                                // back toward a tangent point, forming the return
                                                // leg.
                                                List<Coordinate> lsul2 = SULap2.ToList();
                                                lsul2.Reverse();

                                                foreach (Coordinate C1 in rotOBSint.ToList())
                                                {
                                                    lsplinr1.Add(C1);
                                                }
                                                // The return leg keeps its first and last points as
                                                // they are. Each point between is replaced by ac[1],
                                                // its nearest point on OBJ, which lies 0.01 outside
                                                // the grown outline. This stops the return leg from
                                                // lying on top of the outward run.
                                                lsplinr1.Add(lsul2[0]);

                                                for (int n = 1; n < lsul2.Count() - 1; n++)
                                                {
                                                    Coordinate[] ac = new DistanceOp(new Point(lsul2[n]), OBJ).NearestPoints();
                                                    lsplinr1.Add(ac[1]);
                                                }

                                                lsplinr1.Add(lsul2.Last());

                                                // The whole out-and-back run is stored as a single
                                                // entry of LSULpara.
                                                LSULpara.Add(lsplinr1);
                                            }
                                        }
                                        else 
                                        {
                                            if (!VOLTA)
                                            {
                                                // Same steps as the branch above, with PObS as the
                                                // side followed.
                                                List<Coordinate> POBS_PTS3 = PObS.Coordinates.Distinct().ToList();
                                                LineString LC_POBS_PTS3 = new LineString(POBS_PTS3.ToArray());

                                                //procurar objetos dentro da buffer da linha
                                                if (pcroa != null)
                                                {
                                                    int nqfz = pcroa.Coordinates.Length;

                                                    for (int k = 0; k < nqfz; k++)
                                                    {
                                                        LineString fzn = new LineString(AGE_CIRCLE(pcroa.Coordinates[k], RAIO, RAIO / 10).ToArray());
                                                        if (fzn.IsWithinDistance(PObS, 0.1))
                                                        {
                                                            Point pfzn = new Point(pcroa.Coordinates[k]);
                                                            Coordinate[] arpfzn1b = new DistanceOp(SUL, pfzn).NearestPoints();
                                                            PCSU.Add(arpfzn1b[0]);
                                                            Coordinate[] arpfzn2 = new DistanceOp(LC_POBS_PTS3, pfzn).NearestPoints();
                                                            PCSL.Add(arpfzn2[0]);
                                                            double angpt1 = angpts(pcroa.Coordinates[k], arpfzn1b[0]);
                                                            double inc = (angpts(pcroa.Coordinates[k], arpfzn2[0]) - angpt1) / 6;

                                                            inc = included_angle(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) / 6;

                                                            if (AGE_ORIENTATION(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) == 2)
                                                            {
                                                                inc *= -1;
                                                            }

                                                            List<Coordinate> parcCross1 = new List<Coordinate>();
                                                            for (int n = 0; n <= 6; n++)
                                                            {
                                                                parcCross1.Add(PolarPoint(pcroa.Coordinates[k], angpt1, RAIO));
                                                                angpt1 += inc;
                                                            }
                                                            LSULpara.Add(parcCross1);
                                                        }
                                                    }
                                                }

                                                List<Coordinate> SULs = POBS_PTS3.ToList();

                                                if (PCSL.Count > 1)
                                                {
                                                    LinearLocation pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS3, PCSL[0]);
                                                    LinearLocation pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS3, PCSL.Last());
                                                    SULs = ExtractLineByLocation.Extract(LC_POBS_PTS3, pisu3, pfsu3).Coordinates.ToList();
                                                }

                                                LSULpara.Add(SULs);
                                            }
                                            else
                                            {
                                                // Same out-and-back construction as before, with
                                                // PObS as the side followed and PObS2 as the other
                                                // way.
                                                List<Coordinate> POBS_PTS = PObS.Coordinates.Distinct().ToList();
                                                LineString LC_POBS_PTS = new LineString(POBS_PTS.ToArray());
                                                List<Coordinate> SULap1 = new List<Coordinate>();
                                                List<Coordinate> SULap2 = new List<Coordinate>();
                                                //procurar objetos dentro da buffer da linha
                                                if (pcroa != null)
                                                {
                                                    int nqfz = pcroa.Coordinates.Length;

                                                    for (int k = 0; k < nqfz; k++)
                                                    {
                                                        LineString fzn = new LineString(AGE_CIRCLE(pcroa.Coordinates[k], RAIO, RAIO / 10).ToArray());
                                                        if (fzn.IsWithinDistance(PObS, 0.1))
                                                        {
                                                            Point pfzn = new Point(pcroa.Coordinates[k]);
                                                            Coordinate[] arpfzn1b = new DistanceOp(SUL, pfzn).NearestPoints();
                                                            PCSU.Add(arpfzn1b[0]);
                                                            Coordinate[] arpfzn2 = new DistanceOp(LC_POBS_PTS, pfzn).NearestPoints();
                                                            PCSL.Add(arpfzn2[0]);
                                                            double angpt1 = angpts(pcroa.Coordinates[k], arpfzn1b[0]);
                                                            double inc = (angpts(pcroa.Coordinates[k], arpfzn2[0]) - angpt1) / 6;

                                                            inc = included_angle(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) / 6;

                                                            if (AGE_ORIENTATION(arpfzn1b[0], pcroa.Coordinates[k], arpfzn2[0]) == 2)
                                                            {
                                                                inc *= -1;
                                                            }

                                                            List<Coordinate> parcCross1 = new List<Coordinate>();
                                                            for (int n = 0; n <= 6; n++)
                                                            {
                                                                parcCross1.Add(PolarPoint(pcroa.Coordinates[k], angpt1, RAIO));
                                                                angpt1 += inc;
                                                            }
                                                            LSULpara.Add(parcCross1);
                                                        }
                                                    }
                                                }

                                                SULap1 = POBS_PTS.ToList();
                                                SULap2 = POBS_PTS.ToList();

                                                if (PCSL.Count > 1)
                                                {
                                                    LinearLocation pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL[0]);
                                                    LinearLocation pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS.Last());

                                                    Geometry SULAP1 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);

                                                    pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL.Last());
                                                    pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS[0]);
                                                    Geometry SULAP2 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);

                                                    if (PCSL[0].Distance(POBS_PTS[0]) > PCSL[0].Distance(POBS_PTS.Last()))
                                                    {
                                                        pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL[0]);
                                                        pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS[0]);
                                                        SULAP2 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);

                                                        pisu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, PCSL.Last());
                                                        pfsu3 = LocationIndexOfPoint.IndexOf(LC_POBS_PTS, POBS_PTS.Last());
                                                        SULAP1 = ExtractLineByLocation.Extract(LC_POBS_PTS, pisu3, pfsu3);
                                                    }

                                                    SULap1 = SULAP1.Coordinates.ToList();
                                                    SULap2 = SULAP2.Coordinates.ToList();
                                                }


                                                // Here the other way is PObS2. It is oriented to
                                                // start at the end nearer the followed side's last
                                                // vertex.
                                                List<Coordinate> POBS_PTS3 = PObS2.Coordinates.Distinct().ToList();

                                                if (POBS_PTS.Last().Distance(POBS_PTS3.First()) > POBS_PTS.Last().Distance(POBS_PTS3.Last()))
                                                {
                                                    POBS_PTS3.Reverse();
                                                }

                                                List<Coordinate> lsplinr1 = SULap1;
                                                List<Coordinate> rotOBSint = POBS_PTS3.ToList().GetRange(1, POBS_PTS3.Count - 2);
                                               
                                                List<Coordinate> lsul2 = SULap2.ToList();
                                                lsul2.Reverse();

                                                foreach (Coordinate C1 in rotOBSint.ToList())
                                                {
                                                    lsplinr1.Add(C1);
                                                }
                                                lsplinr1.Add(lsul2[0]);

                                                for (int n = 1; n < lsul2.Count() - 1; n++)
                                                {
                                                    Coordinate[] ac = new DistanceOp(new Point(lsul2[n]), OBJ).NearestPoints();
                                                    lsplinr1.Add(ac[1]);
                                                }

                                                lsplinr1.Add(lsul2.Last());

                                                LSULpara.Add(lsplinr1);
                                            }
                                        }
                                    }
                                }

                                // With two or more tangent points, the path stretch between the
                                // first and last is buffered by 1 and stored in ISUb as area to
                                // cut. Flat end caps stop the cut at the tangent points. Round
                                // joins with 64 segments per quadrant follow bends closely. With
                                // fewer points, this obstacle cuts the path only through the later
                                // subtraction of grown obstacles.
                                if (PCSU.Count > 1)
                                {
                                    LinearLocation ppp1 = LocationIndexOfPoint.IndexOf(SUL, PCSU[0]);
                                    LinearLocation ppp2 = LocationIndexOfPoint.IndexOf(SUL, PCSU.Last());

                                    Geometry PSU = ExtractLineByLocation.Extract(SUL, ppp1, ppp2);

                                    NetTopologySuite.Operation.Buffer.BufferParameters BPAss = new NetTopologySuite.Operation.Buffer.BufferParameters();
                                    {
                                        BPAss.IsSingleSided = false;
                                        BPAss.EndCapStyle = EndCapStyle.Flat;
                                        BPAss.JoinStyle = JoinStyle.Round;
                                        BPAss.QuadrantSegments = 64;
                                    }

                                    Geometry PSUb = PSU.Buffer(1, BPAss);
                                    ISUb.Add(PSUb);

                                }
                            }
                        }

                    }
                    catch
                    {

                    }

                }

                // The path is rebuilt when some stretch was marked for cutting or INTER is set,
                // and passed on unchanged otherwise. The single | evaluates both sides, which
                // gives the same result here as ||.
                if (ISUb.Count > 0 | INTER)
                {
                    Geometry ISUs = null;
                    // All cut buffers of this path are merged by successive Union calls into one
                    // area.
                    if (ISUb.Count > 0)
                    {
                        ISUs = ISUb[0];
                        for (int j = 1; j < ISUb.Count; j++)
                        {
                            ISUs = ISUs.Union(ISUb[j]);
                        }
                    }
                    // Every closed obstacle, grown by AFA, is added to the cut area so the
                    // leftover path also stops at obstacles. The grown outline is rebuilt as a
                    // single-shell polygon. An outline that does not form a valid ring throws, and
                    // that obstacle is skipped by the catch.
                    List<Polygon> Lpols = new List<Polygon>();
                    for (int j = 0; j < LOBS.Count; j++)
                    {
                        try
                        {
                            Polygon OBS = new Polygon(new LinearRing(LOBS[j].ToArray()));
                            Polygon OBSb = new Polygon(new LinearRing(OBS.Buffer(AFA).Coordinates));
                            Lpols.Add(OBSb);
                            if (ISUs != null)
                            {
                                ISUs = ISUs.Union(OBSb);
                            }
                            else
                            {
                                ISUs = OBSb;
                            }

                        }
                        catch
                        {

                        }
                    }

                    MultiPolygon MPols = new MultiPolygon(Lpols.ToArray());

                    // A route that does not touch the cut area, or has none to touch, is passed
                    // on unchanged.
                    if (ISUs != null && SUL.Intersects(ISUs))
                    {
                        // Difference leaves only the parts of the path outside every cut area.
                        // Each part is added as its own piece beside the arcs and sides.
                        Geometry ActSULup = SUL.Difference(ISUs);
                        if (ActSULup != null)
                        {
                            for (int k = 0; k < ActSULup.NumGeometries; k++)
                            {
                                LSULpara.Add(ActSULup.GetGeometryN(k).Coordinates.ToList());
                            }
                        }

                        // If no piece was gathered, nothing is added and this path is absent from
                        // the output.
                        if (LSULpara.Count > 0)
                        {
                            // All pieces go to AGK_JOIN_LINES_2D, and its result goes to
                            // AGK_JOIN_TOL with 1. Every line returned is added, so one path may
                            // come back as several lines.
                            List<List<Coordinate>> SULs0 = AGK_JOIN_LINES_2D(LSULpara);
                            SULs0 = AGK_JOIN_TOL(SULs0, 1);
                            LSULs.AddRange(SULs0);
                        }
                    }
                    else
                    {
                        // Neither the cut buffers nor the grown obstacles touch this path, so it
                        // is passed on as the caller's list.
                        LSULs.Add(LSUL[i]);
                    }
                }
                else
                {
                    LSULs.Add(LSUL[i]);
                }
            }

            LSUL = LSULs;

            // Assigning to LSUL only changes the local parameter. LSULs can hold more or fewer
            // lines than there were input paths.
            return (LSULs, LPLAs);
        }
    }
}

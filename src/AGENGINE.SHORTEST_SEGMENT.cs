/*
 * Finds the shorter way along the boundary LHEAD from the end of LIN1 to either end of LIN2. Small
 * discs around the end points are cut out of the closed boundary, and the remaining parts go
 * through AGE_CONNECT. For each end of LIN2 the shortest resulting piece is kept. The shorter of
 * those two pieces is returned, turned so that it starts on the side of LIN1's end.
 */
using System;
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Linq;

namespace AGE
{
    public partial class AGENGINE
    {
        public static List<NetTopologySuite.Geometries.Coordinate> AGE_GET_SHORTEST_SEGMENT(List<NetTopologySuite.Geometries.Coordinate> LHEAD, List<NetTopologySuite.Geometries.Coordinate> LIN1, List<NetTopologySuite.Geometries.Coordinate> LIN2)
        {

            // Closes LHEAD in place, changing the caller's list, when its ends are more than 0.01
            // apart.
            if (LHEAD.First().Distance(LHEAD.Last()) > 0.01)
            {
                LHEAD.Add(LHEAD.First());
            }

            NetTopologySuite.Geometries.Point P1 = new NetTopologySuite.Geometries.Point(LIN1.Last().X, LIN1.Last().Y);
            // P1 copies only the X and Y of LIN1's end, while P2 and P3 are built from whole
            // coordinates.
            NetTopologySuite.Geometries.Point P2 = new NetTopologySuite.Geometries.Point(LIN2.First());
            NetTopologySuite.Geometries.Point P3 = new NetTopologySuite.Geometries.Point(LIN2.Last());

            NetTopologySuite.Geometries.LineString L1 = new NetTopologySuite.Geometries.LineString(LHEAD.ToArray());

            // These are discs of radius 0.05; cutting two of them out of the ring leaves the arcs
            // between those points, each ending 0.05 short of them.
            NetTopologySuite.Geometries.Geometry B1 = P1.Buffer(0.05);
            NetTopologySuite.Geometries.Geometry B2 = P2.Buffer(0.05);
            NetTopologySuite.Geometries.Geometry B3 = P3.Buffer(0.05);

            List<NetTopologySuite.Geometries.Coordinate> C1F = new List<NetTopologySuite.Geometries.Coordinate>();
            List<NetTopologySuite.Geometries.Coordinate> C2F = new List<NetTopologySuite.Geometries.Coordinate>();
            List<NetTopologySuite.Geometries.Coordinate> CF = new List<NetTopologySuite.Geometries.Coordinate>();


            if (B1 != null)
            {
                NetTopologySuite.Geometries.Geometry GDIF1 = L1.Difference(B1);
                if (GDIF1 != null)
                {
                    // Starting at double.MaxValue lets the first piece set the minimum; if there
                    // is no piece, D1 stays there and the route to LIN2's last point wins below.
                    double D1 = double.MaxValue;
                    NetTopologySuite.Geometries.Geometry G1 = GDIF1.Difference(B2);
                    if (G1 != null)
                    {

                        List<List<NetTopologySuite.Geometries.Coordinate>> L11 = new List<List<NetTopologySuite.Geometries.Coordinate>>();

                        for (int h = 0; h < G1.NumGeometries; h++)
                        {
                            L11.Add(G1.GetGeometryN(h).Coordinates.ToList());
                        }

                        // The list returned by AGE_CONNECT, not the raw parts of G1, is what gets
                        // measured.
                        L11 = AGE_CONNECT(L11, 0.001, Math.PI / 2);

                        foreach (List<NetTopologySuite.Geometries.Coordinate> LR in L11)
                        {

                            NetTopologySuite.Geometries.LineString LRS = new NetTopologySuite.Geometries.LineString(LR.ToArray());
                            // The strict comparison keeps the first of equally short pieces.
                            if (LRS.Length < D1)
                            {
                                D1 = LRS.Length;
                                C1F = LR;
                            }
                        }


                        

                    }

                    double D2 = double.MaxValue;

                    NetTopologySuite.Geometries.Geometry G2 = GDIF1.Difference(B3);
                    if (G2 != null)
                    {

                        List<List<NetTopologySuite.Geometries.Coordinate>> L22 = new List<List<NetTopologySuite.Geometries.Coordinate>>();

                        for (int x = 0; x < G2.NumGeometries; x++)
                        {
                            L22.Add(G2.GetGeometryN(x).Coordinates.ToList());
                        }

                        L22 = AGE_CONNECT(L22, 0.001, Math.PI / 2);

                        foreach (List<NetTopologySuite.Geometries.Coordinate> LR in L22)
                        {

                            NetTopologySuite.Geometries.LineString LRS = new NetTopologySuite.Geometries.LineString(LR.ToArray());
                            if (LRS.Length < D2)
                            {
                                D2 = LRS.Length;
                                C2F = LR;
                            }
                        }




                    }

                    // On equal lengths the route to LIN2's last point is chosen.
                    if (D1 < D2)
                    {
                        CF = C1F;
                    }
                    else
                    {
                        CF = C2F;
                    }
                }
            }


            // Reverses the piece so it begins at the end nearer LIN1's last point; ends 0.05 and
            // 9.8 away from it keep their order.
            if (CF.First().Distance(LIN1.Last()) > CF.Last().Distance(LIN1.Last()))
            {
                CF.Reverse();
            }

            return CF;


        }





    }
}

/*
 * Reshapes an obstacle outline that crosses a boundary line: the outline is cut at its crossing
 * points into two parts, and the part nearer PTLADO is cut back between the points where clearance
 * circles of radius RAIO meet it. Circle centres come from where the outlines of the RAIO buffers
 * of the obstacle and of the boundary cross. Circles are drawn by AGE_CIRCLE and placed on the
 * kept part through AGE_DISTATPOINT and AGE_POINTATDIST. The result pairs the rebuilt outline and
 * its contact circles with the two contact points, farthest first. Every failed check ends in a
 * return of the two lists, which stay empty until the final assembly.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Valid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using Geometry = NetTopologySuite.Geometries.Geometry;
using Point = NetTopologySuite.Geometries.Point;

namespace AGE
{
    public partial class AGENGINE
    {
        
       
            /// <summary>
            /// Returns empty lists unless the obstacle crosses the boundary line at two or more
            /// points, splits into exactly two parts and a clearance circle touches the kept part.
            /// </summary>
            public static ValueTuple<List<List<Coordinate>>,List<Coordinate>> AGE_OBSTACLES_EXTRA(List<Coordinate> COORDS_OBS, List<Coordinate> COORDS_LIN, double RAIO,Coordinate PTLADO)
        {

            // LISTAS PARA RETORNOS
            List<Coordinate> newPointsTouching = new List<Coordinate>();
            List<List<Coordinate>> newObs = new List<List<Coordinate>> { };

            // TESTAR EXISTÊNCIA DE INTERSEÇÃO COM LIMITES => OBSTACULO DENTRO DENTRO DA HORTA
            Polygon POLYBORDER = new Polygon(new LinearRing(COORDS_OBS.ToArray()));
            // The polygon and this line both use the obstacle coordinates as given, so LinearRing
            // needs them closed, with the first point equal to the last. Only the line is tested
            // against the boundary.
            LineString LINEOBS = new LineString((COORDS_OBS.ToArray()));
            LineString LINEBORDER = new LineString(COORDS_LIN.ToArray());
            
            if (LINEOBS.Intersects(LINEBORDER))
            {
                // The intersection may hold points or overlapping pieces. Only the first
                // coordinate of each component is kept, so an overlapping stretch counts as one
                // crossing.
                var ptsInterset = LINEOBS.Intersection(LINEBORDER);
                // The is Geometry checks here and below only reject null results.
                if (ptsInterset is Geometry)
                {
                    List<Coordinate> FinaPointsCoordIntersec = new List<Coordinate>();

                    for (int i = 0; i < ptsInterset.NumGeometries; i++)
                    {
                        if (ptsInterset.GetGeometryN(i).Coordinate is Coordinate)
                        {
                            FinaPointsCoordIntersec.Add(ptsInterset.GetGeometryN(i).Coordinate);
                        }

                    }


                    // With fewer than two crossings the outline cannot be cut into two parts, so
                    // both returned lists stay empty.
                    if (FinaPointsCoordIntersec.Count > 1)
                    {
                        // COORDS_OBS is replaced by the AGE_MUDA_INICIO result for the first
                        // crossing point. The walk below then splits it at the last crossing
                        // point.
                        COORDS_OBS = AGE_MUDA_INICIO(COORDS_OBS,FinaPointsCoordIntersec.First());
                        bool checkMudaInicio = false;
                        List<List<Coordinate>> newObsPart = new List<List<Coordinate>> { };
                        var newList = new List<Coordinate> { COORDS_OBS.First() };
                        // Splits the outline in one pass. Vertices go into newList until the
                        // segment from ip-1 to ip is hit by a short test line at the last crossing
                        // point. That part is then closed at the crossing point and a second part
                        // begins there. Only the first hit splits, because checkMudaInicio then
                        // stays true.
                        for (int ip = 1; ip < COORDS_OBS.Count; ip++)
                        {
                            if (checkMudaInicio == false)
                            {
                                var angInter = angpts(COORDS_OBS[ip - 1], COORDS_OBS[ip]);

                                // The test line runs between the PolarPoints results for the last
                                // crossing point, at angInter plus and minus a quarter turn, with
                                // distance 0.1.
                                var startLine = PolarPoints(FinaPointsCoordIntersec.Last(), angInter + (Math.PI / 2), .1);
                                var endLine = PolarPoints(FinaPointsCoordIntersec.Last(), angInter - (Math.PI / 2), .1);

                                var interCheck = lineIntersect(COORDS_OBS[ip - 1], COORDS_OBS[ip], startLine, endLine, false);
                                // A result whose X equals 0 is taken as no hit.
                                if (interCheck.X != 0)
                                {
                                    newList.Add(COORDS_OBS[ip - 1]);
                                    newList.Add(FinaPointsCoordIntersec.Last());
                                    newObsPart.Add(newList);
                                    newList = new List<Coordinate> { FinaPointsCoordIntersec.Last() };

                                    checkMudaInicio = true;

                                }
                                else { newList.Add(COORDS_OBS[ip - 1]); }
                            } else
                            {
                                newList.Add(COORDS_OBS[ip - 1]);
                            }
                        }

                        // The last vertex is added after the loop because each step adds only
                        // vertex ip-1. Without a hit there is a single part, and the Count check
                        // below skips the rest.
                        newList.Add(COORDS_OBS.Last());
                        newObsPart.Add(newList);

                       

                                if (newObsPart.Count == 2)
                                    {
                                List<List<Coordinate>> newFinalInt = new List<List<Coordinate>>{ };

                            LineString lin1 = new LineString(newObsPart[0].ToArray());
                                    LineString lin2 = new LineString(newObsPart[1].ToArray());

                                    var pt1 = new Point(PTLADO);

                                    // Each part is measured from PTLADO as a line, not by its
                                    // vertices alone.
                                    var check1 = pt1.Distance(lin1);
                                    var check2 = pt1.Distance(lin2);

                                    // After this, newObsPart[0] is the part nearer PTLADO. It is
                                    // the side that gets trimmed, while newObsPart[1] is copied
                                    // whole.
                                    if (check2 < check1)
                                    {
                                        newObsPart.Reverse();
                                    }



                            // Circle centres are taken where the outlines of the two RAIO buffers
                            // cross, so each centre lies about RAIO from both the obstacle and the
                            // boundary.
                            Geometry EXPAND = POLYBORDER.Buffer(RAIO);

                                    if (EXPAND is Geometry)
                                    {


                                        Geometry BUFLINE = LINEBORDER.Buffer(RAIO);
                                        if (BUFLINE is Geometry)
                                        {
                                            // Coordinates holds every vertex of the buffer, so
                                            // this line follows the buffer outline; the same holds
                                            // for BUFLINE.
                                            LineString lineExpand1 = new LineString(EXPAND.Coordinates);
                                            LineString lineExpand2 = new LineString(BUFLINE.Coordinates);

                                            if (lineExpand2.Intersects(lineExpand1))
                                            {
                                                var interLines = lineExpand2.Intersection(lineExpand1);

                                                if (interLines is Geometry)
                                                {
                                                    for (int i = 0; i < interLines.NumGeometries; i++)
                                                    {
                                                        var pt = interLines.GetGeometryN(i).Coordinate;
                                                        if (pt is Coordinate)
                                                        {
                                                            // Repeating the first point closes each circle, so
                                                            // its LineString forms a full loop.
                                                            var pts = AGE_CIRCLE(pt, RAIO, RAIO / 36);
                                                            pts.Add(pts.First());
                                                            newFinalInt.Add(pts);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }

                            var firstLine = new LineString(newObsPart[0].ToArray());

                            List<List<Coordinate>> finalListInt = new List<List<Coordinate>> { };
                            List<double> arrayDists = new List<double> { };

                            foreach (var intLori in newFinalInt)
                            {
                                List<Coordinate> _finalInt = new List<Coordinate>();
                                var hereLine = new LineString(intLori.ToArray());
                                // Only circles within 0.1 of the kept part are candidates.
                                // NearestPoints returns the circle's point first, and that point
                                // is what gets measured on the kept part.
                                if (hereLine.IsWithinDistance(firstLine, .1))
                                {
                                    
                                    var ppairs = new DistanceOp(hereLine, firstLine);
                                    var ppnts = ppairs.NearestPoints();


                                    var dist1 = AGE_DISTATPOINT(newObsPart[0], ppnts[0]);
                                       // The measure must be above 0 and below the part length
                                       // minus 0.01. For a part 20 long, only values between 0 and
                                       // 19.99 pass, so circles at the very ends of the kept part
                                       // are dropped. arrayDists and finalListInt grow together,
                                       // but the later sort breaks their pairing.
                                       if(dist1 > 0 && dist1 < firstLine.Length - 0.01)
   {
                                        arrayDists.Add(AGE_DISTATPOINT(newObsPart[0], ppnts[0]));
                                        finalListInt.Add(intLori);
                                    } 
                                    

                                }
                            }

                            // After sorting, Last and First are the contact points farthest and
                            // nearest along the kept side. If no circle passed the filter, the
                            // empty lists are returned.
                            arrayDists.Sort();
                            if (arrayDists.Count == 0) return new ValueTuple<List<List<Coordinate>>, List<Coordinate>>(newObs, newPointsTouching);
 
                            // With arrayDists of 3.2, 7.5 and 12.0, ptInt1 comes from 12.0 and
                            // ptInt2 from 3.2. A single circle gives both points the same value.
                            var ptInt1 = AGE_POINTATDIST(newObsPart[0], arrayDists.Last());
                            var ptInt2 = AGE_POINTATDIST(newObsPart[0], arrayDists.First());

                            newPointsTouching.Add(ptInt1);
                            newPointsTouching.Add(ptInt2) ;

                            var ptInt1geom = new Point(ptInt1);
                            var ptInt2geom = new Point(ptInt2);

                            var finalFinalInt = new List<List<Coordinate>>{ };
                            // Only circles within 0.1 of a contact point are returned, so the
                            // circle at 7.5 in the example is dropped unless it also lies near one
                            // of them. A circle near both points starts at ptInt2, because that
                            // call runs last.
                            foreach (var intL in finalListInt)
                            {
                                var intL_i = new LineString(intL.ToArray());
                                if (intL_i.IsWithinDistance(ptInt1geom,.1) || intL_i.IsWithinDistance(ptInt2geom, .1))
                                {
                                    var rotatedCircle = intL;
                                    if (intL_i.IsWithinDistance(ptInt1geom, .1)){
                                        rotatedCircle = AGE_MUDA_INICIO(intL,ptInt1);
                                    }
                                    if (intL_i.IsWithinDistance(ptInt2geom, .1))
                                    {
                                        rotatedCircle = AGE_MUDA_INICIO(intL, ptInt2);
                                    }

                                    finalFinalInt.Add(rotatedCircle);
                                }

                            }


                            var finalLine = newObsPart[0];


                            // An X of 0 is treated as no point, and finalLine then stays the whole
                            // kept part.
                            if (ptInt1.X != 0)
                            {
                                finalLine = new List<Coordinate> { ptInt1 };

                                var distX = AGE_DISTATPOINT(newObsPart[0], ptInt1);
                                bool checkSave = false;
                                // The tail starts at ptInt1 and copies the vertices lying beyond
                                // it.
                                for (int iii = 0; iii < newObsPart[0].Count; iii++)
                                {
                                    
                                    // Once one vertex lies beyond distX, checkSave makes every
                                    // later vertex be copied, even if its AGE_DISTATPOINT value is
                                    // smaller.
                                    if (checkSave)
                                    {
                                        finalLine.Add(newObsPart[0][iii]);
                                    } else
                                    {
                                        if (AGE_DISTATPOINT(newObsPart[0], newObsPart[0][iii]) > distX)
                                        {
                                            checkSave = true;
                                            finalLine.Add(newObsPart[0][iii]);
                                        }
                                    }
                                }
                            }


                            // finalLine2 is the head of the kept part: the vertices before ptInt2,
                            // then ptInt2 itself, after which the loop stops. In the example,
                            // vertices below 3.2 are kept and the stretch from 3.2 to 12.0 is left
                            // out.
                            var finalLine2 = newObsPart[0];

                            if (ptInt2.X != 0)
                            {
                                finalLine2 = new List<Coordinate> { };

                                var distX = AGE_DISTATPOINT(newObsPart[0], ptInt2);
                                for (int iii = 0; iii < newObsPart[0].Count; iii++)
                                {

                                    if (AGE_DISTATPOINT(newObsPart[0], newObsPart[0][iii]) < distX)
                                    {
                                        finalLine2.Add(newObsPart[0][iii]);

                                    }
                                    else
                                    {
                                        finalLine2.Add(ptInt2);
                                        break;
                                    }                                    

                                }
                            }



                            // The rebuilt outline runs from ptInt1 along the rest of the kept
                            // part, through the other part whole, and back along the head of the
                            // kept part to ptInt2. This removes the stretch between the two
                            // contact points. It works in either part order because the two parts
                            // meet at the crossing points.
                            var finalOBSNEW = new List<Coordinate>{};
                            finalOBSNEW.AddRange(finalLine);
                            finalOBSNEW.AddRange(newObsPart[1]);
                            finalOBSNEW.AddRange(finalLine2);


                            // The rebuilt outline always comes first in newObs, followed by the
                            // circles restarted at the contact points.
                            newObs = new List<List<Coordinate>>{ finalOBSNEW };
                            if (finalFinalInt.Count > 0) { newObs.AddRange(finalFinalInt); }
                        }




                    }





                }
            }






            return new ValueTuple<List<List<Coordinate>>, List<Coordinate>>(newObs, newPointsTouching);
        }
    }
}

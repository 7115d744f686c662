using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Distance along COORDS from its start to the foot of PT, which must lie within 0.05 of the path.
        /// Otherwise the full length is returned, and 0 for fewer than two points.
        /// </summary>
        public static double AGE_DISTATPOINT(List<NetTopologySuite.Geometries.Coordinate> COORDS, NetTopologySuite.Geometries.Coordinate PT)
        {
            double R = 0;
            if (COORDS.Count > 1)
            {
                for (int i = 1; i < COORDS.Count; i++)
                {
                    NetTopologySuite.Geometries.Coordinate P1 = COORDS[i - 1];
                    NetTopologySuite.Geometries.Coordinate P2 = COORDS[i];


                    double dist = P1.Distance(P2);
                    double ang = angpts(P1, P2);

                    // A 0.1-long probe through PT, square to the segment, is tested against it to
                    // find the segment PT lies on.
                    NetTopologySuite.Geometries.Coordinate PT1 = PolarPoint(PT, ang + Math.PI / 2, 0.05);
                    NetTopologySuite.Geometries.Coordinate PT2 = PolarPoint(PT, ang - Math.PI / 2, 0.05);

                    (bool fInter, NetTopologySuite.Geometries.Coordinate pInter) = AGE_LINES_INTERSECTION(P1, P2, PT1, PT2);
                    if (fInter)
                    {
                        dist = P1.Distance(pInter);
                        R = R + dist;
                        break;
                    }
                    else
                    {
                        R = R + dist;
                    }

                }
            }
            return R;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Point DIST along COORDS from its start. Returns (0, 0), which callers test via X, for
        /// fewer than two points or DIST past the length.
        /// </summary>
        public static NetTopologySuite.Geometries.Coordinate AGE_POINTATDIST(List<NetTopologySuite.Geometries.Coordinate> COORDS, double DIST)
        {
            NetTopologySuite.Geometries.Coordinate R = new NetTopologySuite.Geometries.Coordinate(0, 0);
            if (COORDS.Count > 1 && new NetTopologySuite.Geometries.LineString(COORDS.ToArray()).Length >= DIST)
            {
                double Cum = 0;
                for (int i = 1; i < COORDS.Count; i++)
                {
                    NetTopologySuite.Geometries.Coordinate P1 = COORDS[i - 1];
                    NetTopologySuite.Geometries.Coordinate P2 = COORDS[i];



                    double dist = P1.Distance(P2);
                    // Strict comparison: a DIST ending exactly on an inner vertex is placed at the
                    // start of the next segment; one at the end of the line is placed on the last.
                    if (Cum + dist > DIST || i == COORDS.Count - 1)
                    {
                        double ang = angpts(P1, P2);
                        R = PolarPoint(P1, ang, DIST - Cum);

                        break;
                    }
                    Cum += dist;

                }
            }
            return R;
        }
    }
}

/*
 * Returns a closed ring of points on the circle of radius R around C, spaced roughly E apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace AGE
{
    public partial class AGENGINE
    {
        public static List<NetTopologySuite.Geometries.Coordinate> AGE_CIRCLE(NetTopologySuite.Geometries.Coordinate C, double R, double E)
        {
            List<NetTopologySuite.Geometries.Coordinate> R1 = new List<NetTopologySuite.Geometries.Coordinate>();

            // The step angle comes from E, then π is split into a whole number of steps: R=10, E=2
            // gives a≈0.199, co=15, a=π/15, so 30 points.
            double a = 2 * Math.Atan(E / 2 / R);
            double co = Math.Truncate(Math.PI / a);
            a = Math.PI / co;
            double ang= 0;
            for (int x = 0; x < co*2; x++)
            {
                ang +=a;
                R1.Add(PolarPoints(C, ang, R));
            }
            R1.Add(R1.First());
            return R1;
        }
    }
}

// Stand-in for Tecgraf.FieldData (outside code, not served by any registry): the field point,
// its conversion to NetTopologySuite coordinates, and the UTM zone of a longitude/latitude.
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Tecgraf.FieldData
{
    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point() { }
        public Point(double x, double y) { X = x; Y = y; }
    }

    public static class CoordinateSystemConversion
    {
        /// <summary>UTM zone number (1-60) and hemisphere letter ("N" or "S"), as in "23S".</summary>
        public static void FindUTMZone(double lon, double lat, out int zone, out string band)
        {
            zone = (int)Math.Floor((lon + 180.0) / 6.0) % 60 + 1;
            band = lat < 0 ? "S" : "N";
        }
    }
}

namespace Tecgraf.GeoAPI
{
    public static class PointExtensions
    {
        /// <summary>Field limits are stored open; the list returned is a closed ring.</summary>
        public static List<Coordinate> ToCoordinateList_NTS(this List<Tecgraf.FieldData.Point> pts)
        {
            var ret = new List<Coordinate>();
            foreach (var p in pts) ret.Add(new Coordinate(p.X, p.Y));
            if (ret.Count > 2 && !ret[0].Equals2D(ret[ret.Count - 1])) ret.Add(ret[0].Copy());
            return ret;
        }
    }
}

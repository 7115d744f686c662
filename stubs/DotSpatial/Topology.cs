// Stand-in for DotSpatial.Topology (DotSpatial 1.x, outside code that no registry here serves):
// only the coordinate and geometry members the library calls. Each geometry wraps a
// NetTopologySuite geometry, which does the real work (area, validity, buffer, overlays, predicates).
using System.Collections.Generic;
using System.Linq;
using NTS = NetTopologySuite.Geometries;

namespace DotSpatial.Topology
{
    /// <summary>
    /// DotSpatial's Coordinate also has a two-value constructor, which this stub lacks; here only a
    /// NaN Z makes ToNts build a two-dimensional coordinate.
    /// </summary>
    public class Coordinate
    {
        public double X, Y, Z;

        public Coordinate(double x, double y, double z) { X = x; Y = y; Z = z; }

        internal NTS.Coordinate ToNts() => double.IsNaN(Z) ? new NTS.Coordinate(X, Y) : new NTS.CoordinateZ(X, Y, Z);
    }

    public interface IBasicGeometry
    {
        IList<Coordinate> Coordinates { get; }
    }

    public interface IGeometry : IBasicGeometry
    {
        double Area { get; }
        bool IsValid { get; }
        int NumGeometries { get; }
        IGeometry Buffer(double distance);
        IGeometry Intersection(IGeometry other);
        IGeometry Difference(IGeometry other);
        bool Intersects(IGeometry other);
        bool Overlaps(IGeometry other);
        IGeometry GetGeometryN(int n);
        IBasicGeometry GetBasicGeometryN(int n);
    }

    public class Geometry : IGeometry
    {
        internal readonly NTS.Geometry Nts;
        internal static readonly NTS.GeometryFactory FACTORY = NTS.GeometryFactory.Default;

        internal Geometry(NTS.Geometry g) { Nts = g; }

        internal static NTS.Geometry Of(IBasicGeometry g) => ((Geometry)g).Nts;
        internal static NTS.Coordinate[] Of(IEnumerable<Coordinate> cs) => cs.Select(c => c.ToNts()).ToArray();

        public IList<Coordinate> Coordinates => Nts.Coordinates.Select(c => new Coordinate(c.X, c.Y, c.Z)).ToList();
        public double Area => Nts.Area;
        public bool IsValid => Nts.IsValid;
        public int NumGeometries => Nts.NumGeometries;
        public IGeometry Buffer(double distance) => new Geometry(Nts.Buffer(distance));
        public IGeometry Intersection(IGeometry other) => new Geometry(Nts.Intersection(Of(other)));
        public IGeometry Difference(IGeometry other) => new Geometry(Nts.Difference(Of(other)));
        public bool Intersects(IGeometry other) => Nts.Intersects(Of(other));
        public bool Overlaps(IGeometry other) => Nts.Overlaps(Of(other));
        public IGeometry GetGeometryN(int n) => new Geometry(Nts.GetGeometryN(n));
        public IBasicGeometry GetBasicGeometryN(int n) => GetGeometryN(n);
    }

    public class Point : Geometry
    {
        public Point(Coordinate c) : base(FACTORY.CreatePoint(c.ToNts())) { }
    }

    public class LinearRing : Geometry
    {
        public LinearRing(Coordinate[] coordinates) : base(FACTORY.CreateLinearRing(Of(coordinates))) { }
    }

    public class Polygon : Geometry
    {
        public Polygon(LinearRing shell) : base(FACTORY.CreatePolygon((NTS.LinearRing)shell.Nts)) { }
    }

    public class MultiPolygon : Geometry
    {
        public MultiPolygon(Polygon[] polygons) : base(FACTORY.CreateMultiPolygon(polygons.Select(p => (NTS.Polygon)p.Nts).ToArray())) { }
    }
}

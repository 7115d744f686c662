// Stand-in for DotSpatial.Topology (outside code; the registry does not serve it), with only the
// members that AGEngine.24.cs uses: a point geometry built from an X, Y, Z coordinate.
namespace DotSpatial.Topology
{
    public interface IBasicGeometry { }

    public class Coordinate
    {
        public double X, Y, Z;
        public Coordinate(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    public class Point : IBasicGeometry
    {
        public Point(Coordinate coordinate) { Coordinate = coordinate; }
        public Coordinate Coordinate { get; }
    }
}

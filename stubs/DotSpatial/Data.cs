// Stand-in for DotSpatial.Data (outside code; the registry does not serve it), with only the members
// that AGEngine.24.cs uses to write a point shapefile. SaveAs writes the .shp/.shx/.dbf through
// NetTopologySuite.IO.Esri.Shapefile.
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using NTS = NetTopologySuite.Geometries;

namespace DotSpatial.Data
{
    public enum FeatureType { Point }

    public enum CoordinateType { Regular, Z }

    public interface IFeature
    {
        DotSpatial.Topology.IBasicGeometry BasicGeometry { get; }
    }

    public class Feature : IFeature
    {
        public Feature(DotSpatial.Topology.IBasicGeometry geometry) { BasicGeometry = geometry; }
        public DotSpatial.Topology.IBasicGeometry BasicGeometry { get; }
    }

    public interface IFeatureSet
    {
        CoordinateType CoordinateType { get; set; }
        IFeature AddFeature(IFeature feature);
        void SaveAs(string fileName, bool overwrite);
    }

    public class FeatureSet : IFeatureSet
    {
        readonly FeatureType featureType;
        readonly List<IFeature> features = new List<IFeature>();

        public FeatureSet(FeatureType featureType) { this.featureType = featureType; }

        public CoordinateType CoordinateType { get; set; }

        public IFeature AddFeature(IFeature feature)
        {
            features.Add(feature);
            return feature;
        }

        /// <summary>Writes the points, as shape type 11 (PointZ, named PointZM here) when CoordinateType is Z, with an FID column.</summary>
        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName)) throw new IOException("File exists: " + fileName);
            var options = new ShapefileWriterOptions(CoordinateType == CoordinateType.Z ? ShapeType.PointZM : ShapeType.Point);
            options.AddNumericInt32Field("FID");
            using (var writer = Shapefile.OpenWrite(fileName, options))
            {
                for (int i = 0; i < features.Count; i++)
                {
                    var c = ((DotSpatial.Topology.Point)features[i].BasicGeometry).Coordinate;
                    writer.Geometry = new NTS.Point(CoordinateType == CoordinateType.Z ? new NTS.CoordinateZ(c.X, c.Y, c.Z) : new NTS.Coordinate(c.X, c.Y));
                    writer.Fields["FID"].Value = i;
                    writer.Write();
                }
            }
        }
    }
}

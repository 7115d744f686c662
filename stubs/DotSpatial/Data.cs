// Stand-in for DotSpatial.Data (DotSpatial 1.x, outside code that no registry here serves): only
// the feature-set members the library calls. Shapefiles are read and written through
// NetTopologySuite.IO.Esri.Shapefile; the attribute table is a System.Data.DataTable with one row
// per feature, as in DotSpatial.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using DotSpatial.Topology;

namespace DotSpatial.Data
{
    public enum FeatureType { Unspecified, Point, Line, Polygon, MultiPoint }

    public enum CoordinateType { Regular, M, Z }

    public interface IFeature
    {
        IList<Coordinate> Coordinates { get; }
        IFeature Centroid();
    }

    public class Feature : IFeature
    {
        internal readonly IBasicGeometry Geometry;

        public Feature(IBasicGeometry geometry) { Geometry = geometry; }

        public IList<Coordinate> Coordinates => Geometry.Coordinates;

        public IFeature Centroid() => new Feature(new Topology.Geometry(Topology.Geometry.Of(Geometry).Centroid));
    }

    public interface IFeatureSet
    {
        FeatureType FeatureType { get; }
        CoordinateType CoordinateType { get; set; }
        DataTable DataTable { get; }
        IList<IFeature> Features { get; }
        IFeature AddFeature(IBasicGeometry geometry);
        IFeature AddFeature(IFeature feature);
        void SaveAs(string fileName, bool overwrite);
    }

    public class FeatureSet : IFeatureSet
    {
        public FeatureType FeatureType { get; private set; }
        public CoordinateType CoordinateType { get; set; }
        public DataTable DataTable { get; } = new DataTable();
        public IList<IFeature> Features { get; } = new List<IFeature>();

        public FeatureSet(FeatureType featureType) { FeatureType = featureType; }

        /// <summary>Reads a shapefile (.shp with its .shx and .dbf) into features and attribute rows.</summary>
        public static IFeatureSet Open(string fileName)
        {
            // Only shapefiles are read here, through NetTopologySuite, while DotSpatial's
            // FeatureSet.Open also opens its other vector formats through its data manager.
            using (var reader = Shapefile.OpenRead(fileName))
            {
                var set = new FeatureSet(FEATURETYPE(Shapefile.GetShapeType(fileName)));
                for (int i = 0; i < reader.Fields.Count; i++)
                    set.DataTable.Columns.Add(reader.Fields[i].Name, DATATYPE(reader.Fields[i]));
                while (reader.Read())
                {
                    set.Features.Add(new Feature(new Topology.Geometry(reader.Geometry)));
                    set.DataTable.Rows.Add(reader.Fields.GetValues().Select(v => v ?? DBNull.Value).ToArray());
                }
                return set;
            }
        }

        public IFeature AddFeature(IBasicGeometry geometry) => AddFeature(new Feature(geometry));

        public IFeature AddFeature(IFeature feature)
        {
            Features.Add(feature);
            DataTable.Rows.Add(DataTable.NewRow());
            return feature;
        }

        /// <summary>
        /// Writes the features and their attribute rows as a shapefile. A table without columns is
        /// written with a single FID column, as DotSpatial does.
        /// </summary>
        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName)) throw new IOException(fileName + " already exists");
            var fields = DataTable.Columns.Cast<DataColumn>().Select(c => DbfField.Create(c.ColumnName, c.DataType)).ToList();
            if (fields.Count == 0) fields.Add(new DbfNumericInt32Field("FID"));
            var options = new ShapefileWriterOptions(SHAPETYPE(), fields.ToArray());
            using (var writer = Shapefile.OpenWrite(fileName, options))
            {
                for (int i = 0; i < Features.Count; i++)
                {
                    writer.Geometry = Topology.Geometry.Of(((Feature)Features[i]).Geometry);
                    for (int c = 0; c < fields.Count; c++)
                    {
                        object v = DataTable.Columns.Count == 0 ? i : DataTable.Rows[i][c];
                        writer.Fields[c].Value = v == DBNull.Value ? null : v;
                    }
                    writer.Write();
                }
            }
        }

        ShapeType SHAPETYPE()
        {
            bool z = CoordinateType == CoordinateType.Z;
            switch (FeatureType)
            {
                case FeatureType.Point: return z ? ShapeType.PointZM : ShapeType.Point;
                case FeatureType.MultiPoint: return z ? ShapeType.MultiPointZM : ShapeType.MultiPoint;
                case FeatureType.Line: return z ? ShapeType.PolyLineZM : ShapeType.PolyLine;
                default: return z ? ShapeType.PolygonZM : ShapeType.Polygon;
            }
        }

        static FeatureType FEATURETYPE(ShapeType t)
        {
            switch (t)
            {
                case ShapeType.Point: case ShapeType.PointM: case ShapeType.PointZM: return FeatureType.Point;
                case ShapeType.MultiPoint: case ShapeType.MultiPointM: case ShapeType.MultiPointZM: return FeatureType.MultiPoint;
                case ShapeType.PolyLine: case ShapeType.PolyLineM: case ShapeType.PolyLineZM: return FeatureType.Line;
                case ShapeType.Polygon: case ShapeType.PolygonM: case ShapeType.PolygonZM: return FeatureType.Polygon;
                default: return FeatureType.Unspecified;
            }
        }

        static Type DATATYPE(DbfField f)
        {
            if (f is DbfCharacterField) return typeof(string);
            if (f is DbfDateField) return typeof(DateTime);
            if (f is DbfLogicalField) return typeof(bool);
            if (f is DbfNumericInt32Field) return typeof(int);
            if (f is DbfNumericInt64Field) return typeof(long);
            return typeof(double);
        }
    }
}

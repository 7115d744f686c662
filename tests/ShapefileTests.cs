/*
 * Writes shapefiles with the NetTopologySuite Esri writer to check the engine's loader, and reads
 * back the coverage output with the same library. SQ builds an axis-aligned square as a closed
 * five-point polygon. DSQ turns the same ring into DotSpatial coordinates with Z set to 0, the
 * form AGE_COVEREDAREA takes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AGE;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;
using DS = DotSpatial.Topology;

[Collection("AGE")]
public class ShapefileTests
{
    /// <summary>
    /// For x0 &lt; x1 and y0 &lt; y1 the ring runs clockwise, the orientation shapefiles use for
    /// outer rings.
    /// </summary>
    static Polygon SQ(double x0, double y0, double x1, double y1) => new GeometryFactory().CreatePolygon(new[] {
        new Coordinate(x0, y0), new Coordinate(x0, y1), new Coordinate(x1, y1), new Coordinate(x1, y0), new Coordinate(x0, y0) });

    static List<DS.Coordinate> DSQ(double x0, double y0, double x1, double y1) => SQ(x0, y0, x1, y1).Coordinates.Select(c => new DS.Coordinate(c.X, c.Y, 0)).ToList();

    [Fact]
    public void AGE_LOAD_SHP_reads_type_fields_coordinates_rows_and_centroids()
    {
        string shp = Path.GetFullPath("talhoes.shp");
        Shapefile.WriteAllFeatures(new[] {
            new Feature(SQ(0, 0, 10, 10), new AttributesTable { { "NOME", "a" } }),
            new Feature(SQ(20, 0, 30, 10), new AttributesTable { { "NOME", "b" } }) }, shp);

        var (tipo, headers, coords, datas, cents) = AGENGINE.AGE_LOAD_SHP(shp);

        Assert.Equal("Polygon", tipo);
        // The single attribute field is reported as its name paired with its .NET type name.
        Assert.Equal(new[] { "NOME", "System.String" }, headers.Single());
        Assert.Equal(new[] { 5, 5 }, coords.Select(c => c.Count));
        Assert.Equal(100, new Polygon(new LinearRing(coords[0].ToArray())).Area, 6);
        Assert.Equal(new[] { "a", "b" }, datas.Select(d => d.Single()));
        // Centroids of the two squares are their centres, (5, 5) and (25, 5).
        Assert.Equal(new[] { new Coordinate(5, 5), new Coordinate(25, 5) }, cents);
        // For a path with no file, the type comes back as the text NULL instead of an exception.
        Assert.Equal("NULL", AGENGINE.AGE_LOAD_SHP("missing.shp").Item1);
    }

    [Fact]
    public void AGE_COVEREDAREA_writes_applied_unapplied_overlap_and_outside_shapefiles()
    {
        // Field 100 x 100; pass A covers x 0-60, pass B x 40-90 and 10 m past the top edge.
        var r = AGENGINE.AGE_COVEREDAREA(new List<List<DS.Coordinate>> { DSQ(0, 0, 100, 100) },
            new List<List<DS.Coordinate>> { DSQ(0, 0, 60, 100), DSQ(40, 0, 90, 110) },
            new List<string> { "APP", "NAPP", "OVL", "OUT" });

        Assert.Equal(0.7, r.Item2, 6);   // covered once: 0-40 and 60-90
        Assert.Equal(0.2, r.Item4, 6);   // overlap 40-60
        Assert.Equal(0.1, r.Item6, 6);   // not applied 90-100
        Assert.Equal(0.05, r.Item8, 6);  // outside the field
        var areas = new[] { "APP", "NAPP", "OVL", "OUT" }.Select(n =>
            Shapefile.ReadAllGeometries("c:/tecgraf/agrocad/data/" + n + ".shp").Sum(g => g.Area)).ToArray();
        // 11000 equals the two passes inside the field added together (6000 + 5000). 1000 is the
        // 10 by 100 strip left unapplied, 2000 is the 20 by 100 overlap, and 500 is the 50 by 10
        // part past the top edge.
        Assert.Equal(new[] { 11000.0, 1000, 2000, 500 }, areas.Select(a => System.Math.Round(a, 6)));
        Assert.Equal(2000, r.Item3.Geometries.Sum(g => g.Area), 6);

        // A third pass x 50-100: covered once are only 0-40 (A) and 90-100 (C).
        r = AGENGINE.AGE_COVEREDAREA(new List<List<DS.Coordinate>> { DSQ(0, 0, 100, 100) },
            new List<List<DS.Coordinate>> { DSQ(0, 0, 60, 100), DSQ(40, 0, 90, 100), DSQ(50, 0, 100, 100) },
            new List<string> { "APP", "NAPP", "OVL", "OUT" });
        // Covered once is now 0-40 (4000) plus 90-100 (1000), which is 5000 of the 10000 field,
        // giving 0.5.
        Assert.Equal(0.5, r.Item2, 6);
    }
}

/*
 * Calls AGENGINE geometry routines directly on small hand-built shapes and compares the results
 * with values worked out by hand: duplicate flags, pivot circles, an arc cut into steps, strip
 * subdivision, island netting, terrain triangulation with interpolation, and triangle slope. SQ
 * and L build the inputs, and rounding to a few decimals absorbs floating-point noise.
 * AGE_TERRAIN_POINTS is static state that the DTM test sets before calling AGE_DTM_CREATE and then
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection run one at a time, which these need because they share
/// AGENGINE's static fields.
/// </summary>
[Collection("AGE")]
public class FieldLayoutTests
{
    /// <summary>
    /// The ring is closed by repeating its first point, and it runs counter-clockwise when x1 &gt;
    /// x0 and y1 &gt; y0.
    /// </summary>
    static List<Coordinate> SQ(double x0, double y0, double x1, double y1) => new List<Coordinate> {
        new Coordinate(x0, y0), new Coordinate(x1, y0), new Coordinate(x1, y1), new Coordinate(x0, y1), new Coordinate(x0, y0) };

    /// <summary>
    /// Pairs the flat list into points, so L(0, 0, 10, 0) gives (0,0) and (10,0). An odd trailing
    /// value is dropped by the integer division.
    /// </summary>
    static List<Coordinate> L(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new Coordinate(xy[2 * i], xy[2 * i + 1])).ToList();

    [Fact]
    public void AGE_REMOVE_DUPLICATES_flags_close_points_covered_lines_and_covered_polygons()
    {
        // The first two points lie 0.01 apart, the second line runs 0.05 from the first, and the
        // small square sits inside the large one. Only the close point, the covered line and the
        // covered square are flagged.
        var r = AGENGINE.AGE_REMOVE_DUPLICATES(1, L(0, 0, 0, 0.01, 5, 5),
            new List<List<Coordinate>> { L(0, 0, 200, 0), L(0, 0.05, 100, 0.05), L(0, 50, 100, 50) },
            new List<List<Coordinate>> { SQ(0, 0, 12, 12), SQ(1, 1, 11, 11) }, 0.1, 0.1, 0.5, 0, 0);

        Assert.Equal(new[] { true, false, false }, r.Item1);
        Assert.Equal(new[] { false, true, false }, r.Item2);
        Assert.Equal(new[] { false, true }, r.Item3);
    }

    [Fact]
    public void AGE_PIVOT_by_centre_gives_circles_between_hole_and_edge_and_the_annulus()
    {
        // Circles are spaced 10 apart from the hole radius 50 to the edge radius 100, excluding
        // both, which gives 60, 70, 80 and 90. The annulus's single ring reaches X 100.
        var (lines, area) = AGENGINE.AGE_PIVOT("C", new Coordinate(0, 0), 100, 50, 10, 2, 0, false, 0, 0, 0);

        Assert.Equal(new[] { 60.0, 70, 80, 90 }, lines.Select(c => Math.Round(c[0].Distance(new Coordinate(0, 0)), 6)));
        var ring = Assert.Single(area);
        Assert.Equal(100, ring.Max(c => c.X), 6);
    }

    [Fact]
    public void AGE_POLY2SEGS_joins_a_line_and_an_arc_cut_into_steps()
    {
        // The arc about (10,10) with radius 10 runs from (10,0) to (20,10).
        var arc = new AGENGINE.AGE_GEOMETRY { TIPO = "A", CENTRO = new Coordinate(10, 10), RAIO = 10, ANGINI = -Math.PI / 2, ANGFIN = 0 };
        var line = new AGENGINE.AGE_GEOMETRY { COORDS = L(0, 0, 10, 0) };

        var r = AGENGINE.AGE_POLY2SEGS(new List<AGENGINE.AGE_GEOMETRY> { line, arc }, 0.4, 0);

        // The line's end (10,0) is the arc's start and appears once. The middle points sit at -60°
        // and -30°: 10 + 10·sin 30° = 15 and 10 - 10·cos 30° = 1.3397.
        Assert.Equal(L(0, 0, 10, 0, 15, 1.3397, 18.6603, 5, 20, 10), r.Select(c => new Coordinate(Math.Round(c.X, 4), Math.Round(c.Y, 4))));
    }

    [Fact]
    public void AGE_SUBDIVIDE_FIELD_cuts_strips_of_the_target_area_and_AGE_SUBTRACT_ISLANDS_nets_them_out()
    {
        var strips = AGENGINE.AGE_SUBDIVIDE_FIELD(SQ(0, 0, 1000, 1000), new Coordinate(0, 0), new Coordinate(1000, 0), 10, false, 0);

        // The square is 1 000 000 m², which is 100 ha, so a 10 ha target cuts ten strips. Dividing
        // by 10000 converts m² to ha.
        Assert.Equal(Enumerable.Repeat(10.0, 10), strips.Select(s => Math.Round(new Polygon(new LinearRing(s.ToArray())).Area / 10000, 1)));

        // The net area is 10000 - 100 = 9900 and the island area is 100.
        Assert.Equal((9900.0, 100.0), AGENGINE.AGE_SUBTRACT_ISLANDS(SQ(0, 0, 100, 100), new List<List<Coordinate>> { SQ(10, 10, 20, 20) }));
    }

    [Fact]
    public void AGE_DTM_CREATE_triangulates_the_points_and_AGE_DTM_ELE_FROM_PT_interpolates()
    {
        // The last two points share XY (10,10). The count of 4 afterwards shows that
        // AGE_DTM_CREATE drops one of them from the list itself.
        AGENGINE.AGE_TERRAIN_POINTS = new List<CoordinateZ> { new CoordinateZ(0, 0, 10), new CoordinateZ(10, 0, 20), new CoordinateZ(0, 10, 10), new CoordinateZ(10, 10, 20), new CoordinateZ(10, 10, 25) };

        Assert.Equal(2, AGENGINE.AGE_DTM_CREATE(false).Count);
        Assert.Equal(4, AGENGINE.AGE_TERRAIN_POINTS.Count);
        Assert.Equal(15, AGENGINE.AGE_DTM_ELE_FROM_PT(new Coordinate(5, 5)), 6);
        // (50,5) lies outside every triangle and reads 0.
        Assert.Equal(0, AGENGINE.AGE_DTM_ELE_FROM_PT(new Coordinate(50, 5)));
    }

    [Fact]
    public void AGE_DTM_TRIANGLE_NATURAL_SLOPE_runs_square_to_a_level_top_edge()
    {
        // Z = 10 - Y: the highest and middle vertices share Z 10, the slope falls 100 % toward +Y.
        var s = AGENGINE.AGE_DTM_TRIANGLE_NATURAL_SLOPE(NetTopologySuite.Triangulate.Tri.Tri.Create(new CoordinateZ(0, 0, 10), new CoordinateZ(10, 0, 10), new CoordinateZ(0, 10, 0)));
        Assert.Equal(Math.PI / 2, s.NIA, 6);
        // Z drops 10 over 10 in Y, which is 100 %, and PC gives it negative.
        Assert.Equal(-100, s.PC, 6);
    }
}

/*
 * Short xUnit cases for the AGENGINE line, turn, tie, bearing, vertex-table, simplification and
 * contour functions, each run on a few hand-made coordinates. C, L and S build points and lists
 * and print results rounded to two decimals, so most checks compare text. The contour test builds
 * an 11 x 11 grid whose height depends on X only, so every level should come out as one straight
 * north-south line. It runs that grid through both the grid contouring and the triangle
 * contouring. Being in the "AGE" collection, these tests share the layout fixture and do not run
 * in parallel with the other classes in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Tri;
using Xunit;

// Cases of the line, turn and survey functions, one short test each.
[Collection("AGE")]
public class LineCaseTests
{
    static Coordinate C(double x, double y) => new Coordinate(x, y);
    /// <summary>
    /// Values are read as x, y pairs, and an odd last value is dropped.
    /// </summary>
    static List<Coordinate> L(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => C(xy[2 * i], xy[2 * i + 1])).ToList();
    static string S(IEnumerable<Coordinate> l) => string.Join(" ", l.Select(c => $"({Math.Round(c.X, 2)},{Math.Round(c.Y, 2)})"));

    [Fact]
    public void REFUELPTS_keeps_the_stop_at_the_end_of_a_line()
    {
        // A 1000 m line with a 500 m spacing gives stops at its start, its middle and its end.
        var r = AGENGINE.AGE_REFUELPTS(new List<List<Coordinate>> { L(500000, 7500000, 501000, 7500000) }, new List<List<Coordinate>>(), 500, 80);
        Assert.Equal("(500000,7500000) (500500,7500000) (501000,7500000)", S(r));
    }

    [Fact]
    public void JOIN_LINES_CREATIVE_returns_the_lines_by_end_X()
    {
        // The lines go in with the larger X first, and the result is ordered by X.
        var r = AGENGINE.AGK_JOIN_LINES_CREATIVE(new List<List<Coordinate>> { L(20, 0, 30, 0), L(0, 0, 10, 0) });
        Assert.Equal(new[] { "(0,0) (10,0)", "(20,0) (30,0)" }, r.Select(S));
    }

    [Fact]
    public void REORDER_SEGMENTS_orders_every_segment_from_PINI()
    {
        // The first two segments point towards -X and come back reversed. Each segment then runs
        // from the end nearest the previous one, starting at PINI (0, 0).
        var r = AGENGINE.AGE_REORDER_SEGMENTS(new List<List<Coordinate>> { L(10, 0, 0, 0), L(20, 5, 10, 5), L(20, 10, 30, 10) }, C(0, 0));
        Assert.Equal(new[] { "(0,0) (10,0)", "(10,5) (20,5)", "(20,10) (30,10)" }, r.Item1.Select(S));
        Assert.Equal("(0,0) (10,0) (10,5) (20,5) (20,10) (30,10)", S(r.Item2));
    }

    [Fact]
    public void CONNECT_POINTS_joins_each_point_to_its_nearest_free_point()
    {
        // From (0,0) the nearest free point is (1,0), then (10,0), then (11,0), which is not the
        // input order.
        Assert.Equal("(0,0) (1,0) (10,0) (11,0)", S(AGENGINE.AGE_CONNECT_POINTS(L(0, 0, 10, 0, 1, 0, 11, 0))));
    }

    [Fact]
    public void STRETCH_LINE_returns_the_stretched_line()
    {
        // The line grows by 2 at each end.
        Assert.Equal("(-2,0) (12,0)", S(AGENGINE.AGE_STRETCH_LINE(L(0, 0, 10, 0), 2, C(0, 0))));
    }

    [Fact]
    public void BREAK_BYVERTICES_and_BYDIST_give_whole_pieces()
    {
        var line = Enumerable.Range(0, 10).Select(i => C(i, 0)).ToList();
        // Each piece of 4 vertices shares its end vertex with the next, so ten vertices give 0-3,
        // 3-6 and 6-9.
        Assert.Equal(new[] { "0-3", "3-6", "6-9" }, AGENGINE.AGE_BREAK_BYVERTICES(line, 4).Select(p => p[0].X + "-" + p.Last().X));
        Assert.Equal(new[] { "(0,0) (5,0)" }, AGENGINE.AGE_BREAK_BYDIST(L(0, 0, 5, 0), 10).Select(S));
    }

    [Fact]
    public void OFFSET_gives_the_mitred_offset_line()
    {
        // The offset is 10 to the left: y 1010 along the eastward leg and x 1090 along the
        // northward one, meeting at the mitred corner (1090, 1010).
        var r = AGENGINE.AGE_OFFSET(L(1000, 1000, 1100, 1000, 1100, 1100), 10);
        Assert.Equal("(1000,1010) (1090,1010) (1090,1100)", S(r.LIREC));
    }

    [Fact]
    public void TURN_uses_the_fallback_when_the_ray_misses()
    {
        var c1 = L(10, 10, 10, 90); var c2 = L(20, 90, 20, 10);
        var r = AGENGINE.AGE_TURN(c1, c2, c1, c2, L(0, 0, 100, 0, 100, 100, 0, 100), 5);
        // With BEst false the path starts at the start of c2, (20,90), and ends at the end of c1,
        // (10,90).
        Assert.False(r.BEst);
        Assert.Equal("(20,90)", S(r.CV1.Take(1)));
        Assert.Equal("(10,90)", S(r.CV1.Skip(r.CV1.Count - 1)));
    }

    [Fact]
    public void TURN_with_no_centre_near_the_border_returns_an_empty_path()
    {
        // The passes end 50 from the border, so CV2 buffered by 5 never meets the border shrunk by 5.
        var c1 = L(50, 50, 50, 150); var c2 = L(60, 150, 60, 50);
        var r = AGENGINE.AGE_TURN(c1, c2, c1, c2, L(0, 0, 200, 0, 200, 200, 0, 200), 5);
        Assert.False(r.BEst);
        Assert.Empty(r.CV1);
        // Passes 20 apart and within 2 x 11 of the border are cut away: no turn either.
        c1 = L(10, 10, 10, 92); c2 = L(30, 92, 30, 10);
        r = AGENGINE.AGE_TURN(c1, c2, c1, c2, L(0, 0, 100, 0, 100, 100, 0, 100), 6);
        Assert.False(r.BEst);
        Assert.Empty(r.CV1);
    }

    [Fact]
    public void CONNECT_TURNS_joins_each_piece_once()
    {
        var r = AGENGINE.AGE_CONNECT_TURNS(new List<List<Coordinate>> { L(0, 100, 5, 105, 10, 100), L(-10, 0, -5, -5, 0, 0) },
            new List<List<Coordinate>> { L(0, 0, 0, 100), L(10, 100, 10, 0) }, C(0, 0), true);
        Assert.Equal(new[] { "(10,0) (10,100) (5,105) (0,100) (0,0) (-5,-5) (-10,0)" }, r.Select(S));
    }

    [Fact]
    public void TIE_ENDPOINTS_and_PARALLELISM_put_the_new_start_vertex_second()
    {
        // The end tie lies DTIE before the end.
        Assert.Equal("(0,0) (1,0) (10,0) (19,0) (20,0)", S(AGENGINE.AGE_TIE_ENDPOINTS(L(0, 0, 10, 0, 20, 0), 1)));
        var c1 = L(0, 0, 10, 0); var c2 = L(0, 1, 10, 1);
        // AGE_PARALLELISM changes c1 and c2 in place, adding a vertex 0.25 in from each end.
        var m = AGENGINE.AGE_PARALLELISM(c1, c2, 1, 1, 2);
        Assert.Equal("(0,0) (0.25,0) (9.75,0) (10,0)", S(c1));
        Assert.Equal("(0,1) (0.25,1) (9.75,1) (10,1)", S(c2));
    }

    [Fact]
    public void EXTRACT_EXT_measures_the_end_piece_from_the_end()
    {
        var line = L(0, 0, 10, 0);
        Assert.Equal("(7,0) (10,0)", S(AGENGINE.AGE_EXTRACT_EXT(line, 3, true)));
        // The source list is left unchanged.
        Assert.Equal("(0,0) (10,0)", S(line));
    }

    [Fact]
    public void BEARING_and_DMS_text()
    {
        // dx -5 and dy 8.660254 point 30 degrees west of north, which is azimuth 330.
        Assert.Equal("N 30d 0' 0\" W", AGENGINE.AGE_BEARING_AZIMUTH(C(0, 0), C(-5, 8.660254)).AZIMUTE);
        Assert.Equal("S 30d 0' 0\" E", AGENGINE.AGE_BEARING_AZIMUTH(C(0, 0), C(5, -8.660254)).AZIMUTE);
        // -0.5 degrees is 30 minutes, and the sign stays on the degrees.
        Assert.Equal("-0d 30' 0\"", AGENGINE.AGE_DECIMAL_DMS(-0.5));
    }

    [Fact]
    public void VERTICES_TABLE_takes_the_ring_orientation()
    {
        // The notch turns clockwise at (5,2), since the cross product (5,2) x (5,-2) is -20, yet
        // its shoelace area is +90, counterclockwise like the square. Both rings come back in
        // input order, so the orientation is taken from the whole ring, not from its first corner.
        var notch = AGENGINE.AGE_VERTICES_TABLE(L(0, 0, 5, 2, 10, 0, 10, 10, 0, 10), C(0, 0), "H");
        var square = AGENGINE.AGE_VERTICES_TABLE(L(0, 0, 10, 0, 10, 10, 0, 10), C(0, 0), "H");
        Assert.Equal("(0,0) (10,0) (10,10) (0,10)", S(square.COORD));
        Assert.Equal("(0,0) (5,2) (10,0) (10,10) (0,10)", S(notch.COORD));
    }

    [Fact]
    public void POLYGONBYAXIS_returns_the_largest_part()
    {
        var r = AGENGINE.AGE_POLYGONBYAXIS(L(0, 0, 100, 0, 100, 100, 0, 100, 0, 0), L(10, 10, 90, 10, 90, 90, 10, 90, 10, 10));
        // The midline closes on itself, so its band has a hole; the outline is the outer ring alone.
        Assert.True(new Polygon(new LinearRing(r.Item2.ToArray())).IsValid);
    }

    [Fact]
    public void SIMPLIFY_CURVE_closes_a_closed_line_once()
    {
        // The collinear (5,0) is dropped, and the closing (0,0) appears once.
        Assert.Equal("(0,0) (10,0) (10,10) (0,10) (0,0)", S(AGENGINE.AGE_SIMPLIFY_CURVE(L(0, 0, 5, 0, 10, 0, 10, 10, 0, 10, 0, 0), 0.1)));
    }

    // Z = 0.1 X + 0.05 crosses levels between grid columns; Z = X / 10 puts levels on vertices and level edges.
    static List<CoordinateZ> GRID(Func<double, double> z) =>
        (from x in Enumerable.Range(0, 11) from y in Enumerable.Range(0, 11) select new CoordinateZ(10 * x, 10 * y, z(10 * x))).ToList();

    /// <summary>
    /// Levels 1 to 10 are expected, each at X = 10 * level - x0 and 100 long in Y. For Z = 0.1 X +
    /// 0.05, level 1 falls at X 9.5; for Z = X / 10 it falls at X 10.
    /// </summary>
    static void ONE_LINE_PER_LEVEL(List<AGENGINE.CNIVEL> r, double x0)
    {
        Assert.Equal(Enumerable.Range(1, 10).Select(c => (double)c), r.Select(n => n.COTA).OrderBy(c => c));
        foreach (var n in r)
        {
            Assert.All(n.COORDS, c => Assert.Equal(10 * n.COTA - x0, c.X, 6));
            Assert.Equal(100, n.COORDS.Max(c => c.Y) - n.COORDS.Min(c => c.Y), 6);
        }
    }

    [Fact]
    public void CONTOURS_give_each_level_as_one_line()
    {
        foreach (var (z, x0) in new (Func<double, double>, double)[] { (x => 0.1 * x + 0.05, 0.5), (x => x / 10, 0) })
        {
            var g = GRID(z);
            ONE_LINE_PER_LEVEL(AGENGINE.AGE_CREATE_CONTOURS(g, 1, 0), x0);
            // Heights divided by 10 with a step of 0.1 must still give ten lines.
            Assert.Equal(10, AGENGINE.AGE_CREATE_CONTOURS(GRID(x => z(x) / 10), 0.1, 0).Count);
            var tris = new List<Tri>();
            for (int i = 0; i < 10; i++) for (int j = 0; j < 10; j++)
                {
                    // The grid index is 11 * column + row. a, b, c and d are one cell's corners,
                    // and the cell is split along the diagonal a-c into two triangles.
                    Coordinate a = g[11 * i + j], b = g[11 * (i + 1) + j], c = g[11 * (i + 1) + j + 1], d = g[11 * i + j + 1];
                    tris.Add(Tri.Create(a, b, c)); tris.Add(Tri.Create(a, c, d));
                }
            ONE_LINE_PER_LEVEL(AGENGINE.AGE_DTM_CONTOURS(tris, 1), x0);
            // A step of 0.1 on a tenth of the heights gives the same ten lines.
            tris = tris.Select(t => Tri.Create(new CoordinateZ(t.GetCoordinate(0).X, t.GetCoordinate(0).Y, t.GetCoordinate(0).Z / 10), new CoordinateZ(t.GetCoordinate(1).X, t.GetCoordinate(1).Y, t.GetCoordinate(1).Z / 10), new CoordinateZ(t.GetCoordinate(2).X, t.GetCoordinate(2).Y, t.GetCoordinate(2).Z / 10))).ToList();
            Assert.Equal(10, AGENGINE.AGE_DTM_CONTOURS(tris, 0.1).Count);
        }
    }
}

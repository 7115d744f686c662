/*
 * Checks the engine's geometry helpers one group per fact, using inputs small enough that each
 * expected result can be worked out by hand. The groups are traverse legs turned into coordinates,
 * grid lines and labels, strip centrelines and gap moving, curve utilities, polygon utilities, and
 * CSV output. Point lists are compared with G.Near, passing a tolerance where the fact gives one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

[Collection("AGE")]
public class UtilityTests
{
    [Fact]
    public void AGE_MEMORIAL_COORDS_chains_the_legs_from_the_origin()
    {
        // Rows as the MEMORIAL dialog returns them: DE, ATE, TIPO, ANG, DIST, VALANG (CCW from East), ...
        var rows = new List<List<string>> { new List<string> { "1", "2", "AZM", "90", "100", "0.0000", "100.00 m", "90" },
                                            new List<string> { "2", "3", "AZM", "180", "100", "270.0000", "100.00 m", "180" } };
        // Starting from (1000, 2000), the first leg runs 100 at azimuth 90 to (1100, 2000), and
        // the second runs 100 at 180 to (1100, 1900).
        var r = AGENGINE.AGE_MEMORIAL_COORDS(rows, new List<double> { 1000, 2000 });
        G.Near(G.P(1000, 2000, 1100, 2000, 1100, 1900), r.COORDS);
        Assert.Equal(new[] { 1, 2, 3 }, r.TYPES);
        G.Near(G.P(1000, 2005, 1103.536, 2003.536, 1105, 1900), r.POINTS);
    }

    [Fact]
    public void Map_annotations_grid_area_label_and_length_label()
    {
        // With an extent from 1250 to 1500 and a step of 100, the lines are the two edges plus the
        // interior multiples 1300 and 1400. Every east-west line spans the full 1250 to 1500
        // height.
        var g = AGENGINE.AGE_GRID_COORDS(new Coordinate(1250, 1250), new Coordinate(1500, 1500), 100, 100, 0, 0);
        Assert.Equal(new double[] { 1250, 1300, 1400, 1500 }, g.COORD_EW.Select(l => l[0].X));
        Assert.All(g.COORD_EW, l => Assert.Equal(new[] { 1250.0, 1500.0 }, l.Select(c => c.Y)));
        Assert.Equal(new double[] { 1250, 1300, 1400, 1500 }, g.COORD_NS.Select(l => l[0].Y));
        Assert.Equal(new[] { "1250.00", "1300.00", "1400.00", "1500.00" }, g.TXT_EW.Select(t => t[0]));
        // South/west of the origin the first interior line is the next multiple up, -1500.
        g = AGENGINE.AGE_GRID_COORDS(new Coordinate(-1550, -1550), new Coordinate(-1250, -1250), 100, 100, 0, 0);
        Assert.Equal(new double[] { -1550, -1500, -1400, -1300, -1250 }, g.COORD_EW.Select(l => l[0].X));
        Assert.Equal(new double[] { -1550, -1500, -1400, -1300, -1250 }, g.COORD_NS.Select(l => l[0].Y));

        // An L-shape: its centroid (28.7, 28.7) lies outside, the label lands inside the upright arm.
        var (pos, area) = AGENGINE.AGE_LABEL_AREA(G.P(0, 0, 100, 0, 100, 10, 10, 10, 10, 100, 0, 100));
        Assert.Equal(1900, area, 6);
        G.Near(G.P(5, 28.684), new List<Coordinate> { pos });

        // The line runs west for 100. The text lands 7 past the far end, at (-107, 0). A cosine of
        // 1 means the angle is zero, so the text reads left to right even on a westward line.
        var len = AGENGINE.AGE_LABEL_LENGTH(G.P(0, 0, -100, 0), new Coordinate(-90, 5), 2);
        G.Near(G.P(-107, 0), new List<Coordinate> { len.texto_pos });
        Assert.Equal(0, Math.Cos(len.angulo) - 1, 9);
        Assert.Equal(100, len.lenlinha);
    }

    [Fact]
    public void Centrelines_of_coverage_strips_and_gap_fixing()
    {
        // A 10 x 2 strip, a vertex every unit, starting at a corner along its long side.
        var ring = G.P(0, 0);
        // The ring walks along y = 0 east, then back along y = 2, with a vertex every unit.
        for (int x = 1; x <= 10; x++) ring.Add(new Coordinate(x, 0));
        for (int x = 10; x >= 0; x--) ring.Add(new Coordinate(x, 2));
        var ax = Assert.Single(AGENGINE.AGE_CVG2AXS(G.L(ring), 0));
        G.Near(Enumerable.Range(0, 11).Select(x => new Coordinate(x, 1)).ToList(), ax);
        // METODO 1 pairs the right end (10,0)-(10,2) with the left end (0,0)-(0,2) point by point.
        G.Near(G.P(5, 0, 5, 1, 5, 2), Assert.Single(AGENGINE.AGE_CVG2AXS(G.L(G.P(0, 0, 10, 0, 10, 1, 10, 2, 0, 2, 0, 1)), 1)));

        // (10,1) and (20,1) move onto the one segment across them; (0,1) has two and stays.
        var fixd = AGENGINE.AGE_FIXGAPS(G.P(0, 1, 10, 1, 20, 1, 30, 1), G.L(G.P(8, 3, 12, 3), G.P(15, -2, 25, -2), G.P(-1, 2, 1, 2), G.P(-1, -2, 1, -2)));
        // Only the first three points are compared. The (0, 1) point has two candidate segments,
        // at y = 2 and y = -2, and stays where it is.
        G.Near(G.P(0, 1, 10, 3, 20, -2), fixd.Take(3).ToList());
    }

    [Fact]
    public void Curve_utilities_simplify_minimise_densify_space_subdivide_interpolate_sample_and_evaluate()
    {
        // Within 0.1, the point (5, 0.01) is dropped as near the chord, and (15, 5) is dropped as
        // lying on the line from (10, 0) to (20, 10).
        G.Near(G.P(0, 0, 10, 0, 20, 10), AGENGINE.AGE_SIMPLIFY_CURVE(G.P(0, 0, 5, 0.01, 10, 0, 15, 5, 20, 10), 0.1));
        G.Near(G.P(0, 0, 10, 0, 10, 10), AGENGINE.AGE_MINIMIZE_VERTICES(G.P(0, 0, 5, 0.001, 10, 0, 10, 10)));
        // The plain version drops the 0.001 bump; given 4, the PREC version also drops a 0.01
        // bump.
        G.Near(G.P(0, 0, 10, 0, 10, 10), AGENGINE.AGE_MINIMIZE_VERTICES_PREC(G.P(0, 0, 5, 0.01, 10, 0, 10, 10), 4));
        var quarters = G.P(0, 0, 2.5, 0, 5, 0, 7.5, 0, 10, 0);
        // Densifying and subdividing with 3 both insert three points, cutting 10 into four parts
        // of 2.5.
        G.Near(quarters, AGENGINE.AGE_DENSIFY_CURVE(G.P(0, 0, 10, 0), 3));
        G.Near(quarters, AGENGINE.AGE_SUBDIVIDE(new Coordinate(0, 0), new Coordinate(10, 0), 3));
        // The 25-long leg becomes three parts of 8.333 each, none longer than 10. The short 2-long
        // leg to 27 is kept whole.
        G.Near(G.P(0, 0, 8.333, 0, 16.667, 0, 25, 0, 27, 0), AGENGINE.AGE_CONTROL_SPACES(G.P(0, 0, 25, 0, 27, 0), 1, 10));

        // Natural cubic spline through (0,0), (10,10), (20,0).
        var (xs, ys) = AGENGINE.InterpolateXY(new double[] { 0, 10, 20 }, new double[] { 0, 10, 0 }, 5);
        Assert.Equal(new double[] { 0, 5, 10, 15, 20 }, xs);
        Assert.Equal(new[] { 0, 6.875, 10, 6.875, 0 }, ys.Select(y => Math.Round(y, 9)));

        // Samples every 10 along the 100-long path give 11 points, and the corner (50, 0) is one
        // of them.
        var s = AGENGINE.AGK_CURVE_SAMPLE(G.P(0, 0, 50, 0, 50, 50), 10);
        G.Near(Enumerable.Range(0, 6).Select(i => new Coordinate(10 * i, 0)).Concat(Enumerable.Range(1, 5).Select(i => new Coordinate(50, 10 * i))).ToList(), s, 1e-9);

        // Segments 0.5 (short), 19.5, 20, 20, 20 (long, the last one too); two right-angle turns on circles of radius 13.97 and 14.14.
        var e = AGENGINE.AGE_EVAL_CURVE(G.P(0, 0, 0.5, 0, 20, 0, 20, 20, 40, 20, 60, 20), 1, 15, 100, 14.5);
        G.Near(G.P(0, 0, 0.5, 0), Assert.Single(e.Item1));
        G.Near(G.P(0.5, 0, 20, 0, 20, 20, 40, 20), e.Item2.Select(l => l[0]).ToList());
        G.Near(G.P(20, 0, 20, 20), e.Item3);
        // The centres sit at (10.25, 10) and (30, 10). Their distances to the corners give the
        // radii: √(9.75² + 10²) ≈ 13.966 and √(10² + 10²) ≈ 14.142.
        G.Near(G.P(10.25, 10, 30, 10), e.Item4.Select(v => new Coordinate(v[0], v[1])).ToList());
        Assert.Equal(new[] { 13.966, 14.142 }, e.Item4.Select(v => Math.Round(v[2], 3)));
    }

    [Fact]
    public void Polygon_utilities_trim_buffer_shrink_cut_enclose_sum_boundary_and_track()
    {
        var sq = G.P(0, 0, 10, 0, 10, 10, 0, 10, 0, 0);
        // Inside the square, the crossing line is trimmed to the chord from 0 to 10. With true,
        // the two outside pieces come back instead, the first running from -5 to 0.
        G.Near(G.P(0, 5, 10, 5), Assert.Single(AGENGINE.AGE_TRIM(G.L(sq), G.L(G.P(-5, 5, 15, 5)), false)));
        var outside = AGENGINE.AGE_TRIM(G.L(sq), G.L(G.P(-5, 5, 15, 5)), true);
        Assert.Equal(2, outside.Count);
        G.Near(G.P(-5, 5, 0, 5), outside[0]);

        Assert.Single(AGENGINE.AGE_BUFFER(G.L(G.P(0, 0, 10, 0), G.P(11, 0, 20, 0)), 1, true));
        var two = AGENGINE.AGE_BUFFER(G.L(G.P(0, 0, 10, 0), G.P(11, 0, 20, 0)), 1, false);
        Assert.Equal(2, two.Count);
        Assert.All(two[0], c => Assert.True(new LineString(G.P(0, 0, 10, 0).ToArray()).Distance(new Point(c)) > 0.99));

        var inner = G.P(1, 1, 1, 9, 9, 9, 9, 1, 1, 1);
        // Moving the square in by 1 gives the ring from (1, 1) to (9, 9), listed in the opposite
        // turning order. Moving in by 6, more than half the width of 10, leaves nothing.
        G.Near(inner, AGENGINE.AGE_AFASTA(G.P(0, 0, 10, 0, 10, 10, 0, 10), 1));
        Assert.Empty(AGENGINE.AGE_AFASTA(G.P(0, 0, 10, 0, 10, 10, 0, 10), 6));
        G.Near(inner, Assert.Single(AGENGINE.AGE_AFASTA_BDY(G.P(0, 0, 10, 0, 10, 10, 0, 10), 1)));

        // The line crosses both squares, and the second piece is its stretch inside the square
        // from 15 to 25.
        var pieces = AGENGINE.AGE_CUT_LINE(G.P(-5, 5, 25, 5), G.L(G.P(0, 0, 10, 0, 10, 10, 0, 10), G.P(15, 0, 25, 0, 25, 10, 15, 10, 15, 0)));
        Assert.Equal(2, pieces.Count);
        G.Near(G.P(15, 5, 25, 5), pieces[1]);
        // With a buffer of 1, the cut keeps the chord 1 in from each side: 1 to 9.
        G.Near(G.P(1, 5, 9, 5), AGENGINE.AGE_CUT_BYBUFFER(G.P(-5, 5, 15, 5), G.P(0, 0, 10, 0, 10, 10, 0, 10), 1));

        // The vertical line at x = 5 splits the square into two areas of 50.
        var enc = AGENGINE.AGE_ENCLOSED_AREAS(G.L(sq), G.L(G.P(5, -1, 5, 11)));
        Assert.Equal(2, enc.Item1.Count);
        Assert.All(enc.Item2, a => Assert.Equal(50, a, 3));
        // Ends 0.00005 apart, within the tolerance: closed on the first point.
        Assert.Equal(2, AGENGINE.AGE_ENCLOSED_AREAS(G.L(G.P(0, 0, 10, 0, 10, 10, 0, 10, 0, 0.00005)), G.L(G.P(5, -1, 5, 11))).Item1.Count);
        // The result holds each area in order, 100 and 5, followed by their total of 105.
        Assert.Equal(new double[] { 100, 5, 105 }, AGENGINE.AGE_SUM_AREAS(G.L(sq, G.P(0, 0, 5, 0, 5, 1, 0, 1, 0, 0))));

        // Points of an L-shaped 10 m grid: the hull follows the inner corner.
        var pts = new List<Coordinate>();
        for (int x = 0; x <= 100; x += 10) for (int y = 0; y <= 100; y += 10) if (x <= 20 || y <= 20) pts.Add(new Coordinate(x, y));
        var hull = new Polygon(new LinearRing(AGENGINE.AGE_BOUNDARY(pts).ToArray()));
        // Against the 10000 of the full square, the hull keeps only 3800, and (60, 60) in the
        // notch lies outside it.
        Assert.Equal(3800, hull.Area, 6);
        Assert.False(hull.Contains(new Point(60, 60)));

        // A track of width 2 around the segment is the rectangle from y = -1 to y = 1, closed on
        // its first point.
        G.Near(G.P(10, 1, 10, -1, 0, -1, 0, 1, 10, 1), AGENGINE.AGE_COLOR_TRACK(G.P(0, 0, 10, 0), 2));
    }

    [Fact]
    public void AGE_SAVE_CSV_writes_rows_joined_by_semicolons()
    {
        // The file goes to the working directory, one line per row with the cells joined by
        // semicolons.
        AGENGINE.AGE_SAVE_CSV(new List<List<string>> { new List<string> { "a", "b" }, new List<string> { "1", "2" } }, "t8.csv");
        Assert.Equal(new[] { "a;b", "1;2" }, File.ReadAllLines("t8.csv"));
    }
}

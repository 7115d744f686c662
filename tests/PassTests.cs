/*
 * Tests of the AGENGINE pass, headland, obstacle, cover and wheel-track functions on rectangles
 * and straight lines whose results are easy to work out. G builds coordinate lists and rings and
 * compares lists point by point within a tolerance; LayoutCaseTests uses it too. Each test calls
 * several related functions. It checks counts, end points, distances and areas against values
 * traced from the inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

// Short builders shared by the tests.
static class G
{
    /// <summary>
    /// v holds x, y pairs and must have an even length; an odd length makes v[i + 1] throw.
    /// </summary>
    public static List<Coordinate> P(params double[] v) { var l = new List<Coordinate>(); for (int i = 0; i < v.Length; i += 2) l.Add(new Coordinate(v[i], v[i + 1])); return l; }
    public static List<List<Coordinate>> L(params List<Coordinate>[] l) => l.ToList();
    /// <summary>
    /// The ring is closed, has five points, starts at (x0, y0) and runs counterclockwise.
    /// </summary>
    public static List<Coordinate> RECT(double x0, double y0, double w, double h) => P(x0, y0, x0 + w, y0, x0 + w, y0 + h, x0, y0 + h, x0, y0);
    public static void Near(List<Coordinate> exp, List<Coordinate> got, double tol = 0.01)
    {
        // The counts are checked first so the loop below never indexes past the end of got.
        Assert.True(exp.Count == got.Count, $"{exp.Count} points expected, got {got.Count}: {string.Join(" ", got)}");
        for (int i = 0; i < exp.Count; i++) Assert.True(exp[i].Distance(got[i]) <= tol, $"point {i}: {exp[i]} expected, got {got[i]}");
    }
}

[Collection("AGE")]
public class PassTests
{
    [Fact]
    public void Rounding_a_headland_corner_and_the_headland_transition()
    {
        // A 100 x 20 headland strip rounded with radius 5 along its bottom edge, from the left side to the right side.
        var r = AGENGINE.AGE_ROUND_GEOMETRY(G.P(0, 0, 100, 0, 100, 20, 0, 20, 0, 0), 5, G.P(0, 0, 100, 0), G.P(0, 20, 100, 20), G.P(0, 20, 0, 0), G.P(100, 0, 100, 20));
        Assert.Empty(r.Item1);
        var path = Assert.Single(r.Item2);
        // The path runs from the left side to the right side, at y near 4.9 at both ends, and
        // stays at or below the radius 5.
        Assert.True(path.First().X < 0.01 && Math.Abs(path.First().Y - 4.9) < 0.1 && path.Last().X > 99.99 && Math.Abs(path.Last().Y - 4.9) < 0.1);
        Assert.All(path, c => Assert.True(c.Y <= 5));
        // (5 - 5√0.5, 5 - 5√0.5), about (1.46, 1.46), lies on the radius 5 arc centred at (5, 5),
        // halfway round the bottom-left corner.
        Assert.Contains(path, c => c.Distance(new Coordinate(5 - 5 * Math.Sqrt(0.5), 5 - 5 * Math.Sqrt(0.5))) < 0.01);
        // (95, 0) is where an arc centred at (95, 5) meets the bottom edge.
        Assert.Contains(path, c => c.Equals2D(new Coordinate(95, 0)));
        Assert.True(r.Item3.Distance(path.First()) < 0.01 && r.Item4.Distance(path.Last()) < 0.01);

        // A strip 6 wide is too narrow to round with radius 5, and so is its headland's inner offset:
        // the extended curve gives the zigzag from the left side at (0,5) to the right side at (6,13).
        var z = AGENGINE.AGE_ROUND_GEOMETRY(G.RECT(0, 0, 6, 20), 5, G.P(0, 0, 6, 0), G.RECT(0, 0, 6, 20), G.P(0, 20, 0, 0), G.P(6, 0, 6, 20));
        Assert.Equal(2, z.Item2.Count);
        G.Near(G.P(0, 5, 6, 13), new List<Coordinate> { z.Item3, z.Item4 });

        // Mode 0 keeps the part before the point, ending at (15, 0); mode 1 keeps the part after
        // it.
        G.Near(G.P(0, 0, 10, 0, 15, 0), AGENGINE.AGE_REMOVE_SEGMENT(G.P(0, 0, 10, 0, 20, 0), new Coordinate(15, 0), 0));
        G.Near(G.P(15, 0, 20, 0), AGENGINE.AGE_REMOVE_SEGMENT(G.P(0, 0, 10, 0, 20, 0), new Coordinate(15, 0), 1));

        // Two headland lines cut 0.25 short of the curve at x=100 and linked into one path from the curve start.
        var t = Assert.Single(AGENGINE.AGE_HEADLAND_TRANSITION(G.L(G.P(0, 0, 100, 0), G.P(0, 5, 100, 5)), G.P(100, -10, 100, 20)));
        G.Near(G.P(99.75, 5, 0, 5, 99.75, 0, 0, 0), t);
    }

    [Fact]
    public void AGE_HINGED_PATH_trails_the_GPS_track_by_the_hitch_length()
    {
        // The path ends at 8, which is the hitch length 2 behind the track end, with points 3
        // apart.
        G.Near(G.P(1, 0, 4, 0, 7, 0, 8, 0), AGENGINE.AGE_HINGED_PATH(G.P(0, 0, 10, 0), 2, 3));
    }

    [Fact]
    public void Obstacles_cut_passes_or_lead_them_around_and_a_boundary_obstacle_gets_clearance_circles()
    {
        var obs = G.P(40, -5, 60, -5, 60, 5, 40, 5, 40, -5);
        var cut = AGENGINE.AGE_OBSTACLES(G.L(obs), G.L(G.P(0, 0, 100, 0)), G.L(), 1, 3, true, false, new Coordinate(50, 10));
        // The obstacle spans X 40 to 60, so with clearance 1 the pass is cut at 39 and at 61.
        Assert.Equal(2, cut.Item1.Count);
        G.Near(G.P(0, 0, 39, 0), cut.Item1[0]);
        G.Near(G.P(61, 0, 100, 0), cut.Item1[1]);

        var poly = new Polygon(new LinearRing(obs.ToArray()));
        foreach (var volta in new[] { false, true })
        {
            var around = Assert.Single(AGENGINE.AGE_OBSTACLES(G.L(obs), G.L(G.P(0, 0, 100, 0)), G.L(), 1, 3, false, volta, new Coordinate(50, 10)).Item1);
            Assert.True(around.First().Equals2D(new Coordinate(100, 0)) && around.Last().Equals2D(new Coordinate(0, 0)));
            // The route around keeps more than about the clearance 1 from the obstacle and runs
            // from (100,0) back to (0,0). Only with volta set does it pass below y -5.
            Assert.True(new LineString(around.ToArray()).Distance(poly) > 0.99);
            Assert.Equal(volta, around.Any(c => c.Y < -5));
        }
        // INTER with no closed obstacle passes the route on unchanged.
        G.Near(G.P(0, 0, 100, 0), Assert.Single(AGENGINE.AGE_OBSTACLES(G.L(G.P(40, -5, 60, -5, 60, 5)), G.L(G.P(0, 0, 100, 0)), G.L(), 1, 3, true, false, new Coordinate(50, 10)).Item1));

        // The obstacle crosses the boundary y=0; circles of radius 3 touch its inner side (towards PTLADO).
        var x = AGENGINE.AGE_OBSTACLES_EXTRA(obs, G.P(0, 0, 100, 0), 3, new Coordinate(50, 10));
        // The circle centres (37, 3) and (63, 3) sit 3 outside the obstacle's sides and 3 above
        // the boundary, on the side of PTLADO (50, 10).
        G.Near(G.P(40, 3, 60, 3), x.Item2);
        Assert.Equal(3, x.Item1.Count);
        Assert.All(x.Item1[1], c => Assert.Equal(3, c.Distance(new Coordinate(37, 3)), 2));
        Assert.All(x.Item1[2], c => Assert.Equal(3, c.Distance(new Coordinate(63, 3)), 2));

        // The bent boundary cuts a 2.8-long stretch off one side of the triangle, and no circle of radius 5 touches it.
        var none = AGENGINE.AGE_OBSTACLES_EXTRA(G.P(38, 10, 58, -10, 70, 20, 38, 10), G.P(0, 0, 50, 0, 50, -50), 5, new Coordinate(30, -20));
        Assert.Empty(none.Item1);
        Assert.Empty(none.Item2);
    }

    [Fact]
    public void Extended_headlands_split_the_border_at_corners_or_points_and_extend_each_run()
    {
        // The corners split the square border into four runs; the bottom run is extended by 10 at
        // each end, from (-10, 0) to (110, 0).
        var runs = AGENGINE.AGE_EXTEND_HEADLANDS(G.P(0, 0, 100, 0, 100, 100, 0, 100, 0, 0), 120, 10, 10);
        Assert.Equal(4, runs.Count);
        Assert.Contains(runs, r => r.Count == 4 && r[0].Distance(new Coordinate(-10, 0)) < 1e-9 && r[3].Distance(new Coordinate(110, 0)) < 1e-9);

        // The border is split at (100, 0), giving two runs, each extended by 5 beyond its ends:
        // the first from (-5, 0) to (104.5, 0), the second from (100, -4.5) to (100, 105).
        var at = AGENGINE.AGE_EXTEND_HEADLANDS_AT_POINTS(G.P(0, 0, 50, 0, 100, 0, 100, 50, 100, 100), G.P(100, 0), 5);
        Assert.Equal(2, at.Count);
        G.Near(G.P(-5, 0, 0, 0, 50, 0, 99.5, 0, 104.5, 0), at[0]);
        G.Near(G.P(100, -4.5, 100, 0.5, 100, 50, 100, 100, 100, 105), at[1]);
    }

    [Fact]
    public void Pass_layout_by_heading_and_centred_cover()
    {
        var (stats, passes) = AGENGINE.AGE_OPTIMIZE_LINES(G.P(0, 0, 100, 0, 100, 100, 0, 100, 0, 0), 10);
        // There are 180 rows of statistics. In row 0 the 1100 equals 11 passes of 100 m.
        Assert.Equal(180, stats.Count);
        Assert.Equal(new double[] { 0, 1100, 100, 11 }, stats[0]);
        // At heading 0 the passes run along X, at Y 100 and then every 10 from 95 down to 5.
        Assert.Equal(new double[] { 100, 95, 85, 75, 65, 55, 45, 35, 25, 15, 5 }, passes[0].Select(l => l[0].Y));

        var cover = AGENGINE.AGE_OPTIMIZE_COVER(G.P(0, 0, 100, 0, 100, 105, 0, 105, 0, 0), 0, 10);
        // In the field 105 tall the first two passes sit at 105 and 102.5, and the rest every 10
        // from 92.5 down to 2.5; each spans the full width of 100.
        Assert.Equal(new[] { 105, 102.5 }.Concat(Enumerable.Range(0, 10).Select(i => 92.5 - 10 * i)), cover.Select(l => l[0].Y));
        Assert.All(cover, l => Assert.Equal(100, l[0].Distance(l[1]), 6));
    }

    [Fact]
    public void Passes_too_close_or_too_far_are_measured_paired_and_cut()
    {
        var rows = G.L(G.P(1000, 10, 1100, 10), G.P(1000, 11, 1100, 11), G.P(1000, 23, 1100, 23));
        // Three rows of 100 m give LPT 300. Rows at 10 and 11 are 1 apart, under the minimum 2,
        // over 100 m; rows at 11 and 23 are 12 apart, over the maximum 10.
        var p = AGENGINE.AGE_PARALLELISM(rows, 2, 10);
        Assert.Equal((300.0, 100.0, 200.0), (p.LPT, p.LPARA_MINIMO, p.LPARA_MAXIMO));
        Assert.Equal(51, p.lpara_minimo.Count);
        // 51 is 100 / 2 + 1 measures, each 1 long, and 102 is twice that.
        Assert.All(p.lpara_minimo, c => Assert.Equal(1, c[0].Distance(c[1]), 6));
        Assert.Equal(102, p.lpara_maximo.Count);

        // At a limit of 1.5 only the pair 1 apart is too close, and cutting empties the first row
        // of that pair.
        Assert.Equal(2, AGENGINE.AGE_TOO_CLOSE(rows, 1.5).Count);
        var cut = AGENGINE.AGE_CUT_TOO_CLOSE(rows, 1.5);
        Assert.Equal(new[] { 0, 1, 1 }, cut.Select(c => c.Count));

        // Only rows 0 and 1 lie within 2 of each other, so they form the single pair.
        var pair = Assert.Single(AGENGINE.AGE_PROCESSA(rows, 2));
        G.Near(rows[0], pair[0]);
        G.Near(rows[1], pair[1]);
    }

    [Fact]
    public void Adherence_to_the_plan_and_the_midline_of_two_passes()
    {
        // The pass at y 0.5 is within the tolerance 1 of the plan at y 0 and comes back in the
        // first list; the pass at y 5 does not.
        var a = AGENGINE.AGE_ADHERE(G.L(G.P(0, 0, 100, 0)), G.L(G.P(0, 0.5, 100, 0.5), G.P(0, 5, 100, 5)), 1);
        G.Near(G.P(0, 0.5, 100, 0.5), Assert.Single(a.Item1));
        G.Near(G.P(0, 5, 100, 5), Assert.Single(a.Item2));
        Assert.Equal((100.0, 100.0), (a.Item3, a.Item4));

        // The midline of y 0 and y 4 is y 2.
        G.Near(G.P(0, 2, 50, 2, 100, 2), AGENGINE.AGE_MIDLIN(G.P(0, 0, 50, 0, 100, 0), G.P(0, 4, 50, 4, 100, 4), 10));
    }

    [Fact]
    public void Trampling_of_rows_by_wheel_tracks()
    {
        // Rows 1 apart at y=10 and 11; a pass along y=10 with axle 2 puts its wheels (0.8 wide) at y=9 and y=11.
        var r = AGENGINE.AGE_TRAMPLING(G.L(G.P(0, 10, 100, 10), G.P(0, 11, 100, 11)), G.L(G.P(0, 10, 100, 10)), 1, 0.8, 2);
        // 200 is the two rows of 100 m each.
        Assert.Equal(200, r.Item5, 6);
        Assert.Equal(40.0 / 3, r.Item6, 6);
        Assert.Equal(100.0 / 3, r.Item7, 6);
        Assert.Equal(100.0 / 3, r.Item8, 6);
        Assert.Equal((2, 2, 1, 1), (r.Item1.Count, r.Item2.Count, r.Item3.Count, r.Item4.Count));

        var tracks = AGENGINE.AGE_TRACKS(G.L(G.P(0, 10, 100, 10)), 0.8, 2);
        // With axle 2 the wheel centres sit 1 each side of y 10, and each track of 0.8 x 100 has
        // area 80.
        Assert.Equal(new[] { 11.0, 9.0 }, tracks.Select(t => Math.Round(new Polygon(new LinearRing(t.ToArray())).Centroid.Y, 6)).OrderByDescending(y => y));
        Assert.All(tracks, t => Assert.Equal(80, new Polygon(new LinearRing(t.ToArray())).Area, 6));
    }

    [Fact]
    public void AGE_ANIMATION_lays_swaths_along_the_path_and_returns_the_gaps()
    {
        var full = AGENGINE.AGE_ANIMATION(G.L(G.P(0, 5, 10, 5)), G.P(0, 0, 10, 0, 10, 10, 0, 10, 0, 0), 5, 10, true, false);
        // A swath of 10 along y 5 covers the whole 10 x 10 square, so no gap remains.
        Assert.Equal(2, full.Item1.Count);
        Assert.Empty(full.Item2);

        var half = AGENGINE.AGE_ANIMATION(G.L(G.P(0, 2, 10, 2)), G.P(0, 0, 10, 0, 10, 10, 0, 10, 0, 0), 5, 4, true, false);
        G.Near(G.P(0, 4, 5, 4, 5, 0, 0, 0), half.Item1[0]);
        Assert.Single(half.Item2);
        // A swath of 4 along y 2 covers y 0 to 4, and the 60 matches the 10 x 6 strip left above
        // it.
        Assert.Equal(60, half.Item3, 1);
    }

    [Fact]
    public void Overlap_of_applications_and_selection_of_the_covered_area_at_a_point()
    {
        var sq = G.P(0, 0, 10, 0, 10, 10, 0, 10, 0, 0);
        var o = AGENGINE.AGE_OVERLAP_APP(G.L(sq, G.P(5, 0, 15, 0, 15, 10, 5, 10, 5, 0), G.P(20, 0, 30, 0, 30, 10, 20, 10, 20, 0)));
        // Three 10 x 10 squares total 300, and the first two share X 5 to 10, an overlap of 50.
        Assert.Equal((300.0, 50.0), (o.Item2, o.Item3));
        Assert.Equal(50, new Polygon(new LinearRing(Assert.Single(o.Item1).ToArray())).Area, 6);

        var big = G.P(0, 0, 100, 0, 100, 100, 0, 100, 0, 0);
        var small = G.P(10, 10, 20, 10, 20, 20, 10, 20, 10, 10);
        // (15, 15) lies in both the big and the small square, and index 1, the small square, is
        // expected; a point inside no area gives -1.
        var sel = AGENGINE.AGE_SELECT_COVERED(G.L(big, small, G.P(50, 50, 60, 50, 60, 60, 50, 60, 50, 50)), new Coordinate(15, 15));
        Assert.Equal(1, sel.Item1);
        Assert.Same(small, sel.Item2);
        Assert.Equal(-1, AGENGINE.AGE_SELECT_COVERED(G.L(small), new Coordinate(500, 500)).Item1);

        // A segment inside the square counts as covered, while one starting at (15,5), outside the
        // square, does not.
        Assert.True(AGENGINE.AGE_COVERED_CONTAINS(sq, G.P(5, 5, 20, 5)));
        Assert.False(AGENGINE.AGE_COVERED_CONTAINS(sq, G.P(15, 5, 20, 5)));
        Assert.Equal(new[] { false, true }, AGENGINE.AGE_INDEX_EMPTY_COVERED(G.P(5, 5, 50, 50), G.L(sq, G.P(70, 70, 80, 70, 80, 80, 70, 70))));
        // Ends 0.0005 apart, within the tolerance: closed on the first point.
        Assert.Equal(new[] { false }, AGENGINE.AGE_INDEX_EMPTY_COVERED(G.P(75, 72), G.L(G.P(70, 70, 80, 70, 80, 80, 70, 70.0005))));
    }
}

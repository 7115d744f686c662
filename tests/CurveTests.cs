/*
 * Checks AGENGINE's curve routines against small hand-built polylines whose results can be worked
 * out by hand: smoothing, offsetting and extending, splitting, joining lines across small gaps,
 * the short way round a headland, and fillets. Inputs are built with L from flat x, y pairs, and
 * outputs are compared point by point with NEAR within a distance tolerance. One check reaches the
 * sampler AGKSampleCurve through reflection because it is not public.
 */
using System.Collections.Generic;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

/// <summary>
/// xUnit runs the test classes of one named collection one after another, never in parallel with
/// each other.
/// </summary>
[Collection("AGE")]
public class CurveTests
{
    /// <summary>
    /// Reads the numbers as x, y pairs; an odd count throws at a[i + 1].
    /// </summary>
    static List<Coordinate> L(params double[] a)
    {
        var r = new List<Coordinate>();
        for (int i = 0; i < a.Length; i += 2) r.Add(new Coordinate(a[i], a[i + 1]));
        return r;
    }
    /// <summary>
    /// Counts must match first; the message names the index and both points of the first pair
    /// farther apart than tol.
    /// </summary>
    static void NEAR(List<Coordinate> exp, List<Coordinate> got, double tol = 1e-6)
    {
        Assert.Equal(exp.Count, got.Count);
        for (int i = 0; i < exp.Count; i++) Assert.True(exp[i].Distance(got[i]) < tol, $"{i}: {got[i]} != {exp[i]}");
    }

    [Fact]
    public void AGE_SMOOTH_CURVE_smooths_a_zigzag_into_one_line()
    {
        // Eleven points from x 0 to 100, step 10, with y alternating 0 and 5.
        var z = Enumerable.Range(0, 11).Select(i => new Coordinate(i * 10, i % 2 == 1 ? 5 : 0)).ToList();
        var r = Assert.Single(AGENGINE.AGE_SMOOTH_CURVE(z, 5, 1, 10, 1, 0, new List<List<Coordinate>>()));
        Assert.True(r.First().Distance(new Coordinate(0, 0)) < 1e-6 && r.Last().Distance(new Coordinate(100, 0)) < 1e-6);
        // The peak must drop below the zigzag's 5 but not reach a flat 0, so the line is smoothed,
        // not straightened.
        Assert.InRange(r.Max(c => c.Y), 1, 4.9);

        // A region that the curve only touches at its apex leaves the curve as it is.
        NEAR(L(0, 0, 50, 10, 100, 0), Assert.Single(AGENGINE.AGE_SMOOTH_CURVE(L(0, 0, 50, 10, 100, 0), 10, 1, 10, 5, 1, new List<List<Coordinate>> { L(40, 10, 60, 10, 60, 20, 40, 20, 40, 10) })));

        // The private sampler measures each angle at the last kept point from the one before it: on a
        // straight line every angle is 180°, so the shortest spacing wins.
        var s = (List<Coordinate>)typeof(AGENGINE).GetMethod("AGKSampleCurve", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .Invoke(null, new object[] { L(100, 100, 200, 100), 5.0, 20.0, 170.0, 0.5 });
        for (int i = 1; i < s.Count - 1; i++) Assert.InRange(s[i].X - s[i - 1].X, 4.9, 5.2);
    }

    [Fact]
    public void Offset_and_extend()
    {
        var l = L(0, 0, 100, 0, 100, 100);
        // The path runs east, then north; the expected points show that +5 shifts it to the left
        // of travel, so the corner moves in to 95, 5.
        NEAR(L(0, 5, 95, 5, 95, 100), AGENGINE.AgkOffset_Fast(l, 5, false, false));
        NEAR(L(0, -5, 105, -5, 105, 100), AGENGINE.AgkOffset_Fast(l, -5, false, false));
        // With the last flag set, the expected points show each end pushed 1000 further along its
        // segment.
        NEAR(L(-1000, 5, 95, 5, 95, 1100), AGENGINE.AgkOffset_Fast(l, 5, false, true));
        NEAR(L(-5, 0, 0, 0, 10, 0, 15, 0), AGENGINE.AE_ESTENDE_CURVA2(L(0, 0, 10, 0), 5, true, true));
        // A negative length trims each end instead: 0..10 becomes 3..7.
        NEAR(L(3, 0, 7, 0), AGENGINE.AE_ESTENDE_CURVA2(L(0, 0, 10, 0), -3, true, true));
        // Only the end nearer the given point is extended: 12, 0 is near the end at 10, 0.
        NEAR(L(0, 0, 10, 0, 15, 0), AGENGINE.AGE_EXTEND_CURVE(L(0, 0, 10, 0), 5, new Coordinate(12, 0)));
        NEAR(L(-5, 0, 0, 0, 10, 0, 15, 0), AGENGINE.AGE_EXTEND_CURVE(L(0, 0, 10, 0), 5, new Coordinate(0, 0)));
        // Both ends are stretched along the line until they meet the square's sides at x 0 and x
        // 100.
        NEAR(L(0, 50, 10, 50, 90, 50, 100, 50), AGENGINE.AGE_STRETCH_CUT(L(10, 50, 90, 50), L(0, 0, 100, 0, 100, 100, 0, 100, 0, 0)));
        // Both off-line points project to x 4, giving one cut, and the point at the end adds none,
        // so two pieces come back.
        var cut = AGENGINE.AGE_SPLIT_LS_BYPOINTS(L(0, 0, 10, 0), new[] { new Coordinate(4, 1), new Coordinate(4, -1), new Coordinate(10, 0) });
        Assert.Equal(2, cut.Count);
        NEAR(L(0, 0, 4, 0), cut[0]);
        NEAR(L(4, 0, 10, 0), cut[1]);
        // The expected pair is the given point and a point 5 from the line on that point's side.
        var (p, q) = AGENGINE.AGE_OFFSET_SIDE(L(0, 0, 100, 0), new Coordinate(50, -20), 5);
        NEAR(L(50, -20, 50, -5), new List<Coordinate> { p, q });
    }

    [Fact]
    public void Connect_and_join_lines()
    {
        // Each call gets new lists, so no call sees what an earlier one did to its input. The gap
        // between the lines is 0.5.
        List<List<Coordinate>> GAP() => new List<List<Coordinate>> { L(0, 0, 10, 0), L(10.5, 0, 20, 0) };
        NEAR(L(0, 0, 10, 0, 10.5, 0, 20, 0), Assert.Single(AGENGINE.AGE_CONNECT(GAP(), 1, 2.5)));
        // Within tolerance 1, the start of the second line is dropped in favour of 10, 0, leaving
        // three points.
        NEAR(L(0, 0, 10, 0, 20, 0), Assert.Single(AGENGINE.AGK_JOIN_TOL(GAP(), 1)));
        var (lines, hands) = AGENGINE.AGK_JOIN_LINES_SPACE(GAP(), new List<string> { "A", "B" }, 1);
        NEAR(L(0, 0, 10, 0, 10.5, 0, 20, 0), Assert.Single(lines));
        Assert.Equal(new[] { "A", "B" }, hands);
        // B's start, already bridged to A, takes no second bridge to C.
        (lines, hands) = AGENGINE.AGK_JOIN_LINES_SPACE(new List<List<Coordinate>> { L(0, 0, 10, 0), L(10.5, 0, 20, 0), L(10.5, 0.8, 10.5, 10) }, new List<string> { "A", "B", "C" }, 1);
        Assert.Equal(2, lines.Count);
        NEAR(L(0, 0, 10, 0, 10.5, 0, 20, 0), lines[0]);
        Assert.Equal(new[] { "A", "B" }, hands);
        // The third line joins nothing already joined, and the fourth is kept.
        var old = AGENGINE.AGE_CONNECT_OLD(new List<List<Coordinate>> { L(0, 0, 10, 0), L(10.5, 0, 20, 0), L(-10, 0, -0.5, 0), L(0, 50, 10, 50) }, 1, 0.1);
        Assert.Equal(3, old.Count);
        NEAR(L(0, 0, 10, 0, 10.5, 0, 20, 0), old[0]);
        NEAR(L(0, 50, 10, 50), old[2]);

        NEAR(L(0, 0, 10, 0, 20, 0), Assert.Single(AGENGINE.AGK_JOIN_LINES_SIMPLE(new List<List<Coordinate>> { L(0, 0, 10, 0), L(10, 0, 20, 0) })));
        // The second line runs backwards; the expected result shows it turned before joining.
        NEAR(L(0, 0, 10, 0, 20, 0), AGENGINE.AGK_EASY_JOIN(new List<List<Coordinate>> { L(0, 0, 10, 0), L(20, 0, 10, 0) }));
        var z = Assert.Single(AGENGINE.AGK_JOIN_LINES(new List<List<CoordinateZ>> {
            new List<CoordinateZ> { new CoordinateZ(0, 0, 1), new CoordinateZ(10, 0, 1) }, new List<CoordinateZ> { new CoordinateZ(10, 0, 1), new CoordinateZ(20, 0, 1) } }));
        NEAR(L(0, 0, 10, 0, 20, 0), z);
        // The 0.005 gap closes into one shared point, so three points and an exact length of 20.
        var d2 = Assert.Single(AGENGINE.AGK_JOIN_LINES_2D(new List<List<Coordinate>> { L(0, 0, 10, 0), L(10.005, 0, 20, 0) }));
        Assert.Equal(3, d2.Count);
        Assert.Equal(20, new LineString(d2.ToArray()).Length, 6);
        // Average and total length, the first after joining the touching pieces: (20 + 4) / 2.
        Assert.Equal(12, AGENGINE.AGK_JOIN_LINES_AVG(new List<List<Coordinate>> { L(0, 0, 10, 0), L(10, 0, 20, 0), L(0, 5, 4, 5) }), 6);
        // 10 + 4, with no joining.
        Assert.Equal(14, AGENGINE.AE_LENGTH_FEATURES(new List<List<Coordinate>> { L(0, 0, 10, 0), L(0, 5, 4, 5) }), 6);
    }

    [Fact]
    public void AGE_GET_SHORTEST_SEGMENT_follows_the_headland_the_short_way()
    {
        var head = L(0, 0, 100, 0, 100, 100, 0, 100);
        NEAR(L(50.05, 0, 100, 0, 100, 29.95), AGENGINE.AGE_GET_SHORTEST_SEGMENT(head, L(50, 50, 50, 0), L(100, 30, 0, 70)), 1e-3);
        // The four-point headland is now closed in place by the call, five points.
        Assert.Equal(5, head.Count);
    }

    [Fact]
    public void Fillets()
    {
        var r = Assert.Single(AGENGINE.AGE_FILLET(L(0, 0, 100, 0, 100, 100), 10));
        // Of the 13 points, the first and last are the free ends; the expected arc ends sit 10.25
        // from the corner, 0.25 beyond where a radius-10 arc touches.
        Assert.Equal(13, r.Count);
        NEAR(L(0, 0, 89.75, 0), r.Take(2).ToList(), 0.01);
        NEAR(L(100, 9.75, 100, 100), r.Skip(11).ToList(), 0.01);

        var r2 = Assert.Single(AGENGINE.AGE_FILLET2(L(0, 0, 100, 0, 100, 100), L(-10, -10, 110, -10, 110, 110, -10, 110, -10, -10), 10));
        Assert.Contains(r2, c => c.Distance(new Coordinate(90, 0)) < 1e-3);
        Assert.Contains(r2, c => c.Distance(new Coordinate(100, 10)) < 1e-3);
        // Points between the tangent points all lie 10 from the centre 90, 10.
        Assert.All(r2.Where(c => c.X > 90.01 && c.Y < 9.99), c => Assert.Equal(10, c.Distance(new Coordinate(90, 10)), 2));
        Assert.True(r2.Min(c => c.Distance(new Coordinate(0, 0))) < 0.2 && r2.Min(c => c.Distance(new Coordinate(100, 100))) < 0.2);
        // The arc piece, whose last point lies next to the end of the joined path, is turned and added
        // there instead of at the front, so no step jumps across the field (before: 127).
        var r4 = Assert.Single(AGENGINE.AGE_FILLET2(L(0, 0, 100, 0, 0, 100), L(0, -20, 100, -20, 100, 100, 0, 100, 0, -20), 10));
        Assert.True(r4.Zip(r4.Skip(1), (a, b) => a.Distance(b)).Max() < 100);

        // First segment, last segment and the middle, each offset by +R and -R.
        var r3 = AGENGINE.AGE_FILLET3(L(0, 0, 100, 0, 100, 100, 0, 100), null, null, 10);
        // Three pieces, two sides each.
        Assert.Equal(6, r3.Count);
        // The first segment at y 0 gives 10 and -10; the last, at y 100 running west, gives 90 and
        // 110, so +R is left of travel each time.
        Assert.Equal(new[] { 10.0, -10, 90, 110 }, r3.Take(4).Select(l => l.Select(c => System.Math.Round(c.Y, 6)).Distinct().Single()));
        Assert.Equal(new[] { 90.0, 110 }, r3.Skip(4).Select(l => l.Select(c => System.Math.Round(c.X, 6)).Distinct().Single()));
    }
}

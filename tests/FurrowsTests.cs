using System.Collections.Generic;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

[Collection("AGE")]
public class FurrowsTests
{
    [Fact]
    public void AGE_FURROWS_lays_lines_every_SPC_from_the_curve()
    {
        var field = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 50), new Coordinate(0, 50), new Coordinate(0, 0) };
        var curve = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0) };
        // PT (50,45), not jobs.md's (50,40): the 1000 m extension of the curve lifts its far end by
        // sin(pi)*1000 = 1.2e-13, so PT on the 4th level measures 39.9999999999999 and gets 3 levels.
        var r = AGENGINE.AGE_FURROWS(new List<List<Coordinate>> { field }, new List<List<Coordinate>>(), curve, new Coordinate(50, 45),
            10, false, 0, 0, 2, false, 0, 0, null);
        var ys = r.Item1.Select(l => System.Math.Round(l.Average(c => c.Y))).OrderBy(y => y).ToList();
        Assert.Equal(new double[] { 0, 10, 20, 30, 40 }, ys);
        Assert.Equal(new[] { true, false, true, false, true }, r.Item3);

        // A cover zone over the whole field, whose obstacle leaves a hole: the line at y=20 is cut in two.
        r = AGENGINE.AGE_FURROWS(G.L(G.RECT(0, 0, 100, 50)), G.L(G.RECT(40, 15, 20, 10)), G.P(0, 0, 100, 0), new Coordinate(50, 45), 10, false, 0, 0, 2, false, 0, 0, G.L(G.RECT(0, 0, 100, 50)));
        Assert.Equal(new double[] { 0, 10, 20, 20, 30, 40 }, r.Item1.Select(l => System.Math.Round(l.Average(c => c.Y))).OrderBy(y => y));

        // A closed curve round three squares joined by narrow necks: inside it the offsets part into
        // one ring a square at 7 and 14, for furrows and centre strips alike (after the 20 outline edges
        // that the strip at 0 leaves); none jumps from square to square.
        var three = G.P(0, 0, 30, 0, 30, 10, 40, 10, 40, 0, 70, 0, 70, 12, 80, 12, 80, 0, 110, 0, 110, 30, 80, 30, 80, 18, 70, 18, 70, 30, 40, 30, 40, 20, 30, 20, 30, 30, 0, 30, 0, 0);
        r = AGENGINE.AGE_FURROWS(G.L(three), G.L(), new List<Coordinate>(three), new Coordinate(15, 15), 7, true, 1, 2, 1, false, 0, 0, null);
        Assert.Equal(6, r.Item1.Count);
        Assert.All(r.Item1, l => Assert.InRange(ENV(l).Width, 0, 20));
        Assert.Equal(26, r.Item2.Count);
    }

    [Fact]
    public void AGE_HEADLANDS_puts_lines_at_half_spacings_inside_the_field()
    {
        var field = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 50), new Coordinate(0, 50), new Coordinate(0, 0) };
        var (plines, pcrops, hdext, hdint) = AGENGINE.AGE_HEADLANDS(new List<List<Coordinate>> { field }, 2, -3, false, 0, 0, false);
        Assert.Equal(2, plines.Count);
        Assert.Empty(pcrops); Assert.Empty(hdint);
        var rings = plines.Concat(hdext).Select(l => new LineString(l.ToArray()).EnvelopeInternal).ToList();
        Assert.Equal(new[] { 1.5, 4.5, 6.0 }, rings.Select(e => e.MinX));
        Assert.Equal(new[] { 48.5, 45.5, 44.0 }, rings.Select(e => e.MaxY));

        // Three squares joined by necks 10 and 6 wide: at 6 in the level has three parts, while the
        // strip 2 outside it keeps the wider neck and has two.
        var three = G.P(0, 0, 30, 0, 30, 10, 40, 10, 40, 0, 70, 0, 70, 12, 80, 12, 80, 0, 110, 0, 110, 30, 80, 30, 80, 18, 70, 18, 70, 30, 40, 30, 40, 20, 30, 20, 30, 30, 0, 30, 0, 0);
        var (p3, c3, _, _) = AGENGINE.AGE_HEADLANDS(G.L(three), 1, -12, true, 2, 4, false);
        Assert.Equal(3, p3.Count);
        Assert.Equal(5, c3.Count);
    }

    static Envelope ENV(List<Coordinate> l) => new LineString(l.ToArray()).EnvelopeInternal;
    static void ENVNEAR(Envelope e, List<Coordinate> l, double tol)
    {
        var g = ENV(l);
        Assert.True(System.Math.Abs(g.MinX - e.MinX) < tol && System.Math.Abs(g.MaxX - e.MaxX) < tol && System.Math.Abs(g.MinY - e.MinY) < tol && System.Math.Abs(g.MaxY - e.MaxY) < tol, g.ToString());
    }
    static List<Tecgraf.FieldData.Point> SEL() => new List<Tecgraf.FieldData.Point> { new Tecgraf.FieldData.Point(0, 0), new Tecgraf.FieldData.Point(100, 0), new Tecgraf.FieldData.Point(100, 50) };

    [Fact]
    public void Cover_based_furrows()
    {
        var field = G.RECT(0, 0, 100, 50);
        var curve = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0) };
        // Worked outline from the curve to the last whole pass before PT (25 away, SPC 10: 20).
        var (cover, del) = AGENGINE.AGE_COVER(curve, new Coordinate(50, 25), 10);
        Assert.False(del);
        ENVNEAR(new Envelope(0, 100, 0, 20), Assert.Single(AGENGINE.AGE_COVERED(new List<List<Coordinate>> { field }, cover, new List<List<Coordinate>>())), 1e-6);
        ENVNEAR(new Envelope(0, 100, 20.1, 50), Assert.Single(AGENGINE.AGE_COVERED(new List<List<Coordinate>> { field }, field, new List<List<Coordinate>> { G.RECT(0, 0, 100, 20) })), 1e-6);
        ENVNEAR(new Envelope(20, 80, 20, 30), AGENGINE.AGE_COVER(field, new Coordinate(50, 25), 10).Item1, 1e-6);

        AGENGINE.AGK_CVR_SBUFFER(new LineString(curve.ToArray()), new Coordinate(50, 10.6));
        Assert.Equal(10.6, System.Math.Abs(AGENGINE.DIST_FURROWS), 6);
        Assert.Empty(AGENGINE.AGK_COVER_OFFSET(curve, 2));
        Assert.Equal(new double[] { 2, 4, 6, 8, 10 }, AGENGINE.LST_FURROWS.Select(g => System.Math.Round(g.Coordinates.Average(c => c.Y), 6)));
        AGENGINE.AGE_ALLOWED_LIMITS_SELECTED = new List<List<Tecgraf.FieldData.Point>>();
        Assert.Empty(AGENGINE.AGK_FURROWS(field, new List<List<Coordinate>> { field }, new Coordinate(50, 10.6)));
        AGENGINE.AGE_ALLOWED_LIMITS_SELECTED.Add(SEL());
        var fur = AGENGINE.AGK_FURROWS(field, new List<List<Coordinate>> { field }, new Coordinate(50, 10.6));
        Assert.Equal(new double[] { 2, 4, 6, 8, 10 }, fur.Select(l => System.Math.Round(l.Average(c => c.Y), 6)));
        Assert.All(fur, l => Assert.Equal(100, new LineString(l.ToArray()).Length, 6));
    }

    [Fact]
    public void AGE_CROP_LINES_around_closed_and_open_curves()
    {
        // Closed curve starting mid-edge (a corner start leaves buffer end-cap points in the rings).
        var ring = new List<Coordinate> { new Coordinate(50, 0), new Coordinate(100, 0), new Coordinate(100, 50), new Coordinate(0, 50), new Coordinate(0, 0), new Coordinate(50, 0) };
        var none = new List<List<Coordinate>>();
        AGENGINE.AGE_ALLOWED_LIMITS_SELECTED = new List<List<Tecgraf.FieldData.Point>>();
        Assert.Same(ring, Assert.Single(AGENGINE.AGE_CROP_LINES(new List<List<Coordinate>> { ring }, none, 3, 2, false)));
        AGENGINE.AGE_ALLOWED_LIMITS_SELECTED.Add(SEL());
        var r = AGENGINE.AGE_CROP_LINES(new List<List<Coordinate>> { ring }, none, 3, 2, false);
        Assert.Equal(3, r.Count);
        Assert.Same(ring, r[0]);
        ENVNEAR(new Envelope(2, 98, 2, 48), r[1], 1e-6);
        ENVNEAR(new Envelope(-2, 102, -2, 52), r[2], 1e-6);

        var open = AGENGINE.AGE_CROP_LINES(new List<List<Coordinate>> { new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0) } },
            new List<List<Coordinate>> { G.RECT(0, -20, 100, 40) }, 3, 2, false);
        Assert.Equal(new double[] { 0, 2, -2 }, open.Select(l => System.Math.Round(l.Average(c => c.Y), 6)));
        Assert.All(open, l => ENVNEAR(new Envelope(0, 100, l[0].Y, l[0].Y), l, 1e-6));

        // Spacing far beyond a short curve: its buffers come in several parts, each its own line.
        System.Func<List<List<Coordinate>>, int> SHARED = ls => ls.Sum(l => l.Distinct().Count()) - ls.SelectMany(l => l).Distinct().Count();
        Assert.Equal(0, SHARED(AGENGINE.AGE_CROP_LINES(new List<List<Coordinate>> { G.P(0, 0, 10, 0, 10, 10, 0, 0) }, none, 3, 40, false).Skip(1).ToList()));
        Assert.Equal(0, SHARED(AGENGINE.AGE_CROP_LINES(new List<List<Coordinate>> { G.P(0, 0, 10, 0, 10, 10) }, new List<List<Coordinate>> { G.RECT(-500, -500, 1000, 1000) }, 3, 100, false)));
    }

    [Fact]
    public void Roads_union_and_merge()
    {
        var f = new MultiPolygon(new[] { new Polygon(new LinearRing(G.RECT(0, 0, 100, 100).ToArray())) });
        var (parts, rest) = AGENGINE.AGE_ROAD(new List<MultiPolygon> { f }, new List<LineString> { new LineString(new[] { new Coordinate(50, -10), new Coordinate(50, 110) }) }, 6);
        Assert.Empty(rest);
        Assert.Equal(2, parts.Count);
        ENVNEAR(new Envelope(0, 47, 0, 100), parts.OrderBy(p => p[0].X).First(), 1e-6);
        ENVNEAR(new Envelope(53, 100, 0, 100), parts.OrderBy(p => p[0].X).Last(), 1e-6);
        // A looped road: the outer piece's shell and hole, and the island inside, each a closed ring.
        var loop = new List<LineString> { new LineString(G.RECT(30, 30, 40, 40).ToArray()) };
        foreach (var road in new[] { AGENGINE.AGE_ROAD(new List<MultiPolygon> { f }, loop, 6).Item1, AGENGINE.AGE_ROAD_OLD(new List<MultiPolygon> { f }, loop, 6) })
        {
            Assert.Equal(new[] { 0.0, 27, 33 }, road.Select(l => ENV(l).MinX).OrderBy(x => x));
            Assert.All(road, l => Assert.Equal(l[0], l.Last()));
        }

        MultiPolygon SQ(double x) => new MultiPolygon(new[] { new Polygon(new LinearRing(G.RECT(x, 0, 10, 10).ToArray())) });
        var (u, urest) = AGENGINE.AGE_UNION(new List<MultiPolygon> { SQ(0), SQ(13) }, 2);
        Assert.Empty(urest);
        ENVNEAR(new Envelope(0, 23, 0, 10), Assert.Single(u), 0.01);
        // Eight squares around an empty middle merge into one shape whose hole is a ring of its own.
        var ring8 = new[] { 0, 13, 26 }.SelectMany(x => new[] { 0, 13, 26 }.Where(y => x != 13 || y != 13).Select(y => new MultiPolygon(new[] { new Polygon(new LinearRing(G.RECT(x, y, 10, 10).ToArray())) }))).ToList();
        var u8 = AGENGINE.AGE_UNION(ring8, 2).Item1;
        Assert.Equal(2, u8.Count);
        ENVNEAR(new Envelope(0, 36, 0, 36), u8[0], 0.01);
        ENVNEAR(new Envelope(10, 26, 10, 26), u8[1], 1);

        var m = AGENGINE.AGE_MERGE(new List<List<Coordinate>> { new List<Coordinate> { new Coordinate(0, 0), new Coordinate(10, 0) }, new List<Coordinate> { new Coordinate(0, 3), new Coordinate(10, 3) } }, 2);
        ENVNEAR(new Envelope(0, 10, 0, 3), Assert.Single(m), 0.1);
    }

    [Fact]
    public void AGE_REFUELPTS_stops_every_DIS_or_at_an_earlier_limit_crossing()
    {
        // 1200 m, not 1000 m, so that no stop falls exactly at the end of the line: that case has its own test.
        var seq = new List<List<Coordinate>> { new List<Coordinate> { new Coordinate(500000, 7500000), new Coordinate(501200, 7500000) } };
        Assert.Equal(new double[] { 500000, 500500, 501000 }, AGENGINE.AGE_REFUELPTS(seq, new List<List<Coordinate>>(), 500, 80).Select(c => c.X));
        var lim = new List<List<Coordinate>> { new List<Coordinate> { new Coordinate(500450, 7499990), new Coordinate(500450, 7500010) } };
        Assert.Equal(new double[] { 500000, 500450, 500950 }, AGENGINE.AGE_REFUELPTS(seq, lim, 500, 80).Select(c => c.X));
        // A crossing 10 after the stop at 1000 is short of 80% of the next target (1500).
        var lim2 = new List<List<Coordinate>> { new List<Coordinate> { new Coordinate(501010, 7499990), new Coordinate(501010, 7500010) } };
        Assert.Equal(new double[] { 500000, 500500, 501000 }, AGENGINE.AGE_REFUELPTS(seq, lim2, 500, 80).Select(c => c.X));
        // A 200 m line short of the carried 300 takes its crossing at 1300; spacing restarts there.
        var seq3 = new List<List<Coordinate>> { seq[0], new List<Coordinate> { new Coordinate(501200, 7500000), new Coordinate(501400, 7500000) }, new List<Coordinate> { new Coordinate(501400, 7500000), new Coordinate(502400, 7500000) } };
        var lim3 = new List<List<Coordinate>> { new List<Coordinate> { new Coordinate(501300, 7499990), new Coordinate(501300, 7500010) } };
        Assert.Equal(new double[] { 500000, 500500, 501000, 501300, 501800, 502300 }, AGENGINE.AGE_REFUELPTS(seq3, lim3, 500, 50).Select(c => c.X));
    }
}

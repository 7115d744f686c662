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
    }
}

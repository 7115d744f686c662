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
        var r = AGENGINE.AGE_FURROWS(new List<List<Coordinate>> { field }, new List<List<Coordinate>>(), curve, new Coordinate(50, 40),
            10, false, 0, 0, 2, false, 0, 0, null);
        foreach (var l in r.Item1) System.Console.WriteLine(string.Join(" ", l.Select(c => $"({c.X:0.##},{c.Y:0.##})")));
        var ys = r.Item1.Select(l => System.Math.Round(l.Average(c => c.Y))).OrderBy(y => y).ToList();
        Assert.Equal(new double[] { 0, 10, 20, 30, 40 }, ys);
        Assert.Equal(new[] { true, false, true, false, true }, r.Item3);
    }
}

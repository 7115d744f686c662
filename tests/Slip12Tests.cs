using System.Collections.Generic;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

// Issue 12: items 1-5 here; items 6 and 7 extend WebTests.
[Collection("AGE")]
public class Slip12Tests
{
    [Fact] // 1
    public void OBSTACLES_EXTRA_runs_from_one_contact_around_the_obstacle_to_the_other()
    {
        var cases = new[] {
            (G.P(40, -10, 60, -10, 60, 10, 40, 10, 40, -10), G.P(40, 3, 40, 0, 40, -10, 60, -10, 60, 0, 60, 3)),
            (G.P(40, -10, 60, -10, 60, 10, 40, 10, 40, 1, 40, -10), G.P(40, 3, 40, 1, 40, 0, 40, -10, 60, -10, 60, 0, 60, 3)) };
        foreach (var (obs, exp) in cases)
        {
            var o = AGENGINE.AGE_OBSTACLES_EXTRA(obs, G.P(0, 0, 100, 0), 3, new Coordinate(50, 30)).Item1[0];
            G.Near(exp, o.Distinct().ToList());
            Assert.Equal(46, new LineString(o.ToArray()).Length, 6);
        }
    }

    [Fact] // 2
    public void BEARING_AZIMUTH_of_a_due_east_leg_is_90()
    {
        Assert.Equal("90d 0' 0\"", AGENGINE.AGE_BEARING_AZIMUTH(new Coordinate(0, 0), new Coordinate(100, 0)).SENTIDO);
    }

    [Fact] // 3
    public void BREAK_BYVERTICES_breaks_a_line_of_NUMVERT_plus_one_points()
    {
        Assert.Equal(new[] { "0-3", "3-4" }, AGENGINE.AGE_BREAK_BYVERTICES(G.P(0, 0, 1, 0, 2, 0, 3, 0, 4, 0), 4).Select(p => p[0].X + "-" + p.Last().X));
    }

    [Fact] // 4
    public void EXTEND_HEADLANDS_keeps_a_border_with_no_sharp_corner_as_its_closed_ring()
    {
        var ring = AGENGINE.AGE_CIRCLE(new Coordinate(0, 0), 50, 10);
        G.Near(ring, Assert.Single(AGENGINE.AGE_EXTEND_HEADLANDS(ring.ToList(), 120, 10, 5)));
    }

    [Fact] // 5
    public void TIE_ENDPOINTS_puts_the_end_tie_DTIE_before_the_end()
    {
        G.Near(G.P(0, 0, 1, 0, 10, 0, 19, 0, 20, 0), AGENGINE.AGE_TIE_ENDPOINTS(G.P(0, 0, 10, 0, 20, 0), 1));
    }
}

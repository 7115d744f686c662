/*
 * Each fact calls one AGENGINE routine on a small hand-built case, mostly through the G helpers,
 * and checks the geometry, count or text it returns. Membership in the AGE collection makes xUnit
 * run these facts one at a time with every other class in that collection. The project fact writes
 * its files under the working directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

// Cases of obstacle paths, bearings, breaking, headlands, projects, parallelism, gaps, centrelines, close rows and rounding.
[Collection("AGE")]
public class PathCaseTests
{
    [Fact]
    public void OBSTACLES_EXTRA_runs_from_one_contact_around_the_obstacle_to_the_other()
    {
        // Both obstacles are the 20 by 20 square from x 40 to 60 across the line y = 0. The second
        // ring adds a vertex at (40, 1) on its left edge, which the expected path also passes
        // through.
        var cases = new[] {
            (G.P(40, -10, 60, -10, 60, 10, 40, 10, 40, -10), G.P(40, 3, 40, 0, 40, -10, 60, -10, 60, 0, 60, 3)),
            (G.P(40, -10, 60, -10, 60, 10, 40, 10, 40, 1, 40, -10), G.P(40, 3, 40, 1, 40, 0, 40, -10, 60, -10, 60, 0, 60, 3)) };
        foreach (var (obs, exp) in cases)
        {
            // The path goes under the square, on the side away from (50, 30). With 3 passed, the
            // expected ends sit 3 units up from the contacts (40, 0) and (60, 0).
            var o = AGENGINE.AGE_OBSTACLES_EXTRA(obs, G.P(0, 0, 100, 0), 3, new Coordinate(50, 30)).Item1[0];
            // Distinct drops repeated vertices before the comparison, so a point emitted twice
            // does not fail the match.
            G.Near(exp, o.Distinct().ToList());
            // The length works out as 3 + 10 + 20 + 10 + 3 = 46. It is the same for both rings
            // because the extra vertex lies on the edge already walked.
            Assert.Equal(46, new LineString(o.ToArray()).Length, 6);
        }
    }

    [Fact]
    public void BEARING_AZIMUTH_of_a_due_east_leg_is_90()
    {
        // The bearing comes back as degrees, minutes and seconds in one string, and a leg along +X
        // reads 90.
        Assert.Equal("90d 0' 0\"", AGENGINE.AGE_BEARING_AZIMUTH(new Coordinate(0, 0), new Coordinate(100, 0)).SENTIDO);
    }

    [Fact]
    public void BREAK_BYVERTICES_breaks_a_line_of_NUMVERT_plus_one_points()
    {
        // Five points with 4 give a first piece holding vertices 0 to 3 and a second piece that
        // starts again at the shared vertex 3.
        Assert.Equal(new[] { "0-3", "3-4" }, AGENGINE.AGE_BREAK_BYVERTICES(G.P(0, 0, 1, 0, 2, 0, 3, 0, 4, 0), 4).Select(p => p[0].X + "-" + p.Last().X));
    }

    [Fact]
    public void EXTEND_HEADLANDS_keeps_a_border_with_no_sharp_corner_as_its_closed_ring()
    {
        // A border with no sharp corner is expected back as exactly one ring equal to the circle
        // passed in.
        var ring = AGENGINE.AGE_CIRCLE(new Coordinate(0, 0), 50, 10);
        G.Near(ring, Assert.Single(AGENGINE.AGE_EXTEND_HEADLANDS(ring.ToList(), 120, 10, 5)));
    }

    [Fact]
    public void AGE_WRITE_PROJECT_saved_again_replaces_the_AGX()
    {
        // GetFullPath resolves against the working directory, which is where the .AGX is looked
        // for as well.
        string json = Path.GetFullPath("again.json");
        AGENGINE.AGE_WRITE_PROJECT(json, new List<AGENGINE.DAP_INFO> { new AGENGINE.DAP_INFO { DAP_FILE = "a.tif" } });
        AGENGINE.AGE_WRITE_PROJECT(json, new List<AGENGINE.DAP_INFO> { new AGENGINE.DAP_INFO { DAP_FILE = "b.tif" } });
        // The JSON is gone after writing. A single b.tif entry shows that the second write
        // replaced the .AGX rather than adding to it.
        Assert.False(File.Exists(json));
        Assert.Equal("b.tif", Assert.Single(AGENGINE.AE_EXTRACT_AGX(Path.ChangeExtension(json, ".AGX"))).DAP_FILE);
    }

    [Fact]
    public void AGE_PARALLELISM_keeps_samples_on_the_axes()
    {
        // Only the sample at (0,0) itself is still taken for AGE_POINTATDIST's "no point" (51 and 102 elsewhere).
        var p = AGENGINE.AGE_PARALLELISM(G.L(G.P(0, 0, 100, 0), G.P(0, 1, 100, 1), G.P(0, 14, 100, 14)), 2, 10);
        Assert.Equal((50, 101), (p.lpara_minimo.Count, p.lpara_maximo.Count));
    }

    [Fact]
    public void AGE_FIXGAPS_moves_the_last_point_too()
    {
        // Every point, the last one included, is expected to land on the line y = 2, with x moved
        // slightly, within 0.001.
        var r = AGENGINE.AGE_FIXGAPS(G.P(0, 1, 10, 1.5, 20, 1, 30, 1.2), G.L(G.P(-100, 2, 100, 2)));
        G.Near(G.P(-0.05, 2, 10.025, 2, 19.98, 2, 29.984, 2), r, 0.001);
    }

    [Fact]
    public void AGE_CVG2AXS_METODO_0_pairs_the_sides_across_the_strip()
    {
        // The strip is 20 long and 4 wide, with vertices every 2 units: eleven along y = 0 going
        // east, then eleven along y = 4 coming back.
        var ring = new List<Coordinate>();
        for (int x = 0; x <= 20; x += 2) ring.Add(new Coordinate(x, 0));
        for (int x = 20; x >= 0; x -= 2) ring.Add(new Coordinate(x, 4));
        // METODO 0 pairs opposite vertices, so the single axis runs down the middle at y = 2, with
        // x from 0 to 20 in steps of 2.
        var ax = Assert.Single(AGENGINE.AGE_CVG2AXS(G.L(ring), 0));
        G.Near(Enumerable.Range(0, 11).Select(i => new Coordinate(2 * i, 2)).ToList(), ax);
    }

    [Fact]
    public void AGE_TOO_CLOSE_with_DEL_returns_the_cut_rows()
    {
        // The second row overlaps the first from x 50 to 100 only 1 apart, under the 1.5 limit.
        // With true, the first row is cut short at 48.92, and the second row and the row 9 further
        // up come back untouched.
        var r = AGENGINE.AGE_TOO_CLOSE(G.L(G.P(0, 0, 100, 0), G.P(50, 1, 150, 1), G.P(0, 10, 100, 10)), 1.5, true);
        Assert.Equal(3, r.Count);
        G.Near(G.P(0, 0, 48.92, 0), r[0]);
        G.Near(G.P(50, 1, 150, 1), r[1]);
        G.Near(G.P(0, 10, 100, 10), r[2]);
    }

    [Fact]
    public void AGE_ROUND_GEOMETRY_starts_on_the_lines()
    {
        // The four sides of the 100 by 20 rectangle are given with a radius of 5. INITIAL_SPL must
        // lie on the left side and INITIAL_RND on the right side, within 1e-9.
        var r = AGENGINE.AGE_ROUND_GEOMETRY(G.RECT(0, 0, 100, 20), 5, G.P(0, 0, 100, 0), G.P(0, 20, 100, 20), G.P(0, 20, 0, 0), G.P(100, 0, 100, 20));
        Assert.True(new LineString(G.P(0, 20, 0, 0).ToArray()).Distance(new Point(r.INITIAL_SPL)) < 1e-9, r.INITIAL_SPL.ToString());
        Assert.True(new LineString(G.P(100, 0, 100, 20).ToArray()).Distance(new Point(r.INITIAL_RND)) < 1e-9, r.INITIAL_RND.ToString());
    }
}

// Issue 12, items 9-14 (item 8 is in ImageTests).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

[Collection("AGE")]
public class Slip12bTests
{
    [Fact] // 9
    public void AGE_WRITE_PROJECT_saved_again_replaces_the_AGX()
    {
        string json = Path.GetFullPath("again.json");
        AGENGINE.AGE_WRITE_PROJECT(json, new List<AGENGINE.DAP_INFO> { new AGENGINE.DAP_INFO { DAP_FILE = "a.tif" } });
        AGENGINE.AGE_WRITE_PROJECT(json, new List<AGENGINE.DAP_INFO> { new AGENGINE.DAP_INFO { DAP_FILE = "b.tif" } });
        Assert.False(File.Exists(json));
        Assert.Equal("b.tif", Assert.Single(AGENGINE.AE_EXTRACT_AGX(Path.ChangeExtension(json, ".AGX"))).DAP_FILE);
    }

    [Fact] // 10
    public void AGE_PARALLELISM_keeps_samples_on_the_axes()
    {
        // Only the sample at (0,0) itself is still taken for AGE_POINTATDIST's "no point" (51 and 102 elsewhere).
        var p = AGENGINE.AGE_PARALLELISM(G.L(G.P(0, 0, 100, 0), G.P(0, 1, 100, 1), G.P(0, 14, 100, 14)), 2, 10);
        Assert.Equal((50, 101), (p.lpara_minimo.Count, p.lpara_maximo.Count));
    }

    [Fact] // 11
    public void AGE_FIXGAPS_moves_the_last_point_too()
    {
        var r = AGENGINE.AGE_FIXGAPS(G.P(0, 1, 10, 1.5, 20, 1, 30, 1.2), G.L(G.P(-100, 2, 100, 2)));
        G.Near(G.P(-0.05, 2, 10.025, 2, 19.98, 2, 29.984, 2), r, 0.001);
    }

    [Fact] // 12
    public void AGE_CVG2AXS_METODO_0_pairs_the_sides_across_the_strip()
    {
        var ring = new List<Coordinate>();
        for (int x = 0; x <= 20; x += 2) ring.Add(new Coordinate(x, 0));
        for (int x = 20; x >= 0; x -= 2) ring.Add(new Coordinate(x, 4));
        var ax = Assert.Single(AGENGINE.AGE_CVG2AXS(G.L(ring), 0));
        G.Near(Enumerable.Range(0, 11).Select(i => new Coordinate(2 * i, 2)).ToList(), ax);
    }

    [Fact] // 13
    public void AGE_TOO_CLOSE_with_DEL_returns_the_cut_rows()
    {
        var r = AGENGINE.AGE_TOO_CLOSE(G.L(G.P(0, 0, 100, 0), G.P(50, 1, 150, 1), G.P(0, 10, 100, 10)), 1.5, true);
        Assert.Equal(3, r.Count);
        G.Near(G.P(0, 0, 48.92, 0), r[0]);
        G.Near(G.P(50, 1, 150, 1), r[1]);
        G.Near(G.P(0, 10, 100, 10), r[2]);
    }

    [Fact] // 14
    public void AGE_ROUND_GEOMETRY_starts_on_the_lines()
    {
        var r = AGENGINE.AGE_ROUND_GEOMETRY(G.RECT(0, 0, 100, 20), 5, G.P(0, 0, 100, 0), G.P(0, 20, 100, 20), G.P(0, 20, 0, 0), G.P(100, 0, 100, 20));
        Assert.True(new LineString(G.P(0, 20, 0, 0).ToArray()).Distance(new Point(r.INITIAL_SPL)) < 1e-9, r.INITIAL_SPL.ToString());
        Assert.True(new LineString(G.P(100, 0, 100, 20).ToArray()).Distance(new Point(r.INITIAL_RND)) < 1e-9, r.INITIAL_RND.ToString());
    }
}

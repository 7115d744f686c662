// Cases of candidates, the statistics report, smoothing, headlands, roads, cover bands and connecting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;
using FPoint = Tecgraf.FieldData.Point;

[Collection("AGE")]
public class LayoutCaseTests
{
    /// <summary>
    /// The rectangle is 100 x 50 from (x0, y0), and Take(4) drops its closing point, so each limit
    /// is an open ring of four FPoints.
    /// </summary>
    static List<FPoint> OPEN(double x0, double y0) => G.RECT(x0, y0, 100, 50).Take(4).Select(c => new FPoint(c.X, c.Y)).ToList();
    /// <summary>
    /// Rounding to two decimals lets results be compared as text without floating noise.
    /// </summary>
    static string S(IEnumerable<Coordinate> l) => string.Join(" ", l.Select(c => $"({Math.Round(c.X, 2)},{Math.Round(c.Y, 2)})"));

    [Fact]
    public void FILTER_CANDIDATES_gives_the_description_of_each_selected_limit()
    {
        List<FPoint> L = OPEN(0, 0), T = OPEN(200, 0);
        AGENGINE.AGE_ALLOWED_LIMITS = new List<List<FPoint>> { L, T };
        AGENGINE.AGE_ALLOWED_DESCRIPTIONS = new List<string> { "Talhão L", "Talhão T" };
        // The candidates come as T then L. The selected limits and their descriptions are expected
        // in that order and still paired; Assert.Equal compares the lists by content.
        AGENGINE.AGE_FILTER_CANDIDATES(new List<List<FPoint>> { OPEN(200, 0), OPEN(0, 0) }, 1, 0.9, true, true);
        Assert.Equal(new[] { T, L }, AGENGINE.AGE_ALLOWED_LIMITS_SELECTED);
        Assert.Equal(new[] { "Talhão T", "Talhão L" }, AGENGINE.AGE_ALLOWED_DESCRIPTIONS_SELECTED);
    }

    [Fact]
    public void STATISTICS_report_has_headings_and_labelled_values_on_their_own_lines()
    {
        var rtb = new RichTextBox();
        AGENGINE.AE_STATISTICS(rtb, 0, 0, 37, 10000, 0, 0, 0, 0, 0, 0, AGENGINE.AE_MPOLYGONS(G.L(G.RECT(0, 0, 100, 100))),
            new List<LineString>(), 5, 20, 3, 6, 60000, 80, 0.5, 5, 200, 15);
        // Dropping "\r" lets the split work with either line ending.
        var lines = rtb.Text.Replace("\r", "").Split('\n');
        foreach (string line in new[] { "ESTATÍSTICAS DE PLANTIO", "Linhas Guia", "Número: 37 linhas", "CONSUMO MÉDIO ESTIMADO", "N° de Recargas: 1" })
            Assert.Contains(line, lines);
    }

    [Fact]
    public void SMOOTH_CURVE_keeps_the_curve_outside_a_region_it_does_not_touch()
    {
        var curve = G.P(0, 0, 50, 10, 100, 0);
        // The region spans y 50 to 60 while the curve peaks at y 10, so the two never touch.
        var r = AGENGINE.AGE_SMOOTH_CURVE(curve, 10, 1, 10, 5, 1, G.L(G.RECT(0, 50, 10, 10)));
        Assert.Equal(S(curve), S(Assert.Single(r)));
    }

    [Fact]
    public void HEADLANDS_add_nothing_for_a_level_or_strip_that_leaves_nothing()
    {
        var r = AGENGINE.AGE_HEADLANDS(G.L(G.RECT(0, 0, 100, 10)), 2, -4, false, 0, 0, false);
        Assert.Single(r.Item1);
        Assert.Empty(r.Item3);
        r = AGENGINE.AGE_HEADLANDS(G.L(G.RECT(0, 0, 100, 10)), 1, -4, true, 2, 8, false);
        Assert.Single(r.Item2);
    }

    [Fact]
    public void ROAD_without_a_crossing_returns_each_field_as_its_own_ring()
    {
        // The road runs at y 500, above both 100 x 100 fields, so it crosses neither of them.
        var r = AGENGINE.AGE_ROAD(AGENGINE.AE_MPOLYGONS(G.L(G.RECT(0, 0, 100, 100), G.RECT(200, 0, 100, 100))),
            new List<LineString> { new LineString(G.P(0, 500, 100, 500).ToArray()) }, 6);
        Assert.Equal(2, r.Item1.Count);
        // Each returned ring must be closed, with its first point equal to its last.
        Assert.All(r.Item1, l => Assert.Equal(l[0], l.Last()));
    }

    [Fact]
    public void CVR_MBUFFER_gives_each_band_once()
    {
        var mb = AGENGINE.AGK_CVR_MBUFFER(AGENGINE.AE_MPOLYGONS(G.L(G.RECT(0, 0, 100, 35)))[0], new LineString(G.P(0, 0, 100, 0).ToArray()), 10);
        // The areas equal 100 x 10, 100 x 20 and 100 x 30 in the field 35 tall, and each appears
        // once.
        Assert.Equal(new[] { 1000.0, 2000, 3000 }, mb.Select(g => Math.Round(g.Area)));
    }

    [Fact]
    public void CONNECT_returns_a_piece_joined_in_the_first_pass_only_once()
    {
        // The gaps are 0.71 from (10,0) to (10.5,0.5), 0.32 from (20,5) to (20.3,5.1) and 0.61
        // from (10.1,-0.6) to (10,0), all under 1. The first piece ends up joined to the last one,
        // reversed, and appears in only one result.
        var r = AGENGINE.AGE_CONNECT(G.L(G.P(0, 0, 10, 0), G.P(10.5, 0.5, 20, 5), G.P(20.3, 5.1, 30, 9.9), G.P(10.2, -10, 10.1, -0.6)), 1, 0.1);
        Assert.Equal(new[] { "(10.5,0.5) (20,5) (20.3,5.1) (30,9.9)", "(10.2,-10) (10.1,-0.6) (10,0) (0,0)" }, r.Select(S));
    }
}

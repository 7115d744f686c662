/*
 * Checks AGENGINE's field routines against small rectangles and grids: allowed-limit selection, a
 * KML write/read round trip, contour levels, field lookup and touching, grid sampling and
 * centroids, colour parsing, and the thumbnail bitmap with its coordinate file. Several calls read
 * static state that a test sets first (AGE_ALLOWED_LIMITS, COORDINATES.AE_EPSG_CODE), and the file
 * tests use fixed paths under c:/tecgraf. OPEN turns the first four points of G.RECT into
 * FieldData points.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AGE;
using AGK_Translation_Loader;
using NetTopologySuite.Geometries;
using Xunit;
using FPoint = Tecgraf.FieldData.Point;

/// <summary>
/// Shares the "AGE" collection so it never runs alongside the other tests that change the same
/// statics.
/// </summary>
[Collection("AGE")]
public class FieldTests
{
    static List<FPoint> OPEN(double x0, double y0, double w, double h) => G.RECT(x0, y0, w, h).Take(4).Select(c => new FPoint(c.X, c.Y)).ToList();

    [Fact]
    public void AGE_FILTER_CANDIDATES_selects_the_allowed_limit_and_rejects_the_far_candidate()
    {
        var allowed = OPEN(0, 0, 100, 50);
        AGENGINE.AGE_ALLOWED_LIMITS = new List<List<FPoint>> { allowed };
        AGENGINE.AGE_ALLOWED_DESCRIPTIONS = new List<string> { "A" };
        var far = OPEN(1000, 1000, 100, 50);
        // The candidate shifted by 0.3 matches the allowed limit, while the one 1000 away matches
        // nothing.
        Assert.True(AGENGINE.AGE_FILTER_CANDIDATES(new List<List<FPoint>> { OPEN(0.3, 0.3, 100, 50), far }, 1, 0.9, true, true));
        // Assert.Same requires that the very list instance is selected, not an equal copy.
        Assert.Same(allowed, Assert.Single(AGENGINE.AGE_ALLOWED_LIMITS_SELECTED));
        Assert.Same(far, Assert.Single(AGENGINE.AGE_ALLOWED_LIMITS_REJECTED));
    }

    [Fact]
    public void KML_written_with_AE_WRITE_KMZ_reads_back_with_AE_READ_KML()
    {
        COORDINATES.AE_EPSG_CODE = "32723"; COORDINATES.AE_EPSG_DESCRIPTION = "WGS 84 / UTM zone 23S";
        string file = @"c:\tecgraf\agengine\data\doc.kml";
        var sq = G.RECT(300000, 7500000, 100, 100);
        var none = new List<List<Coordinate>>();
        string asked = null;
        // Answers the message box the writer raises with No and records its title.
        UI.ANSWER_BOX(DialogResult.No, t => asked = t);
        Assert.True(AGENGINE.AE_WRITE_KMZ(file, 32723, new List<List<Coordinate>> { sq }, none, none, none, none, new List<List<object>>(), none,
            new List<string> { "ff0000ff" }, null, null, null, null, null, false, true));
        Assert.Equal("KML File", asked);
        string kml = File.ReadAllText("c:/tecgraf/agengine/data/doc.kml");
        // Only the field list has an entry, so exactly one Placemark is written, named FIELD_0.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(kml, "<Placemark"));
        Assert.Contains("FIELD_0", kml);

        var back = Assert.Single(AGENGINE.AE_READ_KML(file, 32723));
        Assert.Equal(5, back.Count);
        // The file stores geographic coordinates, so reading it back reprojects them. A tolerance
        // of 0.01 m allows for that round trip.
        for (int i = 0; i < 5; i++) Assert.True(back[i].Distance(sq[i]) < 0.01, back[i].ToString());
        // The field colour is the outline's; a file that cannot be written gives false.
        Assert.Matches("<LineStyle>\\s*<color> ff0000ff </color>", kml);
        // The folder does not exist, so the write fails and the call returns false.
        Assert.False(AGENGINE.AE_WRITE_KMZ(Path.Combine(Path.GetTempPath(), "no-such-folder", "t.kml"), 32723, new List<List<Coordinate>> { sq }, none, none, none, none,
            new List<List<object>>(), none, new List<string> { "ff0000ff" }, null, null, null, null, null, false, false));
    }

    [Fact]
    public void AE_READ_KML_reads_tuples_on_separate_lines_into_the_asked_system()
    {
        // Tuples split by newlines, the asked system (32722, not the global 32723), a KML with no coordinates.
        COORDINATES.AE_EPSG_CODE = "32723"; COORDINATES.AE_EPSG_DESCRIPTION = "WGS 84 / UTM zone 23S";
        string file = Path.GetFullPath("lines.kml");
        File.WriteAllText(file, "<kml><Placemark><coordinates>-47.1,-22.3,0\n-47.2,-22.3,0\n-47.2,-22.4,0\n-47.1,-22.3,0</coordinates></Placemark></kml>");
        var geo = new List<Coordinate> { new Coordinate(-47.1, -22.3), new Coordinate(-47.2, -22.3), new Coordinate(-47.2, -22.4), new Coordinate(-47.1, -22.3) };
        foreach (int epsg in new[] { 32723, 32722 })
        {
            // The expected points come from projecting the same lon/lat values from 4326 into each
            // asked system.
            var want = Tecgraf.GeoAPI.CS_Convertion.Reproject(geo, 4326, epsg);
            var got = Assert.Single(AGENGINE.AE_READ_KML(file, epsg));
            Assert.Equal(4, got.Count);
            for (int i = 0; i < 4; i++) Assert.True(got[i].Distance(want[i]) < 0.01, epsg + ": " + got[i]);
        }
        File.WriteAllText(file, "<kml><Placemark><name>A</name></Placemark></kml>");
        Assert.Empty(AGENGINE.AE_READ_KML(file, 32723));
    }

    [Fact]
    public void AGE_CREATE_CONTOURS_levels_a_sloping_grid()
    {
        var pts = new List<CoordinateZ>();
        // Z = 0.1x + 0.05 spans 0.05 to 10.05, so interval 1 gives levels 1 to 10. Level k lies
        // where x = (k - 0.05)/0.1 = 10k - 0.5.
        for (int x = 0; x <= 100; x += 10) for (int y = 0; y <= 100; y += 10) pts.Add(new CoordinateZ(x, y, 0.1 * x + 0.05));
        var r = AGENGINE.AGE_CREATE_CONTOURS(pts, 1, 0);
        // Pieces per level are not asserted: a level may come in fragments.
        Assert.Equal(Enumerable.Range(1, 10).Select(i => (double)i), r.Select(c => c.COTA).Distinct().OrderBy(z => z));
        Assert.All(r, c => Assert.All(c.COORDS, p => Assert.Equal(c.COTA * 10 - 0.5, p.X, 6)));
    }

    [Fact]
    public void AGE_GET_FIELD_and_AGE_TOUCHES()
    {
        AGENGINE.AGE_ALLOWED_LIMITS = new List<List<FPoint>> { OPEN(0, 0, 100, 50) };
        // (50,25) is inside the limit, so it gives back the closed ring. (100,25) lies on the edge
        // and finds no field.
        Assert.Equal(G.RECT(0, 0, 100, 50), Assert.Single(AGENGINE.AGE_GET_FIELD(50, 25)));
        Assert.Empty(AGENGINE.AGE_GET_FIELD(100, 25));
        var f = G.RECT(0, 0, 100, 50);
        // The curve crosses the bottom edge. A single point counts only when it lies inside.
        Assert.True(AGENGINE.AGE_TOUCHES(f, new List<Coordinate> { new Coordinate(50, -10), new Coordinate(50, 10) }, "CURVA"));
        Assert.True(AGENGINE.AGE_TOUCHES(f, new List<Coordinate> { new Coordinate(50, 10) }, "PONTO"));
        Assert.False(AGENGINE.AGE_TOUCHES(f, new List<Coordinate> { new Coordinate(150, 10) }, "PONTO"));
    }

    [Fact]
    public void Polygon_grid_samples_by_grid_and_centroid()
    {
        var f = G.RECT(0, 0, 250, 150);
        Assert.Equal(new Envelope(0, 250, 0, 150), new LineString(AGENGINE.AGE_GET_BBOX(f).ToArray()).EnvelopeInternal);
        // At 100, a 250 × 150 field takes 3 columns by 2 rows. The partial cells are clipped, so
        // their areas add up to 37500 exactly.
        var cells = AGENGINE.AGE_POLYGON_GRID(f, 100);
        Assert.Equal(6, cells.Count);
        Assert.Equal(250 * 150, cells.Sum(c => new Polygon(new LinearRing(c.ToArray())).Area), 6);
        var pts = new List<CoordinateZ>();
        for (int x = 5; x < 250; x += 10) for (int y = 5; y < 150; y += 10) pts.Add(new CoordinateZ(x, y, x + y));
        var s = AGENGINE.AGE_SAMPLES_BYGRID(f, pts, 100);
        Assert.Equal(6, s.Count);
        Assert.All(s, p => Assert.Equal(p.X + p.Y, p.Z));
        Assert.Equal(6, s.Select(p => (int)(p.X / 100) * 10 + (int)(p.Y / 100)).Distinct().Count());
        var u = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(30, 0), new Coordinate(30, 30), new Coordinate(20, 30), new Coordinate(20, 10),
            new Coordinate(10, 10), new Coordinate(10, 30), new Coordinate(0, 30), new Coordinate(0, 0) };
        // This U's plain area centroid is (15, 13.57): (900·15 - 200·20)/700. That point falls in
        // the notch between 10 and 20, so the routine must return a point that is actually inside
        // the shape.
        Assert.True(new Polygon(new LinearRing(u.ToArray())).Contains(new Point(AGENGINE.AGE_CENTROID(u))));
    }

    [Fact]
    public void AGE_STR2COLOR_reads_r_g_b()
    {
        Assert.Equal(System.Drawing.Color.FromArgb(255, 128, 0), AGENGINE.AGE_STR2COLOR("255,128,0"));
        // Only two parts are given, so reading the third index throws.
        Assert.Throws<System.IndexOutOfRangeException>(() => AGENGINE.AGE_STR2COLOR("1,2"));
    }

    [Fact]
    public void Thumbnail_bitmap_and_coordinates_file()
    {
        var b = AGENGINE.AGE_BITMAP(new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 50) }, 255, 0, 0, 3, true);
        Assert.Equal((800, 800), (b.Width, b.Height));
        // 100 x 50 scaled by 7, centred: the bottom edge runs along row 800 - 225 from x 50 to 750.
        Assert.Equal(System.Drawing.Color.Red.ToArgb(), b.GetPixel(400, 575).ToArgb());
        // The centre pixel stays the white background.
        Assert.Equal(System.Drawing.Color.White.ToArgb(), b.GetPixel(400, 400).ToArgb());
        AGENGINE.AGE_WRITE_COORDS(new List<FPoint> { new FPoint(1.5, 2), new FPoint(3, 4) });
        // AGE_WRITE_COORDS writes JSON to a fixed file, and Newtonsoft reads it back as FieldData
        // points in the same order.
        var back = Newtonsoft.Json.JsonConvert.DeserializeObject<List<FPoint>>(File.ReadAllText("c:/tecgraf/agrocad/data/thumb.js"));
        Assert.Equal(new[] { 1.5, 2, 3, 4 }, back.SelectMany(p => new[] { p.X, p.Y }));
    }
}

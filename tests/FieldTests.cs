using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AGE;
using AGK_Translation_Loader;
using NetTopologySuite.Geometries;
using Xunit;
using FPoint = Tecgraf.FieldData.Point;

[Collection("AGE")]
public class FieldTests
{
    static List<Coordinate> RECT(double x0, double y0, double w, double h) => new List<Coordinate>
        { new Coordinate(x0, y0), new Coordinate(x0 + w, y0), new Coordinate(x0 + w, y0 + h), new Coordinate(x0, y0 + h), new Coordinate(x0, y0) };
    static List<FPoint> OPEN(double x0, double y0, double w, double h) => RECT(x0, y0, w, h).Take(4).Select(c => new FPoint(c.X, c.Y)).ToList();

    [Fact]
    public void AGE_FILTER_CANDIDATES_selects_the_allowed_limit_and_rejects_the_far_candidate()
    {
        var allowed = OPEN(0, 0, 100, 50);
        AGENGINE.AGE_ALLOWED_LIMITS = new List<List<FPoint>> { allowed };
        var far = OPEN(1000, 1000, 100, 50);
        Assert.True(AGENGINE.AGE_FILTER_CANDIDATES(new List<List<FPoint>> { OPEN(0.3, 0.3, 100, 50), far }, 1, 0.9, true, true));
        Assert.Same(allowed, Assert.Single(AGENGINE.AGE_ALLOWED_LIMITS_SELECTED));
        Assert.Same(far, Assert.Single(AGENGINE.AGE_ALLOWED_LIMITS_REJECTED));
    }

    [Fact]
    public void Classification_is_added_written_and_read_back()
    {
        AGENGINE.AGE_CLA_FILENAME = Path.GetFullPath("cla.json");
        File.Delete(AGENGINE.AGE_CLA_FILENAME);
        AGENGINE.AGE_READ_CLASSIFICATION();
        AGENGINE.AGE_ADD_CLASSIFICATION(new APObject { Code = "A1" }, false, false, false, "BEX");
        AGENGINE.AGE_WRITE_CLASSIFICATION();
        Assert.Contains("\"Type\":\"BEX\"", File.ReadAllText(AGENGINE.AGE_CLA_FILENAME));
        AGENGINE._CLA_DATA = null;
        AGENGINE.AGE_READ_CLASSIFICATION();
        var o = Assert.Single(AGENGINE._CLA_DATA.APObjects);
        Assert.Equal(("A1", "BEX", I18n.TXT("@Adapt_obj_BoundaryExt").ToUpper(), ""), (o.Code, o.Type, o.Group, o.Client));
    }

    [Fact]
    public void AGE_CSYS_AUTO_keeps_the_same_zone_without_asking()
    {
        COORDINATES.AE_EPSG_DESCRIPTION = "WGS 84 / UTM zone 23S";
        Assert.Equal((true, 1), AGENGINE.AGE_CSYS_AUTO(-22.9, -47.06));
        Assert.False(AGENGINE.CSSYS_UPDATE);
    }

    [Fact]
    public void KML_written_with_AE_WRITE_KMZ_reads_back_with_AE_READ_KML()
    {
        COORDINATES.AE_EPSG_CODE = "32723"; COORDINATES.AE_EPSG_DESCRIPTION = "WGS 84 / UTM zone 23S";
        string file = @"c:\tecgraf\agengine\data\doc.kml";
        var sq = RECT(300000, 7500000, 100, 100);
        var none = new List<List<Coordinate>>();
        string asked = null;
        BOX.ANSWER(DialogResult.No, t => asked = t);
        Assert.True(AGENGINE.AE_WRITE_KMZ(file, 32723, new List<List<Coordinate>> { sq }, none, none, none, none, new List<List<object>>(), none,
            new List<string> { "ff0000ff" }, null, null, null, null, null, false, true));
        Assert.Equal("KML File", asked);
        string kml = File.ReadAllText("c:/tecgraf/agengine/data/doc.kml");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(kml, "<Placemark"));
        Assert.Contains("FIELD_0", kml);

        var back = Assert.Single(AGENGINE.AE_READ_KML(file, 32723));
        Assert.Equal(5, back.Count);
        for (int i = 0; i < 5; i++) Assert.True(back[i].Distance(sq[i]) < 0.01, back[i].ToString());
    }

    [Fact]
    public void AGE_CREATE_CONTOURS_levels_a_sloping_grid()
    {
        var pts = new List<CoordinateZ>();
        for (int x = 0; x <= 100; x += 10) for (int y = 0; y <= 100; y += 10) pts.Add(new CoordinateZ(x, y, 0.1 * x + 0.05));
        var r = AGENGINE.AGE_CREATE_CONTOURS(pts, 1, 0);
        // Pieces per level are not asserted: issue 7 item 18 (fragments).
        Assert.Equal(Enumerable.Range(1, 10).Select(i => (double)i), r.Select(c => c.COTA).Distinct().OrderBy(z => z));
        Assert.All(r, c => Assert.All(c.COORDS, p => Assert.Equal(c.COTA * 10 - 0.5, p.X, 6)));
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using AGE;
using NetTopologySuite.Geometries;
using Servers;
using Xunit;

// The web jobs run against the stand-in servers of stubs/Servers, pointed at through the
// registry settings SRV_01 (S3), SRV_02 (static map) and SRV_03 (elevation).
[Collection("AGE")]
public class WebTests
{
    static List<T> L<T>(params T[] a) => a.ToList();
    static Coordinate C(double x, double y) => new Coordinate(x, y);

    [Fact]
    public void AE_MAPS_PUBLISH_uploads_the_page_and_copies_its_link()
    {
        using (var s3 = new S3Server())
        {
            AGENGINE.AGE_SETKEY("SRV_01", s3.Url);
            var field = L(C(300000, 7400000), C(300050, 7400000), C(300100, 7400000), C(300100, 7400100), C(300000, 7400100), C(300000, 7400000));
            Assert.True(AGENGINE.AE_MAPS_PUBLISH(L(field), L(L(C(300000, 7400200), C(300100, 7400200))), L(C(300050, 7400050)),
                L("F1"), L("R1"), L("P1"), L("#ff0000"), L("#00ff00"), L("#0000ff"), 31983, true));

            string link = Clipboard.GetText();
            Assert.StartsWith(s3.Url + "/resources.company.example/AG_UPLOADS/", link);
            string page = Encoding.UTF8.GetString(new WebClient().DownloadData(link));
            Assert.Equal(File.ReadAllText(Path.Combine(Path.GetTempPath(), Path.GetFileName(link))), page.TrimStart('\uFEFF'));
            Assert.Contains("const F1 = [", page);
            // SIMPLIFICAR true drops the collinear vertex (300050,7400000).
            string f1 = page.Substring(page.IndexOf("const F1 = ["));
            Assert.Equal(5, f1.Substring(0, f1.IndexOf("];")).Count(ch => ch == '{'));
            Assert.Contains("const R1 = [", page);
            Assert.Contains("var P1 = new google.maps.Marker", page);
        }
    }

    [Fact]
    public void AGE_STREAM_READER_BND_writes_the_image_of_the_box()
    {
        using (var map = new StaticMapServer())
        {
            AGENGINE.AGE_SETKEY("SRV_02", map.Url);
            COORDINATES.AE_EPSG_CODE = "31983";
            var (streams, sizes, paths, corners) = AGENGINE.AGE_STREAM_READER_BND(300000, 7400000, 301000, 7400600, true);

            Assert.Equal(1422.22, sizes.Single());
            Assert.Equal(300500 - 711.11, corners.Single().X, 6);
            Assert.Equal(7400300 - 711.11, corners.Single().Y, 6);
            Assert.Single(streams);
            using (var fs = new FileStream(paths.Single(), FileMode.Open))
            using (var img = Image.FromStream(fs))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
                Assert.Equal(new Size(640, 640), img.Size);
            }
        }
    }

    [Fact]
    public void AGE_ROUNDGRADE_CENTROIDS_gives_the_tiles_not_yet_inserted()
    {
        var all = AGENGINE.AGE_ROUNDGRADE_CENTROIDS(2900, 2900, 4300, 4300, new List<string>());
        Assert.Equal(new[] { "3500 3500", "3500 4900", "4900 3500", "4900 4900" }, all.Select(c => c.X + " " + c.Y));
        Assert.Equal(3, AGENGINE.AGE_ROUNDGRADE_CENTROIDS(2900, 2900, 4300, 4300, L("35004900")).Count);
        // A box starting just left of the origin also gets the tile below zero.
        Assert.Equal(new[] { "-700 700", "700 700" }, AGENGINE.AGE_ROUNDGRADE_CENTROIDS(-700, 100, 600, 600, new List<string>()).Select(c => c.X + " " + c.Y));
    }

    [Fact]
    public void AE_READ_MAPS_returns_the_elevation_grid_in_project_coordinates()
    {
        // Terrain: 3 x 3 nodes 0.05 degrees apart, Z = 700 + 10 i + 5 j, a plane that bilinear
        // lookup reproduces exactly: Z = 700 + 200 (lat + 23.55) + 100 (lng + 47).
        var z = new double[3, 3];
        for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) z[i, j] = 700 + 10 * i + 5 * j;
        using (var elev = new ElevationServer(-23.55, -47.0, 0.05, z))
        {
            AGENGINE.AGE_SETKEY("SRV_03", elev.Url);
            var grid = AGENGINE.AE_READ_MAPS(C(301500, 7401500), C(300000, 7400000), 31983);

            Assert.Equal(256, grid.Count);
            var expect = from i in Enumerable.Range(0, 16) from j in Enumerable.Range(0, 16) select C(300000 + 100 * i, 7400000 + 100 * j);
            Assert.All(grid.Zip(expect, (g, e) => g.Distance(e)), d => Assert.True(d < 0.05, "off by " + d));
            var geo = Tecgraf.GeoAPI.CS_Convertion.Reproject(grid.Select(g => (Coordinate)g).ToList(), 31983, 4326);
            for (int k = 0; k < grid.Count; k++)
                Assert.Equal(700 + 200 * (geo[k].Y + 23.55) + 100 * (geo[k].X + 47), grid[k].Z, 2);

            // A box whose span is not a round multiple of the step still reaches MAXX and MAXY.
            var box = AGENGINE.AE_READ_MAPS(C(312000, 7418000), C(313000, 7418700), 31983);
            Assert.Equal(256, box.Count);
            Assert.True(box.Last().Distance(C(313000, 7418700)) < 0.05, "last point " + box.Last());

            // A box of zero width gives one column of 16 points.
            var flat = AGENGINE.AE_READ_MAPS(C(300000, 7400000), C(300000, 7401500), 31983);
            Assert.Equal(16, flat.Count);
            Assert.All(flat, p => Assert.Equal(300000, p.X, 1));
        }
        // A server that cannot be reached gives the message and an empty grid.
        AGENGINE.AGE_SETKEY("SRV_03", "http://127.0.0.1:1/elevation/xml");
        string seen = null;
        UI.ANSWER_BOX(SEEN: t => seen = t);
        Assert.Empty(AGENGINE.AE_READ_MAPS(C(301500, 7401500), C(300000, 7400000), 31983));
        Assert.NotNull(seen);
    }
}

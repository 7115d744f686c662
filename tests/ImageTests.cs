/*
 * Builds small GeoTIFFs with LibTiff.NET and checks what AGENGINE makes of them: sampling a DEM to
 * CSV and a PointZ shapefile, reading the header, reducing RGB images to a JPEG with a world file,
 * and spacing points along a line. GEOTIFF registers the GeoTIFF and GDAL tags through a chained
 * tag extender, writes the image row by row into the "geo" folder under the working directory,
 * then restores the previous extender. Tests set the static COORDINATES.AE_EPSG_CODE before
 * processing. They read results from returned objects, from static lists and from files written
 * beside the input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using AGE;
using BitMiracle.LibTiff.Classic;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;

[Collection("AGE")]
public class ImageTests
{
    // Writes a GeoTIFF in WGS 84 / UTM 23S, 1 m pixels, top-left corner at (500000, 7500000).
    static string GEOTIFF(string name, int w, int h, int spp, int bits, SampleFormat fmt, Func<int, byte[]> row, string nodata = null)
    {
        // The working directory is the one LayoutFixture sets, so every test's files land in the
        // same geo folder and outputs can be read back through relative paths.
        string dir = Path.Combine(Directory.GetCurrentDirectory(), "geo");
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name);
        // LibTiff.NET writes the GeoTIFF and GDAL tags once they are declared (reading needs no declaration).
        Tiff.TiffExtendProc parent = null;
        // The lambda reads parent only when LibTiff calls it, which is after this assignment, so
        // the extender that was set before still runs for each opened file.
        parent = Tiff.SetTagExtender(tif =>
        {
            // The count 5 passed with the array must match its length.
            tif.MergeFieldInfo(new[]
            {
                new TiffFieldInfo(TiffTag.GEOTIFF_MODELPIXELSCALETAG, -1, -1, TiffType.DOUBLE, FieldBit.Custom, false, true, "ModelPixelScale"),
                new TiffFieldInfo(TiffTag.GEOTIFF_MODELTIEPOINTTAG, -1, -1, TiffType.DOUBLE, FieldBit.Custom, false, true, "ModelTiepoint"),
                new TiffFieldInfo(TiffTag.GEOTIFF_GEOKEYDIRECTORYTAG, -1, -1, TiffType.SHORT, FieldBit.Custom, false, true, "GeoKeyDirectory"),
                new TiffFieldInfo(TiffTag.GEOTIFF_GEOASCIIPARAMSTAG, -1, -1, TiffType.ASCII, FieldBit.Custom, false, false, "GeoAsciiParams"),
                new TiffFieldInfo(TiffTag.GDAL_NODATA, -1, -1, TiffType.ASCII, FieldBit.Custom, false, false, "GDALNoData"),
            }, 5);
            parent?.Invoke(tif);
        });
        using (Tiff t = Tiff.Open(path, "w"))
        {
            t.SetField(TiffTag.IMAGEWIDTH, w);
            t.SetField(TiffTag.IMAGELENGTH, h);
            t.SetField(TiffTag.SAMPLESPERPIXEL, spp);
            t.SetField(TiffTag.BITSPERSAMPLE, bits);
            t.SetField(TiffTag.SAMPLEFORMAT, fmt);
            // Three samples per pixel are written as RGB, and any other count as grayscale.
            t.SetField(TiffTag.PHOTOMETRIC, spp == 3 ? Photometric.RGB : Photometric.MINISBLACK);
            t.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            t.SetField(TiffTag.ROWSPERSTRIP, 8);
            t.SetField(TiffTag.GEOTIFF_MODELPIXELSCALETAG, 3, new double[] { 1, 1, 0 });
            // Raster point (0, 0) is tied to model point (500000, 7500000), so with the 1 m scale
            // above, pixel (c, r) has its centre at (500000.5 + c, 7499999.5 - r).
            t.SetField(TiffTag.GEOTIFF_MODELTIEPOINTTAG, 6, new double[] { 0, 0, 0, 500000, 7500000, 0 });
            // GeoKeys: model projected, ProjectedCSType 32723, citation in the ASCII params, unit metre.
            t.SetField(TiffTag.GEOTIFF_GEOKEYDIRECTORYTAG, 20, new short[] { 1, 1, 0, 4, 1024, 0, 1, 1, 3072, 0, 1, 32723, 3073, unchecked((short)34737), 22, 0, 3076, 0, 1, 9001 });
            t.SetField(TiffTag.GEOTIFF_GEOASCIIPARAMSTAG, "WGS 84 / UTM zone 23S|");
            if (nodata != null) t.SetField(TiffTag.GDAL_NODATA, nodata);
            // Each row must hold w * spp * bits / 8 bytes: 100 floats of 4 bytes for the DEM, and
            // 40 * 3 bytes for the RGB images.
            for (int r = 0; r < h; r++) t.WriteScanline(row(r), r);
        }
        // Putting back the earlier extender keeps the added tag definitions out of later Tiff.Open
        // calls.
        Tiff.SetTagExtender(parent);
        return path;
    }

    [Fact]
    public void AGE_IMAGE_PROCESSING_samples_the_DEM_to_CSV_and_PointZ_shapefile_and_AGE_READ_IMAGE_INFO_reads_it()
    {
        // The EPSG code is static state read by the processing, so each test sets it first.
        COORDINATES.AE_EPSG_CODE = "32723";
        // Z = 100 + column + row / 2, with a no-data cell (1000) at column 10, row 20 and a 0 at column 20, row 0.
        Func<int, int, float> Z = (c, r) => c == 10 && r == 20 ? 1000 : c == 20 && r == 0 ? 0 : 100 + c + r * 0.5f;
        string dem = GEOTIFF("dem.tif", 100, 100, 1, 32, SampleFormat.IEEEFP,
            r => Enumerable.Range(0, 100).SelectMany(c => BitConverter.GetBytes(Z(c, r))).ToArray(), "1000");

        var ret = AGENGINE.AGE_IMAGE_PROCESSING(dem, true, true, false, false, 10, 100, "JPG");

        // The loop runs columns on the outside and rows inside, so the CSV is expected column by
        // column. It takes every 10th column and row, written with invariant "0.00000000" numbers
        // joined by semicolons.
        var expect = new List<string>();
        for (int c = 0; c < 100; c += 10)
            for (int r = 0; r < 100; r += 10)
                if (!(c == 10 && r == 20) && !(c == 20 && r == 0))
                    expect.Add(FormattableString.Invariant($"{500000.5 + c:0.00000000};{7499999.5 - r:0.00000000};{Z(c, r):0.00000000}"));
        Assert.Equal(32723, ret.CSYSID);
        // 10 x 10 samples, less the no-data cell and the zero cell, gives 98.
        Assert.Equal(98, ret.Item8.COORDINATES.Count);
        Assert.Equal(expect, File.ReadAllLines(Path.Combine("geo", "dem_OUT.CSV")));
        var pts = Shapefile.ReadAllGeometries(Path.Combine("geo", "dem_OUT.shp")).Cast<NetTopologySuite.Geometries.Point>().ToList();
        Assert.Equal(98, pts.Count);
        // The second point is column 0, row 10: X 500000.5, Y 7500000 - 10 - 0.5 = 7499989.5, and
        // Z 100 + 0 + 10 / 2 = 105.
        Assert.Equal(new[] { 500000.5, 7499989.5, 105 }, new[] { pts[1].X, pts[1].Y, pts[1].Z });

        AGENGINE.AGE_READ_IMAGE_INFO(dem);
        Assert.Equal(new List<string> { "32723", "WGS 84 / UTM zone 23S|", "Metre", "Projected", "IEEEFP" }, AGENGINE.IMGCSYSDATA);
        Assert.Equal(new List<double> { 100, 100, 100, 100, 1, -1, new FileInfo(dem).Length }, AGENGINE.IMGBASICINFO);
    }

    [Fact]
    public void AGE_IMAGE_PROCESSING_reduces_the_RGB_image_to_a_JPEG_with_world_file()
    {
        COORDINATES.AE_EPSG_CODE = "32723";
        // 40 x 30 px; red grows 8 a row, so each row of the reduced image can be told apart (JPEG keeps it within 12).
        string rgb = GEOTIFF("rgb.tif", 40, 30, 3, 8, SampleFormat.UINT,
            r => Enumerable.Range(0, 40).SelectMany(c => new byte[] { (byte)(r * 8), 128, 128 }).ToArray());

        // At 50 % the 40 x 30 image becomes 20 x 15, so each output pixel covers 2 m, which the
        // world file below carries as 2 and -2.
        var ret = AGENGINE.AGE_IMAGE_PROCESSING(rgb, false, false, true, false, 10, 50, "JPG");

        // HGT holds the width and WTH the height (as the code says); RSZ x DPT is the ground size.
        Assert.Equal((20u, 15u, 40.0, 30.0), (ret.HGT, ret.WTH, ret.RSZ, ret.DPT));
        Assert.Equal(new List<double> { 500000, 7500000, 0 }, ret.ORIGIN);
        Assert.Equal(new[] { "2", "0.0", "0.0", "-2", "500000", "7500000" }, File.ReadAllLines(Path.Combine("geo", "rgb_OUT.jgw")));
        using (var jpg = new Bitmap(ret.RASTERPATH))
        {
            Assert.Equal((20, 15), (jpg.Width, jpg.Height));
            // Output row y stands for source rows 2y and 2y + 1, whose red values are 16y and 16y
            // + 8; the range of 12 around 16y leaves room for that and for JPEG loss.
            for (int y = 0; y < 15; y++) Assert.InRange(jpg.GetPixel(10, y).R, y * 16 - 12, y * 16 + 12);
        }

        // Under a comma culture the world file still takes points (2.5 m at 40 %).
        var culture = Thread.CurrentThread.CurrentCulture;
        // pt-BR writes decimals with a comma, so a format bound to the culture would give "2,5".
        Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        // The finally puts the culture back even if processing throws, so later tests in the
        // collection do not run under pt-BR.
        try { AGENGINE.AGE_IMAGE_PROCESSING(rgb, false, false, true, false, 10, 40, "JPG"); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
        // 40 % of 40 px is 16 px over 40 m, which is 2.5 m per pixel.
        Assert.Equal(new[] { "2.5", "0.0", "0.0", "-2.5", "500000", "7500000" }, File.ReadAllLines(Path.Combine("geo", "rgb_OUT.jgw")));
    }

    [Fact]
    public void ReduzTiffSize_keeps_red_and_blue_of_an_RGB_image_in_place()
    {
        // Red 200 and blue 50 differ, so swapping the two channels would read (50, 0, 200)
        // instead.
        string rgb = GEOTIFF("rb.tif", 40, 30, 3, 8, SampleFormat.UINT, r => Enumerable.Range(0, 40).SelectMany(c => new byte[] { 200, 0, 50 }).ToArray());
        using (Tiff t = Tiff.Open(rgb, "r"))
        using (Bitmap b = AGENGINE.ReduzTiffSize(t))
            Assert.Equal((200, 0, 50), ((int)b.GetPixel(20, 15).R, (int)b.GetPixel(20, 15).G, (int)b.GetPixel(20, 15).B));
    }

    [Fact]
    public void AGE_IMAGE_PROCESSING_samples_the_whole_source_when_the_ratio_is_not_whole()
    {
        COORDINATES.AE_EPSG_CODE = "32723";
        // 120 x 80 px in quadrants: red, green above; blue, white below. 30 % gives 36 x 24, edges at column 18 and row 12.
        string q = GEOTIFF("quad.tif", 120, 80, 3, 8, SampleFormat.UINT,
            r => Enumerable.Range(0, 120).SelectMany(c => r < 40 ? (c < 60 ? new byte[] { 255, 0, 0 } : new byte[] { 0, 255, 0 }) : (c < 60 ? new byte[] { 0, 0, 255 } : new byte[] { 255, 255, 255 })).ToArray());
        // 120 source columns over 36 output columns is about 3.33 per column. The edge stays at 60
        // / 3.33 = 18 only if the whole source is spread over the output; a whole step of 3 would
        // put it at 20.
        using (var jpg = new Bitmap(AGENGINE.AGE_IMAGE_PROCESSING(q, false, false, true, false, 10, 30, "JPG").RASTERPATH))
        {
            Assert.Equal((36, 24), (jpg.Width, jpg.Height));
            // Row 5 lies in the red and green top half: column 17 must still be red, and columns
            // 18 and 19 green.
            Assert.Equal(new[] { false, true, true }, new[] { 17, 18, 19 }.Select(x => jpg.GetPixel(x, 5).G > jpg.GetPixel(x, 5).R));
            // Column 5 lies in the red and blue left half: row 11 must be red, and rows 12 and 13
            // blue.
            Assert.Equal(new[] { false, true, true }, new[] { 11, 12, 13 }.Select(y => jpg.GetPixel(5, y).B > jpg.GetPixel(5, y).R));
        }
    }

    [Fact]
    public void AGE_ADJUST_SPACING_splits_the_line_in_equal_pieces_near_the_spacing()
    {
        var line = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(105, 0) };
        // 105 / 10: 10 pieces of 10.5; rounding down: 11 pieces of 105 / 11.
        Assert.Equal(Enumerable.Range(0, 11).Select(k => k * 10.5), AGENGINE.AGE_ADJUST_SPACING(line, 10, false).Select(c => Math.Round(c.X, 9)));
        // Rounding to 9 places removes floating error from 105 / 11 = 9.5454...; 11 pieces need 12
        // points, both ends included.
        Assert.Equal(Enumerable.Range(0, 12).Select(k => Math.Round(k * 105 / 11.0, 9)), AGENGINE.AGE_ADJUST_SPACING(line, 10, true).Select(c => Math.Round(c.X, 9)));
    }
}

// Stand-in for GeoTiffElevationReader.GeoTiff, a GeoTIFF elevation reader that the registry does not
// serve, with only the members that AGENGINE.TIFF_IMAGES.cs uses. It reads the file through BitMiracle.LibTiff.NET:
// the size, the pixel scale and tie point, the GeoKey directory, the GDAL no-data tag, the sample
// format, and the value of the pixel under a map point.
using System;
using System.Collections.Generic;
using System.Globalization;
using BitMiracle.LibTiff.Classic;

namespace GeoTiffElevationReader
{
    /// <summary>GTModelTypeGeoKey (1024).</summary>
    public enum ModelType { Unknown = 0, Projected = 1, Geographic = 2, Geocentric = 3 }

    /// <summary>ProjLinearUnitsGeoKey (3076), as EPSG unit codes.</summary>
    public enum LinearUnit { Unknown = 0, Metre = 9001, Foot = 9002, USSurveyFoot = 9003 }

    public class GeoTiffProperties
    {
        /// <summary>ProjectedCSTypeGeoKey (3072), or GeographicTypeGeoKey (2048) for a geographic model.</summary>
        public int CoordinateSystemId;
        /// <summary>The GeoAsciiParams tag (34737).</summary>
        public string GeotiffAsciiParams = "";
        public LinearUnit LinearUnit;
        public ModelType ModelType;
    }

    public class GeoTiffMetadata
    {
        public string Filename;
        public int Width, Height;
        /// <summary>Pixel size in map units; pixelSizeY is negative (Y falls as the row grows).</summary>
        public double pixelSizeX, pixelSizeY;
        /// <summary>The GDAL_NODATA tag (42113); NaN when the file has none.</summary>
        public float NoDataValueFloat = float.NaN;
        public SampleFormat SampleFormat = SampleFormat.UINT;
        public GeoTiffProperties Properties = new GeoTiffProperties();
        internal double OriginX, OriginY;
        internal int BytesPerSample, SamplesPerPixel;
    }

    public class GeoTiff : IDisposable
    {
        readonly Tiff tiff;
        readonly Dictionary<int, byte[]> blocks = new Dictionary<int, byte[]>();
        public GeoTiffMetadata metadata { get; } = new GeoTiffMetadata();

        public GeoTiff(string path)
        {
            tiff = Tiff.Open(path, "r");
            if (tiff == null) throw new System.IO.FileNotFoundException("Cannot open " + path, path);
            var m = metadata;
            m.Filename = path;
            m.Width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
            m.Height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
            m.BytesPerSample = tiff.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt() / 8;
            // Samples a pixel within a strip or tile: 1 when each band has its own (planar separate).
            FieldValue[] f = tiff.GetField(TiffTag.PLANARCONFIG);
            m.SamplesPerPixel = f != null && f[0].ToInt() == (int)PlanarConfig.SEPARATE ? 1 : tiff.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
            f = tiff.GetField(TiffTag.SAMPLEFORMAT);
            if (f != null) m.SampleFormat = (SampleFormat)f[0].ToInt();

            double[] scale = tiff.GetField(TiffTag.GEOTIFF_MODELPIXELSCALETAG)[1].ToDoubleArray();
            double[] tie = tiff.GetField(TiffTag.GEOTIFF_MODELTIEPOINTTAG)[1].ToDoubleArray();
            m.pixelSizeX = scale[0];
            m.pixelSizeY = -scale[1];
            m.OriginX = tie[3] - tie[0] * scale[0];
            m.OriginY = tie[4] + tie[1] * scale[1];

            f = tiff.GetField(TiffTag.GDAL_NODATA);
            if (f != null) m.NoDataValueFloat = float.Parse(f[f.Length - 1].ToString().Trim('\0', ' '), CultureInfo.InvariantCulture);
            f = tiff.GetField(TiffTag.GEOTIFF_GEOASCIIPARAMSTAG);
            if (f != null) m.Properties.GeotiffAsciiParams = f[f.Length - 1].ToString().TrimEnd('\0');

            // GeoKey directory: a header of 4 shorts, then 4 shorts a key (id, tag, count, value).
            f = tiff.GetField(TiffTag.GEOTIFF_GEOKEYDIRECTORYTAG);
            if (f == null) return;
            short[] dir = f[1].ToShortArray();
            int projected = 0, geographic = 0;
            for (int k = 4; k + 3 < dir.Length; k += 4)
            {
                if (dir[k + 1] != 0) continue;   // only keys held in the directory itself
                int value = (ushort)dir[k + 3];
                switch ((ushort)dir[k])
                {
                    case 1024: m.Properties.ModelType = (ModelType)value; break;
                    case 2048: geographic = value; break;
                    case 3072: projected = value; break;
                    case 3076: m.Properties.LinearUnit = (LinearUnit)value; break;
                }
            }
            m.Properties.CoordinateSystemId = m.Properties.ModelType == ModelType.Geographic || projected == 0 ? geographic : projected;
        }

        /// <summary>The value of the first sample of the pixel under (x, y), or NoDataValueFloat outside the image.</summary>
        public float GetElevationAtLatLon(double y, double x)
        {
            var m = metadata;
            int col = (int)Math.Floor((x - m.OriginX) / m.pixelSizeX);
            int row = (int)Math.Floor((y - m.OriginY) / m.pixelSizeY);
            if (col < 0 || row < 0 || col >= m.Width || row >= m.Height) return m.NoDataValueFloat;

            int block, offset;
            if (tiff.IsTiled())
            {
                int tw = tiff.GetField(TiffTag.TILEWIDTH)[0].ToInt(), th = tiff.GetField(TiffTag.TILELENGTH)[0].ToInt();
                block = tiff.ComputeTile(col, row, 0, 0);
                offset = (row % th) * tw + col % tw;
            }
            else
            {
                FieldValue[] rps = tiff.GetField(TiffTag.ROWSPERSTRIP);
                int rows = rps == null ? m.Height : Math.Min(rps[0].ToInt(), m.Height);
                block = tiff.ComputeStrip(row, 0);
                offset = (row % rows) * m.Width + col;
            }
            if (!blocks.TryGetValue(block, out byte[] buf))
            {
                buf = new byte[tiff.IsTiled() ? tiff.TileSize() : tiff.StripSize()];
                if (tiff.IsTiled()) tiff.ReadEncodedTile(block, buf, 0, buf.Length);
                else tiff.ReadEncodedStrip(block, buf, 0, buf.Length);
                blocks[block] = buf;
            }
            int i = offset * m.SamplesPerPixel * m.BytesPerSample;
            switch (m.SampleFormat)
            {
                case SampleFormat.IEEEFP:
                    return m.BytesPerSample == 8 ? (float)BitConverter.ToDouble(buf, i) : BitConverter.ToSingle(buf, i);
                case SampleFormat.INT:
                    return m.BytesPerSample == 1 ? (sbyte)buf[i] : m.BytesPerSample == 2 ? BitConverter.ToInt16(buf, i) : BitConverter.ToInt32(buf, i);
                default:
                    return m.BytesPerSample == 1 ? buf[i] : m.BytesPerSample == 2 ? BitConverter.ToUInt16(buf, i) : BitConverter.ToUInt32(buf, i);
            }
        }

        public void Dispose()
        {
            tiff.Dispose();
        }
    }
}

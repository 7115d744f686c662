/*
 * Turns a GeoTIFF into outputs chosen by flags: sampled elevation points (returned, written as a
 * semicolon CSV, or written as a Z point shapefile), a reduced JPEG with a matching world file,
 * and summary metadata. AGE_IMAGE_PROCESSING drives the work. It reads the size, pixel size and
 * origin from the TIFF, samples elevations through a GeoTiff reader and reprojects them. It then
 * builds the JPEG by one of four routes: the whole RGBA raster, strip reading, ImageMagick or tile
 * reading. The point list is filled before the CSV and shapefile stages that follow it in the same
 * call, and getSample, RGB_TO_BGR and GetEncoder are shared with the standalone libtiff and
 * ReduzTiffSize helpers. AGE_READ_IMAGE_INFO stores metadata in the class's IMGCSYSDATA and
 * IMGBASICINFO lists, and AGE_ADJUST_SPACING resamples a polyline into evenly spaced points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DotSpatial.Data;
using NetTopologySuite.Geometries;
using NetTopologySuite.Utilities;
using BitMiracle.LibTiff.Classic;
using ImageMagick;
using System.Drawing;
using System.Drawing.Imaging;
using GeoTiffElevationReader;
using NetTopologySuite.Triangulate;
using System.Net;
using System.IO.Compression;
using System.Data;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using LineString = NetTopologySuite.Geometries.LineString;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Returns, in order: the JPEG path, the file's coordinate system id, the origin, the two
        /// scaled pixel counts, the ground extents of the reduced image, and the angle together
        /// with the sampled point list. GCSV, GSHP and GPTS each make the elevation sampling run,
        /// and GIMG makes the JPEG. SAMPLING is divided by the pixel size to give a step in pixels,
        /// and SCALING is a percentage of the source size. Anything a flag does not produce keeps
        /// its initial value, so with GIMG false RASTERPATH stays "NULL" and the sizes stay 0.
        /// </summary>
        public static (string RASTERPATH, int CSYSID, List<double> ORIGIN, uint WTH, uint HGT, double RSZ, double DPT, (double CSYSN, List<List<double>> COORDINATES)) AGE_IMAGE_PROCESSING(string ARQ, bool GCSV, bool GSHP, bool GIMG, bool GPTS, int SAMPLING, double SCALING, string IMGTYPE)
        {

            string RASTERPATH = "NULL";
            List<double> ORIGIN = new List<double>() { 0, 0 };
            double RSZ = 0;
            double DPT = 0;
            uint HGT = 0;
            uint WTH = 0;
            List<List<double>> COORDSOUT = new List<List<double>>();
            int CSYSID = 0;
            double CSYSN = 0;

            // The handle is opened for reading here and disposed after the try block; every image
            // route below reads through it.
            Tiff tif = Tiff.Open(ARQ, "r");

            //DIMENSÕES(pixels) DA IMAGEM
            int NCOLS = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
            int NROWS = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();

            //RESOLUÇÃO DA IMAGEM(metros)
            byte[] tiffTags = tif.GetField((TiffTag)33550)[1].GetBytes();
            // The field's second value is read as raw bytes, and its first two doubles are taken
            // as the pixel width and height. The height is negated, so a positive stored value
            // gives a negative scaleY and Y decreases as the row index grows.
            double scaleX = BitConverter.ToDouble(tiffTags, 0);          // PIXEL X
            double scaleY = BitConverter.ToDouble(tiffTags, 8) * -1.0;   // PIXEL Y
            double Xcs = 0;
            double Ycs = 0;
            double CSYSX = 0;
            double CSYSY = 0;

            //DIMENSÕES(metros) DA IMAGEM
            byte[] tiffTags1 = tif.GetField((TiffTag)33922)[1].GetBytes();
            // The doubles at byte offsets 24 and 32 of this field are used as the image's origin X
            // and Y. Adding half a pixel moves Xcs and Ycs to the centre of the first pixel: an
            // origin X of 1000 with 0.5 m pixels gives 1000.25, and with scaleY = -0.5 an origin Y
            // of 5000 gives 4999.75.
            double ORIGINX = BitConverter.ToDouble(tiffTags1, 24);
            double ORIGINY = BitConverter.ToDouble(tiffTags1, 32);
            Ycs = ORIGINY + scaleY / 2;
            Xcs = ORIGINX + scaleX / 2;


            CSYSX = Xcs;
            CSYSY = Ycs;
            // The progress form stays open for the whole call and is closed on both the normal
            // path and the exception path; each stage resets its bar's range and label.
            var fr = new PROGRESS();
            fr.Show();

            try
            {
                // Pixel steps between samples are SAMPLING divided by the pixel size, truncated,
                // made positive (scaleY is negative when the stored height is positive) and raised
                // to at least 1. SAMPLING 10 with 0.5 m pixels samples every 20th column; SAMPLING
                // 0, or a pixel larger than SAMPLING, gives step 1, which is every pixel.
                int NX = Math.Abs(Convert.ToInt32(Math.Truncate(SAMPLING / scaleX)));
                if (NX <= 0) { NX = 1; }
                int NY = Math.Abs(Convert.ToInt32(Math.Truncate(SAMPLING / scaleY)));
                if (NY <= 0) { NY = 1; }

                // A second reader opens the same file to supply the coordinate system id and the
                // per-point elevation lookups.
                GeoTiff geoTiff_reader = new GeoTiff(ARQ);
                CSYSID = geoTiff_reader.metadata.Properties.CoordinateSystemId;

                if (GCSV | GSHP | GPTS)
                {
                    fr.andamento.BackColor = System.Drawing.Color.White;
                    fr.andamento.Style = ProgressBarStyle.Continuous;
                    // The bar counts source pixels, not samples. Each sample adds NX*NY, and the
                    // total is capped after each column so Value never passes Maximum.
                    fr.andamento.Maximum = NCOLS * NROWS;
                    fr.andamento.Minimum = 0;
                    fr.andamento.Value = 0;
                    fr.txtAndamento.Text = "PROCESSING ELEVATION DATA...";
                    fr.txtAndamento.Refresh();

                    int CONTPROCESSING = 0;
                    var DMNVALUE = geoTiff_reader.metadata.NoDataValueFloat;
                    // Columns form the outer loop and rows the inner loop, and each step lands on
                    // a pixel centre. The elevation lookup takes Y before X. A value is kept only
                    // if it is above 0, not 255 and not the file's no-data value, so zero,
                    // negative and 255 elevations are dropped along with no-data cells. Each kept
                    // entry is a three-item list of X, Y and elevation.
                    for (int i = 0; i < NCOLS; i = i + NX)
                    {
                        // The sample's X is the first pixel centre plus i pixel widths: with Xcs
                        // 1000.25, scaleX 0.5 and i = 40, X is 1020.25. Y is built the same way
                        // from the row index and the negative scaleY.
                        CSYSX = Xcs + i * scaleX;
                        for (int j2 = 0; j2 < NROWS; j2 = j2 + NY)
                        {
                            CSYSY = Ycs + j2 * scaleY;
                            float Elevation = geoTiff_reader.GetElevationAtLatLon(CSYSY, CSYSX);
                            CONTPROCESSING = CONTPROCESSING + (NX * NY);

                            if ((Elevation > 0f) && (Elevation != 255f) && (Elevation != DMNVALUE))
                            {
                                COORDSOUT.Add(new List<double>() { CSYSX, CSYSY, Elevation });
                            }
                        }
                        if (CONTPROCESSING > (NCOLS * NROWS))
                        {
                            CONTPROCESSING = NCOLS * NROWS;
                        }
                        fr.andamento.Value = CONTPROCESSING;
                    }
                    geoTiff_reader.Dispose();
                    // The whole point list is handed to Reproject with the file's id and the code
                    // held in COORDINATES.AE_EPSG_CODE, and the returned list replaces COORDSOUT.
                    // The CSV and shapefile stages below write these returned values.
                    COORDSOUT = Tecgraf.GeoAPI.CS_Convertion.Reproject(COORDSOUT, CSYSID, Convert.ToInt32(COORDINATES.AE_EPSG_CODE), null);
                }

                if (GIMG)
                {
                    Application.EnableVisualStyles();

                    fr.andamento.Style = ProgressBarStyle.Continuous;
                    fr.andamento.Maximum = 100;
                    fr.andamento.Minimum = 0;
                    fr.andamento.Value = 0;
                    fr.andamento.Refresh();

                    string ext_jpg = ".jpg";
                    string ext_jpgw = ".jgw";
                    // Both outputs are written beside the input and named after it with "_OUT":
                    // the image as .jpg and its world file as .jgw.
                    string ARQOUT = Path.GetDirectoryName(ARQ) + @"\" + Path.GetFileNameWithoutExtension(ARQ) + "_OUT" + ext_jpg;
                    string ARQOUT1 = Path.GetDirectoryName(ARQ) + @"\" + Path.GetFileNameWithoutExtension(ARQ) + "_OUT" + ext_jpgw;

                    //REDIMENSIONAMENTO DA MATRIZ DE ELEVAÇÃO
                    int h1 = Convert.ToInt32(Math.Truncate(NCOLS * (SCALING / 100)));
                    // Sizes are truncated, so 4000 columns at SCALING 25 give h1 = 1000.
                    int h2 = Convert.ToInt32(Math.Truncate(NROWS * (SCALING / 100)));

                    RASTERPATH = ARQOUT;
                    ORIGIN = new List<double>() { ORIGINX, ORIGINY, 0 };
                    // HGT receives the scaled column count h1 and WTH the scaled row count h2. RSZ
                    // and DPT are the ground extents of the reduced image, h1 pixels each of size
                    // scaleX*100/SCALING. With 1000 pixels, 0.5 m source pixels and SCALING 25,
                    // each output pixel covers 2 m and RSZ is 2000, the same ground as the
                    // source's 4000 pixels. DPT takes the absolute value because scaleY is
                    // negative.
                    HGT = Convert.ToUInt32(h1);
                    WTH = Convert.ToUInt32(h2);
                    RSZ =  h1 * (scaleX * (100 / SCALING));
                    DPT =  h2 * Math.Abs(scaleY * (100 / SCALING));


                    // A second point is built by PolarPoint from the unshifted origin with
                    // arguments 0 and 100, and both points go through the same Reproject call as
                    // the elevation points. ORIGIN becomes the reprojected origin with z 0, and
                    // CSYSN is angpts applied to the two reprojected points.
                    var A1 = PolarPoint(new Coordinate(ORIGIN[0], ORIGIN[1]), 0, 100);
                    var A2 = new List<double>() { A1.X, A1.Y, 0 };
                    var A3 = Tecgraf.GeoAPI.CS_Convertion.Reproject(new List<List<double>>() { ORIGIN, A2 }, CSYSID, Convert.ToInt32(COORDINATES.AE_EPSG_CODE), null);
                    ORIGIN = A3[0];
                    CSYSN = angpts(new Coordinate(A3[0][0], A3[0][1]), new Coordinate(A3[1][0], A3[1][1]));

                    using (System.IO.StreamWriter file = new System.IO.StreamWriter(ARQOUT1))
                    {
                        // World-file order: pixel X size, two rotation terms, pixel Y size
                        // (negative here), then X and Y. Pixel sizes are scaled by 100/SCALING so
                        // the smaller JPEG covers the same ground, for example 0.5 m at 25 %
                        // becomes 2.0 m. Numbers are written with INVARIANT, so the decimal
                        // point is '.' whatever the system's culture.
                        file.WriteLine((scaleX * (100 / SCALING)).ToString(INVARIANT));
                        file.WriteLine("0.0");
                        file.WriteLine("0.0");
                        file.WriteLine((scaleY * (100 / SCALING)).ToString(INVARIANT));
                        file.WriteLine(ORIGINX.ToString(INVARIANT));
                        file.WriteLine(ORIGINY.ToString(INVARIANT));
                        file.Close();
                    }

                    // test starts false, and raster holds a placeholder until the full RGBA buffer
                    // is allocated. If the allocation or ReadRGBAImage throws, the empty catch
                    // leaves test false, so a failure here only selects another route and does not
                    // stop the call.
                    bool test = false;
                    int[] raster = new int[100];
                    try
                    {
                        raster = new int[NCOLS * NROWS];
                        fr.txtAndamento.Text = "TRYING TO CREATE RGB MATRIX...";
                        fr.txtAndamento.Refresh();
                        test = tif.ReadRGBAImage(NCOLS, NROWS, raster);
                    }
                    catch { }

                    // The full RGBA read failed, so the image is rebuilt from the raw file data:
                    // by strips when the file is not tiled, and by tiles when it is.
                    if (test == false)
                    {
                        fr.txtAndamento.Text = "";
                        fr.txtAndamento.Refresh();
                        fr.txtAndamento.Update();
                        fr.txtAndamento.Text = "OPTIMIZING IMAGE, PLEASE WAIT...";
                        fr.txtAndamento.Refresh();
                        fr.txtAndamento.Update();

                        if (tif.IsTiled() == false)
                        {
                            // try the non tif method, for RGB pictures
                            try
                            {
                                // Bits per pixel choose the GDI+ format: 24 gives 24bppRgb, 32
                                // gives 32bppArgb, and any other total keeps 24bppRgb.
                                int bitspersample = tif.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt();
                                int band_number = tif.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
                                int nBandsSize = bitspersample * band_number;
                                PixelFormat newformat = PixelFormat.Format24bppRgb;
                                if (nBandsSize == 24) { newformat = PixelFormat.Format24bppRgb; }
                                else if (nBandsSize == 32) { newformat = PixelFormat.Format32bppArgb; }

                                int height = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();



                                // read the tif in parts to limit the memory used at one time
                                double estimatedAmountOfRAMNeededAtOneTime = (double)NCOLS * height * 4.0 / (2000000000);
                                if (estimatedAmountOfRAMNeededAtOneTime < 1)
                                {
                                    estimatedAmountOfRAMNeededAtOneTime = 1;
                                }
                                // The estimate is the pixel count times four, divided by
                                // 2,000,000,000 and raised to at least 1; it sets how many parts
                                // to split the image into. For 30000 x 20000 pixels the estimate
                                // is 1.2 and newWidth is 25000. That gives ceil(20000/25000) = 1
                                // row part and ceil(30000/25000) = 2 column parts, so the image is
                                // read as 2 parts of 10000 rows. Parts are always bands of full
                                // rows; the column count only raises how many there are.
                                int newWidth = (int)Math.Round(Math.Max(height / estimatedAmountOfRAMNeededAtOneTime, NCOLS / estimatedAmountOfRAMNeededAtOneTime));
                                int rowCntTooBig = (int)Math.Ceiling(height / (double)newWidth);
                                int columnCntTooBig = (int)Math.Ceiling(NCOLS / (double)newWidth);
                                rowCntTooBig = Math.Max(rowCntTooBig, columnCntTooBig);
                                int bigPartHeight = height / rowCntTooBig;
                                // Rows that do not divide evenly go to the last part, so 10001
                                // rows in 2 parts give parts of 5000 and 5001 rows.
                                int leftoverHeight = height % rowCntTooBig;

                                // A single scanline buffer is reused for every row read.
                                byte[] tempBuf = new byte[tif.ScanlineSize()];

                                // The output is h1 x h2, SCALING percent of the source, the size the
                                // world file and the returned sizes give.
                                int writeToBitmapWidth = h1;
                                int writeToBitmapHeight = h2;

                                // One ratio, h1/NCOLS, scales each part both across and down. With
                                // 4000 columns at 25 % the ratio is 0.25, so a second part of 1000
                                // rows starts at output row 250 and is 250 rows tall.
                                float newWidthToOldWidth = (float)writeToBitmapWidth / NCOLS;

                                Bitmap writeToBitmap = new Bitmap(writeToBitmapWidth, writeToBitmapHeight, newformat);
                                Graphics g = Graphics.FromImage(writeToBitmap);

                                // Each part is read into its own full-width bitmap, drawn scaled
                                // into the output and then disposed, so only one part's pixels are
                                // held beside the output at a time. Errors inside a part are
                                // swallowed and leave that part's band of the output unpainted;
                                // they do not lead to the ImageMagick route.
                                for (int tileOfImageNumber = 0; tileOfImageNumber < rowCntTooBig; tileOfImageNumber++)
                                {
                                    try
                                    {
                                        fr.txtAndamento.Text = "OPTIMIZING IMAGE, PLEASE WAIT... (STEP " + (tileOfImageNumber+1) + " / " + rowCntTooBig + ")";
                                        fr.txtAndamento.Refresh();
                                        fr.txtAndamento.Update();

                                        int currentBiggestTileHeight = bigPartHeight;
                                        if (tileOfImageNumber == rowCntTooBig - 1)
                                        {
                                            currentBiggestTileHeight += leftoverHeight;
                                        }
                                        Bitmap bitmapWritable = new Bitmap(NCOLS, currentBiggestTileHeight, newformat);
                                        Rectangle rect = new Rectangle(0, 0, bitmapWritable.Width, bitmapWritable.Height);
                                        // Rows are written straight into the locked memory. Each
                                        // row starts Stride bytes after the previous one, because
                                        // GDI+ may pad rows.
                                        System.Drawing.Imaging.BitmapData bmpd = bitmapWritable.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmapWritable.PixelFormat);

                                        try
                                        {
                                            // The bar is reused for each part and runs from 1 to
                                            // that part's row count, so it restarts for every part
                                            // while the label shows the step number.
                                            fr.andamento.Maximum = bitmapWritable.Height;
                                            for (int tileRow = 0; tileRow < bitmapWritable.Height; tileRow++)
                                            {
                                                fr.andamento.Value = tileRow+1;
                                                fr.andamento.Update();
                                                // Part rows map to file rows by bigPartHeight times
                                                // the part index, so the last part's leftover rows
                                                // follow straight after the others.
                                                int tifRowNumber = bigPartHeight * tileOfImageNumber + tileRow;
                                                tif.ReadScanline(tempBuf, 0, tifRowNumber, 0);
                                                // Scanline bytes are copied into the GDI+ rows. This
                                                // relies on the file's interleaved samples having the
                                                // same byte size as the chosen pixel format. The TIFF
                                                // keeps R, G, B and GDI+ B, G, R, so the first and
                                                // third byte of each pixel are swapped first.
                                                RGB_TO_BGR(tempBuf, nBandsSize);
                                                Marshal.Copy(tempBuf, 0, new IntPtr(bmpd.Scan0.ToInt64() + bmpd.Stride * tileRow), tempBuf.Length);
                                            }

                                            // UnlockBits must come before DrawImage; a part is
                                            // drawn only after all of its rows have been copied
                                            // in.
                                            bitmapWritable.UnlockBits(bmpd);
                                            g.DrawImage(bitmapWritable, new Rectangle(0, (int)Math.Round(tileOfImageNumber * bigPartHeight * newWidthToOldWidth), (int)Math.Round(bitmapWritable.Width * newWidthToOldWidth), (int)Math.Round(bitmapWritable.Height * newWidthToOldWidth)));
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        finally { bitmapWritable.Dispose(); }
                                    }
                                    catch { }
                                }
                                if (writeToBitmap != null)
                                {
                                    // The JPEG is saved with the encoder's default settings,
                                    // whereas the tiled and full-raster routes pass quality 75.
                                    writeToBitmap.Save(ARQOUT, System.Drawing.Imaging.ImageFormat.Jpeg);
                                }
                                g.Dispose();
                                writeToBitmap.Dispose();
                            }
                            catch (Exception)
                            {
                                // alternative method, if it's a band-separated TIF
                                fr.txtAndamento.Text = "";
                                fr.txtAndamento.Refresh();
                                fr.txtAndamento.Update();
                                fr.txtAndamento.Text = "PROCESSING USING ALTERNATIVE ENGINE...";
                                fr.txtAndamento.Refresh();
                                fr.txtAndamento.Update();

                                // ImageMagick reads the original file itself, resizes it by
                                // SCALING percent and writes a progressive JPEG to the same output
                                // path. An exception here is not caught in this block and reaches
                                // the outer handler.
                                using (MagickImage image = new MagickImage(ARQ))
                                {
                                    MagickFormat format = MagickFormat.Pjpeg;
                                    Percentage resize = new Percentage(SCALING);
                                    image.Resize(resize);
                                    image.Write(ARQOUT, format);
                                }
                            }
                        }
                        else
                        {
                            fr.txtAndamento.Text = "";
                            fr.txtAndamento.Refresh();
                            fr.txtAndamento.Update();
                            fr.txtAndamento.Text = "PROCESSING TILED IMAGE...";
                            fr.txtAndamento.Refresh();
                            fr.txtAndamento.Update();

                            int BITSAMPLE = tif.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt();
                            int SAMPLESPIXEL = tif.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
                            int BITSPIXEL = BITSAMPLE * SAMPLESPIXEL;
                            PixelFormat newformat = PixelFormat.Format24bppRgb;
                            if (BITSPIXEL == 24) { newformat = PixelFormat.Format24bppRgb; }
                            else if (BITSPIXEL == 32) { newformat = PixelFormat.Format32bppArgb; }

                            // The tiled route turns the same size estimate into a power-of-two
                            // reduction factor: the largest listed value strictly below the
                            // estimate, or 2 when the estimate is 2 or less. An estimate of 5
                            // gives 4, an estimate of 4 gives 2, and anything above 1024 stops at
                            // 1024.
                            double array_size = (double)NCOLS * NROWS * 4.0 / 2000000000;

                            List<int> MultiplesOf2 = new List<int> { 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024 };
                            int matriz_array_size = 2;
                            foreach (int multipleOf2 in MultiplesOf2)
                            {
                                if (array_size <= multipleOf2) { break; }
                                matriz_array_size = multipleOf2;
                            }

                            array_size = matriz_array_size;


                            // The working bitmap's width is the longer side divided by the factor,
                            // and its height keeps the image's proportion.
                            int WH = (int)Math.Round(Math.Max(NROWS / array_size, NCOLS / array_size));
                            // For a 40000 x 20000 image at factor 2, WH is 20000 and alturaOutput
                            // is 20000 / 2 = 10000.
                            Double proporcao = (double)NCOLS / (double)NROWS;
                            int alturaOutput = (int)((double)WH / proporcao);

                            float fProp = (float)WH / (float)NCOLS;

                            int TILEW = tif.GetField(TiffTag.TILEWIDTH)[0].ToInt();
                            int TILEH = tif.GetField(TiffTag.TILELENGTH)[0].ToInt();

                            int width = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                            int height = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();

                            int[] raster1 = new int[TILEW * TILEH];

                            Bitmap b = new Bitmap(WH, alturaOutput, newformat);
                            // conv_array_size is the factor as an integer. At factor 4, a 256 x
                            // 256 tile contributes 64 x 64 output pixels, because i runs 255, 251,
                            // …, 3 and j runs 0, 4, …, 252.
                            int conv_array_size = System.Convert.ToInt32(Math.Truncate(array_size));
                            int bX = 0;
                            int bY = 0;
                            int xS = 0;
                            int yS = 0;


                            fr.andamento.Minimum = 0;
                            fr.andamento.Maximum = height;


                            // Tiles are read one row of tiles at a time. Within a tile only every
                            // conv_array_size-th pixel across and down is kept, and each kept
                            // pixel moves the output position by one. xS and yS therefore advance
                            // by TILEW and TILEH divided by the factor for each tile.
                            for (int y = 0; y < height; y += TILEH)
                            {
                                fr.andamento.Value = y;
                                fr.andamento.Update();
                                xS = 0;
                                for (int x = 0; x < width; x += TILEW)
                                {
                                    bX = xS;
                                    bY = yS;
                                    // ReadRGBATile stores the tile with its bottom row first, so i
                                    // runs from the last raster row to the first to fill the
                                    // output from the top down. A tile that fails to read leaves
                                    // its area of b unset, while xS still advances past it.
                                    if (tif.ReadRGBATile(x, y, raster1))
                                    {
                                        for (int i = TILEH - 1; i >= 0; i -= conv_array_size)
                                        {
                                            bX = xS;
                                            for (int j = 0; j < TILEW; j += conv_array_size)
                                            {
                                                try
                                                {
                                                    int r = 0;
                                                    int g = 0;
                                                    int bl = 0;

                                                    r = Tiff.GetR(raster1[i * TILEW + j]);
                                                    g = Tiff.GetG(raster1[i * TILEW + j]);
                                                    bl = Tiff.GetB(raster1[i * TILEW + j]);

                                                    // Pure black samples are written as white in the
                                                    // output.
                                                    if (r == 0 & g == 0 & bl == 0) { r = 255; g = 255; bl = 255; }

                                                    // Samples past the right or bottom edge of b are
                                                    // dropped. An exception in a sample ends the current
                                                    // tile row early.
                                                    if ((bX < b.Width) && (bY < b.Height))
                                                    {
                                                        b.SetPixel(bX, bY, Color.FromArgb(r, g, bl));
                                                    }
                                                }
                                                catch { break; }


                                                bX += 1;
                                            }
                                            bY += 1;
                                        }
                                    }
                                    xS += TILEW / conv_array_size;
                                }
                                yS += TILEH / conv_array_size;
                            }

                            // Quality 75 is passed through a one-entry EncoderParameters to the
                            // JPEG codec that GetEncoder finds.
                            var myEncoder = System.Drawing.Imaging.Encoder.Quality;
                            var jpgEncoder = GetEncoder(ImageFormat.Jpeg);
                            EncoderParameters myEncoderParameters = new EncoderParameters(1);
                            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 75L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            // The reduced image is saved at h1 x h2, SCALING percent of the source,
                            // the size the world file and the returned sizes give.
                            using (Bitmap bs = new Bitmap(b, h1, h2)) bs.Save(ARQOUT, jpgEncoder, myEncoderParameters);
                            b.Dispose();
                        }
                    }
                    else
                    {
                        // Nearest-neighbour step per output pixel, kept fractional so the whole
                        // source is used. For example, 120 px reduced to 36 px steps 3.33 px.
                        double STEPX = (double)NCOLS / h1;
                        double STEPY = (double)NROWS / h2;
                        using (Bitmap b = new Bitmap(h1, h2))
                        {
                            fr.andamento.Maximum = h1;
                            fr.txtAndamento.Text = "";
                            fr.txtAndamento.Refresh();
                            fr.txtAndamento.Update();
                            fr.txtAndamento.Text = "PROCESSING IMAGE...";
                            fr.txtAndamento.Refresh();
                            fr.txtAndamento.Update();

                            for (var x = 0; x < b.Width; x++)
                            {
                                fr.andamento.Value = x + 1;
                                for (var y = 0; y < b.Height; y++)
                                {
                                    // getSample flips Y because the RGBA raster stores the bottom
                                    // row first. Fractional steps are truncated for each pixel, so
                                    // indices stay inside the source: with STEPX 3.33, x = 35
                                    // reads column 116 of 120.
                                    b.SetPixel(x, y, getSample((int)(x * STEPX), (int)(y * STEPY), raster, NCOLS, NROWS));
                                }
                            }

                            var myEncoder = System.Drawing.Imaging.Encoder.Quality;
                            var jpgEncoder = GetEncoder(ImageFormat.Jpeg);
                            EncoderParameters myEncoderParameters = new EncoderParameters(1);
                            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 75L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            b.Save(ARQOUT, jpgEncoder, myEncoderParameters);
                        }
                    }
                }

                // The CSV has one line per returned point in the form X;Y;elevation, with eight
                // decimals and '.' as the decimal point. Any exception while writing is swallowed
                // without a message.
                if (GCSV)
                {
                    fr.andamento.BackColor = System.Drawing.Color.White;
                    fr.andamento.Style = ProgressBarStyle.Continuous;
                    fr.andamento.Maximum = COORDSOUT.Count;
                    fr.andamento.Minimum = 0;
                    fr.andamento.Value = 0;
                    fr.txtAndamento.Text = "SAVING CSV FILE...";
                    fr.andamento.Refresh();
                    fr.txtAndamento.Refresh();

                    string ARQSVOUT = Path.GetDirectoryName(ARQ)
                                    + @"\"
                                    + Path.GetFileNameWithoutExtension(ARQ)
                                    + "_OUT.CSV";
                    try
                    {
                        using (StreamWriter file = new StreamWriter(ARQSVOUT, false))
                        {
                            foreach (var coord in COORDSOUT)
                            {
                                fr.andamento.Value += 1;
                                file.WriteLine(coord[0].ToString("0.00000000", INVARIANT) + ";" + coord[1].ToString("0.00000000", INVARIANT) + ";" + coord[2].ToString("0.00000000", INVARIANT));
                            }
                            file.Close();
                        }
                    }
                    catch { }
                }

                // Each point becomes a DotSpatial point feature with Z. SaveAs with true
                // overwrites an existing file. Errors are shown in a message box and the call then
                // continues.
                if (GSHP)
                {
                    fr.andamento.BackColor = System.Drawing.Color.White;
                    fr.andamento.Style = ProgressBarStyle.Continuous;
                    fr.andamento.Maximum = COORDSOUT.Count;
                    fr.andamento.Minimum = 0;
                    fr.andamento.Value = 0;
                    fr.txtAndamento.Text = "EXPORTING SHAPEFILE...";
                    fr.andamento.Refresh();
                    fr.txtAndamento.Refresh();

                    string ARQSVOUT = Path.GetDirectoryName(ARQ)
                                       + @"\"
                                       + Path.GetFileNameWithoutExtension(ARQ)
                                       + "_OUT.shp";

                    try
                    {
                        IFeatureSet DPS_POINTS;
                        DPS_POINTS = new FeatureSet(FeatureType.Point);
                        DPS_POINTS.CoordinateType = CoordinateType.Z;
                        foreach (var coord in COORDSOUT)
                        {
                            IFeature feature = new Feature(new DotSpatial.Topology.Point(new DotSpatial.Topology.Coordinate(coord[0], coord[1], coord[2])));
                            DPS_POINTS.AddFeature(feature);
                            fr.andamento.Value += 1;
                        }
                        DPS_POINTS.SaveAs(ARQSVOUT, true);
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show(x.Message.ToString());
                    }
                }

                // This closes the form on the normal path; the catch below closes it on failure,
                // and tif is disposed after either path.
                fr.Close();

            }
            catch (Exception x)
            {
                // The full exception text is shown, and the call still returns whatever was filled
                // in before the failure.
                MessageBox.Show(x.ToString());
                fr.Close();
            }

          tif.Dispose();
          return (RASTERPATH, CSYSID, ORIGIN, WTH, HGT, RSZ, DPT, (CSYSN, COORDSOUT));
        }
        
        /// <summary>
        /// Reads a strip-organised TIFF in bands of full rows and draws them scaled into one new
        /// bitmap, as the strip route above does, but with its own output size: width newWidth and
        /// height from the aspect ratio. The caller receives the bitmap and owns it. A null return
        /// means reading or drawing a part threw.
        /// </summary>
        public static Bitmap ReduzTiffSize(Tiff tif)
        {
            var image_width = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
            var bits_per_sample = tif.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt();
            var samples_per_pixel = tif.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
            int nBandsSize = bits_per_sample * samples_per_pixel;
            PixelFormat newformat = PixelFormat.Format24bppRgb;
            if (nBandsSize == 24) { newformat = PixelFormat.Format24bppRgb; }
            else if (nBandsSize == 32) { newformat = PixelFormat.Format32bppArgb; }

            int height = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();

            double estimatedAmountOfRAMNeededAtOneTime = (double)image_width * height * 4.0 / 2000000000;
            if (estimatedAmountOfRAMNeededAtOneTime < 1)
            {
                estimatedAmountOfRAMNeededAtOneTime = 1;
            }

            // For small images the estimate is 1 and newWidth is the larger side, so 3000 x 2000
            // stays 3000 x 2000 and 2000 x 3000 becomes 3000 x 4500. For 30000 x 20000 the
            // estimate of 1.2 gives 25000 x 16666 and a ratio of about 0.833, so each of the two
            // 10000-row parts is drawn about 8333 rows tall.
            int newWidth = (int)Math.Round(Math.Max(height / estimatedAmountOfRAMNeededAtOneTime, image_width / estimatedAmountOfRAMNeededAtOneTime));
            int rowCntTooBig = (int)Math.Ceiling(height / (double)newWidth);
            int columnCntTooBig = (int)Math.Ceiling(image_width / (double)newWidth);
            rowCntTooBig = Math.Max(rowCntTooBig, columnCntTooBig);
            int bigPartHeight = height / rowCntTooBig;
            int leftoverHeight = height % rowCntTooBig;

            byte[] tempBuf = new byte[tif.ScanlineSize()];

            double aspectRatio = image_width / (double)height;
            int writeToBitmapWidth = newWidth;
            int writeToBitmapHeight = (int)(writeToBitmapWidth / aspectRatio);

            float newWidthToOldWidth = (float)writeToBitmapWidth / (float)image_width;

            Bitmap writeToBitmap = new Bitmap(writeToBitmapWidth, writeToBitmapHeight, newformat);
            Graphics g = Graphics.FromImage(writeToBitmap);

            for (int tileOfImageNumber = 0; tileOfImageNumber < rowCntTooBig; tileOfImageNumber++)
            {
                try
                {
                    int currentBiggestTileHeight = bigPartHeight;
                    if (tileOfImageNumber == rowCntTooBig - 1)
                    {
                        currentBiggestTileHeight += leftoverHeight;
                    }
                    Bitmap bitmapWritable = new Bitmap(image_width, currentBiggestTileHeight, newformat);
                    Rectangle rect = new Rectangle(0, 0, bitmapWritable.Width, bitmapWritable.Height);
                    System.Drawing.Imaging.BitmapData bmpd = bitmapWritable.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmapWritable.PixelFormat);

                    try
                    {
                        for (int tileRow = 0; tileRow < bitmapWritable.Height; tileRow++)
                        {
                            int tifRowNumber = bigPartHeight * tileOfImageNumber + tileRow;
                            tif.ReadScanline(tempBuf, 0, tifRowNumber, 0);
                            // R, G, B of the TIFF become the B, G, R that GDI+ keeps.
                            RGB_TO_BGR(tempBuf, nBandsSize);
                            Marshal.Copy(tempBuf, 0, new IntPtr(bmpd.Scan0.ToInt64() + bmpd.Stride * tileRow), tempBuf.Length);
                        }

                        bitmapWritable.UnlockBits(bmpd);
                        g.DrawImage(bitmapWritable, new Rectangle(0, (int)Math.Round(tileOfImageNumber * bigPartHeight * newWidthToOldWidth), (int)Math.Round(bitmapWritable.Width * newWidthToOldWidth), (int)Math.Round(bitmapWritable.Height * newWidthToOldWidth)));
                    }
                    catch (Exception)
                    {
                        // A failure while reading or drawing a part abandons the whole result and
                        // returns null. An exception thrown before a part's bitmap is locked is
                        // swallowed by the outer catch instead, and that band stays blank.
                        return null;
                    }
                    finally { bitmapWritable.Dispose(); }
                }
                catch { }
            }
            g.Dispose();
            return writeToBitmap;
        }
        // Troca o primeiro e o terceiro byte de cada pixel de 24 ou 32 bits: R, G, B do TIFF
        // viram o B, G, R que o GDI+ guarda.
        private static void RGB_TO_BGR(byte[] BUF, int BITS)
        {
            // Other bit depths are left unchanged. The step is BITS/8, so for 32 bits the bytes at
            // 0 and 2, then 4 and 6, are swapped while each pixel's fourth byte stays in place.
            // The loop stops once fewer than three bytes remain.
            if (BITS != 24 && BITS != 32) return;
            for (int p = 0; p + 2 < BUF.Length; p += BITS / 8) { byte t = BUF[p]; BUF[p] = BUF[p + 2]; BUF[p + 2] = t; }
        }
        /// <summary>
        /// Looks through the installed GDI+ encoders for one whose format id matches the given
        /// format, and returns null when none does.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the whole TIFF as RGBA and writes a copy reduced to SCALING percent by
        /// nearest-neighbour sampling. It shows a message and returns when the file cannot be
        /// opened or read.
        /// </summary>
        public static void libtiff(string ARQIN, string ARQOUT, double SCALING)
        {
            using (Tiff image = Tiff.Open(ARQIN, "r"))
            {
                if (image == null)
                {
                    MessageBox.Show("Could not open incoming image");
                    return;
                }
                int width = image.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                int height = image.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                int[] raster = new int[height * width];
                if (!image.ReadRGBAImage(width, height, raster))
                {
                    MessageBox.Show("Could not read image");
                    return;
                }

                int h1 = Convert.ToInt32(Math.Truncate(width * (SCALING / 100)));
                int h2 = Convert.ToInt32(Math.Truncate(height * (SCALING / 100)));

                // Steps here are integers, so the fractional part of the ratio is dropped: 1000
                // columns reduced to 300 step by 3 and sample columns 0, 3, …, 897.
                int STEPX = width / h1;
                int STEPY = height / h2;
                using (Bitmap b = new Bitmap(h1, h2))
                {
                    for (var x = 0; x < b.Width; x++)
                    {
                        for (var y = 0; y < b.Height; y++)
                        {
                            b.SetPixel(x, y, getSample(x * STEPX, y * STEPY, raster, width, height));
                        }
                    }
                    b.Save(ARQOUT);
                }
            }
        }
        /// <summary>
        /// The RGBA raster's first row is the image's bottom row, so y is flipped: with height 100,
        /// y = 0 reads raster row 99 and y = 99 reads row 0. Callers must keep x below width and y
        /// below height. Alpha is dropped, so the returned color is opaque.
        /// </summary>
        private static Color getSample(int x, int y, int[] raster, int width, int height)
        {
            // From https://github.com/BitMiracle/libtiff.net/wiki/Reading-and-writing-RGBA-image

            int index = ((height - y) - 1) * width + x;
            int r = Tiff.GetR(raster[index]);
            int g = Tiff.GetG(raster[index]);
            int b = Tiff.GetB(raster[index]);

            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Reads a GeoTIFF's metadata into two class-level lists. IMGCSYSDATA gets, as text, the
        /// coordinate system id, the GeoTIFF ASCII parameters, the linear unit, the model type and
        /// the sample format. IMGBASICINFO gets the width, height, ground width, ground height,
        /// pixel X and Y size and the file size in bytes. On any failure a message is shown and
        /// both lists keep their earlier contents.
        /// </summary>
        public static void AGE_READ_IMAGE_INFO(string ARQ)
        {
            try
            {

                GeoTiff geoTiff_reader = new GeoTiff(ARQ);
                string colorsFormat = geoTiff_reader.metadata.SampleFormat.ToString();
                string csys = geoTiff_reader.metadata.Properties.CoordinateSystemId.ToString();
                string proj = geoTiff_reader.metadata.Properties.GeotiffAsciiParams;
                string units = geoTiff_reader.metadata.Properties.LinearUnit.ToString();

                int RHEIGH = geoTiff_reader.metadata.Height;
                int RWIDTH = geoTiff_reader.metadata.Width;
                double DX = geoTiff_reader.metadata.pixelSizeX;
                double DY = geoTiff_reader.metadata.pixelSizeY;
                string typ = geoTiff_reader.metadata.Properties.ModelType.ToString();

                FileInfo info = new FileInfo(geoTiff_reader.metadata.Filename);
                double fsz = info.Length;

                IMGCSYSDATA = new List<string>() { csys, proj, units, typ, colorsFormat };
                // Ground sizes are pixel counts times pixel sizes, with the height negated: 2000 x
                // 1000 pixels with DX 0.5 and DY -0.5 give 1000 and 500.
                IMGBASICINFO = new List<double>() { RWIDTH, RHEIGH, RWIDTH * DX, RHEIGH * DY * -1, DX, DY, fsz };
            }
            catch (Exception X) { MessageBox.Show(X.Message.ToString()); }
        }
    
        /// <summary>
        /// Resamples a polyline into points spaced evenly along it, from its first vertex to its
        /// last. SEGLEN is the wanted spacing. The spacing actually used is the line length divided
        /// by a whole number of parts, and ROUNDDWN keeps it at or below the wanted value. Inner
        /// points are placed by AGE_POINTATDIST on the original coordinates.
        /// </summary>
        public static List<Coordinate> AGE_ADJUST_SPACING(List<Coordinate> COORDS, double SEGLEN, bool ROUNDDWN)
        {
            List<Coordinate> RESULT = new List<Coordinate>();
            LineString LSTR = new LineString(COORDS.ToArray());

            //VERIFICA TAMANHO DA LINHA
            if (LSTR.Length < SEGLEN * 2)
            { SEGLEN = LSTR.Length / 4; }
            // A line shorter than twice the spacing is split into four, so a length of 15 with
            // SEGLEN 10 gives 3.75. BACKUP keeps the spacing after that adjustment, and ROUNDDWN
            // checks against it.
            double BACKUP = SEGLEN;

            //NÚMERO DE FRAÇÕES E ESPAÇAMENTO ADEQUADO
            double FT = LSTR.Length;
            // Truncating the part count makes the spacing grow to fit: a length of 105 with SEGLEN
            // 10 gives 10 parts of 10.5. With ROUNDDWN, parts are added until the spacing is no
            // longer above BACKUP, which here gives 11 parts of about 9.545.
            double TR = Math.Truncate(FT / SEGLEN);
            SEGLEN = FT / TR;
            if (ROUNDDWN)
            {
                while (SEGLEN > BACKUP)
                {
                    TR = TR + 1;
                    SEGLEN = FT / TR;
                }
            }

            //ELEMENTOS DO RESULTADO
            Coordinate PT0 = LSTR.StartPoint.Coordinate;
            Coordinate PT1 = PT0;
            // The first vertex is always the first result. Points at SEGLEN, 2·SEGLEN and onward
            // follow while the running distance stays below the length, and the last vertex is
            // added after the loop, so the result normally holds one more point than the part
            // count.
            RESULT.Add(PT0);
            //FOR COM MAIS DE 1 SEGMENTO
            for (double i = SEGLEN; i < LSTR.Length; i = i + SEGLEN)
            {
                PT0 = AGE_POINTATDIST(COORDS, i);
                RESULT.Add(PT0);
                double ANG_NEW = angpts(PT1,PT0);
                PT1 = PT0;
            }
            // ANTES DE FINALIZAR, ADICIONA PONTO FINAL DA LINHA COMO ÚLTIMO PONTO
            PT0 = LSTR.EndPoint.Coordinate;
            RESULT.Add(PT0);
            double ANG = angpts(PT1, PT0);

            return RESULT;
        }
    }
}

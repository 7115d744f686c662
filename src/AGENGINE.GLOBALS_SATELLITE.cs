/*
 * Holds shared engine state and helpers for fetching satellite background imagery and for small
 * polyline geometry tasks. Static fields keep layer names, default layer colors, the invariant
 * culture used to format numbers, and lists shared across the partial class, such as allowed
 * limits, terrain points and triangles, and the zoom frame. AGE_STREAM_READER_BND reprojects a
 * bounding box to WGS84, picks a square ground size from the box width, downloads one 640 by 640
 * satellite image through LESTREAM and can save it to disk. AGE_ROUNDGRADE_CENTROIDS lists the
 * centres of a fixed 1400-unit tile grid over a box and skips tiles already inserted.
 * AGE_OFFSET_SIDE and AGE_COLOR_TRACK build offsets and buffer outlines around polylines with
 * NetTopologySuite.
 */
namespace AGE
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Threading.Tasks;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.Operation.Buffer;
    using NetTopologySuite.Operation.Distance;
    using NetTopologySuite.Triangulate.Tri;
    using RestSharp;

    public partial class AGENGINE
    {
        /// <summary>
        /// Keeps each layer color as text of three comma-separated integers, with one field per
        /// layer matching the RGB_ defaults below; every field starts as "0,0,0".
        /// </summary>
        public class AGE_OPTIONSCFG
        {
            public string COLOR_FIELDS = "0,0,0";
            public string COLOR_GUIDELINES = "0,0,0";
            public string COLOR_CROPLINES = "0,0,0";
            public string COLOR_OPTIMIZED_GUIDELINES = "0,0,0";
            public string COLOR_TERRACES = "0,0,0";
            public string COLOR_COVERED = "0,0,0";
            public string COLOR_CONTOURS = "0,0,0";
            public string COLOR_FIELD_POINTS = "0,0,0";
            public string COLOR_FIELD_LINES = "0,0,0";
            public string COLOR_FIELD_POLYGONS = "0,0,0";
        }

        /// <summary>
        /// Default colors for drawing each layer, matched by name with the LAY_ layer names below
        /// and with the text fields of AGE_OPTIONSCFG.
        /// </summary>
        public static Color RGB_FIELDS = Color.FromArgb(222, 222, 80);
        public static Color RGB_GUIDELINES = Color.FromArgb(128, 34, 42);
        public static Color RGB_CROPLINES = Color.FromArgb(128, 34, 42);
        public static Color RGB_OPTIMIZED_GUIDELINES = Color.FromArgb(128, 34, 42);
        public static Color RGB_TERRACES = Color.FromArgb(128, 34, 42);
        public static Color RGB_COVERED = Color.FromArgb(255, 255, 0);
        public static Color RGB_CONTOURS = Color.FromArgb(128, 34, 42);
        public static Color RGB_FIELD_POINTS = Color.FromArgb(128, 34, 42);
        public static Color RGB_FIELD_LINES = Color.FromArgb(128, 34, 42);
        public static Color RGB_FIELD_POLYGONS = Color.FromArgb(128, 34, 42);

        /// <summary>
        /// Layer names under which each kind of geometry is placed; the terrain entries further
        /// down are declared with their colors beside them.
        /// </summary>
        public static string LAY_FIELDS = "FIELDS";
        public static string LAY_GUIDELINES = "GUIDELINES";
        public static string LAY_CROPLINES = "CROPLINES";
        public static string LAY_OPTIMIZED_GUIDELINES = "OPTIMIZED_GUIDELINES";
        public static string LAY_TERRACES = "TERRACES";
        public static string LAY_COVERED = "COVERED";
        public static string LAY_CONTOURS = "CONTOURS";
        public static string LAY_FIELD_POINTS = "FIELD_POINTS";
        public static string LAY_FIELD_LINES = "FIELD_LINES";
        public static string LAY_FIELD_POLYGONS = "FIELD_POLYGONS";
        public static string LAY_TERRAIN_POINTS = "TERRAIN_POINTS";
        public static Color RGB_TERRAIN_POINTS = Color.FromArgb(0, 255, 255);
        public static string LAY_TERRAIN_TRIANGLES = "TERRAIN_TRIANGLES";
        public static Color RGB_TERRAIN_TRIANGLES = Color.FromArgb(255, 0, 255);
        public static string LAY_TERRAIN_BOUNDARIES = "TERRAIN_BOUNDARIES";
        public static Color RGB_TERRAIN_BOUNDARIES = Color.FromArgb(255, 255, 0);
        public static string LAY_TERRAIN_SLOPEARROWS = "TERRAIN_SLOPEARROWS";
        public static Color RGB_TERRAIN_SLOPEARROWS = Color.FromArgb(50, 255, 50);
        public static string LAY_TERRAIN_CONTOURS = "TERRAIN_CONTOURS";
        public static Color RGB_TERRAIN_CONTOURS = Color.FromArgb(192, 192, 192);
        public static Color RGB_TERRAIN_MASTERCONTOURS = Color.FromArgb(255, 255, 0);
        public static string LAY_TERRAIN_MASKS = "TERRAIN_MASKS";
        public static Color RGB_TERRAIN_MASKS = Color.FromArgb(255, 255, 255);
        public static string AGE_CLA_FILENAME = "";
        public static LEGEND_DATA FAIXAS_TEMATICAS = new LEGEND_DATA();
        public static List<List<Tecgraf.FieldData.Point>> AGE_ALLOWED_LIMITS = new List<List<Tecgraf.FieldData.Point>>();
        public static List<string> AGE_ALLOWED_DESCRIPTIONS = new List<string>();
        public static List<List<Tecgraf.FieldData.Point>> AGE_ALLOWED_LIMITS_CANDIDATES = new List<List<Tecgraf.FieldData.Point>>();
        public static List<List<Tecgraf.FieldData.Point>> AGE_ALLOWED_LIMITS_SELECTED = new List<List<Tecgraf.FieldData.Point>>();
        public static List<List<Tecgraf.FieldData.Point>> AGE_ALLOWED_LIMITS_REJECTED = new List<List<Tecgraf.FieldData.Point>>();
        public static List<string> AGE_ALLOWED_DESCRIPTIONS_SELECTED = new List<string>();
        public static List<Coordinate> AGE_OPTIMIZE_LIMITS = new List<Coordinate>();
        public static bool ISALLOWED = true;
        public static int AGE_OFFSET_MODE = 0;
        public static double AGE_MIN_ANGLE_CURVE = 170;
        public static bool CSSYS_UPDATE = false;
        public static CLASSIFICATION_DATA _CLA_DATA = new CLASSIFICATION_DATA();
        public static List<List<Coordinate>> LPP = new List<List<Coordinate>>();
        public static double DIST_FURROWS = 0.0;
        public static List<Geometry> LST_FURROWS = new List<Geometry>();
        public static List<string> LTABELA_STATS = new List<string>();
        /// <summary>
        /// Used with fixed number formats so that numbers written into request strings always use a
        /// period as the decimal separator, whatever the machine culture.
        /// </summary>
        public static CultureInfo INVARIANT = CultureInfo.InvariantCulture;
        public static List<double> IMGBASICINFO = new List<double>();
        public static List<string> IMGCSYSDATA = new List<string>();
        /// <summary>
        /// Starts null, unlike the other lists here, so readers must check it before use.
        /// </summary>
        public static List<Tri> AGE_TERRAIN_TRIANGLES = null;
        public static List<CoordinateZ> AGE_TERRAIN_POINTS = new List<CoordinateZ>();
        public static double AGE_TERRAIN_MAXEDGE = double.MaxValue;
        public static int AGE_ZOOM_LEVEL = 0;
        public static List<double> AGE_ZOOM_FRAME = new List<double>
        {
            0,
            0,
            0,
            0
        };
        public static double MEDIAG = 0.0;

        public class TRECHO
        {
            public double COTA;
            public CoordinateZ P1;
            public CoordinateZ P2;
        }

        public class CNIVEL
        {
            public List<Coordinate> COORDS;
            public double COTA;
        }

        public class NODES
        {
            public int CODE;
            public Coordinate COORD;
            public string HANDLE;
        }

        /// <summary>
        /// ToString formats both values in the current culture, so the decimal separator can be a
        /// comma, which would clash with the comma placed between the two values.
        /// </summary>
        public struct PolarVector
        {
            public double Radius { get; set; }
            public double Angle { get; set; }
            public override string ToString()
            {
                return "{" + Radius.ToString() + "," + Angle.ToString() + "}";
            }
        }

        public class REFUEL_CAND
        {
            public double DIST;
            public Coordinate POINT;
        }

        /// <summary>
        /// Defaults give type "L", an empty coordinate list, a centre at the origin, an end angle
        /// of π/4 and the counterclockwise flag set; RAIO and ANGINI start at zero.
        /// </summary>
        public class AGE_GEOMETRY
        {
            public double RAIO;
            public double ANGINI;
            public string TIPO = "L";
            public Coordinate CENTRO = new Coordinate(0, 0);
            public double ANGFIN = System.Math.PI / 4;
            public bool CCW = true;
            public List<Coordinate> COORDS = new List<Coordinate>();
        }

        public class SEG
        {
            public List<Coordinate> SEGMENTO;
            public List<Coordinate> FUNIL1;
            public List<Coordinate> FUNIL2;
            public double DISTFIM;
        }

        public class CAR_POLYGONS
        {
            public string NAME = "";
            public List<List<Coordinate>> LCOORDS = new List<List<Coordinate>>();
        }

        /// <summary>
        /// Fetches one satellite image around the box from MINX, MINY to MAXX, MAXY, given in the
        /// projection of COORDINATES.AE_EPSG_CODE. Each of the four returned lists holds exactly
        /// one entry: the image stream, the ground side length SMAIOR chosen for it, the local file
        /// path, and the lower-left corner of a SMAIOR-sided square centred on the box. When
        /// GIMGFILE is true and the path is new, the image is also written to disk, so the folder
        /// must exist or File.Create throws.
        /// </summary>
        public static (List<Stream>, List<double>, List<string>, List<Coordinate>) AGE_STREAM_READER_BND(double MINX, double MINY, double MAXX, double MAXY, bool GIMGFILE)
        {
            List<Stream> LST_STREAMIMG = new List<Stream>();
            List<string> LIMGPATH = new List<string>();
            List<Coordinate> LIMGBNDS = new List<Coordinate>();
            List<double> LST_XRESOL = new List<double>();
            double BWIDTH = MAXX - MINX;
            // Closed ring of the box corners, with the first point repeated at the end,
            // reprojected below to EPSG 4326 so it can be sent as a map path.
            List<Coordinate> LBNDS_IMAGE = new List<Coordinate>();
            LBNDS_IMAGE.Add(new Coordinate(MINX, MINY));
            LBNDS_IMAGE.Add(new Coordinate(MINX, MAXY));
            LBNDS_IMAGE.Add(new Coordinate(MAXX, MAXY));
            LBNDS_IMAGE.Add(new Coordinate(MAXX, MINY));
            LBNDS_IMAGE.Add(new Coordinate(MINX, MINY));
            Coordinate P_centro = new Coordinate((MAXX + MINX) / 2, (MAXY + MINY) / 2);
            List<Coordinate> LST_BND_WGS84 = Tecgraf.GeoAPI.CS_Convertion.Reproject(LBNDS_IMAGE, Convert.ToInt32(COORDINATES.AE_EPSG_CODE), 4326);
            List<Coordinate> LST_WGS84 = Tecgraf.GeoAPI.CS_Convertion.Reproject(new List<Coordinate>() { P_centro }, Convert.ToInt32(COORDINATES.AE_EPSG_CODE), 4326);
            string KEYGO = "YOUR_GOOGLE_MAPS_API_KEY";
            string XFORMAT = "jpg";
            // A unique name comes from Path.GetTempFileName, which creates an empty .tmp file in
            // the temp folder; its .tmp extension is swapped for .jpg and the name is placed under
            // the fixed bgdata folder.
            string IMGPATH = @"c:\geodata\agengine\bgdata\BGI-" + Path.GetFileName(Path.GetTempFileName()).Replace(".tmp", ("." + XFORMAT));

            LIMGPATH.Add(IMGPATH);

            // The ranges cover every width, so SMAIOR keeps 1.0 only when BWIDTH is NaN, and only
            // the width is tested while the height is ignored. For example, a width of 1000 falls
            // in the second range and gives 1422.22, and a width of 12000 gives 22755.52. A
            // negative width, from MAXX below MINX, takes the first range.
            double SMAIOR = 1.0;
            if (BWIDTH <= 650)
            {
                SMAIOR = 711.11;
            }
            if (BWIDTH > 650 && BWIDTH <= 1300)
            {
                SMAIOR = 1422.22;
            }
            if (BWIDTH > 1300 && BWIDTH <= 2700)
            {
                SMAIOR = 2700;
            }
            if (BWIDTH > 2700 && BWIDTH <= 5500)
            {
                SMAIOR = 5688.88;
            }
            if (BWIDTH > 5500 && BWIDTH <= 11100)
            {
                SMAIOR = 11377.76;
            }
            if (BWIDTH > 11100 && BWIDTH <= 22300)
            {
                SMAIOR = 22755.52;
            }
            if (BWIDTH > 22300 && BWIDTH <= 44600)
            {
                SMAIOR = 44600;
            }
            if (BWIDTH > 44600 && BWIDTH <= 89200)
            {
                SMAIOR = 89200;
            }
            if (BWIDTH > 89200 && BWIDTH <= 178400)
            {
                SMAIOR = 178400;
            }
            if (BWIDTH > 178400 && BWIDTH <= 356800)
            {
                SMAIOR = 356800;
            }
            if (BWIDTH > 356800 && BWIDTH <= 713600)
            {
                SMAIOR = 713600;
            }
            if (BWIDTH > 713600)
            {
                SMAIOR = 1427200;
            }
            LST_XRESOL.Add(SMAIOR);

            // Lower-left corner of a square of side SMAIOR centred on the box; for example, centre
            // (5000, 3000) with SMAIOR 1422.22 gives (4288.89, 2288.89).
            LIMGBNDS.Add(new Coordinate(P_centro.X - (SMAIOR / 2), P_centro.Y - (SMAIOR / 2)));
            // Requests a 640 by 640 satellite map with no centre or zoom and passes the box as a
            // five-point path drawn in a fully transparent color, so the service fits the view to
            // the box without showing the outline. Each point is written Y first and then X, with
            // fourteen decimals in the invariant culture. The async download is waited on
            // synchronously here, and the base address comes from AGE_GETKEY.
            Stream LIMG = LESTREAM(AGE_GETKEY("SRV_02", "https://maps.googleapis.com/maps/api/staticmap") + "?maptype=satellite&scale=1&size=640x640&path=color:0x00000000|weight:1|"+
                LST_BND_WGS84[0].Y.ToString("0.00000000000000", INVARIANT) + "," + LST_BND_WGS84[0].X.ToString("0.00000000000000", INVARIANT) + "|" +
                LST_BND_WGS84[1].Y.ToString("0.00000000000000", INVARIANT) + "," + LST_BND_WGS84[1].X.ToString("0.00000000000000", INVARIANT) + "|" +
                LST_BND_WGS84[2].Y.ToString("0.00000000000000", INVARIANT) + "," + LST_BND_WGS84[2].X.ToString("0.00000000000000", INVARIANT) + "|" +
                LST_BND_WGS84[3].Y.ToString("0.00000000000000", INVARIANT) + "," + LST_BND_WGS84[3].X.ToString("0.00000000000000", INVARIANT) + "|" +
                LST_BND_WGS84[0].Y.ToString("0.00000000000000", INVARIANT) + "," + LST_BND_WGS84[0].X.ToString("0.00000000000000", INVARIANT) + 
                "&key=" + KEYGO).ConfigureAwait(false).GetAwaiter().GetResult();
            LST_STREAMIMG.Add(LIMG);

            // An existing file with that path is left as it is and nothing is written.
            if (GIMGFILE && !File.Exists(IMGPATH))
            {
                using (var fileStream = File.Create(IMGPATH))
                {
                    LIMG.CopyTo(fileStream);
                }
            }

            return (LST_STREAMIMG, LST_XRESOL, LIMGPATH, LIMGBNDS);
        }

        /// <summary>
        /// Downloads url with a GET request through RestSharp and blocks on the result inside the
        /// method, so the returned task is already complete when the caller gets it.
        /// </summary>
        public static async Task<Stream> LESTREAM(string url)
        {
            RestClient RCLIENT = new RestClient();
            RestRequest RREQ = new RestRequest(url, Method.Get);
            return RCLIENT.DownloadStreamAsync(RREQ).Result;
        }

        /// <summary>
        /// Lists the centres of 1400-unit square tiles aligned to multiples of 1400 that cover the
        /// box from MINX, MINY up to MAXX, MAXY, and leaves out any tile whose key is already in
        /// INSERTED. The key joins the rounded centre X and centre Y with no separator.
        /// </summary>
        public static List<Coordinate> AGE_ROUNDGRADE_CENTROIDS(double MINX, double MINY, double MAXX, double MAXY, List<string> INSERTED)
        {
            List<Coordinate> LST_RET = new List<Coordinate>();
            
            const int IMGDIM = 1400;

            // Math.Truncate rounds toward zero, so for a negative MINX the origin is moved down one
            // more tile to reach the tile below MINX. For example, MINX = 2900 gives 2800, while
            // MINX = -2900 gives -2800 - 1400 = -4200 and MINX = -700 gives -1400.
            double ZEROX = (Math.Truncate(MINX / IMGDIM)) * IMGDIM;
            double ZEROY = (Math.Truncate(MINY / IMGDIM)) * IMGDIM;
            if (MINX < 0)
            {
                ZEROX -= IMGDIM;
            }
            if (MINY < 0)
            {
                ZEROY -= IMGDIM;
            }
            // For example, MINX 2900, MAXX 5000, MINY 100 and MAXY 1000 give the origin (2800, 0),
            // with tiles starting at X 2800 and 4200 and at Y 0. That yields centres (3500, 700)
            // and (4900, 700) with keys "3500700" and "4900700". The list is empty when MAXX is
            // not above the origin.
            for (double I = ZEROX; I < MAXX; I += IMGDIM)
            {
                for (double J = ZEROY; J < MAXY; J += IMGDIM)
                {
                    string VKEYIMG = (I + (IMGDIM / 2)).ToString("0") + (J + (IMGDIM / 2)).ToString("0");
                    if (!INSERTED.Contains(VKEYIMG))
                    {
                        LST_RET.Add(new Coordinate(I + (IMGDIM / 2), J + (IMGDIM / 2)));
                    }
                }
            }
            return LST_RET;
        }

        /// <summary>
        /// Offsets the polyline COORDS_LIN by DIS and by -DIS through AgkOffset_Fast, keeps
        /// whichever offset lies closer to COORD, and returns the nearest pair of points between
        /// COORD and that line.
        /// </summary>
        public static (Coordinate, Coordinate) AGE_OFFSET_SIDE(List<Coordinate> COORDS_LIN, Coordinate COORD, double DIS)
        {
            LineString CHOSE_LEFT = new LineString(AgkOffset_Fast(COORDS_LIN, DIS, false, true).ToArray());
            LineString CHOSE_RIGHT = new LineString(AgkOffset_Fast(COORDS_LIN, -DIS, false, true).ToArray());

            NetTopologySuite.Geometries.Point P1 = new NetTopologySuite.Geometries.Point(COORD);

            double DIST_LEFT = CHOSE_LEFT.Distance(P1);
            double DIST_RIGHT = CHOSE_RIGHT.Distance(P1);

            LineString CHOSE_OFF = CHOSE_LEFT;
            // On a tie the offset built with +DIS is kept.
            if (DIST_RIGHT < DIST_LEFT)
            {
                CHOSE_OFF = CHOSE_RIGHT;
            }

            DistanceOp DTO = new DistanceOp(P1, CHOSE_OFF);
            // NearestPoints lists the point on the first geometry first, so P1_NEAR is COORD
            // itself and P2_NEAR is its closest point on the chosen offset.
            Coordinate[] NEAREST = DTO.NearestPoints();
            Coordinate P1_NEAR = NEAREST[0];
            Coordinate P2_NEAR = NEAREST[1];

            return (P1_NEAR, P2_NEAR);
        }

        /// <summary>
        /// Outlines a strip of total width RSEG along the polyline, because the buffer distance is
        /// half of RSEG and flat caps end the strip square at the line's ends. For example, RSEG 6
        /// gives a strip 3 units to each side. The result holds every coordinate of the buffer
        /// geometry in order, closing point included, and stays empty if Buffer returns null.
        /// </summary>
        public static List<Coordinate> AGE_COLOR_TRACK(List<Coordinate> COORDS, double RSEG)
        {
            List<Coordinate> LRET = new List<Coordinate>();
            LineString LSTRING = new LineString(COORDS.ToArray());
            Geometry BUFF = LSTRING.Buffer(RSEG / 2, EndCapStyle.Flat);
            if (BUFF != null)
            {
                LRET = BUFF.Coordinates.ToList();
            }
            return LRET;
        }
    }
}

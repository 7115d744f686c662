/*
 * Static helpers for the engine: dialog prompts, colour parsing, field-boundary geometry built on
 * NetTopologySuite, a UTM-zone check for the active coordinate system, and an
 * object-classification store. The geometry helpers turn plain coordinate lists into NTS polygons,
 * lines or points and return lists, flags or coordinates; most of them catch every exception and
 * return an empty or default value instead. AGE_GET_FIELD and AGE_FILTER_CANDIDATES both read the
 * shared static AGE_ALLOWED_LIMITS, and the filter also rebuilds the selected and rejected lists
 * from scratch on each call. The classification methods work on the static _CLA_DATA:
 * AGE_READ_CLASSIFICATION loads it, the add and remove methods change it in memory only, and
 * AGE_WRITE_CLASSIFICATION saves it back to disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RestSharp;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.IO;
using BitMiracle.LibTiff.Classic;
using BitMiracle.LibTiff;
using Amazon.S3;
using Amazon.S3.Transfer;
using Tecgraf.GeoAPI;
using System.IO.Compression;
using Point = Tecgraf.FieldData.Point;
using System.Threading.Tasks;
using Amazon;
using Amazon.Runtime;
using System.Xml.Serialization;
using AGENGINE_DISTRIBUTION;
using NetTopologySuite.Algorithm.Locate;
using NetTopologySuite.Dissolve;
using NetTopologySuite.LinearReferencing;
using NtsGeom = NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.Algorithm;
using NetTopologySuite.IO;
using System.Drawing;
using AGK_Translation_Loader;

namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Static result holders, one per operation result type, shared by the whole process; none
        /// of the methods below reads or writes them.
        /// </summary>
        public static Exception _exception;
        public static SURFACE_RET _surfaceRet;
        public static SMOOTHING_RET _smoothingRet;
        public static ROADS_RET _roadsRet;
        public static SPACING_RET _spacingRet;
        public static FURROWS_RET _furrowsRet;
        public static CROP_RET _cropRet;
        public static HEADLANDS_RET _headlandsRet;
        public static CONNECT_RET _connectRet;
        public static COORDINATES_RET _coordinatesRet;
        public static STATISTICS_RET _statisticsRet;
        public static CLASSIFICATION_RET _classificationRet;
        public static LEGENDA_RET _legendaRet;
        public static PUBLISH_RET _publishRet;
        public static BREAK_RET _breakRet;
        public static NUMBERING_RET _numberingRet;
        public static TURNS_RET _turnsRet;
        public static TRAMPLING_RET _tramplingRet;
        public static OPTIMIZATION_RET _optimizationRet;
        public static TRIM_RET _trimRet;
        public static ADHERE_RET _adhereRet;
        public static GRID_RET _gridRet;
        public static MIDLINES_RET _midlinesRet;
        public static SOBREP_RET _sobrepRet;
        public static MAPGRID_RET _mapgridRet;
        public static AEC_RET _aecRet;
        public static VERTICES_RET _verticesRet;
        public static BUFFER_RET _bufferRet;
        public static TEMACONT_RET _temacontRet;
        public static PIVOT_RET _pivotRet;
        public static OBSTACLES_RET _obstaclesRet;
        public static REFUEL_RET _refuelRet;
        public static PARALLELISM_RET _parallelismRet;
        public static BREAXTEND_RET _breaxtendRet;
        public static MANAGER_RET _managerRet;
        public static BRUSHES_RET _brushesRet;
        public static ANIMATION_RET _animationRet;
        public static TOOCLOSE_RET _toocloseRet;
        public static CVG2PTS_RET _cvg2ptsRet;
        public static IMAGEORREF_RET _imageorrefRet;
        public static ARC2SEG_RET _arc2segRet;
        public static PIVOTLINES_RET _pivotlinesRet;
        public static FIXLINES_RET _fixlinesRet;
        public static OVERLAP_RET _overlapRet;
        public static SPLIT_RET _splitRet;
        public static BEZIER_RET _bezierRet;
        public static DTM_RET _dtmRet;
        public static SIMPLIFY_RET _simplifyRet;
        public static LOGISTICS_RET _logisticsRet;
        public static MEMORIAL_RET _memorialRet;
        public static SCALES_RET _scalesRet;
        public static CVG2LIN_RET _cvg2linRet;

        /// <summary>
        /// Static list that starts empty and is shared by every caller; no method below uses it.
        /// </summary>
        public static List<string> lbNodes = new List<string>();

        //============================================================================================
        // 1. AGE_PROMPT(...) - Entrada de dados da interface com lógica de tipos (int, float, string)
        //============================================================================================
        public static string AGE_PROMPT(string TIPO, string TITULO, string MENSAGEM, int DECIMAIS, double MIN, double MAX, double VAL, bool CLICAR)
        {
            //Verifica valor default
            if (VAL > MAX) { VAL = MAX; }
            // VAL is pulled into [MIN, MAX] before the dialog sees it, so MIN=0, MAX=10, VAL=15
            // becomes 10. If MIN were greater than MAX, the second test would win and VAL would
            // end up equal to MIN.
            if (VAL < MIN) { VAL = MIN; }

            //Processa entrada
            AGENGINE_DISTRIBUTION.ENTRADA TELA = new AGENGINE_DISTRIBUTION.ENTRADA();

            // The inputs go into static members of the ENTRADA type, not into the TELA instance,
            // so they are set before the modal call. RETORNO is read only after ShowDialog
            // returns. Because these members are static, two prompts open at the same time would
            // share the same values.
            ENTRADA.TITULO = TITULO;
            ENTRADA.TIPO = TIPO;
            ENTRADA.MENSAGEM = MENSAGEM;
            ENTRADA.DECIMAIS = DECIMAIS;
            ENTRADA.MIN = MIN;
            ENTRADA.MAX = MAX;
            ENTRADA.VAL = VAL;
            ENTRADA.CLICAR = CLICAR;

            TELA.ShowDialog();

            return (ENTRADA.RETORNO);
        }
        //============================================================================================
        // 2. AGE_STR2COLOR(...) - Converte a String de código RGB em uma Variavel COLOR
        //============================================================================================
        public static Color AGE_STR2COLOR(string COR)
        {
            // Expects "R,G,B" with at least three comma-separated parts, for example "255,128,0"
            // becomes red 255, green 128, blue 0. A missing part throws IndexOutOfRangeException,
            // and a part outside 0–255 or not an integer makes Convert.ToByte throw. None of these
            // exceptions is caught here.
            string[] cf = COR.Split(',');
            byte r = Convert.ToByte(cf[0]);
            byte g = Convert.ToByte(cf[1]);
            byte b = Convert.ToByte(cf[2]);

            // The three-argument FromArgb sets alpha to 255, so the colour is always fully opaque.
            Color CORRET = Color.FromArgb(r, g, b);

            return (CORRET);
        }
        //============================================================================================
        // [INTERNO] (1) - Retorna o talhão correspondente do ponto (APENAS ALLOWEDS)..
        //============================================================================================
        public static List<List<NtsGeom.Coordinate>> AGE_GET_FIELD(double X, double Y)
        {
            // Returns every allowed boundary that strictly contains the point, so overlapping
            // fields can give more than one result and a point in no field gives an empty list.
            // Unlike the other geometry helpers, this method has no try/catch.
            NtsGeom.Point Pnt = new NtsGeom.Point(X, Y);
            List<List<NtsGeom.Coordinate>> RETLIMITS = new List<List<NtsGeom.Coordinate>>();

            foreach (var plan in AGE_ALLOWED_LIMITS)
            {
                // A boundary with fewer than three vertices is skipped, because it cannot form a
                // polygon.
                if (plan.Count > 2)
                {
                    List<NtsGeom.Coordinate> limits = new List<NtsGeom.Coordinate>();
                    for (int i = 0; i < plan.Count; i++)
                    {
                        limits.Add(new NtsGeom.Coordinate(plan[i].X, plan[i].Y));
                    }
                    // The first vertex is appended to close the ring that LinearRing requires. The
                    // returned lists therefore carry this closing coordinate, while the stored
                    // boundaries are left unchanged.
                    limits.Add(limits[0]);

                    NtsGeom.Polygon polygon = new NtsGeom.Polygon(new NtsGeom.LinearRing(limits.ToArray()));
                    // Contains is false for a point lying exactly on the boundary line, so a click
                    // on an edge matches no field.
                    if (polygon.Contains(Pnt)) //Contains = Mais efetivo..
                    {
                        RETLIMITS.Add(limits);
                    }
                }
            }

            return (RETLIMITS);
        }
        //============================================================================================
        // [INTERNO] (2) - Retorna os BBOX do Polygon
        //============================================================================================
        public static List<NtsGeom.Coordinate> AGE_GET_BBOX(List<NtsGeom.Coordinate> LPOL)
        {
            List<NtsGeom.Coordinate> Bbox = new List<NtsGeom.Coordinate>();

            try
            {
                // The input must already be closed and have at least four coordinates, otherwise
                // LinearRing throws and the catch returns an empty list.
                NtsGeom.Polygon Pol = new NtsGeom.Polygon(new NtsGeom.LinearRing(LPOL.ToArray()));
                // For a normal polygon, the envelope is the axis-aligned rectangle around it, and
                // its coordinates are the five corners of a closed ring.
                Bbox = Pol.Envelope.GetGeometryN(0).Coordinates.ToList();
            }
            catch
            {
                //Try silencioso..
            }

            return (Bbox);
        }
        //============================================================================================
        // [INTERNO] (3) - Quebra o talhão em blocos de acordo com o TamGrid
        //============================================================================================
        public static List<List<NtsGeom.Coordinate>> AGE_POLYGON_GRID(List<NtsGeom.Coordinate> LPOL, double SIZE)
        {
            // Splits the polygon into square cells of side SIZE aligned to the bounding box's
            // lower-left corner and returns the piece of the polygon inside each cell. On any
            // exception the pieces collected so far are returned, which is usually an empty list.
            List<List<NtsGeom.Coordinate>> GRIDPOLS = new List<List<NtsGeom.Coordinate>>();

            try
            {
                //Dados Iniciais do polígono..
                NtsGeom.Polygon POL = new NtsGeom.Polygon(new NtsGeom.LinearRing(LPOL.ToArray()));
                List<NtsGeom.Coordinate> BBOX = POL.Envelope.GetGeometryN(0).Coordinates.ToList();

                //Calcula a extensão do BBOX
                double Xmin = Double.MaxValue, Ymin = Double.MaxValue, Xmax = Double.MinValue, Ymax = Double.MinValue;
                foreach (var pos in BBOX)
                {
                    if (pos.X > Xmax) { Xmax = pos.X; }
                    if (pos.X < Xmin) { Xmin = pos.X; }
                    if (pos.Y > Ymax) { Ymax = pos.Y; }
                    if (pos.Y < Ymin) { Ymin = pos.Y; }
                }
                // The extents come from the envelope corners rather than from the polygon's own
                // vertices, although both give the same minimum and maximum values.
                double DifX = Math.Abs(Xmax - Xmin);
                double DifY = Math.Abs(Ymax - Ymin);

                //Calcula a nova malha..
                int PolMalhaX = Convert.ToInt32(Math.Truncate(DifX / SIZE)) + 1;
                int PolMalhaY = Convert.ToInt32(Math.Truncate(DifY / SIZE)) + 1;

                //Monta a malha de polígonos
                List<NtsGeom.Polygon> PolList = new List<NtsGeom.Polygon>();
                for (int i = 0; i < PolMalhaX; i++)
                {
                    // The cells are built column by column, starting at the bottom. Xmin is reused
                    // as the column cursor from here on, so it no longer holds the bounding-box
                    // minimum.
                    double Ymn = Ymin;
                    for (int j = 0; j < PolMalhaY; j++)
                    {
                        List<NtsGeom.Coordinate> limits = new List<NtsGeom.Coordinate>() {
                            new NtsGeom.Coordinate(Xmin, Ymn),
                            new NtsGeom.Coordinate(Xmin+SIZE, Ymn),
                            new NtsGeom.Coordinate(Xmin+SIZE, Ymn+SIZE),
                            new NtsGeom.Coordinate(Xmin, Ymn+SIZE),
                            new NtsGeom.Coordinate(Xmin, Ymn)
                        };
                        PolList.Add(new NtsGeom.Polygon(new NtsGeom.LinearRing(limits.ToArray())));
                        Ymn = Ymn + SIZE;
                    }
                    Xmin = Xmin + SIZE;
                }

                //Cria a lista de Limites
                foreach (var Bpol in PolList)
                {
                    // Intersects is also true for a cell that only touches the polygon, for
                    // example when the width is an exact multiple of SIZE. In that case the
                    // "piece" is the shared line or point, and its coordinates are added like any
                    // other.
                    if (Bpol.Intersects(POL)) //Interseção
                    {
                        //Pega a interseção..
                        var Inter = Bpol.Intersection(POL);
                        if (Inter != null)
                        {
                            // A concave field can cut one cell into several separate parts. Each
                            // part is added as its own coordinate list.
                            for (int i = 0; i < Inter.NumGeometries; i++)
                            {
                                var GInter = Inter.GetGeometryN(i);
                                if (GInter != null)
                                {
                                    GRIDPOLS.Add(GInter.Coordinates.ToList());
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                //Try silencioso..
            }

            return (GRIDPOLS);
        }
        //============================================================================================
        // [INTERNO] (4) - Retorna os pontos do grid
        //============================================================================================
        public static List<NtsGeom.CoordinateZ> AGE_SAMPLES_BYGRID(List<NtsGeom.Coordinate> LPOL, List<NtsGeom.CoordinateZ> PTLST, double SIZE)
        {
            //Prepara os pontos
            NtsGeom.GeometryFactory Gf = new NtsGeom.GeometryFactory();
            // Builds the point set outside the try, so a failure while converting PTLST reaches
            // the caller instead of being swallowed.
            NetTopologySuite.IO.WKTReader Wr = new NetTopologySuite.IO.WKTReader(Gf);
            NtsGeom.Point[] P_car = new NtsGeom.Point[PTLST.Count];
            for (int i = 0; i < PTLST.Count; i++)
            {
                P_car[i] = new NtsGeom.Point(PTLST[i].X, PTLST[i].Y, PTLST[i].Z);
            }

            NtsGeom.MultiPoint MulP_car = Gf.CreateMultiPoint(P_car);
            // Normalize reorders the points of the MultiPoint into a canonical order before it is
            // used in the cell intersections.
            MulP_car.Normalize();

            //Inicializa samples
            List<NtsGeom.CoordinateZ> samples = new List<NtsGeom.CoordinateZ>();

            // Uses the same grid as AGE_POLYGON_GRID, but picks at most one sample point per cell
            // instead of clipping the polygon. Cells that contain no input point give nothing.
            try
            {
                //Dados Iniciais do polígono..
                NtsGeom.Polygon POL = new NtsGeom.Polygon(new NtsGeom.LinearRing(LPOL.ToArray()));
                List<NtsGeom.Coordinate> BBOX = POL.Envelope.GetGeometryN(0).Coordinates.ToList();

                //Calcula a extensão do BBOX
                double Xmin = Double.MaxValue, Ymin = Double.MaxValue, Xmax = Double.MinValue, Ymax = Double.MinValue;
                foreach (var pos in BBOX)
                {
                    if (pos.X > Xmax) { Xmax = pos.X; }
                    if (pos.X < Xmin) { Xmin = pos.X; }
                    if (pos.Y > Ymax) { Ymax = pos.Y; }
                    if (pos.Y < Ymin) { Ymin = pos.Y; }
                }
                double DifX = Math.Abs(Xmax - Xmin);
                double DifY = Math.Abs(Ymax - Ymin);

                //Calcula a nova malha..
                int PolMalhaX = Convert.ToInt32(Math.Truncate(DifX / SIZE)) + 1;
                int PolMalhaY = Convert.ToInt32(Math.Truncate(DifY / SIZE)) + 1;

                //Monta a malha de polígonos
                List<NtsGeom.Polygon> PolList = new List<NtsGeom.Polygon>();
                for (int i = 0; i < PolMalhaX; i++)
                {
                    double Ymn = Ymin;
                    for (int j = 0; j < PolMalhaY; j++)
                    {
                        List<NtsGeom.Coordinate> limits = new List<NtsGeom.Coordinate>() {
                            new NtsGeom.Coordinate(Xmin, Ymn),
                            new NtsGeom.Coordinate(Xmin+SIZE, Ymn),
                            new NtsGeom.Coordinate(Xmin+SIZE, Ymn+SIZE),
                            new NtsGeom.Coordinate(Xmin, Ymn+SIZE),
                            new NtsGeom.Coordinate(Xmin, Ymn)
                        };
                        PolList.Add(new NtsGeom.Polygon(new NtsGeom.LinearRing(limits.ToArray())));
                        Ymn = Ymn + SIZE;
                    }
                    Xmin = Xmin + SIZE;
                }

                //Cria a lista de Pontos
                foreach (var Bpol in PolList)
                {
                    // Only the cell squares are tested against the points. Whether a point lies
                    // inside the polygon itself is not checked, so a cell near a concave edge can
                    // return a point that is outside the field.
                    if (Bpol.Intersects(MulP_car)) //Interseção
                    {
                        //Pega a interseção..
                        var Inter = Bpol.Intersection(MulP_car);
                        if (Inter != null)
                        {
                            // Takes the element at index NumGeometries / 2 of the intersection
                            // result. With 5 points in a cell that is index 2, with 1 point it is
                            // index 0, and with 4 points it is index 2.
                            var Pnt3D = Inter.GetGeometryN(Inter.NumGeometries / 2);
                            if (Pnt3D != null)
                            {
                                // The X, Y and Z values of the chosen geometry's coordinate are
                                // copied into a new CoordinateZ.
                                samples.Add(new NtsGeom.CoordinateZ(Pnt3D.Coordinate.X, Pnt3D.Coordinate.Y, Pnt3D.Coordinate.Z));
                            }
                        }
                    }
                }
            }
            catch
            {
                //Try silencioso..
            }

            return (samples);
        }
        //============================================================================================
        // [INTERNO] (5) - Traduz a categoria no geométrico mais adequado
        //============================================================================================
        public static bool AGE_TOUCHES(List<NtsGeom.Coordinate> LPOL, List<NtsGeom.Coordinate> LCRV, string TIPO)
        {
            // Any failure, such as an unclosed polygon, fewer than two curve coordinates, or an
            // empty LCRV in point mode, leaves the result false.
            bool ok = false;

            try
            {
                NtsGeom.Polygon Pol = new NtsGeom.Polygon(new NtsGeom.LinearRing(LPOL.ToArray()));

                // The comparison is exact and case-sensitive. Only "CURVA" treats LCRV as a line;
                // any other value uses just the first coordinate as a point.
                if (TIPO == "CURVA")
                {
                    NtsGeom.LineString Ln = new NtsGeom.LineString(LCRV.ToArray());
                    // Intersects already counts boundary contact and full containment, so the
                    // result is true whenever the shape shares any point with the polygon, edges
                    // included.
                    ok = Pol.Intersects(Ln) || Pol.Touches(Ln) || Pol.Contains(Ln);
                }
                else
                {
                    NtsGeom.Point Pt = new NtsGeom.Point(LCRV[0]);
                    ok = Pol.Intersects(Pt) || Pol.Touches(Pt) || Pol.Contains(Pt);
                }
            }
            catch
            {
                //Try silencioso..
            }

            return (ok);
        }
        //============================================================================================
        // [INTERNO] (6) - Ajusta a coordenada AUTOMATICAMENTE caso tenha alteração
        //============================================================================================
        //Retorno:
        //-1 = (CANCELAR) o sistema cancela a reconstrução deste limite
        // 0 = (NÃO) o sistema apenas ignora a ação de ajuste da coordenada..
        // 1 = (SIM) o sistema efetivamente ajusta os dados para a nova coordenada..
        public static (bool, int) AGE_CSYS_AUTO(double LAT, double LONG)
        {
            // Reset at the start so the flag is true only when this call actually switches the
            // system in the Yes branch.
            CSSYS_UPDATE = false; //Indica que não foi carregado nenhum limite..

            // Starts at (false, 0). That pair stays when no matching system exists, and retsts
            // also stays false in the Cancel branch, which gives (false, -1).
            int retnum = 0;
            bool retsts = false;

            //Obtem a nova zona..
            Tecgraf.FieldData.CoordinateSystemConversion.FindUTMZone(LONG, LAT, out int NewZone, out string NewBand);

            //Obter zona atual do sistema
            string CurZone = COORDINATES.AE_EPSG_DESCRIPTION.Split(' ').Last().Trim().ToUpper();
            List<List<string>> CSYS = new List<List<string>>();
            // If the configuration file is missing, CSYS stays empty, so any zone change falls
            // through to the warning branch.
            if (File.Exists("C:\\TECGRAF\\AGENGINE\\CONFIG\\COORDINATE_SYSTEMS.txt"))
            {
                foreach (var line in File.ReadLines("C:\\TECGRAF\\AGENGINE\\CONFIG\\COORDINATE_SYSTEMS.txt"))
                {
                    var csys = line.Split(';');
                    // Each line is read as "code;description", and only descriptions starting with
                    // "WGS" (case-insensitive) are kept. A description shorter than three
                    // characters makes Substring throw, and this method does not catch it.
                    if (csys != null && csys.Length > 1 && csys[1].Substring(0, 3).ToUpper() == "WGS")
                    {
                        // Each entry is stored as [zone token, full description, code], which the
                        // loop below reads as cs[0], cs[1] and cs[2].
                        CSYS.Add(new List<string>() { csys[1].Split(' ').Last().Trim().ToUpper(), csys[1].Trim(), csys[0].Trim() });
                    }
                }
            }

            // When the point lies in the zone already in use, nothing is asked and the result is
            // (true, 1).
            if (CurZone != NewZone + NewBand)
            {
                //Procura nova zona..
                bool FND = false;
                string FNDDESC = "";
                string FNDCODE = "";
                foreach (var cs in CSYS)
                {
                    // The first listed system whose trailing token equals the new zone wins; later
                    // duplicates are ignored.
                    if (NewZone + NewBand == cs[0])
                    {
                        FND = true;
                        FNDDESC = cs[1];
                        FNDCODE = cs[2];
                        break;
                    }
                }

                //Mensagem..
                if (FND)
                {
                    // Closing the Yes/No/Cancel box with its close button returns Cancel, so it
                    // takes the cancel path.
                    var rs = MessageBox.Show(I18n.TXT("@AGENGINE_001") + FNDDESC, I18n.TXT("@AGENGINE_002"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    switch (rs)
                    {
                        case DialogResult.Yes:
                            //Aplica novo sistema..
                            COORDINATES.AE_EPSG_DESCRIPTION = FNDDESC;
                            COORDINATES.AE_EPSG_CODE = FNDCODE;
                            // Both keys are written so the switch is persisted as well as applied
                            // in memory.
                            AGE_SETKEY("COO_01", COORDINATES.AE_EPSG_CODE);
                            AGE_SETKEY("COO_02", COORDINATES.AE_EPSG_DESCRIPTION);
                            retnum = 1; retsts = true;
                            CSSYS_UPDATE = true; //Indica que foi carregado a reconstrução..
                            break;
                        case DialogResult.No:
                            //Visualiza a reconstrução (NÃO Grava na base) (NÃO Aplica o Sistema)..
                            retnum = 0; retsts = true;
                            break;
                        case DialogResult.Cancel:
                            //Não aplica a reconstrução (NÃO Aplica o Sistema)..
                            MessageBox.Show(I18n.TXT("@AGENGINE_003") + NewZone + NewBand + I18n.TXT("@AGENGINE_004"), I18n.TXT("@AGENGINE_005"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            retnum = -1; //Cancela a reconstrução..
                            break;
                    }
                }
                else
                {
                    // No WGS system in the list matches the new zone, so the user is only warned.
                    // The result is (false, 0) and the current system stays unchanged.
                    MessageBox.Show(I18n.TXT("@AGENGINE_003") + NewZone + NewBand + I18n.TXT("@AGENGINE_004"), I18n.TXT("@AGENGINE_005"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    retsts = false;
                }
            }
            else
            {
                retnum = 1; retsts = true;
            }

            return (retsts, retnum);
        }
        //============================================================================================
        // [INTERNO] (7) - Mostra uma Splashscreen durante o período determinado
        //============================================================================================
        public static async void AGE_SPLASH()
        {
            // The method is async void, so the caller continues at the await and cannot wait for
            // it. After three seconds the form is closed on the context captured here, which is
            // normally the UI thread.
            AGENGINE_DISTRIBUTION.SPLASH TELA = new AGENGINE_DISTRIBUTION.SPLASH();
            TELA.Show(); TELA.Refresh();
            await Task.Delay(TimeSpan.FromSeconds(3));
            TELA.Close();
        }
        //============================================================================================
        // [INTERNO] (8) - Lê as informações de classificação de Objetos..
        //============================================================================================
        public static void AGE_READ_CLASSIFICATION()
        {
            // Replaces the whole in-memory store on each call. A missing file gives an empty store
            // rather than an error, while malformed JSON throws out of this method.
            if (File.Exists(AGE_CLA_FILENAME))
            {
                _CLA_DATA = JsonConvert.DeserializeObject<CLASSIFICATION_DATA>(File.ReadAllText(AGE_CLA_FILENAME, Encoding.UTF8));
            }
            else
            {
                _CLA_DATA = new CLASSIFICATION_DATA();
            }
        }
        //============================================================================================
        // [INTERNO] (9) - Filtra Talhões permitidos em relação aos Candidatos..
        //============================================================================================
        public static bool AGE_FILTER_CANDIDATES(List<List<Point>> LLCANDIDATES, double TOLERANCE, double ACCEPTFACTOR, bool ASBND, bool FLEXIBLE)
        {
            // All three output lists are rebuilt on each call, so results from a previous
            // filtering are lost.
            AGE_ALLOWED_LIMITS_SELECTED = new List<List<Point>>();
            AGE_ALLOWED_LIMITS_REJECTED = new List<List<Point>>();
            AGE_ALLOWED_DESCRIPTIONS_SELECTED = new List<string>();

            bool isrebuilt = false;

            // Each candidate is compared with the allowed boundaries in order, and the first one
            // for which AGE_CHECK succeeds is recorded. One allowed boundary can be selected by
            // several candidates. The selected list holds the allowed boundary, not the candidate.
            foreach (var LLCAN in LLCANDIDATES)
            {
                int plannum = 0;

                //Checa com cada limite permitido..
                bool sts = false;
                foreach (List<Point> LLALL in AGE_ALLOWED_LIMITS)
                {
                    sts = AGE_CHECK(LLALL.ToCoordinateList_NTS(), LLCAN.ToCoordinateList_NTS(), TOLERANCE, ACCEPTFACTOR, ASBND, FLEXIBLE);
                    if (sts)
                    {
                        AGE_ALLOWED_LIMITS_SELECTED.Add(LLALL);
                        // plannum counts the allowed boundaries already tried, so the description
                        // is taken from the same index. This relies on AGE_ALLOWED_DESCRIPTIONS
                        // running in parallel with AGE_ALLOWED_LIMITS.
                        AGE_ALLOWED_DESCRIPTIONS_SELECTED.Add(AGE_ALLOWED_DESCRIPTIONS[plannum]);
                        break;
                    }
                    plannum++;
                }
                if (!sts)
                {
                    AGE_ALLOWED_LIMITS_REJECTED.Add(LLCAN);
                    // Returns true as soon as at least one candidate matches no allowed boundary.
                    // An empty candidate list returns false.
                    isrebuilt = true;
                }
            }

            return (isrebuilt);
        }
        //============================================================================================
        // [INTERNO] (10) - Centroide de um polígono..
        //============================================================================================
        public static NtsGeom.Coordinate AGE_CENTROID(List<NtsGeom.Coordinate> LCOORDS)
        {
            // (0, 0) is returned when the line misses the polygon or any step throws.
            NtsGeom.Coordinate CENTROIDE = new NtsGeom.Coordinate(0, 0);

            try
            {
                // If the ring is open, the first coordinate is appended to the caller's own list,
                // so the list passed in is changed.
                if (LCOORDS.Last().Distance(LCOORDS[0]) > 0) { LCOORDS.Add(LCOORDS[0]); }

                //cria um poligono de testes
                NtsGeom.Polygon TESTE = new NtsGeom.Polygon(new NtsGeom.LinearRing(LCOORDS.ToArray()));

                //Obtem o centroide..
                var CT = TESTE.Centroid;

                //Criar uma linha de Centroide para Norte e Sul (para passar necessariamente pelo poligono de testes)
                NtsGeom.LineString LN = new NtsGeom.LineString(new List<NtsGeom.Coordinate>()
                {
                    PolarPoint(CT.Coordinate,0,10000),
                    PolarPoint(CT.Coordinate,0,-10000)
                }.ToArray());

                //Interseção de uma Linha com um Polígono..
                if (TESTE.Intersects(LN))
                {
                    //Obtem a interseção
                    var INTER = TESTE.Intersection(LN);
                    if (INTER != null)
                    {
                        // Only the first part of the intersection is used. If the line crosses a
                        // concave polygon in several segments, the later segments are ignored. For
                        // a first segment from (5, 0) to (5, 10), the result is its midpoint, (5,
                        // 5), which lies inside the polygon even when the true centroid does not.
                        NtsGeom.Coordinate IP1 = INTER.GetGeometryN(0).Coordinates[0];
                        NtsGeom.Coordinate IP2 = INTER.GetGeometryN(0).Coordinates[1];

                        double CX = (IP1.X + IP2.X) / 2;
                        double CY = (IP1.Y + IP2.Y) / 2;
                        CENTROIDE = new NtsGeom.Coordinate(CX, CY);
                    }
                }
            }
            catch
            {
                //Try silencioso..
            }

            return (CENTROIDE);
        }
        //============================================================================================
        // [INTERNO] (D54a) - Grava as informações de classificação de Objetos..
        //============================================================================================
        public static void AGE_WRITE_CLASSIFICATION()
        {
            // Writes the whole in-memory store, including changes made by the add and remove
            // methods, and overwrites the previous file.
            var OBJ = JsonConvert.SerializeObject(_CLA_DATA);
            File.WriteAllText(AGE_CLA_FILENAME, OBJ, Encoding.UTF8);
        }
        //============================================================================================
        // [INTERNO] (D54b) - Grava as informações de retorno da thumb..
        //============================================================================================
        public static void AGE_WRITE_COORDS(List<Point> COORDS)
        {
            // ReferenceLoopHandling.Ignore skips properties that refer back to an object already
            // being serialized, instead of throwing. Unlike the classification file, which uses
            // UTF-8, this file is written with Encoding.Default.
            var OBJ = JsonConvert.SerializeObject(COORDS, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            File.WriteAllText("c:/tecgraf/agrocad/data/thumb.js", OBJ, Encoding.Default);
        }
        //============================================================================================
        // [INTERNO] (D55) - Adiciona as categorias de reconstrução ajustadas..
        //============================================================================================
        public static void OLD_AGE_ADD_CLASSIFICATION(APObject ObjectData, bool updCFT, bool updType, bool updGroup, string AUTOTIPO)
        {
            //Procura pelo código, caso não acho é um novo..
            var APObj = _CLA_DATA.APObjects.Find(x => x.Code.Equals(ObjectData.Code, StringComparison.InvariantCultureIgnoreCase));

            if (APObj == null)
            {
                //Novo..
                if (!updCFT)
                {
                    // For a new entry, the flags decide which incoming values are kept and which
                    // are blanked or replaced by AUTOTIPO. The ObjectData instance itself is
                    // stored, not a copy.
                    ObjectData.Client = "";
                    ObjectData.Farm = "";
                    ObjectData.Field = "";
                }
                if (!updType)
                {
                    ObjectData.Type = AUTOTIPO; //Automatico..
                }

                if (!updGroup)
                {
                    ObjectData.Group = "";
                }

                _CLA_DATA.APObjects.Add(ObjectData); return;
            }
            else
            {
                //Existe, atualiza conforme as propriedades..
                int index = _CLA_DATA.APObjects.IndexOf(APObj);
                // When updCFT is set, the group is first derived from the AUTOTIPO code, and an
                // unlisted code leaves it unchanged. If updGroup is also set, the assignment
                // further down runs later and its group replaces this one.
                if (updCFT)
                {
                    //Atualiza o Group e a CFT (OBS: Pega o Type do ObjectData que já foi classificado anteriormente)..
                    switch (AUTOTIPO)
                    {
                        case "BEX": _CLA_DATA.APObjects[index].Group = I18n.TXT("@BOUNDARIES"); break;
                        case "BIN": _CLA_DATA.APObjects[index].Group = I18n.TXT("@OBSTACLES"); break;
                        case "BIP": _CLA_DATA.APObjects[index].Group = I18n.TXT("@OBSTACLES"); break;
                        case "HBE": _CLA_DATA.APObjects[index].Group = I18n.TXT("@EXTHEADLANDS"); break;
                        case "HBI": _CLA_DATA.APObjects[index].Group = I18n.TXT("@INTHEADLANDS"); break;
                        case "ADA": _CLA_DATA.APObjects[index].Group = I18n.TXT("@ADAPTIVES"); break;
                        case "FLG": _CLA_DATA.APObjects[index].Group = I18n.TXT("@FLAGS"); break;
                        case "LAB": _CLA_DATA.APObjects[index].Group = I18n.TXT("@ABLINES"); break;
                        case "CAB": _CLA_DATA.APObjects[index].Group = I18n.TXT("@ABCURVES"); break;
                    }
                    _CLA_DATA.APObjects[index].Client = ObjectData.Client;
                    _CLA_DATA.APObjects[index].Farm = ObjectData.Farm;
                    _CLA_DATA.APObjects[index].Field = ObjectData.Field;
                }
                if (updType)
                {
                    _CLA_DATA.APObjects[index].Type = ObjectData.Type; //Pega o da TELA com o SETID antes da chamada..
                }
                if (updGroup)
                {
                    _CLA_DATA.APObjects[index].Group = ObjectData.Group;
                }
            }
        }
        //============================================================================================
        // [INTERNO] (D55) - Adiciona as categorias de reconstrução ajustadas..
        //============================================================================================
        public static void AGE_ADD_CLASSIFICATION(APObject ObjectData, bool updCFT, bool updType, bool updGroup, string AUTOTIPO)
        {
            // AUTOGROUP is worked out before the lookup because both the new-entry and update
            // paths use it.
            string AUTOGROUP = "";

            //Monta o group..
            if (updGroup && ObjectData.Group != "")
            {
                AUTOGROUP = ObjectData.Group;
            }
            else
            {
                switch (AUTOTIPO)
                {
                    case "BEX": AUTOGROUP = I18n.TXT("@Adapt_obj_BoundaryExt").ToUpper(); break;
                    case "BIN": AUTOGROUP = I18n.TXT("@Adapt_obj_BoundaryInt").ToUpper(); break;
                    case "BIP": AUTOGROUP = I18n.TXT("@Adapt_obj_BoundaryInt").ToUpper(); break;
                    case "HBE": AUTOGROUP = I18n.TXT("@Adapt_obj_HeadlandExt").ToUpper(); break;
                    case "HBI": AUTOGROUP = I18n.TXT("@Adapt_obj_HeadlandInt").ToUpper(); break;
                    case "ADA": AUTOGROUP = I18n.TXT("@JD_EXP_CURVA").ToUpper(); break;
                    case "FLG": AUTOGROUP = I18n.TXT("@FLAGS").ToUpper(); break;
                    case "LAB": AUTOGROUP = I18n.TXT("@Adapt_obj_AbLine").ToUpper(); break;
                    case "CAB": AUTOGROUP = I18n.TXT("@Adapt_obj_AbCurve").ToUpper(); break;
                }
            }

            //Procura pelo código, caso não acho é um novo..
            var APObj = _CLA_DATA.APObjects.Find(x => x.Code.Equals(ObjectData.Code, StringComparison.InvariantCultureIgnoreCase));

            if (APObj == null)
            {
                //Novo..
                if (!updCFT)
                {
                    ObjectData.Client = "";
                    ObjectData.Farm = "";
                    ObjectData.Field = "";
                }
                if (!updType)
                {
                    ObjectData.Type = AUTOTIPO; //Automatico..
                }

                // New entries always get AUTOGROUP, even when updGroup is false, so a recognised
                // AUTOTIPO code still fills in a translated group.
                ObjectData.Group = AUTOGROUP;

                _CLA_DATA.APObjects.Add(ObjectData); return;
            }
            else
            {
                //Existe, atualiza conforme as propriedades..
                int index = _CLA_DATA.APObjects.IndexOf(APObj);
                if (updCFT)
                {
                    _CLA_DATA.APObjects[index].Client = ObjectData.Client;
                    _CLA_DATA.APObjects[index].Farm = ObjectData.Farm;
                    _CLA_DATA.APObjects[index].Field = ObjectData.Field;
                }
                if (updType)
                {
                    _CLA_DATA.APObjects[index].Type = ObjectData.Type; //Pega o da TELA com o SETID antes da chamada..
                }
                // For an existing entry, the group changes only when updGroup is set. If the
                // supplied group was empty, it is replaced by the group derived from AUTOTIPO
                // rather than cleared.
                if (updGroup)
                {
                    _CLA_DATA.APObjects[index].Group = AUTOGROUP;
                }
            }
        }
        //============================================================================================
        // [INTERNO] (D55) - Remove a categoria de reconstrução selecionada..
        //============================================================================================
        public static void AGE_REMOVE_CLASSIFICATION(string CODE)
        {
            //Procura pelo código..
            var APObj = _CLA_DATA.APObjects.Find(x => x.Code.Equals(CODE, StringComparison.InvariantCultureIgnoreCase));

            // An unknown code does nothing, and only the first case-insensitive match is removed.
            // The change is in memory only until AGE_WRITE_CLASSIFICATION runs.
            if (APObj != null)
            {
                int index = _CLA_DATA.APObjects.IndexOf(APObj);
                _CLA_DATA.APObjects.RemoveAt(index);
            }
        }
        //============================================================================
        // [INTERNO] (D58) - Salva as opções no arquivo de configuração
        //============================================================================
        public static void AGE_SAVE_OPTIONS(AGE_OPTIONSCFG options)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AGE_OPTIONSCFG));

            // File.Create overwrites any existing file at this fixed path, and the stream is
            // closed once serialization finishes.
            FileStream filestream = File.Create("C:\\tecgraf\\agengine\\config\\CFG\\DEFAULT.CFG");
            serializer.Serialize(filestream, options);
            filestream.Close();
        }
    }
}

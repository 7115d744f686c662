/*
 * Detects duplicate and overlapping points, lines and polygons, and generates marker shapes for
 * them. It also loads shapefiles into plain coordinate and attribute lists, and saves or loads
 * project records as JSON inside a zip archive with an .AGX extension. It turns circles, arcs and
 * arc/line chains into vertex lists, and lays out pivot field lanes as circles, parallel lines or
 * a mix of both. The geometry routines work on NetTopologySuite types, and a progress window is
 * shown only during duplicate detection.
 */
using NetTopologySuite.Geometries;
using DotSpatial.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using NetTopologySuite.Algorithm.Match; 
using NetTopologySuite.Operation.Buffer;
using System.Net.NetworkInformation;
using System.CodeDom;
using DataTable = System.Data.DataTable;
using System.Windows.Forms;
using NetTopologySuite.Index.Quadtree;
using System.IO.Compression;
using Newtonsoft.Json;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Noding;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Mathematics;
using NetTopologySuite.Operation.Overlay.Snap;
using NetTopologySuite.Operation.OverlayNG;

namespace AGE
{
    public partial class AGENGINE 
    {
        /// <summary>
        /// Returns one duplicate flag per input point, line and polygon, each list in input order.
        /// It also returns marker polygons for full duplicates (NEWDUPS) and partial overlaps
        /// (NEWCUTS); these two lists are filled only when OPERACAO is 2. Each item is compared
        /// only with items after it, so one member of every duplicate group stays unflagged.
        /// </summary>
        public static (List<bool>, List<bool>, List<bool>, List<List<Coordinate>>, List<List<Coordinate>>) AGE_REMOVE_DUPLICATES(int OPERACAO, List<Coordinate> LPTS, List<List<Coordinate>> LLIN, List<List<Coordinate>> LPOL, double TPTS, double TLIN, double TPOL, double MINLEN, double HIGRAD)
        {
            List<Coordinate> PTSTOREMOVE = new List<Coordinate>();
            List<List<Coordinate>> LINTOREMOVE = new List<List<Coordinate>>();
            List<List<Coordinate>> POLTOREMOVE = new List<List<Coordinate>>();
            // Each flag list gets exactly one entry per input item, so index i of a flag list
            // matches index i of the matching input list.
            List<bool> PTSDUP = new List<bool>();
            List<bool> LINESDUP = new List<bool>();
            List<bool> POLYGONDUP = new List<bool>();
            List<List<Coordinate>> NEWDUPS = new List<List<Coordinate>>();
            List<List<Coordinate>> NEWCUTS = new List<List<Coordinate>>();
            List<NetTopologySuite.Geometries.Point> LPTS2 = new List<NetTopologySuite.Geometries.Point>();
            foreach (Coordinate P in LPTS)
            {
                LPTS2.Add(new NetTopologySuite.Geometries.Point(P));
            }

            // The progress window stays open for all three passes and is closed just before the
            // method returns.
            PROGRESS FPROG = new PROGRESS();
            FPROG.Show();
            if (LPTS2.Count > 0)
            {
                FPROG.andamento.Maximum = LPTS2.Count;
                FPROG.andamento.Minimum = 0;
                FPROG.txtAndamento.Text = "PROCESSING POINTS...";
                FPROG.txtAndamento.Refresh();
            }

            for (int i = 0; i < LPTS2.Count; i++)
            {
                FPROG.andamento.Value = i;
                bool JADUP = false;
                // With tolerance TPTS, points A, B and C that all match give A=true and B=true,
                // while C (the last one) stays false because nothing follows it.
                for (int u = i + 1; u < LPTS2.Count; u++)
                {
                    if (LPTS2[i].EqualsExact(LPTS2[u], TPTS))
                    {
                        JADUP = true;
                        // Buffer(HIGRAD, 1) uses one segment per quarter circle, so each marker is
                        // a coarse four-sided shape around the point. A marker is added for every
                        // matching pair, so a point with two later matches adds two markers.
                        if (OPERACAO == 2) NEWDUPS.Add(LPTS2[i].Buffer(HIGRAD, 1).Coordinates.ToList());
                    }
                }
                if (JADUP == true)
                {
                    PTSDUP.Add(true);
                }
                else
                {
                    PTSDUP.Add(false);
                }
            }

            FrechetSimilarityMeasure FRECHET = new FrechetSimilarityMeasure();
            HausdorffSimilarityMeasure HAUSDORF = new HausdorffSimilarityMeasure();
            // para cada linha, verifico se existe uma outra parecida
            List<NetTopologySuite.Geometries.LineString> LLIN2 = new List<NetTopologySuite.Geometries.LineString>();
            foreach (List<Coordinate> TA in LLIN)
            {
                LLIN2.Add(new NetTopologySuite.Geometries.LineString(TA.ToArray()));
            }

            if (LLIN2.Count > 0)
            {
                FPROG.andamento.Maximum = LLIN2.Count;
                FPROG.andamento.Minimum = 0;
                FPROG.txtAndamento.Text = "PROCESSING LINES...";
                FPROG.txtAndamento.Refresh();
            }

            List<int> EXTRALINES = new List<int>();
            for (int v = 0; v < LLIN2.Count; v++)
            {
                FPROG.andamento.Value = v;
                bool JADUP = false;
                // The flat-capped buffer of line v is the zone of tolerance TLIN that later lines
                // are measured against.
                NetTopologySuite.Geometries.Geometry TMPBUF = LLIN2[v].Buffer(TLIN, EndCapStyle.Flat);
                for (int u = v + 1; u < LLIN2.Count; u++)
                {
                    // The cheap distance test runs first, so the costly intersection is computed
                    // only for lines that are close enough.
                    if (LLIN2[v].IsWithinDistance(LLIN2[u], TLIN) && TMPBUF.Intersects(LLIN2[u]))
                    {
                        // TMPCUT is the part of line u that lies inside the buffer of line v.
                        NetTopologySuite.Geometries.Geometry TMPCUT = TMPBUF.Intersection(LLIN2[u]);
                        if (TMPCUT != null)
                        {
                            bool CORTA = true;
                            // If the shared part is longer than 95% of line v, v counts as a
                            // duplicate. For example, if v is 100 long and 96 of line u lies
                            // inside its buffer, v is flagged. Otherwise, if the shared part is
                            // longer than 95% of u, u is the one covered.
                            if (TMPCUT.Length > LLIN2[v].Length*0.95)
                            {
                                JADUP = true;
                                CORTA = false;
                            } else if(TMPCUT.Length > LLIN2[u].Length * 0.95)
                            {
                                // Line u cannot be flagged here because LINESDUP only has entries
                                // up to v, so its index is stored and applied after the loop.
                                EXTRALINES.Add(u);
                                CORTA = false;
                            }
                            // A shared part that is neither duplicate case stays marked as a cut
                            // (CORTA), and its markers go to NEWCUTS instead of NEWDUPS.
                            if (OPERACAO == 2)
                            {
                                for (int w = 0; w < TMPCUT.NumGeometries; w++)
                                {
                                    // Parts no longer than MINLEN get no marker. The shared part
                                    // may be a multi-part geometry, so each part is tested on its
                                    // own.
                                    if(TMPCUT.GetGeometryN(w).Length > MINLEN)
                                    {
                                        if(CORTA)
                                        {
                                            NEWCUTS.Add(TMPCUT.GetGeometryN(w).Buffer(HIGRAD, 1).Coordinates.ToList());
                                        } else
                                        {
                                            NEWDUPS.Add(TMPCUT.GetGeometryN(w).Buffer(HIGRAD, 1).Coordinates.ToList());
                                        }
                                    }
                                }
                                
                            }
                        }
                    }
                }
                if (JADUP == true)
                {
                    LINESDUP.Add(true);
                }
                else
                {
                    LINESDUP.Add(false);
                }
            }
            // By now every index has a flag, so lines found to be covered by an earlier line can
            // be marked. An index may appear more than once.
            foreach(int i in EXTRALINES)
            {
                LINESDUP[i] = true;
            }

            // para cada poligono, encontro sua sobreposicao
            EXTRALINES = new List<int>();
            List<NetTopologySuite.Geometries.Polygon> LPOL2 = new List<NetTopologySuite.Geometries.Polygon>();
            foreach (List<Coordinate> TA in LPOL)
            {
                // Rings whose ends are more than 0.05 apart are closed by appending the first
                // vertex. This changes the caller's list in place.
                if (TA.Last().Distance(TA.First())>0.05)
                {
                    TA.Add(TA.First());
                }
                LinearRing TMPRING = new LinearRing(TA.ToArray());
                LPOL2.Add(new NetTopologySuite.Geometries.Polygon(TMPRING));
            }
            if (LPOL2.Count > 0)
            {
                FPROG.andamento.Maximum = LPOL2.Count;
                FPROG.andamento.Minimum = 0;
                FPROG.txtAndamento.Text = "PROCESSING POLYGONS...";
                FPROG.txtAndamento.Refresh();
            }
            for (int v = 0; v < LPOL2.Count; v++)
            {
                FPROG.andamento.Value = v;
                bool JADUP = false;
                // Polygons follow the same rules as lines, with TPOL as the tolerance. Length here
                // is the perimeter, so the 95% tests compare the perimeter of the overlap with
                // each polygon's perimeter.
                NetTopologySuite.Geometries.Geometry TMPBUF = LPOL2[v].Buffer(TPOL, EndCapStyle.Flat);
                for (int u = v + 1; u < LPOL2.Count; u++)
                {
                    if (LPOL2[v].IsWithinDistance(LPOL2[u], TPOL) && TMPBUF.Intersects(LPOL2[u]))
                    {
                        // TMPCUT is the part of polygon u's area that lies inside the buffered
                        // polygon v.
                        NetTopologySuite.Geometries.Geometry TMPCUT = TMPBUF.Intersection(LPOL2[u]);
                        if (TMPCUT != null)
                        {
                            bool CORTA = true;
                            if (TMPCUT.Length > LPOL2[v].Length * 0.95)
                            {
                                JADUP = true;
                                CORTA = false;
                            } else if (TMPCUT.Length > LPOL2[u].Length * 0.95)
                            {
                                // As with lines, covered later polygons are flagged only after the
                                // loop, once POLYGONDUP has all its entries.
                                EXTRALINES.Add(u);
                                CORTA = false;
                            }
                            if (OPERACAO == 2)
                            {
                                for (int w = 0; w < TMPCUT.NumGeometries; w++)
                                {
                                    if (TMPCUT.GetGeometryN(w).Length > MINLEN)
                                    {
                                        if (CORTA)
                                        {
                                            NEWCUTS.Add(TMPCUT.GetGeometryN(w).Buffer(HIGRAD, 1).Coordinates.ToList());
                                        } else
                                        {
                                            NEWDUPS.Add(TMPCUT.GetGeometryN(w).Buffer(HIGRAD, 1).Coordinates.ToList());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (JADUP == true)
                {
                    POLYGONDUP.Add(true);
                }
                else
                {
                    POLYGONDUP.Add(false);
                }
            }
            foreach (int i in EXTRALINES)
            {
                POLYGONDUP[i] = true;
            }
            FPROG.Close();
            return (PTSDUP, LINESDUP, POLYGONDUP, NEWDUPS, NEWCUTS);
        }
        /// <summary>
        /// Runs a Word find-and-replace on the current selection, matching whole words only and
        /// ignoring case.
        /// </summary>
        static void FindAndReplace(Microsoft.Office.Interop.Word.Application fileOpen, object findText, object replaceWithText)
        {
            //options
            object matchCase = false;
            object matchWholeWord = true;
            object matchWildCards = false;
            object matchSoundsLike = false;
            object matchAllWordForms = false;
            object forward = true;
            object format = false;
            object matchKashida = false;
            object matchDiacritics = false;
            object matchAlefHamza = false;
            object matchControl = false;

            // The value 2 is Word's replace-all setting and 1 is its continue-wrap setting, so
            // every match in the document is replaced, not only the first.
            object replace = 2;
            object wrap = 1;

            //execute find and replace
            fileOpen.Selection.Find.Execute(ref findText, ref matchCase, ref matchWholeWord, ref matchWildCards, ref matchSoundsLike, ref matchAllWordForms, ref forward, ref wrap, ref format, ref replaceWithText, ref replace, ref matchKashida, ref matchDiacritics, ref matchAlefHamza, ref matchControl);
        }

        /// <summary>
        /// Reads a shapefile into parallel lists: per feature, its X/Y coordinates (Z is dropped),
        /// centroid and attribute values as strings, plus column name/type pairs. Any exception is
        /// caught, and whatever was gathered up to that point is returned; TIPO stays "NULL" if the
        /// file never opened.
        /// </summary>
        public static (string, List<List<string>>, List<List<Coordinate>>, List<List<string>>, List<Coordinate>) AGE_LOAD_SHP(string SHPFILE)
        {
            string TIPO = "NULL";
            List<List<string>> HEADERS = new List<List<string>>();
            List<List<string>> DATAS = new List<List<string>>();
            List<List<Coordinate>> COORDS = new List<List<Coordinate>>();
            List<Coordinate> CENTROIDE = new List<Coordinate>();
            // vou ler o shapefile na coordenada dele e ja geolocalizalo 
            try
            {
                IFeatureSet LAYER = FeatureSet.Open(SHPFILE);
                // TIPO is the name of the DotSpatial feature type, such as "Point". Callers and
                // the check below compare against that text.
                TIPO = LAYER.FeatureType.ToString();
                // vamos ler os headers desse shapefile 
                for (int cols = 0; cols < LAYER.DataTable.Columns.Count; cols++)
                {
                    // Each header entry is a pair: the column name, then the full .NET type name
                    // of the column.
                    HEADERS.Add(new List<string>() { LAYER.DataTable.Columns[cols].ColumnName.ToString(), LAYER.DataTable.Columns[cols].DataType.ToString() });
                }
                // vamos auferir o numero de poligonos ou linhas desse shapefile 
                // vamos ler as coordenadas em reference mesmo 
                for (int j = 0; j < LAYER.Features.Count; j++)
                {
                    // passa a coordenada de minha rede de linhas 
                    List<Coordinate> TMPCOORDS = new List<Coordinate>();
                    foreach (DotSpatial.Topology.Coordinate P in LAYER.Features[j].Coordinates)
                    {
                        TMPCOORDS.Add(new Coordinate(P.X, P.Y));
                    }
                    COORDS.Add(TMPCOORDS);
                    // For point layers, the first coordinate replaces the computed centroid, so a
                    // point's centroid is the point itself.
                    Coordinate CENT = new Coordinate(LAYER.Features[j].Centroid().Coordinates[0].X, LAYER.Features[j].Centroid().Coordinates[0].Y);
                    if (TIPO == "Point")
                    {
                        CENT = TMPCOORDS.First();
                    }
                    CENTROIDE.Add(CENT);
                    // dados alfanumericos carregados 
                    List<string> TMPDATAS = new List<string>();
                    for (int h = 0; h < HEADERS.Count; h++)
                    {
                        // Values are looked up by column name in header order, so DATAS[j][h]
                        // belongs to HEADERS[h] and feature j.
                        TMPDATAS.Add(LAYER.DataTable.Rows[j][HEADERS[h][0]].ToString());
                    }
                    DATAS.Add(TMPDATAS);
                }
            }
            catch
            {
            }
            return (TIPO, HEADERS, COORDS, DATAS, CENTROIDE);
        }


        /// <summary>
        /// One project record. Json.NET writes both its properties and its public fields (COORDS,
        /// DATA) when a project is saved.
        /// </summary>
        public class DAP_INFO
        {
            public string DAP_FILE { get; set; }
            public string DAP_H { get; set; }
            public string DAP_V { get; set; }
            public string DAP_G { get; set; }
            public int DAP_GROUP { get; set; }
            public int DAP_MASCARA { get; set; }
            public int DAP_EXTRATOR { get; set; }
            public double OFFSET { get; set; }
            public double ENGORD { get; set; }
            public List<Tecgraf.FieldData.Point> COORDS;
            public string DATA = "";
        }
        /// <summary>
        /// Saves the records as JSON, zips them into a file with the same name and an .AGX
        /// extension, then deletes the plain JSON file. Only the .AGX file remains afterwards.
        /// </summary>
        public static void AGE_WRITE_PROJECT(string ARQ, List<DAP_INFO> DAP_DATA)
        {
            string JsonData = JsonConvert.SerializeObject(DAP_DATA);
            // Encoding.Default is the system ANSI code page in .NET Framework, so non-ASCII text
            // is written in that code page.
            File.WriteAllText(ARQ, JsonData, System.Text.Encoding.Default);

            if (File.Exists(ARQ))
            {
                // compresses into a file with a new file extension
                AE_COMPRESS_AGX(ARQ);

                // Do not forget to delete original file after archiving
                File.Delete(ARQ);
            }
        }
        // compress the file into a .agx file
        static string AE_COMPRESS_AGX(string sourceFileName)
        {
            // ZipFile.Open in Create mode throws if the .AGX already exists, so an earlier .AGX is
            // deleted first. The archive holds a single entry named after the plain file.
            File.Delete(System.IO.Path.ChangeExtension(sourceFileName, ".AGX"));
            using (var archive = ZipFile.Open(System.IO.Path.ChangeExtension(sourceFileName, ".AGX"), ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(sourceFileName, System.IO.Path.GetFileName(sourceFileName));
            }
            // The returned path follows the same extension change, for example "proj.json" becomes
            // "proj.AGX".
            return System.IO.Path.ChangeExtension(sourceFileName, ".AGX");
        }

        // expands the .agx file and reads the project data from it
        public static List<DAP_INFO> AE_EXTRACT_AGX(string AGXFILE)
        {
            using (ZipArchive archive = ZipFile.Open(AGXFILE, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Every entry is extracted to the same fixed temp path with overwrite on, so
                    // with several entries only the last one's content is left to be read.
                    entry.ExtractToFile(@"c:\tecgraf\agengine\data\temp.agd", true);
                }
            }

            List<DAP_INFO> DAP_DATA = new List<DAP_INFO> { };

            // If nothing was extracted and no temp file exists, an empty list is returned.
            if(File.Exists(@"c:\tecgraf\agengine\data\temp.agd"))
            {
                DAP_DATA = JsonConvert.DeserializeObject<List<DAP_INFO>>(File.ReadAllText(@"c:\tecgraf\agengine\data\temp.agd"));
            }
            return DAP_DATA;
        }




        /// <summary>
        /// Samples a full circle around GEOM.CENTRO with radius GEOM.RAIO. The angle step is
        /// STEPANG rounded so that it divides 2π evenly.
        /// </summary>
        public static List<Coordinate> AGE_CIRC2SEGS(AGE_GEOMETRY GEOM, double STEPANG, double STEPLEN)
        {
            List<Coordinate> RETORNO = new List<Coordinate>();
            // For example, STEPANG 0.5 gives 2π/0.5 ≈ 12.57, which truncates to 12 points, so
            // VERTSTEP is 2π/12 (30°).
            double NUMPTS = Math.Truncate(2 * Math.PI / STEPANG);
            double VERTSTEP = 2 * Math.PI / NUMPTS;
            double INIANG = 0;
            // The loop can also add the point at 2π, which repeats the first point. Whether it
            // does depends on rounding in the summed angle.
            while (INIANG <= 2 * Math.PI)
            {
                RETORNO.Add(PolarPoints(GEOM.CENTRO, INIANG, GEOM.RAIO));
                INIANG += VERTSTEP;
            }
            return RETORNO;
        }

        /// <summary>
        /// Turns an arc from ANGINI to ANGFIN into a vertex list. The list starts and ends exactly
        /// at the arc's end points and has evenly spaced points between them, turning
        /// counterclockwise or clockwise according to CCW.
        /// </summary>
        public static List<Coordinate> AGE_ARC2SEGS(AGE_GEOMETRY GEOM, double STEPANG, double STEPLEN)
        {
            List<Coordinate> RETORNO = new List<Coordinate>();
            // inicialmente vamos definir o angulo inclusivo entre o angulo de arranque e o angulo de chegada 
            Coordinate PI = PolarPoint(GEOM.CENTRO, GEOM.ANGINI, Math.Abs(GEOM.RAIO));
            Coordinate PF = PolarPoint(GEOM.CENTRO, GEOM.ANGFIN, Math.Abs(GEOM.RAIO));
            double ANGINCLUSIVE = included_angle(PI, GEOM.CENTRO, PF);
            // vamos calcular as subdivisoes para esse arco em funcao da STEPANG 
            double SUBDIV = Math.Truncate(ANGINCLUSIVE / STEPANG);
            double SUBDIVANG = ANGINCLUSIVE / SUBDIV;
            if(!GEOM.CCW)
            {
                SUBDIVANG = -SUBDIVANG;
            }
            // se precisar vamos ajustar o angulo dash
            if (PolarPoints(GEOM.CENTRO, GEOM.ANGINI + (SUBDIV * SUBDIVANG), Math.Abs(GEOM.RAIO)).Distance(PF) > 0.01)
            {
                // When sweeping the included angle in the arc's direction does not reach within
                // 0.01 of PF, the arc runs the other way round the circle, so its complement (2π
                // minus the included angle) is split instead.
                SUBDIV = Math.Truncate((2 * Math.PI - ANGINCLUSIVE) / STEPANG);
                SUBDIVANG = (2 * Math.PI - ANGINCLUSIVE) / SUBDIV;
                if (!GEOM.CCW)
                {
                    SUBDIVANG = -SUBDIVANG;
                }
            }
            // PI and PF are added exactly rather than recomputed, so the end points match the
            // arc's ends without rounding drift.
            RETORNO.Add(PI);
            for (double dash = 1; dash < SUBDIV; dash++)
            {
                RETORNO.Add(PolarPoints(GEOM.CENTRO, GEOM.ANGINI + dash * SUBDIVANG, Math.Abs(GEOM.RAIO)));
            }
            RETORNO.Add(PF);
            return RETORNO;
        }


        /// <summary>
        /// Converts a chain of arc ("A") and line ("L") pieces into vertex lists in order, then
        /// joins them with AGK_EASY_JOIN. Pieces with any other TIPO are skipped.
        /// </summary>
        public static List<Coordinate> AGE_POLY2SEGS(List<AGE_GEOMETRY> POLYARCS, double STEPANG, double STEPLEN)
        {
            List<Coordinate> RESULTADO = new List<Coordinate>();
            List<List<Coordinate>> PIECES = new List<List<Coordinate>>();
            foreach (AGE_GEOMETRY a in POLYARCS)
            {
                if (a.TIPO == "A")
                {
                    List<Coordinate> ARCDASH = AGE_ARC2SEGS(a, STEPANG, STEPLEN);
                    PIECES.Add(ARCDASH);
                }
                if (a.TIPO == "L")
                {
                    PIECES.Add(a.COORDS);
                }
            }
            return AGK_EASY_JOIN(PIECES);
        }

        /// <summary>
        /// Splits the segment P1–P2 into equal steps no shorter than DIST and returns SPLITS+1
        /// points, including both ends. If the segment is not longer than DIST, the list is empty.
        /// </summary>
        public static List<Coordinate> AGE_MILTIVERTEX_LINE(Coordinate P1, Coordinate P2, double DIST)
        {
            List<Coordinate> RETORNO = new List<Coordinate>();
            double T1 = P1.Distance(P2);
            double ANP1P2 = angpts(P1, P2);
            if (T1 > DIST)
            {
                // For example, a length of 10 with DIST 3 gives SPLITS 3 and a step of 3.33, so
                // points are placed at 0, 3.33, 6.67 and 10.
                double SPLITS = Convert.ToInt32(Math.Truncate(T1 / DIST));
                double REALSPLITS = T1 / SPLITS;
                for (int s = 0; s <= SPLITS; s++)
                {
                    RETORNO.Add(PolarPoints(P1, ANP1P2, REALSPLITS*s));
                }
            }
            return RETORNO;
        }

        ///TYPE= C --> pelo centro
        ///TYPE= M --> planilan raio externo
        ///TYPE= L --> pelo lado
        public static (List<List<Coordinate>>, List<List<Coordinate>>) AGE_PIVOT(string TYPE, Coordinate CEN, double TOTRAD, double INTRAD, double LSPC, double VSPC, double LANG, bool HASROAD, double RANG, double RWID, int RECUO)
        {
            // RETURN holds the lane polylines chosen by TYPE; any other TYPE leaves it empty. ROAD
            // holds the parts of the ring between INTRAD and TOTRAD, minus the road corridor when
            // HASROAD is set.
            List<List<Coordinate>> RETURN = new List<List<Coordinate>>();
            List<List<Coordinate>> ROAD = new List<List<Coordinate>>();
            // The disc rings are closed by appending their first vertex, because a LinearRing
            // needs matching end points.
            List<Coordinate> INNERHOLE = AGE_CIRCLE(CEN, INTRAD, VSPC);
            INNERHOLE.Add(INNERHOLE.First());
            NetTopologySuite.Geometries.Polygon INNERDISC = new NetTopologySuite.Geometries.Polygon(new LinearRing(INNERHOLE.ToArray()));
            List<Coordinate> GREATERCIRCLE = AGE_CIRCLE(CEN, TOTRAD, VSPC);
            GREATERCIRCLE.Add(GREATERCIRCLE.First());
            NetTopologySuite.Geometries.Polygon OUTERDISC = new NetTopologySuite.Geometries.Polygon(new LinearRing(GREATERCIRCLE.ToArray()));
            NetTopologySuite.Geometries.Geometry TMPGEOM = OUTERDISC.Difference(INNERDISC);
            NetTopologySuite.Geometries.Polygon LANEINTERDIT;
            if (HASROAD == true)
            {
                // The road runs from the centre at RANG degrees out to TOTRAD+INTRAD, which is
                // beyond the outer circle, so the corridor cuts fully through the ring.
                Coordinate FINDROAD = PolarPoints(CEN, Math.PI * (RANG / 180), (TOTRAD + INTRAD));
                LineString ROADCNT = new LineString(new List<Coordinate> { CEN, FINDROAD}.ToArray());
                // A buffer of RWID/2 on each side gives a corridor RWID wide.
                NetTopologySuite.Geometries.Geometry TMPROAD = ROADCNT.Buffer(RWID/2);
                if(TMPROAD != null && TMPGEOM != null)
                {
                    TMPGEOM = TMPGEOM.Difference(TMPROAD);
                }
            }
            if(TMPGEOM != null)
            {
                for (int i = 0; i < TMPGEOM.NumGeometries; i++)
                {
                    // A polygon's Coordinates lists its shell and then its holes in one list. So a
                    // ring with no road cut gives outer and inner circle points joined in a single
                    // list.
                    ROAD.Add(TMPGEOM.GetGeometryN(i).Coordinates.ToList());
                }
            }
            // reconfira os circulos interdito e volte a linha interdita a uma distancia do circulo dash para que as figuras possam ser interceptadas
            List<Coordinate> LANEINTERCIRCLE = AGE_CIRCLE(CEN, INTRAD + LSPC*RECUO, VSPC);
            LANEINTERCIRCLE.Add(LANEINTERCIRCLE.First());
            LANEINTERDIT = new NetTopologySuite.Geometries.Polygon(new LinearRing(LANEINTERCIRCLE.ToArray()));
            if (TYPE == "C")
            {
                List<List<Coordinate>> subcirc = new List<List<Coordinate>>();
                // For example, INTRAD 20, LSPC 5 and TOTRAD 40 give circles of radius 25, 30 and
                // 35; circles stop before reaching TOTRAD.
                for (double rad = INTRAD + LSPC; rad < TOTRAD; rad += LSPC)
                {
                    subcirc.Add(AGE_CIRCLE(CEN, rad, VSPC));
                }
                RETURN.AddRange(subcirc);
            }
            if (TYPE == "L")
            {
                // vai desenhar linhas com o ângulo fornecido - 180
                List<List<Coordinate>> sublines = new List<List<Coordinate>>();
                // The first pass (k=1) offsets lines to one side of the centre starting at 0. The
                // second pass (k=-1) offsets them to the other side starting at LSPC, so the
                // centre line is drawn only once.
                int k = -1;
                double STARTRAD = 0;
                for (int d = 0; d <= 1; d++)
                {
                    k *= -1;
                    for (double rad = STARTRAD; rad < TOTRAD; rad += LSPC)
                    {
                        Coordinate LINEPT = PolarPoints(CEN, LANG / 180 * Math.PI + k * Math.PI / 2, rad);
                        Coordinate P11 = PolarPoints(LINEPT, LANG / 180 * Math.PI, TOTRAD);
                        Coordinate P22 = PolarPoints(LINEPT, LANG / 180 * Math.PI + Math.PI, TOTRAD);
                        // Each line runs TOTRAD each way from its offset point. That always spans
                        // the chord of the outer disc, so clipping to OUTERDISC (the full disc,
                        // including the inner area) leaves the lane inside it. Densifying with
                        // VSPC makes the clipped pieces keep intermediate vertices.
                        NetTopologySuite.Geometries.Geometry TMPLINE = new LineString(AGE_MILTIVERTEX_LINE(P11, P22, VSPC).ToArray()).Intersection(OUTERDISC);
                        if (TMPLINE != null)
                        {
                            for (int i = 0; i < TMPLINE.NumGeometries; i++)
                            {
                                sublines.Add(TMPLINE.GetGeometryN(i).Coordinates.ToList());
                            }
                        }
                    }
                    STARTRAD = LSPC;
                }
                RETURN.AddRange(sublines);
            }
            if (TYPE == "M")
            {
                // vai desenhar linhas com o angulo fornecido - 180
                List<List<Coordinate>> sublines = new List<List<Coordinate>>();
                // desenhe os circulos concentricos 
                for (double rad = INTRAD + LSPC * RECUO + LSPC; rad < TOTRAD; rad += LSPC)
                {
                    // For example, INTRAD 20, LSPC 5, RECUO 2 and TOTRAD 40 give a single circle
                    // at radius 35, because the first circle sits one spacing beyond the 30-radius
                    // clipping disc.
                    sublines.Add(AGE_CIRCLE(CEN, rad, VSPC));
                }
                // desenhe as linhas radias 
                int k = -1;
                double STARTRAD = 0;
                for (int d = 0; d <= 1; d++)
                {
                    k *= -1;
                    // Straight lanes fill only the offsets inside the enlarged inner disc. In the
                    // example above that is 0 to 25 on one side and 5 to 25 on the other.
                    for (double rad = STARTRAD; rad < INTRAD + LSPC * RECUO; rad += LSPC)
                    {
                        Coordinate LINEPT = PolarPoints(CEN, LANG / 180 * Math.PI + k * Math.PI / 2, rad);
                        Coordinate P11 = PolarPoints(LINEPT, LANG / 180 * Math.PI, TOTRAD);
                        Coordinate P22 = PolarPoints(LINEPT, LANG / 180 * Math.PI + Math.PI, TOTRAD);
                        // Each line's half-length TOTRAD is at least the clipping radius, so the
                        // clipped piece is the full chord of LANEINTERDIT.
                        NetTopologySuite.Geometries.Geometry TMPLINE = new LineString(AGE_MILTIVERTEX_LINE(P11, P22, VSPC).ToArray()).Intersection(LANEINTERDIT);
                        if (TMPLINE != null)
                        {
                            for (int i = 0; i < TMPLINE.NumGeometries; i++)
                            {
                                sublines.Add(TMPLINE.GetGeometryN(i).Coordinates.ToList());
                            }
                        }
                    }
                    STARTRAD = LSPC;
                }
                RETURN.AddRange(sublines);
            }
            return (RETURN, ROAD);
        }

    }
}

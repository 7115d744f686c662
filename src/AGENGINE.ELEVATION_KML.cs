/*
 * Moves terrain and geometry between the project's coordinate system and WGS84 (EPSG:4326) for
 * three jobs: sampling elevations from the Google Maps elevation web service, reading shapes out
 * of KML or KMZ files, and writing project geometry as a KML document. The elevation path builds a
 * 16 by 16 grid over a box, sends all points in one XML request and reprojects the answers back
 * with their heights. The KML reader unpacks a KMZ to a fixed doc.kml path before parsing, so that
 * path is shared with AE_EXTRACT_KMZ. The writer lays out one folder per geometry category and
 * hands each shape to the three placemark helpers, which each reproject to WGS84 and emit
 * lon,lat,0 tuples.
 */
using AGK_Translation_Loader;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Xml;
using Tecgraf.GeoAPI;


namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// AE_READ_MAPS: Realiza a consulta na API do Google Maps para extrair elevacao
        /// </summary>
        /// <param name="P1">BOUNDARY LOWER COORDINATE</param>
        /// <param name="P2">BOUNDARY UPPER COORDINATE</param>
        /// <returns>LISTA DE COORDENADAS</returns>
        public static List<CoordinateZ> AE_READ_MAPS(Coordinate P1, Coordinate P2, int EPSGPROJETO)
        {
            // Stays empty when the read fails with IOException or WebException.
            List<CoordinateZ> LMAP = new List<CoordinateZ>();

            // Only IOException and WebException are caught below; a malformed reply (XmlException)
            // or any other exception passes out to the caller.
            try
            {
                //CALCULA LIMITES
                double MINX = Math.Min(P1.X, P2.X);
                double MINY = Math.Min(P1.Y, P2.Y);
                double MAXX = Math.Max(P1.X, P2.X);
                double MAXY = Math.Max(P1.Y, P2.Y);
                // Taking MIN and MAX lets P1 and P2 be any two opposite corners, so DELTAX and
                // DELTAY are never negative.
                double DELTAX = Math.Abs(MAXX - MINX);
                double DELTAY = Math.Abs(MAXY - MINY);
                // The grid spans each axis in 15 steps, giving 16 values per axis and 256
                // points in all. For a 1500 m span the step is 100 m, with samples at 0, 100, ...,
                // 1500.
                double STEPX = DELTAX / 15.00;
                double STEPY = DELTAY / 15.00;

                //GERA PONTOS NO D
                List<Coordinate> LPOINTS = new List<Coordinate>();
                // The half-step margin on the bound absorbs floating-point drift from repeated
                // addition, so the last column at MAXX is still emitted: with a 1500 m span and
                // STEPX 100, i may reach 1500.0000001 above MINX and still pass the test against
                // 1550.
                for (double i = MINX; i <= MAXX + STEPX / 2; i = i + STEPX)
                {
                    for (double j = MINY; j <= MAXY + STEPY / 2; j = j + STEPY)
                    {
                        LPOINTS.Add(new Coordinate(i, j));
                        // Com altura zero o passo é zero: uma só linha, senão o laço não avança.
                        if (STEPY == 0) break;
                    }
                    // Same guard for a zero-width box: a single column, otherwise i would never
                    // advance.
                    if (STEPX == 0) break;
                }

                //REPROJETA
                List<Coordinate> LWGS84 = Tecgraf.GeoAPI.CS_Convertion.Reproject(LPOINTS, EPSGPROJETO, 4326);

                //MONTA STRING
                string WEBQUERY = AGE_GETKEY("SRV_03", "https://maps.google.com/maps/api/elevation/xml") + "?locations=";
                // Each location is written latitude (Y) then longitude (X), eight decimals in
                // invariant culture so the separator is always a dot, and points are joined by
                // '|', e.g. -22.90000000,-47.10000000|-22.90000000,-47.00000000.
                for (int i = 0; i < LWGS84.Count; i++)
                {
                    if (i > 0)
                    {
                        WEBQUERY = WEBQUERY + "|";
                    }
                    WEBQUERY = WEBQUERY + LWGS84[i].Y.ToString("0.00000000", AGENGINE.INVARIANT) + "," + LWGS84[i].X.ToString("0.00000000", AGENGINE.INVARIANT);
                }
                WEBQUERY += "&key=YOUR_GOOGLE_MAPS_API_KEY";

                //CONSULTA URL
                System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
                // TLS 1.2 was added with |= just above, so protocols already enabled stay on; that
                // setting applies application-wide to later requests. DownloadString blocks until
                // the whole reply has arrived.
                WebClient wc = new WebClient();
                string RESULT = wc.DownloadString(WEBQUERY);

                XmlDocument xml = new XmlDocument();
                xml.LoadXml(RESULT);

                // The three tag lists are collected in document order and matched by index, so the
                // i-th elevation pairs with the i-th lat and lng; a result lacking one of them
                // would shift the pairing.
                XmlNodeList LLAT = xml.GetElementsByTagName("lat");
                XmlNodeList LLNG = xml.GetElementsByTagName("lng");
                XmlNodeList LELEVATION = xml.GetElementsByTagName("elevation");

                // LPOINTS is reused for the positions returned by the service, and LZ grows in
                // step with it.
                LPOINTS = new List<Coordinate>();
                List<double> LZ = new List<double>();
                for (int i = 0; i < LELEVATION.Count; i++)
                {
                    try
                    {
                        XmlNode ELEV = LELEVATION[i];
                        XmlNode LAT = LLAT[i];
                        XmlNode LNG = LLNG[i];
                        // Z is parsed first, the point is added only if both of its values parse,
                        // and LZ is added last, so a failure at any step adds to neither list and
                        // both keep the same length.
                        double Z = Convert.ToDouble(ELEV.InnerText, INVARIANT);
                        LPOINTS.Add(new Coordinate(Convert.ToDouble(LNG.InnerText, INVARIANT), Convert.ToDouble(LAT.InnerText, INVARIANT)));
                        LZ.Add(Z);
                    }
                    catch
                    {
                        // A result with a missing tag (null node) or unparsable text is skipped
                        // rather than aborting the whole read.
                        ;
                    }
                }
                // Back to the project system; below, LZ[i] is paired with the i-th reprojected
                // point, which relies on the points coming back in input order.
                LWGS84 = Tecgraf.GeoAPI.CS_Convertion.Reproject(LPOINTS, 4326, EPSGPROJETO);
                for (int i = 0; i < LWGS84.Count; i++)
                {
                    CoordinateZ c = new CoordinateZ(LWGS84[i].X, LWGS84[i].Y, LZ[i]);
                    LMAP.Add(c);
                }
            }
            catch (Exception ERROR) when (ERROR is IOException || ERROR is WebException)
            {
                // Application.Exit asks the message loops to close but does not stop this method,
                // which still returns LMAP.
                System.Windows.Forms.MessageBox.Show("Impossible to read URL: " + ERROR.Message);
                System.Windows.Forms.Application.Exit();
            }
            return LMAP;
        }
        //AE_READ_MAPS

        /// <summary>
        /// EXTRAI DO KMZ O ARQUIVO DOC.KML
        /// </summary>
        /// <param name="KMZFILE">ARQUIVO KMZ PARA EXTRAIR</param>
        public static void AE_EXTRACT_KMZ(string KMZFILE)
        {
            // Opened read-only; the using block disposes the archive even if extraction throws.
            using (ZipArchive archive = ZipFile.Open(KMZFILE, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // entry.Name is the file name without its folder, so a doc.kml at any depth
                    // matches; the test is case-sensitive, a later match overwrites an earlier
                    // one, and with no match nothing is written and any file already at the target
                    // path is left as it was.
                    if (entry.Name == "doc.kml")
                    {
                        entry.ExtractToFile(@"c:\tecgraf\agengine\data\doc.kml", true);
                    }
                }
            }
        }

        /// <summary>
        /// AE_READ_KML: Realiza a leitura do arquivo KML e retorna todos os poligonos como lista de coordenadas
        /// </summary>
        /// <param name="ARQUIVO">Caminho do arquivo .KML</param>
        /// <returns>Lista de coordenadas</returns>
        public static List<List<Coordinate>> AE_READ_KML(string ARQUIVO, int EPSGPROJETO)
        {
            // A .kmz, in any letter case, is unpacked first and its doc.kml is read from the fixed
            // path instead of the given file.
            if (Path.GetExtension(ARQUIVO).ToUpper() == ".KMZ")
            {
                AE_EXTRACT_KMZ(ARQUIVO);
                ARQUIVO = @"c:\tecgraf\agengine\data\doc.kml";
            }

            //LE O ARQUIVO KML
            List<List<Coordinate>> list = new List<List<Coordinate>>();
            XmlReader xreader = XmlReader.Create(ARQUIVO);

            while (xreader.Read())
            {
                // IsStartElement skips whitespace and comments; only a start tag named
                // coordinates, compared trimmed and upper-cased, is read.
                if (xreader.IsStartElement())
                {
                    if (xreader.Name.ToString().Trim().ToUpper() == "COORDINATES")
                    {
                        List<string> LLINE1 = new List<string>();

                        //REPLACES
                        foreach (var item in xreader.ReadString().Split(' ', '\t', '\r', '\n'))
                        {
                            // Splitting on spaces, tabs and line breaks yields empty tokens
                            // between runs of whitespace; only non-empty trimmed tokens, one per
                            // coordinate tuple, are kept.
                            if (item.Trim() != " " && item.Trim() != "" && item.Trim() != "\n")
                            {
                                LLINE1.Add(item.Trim());
                            }
                        }
                        List<string> xlist = new List<string>();
                        // NC, the component count of the first tuple (2 for lon,lat or 3 for
                        // lon,lat,alt), is used as the stride for every tuple.
                        int NC = LLINE1[0].Split(',').Length;

                        // All tuples are flattened into one list: "-47.1,-22.9,0 -47.2,-22.8,0"
                        // becomes six entries.
                        for (int i = 0; i < LLINE1.Count; i++)
                        {
                            xlist.AddRange(LLINE1[i].Split(',').ToList());
                        }
                        Coordinate c1;
                        List<Coordinate> LCOORDS = new List<Coordinate>();
                        // Stepping by NC takes X from entry i and Y from entry i+1: with NC 3 the
                        // example gives (-47.1,-22.9) at i=0 and (-47.2,-22.8) at i=3, and the
                        // altitude is dropped.
                        for (int i = 0; i < xlist.Count; i = i + NC)
                        {
                            try
                            {
                                c1 = new Coordinate(Convert.ToDouble(xlist[i], INVARIANT), Convert.ToDouble(xlist[i + 1], INVARIANT));
                                LCOORDS.Add(c1);
                            }
                            catch
                            {
                                // A token that does not parse, or a last tuple too short for i+1,
                                // drops only that point.
                                ;
                            }
                        }
                        // Each coordinates element becomes its own list, even when all of its
                        // points were skipped.
                        list.Add(LCOORDS);
                    }
                }
            }
            xreader.Close();

            // Sem nenhum elemento coordinates não há o que ler.
            if (list.Count == 0)
            {
                return list;
            }
            (bool status, int EPSGPROJECT) = AGE_CSYS_AUTO(list[0][0].Y, list[0][0].X);
            // The first point of the first shape, passed as Y then X, decides the check above;
            // when it reports false every shape is discarded and an empty list is returned.
            if (status == false)
            {
                return new List<List<Coordinate>>();
            }
            else
            {
                List<List<Coordinate>> LOK = new List<List<Coordinate>>();
                // Each shape is reprojected from WGS84 on its own, so LOK keeps the order of the
                // coordinates elements in the file.
                foreach (var item in list)
                {
                    // Vai para o sistema pedido, ou para o novo sistema quando o usuário aceitou a zona detectada.
                    var lsaida = CS_Convertion.Reproject(item, 4326, CSSYS_UPDATE ? Convert.ToInt32(COORDINATES.AE_EPSG_CODE) : EPSGPROJETO);
                    LOK.Add(lsaida);
                }
                return LOK;
            }
        }


        //AE_READ_KML

        /// <summary>
        /// Escreve um arquivo KML
        /// </summary>
        public static bool AE_WRITE_KMZ(string FILE, int EPSGPROJETO, List<List<Coordinate>> LFIELDS, List<List<Coordinate>> LTERRACES,
                                        List<List<Coordinate>> LGUIDELINES, List<List<Coordinate>> LCROPLINES, List<List<Coordinate>> LOPTIMIZED,
                                        List<List<object>> LTEXTS, List<List<Coordinate>> LOTHER,
                                        List<string> CFIELDS, List<string> CTERRACES, List<string> CGUIDELINES, List<string> CCROPLINES, List<string> COPTIMIZED, List<string> COTHER,
                                        bool SIMPLIFICAR, bool ASKFILENAME = true)
        {
            // Any exception in the try, such as a missing colour entry, a bad cast in LTEXTS or a
            // failing dialog or copy, makes the method return false, and the file may then be left
            // partly written.
            try
            {
                // With append set to false an existing FILE is overwritten.
                using (StreamWriter kmlfile = new StreamWriter(FILE, false))
                {
                    //BEGIN FILE
                    kmlfile.WriteLine("<?xml version = \"1.0\" encoding = \"UTF-8\"?>");
                    kmlfile.WriteLine("<kml xmlns:xsd =\"http://www.w3.org/2001/XMLSchema\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\" xmlns=\"http://www.opengis.net/kml/2.2\">");
                    kmlfile.WriteLine("<Document>");

                    kmlfile.WriteLine("<name>PROJECT</name>");
                    kmlfile.WriteLine("<visibility> 1 </visibility>");
                    // Every category folder below sits inside this GEOMETRY folder, which is
                    // closed after the last category.
                    kmlfile.WriteLine("<Folder id =\"kml_ft_info\">");
                    kmlfile.WriteLine("<name>GEOMETRY</name>");

                    //FIELDS
                    if (LFIELDS.Count > 0)
                    {
                        // An empty category gets no folder at all.
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>FIELDS</name>");

                        // Colour lists run parallel to their geometry lists: CFIELDS[i] styles
                        // LFIELDS[i], so each colour list needs at least as many entries;
                        // placemark names carry the index, e.g. FIELD_0, FIELD_1.
                        for (int i = 0; i < LFIELDS.Count; i++)
                        {
                            if (SIMPLIFICAR == true)
                            {
                                // Fields are the only polygons, drawn with width 3 and fill 0,
                                // which KML reads as unfilled; with SIMPLIFICAR each shape first
                                // goes through AGE_MINIMIZE_VERTICES.
                                AE_KML_POLYGON(kmlfile, AGE_MINIMIZE_VERTICES(LFIELDS[i]), "FIELD_" + i.ToString("0"), CFIELDS[i], "0", 3, EPSGPROJETO);
                            }
                            else
                            {
                                AE_KML_POLYGON(kmlfile, LFIELDS[i], "FIELD_" + i.ToString("0"), CFIELDS[i], "0", 3, EPSGPROJETO);
                            }
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    //TERRACES
                    if (LTERRACES.Count > 0)
                    {
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>TERRACES</name>");
                        for (int i = 0; i < LTERRACES.Count; i++)
                        {
                            if (SIMPLIFICAR == true)
                            {
                                // Terraces use width 3, while guidelines, croplines, optimized and
                                // generic lines below use width 2.
                                AE_KML_LINE(kmlfile, AGE_MINIMIZE_VERTICES(LTERRACES[i]), "TERRACE_" + i.ToString("0"), CTERRACES[i], 3, EPSGPROJETO);
                            }
                            else
                            {
                                AE_KML_LINE(kmlfile, LTERRACES[i], "TERRACE_" + i.ToString("0"), CTERRACES[i], 3, EPSGPROJETO);
                            }
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    //GUIDELINES
                    if (LGUIDELINES.Count > 0)
                    {
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>GUIDELINES</name>");
                        for (int i = 0; i < LGUIDELINES.Count; i++)
                        {
                            if (SIMPLIFICAR == true)
                            {
                                AE_KML_LINE(kmlfile, AGE_MINIMIZE_VERTICES(LGUIDELINES[i]), "GUIDELINE_" + i.ToString("0"), CGUIDELINES[i], 2, EPSGPROJETO);
                            }
                            else
                            {
                                AE_KML_LINE(kmlfile, LGUIDELINES[i], "GUIDELINE_" + i.ToString("0"), CGUIDELINES[i], 2, EPSGPROJETO);
                            }
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    //CROPLINES
                    if (LCROPLINES.Count > 0)
                    {
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>CROPLINES</name>");
                        for (int i = 0; i < LCROPLINES.Count; i++)
                        {
                            if (SIMPLIFICAR == true)
                            {
                                AE_KML_LINE(kmlfile, AGE_MINIMIZE_VERTICES(LCROPLINES[i]), "CROPLINE_" + i.ToString("0"), CCROPLINES[i], 2, EPSGPROJETO);
                            }
                            else
                            {
                                AE_KML_LINE(kmlfile, LCROPLINES[i], "CROPLINE_" + i.ToString("0"), CCROPLINES[i], 2, EPSGPROJETO);
                            }
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    //OPTIMIZED LINES
                    if (LOPTIMIZED.Count > 0)
                    {
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>OPTIMIZED_LINES</name>");
                        for (int i = 0; i < LOPTIMIZED.Count; i++)
                        {
                            if (SIMPLIFICAR == true)
                            {
                                AE_KML_LINE(kmlfile, AGE_MINIMIZE_VERTICES(LOPTIMIZED[i]), "OPTIMIZED_" + i.ToString("0"), COPTIMIZED[i], 2, EPSGPROJETO);
                            }
                            else
                            {
                                AE_KML_LINE(kmlfile, LOPTIMIZED[i], "OPTIMIZED_" + i.ToString("0"), COPTIMIZED[i], 2, EPSGPROJETO);
                            }
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    //TEXTS
                    if (LTEXTS.Count > 0)
                    {
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>LABELS</name>");
                        for (int i = 0; i < LTEXTS.Count; i++)
                        {
                            // Each LTEXTS entry holds a Coordinate at [0] and its label string at
                            // [1]; labels are never simplified.
                            AE_KML_TEXT(kmlfile, new List<Coordinate>() { (Coordinate)LTEXTS[i][0] }, "LABEL_" + i.ToString("0"), (string)LTEXTS[i][1], EPSGPROJETO);
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    //OTHER
                    if (LOTHER.Count > 0)
                    {
                        kmlfile.WriteLine("<Folder>");
                        kmlfile.WriteLine("<name>GENERIC</name>");
                        for (int i = 0; i < LOTHER.Count; i++)
                        {
                            if (SIMPLIFICAR == true)
                            {
                                AE_KML_LINE(kmlfile, AGE_MINIMIZE_VERTICES(LOTHER[i]), "GENERIC_" + i.ToString("0"), COTHER[i], 2, EPSGPROJETO);
                            }
                            else
                            {
                                AE_KML_LINE(kmlfile, LOTHER[i], "GENERIC_" + i.ToString("0"), COTHER[i], 2, EPSGPROJETO);
                            }
                        }
                        kmlfile.WriteLine("</Folder>");
                    }

                    // Closes the GEOMETRY folder opened at the top.
                    kmlfile.WriteLine("</Folder>");

                    //CLOSE FILE
                    kmlfile.WriteLine("</Document></kml>");
                    // Closing here flushes all text to disk before the open and copy steps below;
                    // the later dispose by the using block does nothing more.
                    kmlfile.Close();

                    //OPEN KML
                    if (ASKFILENAME == true)
                    {
                        Tecgraf.Utils.TecgrafIO.OpenFileOrFolder(@"c:\tecgraf\agengine\data\doc.kml", "");
                        // Yes leads to a save dialog, while No ends here and the method returns
                        // true.
                        if (System.Windows.Forms.MessageBox.Show(I18n.TXT("@AGENGINE_032"), "KML File", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                            sfd.Filter = "KML Files|*.kml";
                            sfd.Title = "KML File";
                            sfd.ShowDialog();
                            // FileName stays empty when the dialog is cancelled, so nothing is
                            // copied; an existing target file is overwritten.
                            if (sfd.FileName != "")
                            {
                                File.Copy(@"c:\tecgraf\agengine\data\doc.kml", sfd.FileName, true);
                            }
                        }
                    }

                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        //AE_WRITE_KMZ

        public static void AE_KML_TEXT(StreamWriter kmlfile, List<Coordinate> LCOORDS, string NAME, string LABEL, int EPSGPROJETO)
        {
            //LABEL BEGIN
            kmlfile.WriteLine("<Placemark id =\"" + NAME + "\">");
            // LABEL is the visible name, while NAME serves only as the placemark id.
            kmlfile.WriteLine("<name> " + LABEL + " </name>");
            kmlfile.WriteLine("<Style>");
            kmlfile.WriteLine("<IconStyle>");
            kmlfile.WriteLine("<Icon>");
            kmlfile.WriteLine("</Icon>");
            kmlfile.WriteLine("</IconStyle>");
            kmlfile.WriteLine("</Style>");
            kmlfile.WriteLine("<Point>");

            //WALK COORDS
            List<Coordinate> LP = CS_Convertion.Reproject(LCOORDS, EPSGPROJETO, 4326);

            // KML takes longitude,latitude,altitude, so each point writes item[0] (X) then item[1]
            // (Y) after reprojection, with 13 decimals in invariant culture and altitude fixed at
            // 0; AE_WRITE_KMZ passes a single coordinate, as a KML Point holds one.
            string SCOORDS = "<coordinates> ";
            foreach (var item in LP)
            {
                SCOORDS = SCOORDS + item[0].ToString("0.0000000000000", INVARIANT) + "," + item[1].ToString("0.0000000000000", INVARIANT) + ",0 ";
            }
            SCOORDS = SCOORDS + " </coordinates>";
            kmlfile.WriteLine(SCOORDS);

            //LABEL END
            kmlfile.WriteLine("</Point>");
            kmlfile.WriteLine("</Placemark>");
        }
        //AE_KML_TEXT

        public static void AE_KML_LINE(StreamWriter kmlfile, List<Coordinate> LCOORDS, string NAME, string COLORLINE, int WIDTH, int EPSGPROJETO)
        {
            //LINE BEGIN
            kmlfile.WriteLine("<Placemark id =\"" + NAME + "\">");
            // Here the visible name repeats NAME; COLORLINE is written verbatim, so it must
            // already be in KML's aabbggrr hex form.
            kmlfile.WriteLine("<name> " + NAME + " </name>");
            kmlfile.WriteLine("<Style>");
            kmlfile.WriteLine("<LineStyle>");
            kmlfile.WriteLine("<color> " + COLORLINE + " </color>");
            kmlfile.WriteLine("<width> " + WIDTH.ToString("0") + " </width>");
            kmlfile.WriteLine("</LineStyle>");
            kmlfile.WriteLine("</Style>");
            kmlfile.WriteLine("<LineString>");

            //WALK COORDS
            List<Coordinate> LP = CS_Convertion.Reproject(LCOORDS, EPSGPROJETO, 4326);
            // Same lon,lat,0 formatting as AE_KML_TEXT, with one space-separated tuple per vertex
            // in list order.
            string SCOORDS = "<coordinates> ";
            foreach (var item in LP)
            {
                SCOORDS = SCOORDS + item[0].ToString("0.0000000000000", INVARIANT) + "," + item[1].ToString("0.0000000000000", INVARIANT) + ",0 ";
            }
            SCOORDS = SCOORDS + " </coordinates>";
            kmlfile.WriteLine(SCOORDS);

            //LINE END
            kmlfile.WriteLine("</LineString>");
            kmlfile.WriteLine("</Placemark>");
        }
        //AE_KML_LINE

        public static void AE_KML_POLYGON(StreamWriter kmlfile, List<Coordinate> LCOORDS, string NAME, string COLORLINE, string COLORFILL, int WIDTH, int EPSGPROJETO)
        {
            //POLYGON BEGIN
            kmlfile.WriteLine("<Placemark id =\"" + NAME + "\">");
            // The same COLORLINE styles both outline and area; COLORFILL goes into fill, where KML
            // takes 1 to fill and 0 for outline only.
            kmlfile.WriteLine("<name> " + NAME + " </name>");
            kmlfile.WriteLine("<Style>");
            kmlfile.WriteLine("<LineStyle>");
            kmlfile.WriteLine("<color> " + COLORLINE + " </color>");
            kmlfile.WriteLine("<width> " + WIDTH.ToString("0") + " </width>");
            kmlfile.WriteLine("</LineStyle>");
            kmlfile.WriteLine("<PolyStyle>");
            kmlfile.WriteLine("<color> " + COLORLINE + " </color>");
            kmlfile.WriteLine("<width> " + WIDTH.ToString("0") + " </width>");
            kmlfile.WriteLine("<fill> " + COLORFILL + " </fill>");
            kmlfile.WriteLine("</PolyStyle>");
            kmlfile.WriteLine("</Style>");
            kmlfile.WriteLine("<Polygon>");
            // Only an outer ring is written, so the polygon cannot carry holes.
            kmlfile.WriteLine("<outerBoundaryIs>");
            kmlfile.WriteLine("<LinearRing>");

            //WALK COORDS
            List<Coordinate> LP = CS_Convertion.Reproject(LCOORDS, EPSGPROJETO, 4326);
            // Vertices are written as given with no closing vertex appended; KML expects a ring's
            // last tuple to repeat its first, so a closed ring must come from the caller.
            string SCOORDS = "<coordinates> ";
            foreach (var item in LP)
            {
                SCOORDS = SCOORDS + item[0].ToString("0.0000000000000", INVARIANT) + "," + item[1].ToString("0.0000000000000", INVARIANT) + ",0 ";
            }
            SCOORDS = SCOORDS + " </coordinates>";
            kmlfile.WriteLine(SCOORDS);

            //POLYGON END
            kmlfile.WriteLine("</LinearRing>");
            kmlfile.WriteLine("</outerBoundaryIs>");
            kmlfile.WriteLine("</Polygon>");
            kmlfile.WriteLine("</Placemark>");
        }//AE_KML_POLYGON
    }
}

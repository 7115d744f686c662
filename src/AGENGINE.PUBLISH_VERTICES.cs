/*
 * Publishes polygons, lines and points as a single HTML page that draws them on a Google Maps
 * satellite view. It uploads that page to S3-compatible storage, then opens the resulting link and
 * copies it to the clipboard. AE_MAPS_PUBLISH can first thin vertices with AGE_MINIMIZE_VERTICES,
 * reprojects every geometry to EPSG:4326 and groups polygons and lines by color. Names and colors
 * are escaped through JsIdentificador and JsTexto before they go into the script, and UploadS3
 * runs only after the writer has closed the file. The other helpers work on coordinate lists:
 * InterpolateXY resamples through Interpolate and FitMatrix, and the rest select covering
 * polygons, densify edges, drop nearly collinear vertices or run Douglas-Peucker simplification.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using Tecgraf.GeoAPI;
using Tecgraf.Utils;
using NetTopologySuite.Simplify;

namespace AGE
{
    public partial class AGENGINE
    {
        #region Functions

        /// <summary>
        /// The coordinate, name and color lists are parallel and matched by index. Each names list
        /// must have at least as many entries as its coordinate list, and each coordinate and names
        /// list must have at least as many entries as its colors list, or indexing throws. Returns
        /// false without writing anything when all three coordinate lists are empty. Returns true
        /// after the page is uploaded, opened and copied.
        /// </summary>
        public static bool AE_MAPS_PUBLISH(List<List<Coordinate>> LCOORDS_POL, List<List<Coordinate>> LCOORDS_LIN, List<Coordinate> LCOORDS_PTO, List<string> LNOMES_POL, List<string> LNOMES_LIN, List<string> LNOMES_PTO, List<string> LCORES_POL, List<string> LCORES_LIN, List<string> LCORES_PTO, int EPSGPROJETO, bool SIMPLIFICAR)
        {
            #region Simplificação dos Vértices

            // New lists are built so the caller's list objects are not changed. Each names list is
            // cut to its coordinate count: extra names are dropped, and too few names throw
            // ArgumentOutOfRangeException.
            List<List<Coordinate>> LTEMP = new List<List<Coordinate>>();
            List<string> LTEMPS = new List<string>();
            int cont = 0;

            foreach (List<Coordinate> L in LCOORDS_POL)
            {
                // With SIMPLIFICAR set, each polygon ring is passed through AGE_MINIMIZE_VERTICES
                // on its own. Otherwise the caller's ring object is reused as it is.
                if (SIMPLIFICAR)
                    LTEMP.Add(AGE_MINIMIZE_VERTICES(L));
                else
                    LTEMP.Add(L);

                LTEMPS.Add(LNOMES_POL[cont]);
                cont += 1;
            }
            LCOORDS_POL = LTEMP;
            LNOMES_POL = LTEMPS;

            LTEMP = new List<List<Coordinate>>();
            LTEMPS = new List<string>();
            cont = 0;

            foreach (List<Coordinate> L in LCOORDS_LIN)
            {
                if (SIMPLIFICAR)
                    LTEMP.Add(AGE_MINIMIZE_VERTICES(L));
                else
                    LTEMP.Add(L);

                LTEMPS.Add(LNOMES_LIN[cont]);
                cont += 1;
            }
            LCOORDS_LIN = LTEMP;
            LNOMES_LIN = LTEMPS;

            List<Coordinate> LTEMP2 = new List<Coordinate>();
            LTEMPS = new List<string>();
            cont = 0;

            // Points are never simplified. They are only copied so that the names list lines up
            // with them.
            foreach (Coordinate Cd in LCOORDS_PTO)
            {
                LTEMP2.Add(Cd);
                LTEMPS.Add(LNOMES_PTO[cont]);
                cont += 1;
            }
            LCOORDS_PTO = LTEMP2;
            LNOMES_PTO = LTEMPS;

            #endregion

            // If nothing is left to draw, no temp file is created and the method returns false.
            if (LCOORDS_POL.Count > 0 || LCOORDS_LIN.Count > 0 || LCOORDS_PTO.Count > 0)
            {
                // The random GUID names the temp file, and the same file name becomes the last
                // part of the storage key, so each publish gets its own link.
                string Guid = System.Guid.NewGuid().ToString();
                FileStream fs = new FileStream(System.IO.Path.GetTempPath() + Guid + ".htm", FileMode.Create);
                List<Coordinate> LT = new List<Coordinate>();
                string lat = "";
                string lng = "";


                // The map center is the first vertex of the first polygon, otherwise of the first
                // line, otherwise the first point. Twelve decimals are written, and commas become
                // dots because JavaScript needs a dot separator while the current culture may use
                // a comma. For example, -47.5 in a comma culture gives "-47,500000000000", which
                // becomes "-47.500000000000".
                if (LCOORDS_POL.Count > 0)
                {
                    // The whole first ring is reprojected to EPSG:4326 even though only its first
                    // vertex is used. X becomes the longitude and Y the latitude.
                    LT = CS_Convertion.Reproject(LCOORDS_POL[0], EPSGPROJETO, 4326);
                    lng = LT[0].X.ToString("0.000000000000").Replace(",", ".");
                    lat = LT[0].Y.ToString("0.000000000000").Replace(",", ".");
                }
                else if (LCOORDS_LIN.Count > 0)
                {
                    LT = CS_Convertion.Reproject(LCOORDS_LIN[0], EPSGPROJETO, 4326);
                    lng = LT[0].X.ToString("0.000000000000").Replace(",", ".");
                    lat = LT[0].Y.ToString("0.000000000000").Replace(",", ".");
                }
                else if (LCOORDS_PTO.Count > 0)
                {
                    // All points are reprojected together here. Only the first result is used for
                    // the center.
                    LT = CS_Convertion.Reproject(LCOORDS_PTO, EPSGPROJETO, 4326);
                    lng = LT[0].X.ToString("0.000000000000").Replace(",", ".");
                    lat = LT[0].Y.ToString("0.000000000000").Replace(",", ".");
                }

                // Disposing the writer also closes the FileStream, so the file is complete and
                // released before UploadS3 reads it later.
                using (StreamWriter str = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {

                    str.WriteLine("<!DOCTYPE html>");
                    str.WriteLine("<html>");
                    str.WriteLine("  <head>");
                    str.WriteLine("    <meta name=\"viewport\" content=\"initial-scale=1.0, user-scalable=no\">");
                    str.WriteLine("    <meta charset=\"utf-8\">");
                    str.WriteLine("    <title>AgroCAD Publish to Google Maps</title>");
                    str.WriteLine("    <style>");
                    str.WriteLine("      html, body {");
                    str.WriteLine("        height: 100%;");
                    str.WriteLine("        padding: 0;");
                    str.WriteLine("        margin: 0;");
                    str.WriteLine("        }");
                    str.WriteLine("      #map {");
                    str.WriteLine("       height: 100%;");
                    str.WriteLine("       width: 100%;");
                    str.WriteLine("       overflow: hidden;");
                    str.WriteLine("       float: left;");
                    str.WriteLine("       border: thin solid #333;");
                    str.WriteLine("       }");
                    str.WriteLine("    </style>");
                    str.WriteLine("  </head>");
                    str.WriteLine("  <body>");
                    str.WriteLine("    <div id=\"map\"></div>");
                    str.WriteLine("    <script>");
                    str.WriteLine("      function initMap() {");
                    str.WriteLine("        const map = new google.maps.Map(document.getElementById(\"map\"), {");
                    str.WriteLine("          zoom: 15,");
                    str.WriteLine("          mapTypeId: 'satellite',");
                    // The same lat and lng strings are written again into the "Mapeamento" button
                    // handler, so both places return to this starting view.
                    str.WriteLine("          center: { lat: " + lat + ", lng: " + lng + " },");
                    str.WriteLine("        });");
                    str.WriteLine("        const options = {");
                    str.WriteLine("          enableHighAccuracy: true,");
                    str.WriteLine("          timeout: 20000,");
                    str.WriteLine("          maximumAge: 600000");
                    str.WriteLine("        };");
                    // The style function colors each data-layer feature from its 'color' property.
                    // That property is set on every map.data.add call below, for fill and stroke
                    // alike.
                    str.WriteLine("map.data.setStyle(function(feature) {");
                    str.WriteLine("var color = feature.getProperty('color');");
                    str.WriteLine("return ({");
                    str.WriteLine("fillColor: color,");
                    str.WriteLine("strokeColor: color,");
                    str.WriteLine("strokeWeight: 1");
                    str.WriteLine("});");
                    str.WriteLine("});");


                    // Polygons are grouped by color string, in order of first appearance. For
                    // example, colors [red, blue, red] give group red with rings 0 and 2 and group
                    // blue with ring 1. Each group is emitted as one Data.Polygon whose rings are
                    // the members.
                    List<string> LCORESIMPLETOVERIFICAR = new List<string>();
                    List<List<List<Coordinate>>> LCORDESIMPLE = new List<List<List<Coordinate>>>();
                    List<List<string>> LNOMESIMPLE = new List<List<string>>();

                    for (int i = 0; i < LCORES_POL.Count; i++)
                    {
                        if (!LCORESIMPLETOVERIFICAR.Contains(LCORES_POL[i]))
                        {
                            LCORESIMPLETOVERIFICAR.Add(LCORES_POL[i]);
                            LCORDESIMPLE.Add(new List<List<Coordinate>>() { LCOORDS_POL[i] });
                            LNOMESIMPLE.Add(new List<string>() { LNOMES_POL[i] });

                        }
                        else
                        {
                            // IndexOf finds the group index because the color, ring and name lists
                            // grow in step.
                            int igual = LCORESIMPLETOVERIFICAR.IndexOf(LCORES_POL[i]);
                            LCORDESIMPLE[igual].Add(LCOORDS_POL[i]);
                            LNOMESIMPLE[igual].Add(LNOMES_POL[i]);
                        }
                    }

                    //Reprojeta os Poligonos antes de escrever o arquivo //
                    for (int j = 0; j < LCORDESIMPLE.Count; j++)
                    {
                        for (int k = 0; k < LCORDESIMPLE[j].Count; k++)
                        {
                            // Each ring is reprojected and written as a const array of {lat, lng}
                            // literals, with Y as the latitude and X as the longitude.
                            List<Coordinate> LTEMP3 = CS_Convertion.Reproject(LCORDESIMPLE[j][k], EPSGPROJETO, 4326);

                            // Rings are declared with const, so every polygon and line name must
                            // still be distinct after JsIdentificador. The same call is repeated
                            // in the ring list below, so the reference matches the declaration.
                            str.WriteLine("        const " + JsIdentificador(LNOMESIMPLE[j][k]) + " = [");
                            foreach (Coordinate C in LTEMP3)
                            {
                                str.WriteLine("          { lat: " + C.Y.ToString("0.000000000000").Replace(",", ".") + ", lng: " + C.X.ToString("0.000000000000").Replace(",", ".") + " },");
                            }
                            str.WriteLine("        ];");
                        }

                        str.WriteLine("        map.data.add({geometry: new google.maps.Data.Polygon([");
                        foreach (string STR in LNOMESIMPLE[j])
                        {
                            str.WriteLine("                        " + JsIdentificador(STR) + ",");
                        }
                        str.WriteLine("        ]),");
                        str.WriteLine("properties: {color: '" + JsTexto(LCORESIMPLETOVERIFICAR[j]) + "' }");
                        str.WriteLine("                            });");
                    }



                    // The color list is reset and the same grouping runs for lines. Each color
                    // group becomes one Data.MultiLineString built from its arrays.
                    LCORESIMPLETOVERIFICAR = new List<string>();
                    List<List<List<Coordinate>>> LCORDESIMPLE2 = new List<List<List<Coordinate>>>();
                    List<List<string>> LNOMESIMPLE2 = new List<List<string>>();

                    for (int i = 0; i < LCORES_LIN.Count; i++)
                    {
                        if (!LCORESIMPLETOVERIFICAR.Contains(LCORES_LIN[i]))
                        {
                            LCORESIMPLETOVERIFICAR.Add(LCORES_LIN[i]);
                            LCORDESIMPLE2.Add(new List<List<Coordinate>>() { LCOORDS_LIN[i] });
                            LNOMESIMPLE2.Add(new List<string>() { LNOMES_LIN[i] });

                        }
                        else
                        {
                            int igual = LCORESIMPLETOVERIFICAR.IndexOf(LCORES_LIN[i]);
                            LCORDESIMPLE2[igual].Add(LCOORDS_LIN[i]);
                            LNOMESIMPLE2[igual].Add(LNOMES_LIN[i]);
                        }
                    }

                    //Reprojeta as Linhas antes de escrever o arquivo //
                    for (int j = 0; j < LCORDESIMPLE2.Count; j++)
                    {
                        for (int k = 0; k < LCORDESIMPLE2[j].Count; k++)
                        {
                            List<Coordinate> LTEMP3 = CS_Convertion.Reproject(LCORDESIMPLE2[j][k], EPSGPROJETO, 4326);

                            str.WriteLine("        const " + JsIdentificador(LNOMESIMPLE2[j][k]) + " = [");
                            foreach (Coordinate C in LTEMP3)
                            {
                                str.WriteLine("          { lat: " + C.Y.ToString("0.000000000000").Replace(",", ".") + ", lng: " + C.X.ToString("0.000000000000").Replace(",", ".") + " },");
                            }
                            str.WriteLine("        ];");
                        }

                        str.WriteLine("        map.data.add({geometry: new google.maps.Data.MultiLineString([");
                        foreach (string STR in LNOMESIMPLE2[j])
                        {
                            str.WriteLine("                        " + JsIdentificador(STR) + ",");
                        }
                        str.WriteLine("        ]),");
                        str.WriteLine("properties: {color: '" + JsTexto(LCORESIMPLETOVERIFICAR[j]) + "' }");
                        str.WriteLine("                            });");
                    }

                    // The loop index l matches each reprojected point to its name and color. This
                    // assumes Reproject returns one coordinate for each input, in the same order.
                    if (LCOORDS_PTO.Count > 0)
                    {
                        var GRUPOS_X = CS_Convertion.Reproject(LCOORDS_PTO, EPSGPROJETO, 4326);

                        for (int l = 0; l < GRUPOS_X.Count; l++)
                        {
                            Coordinate C = GRUPOS_X[l];
                            string Nome = JsIdentificador(LNOMES_PTO[l]);

                            // Markers are declared with var, so a repeated point name only
                            // redeclares the variable instead of causing the error a repeated
                            // const would.
                            str.WriteLine("var " + Nome + " = new google.maps.Marker({");
                            str.WriteLine("  position: { lat: " + C.Y.ToString("0.000000000000").Replace(",", ".") + ", lng: " + C.X.ToString("0.000000000000").Replace(",", ".") + " } ,");
                            str.WriteLine("  map: map,");
                            // The click listener below reads this url property and navigates the
                            // page to it when the marker is clicked.
                            str.WriteLine("  url: 'https://www.company.example',");
                            str.WriteLine("  icon: {");
                            str.WriteLine("    url: \"https://www.company.example/wp-content/uploads/2022/09/LOGOINDICADOR.png\",");
                            str.WriteLine("    labelOrigin: new google.maps.Point(16, -10),");
                            // The point's color is written into the icon object as a double-quoted
                            // string and escaped by JsTexto.
                            str.WriteLine("    color: \"" + JsTexto(LCORES_PTO[l]) + "\",");
                            // These lines are emitted as JavaScript comments, so they have no
                            // effect in the page.
                            str.WriteLine("  //  size: new google.maps.Size(64,64),");
                            str.WriteLine("  //  anchor: new google.maps.Point(16,32)");
                            str.WriteLine("  //fillColor: '#00FF00',");
                            str.WriteLine("  //fillOpacity: 1.0,");
                            str.WriteLine("  //strokeColor: '#000000',");
                            str.WriteLine("  //strokeWeight: 1,");
                            str.WriteLine("  //scale: 0.1,");
                            str.WriteLine("  anchor: new google.maps.Point(16, 16),");
                            str.WriteLine("  },");
                            str.WriteLine("  label: {");
                            str.WriteLine("    color: \"#FFFF00\",");
                            str.WriteLine("    fontWeight: \"bold\"");
                            str.WriteLine("  }");
                            str.WriteLine("});");
                            str.WriteLine("google.maps.event.addListener(" + Nome + ", 'click', function()");
                            str.WriteLine("{");
                            str.WriteLine("window.location.href = " + Nome + ".url;");
                            str.WriteLine("});");


                        }
                    }

                    // POSICAO starts at the map center. It is moved by the "Posição Atual" button
                    // and by the periodic posicao timer.
                    str.WriteLine("      var POSICAO = new google.maps.Marker({");
                    str.WriteLine("      position: map.getCenter(),");
                    str.WriteLine("      map,");
                    str.WriteLine("      title: \"Sua Localização\",");
                    str.WriteLine("      });");

                    // infoWindow is assigned without a declaration, so in this non-module script
                    // it becomes a global. posicao and handleLocationError can reach it that way.
                    str.WriteLine("      infoWindow = new google.maps.InfoWindow();");
                    str.WriteLine("        const locationButton = document.createElement(\"button\");");
                    str.WriteLine("        locationButton.textContent = \"Posição Atual\";");
                    str.WriteLine("        locationButton.classList.add(\"custom-map-control-button\");");
                     str.WriteLine("        locationButton.style.width = '150px';" );
                    str.WriteLine("        locationButton.style.height = '40px';" );
                        str.WriteLine("        locationButton.style.background = 'green';" );
                    str.WriteLine("        locationButton.style.color = 'yellow';" );
                    str.WriteLine("        locationButton.style.fontSize = '18px';" );

                    str.WriteLine("        map.controls[google.maps.ControlPosition.LEFT_BOTTOM].push(locationButton);");
                    // On success, the button moves POSICAO to the device position and recenters
                    // the map. On failure, or when geolocation is missing, handleLocationError
                    // shows a message at the current center. The options object comes from
                    // initMap's scope.
                    str.WriteLine("        locationButton.addEventListener(\"click\", () => {");
                    str.WriteLine("          if (navigator.geolocation) {");
                    str.WriteLine("            navigator.geolocation.getCurrentPosition(");
                    str.WriteLine("             (position) => {");
                    str.WriteLine("                const pos = {");
                    str.WriteLine("                  lat: position.coords.latitude,");
                    str.WriteLine("                  lng: position.coords.longitude,");
                    str.WriteLine("                };");
                    str.WriteLine("                POSICAO.setPosition(pos);");
                    str.WriteLine("                map.setCenter(pos);");
                    str.WriteLine("              },");
                    str.WriteLine("              () => {");
                    str.WriteLine("                handleLocationError(true, infoWindow, map.getCenter(), map);");
                    str.WriteLine("              }, options");
                    str.WriteLine("            );");
                    str.WriteLine("          } else {");
                    str.WriteLine("            handleLocationError(false, infoWindow, map.getCenter(), map);");
                    str.WriteLine("          }");
                    str.WriteLine("        });");

                    str.WriteLine("        const originButton = document.createElement(\"button\");");
                    str.WriteLine("        originButton.textContent = \"Mapeamento\";");
                    str.WriteLine("        originButton.classList.add(\"custom-map-control-button\");");
                    str.WriteLine("        originButton.style.width = '150px';" );
                    str.WriteLine("        originButton.style.height = '40px';" );
                    str.WriteLine("        originButton.style.background = 'green';" );
                    str.WriteLine("        originButton.style.color = 'yellow';" );
                    str.WriteLine("        originButton.style.fontSize = '18px';" );

                    str.WriteLine("        map.controls[google.maps.ControlPosition.LEFT_BOTTOM].push(originButton);");
                    str.WriteLine("          originButton.addEventListener(\"click\", () => {");
                    // origem is also assigned without a declaration. The button recenters the map
                    // on the same starting coordinates used for the initial center.
                    str.WriteLine("          origem = { lat: " + lat + ", lng: " + lng + " };");
                    str.WriteLine("          map.setCenter(origem);");
                    str.WriteLine("        });");

                    // Every 5000 ms posicao moves the marker to the latest position without
                    // recentering. That lets the user pan freely between updates.
                    str.WriteLine("        setInterval(function(){ posicao(map, POSICAO); }, 5000);");
                    str.WriteLine("      }");

                    str.WriteLine("      function handleLocationError(browserHasGeolocation, infoWindow, pos, map) {");
                    str.WriteLine("        infoWindow.setPosition(pos);");
                    str.WriteLine("        infoWindow.setContent(");
                    str.WriteLine("          browserHasGeolocation");
                    str.WriteLine("            ? \"Erro: Não foi possível obter a sua localização.\"");
                    str.WriteLine("            : \"Erro: Seu browser não suporta geolocalização.\"");
                    str.WriteLine("        );");
                    str.WriteLine("        infoWindow.open(map);");
                    str.WriteLine("      }");

                    // posicao runs outside initMap, so it declares its own options object with the
                    // same values.
                    str.WriteLine("      function posicao(map, POSICAO)");
                    str.WriteLine("       {");
                    str.WriteLine("        const options = {");
                    str.WriteLine("          enableHighAccuracy: true,");
                    str.WriteLine("          timeout: 20000,");
                    str.WriteLine("          maximumAge: 600000");
                    str.WriteLine("        };");
                    str.WriteLine("         if (navigator.geolocation)");
                    str.WriteLine("           {");
                    str.WriteLine("             navigator.geolocation.getCurrentPosition(");
                    str.WriteLine("             (position) => {");
                    str.WriteLine("               var pos = {");
                    str.WriteLine("                 lat: position.coords.latitude,");
                    str.WriteLine("                 lng: position.coords.longitude,");
                    str.WriteLine("               };");
                    str.WriteLine("               POSICAO.setPosition(pos);");
                    str.WriteLine("            },");
                    str.WriteLine("            () => {");
                    str.WriteLine("              handleLocationError(true, infoWindow, map.getCenter(), map);");
                    str.WriteLine("            }, options");
                    str.WriteLine("          );");
                    str.WriteLine("        }");
                    str.WriteLine("        else");
                    str.WriteLine("        {");
                    str.WriteLine("          handleLocationError(false, infoWindow, map.getCenter(), map);");
                    str.WriteLine("        }");
                    str.WriteLine("      }");
                    // The API script below is loaded asynchronously and calls initMap by name once
                    // it is ready. initMap is therefore placed on window before that script tag.
                    str.WriteLine("      window.initMap = initMap;");
                    str.WriteLine("    </script>");
                    str.WriteLine("    <script async");
                    str.WriteLine("    src=\"https://maps.googleapis.com/maps/api/js?key=YOUR_GOOGLE_MAPS_API_KEY&callback=initMap\">");
                    str.WriteLine("    </script>");
                    str.WriteLine("  </body>");
                    str.WriteLine("</html>");
                }

                // The upload runs only after the using block has closed the file. The returned
                // link is opened and copied to the clipboard; Clipboard.SetText needs to run on an
                // STA thread.
                string LINKFINAL = UploadS3(Path.GetTempPath() + Guid + ".htm");

                TecgrafIO.OpenURL(LINKFINAL);
                System.Windows.Forms.Clipboard.SetText(LINKFINAL);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Turns a name into a JavaScript identifier. Every character that is not a letter, digit,
        /// '_' or '$' becomes '_'. A leading '_' is added when the result is empty or starts with a
        /// digit. For example, "Talhão 3-A" becomes "Talhão_3_A", "12" becomes "_12" and null
        /// becomes "_". Different names can map to the same identifier, as "a-b" and "a b" both
        /// give "a_b".
        /// </summary>
        private static string JsIdentificador(string nome)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char ch in nome ?? "")
                sb.Append(char.IsLetterOrDigit(ch) || ch == '_' || ch == '$' ? ch : '_');
            if (sb.Length == 0 || char.IsDigit(sb[0])) { sb.Insert(0, '_'); }
            return sb.ToString();
        }

        private static string JsTexto(string valor)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char ch in valor ?? "")
            {
                if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || " #.,()%-".IndexOf(ch) >= 0)
                    sb.Append(ch);
                else
                    sb.Append("\\u").Append(((int)ch).ToString("x4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uploads the file with a public-read ACL, so the returned link opens without credentials.
        /// Path-style addressing puts the bucket in the path, and the returned URL is built as
        /// service URL, then bucket, then key. The key is a fixed folder prefix plus the local file
        /// name.
        /// </summary>
        public static string UploadS3(string localFile)
        {
            // AGE_GETKEY is asked for the service URL, with the default given as the second
            // argument.
            string S3URL = AGE_GETKEY("SRV_01", "https://s3.amazonaws.com");
            var s3Client = new Amazon.S3.AmazonS3Client("YOUR_AWS_ACCESS_KEY_ID", "YOUR_AWS_SECRET_ACCESS_KEY", new Amazon.S3.AmazonS3Config { ServiceURL = S3URL, AuthenticationRegion = "us-east-1", ForcePathStyle = true });

            FileInfo f = new FileInfo(localFile);
            string key = "AG_UPLOADS/" + f.Name;

            Amazon.S3.Model.PutObjectRequest request = new Amazon.S3.Model.PutObjectRequest
            {
                CannedACL = Amazon.S3.S3CannedACL.PublicRead,
                InputStream = f.OpenRead(),
                BucketName = "resources.company.example",
                Key = key
            };

            s3Client.PutObject(request);

            return S3URL + "/resources.company.example/" + key;
        }

        /// <summary>
        /// Resamples a polyline to count points spaced evenly along its cumulative chord length. It
        /// fits a spline of x and of y against that distance. Requires count of at least 2, at
        /// least two points, and distinct consecutive points, since FitMatrix divides by each
        /// distance step. For example, xs {0,3,3} and ys {0,0,4} give chord distances {0,3,7}. With
        /// count 3 the spacing is 3.5 and the targets are {0,3.5,7}.
        /// </summary>
        public static (double[] xs, double[] ys) InterpolateXY(double[] xs, double[] ys, int count)
        {
            if (xs == null || ys == null || xs.Length != ys.Length)
            {
                throw new ArgumentException("xs and ys must have same length");
            }

            //calculate chord dinstance
            int n = xs.Length;
            // chordDist[0] stays 0, so each entry is the path length from the first point up to
            // that point.
            double[] chordDist = new double[n];
            for (int i = 1; i < n; i++)
            {
                var x = xs[i] - xs[i - 1];
                var y = ys[i] - ys[i - 1];
                var d = Math.Sqrt(y * y + x * x);
                chordDist[i] = chordDist[i - 1] + d;
            }

            //interpolate distances
            double meanDistance = chordDist.Last() / (count - 1);
            // Targets run from 0 to the total length. The first and last samples land on the
            // original end points, up to rounding.
            var interpDistances = Enumerable.Range(0, count).Select(x => x * meanDistance).ToArray();

            //interpolate x and y
            var newxs = Interpolate(chordDist, xs, interpDistances);
            var newys = Interpolate(chordDist, ys, interpDistances);

            return (newxs, newys);
        }

        /// <summary>
        /// For each target, finds its segment, maps it to t in [0,1] and evaluates the cubic
        /// segment using the slope terms from FitMatrix. xOrig must be increasing.
        /// </summary>
        private static double[] Interpolate(double[] xOrig, double[] yOrig, double[] xInterp)
        {
            var (a, b) = FitMatrix(xOrig, yOrig);

            double[] yInterp = new double[xInterp.Length];
            for (int i = 0; i < yInterp.Length; i++)
            {
                //find the x index just before xInterp[i]  
                int j = 0;
                // The search stops at Length - 2 so that j + 1 is always valid. Targets beyond the
                // last knot fall in the final segment and are extrapolated from it.
                for (; j < xOrig.Length - 2; j++)
                {
                    if (xInterp[i] <= xOrig[j + 1])
                    {
                        break;
                    }
                }

                var t = (xInterp[i] - xOrig[j]) / (xOrig[j + 1] - xOrig[j]);
                // The t(1-t) term is zero at t = 0 and t = 1, so the curve passes exactly through
                // every original point. With a and b both zero, this becomes linear interpolation.
                var y = (1 - t) * yOrig[j] + t * yOrig[j + 1] + t * (1 - t) * (a[j] * (1 - t) + b[j] * t);
                yInterp[i] = y;
            }
            return yInterp;
        }

        /// <summary>
        /// Solves for the slope k at each knot of a cubic spline through (x, y), then turns the
        /// slopes into per-segment coefficients a and b for Interpolate. The first and last rows
        /// encode 2k0 + k1 = 3Δy/Δx and its mirror, which set the second derivative to zero at both
        /// ends. Needs at least two points with strictly increasing x.
        /// </summary>
        private static (double[] a, double[] b) FitMatrix(double[] x, double[] y)
        {
            int n = x.Length;
            var a = new double[n - 1];
            var b = new double[n - 1];
            var r = new double[n];
            var A = new double[n];
            var B = new double[n];
            var C = new double[n];

            var dx1 = x[1] - x[0];
            // A[0] and C[n-1] are never set and stay 0. The matrix is tridiagonal, with those two
            // off-diagonal corners empty.
            C[0] = 1.0f / dx1;
            B[0] = 2.0f * C[0];
            r[0] = 3 * (y[1] - y[0]) / (dx1 * dx1);

            for (int i = 1; i < n - 1; i++)
            {
                var dx = x[i] - x[i - 1];
                var dx1_ = x[i + 1] - x[i];

                A[i] = 1.0f / dx;
                C[i] = 1.0f / dx1_;
                B[i] = 2.0f * (A[i] + C[i]);

                var dy = y[i] - y[i - 1];
                var dy1 = y[i + 1] - y[i];
                r[i] = 3 * (dy / (dx * dx) + dy1 / (dx1_ * dx1_));
            }

            var dx_ = x[n - 1] - x[n - 2];
            var dy_ = y[n - 1] - y[n - 2];
            A[n - 1] = 1.0f / dx_;
            B[n - 1] = 2.0f * A[n - 1];
            r[n - 1] = 3 * (dy_ / (dx_ * dx_));

            // Solves Ax=b with the Thomas algorithm (from Wikipedia)
            var cPrime = new double[n];
            // Forward sweep of the Thomas algorithm. cPrime[n-1] comes out 0 because C[n-1] is 0.
            cPrime[0] = C[0] / B[0];
            for (int i = 1; i < n; i++)
            {
                cPrime[i] = C[i] / (B[i] - cPrime[i - 1] * A[i]);
            }

            var dPrime = new double[n];
            dPrime[0] = r[0] / B[0];
            for (int i = 1; i < n; i++)
            {
                dPrime[i] = (r[i] - dPrime[i - 1] * A[i]) / (B[i] - cPrime[i - 1] * A[i]);
            }

            var k = new double[n];
            k[n - 1] = dPrime[n - 1];

            // Back substitution, running from the last slope to the first.
            for (int i = n - 2; i >= 0; i--)
            {
                k[i] = dPrime[i] - cPrime[i] * k[i + 1];
            }

            for (int i = 1; i < n; i++)
            {
                var dx = x[i] - x[i - 1];
                var dy = y[i] - y[i - 1];
                // These coefficients make the segment's derivative equal k[i-1] at its start and
                // k[i] at its end, which is what the t(1-t) term in Interpolate relies on.
                a[i - 1] = k[i - 1] * dx - dy;
                b[i - 1] = -k[i] * dx + dy;
            }

            return (a, b);
        }

        /// <summary>
        /// Among the rings for which AGE_CHECK accepts the point, returns the index and ring with
        /// the smallest planar area. The strict comparison keeps the first ring when areas tie. If
        /// no ring matches, the result is (-1, empty list). Each ring must be closed, because
        /// NetTopologySuite requires a LinearRing to be closed.
        /// </summary>
        public static (int, List<Coordinate>) AGE_SELECT_COVERED(List<List<Coordinate>> LCOVEREDS, Coordinate PT)
        {
            List<Coordinate> LPOLSELECIONADO = new List<Coordinate>();
            int numerador = 0;
            int indicePos = -1;

            double AreaMenor = double.MaxValue;
            foreach (List<Coordinate> L in LCOVEREDS)
            {
                if (AGE_CHECK(L, new List<Coordinate>() { PT }, 0.0, 0.0, true, false))
                {
                    var area = (new Polygon(new LinearRing(L.ToArray()))).Area;
                    if (area < AreaMenor)
                    {
                        AreaMenor = area;
                        LPOLSELECIONADO = L;
                        indicePos = numerador;
                    }
                }
                numerador += 1;
            }
            return (indicePos, LPOLSELECIONADO);
        }

        /// <summary>
        /// Returns true when the polygon and the line share any point. Any Contains or Touches case
        /// also intersects, so the result equals Intersects alone, and partial overlap counts.
        /// OBJECT needs at least two points to form a LineString.
        /// </summary>
        public static bool AGE_COVERED_CONTAINS(List<Coordinate> COVERED, List<Coordinate> OBJECT)
        {
            //Devolve Booleano se FI esta contido em (COVERED)
            bool final = false;
            Polygon A = new Polygon(new LinearRing(COVERED.ToArray()));
            LineString B = new LineString(OBJECT.ToArray());
            if (A.Contains(B) || A.Touches(B) || A.Intersects(B)) { final = true; }
            return final;
        }

        /// <summary>
        /// Densifies the edges of a vertex list, including the closing edge back to the first
        /// vertex. An edge no longer than espMax yields only its start vertex. A longer edge is
        /// split into ceil(dist / espMax) equal parts, each placed from the start vertex at angle
        /// and distance through PolarPoints. For example, dist 30 and espMax 10 give 3 parts of 10,
        /// at 0, 10 and 20; the end vertex comes from the next edge. Any exception yields an empty
        /// list.
        /// </summary>
        public static List<Coordinate> AGE_CONTROL_SPACES(List<Coordinate> LWP, double espMin, double espMax)
        {
            List<Coordinate> lista = new List<Coordinate>();
            try
            {
                var qtdeLinhas = LWP.Count;
                double espaco = 0;
                int qtdeSub = 0;

                var C1 = new Coordinate();
                var C2 = new Coordinate();
                Coordinate p = new Coordinate();

                for (int i = 1; i <= qtdeLinhas; i++)
                {
                    bool chkqtdeLw = true;

                    //optem os Pontos//
                    C1 = LWP[i - 1];
                    if (i != qtdeLinhas) { C2 = LWP[i]; }
                    else
                    {
                        C2 = LWP[0];
                        // If the ends are more than 0.1 apart, the list is treated as open.
                        // Instead of a closing edge, a copy of the last vertex is added.
                        if (LWP[0].Distance(LWP.Last()) > 0.1) { chkqtdeLw = false; }
                    }



                    if (chkqtdeLw == true)
                    {
                        //calcular distancias e ângulo entre os pontos//
                        var dist = Math.Sqrt(Math.Pow(C2.X - C1.X, 2) + Math.Pow(C2.Y - C1.Y, 2));
                        var angulo = Math.Atan2((C2.Y - C1.Y), (C2.X - C1.X));


                        if (dist <= espMin) { espaco = dist; }
                        else if (dist <= espMax) { espaco = dist; }
                        else
                        {
                            var qtdePartes = Math.Truncate(dist / espMax);
                            if (dist % espMax > 0) { qtdePartes += 1; }
                            espaco = dist / qtdePartes;
                        }

                        qtdeSub = (int)Math.Truncate((dist / espaco));

                        var n = 0.0;
                        for (int j = 0; j < qtdeSub; j++)
                        {
                            //    calcular ponto a partir polar//
                            p = PolarPoints(C1, angulo, n);

                            //    grava nova coordenada//
                            lista.Add(p);
                            //    atualizar distancia//

                            n = n + espaco;
                        }
                    }
                    else { lista.Add(new Coordinate(LWP.Last().X, LWP.Last().Y)); }
                }

            }
            catch { lista = new List<Coordinate>(); }

            return lista;
        }

        /// <summary>
        /// Keeps the first and last vertex, plus each interior vertex whose included angle with its
        /// original neighbours is below π − π/5000 radians. Nearly straight vertices are dropped.
        /// Each angle is measured against the original neighbours, not the vertices already kept. A
        /// one-point list gives that point twice, and an empty list throws inside the try and
        /// returns an empty list.
        /// </summary>
        public static List<Coordinate> AGE_MINIMIZE_VERTICES(List<Coordinate> LWP)
        {
            var LCOORD = new List<Coordinate>();
            try
            {
                LCOORD.Add(LWP[0]);
                if (LWP.Count > 2)
                {
                    for (int k = 2; k < LWP.Count; k++)
                    {
                        //mantém o vértice se o ângulo for menor que 179,964 graus //
                        if (included_angle(LWP[k - 2], LWP[k - 1], LWP[k]) < Math.PI - Math.PI / 5000) { LCOORD.Add(LWP[k - 1]); }
                    }
                }
                LCOORD.Add(LWP.Last());

            }
            catch { LCOORD = new List<Coordinate>(); }
            return LCOORD;
        }

        /// <summary>
        /// Same as AGE_MINIMIZE_VERTICES, but the threshold is π − π/PREC radians. PREC 5000
        /// matches that method, PREC 180 keeps only vertices sharper than 179 degrees, and PREC 1
        /// keeps no interior vertex.
        /// </summary>
        public static List<Coordinate> AGE_MINIMIZE_VERTICES_PREC(List<Coordinate> LWP, double PREC)
        {
            var LCOORD = new List<Coordinate>();
            try
            {
                LCOORD.Add(LWP[0]);
                if (LWP.Count > 2)
                {
                    for (int k = 2; k < LWP.Count; k++)
                    {
                        //mantém o vértice se o ângulo for menor que 180 - 180 / PREC graus //
                        if (included_angle(LWP[k - 2], LWP[k - 1], LWP[k]) < 180 * (Math.PI / 180) - (180 * (Math.PI / 180)) / PREC) { LCOORD.Add(LWP[k - 1]); }
                    }
                }
                LCOORD.Add(LWP.Last());

            }
            catch { LCOORD = new List<Coordinate>(); }
            return LCOORD;
        }

        /// <summary>
        /// Douglas-Peucker simplification with TOL as the distance tolerance. If the simplifier
        /// throws, the original list is returned. An empty list throws from First() before the try.
        /// </summary>
        public static List<Coordinate> AGE_SIMPLIFY_CURVE(List<Coordinate> LWP, double TOL)
        {
            // LWP2 starts as the same list object as LWP, so the fallback result is the caller's
            // own list.
            var LWP2 = LWP;
            var fechar = false;
            // The curve counts as closed when its ends are within 0.1; the first point is then
            // appended again after simplifying, unless the ends already coincide.
            if (LWP.First().Distance(LWP.Last()) < 0.1) { fechar = true; }
            try
            {
                var simplificador = new DouglasPeuckerLineSimplifier(LWP.ToArray());
                simplificador.DistanceTolerance = TOL;
                LWP2 = (simplificador.Simplify().ToList());
                if (fechar && !LWP2.Last().Equals2D(LWP2.First())) { LWP2.Add(LWP2.First()); }
            }
            catch { LWP2 = LWP; }
            return LWP2;
        }

        #endregion
    }
}

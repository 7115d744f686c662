/*
 * Fills a Word template with a boundary description and measurements, then saves it where the user
 * picks. Segment texts are chained through the @VERTICES token, and area and perimeter come from a
 * polygon of VERTICES. A copy of the template in the temp folder is edited by FindAndReplace, one
 * pair at a time in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NetTopologySuite.Geometries;
using Word = Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;

namespace AGE
{
    public partial class AGENGINE
    {


        public static void AGE_MEMORIAL(List<List<string>> TSEGS, List<NetTopologySuite.Geometries.Coordinate> VERTICES, String TEMPLATE)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "DOCX Files (*.DOCX)|*.DOCX";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.InitialDirectory = @"c:\examplesoft\agrocad\data\";
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {

                string TEXTO = "";
                List<List<string>> SUBST = new List<List<string>>();

                foreach (List<string> SEG in TSEGS)
                {

                    // SEG[0] must hold two names split by '-', so "V1 - V2" gives VIni "V1" and
                    // VCon "V2"; SEG[1] is the distance and the last item is the leading text.
                    string VIni = SEG[0].Split('-')[0].Trim();
                    string VCon = SEG[0].Split('-')[1].Trim();
                    string TRUMO = SEG.Last();
                    string DISTANCIA = SEG[1];

                    // Ending with @VERTICES leaves a token for the next pair to replace, so
                    // segments come out in TSEGS order.
                    TEXTO = TRUMO + " e " + DISTANCIA + " m até o vértice " + VCon + "; @VERTICES";
                    SUBST.Add(new List<string>() { "@VERTICES", TEXTO });




                }


                // Clears the token left by the final segment.
                SUBST.Add(new List<string>() { "@VERTICES", "" });

                // Closes the ring by appending the first vertex to the caller's own list when the
                // ends differ by more than 1e-6, since LinearRing needs a closed sequence.
                if (VERTICES.First().Distance(VERTICES.Last()) > 0.000001)
                {
                    VERTICES.Add(VERTICES.First());
                }


                double AREA_HA = 0;
                double PERIM_M = 0;
                NetTopologySuite.Geometries.Polygon P1 = new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(VERTICES.ToArray()));
                if (P1 != null)
                {
                    // Dividing by 10000 turns square units into hectares when coordinates are in
                    // metres; ToString("0.00") uses the current culture's decimal separator.
                    AREA_HA = P1.Area / 10000;
                    PERIM_M = P1.Length;
                    SUBST.Add(new List<string>() { "@AREAHA", AREA_HA.ToString("0.00") });
                    SUBST.Add(new List<string>() { "@PERIM", PERIM_M.ToString("0.00") });
                    if (System.IO.File.Exists(@"C:\examplesoft\agrocad\config\" + TEMPLATE))
                    {

                        Word::Application wApp = new Word::Application();


                        // Editing a GUID-named copy leaves the template file itself unchanged.
                        string temp = string.Format("{0}.docx", Guid.NewGuid());
                        System.IO.File.Copy(@"C:\examplesoft\agrocad\config\" + TEMPLATE, System.IO.Path.GetTempPath() + temp);


                        if (System.IO.File.Exists(System.IO.Path.GetTempPath() + temp))
                        {
                            

                            Word::Document wDoc;
                            wDoc = wApp.Documents.Open(System.IO.Path.GetTempPath() + temp);


                            // On any failure Word is quit before the exception is rethrown.
                            try
                            {
                                foreach (List<String> R in SUBST)
                                {
                                    FindAndReplace(wApp, R[0], R[1]);

                                }
                                wDoc.SaveAs(saveFileDialog1.FileName);
                            }
                            catch
                            {
                                ((Word::_Application)wApp).Quit();
                                throw;
                            }

                        }
                        }

                    }

                }
            }

        }
}

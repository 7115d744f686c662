/*
 * Loads display colors from an XML config file, reads and writes per-user registry values, and
 * builds elevation contour lines from scattered 3D points. AGE_READ_OPTIONS fills the static RGB_*
 * colors, and AGE_GETKEY and AGE_SETKEY share one registry key under the current user.
 * AGE_CREATE_CONTOURS removes repeated points and thins the rest, triangulates them with the
 * NetTopologySuite Delaunay builder, and cuts each triangle at every multiple of DV using
 * Ponto_na_Cota. It then groups the segments by level and joins them with AGK_JOIN_LINES into
 * CNIVEL records. OLD_AGE_CREATE_CONTOURS follows the same path with its own incremental
 * triangulation in fixed arrays and hands the mesh to extract_isolines for the level cuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Drawing;

using NetTopologySuite.Triangulate;
using NetTopologySuite.Geometries;

using System.Xml;

using AGK_Translation_Loader;

namespace AGE
{
	
	public partial class AGENGINE
	{
        /// <summary>
        /// Parses the config as a stream: an element node remembers its name, and the next text
        /// node is stored if that name is one of the ten color keys. Values are "R,G,B" strings; a
        /// key that is absent keeps "0,0,0", which becomes black.
        /// </summary>
        public static void AGE_READ_OPTIONS()
        {
            XmlTextReader reader = null;

            string c_fields = "0,0,0";
			string c_guidelines = "0,0,0";
			string c_croplines = "0,0,0";
			string c_optimized_guidelines = "0,0,0";
			string c_terraces = "0,0,0";
			string c_covered = "0,0,0";
			string c_contours = "0,0,0";
			string c_field_points = "0,0,0";
			string c_field_lines = "0,0,0";
			string c_field_polygons = "0,0,0";

            try
            {
                reader = new XmlTextReader(@"c:\tecgraf\agengine\config\cfg\default.cfg");
                reader.WhitespaceHandling = WhitespaceHandling.None;

                string strVal = "";
                while (reader.Read())
                {

                    // Errors while reading a single node are swallowed, so the loop moves on to
                    // the next node.
                    try
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                strVal = reader.Name;
                                break;

                            case XmlNodeType.Text:
                                switch (strVal)
                                {
                                    case "COLOR_FIELDS":
                                        c_fields = reader.Value;
                                        break;
                                    case "COLOR_GUIDELINES":
                                        c_guidelines = reader.Value;
										break;
									case "COLOR_CROPLINES":
                                        c_croplines = reader.Value;
										break;
									case "COLOR_OPTIMIZED_GUIDELINES":
                                        c_optimized_guidelines = reader.Value;
										break;
									case "COLOR_TERRACES":
                                        c_terraces = reader.Value;
										break;
									case "COLOR_COVERED":
                                        c_covered = reader.Value;
										break;
									case "COLOR_CONTOURS":
                                        c_contours = reader.Value;
										break;
									case "COLOR_FIELD_POINTS":
                                        c_field_points = reader.Value;
										break;
									case "COLOR_FIELD_LINES":
                                        c_field_lines = reader.Value;
										break;
									case "COLOR_FIELD_POLYGONS":
                                        c_field_polygons = reader.Value;
										break;

								}
                                break;
                        }

                    }
                    catch
                    {

                    }
                }

				// The conversions sit outside the inner try. A value that does not split into
				// three integers, or a component outside 0 to 255 in Color.FromArgb, throws out of
				// the method after the finally block closes the reader, and the colors assigned
				// before it keep their new values.
				int R = Convert.ToInt32(c_fields.Split(',')[0]);
				int G = Convert.ToInt32(c_fields.Split(',')[1]);
				int B = Convert.ToInt32(c_fields.Split(',')[2]);
				RGB_FIELDS = Color.FromArgb(R,G,B);

				R = Convert.ToInt32(c_guidelines.Split(',')[0]);
				G = Convert.ToInt32(c_guidelines.Split(',')[1]);
				B = Convert.ToInt32(c_guidelines.Split(',')[2]);
				RGB_GUIDELINES = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_croplines.Split(',')[0]);
				G = Convert.ToInt32(c_croplines.Split(',')[1]);
				B = Convert.ToInt32(c_croplines.Split(',')[2]);
				RGB_CROPLINES = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_optimized_guidelines.Split(',')[0]);
				G = Convert.ToInt32(c_optimized_guidelines.Split(',')[1]);
				B = Convert.ToInt32(c_optimized_guidelines.Split(',')[2]);
				RGB_OPTIMIZED_GUIDELINES = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_terraces.Split(',')[0]);
				G = Convert.ToInt32(c_terraces.Split(',')[1]);
				B = Convert.ToInt32(c_terraces.Split(',')[2]);
				RGB_TERRACES = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_contours.Split(',')[0]);
				G = Convert.ToInt32(c_contours.Split(',')[1]);
				B = Convert.ToInt32(c_contours.Split(',')[2]);
				RGB_CONTOURS = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_covered.Split(',')[0]);
				G = Convert.ToInt32(c_covered.Split(',')[1]);
				B = Convert.ToInt32(c_covered.Split(',')[2]);
				RGB_COVERED = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_field_points.Split(',')[0]);
				G = Convert.ToInt32(c_field_points.Split(',')[1]);
				B = Convert.ToInt32(c_field_points.Split(',')[2]);
				RGB_FIELD_POINTS = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_field_lines.Split(',')[0]);
				G = Convert.ToInt32(c_field_lines.Split(',')[1]);
				B = Convert.ToInt32(c_field_lines.Split(',')[2]);
				RGB_FIELD_LINES = Color.FromArgb(R, G, B);

				R = Convert.ToInt32(c_field_polygons.Split(',')[0]);
				G = Convert.ToInt32(c_field_polygons.Split(',')[1]);
				B = Convert.ToInt32(c_field_polygons.Split(',')[2]);
				RGB_FIELD_POLYGONS = Color.FromArgb(R, G, B);
			}
            finally
            {
                // Runs on success and on failure, including when the file cannot be opened and
                // reader stays null.
                if (reader != null)
                    reader.Close();
            }

        }
		/// <summary>
		/// Returns the string value named KEYNAME under the current user's AgEngine key, or
		/// DEFAULTVALUE when the value is absent or any registry call throws. When the key itself
		/// does not exist it is created and DEFAULTVALUE is written under KEYNAME, so a later call
		/// finds it.
		/// </summary>
		public static string AGE_GETKEY(string KEYNAME, string DEFAULTVALUE)
		{
			string ret = DEFAULTVALUE;

			try
			{
				Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Tecgraf\AgEngine");

				if (regKey != null)
				{
					if (regKey.GetValue(KEYNAME) != null)
						ret = regKey.GetValue(KEYNAME).ToString();
				}
				else
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Tecgraf\AgEngine");
					key.SetValue(KEYNAME, DEFAULTVALUE);
					key.Close();
				}

				regKey.Close();
			}
			catch
			{
				ret = DEFAULTVALUE;
			}

			return ret;
		}

		/// <summary>
		/// Writes VALUE under KEYNAME in the same key AGE_GETKEY reads, creating the key if needed;
		/// errors are not caught here.
		/// </summary>
		public static void AGE_SETKEY(string KEYNAME, string VALUE)
		{
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Tecgraf\AgEngine");
			key.SetValue(KEYNAME, VALUE);
			key.Close();
		}

		/// <summary>
		/// Returns one CNIVEL per joined line, each holding its coordinates and its level. DV is
		/// the contour interval and must be positive, since it divides every height. MAXSZ is not
		/// read in this method.
		/// </summary>
		public static List<CNIVEL> AGE_CREATE_CONTOURS(List<CoordinateZ> PTLST, double DV, double MAXSZ)
        {
            // Points whose X and Y agree to five decimal places are treated as one, and the first
            // in input order is kept; this stops the triangulator from receiving coincident sites
            // with different heights.
            PTLST = PTLST.GroupBy(x => new { x = Math.Round(x[0], 5), y = Math.Round(x[1], 5) })
                         .Select(g => g.First())
                         .ToList();

			// keep at most 75000 evenly spaced points
			List<CoordinateZ> PTLIST = new List<CoordinateZ>();
			if (PTLST.Count > 75000)
			{
				double IN = PTLST.Count / 75000.00;
				int PASSO = -1;
				double I = 0;
				while (I < PTLST.Count)
				{
					if (Math.Truncate(I) > PASSO)
					{
						PASSO = Convert.ToInt32(Math.Truncate(I));
						PTLIST.Add(PTLST[PASSO]);
					}
					I += IN;
				}
				PTLST = PTLIST;
			}

			// Tolerance 0 means sites are not snapped together; GetTriangles returns one polygon
			// per triangle, whose first three coordinates are the vertices with their Z.
			DelaunayTriangulationBuilder TRIANGULATOR = new DelaunayTriangulationBuilder();
			TRIANGULATOR.SetSites(PTLST.ToArray());
			TRIANGULATOR.Tolerance = 0;
			GeometryFactory FACTORY = GeometryFactory.Default;
			GeometryCollection TRIANGLES = TRIANGULATOR.GetTriangles(FACTORY);

			/* Cut every triangle at each contour level. */
			List<TRECHO> TRECHOS = new List<TRECHO>();
			foreach (Geometry TRI in TRIANGLES)
			{
				CoordinateZ V1 = new CoordinateZ(TRI.Coordinates[0].X, TRI.Coordinates[0].Y, TRI.Coordinates[0].Z);
				CoordinateZ V2 = new CoordinateZ(TRI.Coordinates[1].X, TRI.Coordinates[1].Y, TRI.Coordinates[1].Z);
				CoordinateZ V3 = new CoordinateZ(TRI.Coordinates[2].X, TRI.Coordinates[2].Y, TRI.Coordinates[2].Z);

				// Per-edge minimum and maximum are computed once per triangle because the level
				// loop tests every edge at every level.
				double ZMIN = Math.Min(Math.Min(V1.Z, V2.Z), V3.Z);
				double ZMAX = Math.Max(Math.Max(V1.Z, V2.Z), V3.Z);
				double MIN12 = Math.Min(V1.Z, V2.Z);
				double MAX12 = Math.Max(V1.Z, V2.Z);
				double MIN23 = Math.Min(V2.Z, V3.Z);
				double MAX23 = Math.Max(V2.Z, V3.Z);
				double MIN31 = Math.Min(V3.Z, V1.Z);
				double MAX31 = Math.Max(V3.Z, V1.Z);

				// Truncate rounds toward zero, so for positive heights START can fall below ZMIN
				// and is raised one step. Example: ZMIN 12.3, DV 0.5 gives 12.0, then 12.5; ZMIN
				// -1.3 gives -1.0, which is kept. Each level is a whole number times DV, so every
				// triangle computes the same level to the last bit.
				double START = Math.Truncate(ZMIN / DV) * DV;
				if (START < ZMIN)
					START = (Math.Round(START / DV) + 1) * DV;

				// The next level is rebuilt from its whole multiple of DV instead of adding DV, so
				// rounding error does not build up over many steps. Example: DV 0.5 after 12.5
				// gives Round(25) + 1 = 26, so 13.0.
				for (double COTA = START; COTA <= ZMAX; COTA = (Math.Round(COTA / DV) + 1) * DV)
				{
					// Bit flags mark which edges span the level: 1 for V1-V2, 2 for V2-V3, 4 for
					// V3-V1. An edge spans it when one end is below and the other at or above, so a
					// level through a vertex or along a level edge is crossed once; 3, 5 and 6 name
					// the two crossed edges.
					int EDGES = 0;
					if (COTA > MIN12 && COTA <= MAX12)
						EDGES++;
					if (COTA > MIN23 && COTA <= MAX23)
						EDGES += 2;
					if (COTA > MIN31 && COTA <= MAX31)
						EDGES += 4;

					List<CoordinateZ> CRUZAMENTOS = new List<CoordinateZ>();
					CoordinateZ PT = new CoordinateZ(0, 0, 0);
					// Example: heights 10, 11, 12 and level 11 flag V1-V2 (10 < 11 <= 11) and
					// V3-V1, giving 5; V2-V3 fails because 11 is not above its minimum 11. The
					// V1-V2 crossing lands on V2 itself.
					switch (EDGES)
					{
						case 3:
							PT = Ponto_na_Cota(V1, V2, COTA);
							CRUZAMENTOS.Add(PT);
							PT = Ponto_na_Cota(V2, V3, COTA);
							CRUZAMENTOS.Add(PT);
							break;
						case 5:
							PT = Ponto_na_Cota(V1, V2, COTA);
							CRUZAMENTOS.Add(PT);
							PT = Ponto_na_Cota(V3, V1, COTA);
							CRUZAMENTOS.Add(PT);
							break;
						case 6:
							PT = Ponto_na_Cota(V2, V3, COTA);
							CRUZAMENTOS.Add(PT);
							PT = Ponto_na_Cota(V3, V1, COTA);
							CRUZAMENTOS.Add(PT);
							break;
						case 7:
							PT = Ponto_na_Cota(V1, V2, COTA);
							CRUZAMENTOS.Add(PT);
							PT = Ponto_na_Cota(V2, V3, COTA);
							if (!CRUZAMENTOS.Contains(PT))
								CRUZAMENTOS.Add(PT);
							PT = Ponto_na_Cota(V3, V1, COTA);
							if (!CRUZAMENTOS.Contains(PT))
								CRUZAMENTOS.Add(PT);
							break;
					}

					// Only two distinct crossings become segments; a level that touches the
					// triangle at one vertex alone yields nothing.
					if (CRUZAMENTOS.Count == 2 && !CRUZAMENTOS[0].Equals2D(CRUZAMENTOS[1]))
					{
						TRECHO SEG = new TRECHO();
						SEG.COTA = COTA;
						SEG.P1 = CRUZAMENTOS[0];
						SEG.P2 = CRUZAMENTOS[1];
						TRECHOS.Add(SEG);
					}
				}
			}

			/* Group the segments by level. */
			TRECHOS = TRECHOS.OrderBy(x => x.COTA).ToList();

			List<List<List<CoordinateZ>>> NIVEIS = new List<List<List<CoordinateZ>>>();
			List<CNIVEL> GET_CONTOURS = new List<CNIVEL>();
			List<List<CoordinateZ>> NIVEL_ATUAL = new List<List<CoordinateZ>>();
			// Starting at 0 is harmless for a first level of 0: its segments simply join the empty
			// current list.
			double COTA_ATUAL = 0;
			foreach (TRECHO SEG in TRECHOS)
			{
				if (SEG.COTA != COTA_ATUAL)
				{
					if (NIVEL_ATUAL.Count > 0)
						NIVEIS.Add(NIVEL_ATUAL);
					NIVEL_ATUAL = new List<List<CoordinateZ>>();
					COTA_ATUAL = SEG.COTA;
				}
				NIVEL_ATUAL.Add(new List<CoordinateZ> { SEG.P1, SEG.P2 });
			}
			if (NIVEL_ATUAL.Count > 0)
				NIVEIS.Add(NIVEL_ATUAL);

			for (int N = 0; N < NIVEIS.Count; N++)
			{
				// Each line returned by AGK_JOIN_LINES for a level becomes one CNIVEL; the level
				// is read back from the Z of the level's first segment point, which Ponto_na_Cota
				// set to the exact level.
				foreach (List<Coordinate> LINHA in AGK_JOIN_LINES(NIVEIS[N]))
				{
					CNIVEL CONTOUR = new CNIVEL();
					CONTOUR.COORDS = LINHA;
					CONTOUR.COTA = NIVEIS[N][0][0].Z;
					GET_CONTOURS.Add(CONTOUR);
				}
			}

			// An empty result, for example from flat data where no level crosses an edge, is still
			// returned after the warning box is shown.
			if (GET_CONTOURS.Count == 0)
				MessageBox.Show(I18n.TXT("@AGENGINE_006"), I18n.TXT("@AGENGINE_007"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

			return GET_CONTOURS;
        }

		/// <summary>
		/// Returns the point on segment V1-V2 at height ELEV, assuming ELEV lies between the two
		/// end heights. HD is the height change per unit of horizontal distance and DIS the
		/// horizontal distance from V1 to the crossing, passed with the direction AZ to
		/// PolarPoints. Example: V1 at height 10, V2 at height 12, 4 units apart, ELEV 11: HD is
		/// 0.5 and DIS is 2, the midpoint.
		/// </summary>
		public static CoordinateZ Ponto_na_Cota(CoordinateZ V1, CoordinateZ V2, double ELEV)
		{
			// The ends are taken in X, Y order, so the triangles that share an edge get the same
			// point, and an end at ELEV is returned as it is.
			if (V1.X > V2.X || (V1.X == V2.X && V1.Y > V2.Y)) { CoordinateZ V = V1; V1 = V2; V2 = V; }
			if (V2.Z == ELEV) return new CoordinateZ(V2.X, V2.Y, ELEV);
			double DIST = Math.Sqrt(Math.Pow(V1.X - V2.X, 2) + Math.Pow(V1.Y - V2.Y, 2));
			double AZ = Math.Atan2(V2.Y - V1.Y, V2.X - V1.X);
			double HD = (V2.Z - V1.Z) / DIST;
			double DIS = (ELEV - V1.Z) / HD;
			Coordinate NPONT = PolarPoints(new Coordinate(V1.X, V1.Y), AZ, DIS);
			return new CoordinateZ(NPONT.X, NPONT.Y, ELEV);
		}

		/// <summary>
		/// Same contouring as AGE_CREATE_CONTOURS, but each point is a list of X, Y, Z, and the
		/// Delaunay mesh is built here by inserting points one at a time (Bowyer–Watson). The
		/// result is plain joined lines without their levels. Fewer than three points after
		/// deduplication return an empty list.
		/// </summary>
		public static List<List<Coordinate>> OLD_AGE_CREATE_CONTOURS(List<List<double>> PTLST, double DV, double MAXSZ)
		{
			//commands only works to ndouble[]: [ [ x1, y1, z1 ], ... [ xn, yn, zn ] ]
			PTLST = PTLST.GroupBy(x => new { x = Math.Round(x[0], 5), y = Math.Round(x[1], 5) }).Select(g => g.First()).ToList();

			//remove adjacent unify points
			List<List<double>> PTLIST = new List<List<double>>();
			if (PTLST.Count() > 75000)
			{
				double IN = PTLST.Count() / 75000.00;
				int PASSO = -1;
				double I = 0;
				while (I < PTLST.Count())
				{
					if (Math.Truncate(I) > PASSO)
					{
						PASSO = Convert.ToInt32(Math.Truncate(I));
						PTLIST.Add(PTLST[PASSO]);
					}
					I += IN;
				}
				PTLST = PTLIST;
			}

			int npts = PTLST.Count, ntri = 0;
			if (npts < 3)
			{
				return (new List<List<Coordinate>>());
			}

			int dupes = 0, i, j;

			/* Read the points. */
			double[] ptx = new double[76003], pty = new double[76003], ptz = new double[76003];
			int[] pt1 = new int[152001], pt2 = new int[152001], pt3 = new int[152001];
			double[] cx = new double[152001], cy = new double[152001], cr = new double[152001];

			for (i = 0; i < npts; i++)
			{
				ptx[i] = PTLST[i][0];
				pty[i] = PTLST[i][1];
				ptz[i] = PTLST[i][2];

				/* Check for duplicates. */
				for (j = 0; j < i; j++)
				{
					if (ptx[i] == ptx[j] && pty[i] == pty[j])
					{
						i--;
						npts--;
						dupes++;
					}
				}
			}

			/* Initial triangulation.  We consider 3 extra points that are
			   vary large such that all the points are under the "curve". */
			ntri = 0;

			// The bounds size the enclosing triangle. Afterwards zmin is moved to the nearest
			// multiple of DV by IEEERemainder, which can lie up to DV/2 above the data minimum.
			// Example: zmin 12.3 and DV 0.5 give remainder -0.2, so levels start at 12.5.
			double xmin = ptx[0], xmax = xmin, ymin = pty[0], ymax = ymin;
			double zmin = ptz[0], zmax = zmin;
			for (i = 0; i < npts; i++)
			{
				if (ptx[i] < xmin)
					xmin = ptx[i];
				if (ptx[i] > xmax)
					xmax = ptx[i];
				if (pty[i] < ymin)
					ymin = pty[i];
				if (pty[i] > ymax)
					ymax = pty[i];
				if (ptz[i] < zmin)
					zmin = ptz[i];
				if (ptz[i] > zmax)
					zmax = ptz[i];
			}

			/* Get an initial contour level such that all contours are 'nice'. */
			zmin -= Math.IEEERemainder(zmin, DV);

			int SZ;
			double CX, CY;
			double xdif, ydif;

			/* Triangulate. */
			/* Solution should span the data. */
			SZ = npts;
			xdif = xmax - xmin;
			ydif = ymax - ymin;
			CX = (xmax + xmin) / 2.0;
			CY = (ymax + ymin) / 2.0;

			// The three extra vertices form a triangle far larger than the data's bounding box so
			// every point falls inside it. Their indices are npts, npts+1 and npts+2, and their Z
			// of 0 never reaches the output because triangles using them are removed later.
			ptx[SZ] = CX - 90 * (xdif + ydif) - 100;
			pty[SZ] = CY - 50 * (xdif + ydif) - 100;
			ptz[SZ] = 0;
			pt1[ntri] = SZ;
			SZ++;
			ptx[SZ] = CX + 90 * (xdif + ydif) + 100;
			pty[SZ] = CY - 50 * (xdif + ydif) - 100;
			ptz[SZ] = 0;
			pt2[ntri] = SZ;
			SZ++;
			ptx[SZ] = CX;
			pty[SZ] = CY + 100 * (xdif + ydif + 1);
			ptz[SZ] = 0;
			pt3[ntri] = SZ;
			// circum fills the circumcircle center and cr for the triangle at index ntri; cr is
			// later compared with a squared distance.
			circum(ptx[pt1[ntri]], pty[pt1[ntri]], ptx[pt2[ntri]], pty[pt2[ntri]], ptx[pt3[ntri]], pty[pt3[ntri]], ref cx[ntri], ref cy[ntri], ref cr[ntri]);
			ntri++;

			int IE;
			int[] E1 = new int[152001], E2 = new int[152001];
			/* Include each point one at a time into the existing mesh. */
			int NCIR = 0;
			// For each point, every triangle whose circumcircle holds the point is removed and its
			// three edges are collected. Edges collected twice in opposite direction are shared
			// between removed triangles and are dropped, and each edge left is joined to the point
			// as a new triangle.
			for (SZ = 0; SZ < npts; SZ++)
			{
				IE = 0;
				CX = ptx[SZ];
				CY = pty[SZ];

				/* Set up polygon enclosing point */
				for (i = 0; i < ntri; i++)
				{
					double CXT = cx[i] - CX, CYT = cy[i] - CY;
					if ((CXT * CXT + CYT * CYT) < cr[i])
					{
						E1[IE] = pt1[i];
						E2[IE] = pt2[i];
						IE++;
						E1[IE] = pt2[i];
						E2[IE] = pt3[i];
						IE++;
						E1[IE] = pt3[i];
						E2[IE] = pt1[i];
						IE++;
						// Swap-remove: the last triangle moves into slot i and i is stepped back
						// so that moved triangle is tested too.
						ntri--;
						pt1[i] = pt1[ntri];
						pt2[i] = pt2[ntri];
						pt3[i] = pt3[ntri];
						cx[i] = cx[ntri];
						cy[i] = cy[ntri];
						cr[i] = cr[ntri];
						i--;
					}
				}

				/* Edge removal */
				for (i = 0; i < IE - 1; i++)
				{
					for (j = i + 1; j < IE; j++)
					{
						if (E1[i] == E2[j] && E2[i] == E1[j])
						{
							// Marking with -1 lets the generation loop skip both copies of an
							// interior edge.
							E1[i] = E1[j] = E2[i] = E2[j] = -1;
						}
					}
				}

				/* Generate new triangles. */
				for (i = 0; i < IE; i++)
				{
					if (E1[i] >= 0 && E2[i] >= 0)
					{
						pt1[ntri] = E1[i];
						pt2[ntri] = E2[i];
						pt3[ntri] = SZ;
						if (!circum(ptx[pt1[ntri]], pty[pt1[ntri]], ptx[pt2[ntri]], pty[pt2[ntri]], ptx[pt3[ntri]], pty[pt3[ntri]], ref cx[ntri], ref cy[ntri], ref cr[ntri]))
						{
							// A triangle for which circum returns false is counted but still added
							// to the mesh.
							NCIR++;
						}

						ntri++;
					}
				}
			}

			/* Remove any triangles involving initial points. */
			for (SZ = 0; SZ < ntri; SZ++)
			{
				if (pt1[SZ] >= npts || pt2[SZ] >= npts || pt3[SZ] >= npts)
				{
					// Triangles touching any extra vertex are removed with the same
					// swap-and-recheck pattern, leaving only triangles between input points.
					ntri--;
					pt1[SZ] = pt1[ntri];
					pt2[SZ] = pt2[ntri];
					pt3[SZ] = pt3[ntri];
					cx[SZ] = cx[ntri];
					cy[SZ] = cy[ntri];
					cr[SZ] = cr[ntri];
					SZ--;
				}
			}


			// The mesh arrays are passed on with the usable counts npts and ntri; entries beyond
			// those counts are ignored.
			List<List<List<CoordinateZ>>> CNTWITHH = extract_isolines(npts, ntri, ptx, pty, ptz, pt1, pt2, pt3, MAXSZ, zmin, zmax, DV);
			List<List<Coordinate>> OUT = new List<List<Coordinate>>();
			for (int N = 0; N < CNTWITHH.Count; N++)
			{
				foreach (List<Coordinate> LINE in AGK_JOIN_LINES(CNTWITHH[N]))
				{
					OUT.Add(LINE);
				}
			}

			return OUT;
		}

		/// <summary>
		/// Returns one list per level, each a list of two-point segments with Z 0; levels run from
		/// zmin in steps of DV while below zmax. Each triangle rebuilds the same sequence by
		/// repeated addition, so the same float values recur and NIVEIS.Contains and IndexOf match
		/// them exactly to find the level's list.
		/// </summary>
		public static List<List<List<CoordinateZ>>> extract_isolines(int npts, int ntri, double[] ptx, double[] pty, double[] ptz, int[] pt1, int[] pt2, int[] pt3, double MAXSZ, double zmin, double zmax, double DV)
		{
			List<List<double>> ORG_PONTOS = new List<List<double>>();
			List<List<List<double>>> CONTURNOS = new List<List<List<double>>>();

			for (int x = 0; x < npts; x++)
			{
				ORG_PONTOS.Add(new List<double> { ptx[x], pty[x], ptz[x] });
			}

			List<double> NIVEIS = new List<double>();
			List<List<List<CoordinateZ>>> POINTS = new List<List<List<CoordinateZ>>>();
			for (int x = 0; x < ntri; x++)
			{
				// M1 to M3 are horizontal edge lengths and FIRST_HD to THIRD_HD edge directions,
				// each measured from the edge's first vertex toward its second, matching the start
				// point used below.
				double M1 = Math.Sqrt(Math.Pow((ORG_PONTOS[pt1[x]][0] - ORG_PONTOS[pt2[x]][0]), 2) + Math.Pow((ORG_PONTOS[pt1[x]][1] - ORG_PONTOS[pt2[x]][1]), 2));
				double M2 = Math.Sqrt(Math.Pow((ORG_PONTOS[pt2[x]][0] - ORG_PONTOS[pt3[x]][0]), 2) + Math.Pow((ORG_PONTOS[pt2[x]][1] - ORG_PONTOS[pt3[x]][1]), 2));
				double M3 = Math.Sqrt(Math.Pow((ORG_PONTOS[pt3[x]][0] - ORG_PONTOS[pt1[x]][0]), 2) + Math.Pow((ORG_PONTOS[pt3[x]][1] - ORG_PONTOS[pt1[x]][1]), 2));
				double FIRST_HD = Math.Atan2((ORG_PONTOS[pt2[x]][1] - ORG_PONTOS[pt1[x]][1]), (ORG_PONTOS[pt2[x]][0] - ORG_PONTOS[pt1[x]][0]));
				double SECOND_HD = Math.Atan2((ORG_PONTOS[pt3[x]][1] - ORG_PONTOS[pt2[x]][1]), (ORG_PONTOS[pt3[x]][0] - ORG_PONTOS[pt2[x]][0]));
				double THIRD_HD = Math.Atan2((ORG_PONTOS[pt1[x]][1] - ORG_PONTOS[pt3[x]][1]), (ORG_PONTOS[pt1[x]][0] - ORG_PONTOS[pt3[x]][0]));

                for (double y = zmin; y < zmax; y += DV)
				{
					int N;

					if (!NIVEIS.Contains(y))
					{
						NIVEIS.Add(y);
						POINTS.Add(new List<List<CoordinateZ>>());
						N = NIVEIS.Count - 1;
					}
					else
						N = NIVEIS.IndexOf(y);

					List<Coordinate> n_PONTOS = new List<Coordinate>();
					// Strict comparisons on both sides mean a level that passes exactly through a
					// vertex gives no crossing on the edges that meet there, so such a triangle
					// can yield fewer than two points and no segment.
					if ((ORG_PONTOS[pt1[x]][2] > y && ORG_PONTOS[pt2[x]][2] < y) || (ORG_PONTOS[pt2[x]][2] > y && ORG_PONTOS[pt1[x]][2] < y))
					{
						// Same interpolation as Ponto_na_Cota, without ordering the ends, so
						// triangles sharing an edge can compute its crossing from opposite
						// vertices.
						double HD = (ORG_PONTOS[pt2[x]][2] - ORG_PONTOS[pt1[x]][2]) / M1;
						double DIS = (y - ORG_PONTOS[pt1[x]][2]) / HD;
						Coordinate NPONT = PolarPoints(new Coordinate(ORG_PONTOS[pt1[x]][0], ORG_PONTOS[pt1[x]][1]), FIRST_HD, DIS);
						n_PONTOS.Add(NPONT);
					}

					if ((ORG_PONTOS[pt2[x]][2] > y && ORG_PONTOS[pt3[x]][2] < y) || (ORG_PONTOS[pt3[x]][2] > y && ORG_PONTOS[pt2[x]][2] < y))
					{
						double HD = (ORG_PONTOS[pt3[x]][2] - ORG_PONTOS[pt2[x]][2]) / M2;
						double DIS = (y - ORG_PONTOS[pt2[x]][2]) / HD;
						Coordinate NPONT = PolarPoints(new Coordinate(ORG_PONTOS[pt2[x]][0], ORG_PONTOS[pt2[x]][1]), SECOND_HD, DIS);
						n_PONTOS.Add(NPONT);
					}

					if ((ORG_PONTOS[pt3[x]][2] > y && ORG_PONTOS[pt1[x]][2] < y) || (ORG_PONTOS[pt1[x]][2] > y && ORG_PONTOS[pt3[x]][2] < y))
					{
						double HD = (ORG_PONTOS[pt1[x]][2] - ORG_PONTOS[pt3[x]][2]) / M3;
						double DIS = (y - ORG_PONTOS[pt3[x]][2]) / HD;
						Coordinate NPONT = PolarPoints(new Coordinate(ORG_PONTOS[pt3[x]][0], ORG_PONTOS[pt3[x]][1]), THIRD_HD, DIS);
						n_PONTOS.Add(NPONT);
					}

					// A level strictly between a triangle's heights crosses exactly two of its
					// edges, so two points mean one segment.
					if (n_PONTOS.Count == 2)
					{
						List<CoordinateZ> PURE_POINTS = new List<CoordinateZ>();
						PURE_POINTS.Add(new CoordinateZ(n_PONTOS[0].X, n_PONTOS[0].Y, 0));
						PURE_POINTS.Add(new CoordinateZ(n_PONTOS[1].X, n_PONTOS[1].Y, 0));
						POINTS[N].Add(PURE_POINTS);
					}
				}

				//this does not have value in OUTPUT
				if (M1 <= MAXSZ && M2 <= MAXSZ && M3 <= MAXSZ)
				{
					CONTURNOS.Add(new List<List<double>> { ORG_PONTOS[pt1[x]], ORG_PONTOS[pt2[x]], ORG_PONTOS[pt3[x]] });
				}
			}

            return POINTS;

        }
		
	}
}

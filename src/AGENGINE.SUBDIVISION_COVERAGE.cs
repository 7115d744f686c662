/*
 * Static geometry routines over coordinate lists. They cut a field boundary into strips of a
 * target area along a direction line, remove islands from a boundary, smooth and thin polylines,
 * split coverage polygons into in-field, overlapping, outside and uncovered parts, and triangulate
 * terrain points. The methods do not call one another, and any open boundary or island ring passed
 * in is closed in place by appending its first point, so the caller's list changes. Areas are
 * divided by 10000 before they are compared with targets or totalled, except in
 * AGE_SUBTRACT_ISLANDS, which returns raw areas. AGE_DTM_CREATE reads and rewrites the shared
 * AGE_TERRAIN_POINTS list and fills AGE_TERRAIN_TRIANGLES.
 */
using DotSpatial.Data;
using DotSpatial.Topology;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Geometry = NetTopologySuite.Geometries.Geometry;
using LinearRing = NetTopologySuite.Geometries.LinearRing;
using LineString = NetTopologySuite.Geometries.LineString;
using Polygon = NetTopologySuite.Geometries.Polygon;
namespace AGE
{
    partial class AGENGINE
    {
        /// <summary>
        /// Returns pieces cut from BND by growing a band around a direction line until the band's
        /// share of what is left first exceeds TGTAREA (area divided by 10000). Whatever remains
        /// once it is no larger than TGTAREA is appended last. With HASROAD, a strip ROADW wide
        /// along each accepted band's edge is removed from both the piece and the remainder.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> AGE_SUBDIVIDE_FIELD(List<NetTopologySuite.Geometries.Coordinate> BND, NetTopologySuite.Geometries.Coordinate P1DIR, NetTopologySuite.Geometries.Coordinate P2DIR, double TGTAREA, bool HASROAD, double ROADW)
        {
            List<List<NetTopologySuite.Geometries.Coordinate>> SBZ = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            double ANGDIR;
            // Each direction point is moved 1000000 units by PolarPoints along the angle angpts
            // gives for the pair, and the second point uses the already moved first one.
            ANGDIR = angpts(P2DIR, P1DIR);
            P1DIR = PolarPoints(P1DIR, ANGDIR, 1000000);
            ANGDIR = angpts(P1DIR, P2DIR);
            P2DIR = PolarPoints(P2DIR, ANGDIR, 1000000);

            // The ring is closed in place when its ends are more than 0.01 apart, since LinearRing
            // needs matching first and last points; the caller's list grows by one point.
            if ((BND.Last().Distance(BND.First()) > 0.01))
            {
                BND.Add(BND.First());
            }
            Polygon BNDPOL = new Polygon(new LinearRing(BND.ToArray()));
            LineString DIRLIN = new LineString(new List<NetTopologySuite.Geometries.Coordinate>() { P1DIR, P2DIR }.ToArray());


            // D1 is the gap between the direction line and the field. The band buffer below is D1
            // + D2F wide, so D2F is how far the band reaches into the field.
            double D1 = DIRLIN.Distance(BNDPOL);
            // While the line touches or crosses the field the gap is zero, so P1DIR is moved 1000
            // units at right angles to ANGDIR as last set, and the gap is measured again.
            while (D1 == 0)
            {
                P1DIR = PolarPoint(P1DIR, ANGDIR + (Math.PI / 2), 1000);
                DIRLIN = new LineString(new List<NetTopologySuite.Geometries.Coordinate>() { P1DIR, P2DIR }.ToArray());
                D1 = DIRLIN.Distance(BNDPOL);
            }

            // Buffer(0) rebuilds the polygon as valid geometry. BNDREM is the part of the field
            // not yet handed out, and it shrinks after each accepted piece.
            Geometry BNDREM = BNDPOL.Buffer(0);


            // D2 is the coarse step: 2.5% of the side of a square with the field's area, divided
            // by how many targets fit in the field. Example: area 1000000 and TGTAREA 10 give 1000
            // × 0.025 = 25, then 25 / (100 / 10) = 2.5.
            double D2 = Math.Sqrt(BNDREM.Area) * 0.025;
            D2 = D2 / ((BNDREM.Area / 10000) / TGTAREA);
            double D2F = D2;

            // The search steps forward by D2 until a slice is too big (OVERTGT), steps back by
            // D2/1000 until it is not, then takes one fine step forward with UNDTGT set. That
            // triggers acceptance, so the kept slice is the first fine size above the target.
            bool OVERTGT = false;
            bool UNDTGT = false;
            while (BNDREM != null)
            {
                // The loop stops once the remainder is no more than one target; that remainder is
                // appended after the loop.
                if (!(BNDREM.Area / 10000 > TGTAREA)) break;
                double bufferedDistance = D1 + D2F;
                NetTopologySuite.Geometries.Geometry bufferDIRLIN = DIRLIN.Buffer(bufferedDistance);


                // A missing buffer, or one that no longer reaches the remainder, ends the call
                // with the pieces found so far; the remainder is not appended on these paths.
                if (!(bufferDIRLIN != null))
                {
                    return (SBZ);
                }


                if (!bufferDIRLIN.Intersects(BNDREM))
                {
                    return (SBZ);
                }

                // The slice is only the band's share of what is left, because earlier bands were
                // already taken out of BNDREM.
                Geometry SBBNDREM = bufferDIRLIN.Intersection(BNDREM);
                if (SBBNDREM == null) return (SBZ);
                {
                    if ((SBBNDREM.Area / 10000 > TGTAREA))
                    {
                        OVERTGT = true;

                        // The slice is accepted when it is within 0.0001 of the target, or when
                        // the search has already dipped under it.
                        if ((Math.Abs(SBBNDREM.Area / 10000 - TGTAREA) < 0.0001) | UNDTGT)
                        {
                            OVERTGT = false;
                            UNDTGT = false;
                            // The band polygon's outline is made into a closed line and buffered
                            // by half the road width, giving a strip ROADW wide centred on the
                            // band's edge.
                            List<NetTopologySuite.Geometries.Coordinate> SBBND = bufferDIRLIN.Coordinates.ToList();


                            if ((SBBND.First().Distance(SBBND.Last()) > 0.01))
                            {
                                SBBND.Add(SBBND[0]);
                            }
                            LineString ROALIN = new LineString(SBBND.ToArray());
                            Geometry ROABUF = ROALIN.Buffer(ROADW / 2);

                            if (HASROAD)
                            {
                                SBBNDREM = SBBNDREM.Difference(ROABUF);
                            }
                            // Each part of a multi-part slice becomes its own piece. The remainder
                            // difference and the D2F advance sit inside this loop, so they run
                            // once per part. With a road, D2F also grows by half the road width so
                            // the next band starts past it.
                            for (int i = 0; i < SBBNDREM.NumGeometries; i++)
                            {

                                SBZ.Add(SBBNDREM.GetGeometryN(i).Coordinates.ToList());
                                BNDREM = BNDREM.Difference(bufferDIRLIN);
                                if (HASROAD)
                                {
                                    BNDREM = BNDREM.Difference(ROABUF);
                                    D2F = D2F + D2 + (ROADW / 2);
                                }
                                else
                                {
                                    D2F = D2F + D2;
                                }
                            }
                        }
                        else
                        {
                            // The slice is too large and not yet accepted, so the reach shrinks by
                            // a thousandth of a step.
                            D2F = D2F - (D2 / 1000);
                        }
                    }
                    else
                    {
                        // A slice that is too small after one was too large sets UNDTGT and grows
                        // by a fine step, so the next, larger slice is accepted; otherwise a full
                        // coarse step is taken.
                        if (OVERTGT)
                        {
                            UNDTGT = true;
                            D2F = D2F + (D2 / 1000);
                        }
                        else
                        {

                            D2F = D2F + D2;
                        }
                    }
                }
            }

            if (BNDREM == null) return (SBZ);
            // The remaining area, possibly in several parts, is appended as the final pieces.
            for (int i = 0; i < BNDREM.NumGeometries; i++)
            {
                SBZ.Add(BNDREM.GetGeometryN(i).Coordinates.ToList());
            }
            return (SBZ);
        }
        /// <summary>
        /// Returns the area of BND left after removing every island in LISL, and the area removed,
        /// both in raw geometry units. Example: a boundary of 1000 with one island of 100 fully
        /// inside and one of 100 half outside gives TOT 850 and MISS 150. Island rings are closed
        /// in place like BND, with a 0.1 tolerance.
        /// </summary>
        public static (double TOT, double MISS) AGE_SUBTRACT_ISLANDS(List<NetTopologySuite.Geometries.Coordinate> BND, List<List<NetTopologySuite.Geometries.Coordinate>> LISL)
        {
            double TOT = 0;
            double MIS = 0;


            if ((BND.Last().Distance(BND.First()) > 0.1))
            {
                BND.Add(BND[0]);
            }
            Polygon BNDPOL = new Polygon(new LinearRing(BND.ToArray()));
            Geometry BNDREM = BNDPOL.Buffer(0);
            double BNDARE = BNDREM.Area;
            TOT = BNDARE;
            foreach (List<NetTopologySuite.Geometries.Coordinate> ISL in LISL)
            {
                if (ISL.Last().Distance(ISL.First()) > 0.1 )
                {
                    ISL.Add(ISL[0]);
                }

                Polygon ILPOL = new Polygon(new LinearRing(ISL.ToArray()));
                Geometry ILPREM = ILPOL.Buffer(0);
                BNDREM = BNDREM.Difference(ILPREM);

            }
            // TOT is replaced only when the difference result is non-null; otherwise TOT stays the
            // full boundary area and MIS stays zero.
            if (BNDREM != null)
            {
                TOT = BNDREM.Area;
                MIS = BNDARE - TOT;
            }
            return (TOT, MIS);
        }
        /// <summary>
        /// Smooths COORDS into a cubic Bézier polyline with NetTopologySuite's CubicBezierCurve,
        /// passing ALPHA through. With CONTROLSPC, the curve is resampled at near VTXSPC spacing
        /// with a segment count that is a multiple of four.
        /// </summary>
        public static List<NetTopologySuite.Geometries.Coordinate> AGE_BEZIER_CURVE(List<NetTopologySuite.Geometries.Coordinate> COORDS, double ALPHA, bool CONTROLSPC, double VTXSPC)
        {

            List<NetTopologySuite.Geometries.Coordinate> RESULT = new List<NetTopologySuite.Geometries.Coordinate>();
            // A two-point input gets its midpoint inserted, so the curve builder receives three
            // vertices.
            if (COORDS.Count == 2)
            {
                NetTopologySuite.Geometries.Coordinate M = new NetTopologySuite.Geometries.Coordinate((COORDS[0].X+COORDS[1].X)/2.0, (COORDS[0].Y + COORDS[1].Y) / 2.0);
                COORDS = new List<NetTopologySuite.Geometries.Coordinate>() { COORDS[0],M,COORDS[1]};
            }
            Geometry BZC = NetTopologySuite.Shape.CubicBezierCurve.Create(new LineString(COORDS.ToArray()), ALPHA);
            // If Create returns null, the result stays empty and is returned as such.
            if (BZC != null)
                RESULT = BZC.Coordinates.ToList();
            if (CONTROLSPC)
            {
                LineString BZCLIN = new LineString(RESULT.ToArray());
                // Curves no longer than VTXSPC are returned unsampled.
                if (BZCLIN.Length > VTXSPC)
                {
                    // The segment count is length / VTXSPC, truncated, then rounded up to a
                    // multiple of 4, and the spacing is recomputed so segments divide the length
                    // evenly. Example: length 105 and VTXSPC 10 give 10 with remainder 2, so 12
                    // segments of 8.75.
                    int QTVTX = Convert.ToInt32(Math.Truncate(BZCLIN.Length / VTXSPC));
                    int MOD;
                    Math.DivRem(QTVTX, 4, out MOD);
                    if (MOD > 0)
                        QTVTX = QTVTX + 4 - MOD;
                    VTXSPC = BZCLIN.Length / QTVTX;
                    RESULT = AGK_CURVE_SAMPLE(RESULT, VTXSPC);
                }
            }
            return (RESULT);


        }
        /// <summary>
        /// Raises RATIO in steps of 0.01 over up to 1000 tries until AGE_SIMPLIFY_CURVE brings
        /// COORDS to TGTVERTS vertices or fewer. Each try starts from the original COORDS, not from
        /// the previous result. The loop runs at least once, so even a short input comes back from
        /// AGE_SIMPLIFY_CURVE at ratio 0.01. If no ratio up to about 10 reaches the target, the
        /// last try is returned.
        /// </summary>
        public static List<NetTopologySuite.Geometries.Coordinate> AGE_SIMPLIFY_TONUM(List<NetTopologySuite.Geometries.Coordinate> COORDS, int TGTVERTS)
        {
            List<NetTopologySuite.Geometries.Coordinate> PARCZCOO = COORDS;
            double RATIO = 0.01;
            for (int i = 0; i < 1000; i++)
            { 
                PARCZCOO = AGE_SIMPLIFY_CURVE( COORDS, RATIO);
                if (PARCZCOO.Count <= TGTVERTS)
                    break;
                RATIO = RATIO + 0.01;
            }
            return (PARCZCOO);

        }

        /// <summary>
        /// Classifies coverage polygons LCVG against field boundaries LBND into four classes: area
        /// inside fields covered once, overlaps between coverages inside fields, field area left
        /// uncovered, and coverage outside fields. Each class is saved as a shapefile named from
        /// SHPNAMES (index 0 in-field, 1 uncovered, 2 overlaps, 3 outside, so at least four names
        /// are needed). Each is also returned as a Tecgraf featureset with its area total divided
        /// by 10000. A PROGRESS form shows each stage while the work runs on the calling thread.
        /// </summary>
        public static (Tecgraf.GeoAPI.Featureset, double, Tecgraf.GeoAPI.Featureset, double, Tecgraf.GeoAPI.Featureset, double, Tecgraf.GeoAPI.Featureset, double) AGE_COVEREDAREA(
        List<List<Coordinate>> LBND, List<List<Coordinate>> LCVG, List<String> SHPNAMES)
        {
            FeatureSet APPA = new FeatureSet(FeatureType.Polygon);
            FeatureSet APPB = new FeatureSet(FeatureType.Polygon);
            FeatureSet OVLP = new FeatureSet(FeatureType.Polygon);
            FeatureSet USLS = new FeatureSet(FeatureType.Polygon);
            double TOTOVLAREA = 0;
            double TOTAPPAREA = 0;
            double TOTUSLAREA = 0;
            double TOTUANAREA = 0;
            PROGRESS F = new PROGRESS();
            F.Show();
            F.andamento.BackColor = Color.White;
            F.andamento.Style = ProgressBarStyle.Continuous;
            F.andamento.Maximum = LBND.Count;
            F.andamento.Minimum = 0;
            F.andamento.Value = 0;
            F.txtAndamento.Text = "READING FIELDS DATA...";
            F.txtAndamento.Refresh();
            List<DotSpatial.Topology.Polygon> BNDPOLS = new List<DotSpatial.Topology.Polygon>();
            // Fields that fail to build, are invalid, or have an area of 0.00001 or less are
            // dropped; the caught exception skips only that field.
            for (int i = 0; i < LBND.Count; i++)
            {
                try
                {
                    DotSpatial.Topology.Polygon BND = new DotSpatial.Topology.Polygon(new DotSpatial.Topology.LinearRing(LBND[i].ToArray()));
                    if (BND.IsValid && BND.Area > 0.00001)
                    {
                        BNDPOLS.Add(BND);
                    }
                }
                catch { }

                F.andamento.Value = i + 1;
            }
            // BNDMGEO gathers all accepted fields, and each overlay below applies Buffer(0) to it
            // to merge touching or overlapping fields into valid geometry.
            DotSpatial.Topology.MultiPolygon BNDMGEO = new DotSpatial.Topology.MultiPolygon(BNDPOLS.ToArray());
            List<DotSpatial.Topology.Polygon> CVGPOLS = new List<DotSpatial.Topology.Polygon>();
            List<IGeometry> USLGEO = new List<IGeometry>();
            List<IGeometry> USCGEO = new List<IGeometry>();


            F.andamento.Maximum = LCVG.Count;
            F.andamento.Minimum = 0;
            F.andamento.Value = 0;
            F.txtAndamento.Text = "READING COVERAGES DATA...";
            F.txtAndamento.Refresh();
            for (int i = 0; i < LCVG.Count; i++)
            {
                try
                {
                    DotSpatial.Topology.Polygon CVG = new DotSpatial.Topology.Polygon(new DotSpatial.Topology.LinearRing(LCVG[i].ToArray()));
                    // Every valid coverage with positive area goes into CVGPOLS whether or not it
                    // meets a field; the later stages decide where its area falls.
                    if (CVG.IsValid && CVG.Area > 0.0)
                    {
                        if (CVG.Overlaps(BNDMGEO.Buffer(0)))
                        {
                            DotSpatial.Topology.IGeometry GEOCVGUSL = CVG.Intersection(BNDMGEO.Buffer(0));
                            if (GEOCVGUSL != null)
                            {

                                for (int j = 0; j < GEOCVGUSL.NumGeometries; j++)
                                {
                                    if (GEOCVGUSL.GetGeometryN(j).Area > 0)
                                    {
                                        USLGEO.Add(GEOCVGUSL.GetGeometryN(j));
                                    }
                                }
                            }
                            GEOCVGUSL = CVG.Difference(BNDMGEO.Buffer(0));
                            if (GEOCVGUSL != null)
                            {
                                for (int j = 0; j < GEOCVGUSL.NumGeometries; j++)
                                {
                                    if (GEOCVGUSL.GetGeometryN(j).Area > 0)
                                    {
                                        USCGEO.Add(GEOCVGUSL.GetGeometryN(j));
                                    }
                                }
                            }
                        }
                        CVGPOLS.Add(CVG);
                    }
                }
                catch { }
                F.andamento.Value = i + 1;
            }


            F.andamento.Maximum = CVGPOLS.Count;
            F.andamento.Minimum = 0;
            F.andamento.Value = 0;
            F.txtAndamento.Text = "OVERLAPPED APPLICATIONS...";
            F.txtAndamento.Refresh();
            // Each unordered pair is tested once, since j starts past i. Overlaps is false when
            // one polygon contains the other or they only touch, so such pairs add nothing. The
            // shared part, clipped to the fields, is summed per pair, so a spot under three
            // coverages counts three times, once for each pair.
            for (int i = 0; i < CVGPOLS.Count; i++)
            {
                for (int j = i + 1; j < CVGPOLS.Count; j++)
                {
                    if (CVGPOLS[i].Overlaps(CVGPOLS[j]))
                    {
                        try
                        {
                            // A failing overlay skips only that pair.
                            IGeometry OVLAPPVALEF = CVGPOLS[i].Buffer(0).Intersection(CVGPOLS[j].Buffer(0)).Intersection(BNDMGEO.Buffer(0));
                            if (OVLAPPVALEF != null)
                            {
                                TOTOVLAREA = TOTOVLAREA + (OVLAPPVALEF.Area / 10000.0);
                                for (int k = 0; k < OVLAPPVALEF.NumGeometries; k++)
                                {
                                    if (OVLAPPVALEF.GetGeometryN(k).Area > 0)
                                    {
                                        OVLP.AddFeature(OVLAPPVALEF.GetBasicGeometryN(k));
                                    }
                                }
                            }

                        }
                        catch
                        {
                        };
                    }
                }
                F.andamento.Value = i + 1;
            }

            F.andamento.Maximum = BNDPOLS.Count * CVGPOLS.Count;
            F.andamento.Minimum = 0;
            F.andamento.Value = 0;
            F.txtAndamento.Text = "INTERNAL EFFECTIVE APPLICATION...";
            F.txtAndamento.Refresh();
            // Progress advances once per field–coverage pair, matching a Maximum of fields ×
            // coverages.
            foreach (DotSpatial.Topology.Polygon BND in BNDPOLS)
            {
                foreach (DotSpatial.Topology.Polygon CVG in CVGPOLS)
                {
                    if (BND.Intersects(CVG))
                    {
                        try
                        {
                            // Area inside fields is summed per field and per coverage, less the
                            // coverages that overlap it, so only area covered by one pass counts.
                            IGeometry APPLVALEF = CVG.Intersection(BND);
                            if (APPLVALEF != null)
                            {
                                IGeometry UMAVEZ = APPLVALEF;
                                foreach (DotSpatial.Topology.Polygon OUTRA in CVGPOLS)
                                    if (OUTRA != CVG && CVG.Overlaps(OUTRA)) UMAVEZ = UMAVEZ.Difference(OUTRA);
                                TOTAPPAREA = TOTAPPAREA + (UMAVEZ.Area / 10000.0);
                                // APPA receives the whole in-field part, overlaps included; only
                                // the total uses the once-covered area.
                                for (int j = 0; j < APPLVALEF.NumGeometries; j++)
                                {
                                    if (APPLVALEF.GetGeometryN(j).Area > 0)
                                    {
                                        APPA.AddFeature(APPLVALEF.GetBasicGeometryN(j));
                                    }
                                }
                            }
                        }
                        catch
                        {
                        };


                    }
                    F.andamento.Value = F.andamento.Value + 1;
                }
            }
            F.andamento.Maximum = BNDPOLS.Count * CVGPOLS.Count;
            F.andamento.Minimum = 0;
            F.andamento.Value = 0;
            F.txtAndamento.Text = "EXTERNAL EFFECTIVE APPLICATION...";
            F.txtAndamento.Refresh();
            // Each coverage starts whole and loses every field it meets. What is left is its area
            // outside all fields, so a coverage touching no field counts in full.
            foreach (DotSpatial.Topology.Polygon CVG in CVGPOLS)
            {
                DotSpatial.Topology.IGeometry ULAPP = CVG;
                foreach (DotSpatial.Topology.Polygon BND in BNDPOLS)
                {
                    if (CVG.Intersects(BND))
                    {
                        try
                        {
                            ULAPP = ULAPP.Difference(BND);
                        }
                        catch { };
                    }
                    F.andamento.Value = F.andamento.Value + 1;
                }
                if (ULAPP != null)
                {
                    TOTUANAREA = TOTUANAREA + (ULAPP.Area / 10000.0);
                    for (int j = 0; j < ULAPP.NumGeometries; j++)
                    {
                        // Unlike the other stages, no zero-area filter is applied here.
                        APPB.AddFeature(ULAPP.GetBasicGeometryN(j));
                    }
                }
            }
            F.andamento.Maximum = BNDPOLS.Count * CVGPOLS.Count;
            F.andamento.Minimum = 0;
            F.andamento.Value = 0;
            F.txtAndamento.Text = "NON APPLIED AREA...";
            F.txtAndamento.Refresh();

            // Uncovered area is the union of fields minus the union of coverages. Any exception
            // leaves the total at zero and USLS empty, and the progress bar is reset but not
            // advanced in this stage.
            DotSpatial.Topology.MultiPolygon CVGMGEO = new DotSpatial.Topology.MultiPolygon(CVGPOLS.ToArray());

            try
            {
                DotSpatial.Topology.IGeometry USLAPP = BNDMGEO.Buffer(0).Difference(CVGMGEO.Buffer(0));
                if (USLAPP != null)
                {
                    try
                    {
                        TOTUSLAREA = TOTUSLAREA + (USLAPP.Area / 10000.0);
                        for (int j = 0; j < USLAPP.NumGeometries; j++)
                        {
                            USLS.AddFeature(USLAPP.GetBasicGeometryN(j));
                        }
                    }
                    catch
                    {
                    };

                }
            }
            catch
            {
            };


            F.Hide();
            F.Close();
            // SaveAs with true overwrites existing files of these names in the fixed data folder.
            APPA.SaveAs(@"c:\tecgraf\agrocad\data\" + SHPNAMES[0] + ".shp", true);
            USLS.SaveAs(@"c:\tecgraf\agrocad\data\" + SHPNAMES[1] + ".shp", true);
            OVLP.SaveAs(@"c:\tecgraf\agrocad\data\" + SHPNAMES[2] + ".shp", true);
            APPB.SaveAs(@"c:\tecgraf\agrocad\data\" + SHPNAMES[3] + ".shp", true);
            Tecgraf.GeoAPI.Featureset OVLP2 = Tecgraf.GeoAPI.DSExtensions.To_Tecgraf_Featureset(OVLP);
            Tecgraf.GeoAPI.Featureset APPA2 = Tecgraf.GeoAPI.DSExtensions.To_Tecgraf_Featureset(APPA);
            Tecgraf.GeoAPI.Featureset USLS2 = Tecgraf.GeoAPI.DSExtensions.To_Tecgraf_Featureset(USLS);
            Tecgraf.GeoAPI.Featureset UANA2 = Tecgraf.GeoAPI.DSExtensions.To_Tecgraf_Featureset(APPB);

            // TOTAPPAREA holds the area covered by exactly one pass: two 10 ha passes sharing
            // 2 ha inside a field give 8 + 8 = 16 ha.

            return (APPA2, TOTAPPAREA, OVLP2, TOTOVLAREA, USLS2, TOTUSLAREA, UANA2, TOTUANAREA);
        }
        /// <summary>
        /// Builds a Delaunay terrain model from AGE_TERRAIN_POINTS, stores the triangles in
        /// AGE_TERRAIN_TRIANGLES and returns them. With LIMTRI, triangles with any edge longer than
        /// AGE_TERRAIN_MAXEDGE are left out.
        /// </summary>
        public static List< NetTopologySuite.Triangulate.Tri.Tri> AGE_DTM_CREATE(bool LIMTRI)
        {
            // Points sharing X and Y after rounding to five decimals collapse to the first one,
            // whose Z is kept. The shared list is replaced, so later readers see the deduplicated
            // points.
            AGE_TERRAIN_POINTS = AGE_TERRAIN_POINTS
        .GroupBy(x => new
        {
            X = Math.Round(x[0], 5),
            Y = Math.Round(x[1],5)
        })
        .Select(g => g.First()).ToList();
            List<NetTopologySuite.Geometries.CoordinateZ> NPTZ = new List<NetTopologySuite.Geometries.CoordinateZ>();
            // Above 75000 points, about 75000 are kept by stepping through the indices by INTRO
            // and truncating. Example: 150000 points give INTRO 2.0, keeping indices 0, 2, 4 and
            // so on, which is 75000 points. LVTX keeps each index from being taken twice.
            if (AGE_TERRAIN_POINTS.Count > 75000)
            {
                double INTRO = AGE_TERRAIN_POINTS.Count / 75000.0;
                int LVTX = -1;
                for (double i = 0; i < AGE_TERRAIN_POINTS.Count; i = i + INTRO)

                {
                    if (Math.Truncate(i) > LVTX)
                    {
                        LVTX = Convert.ToInt32(Math.Truncate(i));
                        NPTZ.Add(AGE_TERRAIN_POINTS[LVTX]);
                    }

                }
                // The shared list is replaced by the thinned one, so the thinning persists after
                // the call.
                AGE_TERRAIN_POINTS = NPTZ;
            }
            NetTopologySuite.Triangulate.DelaunayTriangulationBuilder  DTM = new NetTopologySuite.Triangulate.DelaunayTriangulationBuilder();
            DTM.SetSites(AGE_TERRAIN_POINTS.ToArray());
            // A tolerance of zero snaps no sites together.
            DTM.Tolerance = 0.0;
            NetTopologySuite.Geometries.GeometryFactory gFactory = NetTopologySuite.Geometries.GeometryFactory.Default;
          NetTopologySuite.Geometries.GeometryCollection TRIANGLES =(NetTopologySuite.Geometries.GeometryCollection) DTM.GetTriangles(gFactory);
          AGE_TERRAIN_TRIANGLES = new List< NetTopologySuite.Triangulate.Tri.Tri>();
            foreach (NetTopologySuite.Geometries.Geometry T in TRIANGLES)
            {
                // The first three coordinates of each triangle polygon are its corners, and their
                // Z values are carried into CoordinateZ.
                NetTopologySuite.Geometries.CoordinateZ P1 = new NetTopologySuite.Geometries.CoordinateZ(T.Coordinates[0].X, T.Coordinates[0].Y, T.Coordinates[0].Z);
                NetTopologySuite.Geometries.CoordinateZ P2 = new NetTopologySuite.Geometries.CoordinateZ(T.Coordinates[1].X, T.Coordinates[1].Y, T.Coordinates[1].Z);
                NetTopologySuite.Geometries.CoordinateZ P3 = new NetTopologySuite.Geometries.CoordinateZ(T.Coordinates[2].X, T.Coordinates[2].Y, T.Coordinates[2].Z);
                if (LIMTRI)
                {
                    if (P1.Distance(P2) <= AGE_TERRAIN_MAXEDGE && P1.Distance(P3) <= AGE_TERRAIN_MAXEDGE && P2.Distance(P3) <= AGE_TERRAIN_MAXEDGE)
                    {
                        NetTopologySuite.Triangulate.Tri.Tri TRI = new NetTopologySuite.Triangulate.Tri.Tri(P1, P2, P3);
                        AGE_TERRAIN_TRIANGLES.Add(TRI);
                    }
                }
                else
                {
                    NetTopologySuite.Triangulate.Tri.Tri TRI = new NetTopologySuite.Triangulate.Tri.Tri(P1, P2, P3);
                    AGE_TERRAIN_TRIANGLES.Add(TRI);
                }
            }
            // Build links triangles that share edges as neighbours; it is not called on an empty
            // list, which happens when every triangle fails the edge filter.
            if (AGE_TERRAIN_TRIANGLES.Count > 0)
            {
                 NetTopologySuite.Triangulate.Tri.TriangulationBuilder.Build(AGE_TERRAIN_TRIANGLES);
            }
            return (AGE_TERRAIN_TRIANGLES);
            



        }
    }
}

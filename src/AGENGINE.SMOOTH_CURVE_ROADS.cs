/*
 * Smooths polylines and builds polygon outlines from lots and road lines with NetTopologySuite.
 * AGE_SMOOTH_CURVE can cut a line by region polygons. It resamples and interpolates the parts to
 * be smoothed, thins them through AddPlineSuave and joins them with the untouched parts.
 * AGKSampleCurve, AddPlineSuave and AddPlineSuave_OLD walk a line by arc length and pick each next
 * vertex from candidate distances by the value included_angle reports. AGE_ROAD, AGE_ROAD_OLD,
 * AGE_UNION and AGE_MERGE buffer, unite or subtract shapes and return the rings from AGE_RINGS as
 * lists of X and Y only. All members are static and keep no shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Utilities;
using NetTopologySuite.Algorithm;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices.ComTypes;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Data.SqlTypes;
using NetTopologySuite.Simplify;
using System.Windows;
using NetTopologySuite.Noding;
using NetTopologySuite.Operation.Overlay.Snap;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Operation.Polygonize;
using System.Data.SqlClient;
using Amazon.Auth.AccessControlPolicy;


namespace AGE
{
    public partial class AGENGINE    
    {
        /// <summary>
        /// With REGIONS empty, the whole of COORDS is smoothed. Otherwise only the stretches of
        /// COORDS inside the region polygons are smoothed, and the stretches outside are kept as
        /// they are. Each region list is wrapped directly in a LinearRing, so it must form a closed
        /// ring.
        /// </summary>
        public static List<List<Coordinate>> AGE_SMOOTH_CURVE(List<Coordinate> COORDS, double SPCSAMPLES, double MINSPC, double MAXSPC, double MINANG, double LENFAC, List<List<Coordinate>> REGIONS, double RG = 0)
        {

            List<List<Coordinate>> LRGPTS = new List<List<Coordinate>>();
            List<List<Coordinate>> LCOORD = new List<List<Coordinate>>();

            if (REGIONS.Count > 0)
            {
                var LRGPOLY = new List<Polygon>();
                var LINSEC = new LineString(COORDS.ToArray());

                foreach (var RegionPTS in REGIONS)
                {
                    Polygon POLY = new Polygon(new LinearRing(RegionPTS.ToArray()));
                    LRGPOLY.Add(POLY);
                }

                MultiPolygon LRGPOLY_MULTI = new MultiPolygon(LRGPOLY.ToArray());

                // The intersection holds several line pieces when the line leaves and re-enters a
                // region, and each piece is smoothed on its own below.
                var MULT_INT = LRGPOLY_MULTI.Intersection(LINSEC);
                if (!MULT_INT.IsEmpty)
                {
                    for (int REGCNT = 0; REGCNT < MULT_INT.NumGeometries; REGCNT++)
                    {
                        // Um toque num só ponto da borda não é trecho a suavizar.
                        if (MULT_INT.GetGeometryN(REGCNT).NumPoints > 1) LRGPTS.Add(MULT_INT.GetGeometryN(REGCNT).Coordinates.ToList());
                    }
                } //MULT_INT EMPTY = NO COMMON INTERSECTION

                // The difference gives the stretches outside every region; they skip resampling
                // and smoothing entirely.
                var MULT_DIF = LINSEC.Difference(LRGPOLY_MULTI);
                if (MULT_DIF != null)
                {
                    for (int REGCNT = 0; REGCNT < MULT_DIF.NumGeometries; REGCNT++)
                    {
                        LCOORD.Add(MULT_DIF.GetGeometryN(REGCNT).Coordinates.ToList());
                    }
                }//COORD NO INTERSECT REGION

            }// HAS_REGION
            else
            {
                LRGPTS.Add(COORDS);
            }// HAS_NOT_REGION


            var LSMOOTH_REGPTS = new List<List<Coordinate>>();
            foreach (var REGPTS in LRGPTS)
            {
                // COORDS is reassigned to the current piece, so from here on it no longer holds
                // the full input line.
                COORDS = REGPTS;
                var LINSEC = new LineString(COORDS.ToArray());
                var LSMOOTH_PTS = new List<Coordinate>();

                // A piece shorter than four spacings gets a spacing of a tenth of its length.
                // SPCSAMPLES keeps its changed value, so each later piece starts from the spacing
                // the previous piece ended with.
                if (LINSEC.Length < SPCSAMPLES * 4) SPCSAMPLES = LINSEC.Length / 10;
                // The sample count is rounded up to a multiple of four and the spacing recomputed
                // so the samples divide the piece evenly: a 100-long piece with spacing 7
                // truncates to 14 samples, remainder 2 lifts it to 16, and the spacing becomes
                // 6.25.
                var AG_POINTS = Convert.ToInt32(Math.Truncate(LINSEC.Length / SPCSAMPLES));
                var REMANIND = 0;
                Math.DivRem(AG_POINTS, 4, out REMANIND);
                if (REMANIND > 0) AG_POINTS = AG_POINTS + (4 - REMANIND);
                SPCSAMPLES = LINSEC.Length / AG_POINTS;

                var AG_SAMPPTS = AGK_CURVE_SAMPLE(COORDS, SPCSAMPLES);

                List<double> LSAMP_X = new List<double>();
                List<double> LSAMP_Y = new List<double>();
                for (int SAMPCNT = 0; SAMPCNT < AG_SAMPPTS.Count; SAMPCNT++)
                {
                    LSAMP_X.Add(AG_SAMPPTS[SAMPCNT].X);
                    LSAMP_Y.Add(AG_SAMPPTS[SAMPCNT].Y);
                }

                // Interpolation is asked for ten times as many points as there are samples, so 16
                // samples give 160 points.
                var LSMOOTH_XY = InterpolateXY(LSAMP_X.ToArray(), LSAMP_Y.ToArray(), LSAMP_X.Count * 10);
                var LSMOOTH_X = LSMOOTH_XY.Item1;
                var LSMOOTH_Y = LSMOOTH_XY.Item2;

                LSMOOTH_PTS = new List<Coordinate>();
                for (int SAMPCNT = 0; SAMPCNT < LSMOOTH_X.Length; SAMPCNT++)
                {
                    LSMOOTH_PTS.Add(new Coordinate(LSMOOTH_X[SAMPCNT], LSMOOTH_Y[SAMPCNT]));
                }

                // REG_MODE depends only on whether regions were passed, so it is the same for
                // every piece.
                var REG_MODE = false;
                if (REGIONS.Count > 0) REG_MODE = true;

                LSMOOTH_PTS = AddPlineSuave(LSMOOTH_PTS, MINSPC, MAXSPC, MINANG, REG_MODE);



                LSMOOTH_REGPTS.Add(LSMOOTH_PTS);
            }//LRGPTS

            // The outside stretches are appended after all smoothed pieces rather than in their
            // order along the input line, and the combined list goes to AGK_JOIN_LINES_SIMPLE.
            LSMOOTH_REGPTS.AddRange(LCOORD);
            return AGK_JOIN_LINES_SIMPLE(LSMOOTH_REGPTS);
        }// AGE_SMOOTH_CURVE


        /// <summary>
        /// Returns twice the arctangent of RG over half of MINSPA, in degrees: RG 5 and MINSPA 10
        /// give atan(1) = 45 degrees, doubled to 90.
        /// </summary>
        public static double RG2ANG(double RG, double MINSPA)
        {
            return Math.Atan(RG / (MINSPA / 2)) * 2 / Math.PI * 180;
        }

        /// <summary>
        /// Walks the line from LPTS[0], adding one vertex per step. Steps only accept candidates
        /// with POS + DIST below the total length, so POS never reaches it that way. The loop ends
        /// only through the branch that appends the last input point. LPTS needs at least two
        /// points because LPTS[1] is read on the first step.
        /// </summary>
        private static List<Coordinate> AGKSampleCurve(List<Coordinate> LPTS, double MINSPC, double MAXSPC, double MINANG, double LENFAC)
        {
            var LRET = new List<Coordinate>();

            var LINSEC = new LineString(LPTS.ToArray());
            var POS = 0.0;
            var LTOTAL = LINSEC.Length;

            LRET.Add(LPTS[0]);

            // MINANG arrives in degrees and is converted here because it is compared with
            // included_angle results in radians.
            MINANG = MINANG / 180 * Math.PI;
            while (POS < LTOTAL)
            {
                // On the first step there is no earlier vertex, so a reference point one unit from
                // LPTS[0] is built from the direction angpts gives for the first two points.
                Coordinate ANTPT = new Coordinate(0, 0);
                if (POS == 0)
                {
                    var ANGINI = angpts(LPTS[1], LPTS[0]);
                    ANTPT = PolarPoint(LPTS[0], ANGINI, 1);
                }
                else ANTPT = LRET[LRET.Count - 2]; // VÉRTICE ANTERIOR

                var CURPT = LRET.Last();
                Coordinate BESTPT = new Coordinate(0, 0);
                var BESTSPC = MAXSPC;

                Coordinate WORSTPT = new Coordinate(0, 0);
                double WORSTANG = 0;
                double WORSTSPC = MAXSPC;

                // Candidates run from MAXSPC down to MINSPC in steps of 0.1, so when several pass
                // both tests, the one kept last is the shortest.
                for (double DIST = MAXSPC; DIST >= MINSPC; DIST -= 0.1)
                {
                    if (POS + DIST < LTOTAL)
                    {
                        Coordinate TSTPT = GetPointAtDist(LPTS, POS + DIST);

                        // A point with X equal to zero counts as no point, so a candidate lying on
                        // X = 0 is ignored. The same test on BESTPT below decides whether any
                        // candidate qualified.
                        if (TSTPT.X != 0)
                        {
                            var PTANG = included_angle(ANTPT, CURPT, TSTPT);
                            if (PTANG > WORSTANG)
                            {
                                WORSTANG = PTANG;
                                WORSTPT = TSTPT;
                                WORSTSPC = DIST;
                            }

                            // The second test compares chord to arc: the straight distance from
                            // the current vertex divided by the distance walked must reach LENFAC.
                            // A 9.5 chord over a 10 walk gives 0.95.
                            if ((PTANG >= MINANG) && (DistPts(CURPT, TSTPT) / DIST >= LENFAC)) //DISTANCIA ENTRE TRECHOS
                            {
                                BESTPT = TSTPT;
                                BESTSPC = DIST;
                            }
                        }
                    }
                }

                if (BESTPT.X != 0)
                {
                    LRET.Add(BESTPT);
                    POS += BESTSPC;
                }
                else
                {
                    // Without a qualifying candidate, the one with the largest angle is taken. If
                    // no candidate was in range or none gave a positive angle, the last input
                    // point closes the list and ends the walk.
                    if (WORSTANG > 0)
                    {
                        LRET.Add(WORSTPT);
                        POS += WORSTSPC;
                    }
                    else
                    {
                        LRET.Add(LPTS.Last());
                        POS = LTOTAL;
                    }
                }
            }

            return LRET;
        }

        /// <summary>
        /// After the origin, a first point is placed MINSPA along. Each later step grows the
        /// spacing by 0.5 from MINSPA while the angle at the last kept vertex stays at or above
        /// MINANG. It takes the first point that falls below that angle, or the point at the last
        /// spacing within MAXSPA. Zero arguments fall back to 0.01, 1000000 and 1 degree.
        /// </summary>
        public static List<Coordinate> AddPlineSuave_OLD(List<Coordinate> ptColl, double MINSPA, double MAXSPA, double MINANG)
        {
            //ptColl – Array de coordenadas XYZ para gerar a pline
            //minSpa – Tamanho mínimo de spam
            //maxSpa – Tamanho máximo de spam
            //minAng – Ângulo mínimo de inclinação entre os pontos

            if (MINSPA == 0) MINSPA = 0.01;
            if (MAXSPA == 0) MAXSPA = 1000000;
            if (MINANG == 0) MINANG = 1;

            var LINSEC = new LineString(ptColl.ToArray());
            var POS = 0.0;
            var LTOTAL = LINSEC.Length;

            var RET_LIST = new List<Coordinate>();
            var MINANG_RAD = MINANG / 180 * Math.PI;

            var ORIGIN = ptColl[0];
            var RESULT = ptColl[0];
            RET_LIST.Add(new Coordinate(ORIGIN.X, ORIGIN.Y));
            var MINSPC = MINSPA;
            while (POS < LTOTAL)
            {
                if (RET_LIST.Count == 1)
                {
                    if (MINSPC < LTOTAL / 10)
                    {
                        POS += MINSPC;
                        RESULT = GetPointAtDist(ptColl, POS);
                        RET_LIST.Add(new Coordinate(RESULT.X, RESULT.Y));
                    }
                    else
                    {
                        MINSPC -= 0.5;
                        if (MINSPC < MINSPA)
                        {
                            RET_LIST.Add(new Coordinate(RESULT.X, RESULT.Y));
                            break;
                        }
                        POS = MINSPC;
                    }
                }
                else
                {
                    MINSPC = MINSPA;
                    while (true)
                    {
                        var TESTE_RESULT = GetPointAtDist(ptColl, POS + MINSPC);
                        if (POS + MINSPC <= LTOTAL)
                        {
                            if (included_angle(RET_LIST[RET_LIST.Count - 2], RET_LIST[RET_LIST.Count - 1],
                                    new Coordinate(TESTE_RESULT.X, TESTE_RESULT.Y)) >= MINANG_RAD)
                            {
                                RESULT = TESTE_RESULT;
                                if (MINSPC + 0.5 <= MAXSPA) MINSPC += 0.5;
                                else
                                {
                                    POS += MINSPC;
                                    RET_LIST.Add(new Coordinate(RESULT.X, RESULT.Y));
                                    break;
                                }
                            }
                            else
                            {
                                POS += MINSPC;
                                RESULT = TESTE_RESULT;
                                RET_LIST.Add(new Coordinate(RESULT.X, RESULT.Y));
                                break;
                            }
                        }
                        else
                        {
                            // A candidate past the end moves POS beyond LTOTAL, so the outer loop
                            // exits as well.
                            POS = LTOTAL + 1;
                            break;
                        }
                    }
                }
            }

            // RET_LIST always holds the origin here, so the last input point is always appended,
            // even when it repeats the last vertex added.
            if (RET_LIST.Count > 0)
            {
                RET_LIST.Add(ptColl.Last());
            }

            return RET_LIST;
        } //AddPlineSuave

        /// <summary>
        /// Outside region mode, the line is walked by arc length: the first step after the origin
        /// is MINSPA, and each later step is chosen by scanning spacings from MINSPA toward MAXSPA
        /// in 0.1 steps. The last input point is always appended, so the result has at least two
        /// points.
        /// </summary>
        public static List<Coordinate> AddPlineSuave(List<Coordinate> ptColl, double MINSPA, double MAXSPA, double MINANG, bool REGIONS)
        {
            //ptColl – Array de coordenadas XYZ para gerar a pline
            //minSpa – Tamanho mínimo de spam
            //maxSpa – Tamanho máximo de spam
            //minAng – Ângulo mínimo de inclinação entre os pontos

            List<Coordinate> RET_LIST = new List<Coordinate>();
            // Region mode returns the AGE_SIMPLIFY_CURVE result with tolerance 0.001 directly, so
            // MINSPA, MAXSPA, MINANG and their defaults have no effect on it.
            if (REGIONS)
            {
                RET_LIST = AGE_SIMPLIFY_CURVE(ptColl, 0.001);
                return RET_LIST;
            }

            if (MINSPA == 0) MINSPA = 0.01;
            if (MAXSPA == 0) MAXSPA = 1000000;
            if (MINANG == 0) MINANG = 1;

            var LINSEC = new LineString(ptColl.ToArray());
            var POS = 0.0;
            var LTOTAL = LINSEC.Length;
            var MINANG_RAD = MINANG / 180 * Math.PI;

            var ORIGIN = ptColl[0];

            RET_LIST.Add(new Coordinate(ORIGIN.X, ORIGIN.Y));

            var RESULT = ORIGIN;
            var MINSPC = MINSPA;

            // The test uses MINSPC as the previous scan left it, which can exceed MINSPA, so the
            // walk may stop while a MINSPA step would still fit.
            while (POS + MINSPC < LTOTAL)
            {
                MINSPC = MINSPA;

                if (RET_LIST.Count > 1)
                {
                    bool BESTANG = false;
                    double SPCOK = MINSPA; // DISTÂNCIA DO PONTO GUARDADO
                    //VERIFICA SE NUM INTERV MAX O MENOR ANG*LENGTH DE BUSCA
                    for (; MINSPC <= MAXSPA; MINSPC += 0.1)
                    {
                        var BESTPT = GetPointAtDist(ptColl, POS + MINSPC);
                        var ANGRAD = included_angle(RET_LIST[RET_LIST.Count - 2], RET_LIST[RET_LIST.Count - 1],
                                    new Coordinate(BESTPT.X, BESTPT.Y));
                        if (ANGRAD >= MINANG_RAD)
                        {
                            BESTANG = true;
                            RESULT = BESTPT;
                            SPCOK = MINSPC;
                        }
                        else
                        {
                            if (BESTANG) break; //SAI DO FOR SE ENCONTROU BESTANG
                            else
                            {
                                MINSPC = MINSPA;
                                RESULT = GetPointAtDist(ptColl, POS + MINSPC);
                                BESTANG = true; //SAI DO FOR SE ENCONTROU BESTANG
                                break;
                            }
                        }
                    }
                    POS += SPCOK; //PODE ESTOURAR O TAMANHO DA LINHA <--- TRATA NO FINAL DO LOOP
                    // BESTANG stays false only when the scan never ran, which is when MINSPA
                    // exceeds MAXSPA. The point taken then lies two MINSPA past the previous
                    // position, because POS has already moved by SPCOK.
                    if (BESTANG)
                    {
                        RET_LIST.Add(RESULT);
                    }
                    else
                    {
                        RESULT = GetPointAtDist(ptColl, POS + MINSPA);
                        RET_LIST.Add(RESULT);
                    }
                }
                else
                {
                    // The second vertex is placed MINSPA along without an angle test, since the
                    // angle needs two earlier vertices.
                    POS += MINSPC;
                    ORIGIN = GetPointAtDist(ptColl, POS);
                    RET_LIST.Add(ORIGIN);
                }
            }

            if (RET_LIST.Count > 0)
            {
                RET_LIST.Add(ptColl.Last());
            }

            return RET_LIST;
        } //AddPlineSuave

        //////////////////MANUAL//////////////////////
        // Cada anel de cada parte, o contorno e depois os furos, para dar um anel por lista.
        private static IEnumerable<LineString> AGE_RINGS(IEnumerable<Geometry> PARTES) =>
            PARTES.OfType<Polygon>().SelectMany(PC => new[] { PC.ExteriorRing }.Concat(PC.InteriorRings));

        /// <summary>
        /// Buffers each curve into a strip SPC wide and subtracts the strips from every boundary
        /// that meets them, returning the rings of what remains. Boundaries that meet no strip give
        /// no output, and a boundary whose test or difference throws is dropped by the empty catch.
        /// </summary>
        public static List<List<Coordinate>> AGE_ROAD_OLD(List<MultiPolygon> LBND, List<LineString> LCURVE, double SPC)
        {
            var BUFFER_PARAMS = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Round,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Mitre,

            };

            List<Geometry> BUF_CURVE = new List<Geometry>();
            var BUF_CURVE_MULT = new Polygon[LCURVE.Count];

            for (int CUR_CNT = 0; CUR_CNT < LCURVE.Count; CUR_CNT++)
            {
                var BUFFER_CURVE = LCURVE[CUR_CNT].Buffer(SPC / 2, BUFFER_PARAMS);
                if (BUFFER_CURVE != null)
                {
                    // The cast needs the buffer to be a single Polygon. A buffer of any other
                    // geometry type raises InvalidCastException here, outside the try, which ends
                    // the method.
                    var LBUFF_CURVE = (Polygon)BUFFER_CURVE; // COM OS FUROS DE UMA CURVA EM LAÇO
                    BUF_CURVE_MULT[CUR_CNT] = LBUFF_CURVE;
                }
            }
            var BUF_CURVE_MULTI = new MultiPolygon(BUF_CURVE_MULT);

            foreach (var BUND in LBND)
            {
                try
                {
                    if (BUND.Intersects(BUF_CURVE_MULTI))
                    {
                        Geometry BASINT = BUND.Difference(BUF_CURVE_MULTI);
                        if (BASINT != null)
                        {
                            for (int GEXT_CNT = 0; GEXT_CNT < BASINT.NumGeometries; GEXT_CNT++)
                            {
                                BUF_CURVE.Add(BASINT.GetGeometryN(GEXT_CNT));
                            }
                        }
                    }
                }
                catch { }
            }

            List<List<Coordinate>> RESULT_PTS = new List<List<Coordinate>>();
            foreach (var BUFF_CURVE in AGE_RINGS(BUF_CURVE))
            {
                var EXT_COORDS = BUFF_CURVE.Coordinates;
                var LCOORDS = new List<Coordinate>();
                foreach (var CUR in EXT_COORDS)
                {
                    LCOORDS.Add(new Coordinate(CUR.X, CUR.Y));
                }
                RESULT_PTS.Add(LCOORDS);
            }

            return RESULT_PTS;
        }

        //////////////////MANUAL//////////////////////
        public static (List<List<Coordinate>>, List<List<Coordinate>>) AGE_ROAD(List<MultiPolygon> LBND, List<LineString> LCURVE, double SPC)
        {
            // Unlike AGE_ROAD_OLD, all strips and all boundaries are first united, and when they
            // do not meet, the united boundaries are returned whole. If either list is empty, both
            // results are empty, and the second tuple item is always empty.
            var BUFFER_PARAMS = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Round,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Mitre,

            };

            List<List<Coordinate>> ROAD_SSA_OLD = new List<List<Coordinate>>();

            List<Geometry> BUF_CURVE = new List<Geometry>();
            List<List<Coordinate>> RESULT_PTS = new List<List<Coordinate>>();


            if (LBND.Count > 0 && LCURVE.Count > 0)
            {
                // Each side of a line gets SPC/2, so SPC is the full road width, and the round
                // caps extend the strip past each line end by the same half width.
                var BUFFER_CURVE = LCURVE[0].Buffer(SPC / 2, BUFFER_PARAMS);

                for (int CUR_CNT = 1; CUR_CNT < LCURVE.Count; CUR_CNT++)
                {
                    var LBUFF_CURVE = LCURVE[CUR_CNT].Buffer(SPC / 2, BUFFER_PARAMS);
                    if (LBUFF_CURVE != null)
                    {
                        BUFFER_CURVE = BUFFER_CURVE.Union(LBUFF_CURVE);
                    }
                }

                Geometry BAND = LBND[0];
                for (int BND_CNT = 1; BND_CNT < LBND.Count; BND_CNT++)
                {
                    BAND = BAND.Union(LBND[BND_CNT]);
                }


                if (BAND.Intersects(BUFFER_CURVE))
                {
                    Geometry BDIF = BAND.Difference(BUFFER_CURVE);
                    if (BDIF != null)
                    {
                        for (int GEXT_CNT = 0; GEXT_CNT < BDIF.NumGeometries; GEXT_CNT++)
                        {
                            BUF_CURVE.Add(BDIF.GetGeometryN(GEXT_CNT));
                        }
                    }
                }
                else
                {
                    // With no overlap, each polygon of the united boundaries becomes one entry
                    // unchanged.
                    for (int GEXT_CNT = 0; GEXT_CNT < BAND.NumGeometries; GEXT_CNT++)
                    {
                        BUF_CURVE.Add(BAND.GetGeometryN(GEXT_CNT));
                    }
                }

                foreach (var BUFF_CURVE in AGE_RINGS(BUF_CURVE))
                {
                    // Each ring of a piece, its shell and then each hole, becomes a list of its own.
                    // Z is dropped by copying only X and Y.
                    var EXT_COORDS = BUFF_CURVE.Coordinates;
                    var LCOORDS = new List<Coordinate>();
                    foreach (var CUR in EXT_COORDS)
                    {
                        LCOORDS.Add(new Coordinate(CUR.X, CUR.Y));
                    }
                    if (LCOORDS.Count > 0) RESULT_PTS.Add(LCOORDS);
                }
            }
            return (RESULT_PTS, ROAD_SSA_OLD);
        }

        /// <summary>
        /// Merges boundaries by growing each by MAXW, uniting them and shrinking the union by MAXW
        /// again. Parts less than about twice MAXW apart end up joined: two lots 3 apart with MAXW
        /// 2 overlap after growing and stay connected after shrinking. The second tuple item is
        /// always empty.
        /// </summary>
        public static (List<List<Coordinate>>, List<List<Coordinate>>) AGE_UNION(List<MultiPolygon> LBND, double MAXW)
        {
            var BUFFER_PARAMS = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Round,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Round,
                SimplifyFactor = 0.1,

            };

            List<List<Coordinate>> ROAD_SSA_OLD = new List<List<Coordinate>>();

            List<Geometry> BUF_CURVE = new List<Geometry>();
            List<List<Coordinate>> RESULT_PTS = new List<List<Coordinate>>();


            foreach (MultiPolygon BND in LBND)
            {
                var BUFFER_CURVE = BND.Buffer(MAXW, BUFFER_PARAMS);
                if (BUFFER_CURVE!=null) BUF_CURVE.Add(BUFFER_CURVE);
            }


            if (BUF_CURVE.Count>0){
                Geometry BAND = BUF_CURVE[0];
                for (int BND_CNT = 1; BND_CNT < BUF_CURVE.Count; BND_CNT++)
                {
                    BAND = BAND.Union(BUF_CURVE[BND_CNT]);
                }
                // Shrinking by the same distance brings the outer edges back near their original
                // place while keeping the bridges formed between close parts.
                BAND = BAND.Buffer(-MAXW, BUFFER_PARAMS);

                BUF_CURVE = new List<Geometry>();
                for (int GEXT_CNT = 0; GEXT_CNT < BAND.NumGeometries; GEXT_CNT++)
                {
                    BUF_CURVE.Add(BAND.GetGeometryN(GEXT_CNT));
                }
            }

            foreach (var BUFF_CURVE in AGE_RINGS(BUF_CURVE))
            {
                var EXT_COORDS = BUFF_CURVE.Coordinates;
                var LCOORDS = new List<Coordinate>();
                foreach (var CUR in EXT_COORDS)
                {
                    LCOORDS.Add(new Coordinate(CUR.X, CUR.Y));
                }
                if (LCOORDS.Count > 0) RESULT_PTS.Add(LCOORDS);
            }

            return (RESULT_PTS, ROAD_SSA_OLD);
        }

        /// <summary>
        /// Applies the same grow, unite and shrink as AGE_UNION to lines buffered by RAIO. A line
        /// has no area, so only space the union filled between strips, such as gaps between lines
        /// less than about twice RAIO apart, can remain after shrinking.
        /// </summary>
        public static List<List<Coordinate>> AGE_MERGE(List<List<Coordinate>> LLCOORDS, double RAIO)
        {
            var BUFFER_PARAMS = new BufferParameters
            {
                IsSingleSided = false,
                EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Round,
                JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Round,
                SimplifyFactor = 0.1,

            };

            List<Geometry> BUF_CURVE = new List<Geometry>();


            foreach (var COORDS in LLCOORDS)
            {
                var BUFFER_CURVE = new LineString(COORDS.ToArray()).Buffer(RAIO, BUFFER_PARAMS);
                if (BUFFER_CURVE != null) BUF_CURVE.Add(BUFFER_CURVE);
            }


            if (BUF_CURVE.Count > 0)
            {
                Geometry BAND = BUF_CURVE[0];
                for (int BND_CNT = 1; BND_CNT < BUF_CURVE.Count; BND_CNT++)
                {
                    BAND = BAND.Union(BUF_CURVE[BND_CNT]);
                }
                BAND = BAND.Buffer(-RAIO, BUFFER_PARAMS);

                BUF_CURVE = new List<Geometry>();
                for (int GEXT_CNT = 0; GEXT_CNT < BAND.NumGeometries; GEXT_CNT++)
                {
                    BUF_CURVE.Add(BAND.GetGeometryN(GEXT_CNT));
                }
            }

            // Each remaining ring, outer and holes alike, becomes its own list of X and Y values,
            // and empty rings are skipped.
            var RESULT_PTS = new List<List<Coordinate>>();
            foreach (var BUFF_CURVE in AGE_RINGS(BUF_CURVE))
            {
                var EXT_COORDS = BUFF_CURVE.Coordinates;
                var LCOORDS = new List<Coordinate>();
                foreach (var CUR in EXT_COORDS)
                {
                    LCOORDS.Add(new Coordinate(CUR.X, CUR.Y));
                }
                if (LCOORDS.Count > 0) RESULT_PTS.Add(LCOORDS);
            }

            return RESULT_PTS;
        }


    }//classe


} //Namespace

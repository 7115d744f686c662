/*
 * Builds field-line geometry from NetTopologySuite buffers and offsets, in two static methods that
 * share no state. AGE_HEADLANDS rings each boundary polygon with level lines at growing buffer
 * distances, optionally flanked by crop strips, and drops any vertex that sits exactly on the
 * source boundary. AGE_FURROWS lays parallel copies of a guide curve, open or closed, at a fixed
 * spacing toward a reference point. It clips each copy to the fields after cutting away buffered
 * cover polygons, or to optional cut polygons, and flags each piece as a step line and as lying
 * beside a cover. Crop lines around each furrow level are clipped the same way into a separate
 * list, and both methods return tuples of coordinate lists.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Union;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AGE
{
    public partial class AGENGINE
    {

        /// <summary>
        /// Returns, in order, the inner level lines, the crop strips, and the final headland edge,
        /// which goes in the external list when SPC is zero or negative and in the internal list
        /// when SPC is positive. Every boundary must be a closed ring, since it becomes a
        /// LinearRing. An empty LBNDS gives four empty lists. With NLINES at zero only the last
        /// level, at SPC/2, is built, so no level lines or crops come out.
        /// </summary>
        public static (List<List<Coordinate>>, List<List<Coordinate>>, List<List<Coordinate>>, List<List<Coordinate>>) AGE_HEADLANDS(List<List<Coordinate>>LBNDS,int NLINES,double SPC,bool WITHCROP,double QTDCROP,double SPCCROP,bool ROUND)
        {
            // Square end caps and mitred joins keep the corners of each level sharp instead of
            // rounded.
            NetTopologySuite.Operation.Buffer.BufferParameters BPARAMSLIN = new NetTopologySuite.Operation.Buffer.BufferParameters();
            BPARAMSLIN.IsSingleSided = true;
            BPARAMSLIN.EndCapStyle = NetTopologySuite.Operation.Buffer.EndCapStyle.Square;
            BPARAMSLIN.JoinStyle = NetTopologySuite.Operation.Buffer.JoinStyle.Mitre;
            List<List<Coordinate>> plines = new List<List<Coordinate>>();
            List<List<Coordinate>> pcrops = new List<List<Coordinate>>();
            List<List<Coordinate>> hdexternal = new List<List<Coordinate>>();
            List<List<Coordinate>> hdinternal = new List<List<Coordinate>>();
            bool QTDCROPPAR = false;
            // QTDCROPPAR is true when QTDCROP is even: for 4, truncate(2)*2 equals 4; for 3 it
            // stays false. It decides whether crop strips start half a crop spacing from the level
            // line.
            if(Math.Truncate(QTDCROP / 2)*2 == QTDCROP)
            {
                QTDCROPPAR = true;
            }
            for (int n = 0; n < LBNDS.Count; n++)
            {
                List<Coordinate> boundary = LBNDS[n];
                // The boundary list must already repeat its first point at the end to form a valid
                // ring.
                Polygon p1 = new Polygon(new NetTopologySuite.Geometries.LinearRing(boundary.ToArray()));

                // One BufferOp per boundary is reused for every level and crop distance below.
                NetTopologySuite.Operation.Buffer.BufferOp bufOp = new NetTopologySuite.Operation.Buffer.BufferOp(p1, BPARAMSLIN); //Gera os buffers dos níveis
                // SIGNAL stays 1, so only the sign of SPC decides which way the levels move.
                double SIGNAL = 1;                

                double BD = 0;
                // Distances add half a spacing at the first and last level and a full spacing in
                // between: NLINES 3 and SPC 4 give 2, 6 and 10 for the three lines and 12 for the
                // headland edge.
                for (int l = 1; l <= NLINES + 1; l++)
                {
                    if (l == 1 || l == NLINES + 1)
                    {
                        BD += SPC / 2;
                    }
                    else
                    {
                        BD += SPC;
                    }
                    NetTopologySuite.Geometries.Geometry dif = bufOp.GetResultGeometry(BD * SIGNAL);
                    if (!dif.IsEmpty)
                    {
                        // A buffer can come back as several parts; each part is handled on its own
                        // under the index ingeo.
                        for (int ingeo = 0; ingeo < dif.NumGeometries; ingeo++)
                        {
                            List<Coordinate> lst_coord = new List<Coordinate>();
                            for (int j = 0; j < dif.GetGeometryN(ingeo).Coordinates.Count(); j++)
                            {
                                lst_coord.Add(dif.GetGeometryN(ingeo).Coordinates[j]);
                            }
                            // The first coordinate is appended once more at the end of the copied
                            // part.
                            lst_coord.Add(dif.GetGeometryN(ingeo).Coordinates[0]);

                            List<Coordinate> NEWLST_coord = new List<Coordinate>();

                            // Vertices equal in X and Y to a vertex of the source boundary are
                            // dropped, so points the buffer shares with the boundary do not
                            // reappear in the output.
                            for (int j = 0; j < lst_coord.Count(); j++)
                            {
                                if (!boundary.Contains(lst_coord[j]))
                                {
                                    NEWLST_coord.Add(lst_coord[j]);
                                }
                            }
                            // Levels before the last become lines; the last level is the headland
                            // edge and is sorted by the sign of SPC.
                            if (l != NLINES + 1)
                            {
                                plines.Add(NEWLST_coord);
                            }
                            else
                            {
                                if (SPC > 0)
                                {
                                    hdinternal.Add(NEWLST_coord);
                                }
                                else
                                {
                                    hdexternal.Add(NEWLST_coord);
                                }
                            }

                            //Adiciona os cortes
                            if (l != NLINES + 1)
                            {
                                // SIGNALVAL is +1 for the first pass of crops and -1 for the
                                // second, placing strips on both sides of the level at the same
                                // distances.
                                int SIGNALVAL = 1;
                                if (WITHCROP)
                                {
                                    // With an odd count the level line itself is one of the crop
                                    // strips, and the remaining strips pair up around it.
                                    if (Math.Truncate(QTDCROP / 2) * 2 < QTDCROP)
                                    {
                                        pcrops.Add(NEWLST_coord);
                                    }

                                    for (int signalcrop = 0; signalcrop < 2; signalcrop++)
                                    {
                                        // DBUFCROP restarts at zero for each side.
                                        double DBUFCROP = 0;
                                        // For an even count the first strip sits half a crop
                                        // spacing out: QTDCROP 4 and SPCCROP 1 give 0.5 and 1.5 on
                                        // each side; QTDCROP 3 gives the level itself plus 1 on
                                        // each side.
                                        for (int c = 0; c < Math.Truncate(QTDCROP / 2); c++)
                                        {
                                            lst_coord = new List<Coordinate>();
                                            if (QTDCROPPAR && c == 0)
                                            {
                                                DBUFCROP = SPCCROP / 2;
                                            }
                                            else
                                            {
                                                DBUFCROP += SPCCROP;
                                            }
                                            // The crop buffer is read with the same part index as
                                            // the level buffer, so parts are matched by position; a
                                            // level part past the crop buffer's parts gets no strip.
                                            NetTopologySuite.Geometries.Geometry difcrop = bufOp.GetResultGeometry((BD * SIGNAL) + (DBUFCROP * SIGNALVAL));
                                            if (difcrop.IsEmpty || ingeo >= difcrop.NumGeometries) continue;
                                            for (int j = 0; j < difcrop.GetGeometryN(ingeo).Coordinates.Count(); j++)
                                            {
                                                lst_coord.Add(difcrop.GetGeometryN(ingeo).Coordinates[j]);
                                            }
                                            lst_coord.Add(difcrop.GetGeometryN(ingeo).Coordinates[0]);
                                            // NEWLST_coord gets a fresh list here, so the level
                                            // line already stored in plines is not altered.
                                            NEWLST_coord = new List<Coordinate>();
                                            for (int j = 0; j < lst_coord.Count(); j++)
                                            {
                                                if (!boundary.Contains(lst_coord[j]))
                                                {
                                                    NEWLST_coord.Add(lst_coord[j]);
                                                }
                                            }
                                            pcrops.Add(NEWLST_coord);
                                        }
                                        SIGNALVAL = -1;
                                    }
                                }                  
                            }

                       
                        }
                    }
                    
                }
            }
            // Results are gathered by boundary, then by level, then by buffer part.
            return (plines, pcrops, hdexternal, hdinternal);
        }

        /// <summary>
        /// Returns the furrows, the crop lines, the step flags, SIGNAL and the cover flags. The
        /// furrow list and both flag lists grow together, so index k in each refers to the same
        /// furrow. When DREF is below SPC no level is laid and all lists come back empty. An error
        /// outside the per-field guards shows a message box and returns what was built so far.
        /// </summary>
        public static (List<List<Coordinate>>, List<List<Coordinate>>, List<Boolean>,int, List<Boolean>) AGE_FURROWS(List<List<Coordinate>> LFIELDS, List<List<Coordinate>> LCOBERTURAS, List<Coordinate> CURVE, Coordinate PT,double SPC, bool WITHCROP,double QTDCROP, double SPCCROP,int STEPREF,bool ROUND,double SPCCARR,int ALIGN, List<List<Coordinate>> LCVR)
        {
            bool CLOSED = false;
            // A curve whose ends are within 1e-4 is treated as closed; the first point is appended
            // to the list the caller passed in, closing it exactly.
            if(CURVE.Last().Distance(CURVE.First())<1e-4)
            {
                CURVE.Add(CURVE.First());
                CLOSED = true;
            }
            // AGE_SIMPLIFY_CURVE runs with 0.01 on the curve whether open or closed.
            CURVE = AGE_SIMPLIFY_CURVE(CURVE, 0.01);
            if(!CLOSED)
            {
                // An open curve goes through AE_ESTENDE_CURVA with 1000 and both flags set, before
                // any offset is taken.
                CURVE = AE_ESTENDE_CURVA(CURVE, 1000, true, true);
            }
            else
            {
                // A closed curve is closed again if its ends drifted apart, since a LinearRing is
                // built from it below.
                if(CURVE.Last().Distance(CURVE.First())>1e-4)
                {
                    CURVE.Add(CURVE.First());
                }
            }
            List<List<Coordinate>> LST_FURROWS = new List<List<Coordinate>>();
            List<List<Coordinate>> LST_CROPS_FUR = new List<List<Coordinate>>();
            List<bool> ISSTEP = new List<bool>();
            List<bool> RIBUSE = new List<bool>();
            int SIGNAL = 1;
            int NRIB = 0;
            // STEPREF below 1 is raised to 1, which keeps DivRem from dividing by zero.
            if (STEPREF <= 0) STEPREF = 1;
            try
            {
                LineString REFLINE = AGE_LINESTRING(CURVE);
                Point p1 = new Point(PT);
                // DREF, the distance from PT to the curve, bounds how many levels are laid.
                double DREF = REFLINE.Distance(p1);
                // Copies offset 0.1 each way tell which side PT is on: the copy farther from PT
                // lies on the other side.
                LineString LINPOS = AGE_LINESTRING(AgkOffset_Fast(CURVE, 0.1, ROUND, true));
                LineString LINNEG = AGE_LINESTRING(AgkOffset_Fast(CURVE, -0.1, ROUND, true));
                double DLINPOS = LINPOS.Distance(p1);
                double DLINNEG = LINNEG.Distance(p1);
                Polygon APOLY = null;
                if (CLOSED)
                {
                    // A closed curve becomes a polygon, and its outward and inward 0.1 buffers
                    // replace the offsets for the side test, so SIGNAL -1 then means PT is nearer
                    // the inner buffer.
                    APOLY = new Polygon(new NetTopologySuite.Geometries.LinearRing(CURVE.ToArray()));
                    LineString LINPOSP = new LineString(APOLY.Buffer(0.1).Coordinates);
                    LineString LINNEGP = new LineString(APOLY.Buffer(-0.1).Coordinates);
                    DLINPOS = LINPOSP.Distance(p1);
                    DLINNEG = LINNEGP.Distance(p1);
                }
                SIGNAL = 1;
                // SIGNAL is +1 when PT is nearer the positive copy or equally near, and -1
                // otherwise; it is multiplied into every level offset and also returned.
                if (DLINPOS > DLINNEG)
                {
                    SIGNAL = -1;
                }

                if (!CLOSED)//SE A LINHA NAO FOR UM POLIGONO
                {
                    // Only the first field is used for alignment; LFIELDS must hold at least one
                    // field or the outer catch reports the error.
                    var FIRSTFIELD = new Polygon(new LinearRing(LFIELDS[0].ToArray()));
                    // LREF is the curve moved to PT's distance on PT's side.
                    LineString LREF = AGE_LINESTRING(AgkOffset_Fast(CURVE, DREF*SIGNAL, ROUND, true));
                    double DBEGIN = REFLINE.Distance(FIRSTFIELD);
                    double DEND = LREF.Distance(FIRSTFIELD);
                    double DLATERAL = REFLINE.Distance(LREF) - (DBEGIN + DEND);
                    double DOFFSET = (DLATERAL - (Math.Truncate(DLATERAL/SPC)*SPC))/2;
                    
                    // ALIGN 1 moves the curve onto the near edge of the first field; ALIGN 2 also
                    // adds DOFFSET so the leftover is split between both edges, and needs both
                    // gaps positive. Other values leave the curve in place. DREF and REFLINE keep
                    // the unshifted values.
                    if(DBEGIN>0 && ALIGN == 1)
                    {
                        CURVE = AgkOffset_Fast(CURVE, DBEGIN * SIGNAL, ROUND, true);
                    }
                    if(DBEGIN > 0 && DEND >0 && ALIGN == 2)
                    {
                        CURVE = AgkOffset_Fast(CURVE, (DBEGIN+DOFFSET) * SIGNAL, ROUND, true);
                    }
                }

                if (DREF >= SPC)
                {
                    // nlevels counts whole spacings within DREF, and the loop includes level 0 on
                    // the curve itself: DREF 10.5 and SPC 3 give levels at 0, 3, 6 and 9.
                    int nlevels = Convert.ToInt32(Math.Truncate(DREF / Math.Abs(SPC)));
                    for (int i = 0; i <= nlevels; i++)
                    {
                        // Level 0 uses the curve; later levels offset an open curve or buffer the
                        // polygon of a closed one.
                        List<Coordinate> RLINE = CURVE;
                        if (!CLOSED)
                        {
                            if (i > 0)
                            {
                                RLINE = AgkOffset_Fast(CURVE, SPC * i * SIGNAL, ROUND, true);
                            }
                        }
                        else
                        {
                            if (i > 0)
                            {
                                RLINE = APOLY.Buffer(SPC * i * SIGNAL).Coordinates.ToList();
                            } 
                        }

                        bool IS_STEP = false;
                        // With STEPREF at least 1 here, every STEPREF-th level from 0 is a step:
                        // STEPREF 3 marks levels 0, 3 and 6.
                        if (STEPREF > 0)
                        {
                            int REST;
                            Math.DivRem(i, STEPREF, out REST);
                            if (REST == 0)
                            {
                                IS_STEP = true;
                            }
                        }
                        // The buffer of a closed curve can split into parts: its boundary keeps each
                        // ring apart, where RLINE's coordinates would join them into one line.
                        NetTopologySuite.Geometries.Geometry IREF = CLOSED && i > 0 ? APOLY.Buffer(SPC * i * SIGNAL).Boundary : new LineString(RLINE.ToArray());
                        foreach (List<Coordinate> VPOL in LFIELDS)
                        {
                            // Each field is clipped on its own, so a furrow crossing two fields
                            // comes out as separate pieces.
                            NetTopologySuite.Geometries.Geometry LNEW = new Polygon(new LinearRing(VPOL.ToArray()));
                            List<Polygon> NPL = new List<Polygon>();
                            // Each cover meeting the field is cut out with a margin of SPCCARR, or
                            // only 0.1 when the cover lies within 0.1 of the unshifted curve; NPL
                            // keeps the covers that were cut. A cover whose geometry throws is
                            // skipped and the field stays as it was.
                            foreach (List<Coordinate> VCOB in LCOBERTURAS)
                            {
                                var LCOB = new Polygon(new LinearRing(VCOB.ToArray()));
                                try
                                {
                                    if (LCOB.Intersects(LNEW))
                                    {
                                        var blSPC = SPCCARR;
                                        bool NEARREF = LCOB.Distance(REFLINE) <= .1;
                                        if(NEARREF)
                                        {
                                            blSPC = .1;
                                        }
                                        LNEW = LNEW.Difference(LCOB.Buffer(blSPC));
                                        NPL.Add(LCOB);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            try
                            {
                                NetTopologySuite.Geometries.Geometry I = null;
                                // Without LCVR the furrow is clipped to the field; with LCVR it is
                                // clipped only to the polygon parts of each cut polygon grown by
                                // 0.01 and trimmed to the field, and line or point parts of that
                                // trim are dropped.
                                if (LCVR == null)
                                {
                                    I = LNEW.Intersection(IREF);

                                }
                                else
                                {
                                    List<Polygon> LMLPL = new List<Polygon>();
                                    foreach(var VCC in LCVR)
                                    {
                                        Polygon VPOLCOR = new Polygon(new LinearRing(VCC.ToArray()));
                                        // O corte pode ter várias partes e furos (obstáculos): cada parte entra inteira.
                                        var VCORTE = VPOLCOR.Buffer(0.01).Intersection(LNEW);
                                        for (int gc = 0; gc < VCORTE.NumGeometries; gc++) if (VCORTE.GetGeometryN(gc) is Polygon VPC) LMLPL.Add(VPC);
                                    }

                                    var MLPL = new MultiPolygon(LMLPL.ToArray());
                                    I = MLPL.Intersection(IREF);
                                }
                                if (I != null)
                                {
                                    // At level 0 a result of five or more parts is discarded
                                    // whole; from level 1 on every result is kept.
                                    if( i!=0 || I.NumGeometries<5)//Não valida o que não for uma linha completa
                                    {

                                        for (int ig = 0; ig < I.NumGeometries; ig++)
                                        {
                                            bool ISIN = false;
                                            foreach (Polygon VCOB in NPL)
                                            {
                                               
                                                // A piece counts as beside a cover only when SPCCARR
                                                // is exactly 0.1 and the piece comes within 0.15 of
                                                // one of the covers cut from this field.
                                                if (SPCCARR ==.1 && I.GetGeometryN(ig).IsWithinDistance(VCOB, SPCCARR + .05))
                                                {
                                                    ISIN = true;
                                                    break;
                                                }
                                            }
                                            List<Coordinate> listcoord = new List<Coordinate>();
                                            for (int j = 0; j < I.GetGeometryN(ig).Coordinates.Count(); j++)
                                            {
                                                listcoord.Add(I.GetGeometryN(ig).Coordinates[j]);
                                            }
                                            // Empty pieces are skipped, and LST_FURROWS, ISSTEP
                                            // and RIBUSE each get one entry together, which keeps
                                            // their indexes aligned.
                                            if (listcoord.Count > 0)
                                            {

                                                LST_FURROWS.Add(listcoord);
                                                ISSTEP.Add(IS_STEP);
                                                if (ISIN)
                                                {
                                                    NRIB++;
                                                }
                                                RIBUSE.Add(ISIN);
                                            }
                                        }

                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                        }

                        //CORTES
                        if (WITHCROP)
                        {
                            // dif is half a crop spacing for an even QTDCROP and zero for an odd
                            // one, so even counts straddle the level and odd counts center on it.
                            double dif = 0;
                            if (Math.Truncate(QTDCROP / 2) * 2 == QTDCROP)
                            {
                                dif = SPCCROP / 2;
                            }
                            List<List<Coordinate>> LCROPSFUR = new List<List<Coordinate>>();
                            if (!CLOSED)
                            {
                                if (Math.Truncate(QTDCROP / 2) * 2 < QTDCROP)//Se for ímpar eu gero uma faixa de corte
                                {
                                    // At level 0 an offset under 0.01 uses the curve itself
                                    // instead of a zero offset.
                                    if(SPC * i - (dif) < .01)
                                    {
                                        LCROPSFUR.Add(CURVE);
                                    }
                                    else
                                    {
                                        LCROPSFUR.Add(AgkOffset_Fast(CURVE, (SPC * i - (dif)) * SIGNAL, ROUND, true));
                                    }
                                    
                                }
                                // Positive-side strips add c*SPCCROP-dif and negative-side strips
                                // subtract it, unscaled by SIGNAL; at level 0 only PT's side is
                                // filled. Example: SPC 4, level 2, SIGNAL 1, QTDCROP 4, SPCCROP 1
                                // give 8.5 and 9.5 here and 7.5 and 6.5 below; QTDCROP 3 gives 8,
                                // then 9 and 7.
                                if (SIGNAL > 0 || i > 0)
                                {
                                    for (int c = 1; c <= Math.Truncate(QTDCROP / 2); c++)
                                    {
                                        LCROPSFUR.Add(AgkOffset_Fast(CURVE, ((SPC * i) * SIGNAL) + ((c * SPCCROP - (dif))), ROUND, true));
                                    }
                                }
                                if (SIGNAL < 0 || i > 0)
                                {
                                    for (int c = 1; c <= Math.Truncate(QTDCROP / 2); c++)
                                    {
                                        LCROPSFUR.Add(AgkOffset_Fast(CURVE, ((SPC * i) * SIGNAL) - (c * SPCCROP - (dif)), ROUND, true));
                                    }
                                }
                            }
                            else
                            {
                                RLINE = APOLY.Buffer(SPC * i * SIGNAL).Coordinates.ToList();
                                // Cada anel do buffer vira uma faixa própria, como nos sulcos acima.
                                IEnumerable<List<Coordinate>> ANEIS(NetTopologySuite.Geometries.Geometry B) => Enumerable.Range(0, B.Boundary.NumGeometries).Select(k => B.Boundary.GetGeometryN(k).Coordinates.ToList());
                                if (Math.Truncate(QTDCROP / 2) * 2 < QTDCROP)//Se for ímpar eu gero uma faixa de corte
                                {
                                    // For a closed curve the same distances are buffer widths of
                                    // the polygon, with no 0.01 guard, so the odd center strip at
                                    // level 0 comes from a zero-width buffer.
                                    LCROPSFUR.AddRange(ANEIS(APOLY.Buffer((SPC * i - (dif)) * SIGNAL)));
                                }
                                if (SIGNAL > 0 || i > 0)
                                {
                                    for (int c = 1; c <= Math.Truncate(QTDCROP / 2); c++)
                                    {
                                        LCROPSFUR.AddRange(ANEIS(APOLY.Buffer(((SPC * i) * SIGNAL) + ((c * SPCCROP - (dif))))));
                                    }
                                }
                                if (SIGNAL < 0 || i > 0)
                                {
                                    for (int c = 1; c <= Math.Truncate(QTDCROP / 2); c++)
                                    {
                                        LCROPSFUR.AddRange(ANEIS(APOLY.Buffer(((SPC * i) * SIGNAL) - (c * SPCCROP - (dif)))));
                                    }
                                }
                            }
                            // Every crop line is clipped against every field after subtracting
                            // covers buffered by SPCCARR with no 0.1 exception, and LCVR is not
                            // applied; a failure shows a message box and the loops go on.
                            foreach (List<Coordinate> vpincrops in LCROPSFUR)
                            {
                                LineString LNEWCROP = new LineString(vpincrops.ToArray());
                                foreach (List<Coordinate> VPOL in LFIELDS)
                                {
                                    NetTopologySuite.Geometries.Geometry LNEW = new Polygon(new LinearRing(VPOL.ToArray()));
                                    foreach (List<Coordinate> VCOB in LCOBERTURAS)
                                    {
                                        Polygon LCOB = new Polygon(new LinearRing(VCOB.ToArray()));
                                        try
                                        {
                                            if (LCOB.Intersects(LNEW))
                                            {

                                                LNEW = LNEW.Difference(LCOB.Buffer(SPCCARR));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show(ex.Message);
                                        }
                                    }
                                    try
                                    {
                                        NetTopologySuite.Geometries.Geometry I = LNEW.Intersection(LNEWCROP);
                                        if (I != null)
                                        {
                                            for (int ig = 0; ig < I.NumGeometries; ig++)
                                            {
                                                List<Coordinate> listcoord = new List<Coordinate>();
                                                for (int j = 0; j < I.GetGeometryN(ig).Coordinates.Count(); j++)
                                                {
                                                    listcoord.Add(I.GetGeometryN(ig).Coordinates[j]);
                                                }
                                                if (listcoord.Count > 0)
                                                {

                                                    LST_CROPS_FUR.Add(listcoord);
                                                }
                                            }

                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(ex.Message);
                                    }
                                }
                            }
                        }

                    }
                }             

            }
            catch(Exception ex)
            {
                // Any other error shows the full exception text, and the method still returns the
                // lists built so far.
                System.Windows.Forms.MessageBox.Show("ERROR " + ex.ToString());
            }


            // SIGNAL is returned so the caller knows which side of the curve the levels were laid
            // on.
            return (LST_FURROWS, LST_CROPS_FUR, ISSTEP,SIGNAL, RIBUSE);
        }

        
    }
}

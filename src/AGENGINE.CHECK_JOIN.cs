/*
 * Geometry helpers built on NetTopologySuite that test object coordinates against a limit ring,
 * pick furrow pieces inside a selected region, and stitch line pieces into longer chains.
 * AGE_CHECK scores how much of an object line falls in a buffered limit, or how evenly it keeps
 * its distance from the limit edge. AGK_FURROWS uses the ray-casting IsPointInPolygon4 to choose
 * candidate rings around a coordinate, then clips the LST_FURROWS geometries to the region they
 * form. The join methods merge coordinate lists whose ends meet, using rounded text, a fixed 0.01
 * distance, a caller tolerance or the library LineMerger. Several methods change the lists passed
 * in, so callers needing the originals should pass copies.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using System;
using System.Collections.Generic;
using System.Linq;
namespace AGE
{
    public partial class AGENGINE
    {
        /// <summary>
        /// Returns whether COORDS_OBJ fits the limit ring COORDS_LIM. Two or more object points are
        /// read as a line, one point as a point, and no points give false. Every branch that has
        /// object points builds a LinearRing from COORDS_LIM, so it must be a closed ring.
        /// </summary>
        public static Boolean AGE_CHECK(List<NetTopologySuite.Geometries.Coordinate> COORDS_LIM, List<NetTopologySuite.Geometries.Coordinate> COORDS_OBJ, Double TOLERANCE, Double ACCEPTFACTOR, Boolean ASBND, Boolean FLEXIBLE)
        {
            Boolean ret = false;
            Double factor = 0;
            if (COORDS_OBJ.Count > 1)
            {
                // As a boundary, the object line is closed by repeating its first point. This
                // appends to the caller's list.
                if (ASBND && COORDS_OBJ[0].Distance(COORDS_OBJ.Last()) > 0)
                {
                    COORDS_OBJ.Add(COORDS_OBJ[0]);
                }
                // A zero ACCEPTFACTOR means any contact counts. Otherwise the share of the object
                // within the tolerance zone is measured.
                if (ACCEPTFACTOR != 0)
                {
                    if (ASBND)
                    {

                        // Here the limit is treated as its edge line, so bufgeom is a corridor
                        // reaching TOLERANCE to each side of the boundary, not a grown area.
                        LineString ls = new LineString(COORDS_LIM.ToArray());
                        Geometry bufgeom = ls.Buffer(TOLERANCE);
                        Polygon polygon = new Polygon(new LinearRing(COORDS_LIM.ToArray()));
                        LineString linecheck = new LineString(COORDS_OBJ.ToArray());
                        // An object lying wholly inside the limit is judged by how steadily it
                        // keeps its distance from the limit edge, not by overlap.
                        if (polygon.Contains(linecheck))
                        {
                            List<Double> positions = new List<Double>();
                            Double ct = 0;
                            Double mean = 0;
                            int cnt = 1;
                            foreach (NetTopologySuite.Geometries.Coordinate coo in COORDS_OBJ)
                            {
                                // Distance from each vertex to the limit edge line. With the
                                // closing point appended above, the first vertex is counted twice.
                                Double tmp = new Point(coo).Distance(ls);
                                positions.Add(tmp);
                                ct += tmp;
                            }
                            cnt = COORDS_OBJ.Count;
                            mean = ct / cnt;
                            Double den = 0;
                            foreach (Double po in positions)
                            {
                                den += Math.Pow(po - mean, 2);
                            }
                            // Population variance, dividing by cnt and not cnt - 1. Example:
                            // distances 2, 2, 4, 4 give mean 3, variance (1+1+1+1)/4 = 1 and
                            // standard deviation 1, which passes only when ACCEPTFACTOR is above
                            // 1.
                            den = den / cnt;
                            // A line running at a constant offset from the edge passes however far
                            // inside it lies.
                            if (Math.Sqrt(den) < ACCEPTFACTOR)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // An object line not inside the limit is scored by the share of its
                            // length that lies in the edge corridor.
                            Geometry intersect = bufgeom.Intersection(linecheck);
                            Double denominator = linecheck.Length;
                            Double counter = 0;
                            for (int i = 0; i < intersect.NumGeometries; i++)
                            {
                                counter += intersect.GetGeometryN(i).Length;
                            }
                            // Example: an object line of length 10 with 7 units in the corridor
                            // gives factor 0.7. A zero-length line gives 0/0, which is NaN, and
                            // every comparison below is then false.
                            factor = counter / denominator;

                            // Flexible mode accepts any share strictly above ACCEPTFACTOR. Strict
                            // mode needs the whole length, compared with exact floating-point
                            // equality.
                            if (FLEXIBLE)
                            {
                                if (factor > ACCEPTFACTOR)
                                {
                                    ret = true;
                                }
                                else
                                {
                                    ret = false;
                                }
                            }
                            else
                            {
                                if (factor == 1)
                                {
                                    ret = true;
                                }
                                else
                                {
                                    ret = false;
                                }
                            }
                        }

                    }
                    else
                    {
                        // Without ASBND the limit is an area, grown by TOLERANCE or shrunk for a
                        // negative value. The factor is the share of the object line's length
                        // inside it, judged as in the branch above.
                        NetTopologySuite.Geometries.Geometry polyGeom = new Polygon(new LinearRing(COORDS_LIM.ToArray())).Buffer(TOLERANCE);
                        LineString linecheck = new LineString(COORDS_OBJ.ToArray());
                        Geometry intersect = polyGeom.Intersection(linecheck);
                        Double denominator = linecheck.Length;
                        Double counter = 0;
                        for (int i = 0; i < intersect.NumGeometries; i++)
                        {
                            counter += intersect.GetGeometryN(i).Length;
                        }
                        factor = counter / denominator;

                        if (FLEXIBLE)
                        {
                            if (factor > ACCEPTFACTOR)
                            {
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            if (factor == 1)
                            {
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                    }
                }
                else
                {
                    // With ACCEPTFACTOR zero, any shared point between the object line and the
                    // buffered area is enough.
                    Geometry PolygonBuffer = new Polygon(new LinearRing(COORDS_LIM.ToArray())).Buffer(TOLERANCE);
                    LineString lineCheck = new LineString(COORDS_OBJ.ToArray());
                    if ((PolygonBuffer.Touches(lineCheck)) || (PolygonBuffer.Intersects(lineCheck)) || (PolygonBuffer.Contains(lineCheck)))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // A single object point passes only if it lies strictly inside the buffered limit.
                // A point exactly on the buffer edge is not contained.
                if (COORDS_OBJ.Count > 0)
                {
                    Geometry check = new Polygon(new LinearRing(COORDS_LIM.ToArray())).Buffer(TOLERANCE);
                    if (check.Contains(new Point(COORDS_OBJ[0])))
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Builds a region from the CANDIDATES rings that surround COO, minus those that do not,
        /// clipped to COVER. It returns the coordinate lists of each part of every LST_FURROWS
        /// geometry that falls in that region. The result is empty when no candidate surrounds COO.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> AGK_FURROWS(List<NetTopologySuite.Geometries.Coordinate> COVER, List<List<NetTopologySuite.Geometries.Coordinate>> CANDIDATES, NetTopologySuite.Geometries.Coordinate COO)
        {
            List<List<NetTopologySuite.Geometries.Coordinate>> ret = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            Polygon field_lim = new Polygon(new LinearRing(COVER.ToArray()));
            List<Polygon> polins = new List<Polygon>();
            List<Polygon> polouts = new List<Polygon>();
            foreach (List<NetTopologySuite.Geometries.Coordinate> currFur in CANDIDATES)
            {
                Polygon field_pol = new Polygon(new LinearRing(currFur.ToArray()));
                // Membership uses the ray-casting test, which works on the raw coordinate array.
                // The Polygon built above still needs a closed ring.
                bool hasDot = IsPointInPolygon4(currFur.ToArray(), COO);
                if (hasDot)
                {
                    polins.Add(field_pol);
                }
                else
                {
                    polouts.Add(field_pol);
                }
            }
            if (polins.Count > 0)
            {
                // The surrounding candidates are united first and then each outside candidate is
                // subtracted. Area shared with any candidate not holding COO is therefore removed,
                // even where it also overlaps one that does.
                NetTopologySuite.Geometries.Geometry curr = polins[0];
                for (int i = 1; i < polins.Count; i++)
                {
                    curr = curr.Union(polins[i]);
                }
                if (polouts.Count > 0)
                {
                    for (int i = 0; i < polouts.Count; i++)
                    {
                        curr = curr.Difference(polouts[i]);
                    }
                }
                // Clip the region to the cover ring so nothing outside COVER survives.
                curr = curr.Intersection(field_lim);
                List<NetTopologySuite.Geometries.Coordinate> lscoo = new List<NetTopologySuite.Geometries.Coordinate>();
                foreach (NetTopologySuite.Geometries.Coordinate coord in curr.Coordinates)
                {
                    NetTopologySuite.Geometries.Coordinate cord = new NetTopologySuite.Geometries.Coordinate(coord.X, coord.Y);
                    lscoo.Add(cord);
                }
                foreach (NetTopologySuite.Geometries.Geometry fur in LST_FURROWS)
                {
                    // Each furrow is clipped to the region. A clip that splits it yields several
                    // parts, and each part is returned as its own coordinate list.
                    NetTopologySuite.Geometries.Geometry gm = fur.Intersection(curr);
                    if (gm != null)
                    {
                        for (int i = 0; i < gm.NumGeometries; i++)
                        {
                            ret.Add(gm.GetGeometryN(i).Coordinates.ToList());
                        }
                    }
                }
            }
            // The inner loop adds and breaks on its first item, so each collected piece is kept
            // once if AGE_ALLOWED_LIMITS_SELECTED has at least one entry. If that collection is
            // empty, the result is empty.
            List<List<NetTopologySuite.Geometries.Coordinate>> retadd = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            foreach (List<NetTopologySuite.Geometries.Coordinate> pp in ret)
            {
                foreach (List<Tecgraf.FieldData.Point> poi in AGE_ALLOWED_LIMITS_SELECTED)
                {
                    retadd.Add(pp);
                    break;
                }
            }
            ret = retadd;
            return ret;
        }
        /// <summary>
        /// Even-odd ray-casting test that counts the polygon edges crossed by a horizontal ray from
        /// testPoint toward smaller X, returning true for an odd count. j starts at the last
        /// vertex, so the closing edge is tested whether or not the ring repeats its first point.
        /// </summary>
        public static bool IsPointInPolygon4(NetTopologySuite.Geometries.Coordinate[] polygon, NetTopologySuite.Geometries.Coordinate testPoint)
        {
            bool result = false;
            int j = polygon.Count() - 1;
            for (int i = 0; i < polygon.Count(); i++)
            {
                // The half-open test puts one end below and the other at or above testPoint.Y. A
                // vertex at exactly that height is then counted once, horizontal edges never pass,
                // and the two Y values always differ, so the division below never divides by zero.
                if (polygon[i].Y < testPoint.Y && polygon[j].Y >= testPoint.Y || polygon[j].Y < testPoint.Y && polygon[i].Y >= testPoint.Y)
                {
                    // X where the edge crosses the line y = testPoint.Y. Example: square
                    // (0,0),(2,0),(2,2),(0,2) with point (1,1). Edge (0,2)-(0,0) crosses at x 0,
                    // left of 1; edge (2,0)-(2,2) crosses at x 2, not left. One toggle gives true.
                    if (polygon[i].X + (testPoint.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) * (polygon[j].X - polygon[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }

        /// <summary>
        /// Chains two-point segments into polylines. Only the first two coordinates of each entry
        /// are read, and endpoints match when their X and Y text at four decimals agree. The
        /// caller's COORDS list is emptied as segments are used.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> join_lines_old(List<List<NetTopologySuite.Geometries.Coordinate>> COORDS)
        {
            List<List<NetTopologySuite.Geometries.Coordinate>> ret = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            List<NetTopologySuite.Geometries.Coordinate> llret = new List<NetTopologySuite.Geometries.Coordinate>();
            while (COORDS.Count > 0)
            {
                if (llret.Count == 0)
                {
                    // Start a new chain from the next unused segment.
                    llret = new List<NetTopologySuite.Geometries.Coordinate>() { COORDS[0][0], COORDS[0][1] };
                    COORDS.RemoveAt(0);
                }
                Boolean Teste = false;
                // Each pass attaches the first segment with an end matching the chain's front,
                // tested first, or its back, then removes it and restarts the scan. Example: chain
                // A-B and segment C-A; C-A's second point equals the front, so C is inserted,
                // giving C-A-B.
                for (int i = 0; i < COORDS.Count; i++)
                {
                    List<NetTopologySuite.Geometries.Coordinate> seg = new List<NetTopologySuite.Geometries.Coordinate>() { COORDS[i][0], COORDS[i][1] };
                    if (seg[0].X.ToString("0.0000") + seg[0].Y.ToString("0.0000") == llret[0].X.ToString("0.0000") + llret[0].Y.ToString("0.0000"))
                    {
                        llret.Insert(0, seg[1]);
                        Teste = true;
                    }
                    else
                    {
                        if (seg[1].X.ToString("0.0000") + seg[1].Y.ToString("0.0000") == llret[0].X.ToString("0.0000") + llret[0].Y.ToString("0.0000"))
                        {
                            llret.Insert(0, seg[0]);
                            Teste = true;
                        }
                        else
                        {
                            if (seg[0].X.ToString("0.0000") + seg[0].Y.ToString("0.0000") == llret.Last().X.ToString("0.0000") + llret.Last().Y.ToString("0.0000"))
                            {
                                llret.Add(seg[1]);
                                Teste = true;
                            }
                            else if (seg[1].X.ToString("0.0000") + seg[1].Y.ToString("0.0000") == llret.Last().X.ToString("0.0000") + llret.Last().Y.ToString("0.0000"))
                            {
                                llret.Add(seg[0]);
                                Teste = true;
                            }
                        }
                    }
                    if (Teste)
                    {
                        COORDS.RemoveAt(i);
                        break;
                    }
                }
                // No segment touched either end, so the chain is finished and the next pass begins
                // a new one.
                if (!Teste)
                {
                    if (llret.Count > 0)
                    {
                        ret.Add(llret);
                    }
                    llret = new List<NetTopologySuite.Geometries.Coordinate>();
                }
            }
            // Keep the chain still open when the segments run out.
            if (llret.Count > 0)
            {
                ret.Add(llret);
            }
            return ret;
        }
        /// <summary>
        /// Greedily grows chains by attaching any piece with an end within 0.01 of a chain end,
        /// then removes consecutive near-duplicate points. LLCOORDS must hold at least one list,
        /// because its first entry is read before any check.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> AGK_JOIN_LINES_2D(List<List<NetTopologySuite.Geometries.Coordinate>> LLCOORDS)
        {
            List<List<NetTopologySuite.Geometries.Coordinate>> ret = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            Boolean remaining = true;
            while (remaining)
            {
                List<NetTopologySuite.Geometries.Coordinate> lret = LLCOORDS[0].ToList();
                // Used pieces are replaced by empty lists in the caller's LLCOORDS rather than
                // removed. This keeps indices valid during the scan; the empty lists are skipped
                // and filtered out later.
                LLCOORDS[0] = new List<NetTopologySuite.Geometries.Coordinate>();
                Boolean joined = false;
                // A seed with fewer than two points is not extended, but it is still added to ret.
                if (lret.Count > 1)
                {
                    joined = true;
                }
                // Full scans repeat until one attaches nothing, because a piece passed early may
                // match an end that grows later.
                while (joined)
                {
                    joined = false;
                    for (int i = 0; i < LLCOORDS.Count; i++)
                    {
                        List<NetTopologySuite.Geometries.Coordinate> tmp = LLCOORDS[i];
                        if (tmp.Count > 0)
                        {
                            // tip is a bit mask of which ends coincide: 1 is piece start to chain
                            // start, 2 piece start to chain end, 4 piece end to chain start, 8
                            // piece end to chain end. Only a single-bit match joins. A piece
                            // touching both chain ends (for example 1+8 = 9), or one whose two
                            // ends both match one chain end, is left alone.
                            int tip = 0;
                            if (tmp[0].Distance(lret[0]) < 0.01)
                            {
                                tip = tip + 1;
                            }
                            if (tmp[0].Distance(lret.Last()) < 0.01)
                            {
                                tip = tip + 2;
                            }
                            if (tmp.Last().Distance(lret[0]) < 0.01)
                            {
                                tip = tip + 4;
                            }
                            if (tmp.Last().Distance(lret.Last()) < 0.01)
                            {
                                tip = tip + 8;
                            }
                            // Each case orients the piece and chain so they meet, then appends the
                            // chain minus its shared first point. Example for tip 1: chain A-B-C
                            // and piece A-D; the piece is reversed to D-A and B, C are added,
                            // giving D-A-B-C.
                            if (tip == 1)
                            {
                                // Reversing and extending tmp changes the caller's inner list in
                                // place, and that list becomes the chain.
                                tmp.Reverse();
                                tmp.AddRange(lret.ToList().GetRange(1, lret.Count - 1));
                                lret = tmp;
                            }
                            if (tip == 2)
                            {
                                tmp.Reverse();
                                lret.Reverse();
                                tmp.AddRange(lret.ToList().GetRange(1, lret.Count - 1));
                                lret = tmp;
                            }
                            if (tip == 4)
                            {
                                tmp.AddRange(lret.ToList().GetRange(1, lret.Count - 1));
                                lret = tmp;
                            }
                            if (tip == 8)
                            {
                                lret.Reverse();
                                tmp.AddRange(lret.ToList().GetRange(1, lret.Count - 1));
                                lret = tmp;
                            }
                            if (tip == 1 || tip == 2 || tip == 4 || tip == 8)
                            {
                                LLCOORDS[i] = new List<NetTopologySuite.Geometries.Coordinate>();
                                joined = true;
                            }
                        }
                    }
                }
                // Store a copy of the chain, then compact LLCOORDS to its non-empty pieces and
                // start another chain while any remain.
                ret.Add(lret.ToList());
                remaining = false;
                List<List<NetTopologySuite.Geometries.Coordinate>> nLL = new List<List<NetTopologySuite.Geometries.Coordinate>>();
                foreach (List<NetTopologySuite.Geometries.Coordinate> lt in LLCOORDS.ToList())
                {
                    if (lt.Count > 0)
                    {
                        nLL.Add(lt.ToList());
                    }
                }
                LLCOORDS = nLL.ToList();
                if (LLCOORDS.Count > 0)
                {
                    remaining = true;
                }
            }
            // Drop each point within 0.0001 of the last kept point, then drop chains left with
            // fewer than two points.
            List<List<NetTopologySuite.Geometries.Coordinate>> ret2 = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            foreach (List<NetTopologySuite.Geometries.Coordinate> tmp in ret)
            {
                if (tmp.Count > 0)
                {
                    NetTopologySuite.Geometries.Coordinate currclct = tmp.First();
                    List<NetTopologySuite.Geometries.Coordinate> retx = new List<NetTopologySuite.Geometries.Coordinate>() { currclct };
                    for (int i = 1; i < tmp.Count; i++)
                    {
                        if (currclct.Distance(tmp[i]) > 0.0001)
                        {
                            retx.Add(tmp[i]);
                            currclct = tmp[i];
                        }
                    }
                    if (retx.Count > 1)
                    {
                        ret2.Add(retx);
                    }
                }
            }
            // If every chain was dropped, the unfiltered chains are returned instead of an empty
            // list.
            if (ret2.Count > 0)
            {
                ret = ret2;
            }

            return ret;
        }
        /// <summary>
        /// Joins pieces whose ends lie closer than TOL. At each junction the output piece's point
        /// is kept and the joined piece's touching point is dropped. AILLCOORDS starts as the
        /// caller's LLCOORDS, so the outer list is edited at first, and the inner lists are always
        /// edited in place.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> AGK_JOIN_TOL(List<List<NetTopologySuite.Geometries.Coordinate>> LLCOORDS, Double TOL)
        {

            List<List<NetTopologySuite.Geometries.Coordinate>> AILLCOORDS = LLCOORDS;
            List<List<NetTopologySuite.Geometries.Coordinate>> AOLLCOORDS = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            Boolean ED = false;
            while (AILLCOORDS.Count > 0)
            {
                // A new output chain is seeded from the next input only when the last output chain
                // joined nothing in the previous round. Otherwise the chains are scanned again.
                if (!ED)
                {
                    AOLLCOORDS.Add(AILLCOORDS[0]);
                    AILLCOORDS.RemoveAt(0);
                }
                for (int i = 0; i < AOLLCOORDS.Count; i++)
                {
                    List<List<NetTopologySuite.Geometries.Coordinate>> AILLCOORDS2 = new List<List<NetTopologySuite.Geometries.Coordinate>>();
                    ED = false;
                    // Each output chain takes at most one input per round. Once ED is set, the
                    // remaining inputs are carried to AILLCOORDS2 unchanged.
                    for (int ii = 0; ii < AILLCOORDS.Count; ii++)
                    {
                        if (!ED)
                        {
                            // Ends are tried in this order: output end to input start, output end
                            // to input end, output start to input start, output start to input
                            // end. Reversals always make the output end meet the input start.
                            // Example: output A-B and input C-D with B within TOL of C; C is
                            // dropped, giving A-B-D.
                            if (AOLLCOORDS[i].Last().Distance(AILLCOORDS[ii].First()) < TOL)
                            {
                                AILLCOORDS[ii].RemoveAt(0);
                                AOLLCOORDS[i].AddRange(AILLCOORDS[ii]);
                                ED = true;
                            }
                            else
                            {
                                if (AOLLCOORDS[i].Last().Distance(AILLCOORDS[ii].Last()) < TOL)
                                {
                                    AILLCOORDS[ii].Reverse();
                                    AILLCOORDS[ii].RemoveAt(0);
                                    AOLLCOORDS[i].AddRange(AILLCOORDS[ii]);
                                    ED = true;
                                }
                                else
                                {
                                    if (AOLLCOORDS[i].First().Distance(AILLCOORDS[ii].First()) < TOL)
                                    {
                                        AOLLCOORDS[i].Reverse();
                                        AILLCOORDS[ii].RemoveAt(0);
                                        AOLLCOORDS[i].AddRange(AILLCOORDS[ii]);
                                        ED = true;
                                    }
                                    else
                                    {
                                        if (AOLLCOORDS[i].First().Distance(AILLCOORDS[ii].Last()) < TOL)
                                        {
                                            AOLLCOORDS[i].Reverse();
                                            AILLCOORDS[ii].Reverse();
                                            AILLCOORDS[ii].RemoveAt(0);
                                            AOLLCOORDS[i].AddRange(AILLCOORDS[ii]);
                                            ED = true;
                                        }
                                    }
                                }
                            }
                            if (!ED)
                            {
                                AILLCOORDS2.Add(AILLCOORDS[ii]);
                            }
                        }
                        else
                        {
                            AILLCOORDS2.Add(AILLCOORDS[ii]);
                        }
                    }
                    // The inputs not used in this round become the pool that the next output chain
                    // scans.
                    AILLCOORDS = AILLCOORDS2;
                }
            }
            if (AILLCOORDS.Count > 0)
            {
                AOLLCOORDS.AddRange(AILLCOORDS);
            }
            return AOLLCOORDS;
        }
        /// <summary>
        /// Joins all pieces into one line, attaching one at a time the first piece with an end
        /// within 0.01 of either end of the growing line. The result is the caller's first inner
        /// list, extended in place, and LLCOORDS is emptied. The outer loop ends only once every
        /// piece has been attached.
        /// </summary>
        public static List<NetTopologySuite.Geometries.Coordinate> AGK_EASY_JOIN(List<List<NetTopologySuite.Geometries.Coordinate>> LLCOORDS)
        {
            List<NetTopologySuite.Geometries.Coordinate> ret = LLCOORDS[0];
            LLCOORDS.RemoveAt(0);
            while (LLCOORDS.Count > 0)
            {
                
                for (int i = 0; i < LLCOORDS.Count; i++)
                {
                    // A match at the line's start reverses the line, so the join always happens at
                    // its end, and the piece's touching point is dropped. Example: line A-B and
                    // piece A-C give B-A-C.
                    if (LLCOORDS[i].First().Distance(ret.First()) < 0.01)
                    {
                        ret.Reverse();
                        LLCOORDS[i].RemoveAt(0);
                        ret.AddRange(LLCOORDS[i]);
                        LLCOORDS.RemoveAt(i);
                        // Break after each join because LLCOORDS has shrunk and the line's ends
                        // have moved. The scan then restarts from index 0.
                        break;
                    }
                    if (LLCOORDS[i].Last().Distance(ret.First()) < 0.01)
                    {
                        ret.Reverse();
                        LLCOORDS[i].Reverse();
                        LLCOORDS[i].RemoveAt(0);
                        ret.AddRange(LLCOORDS[i]);
                        LLCOORDS.RemoveAt(i);
                        break;
                    }
                    if (LLCOORDS[i].First().Distance(ret.Last()) < 0.01)
                    {
                        LLCOORDS[i].RemoveAt(0);
                        ret.AddRange(LLCOORDS[i]);
                        LLCOORDS.RemoveAt(i);
                        break;
                    }
                    if (LLCOORDS[i].Last().Distance(ret.Last()) < 0.01)
                    {
                        LLCOORDS[i].Reverse();
                        LLCOORDS[i].RemoveAt(0);
                        ret.AddRange(LLCOORDS[i]);
                        LLCOORDS.RemoveAt(i);
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Merges the pieces with the library LineMerger, which joins line strings meeting at
        /// shared endpoints into longer ones, and returns each merged line's coordinates. The
        /// CoordinateZ array is used directly as a Coordinate array. An empty input gives an empty
        /// result.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> AGK_JOIN_LINES(List<List<NetTopologySuite.Geometries.CoordinateZ>> LCOORDS)
        {
            List<List<NetTopologySuite.Geometries.Coordinate>> ret = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            if (LCOORDS.Count > 0)
            {
                List<NetTopologySuite.Geometries.LineString> lsLines = new List<NetTopologySuite.Geometries.LineString>();
                foreach (List<NetTopologySuite.Geometries.CoordinateZ> fur in LCOORDS)
                {
                    NetTopologySuite.Geometries.LineString ls;
                    NetTopologySuite.Geometries.Coordinate[] coords = fur.ToArray();
                    ls = new NetTopologySuite.Geometries.LineString(coords);
                    lsLines.Add(ls);
                }
                NetTopologySuite.Operation.Linemerge.LineMerger linemerger = new NetTopologySuite.Operation.Linemerge.LineMerger();
                linemerger.Add(lsLines);
                foreach (Geometry c in linemerger.GetMergedLineStrings())
                {
                    ret.Add(c.Coordinates.ToList());
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the same inner lists, unmerged, in a new list sorted ascending by the X of each
        /// piece's last point. Ties keep their input order. Every piece needs at least one point,
        /// since Last() throws on an empty list.
        /// </summary>
        public static List<List<NetTopologySuite.Geometries.Coordinate>> AGK_JOIN_LINES_CREATIVE(List<List<NetTopologySuite.Geometries.Coordinate>> LCOORDS)
        {
            List<List<NetTopologySuite.Geometries.Coordinate>> ret = new List<List<Coordinate>>();
            if (LCOORDS.Count > 0)
            {
                ret = LCOORDS.OrderBy(x => x.Last().X).ToList();
            }
            return ret;
        }
    }
    
}

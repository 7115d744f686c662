/*
 * Places stops along a chain of lines (SEQCOORDS), treated as one path, about every DIS units. A
 * stop is pulled back to a crossing with a LIMITES line when that crossing lies before the target
 * and reaches PCTMIN percent of the target's distance from the path start. A first pass finds the
 * crossings on each line and sorts them by distance along the whole path. A second pass walks the
 * lines, keeping in O how far into the next line the next stop falls and in DISTACUM the length
 * already walked. Stops are turned into points through AGE_POINTATDIST.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace AGE
{
    public partial class AGENGINE
    {
        public static List<NetTopologySuite.Geometries.Coordinate> AGE_REFUELPTS(List<List<NetTopologySuite.Geometries.Coordinate>> SEQCOORDS, List<List<NetTopologySuite.Geometries.Coordinate>> LIMITES, double DIS, double PCTMIN)
        {
            List<NetTopologySuite.Geometries.Coordinate> R = new List<NetTopologySuite.Geometries.Coordinate>();

            double Cum = 0;
            List<List<REFUEL_CAND>> CAND = new List<List<REFUEL_CAND>>();

            for (int i = 0; i < SEQCOORDS.Count; i++)
            {
                NetTopologySuite.Geometries.LineString LS = new NetTopologySuite.Geometries.LineString(SEQCOORDS[i].ToArray());
                List<REFUEL_CAND> CANDLINE = new List<REFUEL_CAND>();

                foreach (List<NetTopologySuite.Geometries.Coordinate> LIM in LIMITES)
                {
                    NetTopologySuite.Geometries.LineString LSL = new NetTopologySuite.Geometries.LineString(LIM.ToArray());
                    // Each part of the intersection adds only its first coordinate, so a shared
                    // stretch counts as one crossing.
                    NetTopologySuite.Geometries.Geometry MP = LS.Intersection(LSL);
                    if (MP != null)
                    {
                        for (int gl = 0; gl < MP.NumGeometries; gl++)
                        {
                            NetTopologySuite.Geometries.Coordinate P = MP.GetGeometryN(gl).Coordinate;
                            if (P!=null)
                            {
                                double Dist= AGE_DISTATPOINT(SEQCOORDS[i], P);

                                REFUEL_CAND RC = new REFUEL_CAND();
                                RC.POINT = P;
                                // Cum holds the lengths of earlier lines, so a crossing 30 into a
                                // line after 500 units of earlier lines gets 530.
                                RC.DIST = Cum+Dist;
                                CANDLINE.Add(RC);
                            }
                              
                            
                        }
                    }

                }
                Cum += LS.Length;

                CANDLINE = CANDLINE.OrderBy(x => x.DIST).ToList();

                CAND.Add(CANDLINE);
            }


           

            double O = 0;
            double TAMTRECHO = 0;
            double DISTACUM = 0;

            for (int i = 0; i < SEQCOORDS.Count; i++)
            {

                TAMTRECHO = Math.Round((new NetTopologySuite.Geometries.LineString(SEQCOORDS[i].ToArray()).Length),3);
                double TRECHO = TAMTRECHO;
                double DISTTRECHO = 0;
                

                // Only a line at least O long can hold the pending stop.
                if (TRECHO >= O)
                {

                    int LISTAMIN = 0;


                    // di is measured within this line, and the target's absolute distance is
                    // di+DISTACUM. Among unused candidates before the target, each one at or above
                    // PCTMIN percent of it moves di onto itself, and the last such one wins. For
                    // example, with DIS=100, PCTMIN=80 and a target at 100, a crossing at 90
                    // becomes the stop and the next target is 190, while a crossing at 70 is
                    // ignored.
                    for (double di = O; di <= TRECHO; di = di + DIS)
                    {
                        int PPROX = -1;
                        for (int j = LISTAMIN; j < CAND[i].Count; j++)
                        {
                            if (CAND[i][j].DIST < di + DISTACUM)
                            {
                                if (CAND[i][j].DIST >= (di+DISTACUM)*(PCTMIN/100))
                                {
                                    PPROX = j;
                                    di = CAND[i][j].DIST - DISTACUM;
                                }

                            }
                            else
                            {
                                break;
                            }

                        }

                        if (PPROX>=0)
                        {
                            // Later targets skip the candidates up to and including the one taken.
                            LISTAMIN = PPROX + 1;
                        }




                        NetTopologySuite.Geometries.Coordinate P = AGE_POINTATDIST(SEQCOORDS[i], di);
                        // AGE_POINTATDIST returns (0,0) when the distance is past the line's
                        // length, so that result is not added.
                        if (P.X != 0) { R.Add(P); }
                        TAMTRECHO = TRECHO - di;
                        DISTTRECHO = di;
                        

                    }

                    // A crossing left after the last stop is taken if it passes the same
                    // percentage test against the next target, one DIS after that stop.
                    if (CAND[i].Count > LISTAMIN)
                    {
                        if (CAND[i].Last().DIST>= (DISTTRECHO + DIS + DISTACUM) * (PCTMIN / 100))
                        {
                            DISTTRECHO = CAND[i].Last().DIST - DISTACUM;
                            NetTopologySuite.Geometries.Coordinate P = AGE_POINTATDIST(SEQCOORDS[i], DISTTRECHO);
                            if (P.X != 0) { R.Add(P); }
                            TAMTRECHO = TRECHO - DISTTRECHO;
                        }

                        
                    }
                    O = DIS - TAMTRECHO;
                }
                else
                {
                    DISTTRECHO = 0;
                    if (CAND[i].Count>0)
                    {
                        if (CAND[i].Last().DIST>= (O + DISTACUM) * (PCTMIN / 100))
                        {
                            DISTTRECHO = CAND[i].Last().DIST - DISTACUM;
                            NetTopologySuite.Geometries.Coordinate P = AGE_POINTATDIST(SEQCOORDS[i], DISTTRECHO);
                            if (P.X != 0) { R.Add(P); }
                            O = DISTTRECHO + DIS;
                        }
                       
                    }


                    // A line shorter than O gets no spaced stop; only its last crossing may be
                    // added, and spacing restarts from it.
                    O = O - TRECHO;
                }



                DISTACUM = DISTACUM + TRECHO;


            }
            return R;
        }
    }
    
}

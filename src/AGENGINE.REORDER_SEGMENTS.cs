using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace AGE
{
    public partial class AGENGINE
    {

        /// <summary>
        /// Each line of LLCOORDS, in order, is reversed in place when its end is nearer PINI (the
        /// end of the line before), then returned in a list and as a flat sequence.
        /// </summary>
        public static (List<List<NetTopologySuite.Geometries.Coordinate>> , List<NetTopologySuite.Geometries.Coordinate>) AGE_REORDER_SEGMENTS(List<List<NetTopologySuite.Geometries.Coordinate>> LLCOORDS , NetTopologySuite.Geometries.Coordinate PINI)
        {
          
            List<List<NetTopologySuite.Geometries.Coordinate>> LLLCOORDS = new List<List<NetTopologySuite.Geometries.Coordinate>>();
            List<NetTopologySuite.Geometries.Coordinate> LLCOORDSSEQ = new List<NetTopologySuite.Geometries.Coordinate>();
            foreach (List<NetTopologySuite.Geometries.Coordinate> COORDis in LLCOORDS)
            {

            if (COORDis.First().Distance(PINI) > COORDis.Last().Distance(PINI)) 
                {
                    COORDis.Reverse(); 
                }

                LLLCOORDS.Add(COORDis);
                LLCOORDSSEQ.AddRange(COORDis);
                PINI = COORDis.Last();
            }

                return (LLLCOORDS, LLCOORDSSEQ);
        }
            
    }
 }

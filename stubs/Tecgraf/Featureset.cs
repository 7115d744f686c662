// Stand-in for Tecgraf.GeoAPI.Featureset and DSExtensions.To_Tecgraf_Featureset (outside code that
// no registry serves): the feature set handed back to the host, holding the features' geometries.
using System.Collections.Generic;
using System.Linq;

namespace Tecgraf.GeoAPI
{
    public class Featureset
    {
        public List<NetTopologySuite.Geometries.Geometry> Geometries = new List<NetTopologySuite.Geometries.Geometry>();
    }

    public static class DSExtensions
    {
        public static Featureset To_Tecgraf_Featureset(DotSpatial.Data.FeatureSet fs)
        {
            return new Featureset { Geometries = fs.Features.Select(f => DotSpatial.Topology.Geometry.Of(((DotSpatial.Data.Feature)f).Geometry)).ToList() };
        }
    }
}

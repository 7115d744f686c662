// Stand-in for the elevation service that AGENGINE.AE_READ_MAPS reads (".../elevation/xml?
// locations=lat,lng|lat,lng|..."). Each elevation is interpolated (bilinear) in the terrain grid
// the server is given and answered in the service's XML (ElevationResponse/result/location/lat,
// lng, elevation, resolution).
using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace Servers
{
    public sealed class ElevationServer : LoopbackServer
    {
        readonly double LAT0, LNG0, STEP;
        readonly double[,] Z;

        /// <summary>
        /// Z[i, j] is the elevation at latitude LAT0 + i*STEP and longitude LNG0 + j*STEP (degrees);
        /// points outside the grid take the value at its nearest edge.
        /// </summary>
        public ElevationServer(double LAT0, double LNG0, double STEP, double[,] Z)
        {
            this.LAT0 = LAT0; this.LNG0 = LNG0; this.STEP = STEP; this.Z = Z;
        }

        double ELEVATION(double lat, double lng)
        {
            double fi = Math.Max(0, Math.Min(Z.GetLength(0) - 1, (lat - LAT0) / STEP));
            double fj = Math.Max(0, Math.Min(Z.GetLength(1) - 1, (lng - LNG0) / STEP));
            int i = Math.Min((int)fi, Math.Max(Z.GetLength(0) - 2, 0));
            int j = Math.Min((int)fj, Math.Max(Z.GetLength(1) - 2, 0));
            int i1 = Math.Min(i + 1, Z.GetLength(0) - 1), j1 = Math.Min(j + 1, Z.GetLength(1) - 1);
            double u = fi - i, v = fj - j;
            return (1 - u) * ((1 - v) * Z[i, j] + v * Z[i, j1]) + u * ((1 - v) * Z[i1, j] + v * Z[i1, j1]);
        }

        protected override void Handle(HttpListenerRequest req, HttpListenerResponse res)
        {
            var ci = CultureInfo.InvariantCulture;
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ElevationResponse>\n");
            string locations = req.QueryString["locations"];
            if (string.IsNullOrEmpty(locations))
            {
                xml.Append(" <status>INVALID_REQUEST</status>\n</ElevationResponse>\n");
                Send(res, 400, "application/xml; charset=UTF-8", Encoding.UTF8.GetBytes(xml.ToString()));
                return;
            }
            xml.Append(" <status>OK</status>\n");
            foreach (string loc in locations.Split('|'))
            {
                string[] ll = loc.Split(',');
                double lat = double.Parse(ll[0], ci), lng = double.Parse(ll[1], ci);
                xml.Append(" <result>\n  <location>\n   <lat>").Append(lat.ToString("0.0000000", ci))
                   .Append("</lat>\n   <lng>").Append(lng.ToString("0.0000000", ci))
                   .Append("</lng>\n  </location>\n  <elevation>").Append(ELEVATION(lat, lng).ToString("0.0000000", ci))
                   .Append("</elevation>\n  <resolution>").Append((STEP * 111320).ToString("0.0000000", ci))
                   .Append("</resolution>\n </result>\n");
            }
            xml.Append("</ElevationResponse>\n");
            Send(res, 200, "application/xml; charset=UTF-8", Encoding.UTF8.GetBytes(xml.ToString()));
        }
    }
}

// Stand-in for Tecgraf.GeoAPI.CS_Convertion (outside code, not served by any registry).
// Reprojects between EPSG codes through Debian's PROJ library (libproj25), called by P/Invoke.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NetTopologySuite.Geometries;

namespace Tecgraf.GeoAPI
{
    public static class CS_Convertion
    {
        const string PROJ = "libproj.so.25";
        [DllImport(PROJ)] static extern IntPtr proj_context_create();
        [DllImport(PROJ)] static extern void proj_context_destroy(IntPtr ctx);
        [DllImport(PROJ)] static extern IntPtr proj_create_crs_to_crs(IntPtr ctx, string source, string target, IntPtr area);
        [DllImport(PROJ)] static extern IntPtr proj_normalize_for_visualization(IntPtr ctx, IntPtr P);
        [DllImport(PROJ)] static extern IntPtr proj_destroy(IntPtr P);
        [DllImport(PROJ)] static extern UIntPtr proj_trans_generic(IntPtr P, int direction,
            double[] x, UIntPtr sx, UIntPtr nx, double[] y, UIntPtr sy, UIntPtr ny,
            double[] z, UIntPtr sz, UIntPtr nz, IntPtr t, UIntPtr st, UIntPtr nt);

        /// <summary>Reprojects X (easting or longitude), Y (northing or latitude) and Z in place.</summary>
        static void Transform(double[] x, double[] y, double[] z, int fromEpsg, int toEpsg)
        {
            if (fromEpsg == toEpsg || x.Length == 0) return;
            IntPtr ctx = proj_context_create();
            IntPtr raw = proj_create_crs_to_crs(ctx, "EPSG:" + fromEpsg, "EPSG:" + toEpsg, IntPtr.Zero);
            if (raw == IntPtr.Zero)
            {
                proj_context_destroy(ctx);
                throw new ArgumentException("PROJ does not know EPSG:" + fromEpsg + " -> EPSG:" + toEpsg);
            }
            // Axis order as GIS software uses it: longitude/easting first.
            IntPtr P = proj_normalize_for_visualization(ctx, raw);
            proj_destroy(raw);
            UIntPtr step = (UIntPtr)sizeof(double), n = (UIntPtr)x.Length;
            proj_trans_generic(P, 1, x, step, n, y, step, n, z, step, n, IntPtr.Zero, UIntPtr.Zero, UIntPtr.Zero);
            proj_destroy(P);
            proj_context_destroy(ctx);
        }

        public static List<Coordinate> Reproject(List<Coordinate> pts, int fromEpsg, int toEpsg)
        {
            double[] x = new double[pts.Count], y = new double[pts.Count], z = new double[pts.Count];
            for (int i = 0; i < pts.Count; i++) { x[i] = pts[i].X; y[i] = pts[i].Y; z[i] = double.IsNaN(pts[i].Z) ? 0 : pts[i].Z; }
            Transform(x, y, z, fromEpsg, toEpsg);
            var ret = new List<Coordinate>();
            for (int i = 0; i < pts.Count; i++) ret.Add(new Coordinate(x[i], y[i]));
            return ret;
        }

        /// <summary>Each item is X, Y and optionally Z; the result keeps each item's length.</summary>
        public static List<List<double>> Reproject(List<List<double>> xyz, int fromEpsg, int toEpsg, object options)
        {
            double[] x = new double[xyz.Count], y = new double[xyz.Count], z = new double[xyz.Count];
            for (int i = 0; i < xyz.Count; i++) { x[i] = xyz[i][0]; y[i] = xyz[i][1]; z[i] = xyz[i].Count > 2 ? xyz[i][2] : 0; }
            Transform(x, y, z, fromEpsg, toEpsg);
            var ret = new List<List<double>>();
            for (int i = 0; i < xyz.Count; i++)
                ret.Add(xyz[i].Count > 2 ? new List<double> { x[i], y[i], z[i] } : new List<double> { x[i], y[i] });
            return ret;
        }
    }
}

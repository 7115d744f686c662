// Plays the host's part: calls the library as the host program would.
//   Example            guide lines from AGE_FURROWS for a 100 x 50 field, printed
//   Example BREAK      shows that dialog (also TURNS, MEMORIAL) and prints the *_RET it returns
//   Example WEB        runs the web jobs against the stand-in servers (stubs/Servers) on 127.0.0.1
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AGE;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        FOLDERS.LAYOUT(System.IO.Directory.GetCurrentDirectory());
        if (args.Length == 0)
        {
            var field = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 50), new Coordinate(0, 50), new Coordinate(0, 0) };
            var curve = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0) };
            var r = AGENGINE.AGE_FURROWS(new List<List<Coordinate>> { field }, new List<List<Coordinate>>(), curve,
                new Coordinate(50, 45), 10, false, 0, 0, 2, false, 0, 0, null);
            Console.WriteLine("AGE_FURROWS: " + r.Item1.Count + " guide lines");
            for (int i = 0; i < r.Item1.Count; i++)
                Console.WriteLine((r.Item3[i] ? "step " : "     ") + string.Join(" ", r.Item1[i].Select(c => $"({c.X:0.##}, {c.Y:0.##})")));
            return 0;
        }
        switch (args[0].ToUpperInvariant())
        {
            case "BREAK": new BREAK().ShowDialog(); Print("_breakRet", AGENGINE._breakRet); break;
            case "TURNS": new TURNS().ShowDialog(); Print("_turnsRet", AGENGINE._turnsRet); break;
            case "MEMORIAL": new MEMORIAL().ShowDialog(); Print("_memorialRet", AGENGINE._memorialRet); break;
            case "WEB": WEB(); break;
            default: Console.Error.WriteLine("usage: Example [BREAK|TURNS|MEMORIAL|WEB]"); return 2;
        }
        return 0;
    }

    // Starts the three stand-ins, points the settings SRV_01 (S3), SRV_02 (static map) and SRV_03
    // (elevation) at them for this run, and puts the settings back as they were afterwards.
    static void WEB()
    {
        string[] keys = { "SRV_01", "SRV_02", "SRV_03" };
        var z = new double[,] { { 700, 705, 710 }, { 710, 715, 720 }, { 720, 725, 730 } };
        using (var reg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Tecgraf\AgEngine"))
        using (var s3 = new Servers.S3Server())
        using (var map = new Servers.StaticMapServer())
        using (var elev = new Servers.ElevationServer(-23.55, -47.0, 0.05, z))
        {
            object[] old = keys.Select(k => reg.GetValue(k)).ToArray();
            string[] urls = { s3.Url, map.Url, elev.Url };
            for (int i = 0; i < 3; i++) AGENGINE.AGE_SETKEY(keys[i], urls[i]);
            try
            {
                COORDINATES.AE_EPSG_CODE = "31983";
                var field = new List<Coordinate> { new Coordinate(300000, 7400000), new Coordinate(300100, 7400000), new Coordinate(300100, 7400100), new Coordinate(300000, 7400000) };
                AGENGINE.AE_MAPS_PUBLISH(new List<List<Coordinate>> { field }, new List<List<Coordinate>>(), new List<Coordinate>(),
                    new List<string> { "F1" }, new List<string>(), new List<string>(), new List<string> { "#ff0000" }, new List<string>(), new List<string>(), 31983, true);
                string link = Clipboard.GetText();
                Console.WriteLine("AE_MAPS_PUBLISH: clipboard " + link + ", " + new System.Net.WebClient().DownloadData(link).Length + " bytes back");
                var img = AGENGINE.AGE_STREAM_READER_BND(300000, 7400000, 301000, 7401000, true);
                Console.WriteLine($"AGE_STREAM_READER_BND: {img.Item3[0]} SMAIOR {img.Item2[0]} corner ({img.Item4[0].X:0.##}, {img.Item4[0].Y:0.##})");
                var grid = AGENGINE.AE_READ_MAPS(new Coordinate(300000, 7400000), new Coordinate(301500, 7401500), 31983);
                Console.WriteLine($"AE_READ_MAPS: {grid.Count} points, first ({grid[0].X:0.##}, {grid[0].Y:0.##}, {grid[0].Z:0.##}), last ({grid.Last().X:0.##}, {grid.Last().Y:0.##}, {grid.Last().Z:0.##})");
            }
            finally
            {
                // AGE_SETKEY closes its own handle on the key, which leaves reg unusable under Mono.
                using (var back = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Tecgraf\AgEngine"))
                    for (int i = 0; i < 3; i++) { if (old[i] == null) back.DeleteValue(keys[i], false); else back.SetValue(keys[i], old[i]); }
            }
        }
    }

    static void Print(string name, object ret) => Console.WriteLine(name + " = " + JsonConvert.SerializeObject(ret));
}

// Plays the host's part: calls the library as the host program would.
//   Example            guide lines from AGE_FURROWS for a 100 x 50 field, printed
//   Example BREAK      shows that dialog (also TURNS, MEMORIAL) and prints the *_RET it returns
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
            default: Console.Error.WriteLine("usage: Example [BREAK|TURNS|MEMORIAL]"); return 2;
        }
        return 0;
    }

    static void Print(string name, object ret) => Console.WriteLine(name + " = " + JsonConvert.SerializeObject(ret));
}

// Lays out, under a working folder, the Windows folders that the library names, for the example
// and the tests. Under Mono (MONO_IOMAP=all) a FileStream maps "C:\A\b.txt" to the relative path
// "C:/A/b.txt" but keeps its case, while File.Exists, Directory.* and Image.FromFile take the
// whole string as one file name. So one real tree holds every folder in lower case, each spelling
// that the code mixes is a symbolic link to it, and each path that those other calls name is a
// link in the working folder whose name is the whole Windows path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

public static class FOLDERS
{
    [DllImport("libc", SetLastError = true)]
    static extern int symlink(string target, string linkpath);

    // Folders as the code spells them (upper- and lower-case spellings are joined).
    static readonly string[] PASTAS =
    {
        @"C:\Tecgraf\AgEngine\CONFIG\MEM", @"c:\tecgraf\agengine\config\STS", @"c:\tecgraf\agengine\config\SMO",
        @"c:\tecgraf\agengine\config\LIN", @"C:\tecgraf\agengine\config\CFG", @"C:\TECGRAF\AGENGINE\CONFIG",
        @"c:\tecgraf\agengine\data", @"c:\tecgraf\agrocad\data", @"c:\geodata\agengine\bgdata",
        @"C:\examplesoft\agrocad\config", @"c:\examplesoft\agrocad\data", @"c:\examplevendor\agengine\config",
        @"C:\Mapsoft\AGENGINE\IMAGES",
    };

    // Paths that File.Exists, Directory.* or a file dialog are given.
    static readonly string[] LITERAIS =
    {
        @"C:\Tecgraf\AgEngine\CONFIG\MEM", @"C:\Tecgraf\AgEngine\CONFIG\MEM\", @"c:\tecgraf\agengine\config\MEM\",
        @"c:\tecgraf\agengine\config\STS\", @"c:\tecgraf\agengine\config\SMO\", @"c:\tecgraf\agengine\config\LIN\",
        @"c:\examplesoft\agrocad\data\", @"c:\tecgraf\agengine\data\temp.agd",
        @"C:\TECGRAF\AGENGINE\CONFIG\COORDINATE_SYSTEMS.txt", @"C:\Tecgraf\AgEngine\CONFIG\MEM\default.mem",
        @"C:\Mapsoft\AGENGINE\IMAGES\BREAK_D.png", @"C:\Mapsoft\AGENGINE\IMAGES\BREAK_V.png", @"C:\Mapsoft\AGENGINE\IMAGES\BREAK_A.png",
    };

    /// <summary>
    /// Lays out the folders under ROOT (the working folder: relative paths resolve there), copies
    /// the settings files and the memorial template that ship beside AGE.dll into place, and links
    /// each file of C:\examplesoft\agrocad\config under its Windows name.
    /// </summary>
    public static void LAYOUT(string ROOT)
    {
        foreach (string p in PASTAS)
        {
            string[] partes = p.Split('\\');
            string real = ROOT;
            foreach (string parte in partes)
            {
                string baixa = parte.ToLowerInvariant();
                Directory.CreateDirectory(Path.Combine(real, baixa));
                if (parte != baixa) LINK(baixa, Path.Combine(real, parte));
                real = Path.Combine(real, baixa);
            }
        }
        // The library writes C:\tecgraf\agengine\config\CFG\DEFAULT.CFG and reads ...\cfg\default.cfg.
        LINK("default.cfg", Path.Combine(ROOT, "c:", "tecgraf", "agengine", "config", "cfg", "DEFAULT.CFG"));
        // AE_DEFAULT_STATISTICS writes c:\examplevendor\agengine\config\sts\DEFAULT.STS; the STS
        // dialogs open c:\tecgraf\agengine\config\STS\, so both name one folder.
        LINK(Path.Combine(ROOT, "c:", "tecgraf", "agengine", "config", "sts"), Path.Combine(ROOT, "c:", "examplevendor", "agengine", "config", "sts"));

        string lib = Path.GetDirectoryName(typeof(AGE.AGENGINE).Assembly.Location);
        File.Copy(Path.Combine(lib, "COORDINATE_SYSTEMS.txt"), Path.Combine(ROOT, "c:", "tecgraf", "agengine", "config", "COORDINATE_SYSTEMS.txt"), true);
        File.Copy(Path.Combine(lib, "memorial.docx"), Path.Combine(ROOT, "c:", "examplesoft", "agrocad", "config", "memorial.docx"), true);
        // The colour options ship with their defaults; a file the host has saved is kept.
        string cfg = Path.Combine(ROOT, "c:", "tecgraf", "agengine", "config", "cfg", "default.cfg");
        if (!File.Exists(cfg)) File.Copy(Path.Combine(lib, "default.cfg"), cfg);
        // MEMORIAL's autosave: File.Exists sees its literal link even while the file is missing, so
        // an empty memorial (origin 0,0, azimuths; what Zerar leaves) stands in until it is written.
        string mem = Path.Combine(ROOT, "c:", "tecgraf", "agengine", "config", "mem", "default.mem");
        if (!File.Exists(mem)) File.WriteAllLines(mem, new[] { "0.00", "0.00", "AZM" });
        // BREAK's illustrations (blank placeholders, like the dialogs' resources).
        foreach (string img in new[] { "BREAK_D.png", "BREAK_V.png", "BREAK_A.png" })
        {
            string arq = Path.Combine(ROOT, "c:", "mapsoft", "agengine", "images", img.ToLowerInvariant());
            if (!File.Exists(arq)) using (var bmp = new Bitmap(160, 120)) bmp.Save(arq, ImageFormat.Png);
        }

        var literais = LITERAIS.ToList();
        foreach (string f in Directory.GetFiles(Path.Combine(ROOT, "c:", "examplesoft", "agrocad", "config")))
            literais.Add(@"C:\examplesoft\agrocad\config\" + Path.GetFileName(f));
        foreach (string l in literais)
            LINK(Path.Combine(ROOT, l.TrimEnd('\\').Replace('\\', '/').ToLowerInvariant()), Path.Combine(ROOT, l));
    }

    // An existing link or folder (EEXIST, 17) is kept. File.Exists and Directory.Exists can't tell:
    // with MONO_IOMAP=all they map the backslashes of an absolute path, so they see the target.
    static void LINK(string target, string link)
    {
        if (symlink(target, link) != 0 && Marshal.GetLastWin32Error() != 17)
            throw new IOException("symlink " + link + " -> " + target + " failed: " + Marshal.GetLastWin32Error());
    }
}

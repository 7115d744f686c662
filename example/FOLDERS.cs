// Lays out, under a working folder, the Windows folders that the library names, for the example
// and the tests. Under Mono (MONO_IOMAP=all) a FileStream maps "C:\A\b.txt" to the relative path
// "C:/A/b.txt" but keeps its case, while File.Exists, Directory.* and Image.FromFile take the
// whole string as one file name. So one real tree holds every folder in lower case, each spelling
// that the code mixes is a symbolic link to it, and each path that those other calls name is a
// link in the working folder whose name is the whole Windows path.
using System;
using System.Collections.Generic;
using System.IO;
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
        @"C:\examplesoft\agrocad\config", @"c:\examplesoft\agrocad\data", @"c:\examplevendor\agengine\config\sts",
        @"C:\Mapsoft\AGENGINE\IMAGES",
    };

    // Paths that File.Exists, Directory.* or a file dialog are given.
    static readonly string[] LITERAIS =
    {
        @"C:\Tecgraf\AgEngine\CONFIG\MEM", @"C:\Tecgraf\AgEngine\CONFIG\MEM\", @"c:\tecgraf\agengine\config\MEM\",
        @"c:\tecgraf\agengine\config\STS\", @"c:\tecgraf\agengine\config\SMO\", @"c:\tecgraf\agengine\config\LIN\",
        @"c:\examplesoft\agrocad\data\", @"c:\tecgraf\agengine\data\temp.agd",
        @"C:\TECGRAF\AGENGINE\CONFIG\COORDINATE_SYSTEMS.txt",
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

        string lib = Path.GetDirectoryName(typeof(AGE.AGENGINE).Assembly.Location);
        File.Copy(Path.Combine(lib, "COORDINATE_SYSTEMS.txt"), Path.Combine(ROOT, "c:", "tecgraf", "agengine", "config", "COORDINATE_SYSTEMS.txt"), true);
        File.Copy(Path.Combine(lib, "memorial.docx"), Path.Combine(ROOT, "c:", "examplesoft", "agrocad", "config", "memorial.docx"), true);

        var literais = LITERAIS.ToList();
        foreach (string f in Directory.GetFiles(Path.Combine(ROOT, "c:", "examplesoft", "agrocad", "config")))
            literais.Add(@"C:\examplesoft\agrocad\config\" + Path.GetFileName(f));
        foreach (string l in literais)
            LINK(Path.Combine(ROOT, l.TrimEnd('\\').Replace('\\', '/').ToLowerInvariant()), Path.Combine(ROOT, l));
    }

    static void LINK(string target, string link)
    {
        // No File.Exists / Directory.Exists first: under MONO_IOMAP=all they map the Windows name
        // to the real file and so would skip the link; an existing link gives EEXIST (17).
        if (symlink(target, link) != 0 && Marshal.GetLastWin32Error() != 17)
            throw new IOException("symlink " + link + " -> " + target + " failed: " + Marshal.GetLastWin32Error());
    }
}

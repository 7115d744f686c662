// Stand-in for Tecgraf.Utils.TecgrafIO (outside code): opening a file, folder or link is the
// desktop's job, so this only reports what it would open.
using System;

namespace Tecgraf.Utils
{
    public static class TecgrafIO
    {
        public static void OpenFileOrFolder(string path, string args)
        {
            Console.WriteLine("OpenFileOrFolder: " + path + (string.IsNullOrEmpty(args) ? "" : " " + args));
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}

// Stand-in for Magick.NET (namespace ImageMagick), with only the members that AGENGINE.TIFF_IMAGES.cs uses.
// Magick.NET is served by the registry but cannot run in this process: its native library carries
// its own GLib, and loading it after libgdiplus aborts Mono. So each call hands on to Debian's
// ImageMagick (/usr/bin/convert, package imagemagick): decode, resize by percent, progressive JPEG.
// The image is kept between calls in ImageMagick's own lossless MIFF format.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace ImageMagick
{
    public enum MagickFormat { Pjpeg }

    public struct Percentage
    {
        readonly double value;
        public Percentage(double value) { this.value = value; }
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture) + "%";
    }

    public sealed class MagickImage : IDisposable
    {
        const string CONVERT = "/usr/bin/convert";
        byte[] miff;

        public MagickImage(string fileName) { miff = Convert(File.ReadAllBytes(fileName), "-", "miff:-"); }

        public void Resize(Percentage percentage) { miff = Convert(miff, "miff:-", "-resize", percentage.ToString(), "miff:-"); }

        public void Write(string fileName, MagickFormat format)
        {
            File.WriteAllBytes(fileName, Convert(miff, "miff:-", format.ToString().ToLowerInvariant() + ":-"));
        }

        public void Dispose() { miff = null; }

        /// <summary>Runs convert with the image on its standard input and returns its standard output.</summary>
        static byte[] Convert(byte[] input, params string[] args)
        {
            var psi = new ProcessStartInfo(CONVERT, string.Join(" ", args))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            using (var p = Process.Start(psi))
            {
                var error = p.StandardError.ReadToEndAsync();
                var write = Task.Run(() => { p.StandardInput.BaseStream.Write(input, 0, input.Length); p.StandardInput.Close(); });
                var output = new MemoryStream();
                p.StandardOutput.BaseStream.CopyTo(output);
                p.WaitForExit();
                try { write.Wait(); } catch (AggregateException) { }
                if (p.ExitCode != 0) throw new InvalidOperationException("convert " + psi.Arguments + ": " + error.Result.Trim());
                return output.ToArray();
            }
        }
    }
}

// Stand-in for the static map service that AGENGINE.AGE_STREAM_READER_BND asks for a satellite
// image of a box. A map renderer is not rebuilt: the answer is a plain JPEG of the size asked for
// ("size=WxH", times "scale" when given).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;

namespace Servers
{
    public sealed class StaticMapServer : LoopbackServer
    {
        protected override void Handle(HttpListenerRequest req, HttpListenerResponse res)
        {
            string[] size = (req.QueryString["size"] ?? "").Split('x');
            int scale = int.TryParse(req.QueryString["scale"], out int s) && s > 0 ? s : 1;
            if (size.Length != 2 || !int.TryParse(size[0], out int w) || !int.TryParse(size[1], out int h) || w <= 0 || h <= 0)
            {
                Send(res, 400, "text/plain", System.Text.Encoding.ASCII.GetBytes("size=WxH is required"));
                return;
            }
            using (var bmp = new Bitmap(w * scale, h * scale))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.FromArgb(96, 112, 80));
                bmp.Save(ms, ImageFormat.Jpeg);
                Send(res, 200, "image/jpeg", ms.ToArray());
            }
        }
    }
}

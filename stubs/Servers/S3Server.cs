// Stand-in for the Amazon S3 service that AGENGINE.UploadS3 writes to (AWSSDK.S3 client, path-style
// addresses /bucket/key): PUT stores the object in memory, GET (or HEAD) returns it. Signatures and
// ACLs are not checked.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Servers
{
    public sealed class S3Server : LoopbackServer
    {
        readonly ConcurrentDictionary<string, (byte[] BODY, string TYPE)> OBJECTS = new ConcurrentDictionary<string, (byte[], string)>();

        protected override void Handle(HttpListenerRequest req, HttpListenerResponse res)
        {
            string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
            if (req.HttpMethod == "PUT")
            {
                byte[] body;
                using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
                // The SDK may send the payload in signed or trailing-checksum chunks (aws-chunked).
                if ((req.Headers["x-amz-content-sha256"] ?? "").StartsWith("STREAMING-") || (req.Headers["Content-Encoding"] ?? "").Contains("aws-chunked"))
                    body = UNCHUNK(body);
                OBJECTS[path] = (body, req.ContentType ?? "application/octet-stream");
                using (var md5 = MD5.Create())
                    res.AddHeader("ETag", "\"" + BitConverter.ToString(md5.ComputeHash(body)).Replace("-", "").ToLowerInvariant() + "\"");
                Send(res, 200, null, new byte[0]);
            }
            else if ((req.HttpMethod == "GET" || req.HttpMethod == "HEAD") && OBJECTS.TryGetValue(path, out var obj))
            {
                Send(res, 200, obj.TYPE, req.HttpMethod == "HEAD" ? new byte[0] : obj.BODY);
            }
            else
            {
                Send(res, 404, "application/xml", Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>NoSuchKey</Code><Message>The specified key does not exist.</Message><Key>" + System.Security.SecurityElement.Escape(path) + "</Key></Error>"));
            }
        }

        /// <summary>Joins the data of "size-in-hex[;chunk-signature=...]\r\ndata\r\n" chunks up to the 0-size one.</summary>
        static byte[] UNCHUNK(byte[] b)
        {
            var outp = new MemoryStream();
            int p = 0;
            while (p < b.Length)
            {
                int eol = p;
                while (eol + 1 < b.Length && !(b[eol] == '\r' && b[eol + 1] == '\n')) eol++;
                string head = Encoding.ASCII.GetString(b, p, eol - p);
                int size = Convert.ToInt32(head.Split(';')[0].Trim(), 16);
                if (size == 0) break;
                outp.Write(b, eol + 2, size);
                p = eol + 2 + size + 2;
            }
            return outp.ToArray();
        }
    }
}

// Stands in for the S3 bucket: a static file server on 127.0.0.1 serving a folder (GET only).
using System;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// A background thread passes each request to Serve on the thread pool; Serve streams the file
/// under root in 16 KB blocks, or answers 404 when none is found.
/// </summary>
public class S3Server : IDisposable
{
    readonly HttpListener listener = new();
    readonly string root;
    public string Url { get; }
    /// <summary>When above 0, replies are slowed to about this many bytes per second.</summary>
    public int throttleBytesPerSecond { get; set; }

    public S3Server(string folder, int port)
    {
        root = Path.GetFullPath(folder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(() => {
            try { while (true) { var c = listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } }
            catch (Exception) { } // stopped
        }) { IsBackground = true }.Start();
    }

    void Serve(HttpListenerContext c)
    {
        var res = c.Response;
        try {
            string path = Path.GetFullPath(root + Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/'));
            if (!path.StartsWith(root) || !File.Exists(path)) { res.StatusCode = 404; return; }
            using var f = File.OpenRead(path);
            res.ContentLength64 = f.Length;
            var buf = new byte[16384];
            for (int n; (n = f.Read(buf, 0, buf.Length)) > 0;) {
                res.OutputStream.Write(buf, 0, n);
                if (throttleBytesPerSecond > 0) Thread.Sleep(n * 1000 / throttleBytesPerSecond);
            }
        }
        catch (Exception) { } // the client went away
        finally { try { res.Close(); } catch (Exception) { } }
    }

    public void Stop() { try { listener.Close(); } catch (Exception) { } }
    public void Dispose() => Stop();
}

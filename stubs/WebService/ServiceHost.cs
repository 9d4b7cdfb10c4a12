// Part of the replacement of the app's web service (a stand-in, not the real service):
// the HTTP host (POST PCL.svc/{Method}, GET/HEAD image/client/{kind}/{file}) and the FTP child process.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SQLite;

namespace WebService
{
    public sealed class ServiceHost : IDisposable
    {
        const string Python = "/usr/bin/python3";
        static readonly string[] Kinds = { "user_image", "bill_image", "vehicle_image", "visit_image", "shf_visit_image" };
        static readonly Lazy<bool> HasFtp = new Lazy<bool>(() =>
        {
            try
            {
                using (var p = Process.Start(new ProcessStartInfo(Python, "-c \"import pyftpdlib\"") { RedirectStandardError = true }))
                {
                    p.StandardError.ReadToEnd();
                    return p.WaitForExit(10000) && p.ExitCode == 0;
                }
            }
            catch (Exception) { return false; }
        });

        WebApplication app;
        Process ftp;
        SQLiteConnection db;
        Service service;
        int disposed;

        public string BaseUrl { get; private set; } = "";
        public string FtpUrl { get; private set; } = "";
        public string DataDir { get; private set; }

        ServiceHost() { }

        /// <summary>Opens (or creates and seeds) the data folder, starts FTP and HTTP on free loopback ports.</summary>
        public static ServiceHost Start(string dataDir)
        {
            if (string.IsNullOrEmpty(dataDir))
                dataDir = Path.Combine(Path.GetTempPath(), "salespro-ws-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            var h = new ServiceHost { DataDir = Path.GetFullPath(dataDir) };
            try { h.Open(); }
            catch { h.Dispose(); throw; }
            return h;
        }

        void Open()
        {
            foreach (var k in Kinds) Directory.CreateDirectory(Path.Combine(DataDir, "images", k));
            db = Store.Open(DataDir);
            service = new Service(db, () => FtpUrl);
            AppDomain.CurrentDomain.ProcessExit += OnExit;
            FtpUrl = StartFtp();

            var b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = DataDir });
            b.Logging.SetMinimumLevel(LogLevel.Warning);
            b.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            app = b.Build();
            app.Urls.Add("http://127.0.0.1:0");
            app.Run(Handle);
            app.StartAsync().GetAwaiter().GetResult();
            BaseUrl = app.Urls.First().TrimEnd('/') + "/";
        }

        async Task Handle(HttpContext ctx)
        {
            var req = ctx.Request;
            var parts = (req.Path.Value ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[0].Equals("PCL.svc", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsPost(req.Method))
            {
                string body;
                using (var r = new StreamReader(req.Body, Encoding.UTF8)) body = await r.ReadToEndAsync();
                string text = "";
                try
                {
                    if (service.TryCall(parts[1], body, out var result)) text = JsonConvert.SerializeObject(result);
                    else ctx.Response.StatusCode = 404;
                }
                catch (JsonException e) { ctx.Response.StatusCode = 400; text = e.Message; }
                catch (Exception e) { ctx.Response.StatusCode = 500; text = e.Message; }
                if (ctx.Response.StatusCode == 200) ctx.Response.ContentType = "application/json; charset=utf-8";
                await ctx.Response.WriteAsync(text);
                return;
            }
            if (parts.Length == 4 && parts[0] == "image" && parts[1] == "client" && Kinds.Contains(parts[2])
                && (HttpMethods.IsGet(req.Method) || HttpMethods.IsHead(req.Method)))
            {
                var file = parts[3];
                var path = Path.Combine(DataDir, "images", parts[2], file);
                if (file != "." && file != ".." && file.IndexOf('\\') < 0 && File.Exists(path))
                {
                    var bytes = File.ReadAllBytes(path);
                    ctx.Response.ContentType = "image/jpeg";
                    ctx.Response.ContentLength = bytes.Length;
                    if (HttpMethods.IsGet(req.Method)) await ctx.Response.Body.WriteAsync(bytes, 0, bytes.Length);
                    return;
                }
            }
            ctx.Response.StatusCode = 404;
        }

        // ---- FTP: Debian's pyftpdlib, anonymous with write access, rooted at images/user_image

        string StartFtp()
        {
            if (!File.Exists(Python) || !HasFtp.Value) return "";
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var psi = new ProcessStartInfo(Python)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true,
            };
            // Same as `python3 -m pyftpdlib ARGS`, but the server also ends when this process dies (its stdin closes).
            const string main = "import os, sys, threading, runpy; threading.Thread(target=lambda: (sys.stdin.read(), os._exit(0)), daemon=True).start(); "
                + "runpy.run_module('pyftpdlib', run_name='__main__', alter_sys=True)";
            foreach (var a in new[] { "-c", main, "-i", "127.0.0.1", "-p", port.ToString(), "-w", "-d", Path.Combine(DataDir, "images", "user_image") })
                psi.ArgumentList.Add(a);
            ftp = Process.Start(psi);
            ftp.OutputDataReceived += (s, e) => { };
            ftp.ErrorDataReceived += (s, e) => { };
            ftp.BeginOutputReadLine();
            ftp.BeginErrorReadLine();
            var until = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < until && !ftp.HasExited)
            {
                try
                {
                    using (var c = new TcpClient())
                    {
                        c.Connect("127.0.0.1", port);
                        return "ftp://127.0.0.1:" + port + "/";
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            StopFtp();
            return "";
        }

        void StopFtp()
        {
            var p = Interlocked.Exchange(ref ftp, null);
            if (p == null) return;
            try { p.Kill(true); p.WaitForExit(3000); }
            catch (Exception) { }
            p.Dispose();
        }

        void OnExit(object sender, EventArgs e) => StopFtp();

        public void Dispose()
        {
            if (Interlocked.Exchange(ref disposed, 1) == 1) return;
            AppDomain.CurrentDomain.ProcessExit -= OnExit;
            try
            {
                using (var cts = new CancellationTokenSource(5000)) app?.StopAsync(cts.Token).GetAwaiter().GetResult();
                app?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }
            catch (Exception) { }
            StopFtp();
            if (db != null) lock (db) db.Close();
        }

        /// <summary>Leaves Ctrl+C and SIGTERM to the process that hosts the service.</summary>
        sealed class QuietLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }
    }
}

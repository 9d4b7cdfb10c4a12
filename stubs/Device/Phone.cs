// The stand-in phone (the host's part, not a rebuild of Android): starts the app's launcher
// activity against the replacement web service and carries out the user's taps, typed as
// commands. Used by the console program and, in-process, by the tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Device
{
    public class PhoneException : Exception
    {
        public PhoneException(string message) : base(message) { }
    }

    public sealed class Phone : IDisposable
    {
        public string DataDir { get; private set; }
        public string ServerUrl { get; private set; }
        public WebService.ServiceHost Service { get; private set; }

        Phone() { }

        /// <summary>
        /// Starts the replacement service (unless serverUrl names one), points the app's addresses at
        /// it and opens the launcher screen. The data folder holds the app's private folder (app/)
        /// and the service's data (service/).
        /// </summary>
        public static Phone Start(string dataDir = null, string serverUrl = null)
        {
            HttpWatch.Install();
            var phone = new Phone { DataDir = Path.GetFullPath(dataDir ?? Path.Combine(Path.GetTempPath(), "salespro-" + Guid.NewGuid().ToString("N").Substring(0, 8))) };
            string app = Path.Combine(phone.DataDir, "app");
            Directory.CreateDirectory(app);
            // The app keeps its private files in SpecialFolder.Personal, which .NET takes from here.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", app);
            StandIn.Phone.DataDir = app;

            string ftp;
            if (serverUrl == null)
            {
                phone.Service = WebService.ServiceHost.Start(Path.Combine(phone.DataDir, "service"));
                serverUrl = phone.Service.BaseUrl;
                ftp = phone.Service.FtpUrl;
            }
            else
            {
                serverUrl = serverUrl.TrimEnd('/') + "/";
                ftp = AskFtp(serverUrl);
            }
            phone.ServerUrl = serverUrl;
            ERP.MyStatic_Class._WebService_URL = serverUrl + "PCL.svc/";
            ERP.MyStatic_Class._UserImage_URL = serverUrl + "image/client/user_image/";
            ERP.MyStatic_Class._UserImage_FTP = ftp;

            Apps.Reset();
            Apps.AppAssembly = typeof(ERP.Resource).Assembly;
            Res.Clear();
            StandIn.Phone.NetworkOn = true;
            StandIn.Phone.LocationOn = true;
            StandIn.Phone.Fix = new[] { 23.7808, 90.2792 };
            StandIn.Phone.NextPhoto = null;
            StandIn.Phone.NextPurchasePays = false;
            phone.Launch();
            return phone;
        }

        /// <summary>Closes the app (its services stop) and starts it again from the launcher, on the same phone.</summary>
        public void Relaunch()
        {
            Apps.Reset();
            Launch();
        }

        void Launch()
        {
            var launcher = Apps.AppAssembly.GetTypes().First(t => t.GetCustomAttributes(typeof(ActivityAttribute), false)
                .OfType<ActivityAttribute>().Any(a => a.MainLauncher));
            Apps.StartActivity(new Intent(Application.Context, launcher), null, -1);
            WaitIdle();
        }

        static string AskFtp(string serverUrl)
        {
            try
            {
                using (var http = new HttpClient())
                {
                    var answer = http.PostAsync(serverUrl + "PCL.svc/Get_FTP_Server", new StringContent("{}", Encoding.UTF8, "application/json")).Result;
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<BO.FTP_Server_BO>(answer.Content.ReadAsStringAsync().Result)?._name ?? "";
                }
            }
            catch (Exception) { return ""; }
        }

        public void Dispose()
        {
            Apps.Reset();
            Service?.Dispose();
        }

        public Activity Top => Apps.Top;

        /// <summary>The newest open dialog of the top screen, or null.</summary>
        public Dialog TopDialog => Top?.Dialogs.LastOrDefault();

        /// <summary>Waits until the UI queue is empty, no progress dialog shows and no request is out (at most 30 s).</summary>
        public void WaitIdle()
        {
            var clock = Stopwatch.StartNew();
            int quiet = 0;
            while (clock.Elapsed < TimeSpan.FromSeconds(30) && Apps.Crash == null)
            {
                bool busy = !Ui.Quiet || HttpWatch.InFlight > 0 || ProgressShowing();
                quiet = busy ? 0 : quiet + 1;
                if (quiet >= 4) break;
                Thread.Sleep(50);
            }
            if (Apps.Crash != null) throw new PhoneException("app crashed: " + Apps.Crash.GetType().Name + ": " + Apps.Crash.Message);
        }

        static bool ProgressShowing()
        {
            List<Activity> stack;
            lock (Apps.Stack) stack = Apps.Stack.ToList();
            return stack.Any(a => a.Dialogs.OfType<ProgressDialog>().Any());
        }

        /// <summary>Carries out one command line; returns what it prints (the screen for "screen").</summary>
        public string Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts[0], arg1 = parts.Length > 1 ? parts[1] : null, rest = parts.Length > 2 ? parts[2] : null;
            string output = "";
            switch (cmd)
            {
                case "type": OnUi(() => Type(arg1, rest ?? "")); break;
                case "click": OnUi(() => Tap(View(arg1))); break;
                case "check":
                    OnUi(() =>
                    {
                        if (!(View(arg1) is CompoundButton cb)) throw new PhoneException(arg1 + " is not a check box or radio button");
                        Tap(cb);
                    });
                    break;
                case "select": OnUi(() => Select(arg1, rest)); break;
                case "item": OnUi(() => Item(arg1, rest)); break;
                case "date": OnUi(() => Date(arg1)); break;
                case "dialog": OnUi(() => PressDialog(arg1)); break;
                case "back": OnUi(Back); break;
                case "map":
                    OnUi(() =>
                    {
                        var map = Map ?? throw new PhoneException("there is no map on the screen");
                        map.Tap(new Android.Gms.Maps.Model.LatLng(double.Parse(arg1, CultureInfo.InvariantCulture), double.Parse(rest, CultureInfo.InvariantCulture)));
                    });
                    break;
                case "gps":
                    if (arg1 == "off") StandIn.Phone.LocationOn = false;
                    else
                    {
                        StandIn.Phone.Fix = new[] { double.Parse(arg1, CultureInfo.InvariantCulture), double.Parse(rest, CultureInfo.InvariantCulture) };
                        StandIn.Phone.LocationOn = true;
                    }
                    break;
                case "net": StandIn.Phone.NetworkOn = arg1 == "on"; break;
                case "photo": StandIn.Phone.NextPhoto = MakePhoto(); break;
                case "wait": break;
                case "screen": WaitIdle(); return Screen();
                default: throw new PhoneException("unknown command: " + cmd);
            }
            WaitIdle();
            return output;
        }

        void OnUi(Action action)
        {
            if (Apps.Closed || Top == null) throw new PhoneException("the app is closed");
            try { Ui.Invoke(action); }
            catch (TargetInvocationException ex) when (ex.InnerException is PhoneException) { throw ex.InnerException; }
        }

        /// <summary>The map the top screen shows: the newest map fragment's, once the map is ready.</summary>
        public Android.Gms.Maps.GoogleMap Map => Top?.FragmentManager.Fragments.OfType<Android.Gms.Maps.MapFragment>().LastOrDefault()?.Map;

        /// <summary>The views the user can reach: the newest open dialog if there is one, else the screen.</summary>
        View Window => (View)TopDialog?.ContentView ?? Top.ContentView;

        View View(string idName)
        {
            int id;
            try { id = Res.Id(idName); }
            catch (InvalidOperationException) { throw new PhoneException("no view " + idName); }
            var v = Window?.FindViewById(id);
            if (v == null) throw new PhoneException("no view " + idName + " in the top window");
            return v;
        }

        static bool Shown(View v)
        {
            for (var x = v; x != null; x = x.Parent) if (x.Visibility != ViewStates.Visible) return false;
            return true;
        }

        static void Tap(View v)
        {
            if (!Shown(v)) throw new PhoneException(Name(v) + " is hidden");
            if (!v.Enabled) throw new PhoneException(Name(v) + " is disabled");
            v.PerformClick();
        }

        void Type(string idName, string text)
        {
            var v = View(idName);
            if (!Shown(v)) throw new PhoneException(idName + " is hidden");
            if (v is SearchView sv) sv.SetQuery(text, false);
            else if (v is EditText et && et.Enabled) et.Text = text;
            else throw new PhoneException(idName + " does not take text");
        }

        void Select(string idName, string text)
        {
            if (!(View(idName) is Spinner sp)) throw new PhoneException(idName + " is not a spinner");
            if (!Shown(sp) || !sp.Enabled) throw new PhoneException(idName + " cannot be used");
            int i = sp.Rows.ToList().FindIndex(r => Texts(r).FirstOrDefault() == text);
            if (i < 0) throw new PhoneException(idName + " has no item " + text);
            sp.SetSelection(i);
        }

        void Item(string idName, string rest)
        {
            if (!(View(idName) is AdapterView list)) throw new PhoneException(idName + " is not a list");
            var args = (rest ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || !int.TryParse(args[0], out int n) || n < 0 || n >= list.Rows.Count) throw new PhoneException(idName + " has no row " + rest);
            var row = list.Rows[n];
            if (args.Length > 1)
            {
                var inner = row.FindViewById(Res.Id(args[1]));
                if (inner == null) throw new PhoneException("row " + n + " has no view " + args[1]);
                Tap(inner);
            }
            else if (list.IsFooter(row)) Tap(row);
            else list.PerformItemClick(row, n, n);
        }

        void Date(string text)
        {
            if (!(TopDialog is DatePickerDialog dp)) throw new PhoneException("no date picker is open");
            var d = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            dp.DatePicker.UpdateDate(d.Year, d.Month - 1, d.Day);
            dp.Buttons.First(b => b.Which == -1).Press();
        }

        void PressDialog(string which)
        {
            var d = TopDialog ?? throw new PhoneException("no dialog is open");
            var b = d.Buttons.FirstOrDefault(x => x.Which == (which == "ok" ? -1 : -2)) ?? throw new PhoneException("the dialog has no " + which + " button");
            b.Press();
        }

        void Back()
        {
            var d = TopDialog;
            if (d != null)
            {
                if (d.Cancelable) d.Cancel();
                return;
            }
            Top.OnBackPressed();
        }

        string MakePhoto()
        {
            string path = Path.Combine(StandIn.Phone.DataDir, "photo_" + DateTime.Now.Ticks + ".jpg");
            using (var bm = new SkiaSharp.SKBitmap(640, 480))
            {
                bm.Erase(new SkiaSharp.SKColor((byte)Random.Shared.Next(256), 120, 200));
                using (var image = SkiaSharp.SKImage.FromBitmap(bm))
                using (var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90))
                using (var f = File.Create(path)) data.SaveTo(f);
            }
            return path;
        }

        // ---- the screen as text

        /// <summary>The top screen: its views with ids, the open dialog, then toasts and outside intents since the last look.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            string text = null;
            Ui.Invoke(() =>
            {
                var top = Top;
                if (Apps.Closed || top == null) { sb.AppendLine("== (app closed)"); }
                else
                {
                    sb.AppendLine("== " + top.GetType().Name);
                    Print(sb, top.ContentView, "");
                    foreach (var d in top.Dialogs)
                    {
                        sb.AppendLine("dialog: " + Quote(d.TitleText) + " " + Quote(d.MessageText));
                        Print(sb, d.ContentView, "  ");
                        foreach (var b in d.Buttons) sb.AppendLine("  button " + Quote(b.Text));
                    }
                    foreach (var m in Map?.Markers ?? new List<Android.Gms.Maps.Model.Marker>())
                        sb.AppendLine("marker: " + Quote(m.Title) + " " + m.Position.Latitude.ToString(CultureInfo.InvariantCulture) + "," + m.Position.Longitude.ToString(CultureInfo.InvariantCulture));
                }
                while (Apps.Toasts.TryDequeue(out var t)) sb.AppendLine("toast: " + Quote(t));
                while (Apps.OutsideIntents.TryDequeue(out var i)) sb.AppendLine("intent: " + i.Action + " " + i.Data);
                text = sb.ToString();
            });
            return text;
        }

        static string Quote(string s) { return "\"" + (s ?? "") + "\""; }
        static string Name(View v) { return Res.IdName(v.Id) ?? v.GetType().Name; }

        static void Print(StringBuilder sb, View v, string indent)
        {
            if (v == null) return;
            if (v.Id != -1 && Res.IdName(v.Id) != null) sb.AppendLine(indent + Line(v));
            if (v is AdapterView) return;
            if (v is ViewGroup g) foreach (var c in g.Children) Print(sb, c, indent);
        }

        static string Line(View v)
        {
            var s = new StringBuilder(Name(v) + " " + v.GetType().Name);
            switch (v)
            {
                case Spinner sp:
                    s.Append(" " + Quote(sp.SelectedView == null ? "" : Texts(sp.SelectedView).FirstOrDefault()));
                    break;
                case AdapterView list:
                    s.Append(" " + list.Rows.Count + " rows");
                    for (int i = 0; i < list.Rows.Count; i++) s.Append("\n    " + i + ": " + string.Join(" | ", Texts(list.Rows[i])));
                    break;
                case SearchView sv:
                    s.Append(" " + Quote(sv.Query) + (sv.QueryHint != null ? " hint " + Quote(sv.QueryHint) : ""));
                    break;
                case TextView tv:
                    // As on a phone, a field is masked only when its class and variation make a password.
                    var type = tv.InputType & (Android.Text.InputTypes)0xFFF;
                    // Android also masks the web password variation 0xE0, which this check leaves
                    // shown.
                    bool password = type == (Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword)
                        || type == (Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword);
                    s.Append(" " + Quote(password ? new string('*', tv.Text.Length) : tv.Text));
                    if (tv is EditText && tv.Text.Length == 0 && !string.IsNullOrEmpty(tv.Hint)) s.Append(" hint " + Quote(tv.Hint));
                    if (password) s.Append(" [password]");
                    break;
                case ImageView iv:
                    s.Append(" " + Quote(iv.Image));
                    break;
            }
            if (!Shown(v)) s.Append(" [hidden]");
            if (!v.Enabled) s.Append(" [disabled]");
            if (v is CompoundButton cb && cb.Checked) s.Append(" [checked]");
            return s.ToString();
        }

        /// <summary>The texts a row shows, in layout order (check boxes as [x] or [ ]).</summary>
        public static List<string> Texts(View v)
        {
            var list = new List<string>();
            void Walk(View x)
            {
                if (x.Visibility != ViewStates.Visible) return;
                if (x is CompoundButton cb) list.Add((cb.Checked ? "[x] " : "[ ] ") + cb.Text);
                else if (x is TextView tv) list.Add(tv.Text);
                if (x is ViewGroup g) foreach (var c in g.Children) Walk(c);
            }
            Walk(v);
            return list;
        }
    }

    /// <summary>Counts the HTTP requests the app has out, so the phone knows when it is waiting for the server.</summary>
    static class HttpWatch
    {
        public static int InFlight;
        static int installed;

        public static void Install()
        {
            if (Interlocked.Exchange(ref installed, 1) == 0) DiagnosticListener.AllListeners.Subscribe(new Listeners());
        }

        class Listeners : IObserver<DiagnosticListener>
        {
            public void OnNext(DiagnosticListener l)
            {
                if (l.Name == "HttpHandlerDiagnosticListener") l.Subscribe(new Events(), name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        class Events : IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref InFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref InFlight);
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}

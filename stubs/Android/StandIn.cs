// Stand-in for the Android host (not a rebuild of Android): the main looper, the app's activity
// stack and services, the resources of the app assembly and the phone's device state. The phone
// (stubs/Device) and the Android.* stand-in types below read and drive this state.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace StandIn
{
    /// <summary>The main looper: one UI thread that runs posted work in order.</summary>
    public static class Ui
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread thread;
        static int pending, asyncOps;

        public static Thread Thread { get { Start(); return thread; } }
        public static bool IsUiThread => System.Threading.Thread.CurrentThread == thread;
        /// <summary>True when nothing is queued or running and no async void method of the UI thread is waiting.</summary>
        public static bool Quiet => Volatile.Read(ref pending) == 0 && Volatile.Read(ref asyncOps) == 0;

        static void Start()
        {
            if (thread != null) return;
            lock (queue)
            {
                if (thread != null) return;
                var t = new Thread(Loop) { IsBackground = true, Name = "main" };
                t.Start();
                thread = t;
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try { work(); }
                catch (Exception ex) { Apps.Crashed(ex); }
                finally { Interlocked.Decrement(ref pending); }
            }
        }

        public static void Post(Action work)
        {
            Start();
            Interlocked.Increment(ref pending);
            queue.Add(work);
        }

        public static void PostDelayed(Action work, long delayMillis)
        {
            if (delayMillis <= 0) { Post(work); return; }
            Timer timer = null;
            timer = new Timer(_ => { timer.Dispose(); Post(work); }, null, delayMillis, Timeout.Infinite);
        }

        /// <summary>Runs work on the UI thread and waits for it.</summary>
        public static void Invoke(Action work)
        {
            if (IsUiThread) { work(); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { work(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw new TargetInvocationException(error.Message, error);
        }

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { Ui.Post(() => d(state)); }
            public override void Send(SendOrPostCallback d, object state) { Invoke(() => d(state)); }
            public override SynchronizationContext CreateCopy() { return this; }
            public override void OperationStarted() { Interlocked.Increment(ref asyncOps); }
            public override void OperationCompleted() { Interlocked.Decrement(ref asyncOps); }
        }
    }

    /// <summary>The app as the host runs it: its activities, services and what it shows outside its screens.</summary>
    public static class Apps
    {
        public static readonly List<Activity> Stack = new List<Activity>();
        public static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        public static readonly ConcurrentQueue<string> Toasts = new ConcurrentQueue<string>();
        public static readonly ConcurrentQueue<Intent> OutsideIntents = new ConcurrentQueue<Intent>();
        /// <summary>Every message the app showed (dialog texts and toasts), in order, for whoever watches the phone.</summary>
        public static readonly ConcurrentQueue<string> Shown = new ConcurrentQueue<string>();
        public static Exception Crash;
        public static bool Closed;
        public static Assembly AppAssembly;

        public static Activity Top { get { lock (Stack) return Stack.Count == 0 ? null : Stack[Stack.Count - 1]; } }

        public static void Crashed(Exception ex)
        {
            if (Crash == null) Crash = ex;
            Console.Error.WriteLine("crash: " + ex);
        }

        /// <summary>Creates the activity named by the intent and runs it on top, as the host does.</summary>
        public static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                OutsideIntents.Enqueue(intent);
                if (caller != null && requestCode >= 0)
                    Ui.Post(() =>
                    {
                        var answer = OutsideApps.Answer(intent);
                        if (!caller.IsFinishing) caller.DeliverResult(requestCode, answer.Item1, answer.Item2);
                    });
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(intent.ComponentType))
                throw new Android.Content.ActivityNotFoundException("No Activity found to handle " + intent.ComponentType.Name);
            Ui.Post(() =>
            {
                if (Closed) return;
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
                activity.Start(intent, requestCode >= 0 ? caller : null, requestCode);
                var previous = Top;
                lock (Stack) Stack.Add(activity);
                if (previous != null && !previous.IsFinishing) previous.Pause();
                activity.Create();
            });
        }

        public static void Finished(Activity activity)
        {
            Ui.Post(() =>
            {
                bool wasTop = Top == activity;
                lock (Stack) { if (!Stack.Remove(activity)) return; }
                if (wasTop) activity.Pause();
                activity.Destroy();
                if (activity.ResultTo != null && Stack.Contains(activity.ResultTo))
                    activity.ResultTo.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                var top = Top;
                if (top == null) { Close(); return; }
                if (wasTop && !top.IsFinishing) top.Resume();
            });
        }

        public static void StartService(Intent intent)
        {
            Ui.Post(() =>
            {
                if (Closed) return;
                Service service;
                lock (Services)
                {
                    if (!Services.TryGetValue(intent.ComponentType, out service))
                    {
                        service = (Service)Activator.CreateInstance(intent.ComponentType);
                        Services[intent.ComponentType] = service;
                        service.OnCreate();
                    }
                }
                service.OnStartCommand(intent, StartCommandFlags.None, ++startId);
            });
        }
        static int startId;

        /// <summary>The app is closed: every activity is gone; services go on until the phone stops.</summary>
        public static void Close() { Closed = true; }

        /// <summary>The phone stops: services are destroyed and all state is cleared for the next start.</summary>
        public static void Reset()
        {
            Ui.Invoke(() =>
            {
                foreach (var s in Services.Values.ToList()) { try { s.OnDestroy(); } catch (Exception) { } }
                lock (Services) Services.Clear();
                lock (Stack) Stack.Clear();
            });
            while (Toasts.TryDequeue(out _)) { }
            while (OutsideIntents.TryDequeue(out _)) { }
            while (Shown.TryDequeue(out _)) { }
            Crash = null;
            Closed = false;
        }
    }

    /// <summary>
    /// What an outside app started for a result gives back: the camera the phone's next photo
    /// (written where the app asked), the gallery picker that photo, the crop tool the picture
    /// scaled to the size asked for. Any other app, or no photo, comes back Canceled.
    /// </summary>
    static class OutsideApps
    {
        public static Tuple<Result, Intent> Answer(Intent intent)
        {
            var cancel = Tuple.Create(Result.Canceled, (Intent)null);
            switch (intent.Action)
            {
                case Android.Provider.MediaStore.ActionImageCapture:
                {
                    var photo = Interlocked.Exchange(ref Phone.NextPhoto, null);
                    if (photo == null) return cancel;
                    var output = intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
                    if (output != null) System.IO.File.Copy(photo, output.Path, true);
                    return Tuple.Create(Result.Ok, new Intent());
                }
                case Intent.ActionChooser:
                {
                    var photo = Interlocked.Exchange(ref Phone.NextPhoto, null);
                    if (photo == null || (intent.GetParcelableExtra(Intent.ExtraIntent) as Intent)?.Action != Intent.ActionPick) return cancel;
                    return Tuple.Create(Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(photo))));
                }
                case "com.android.camera.action.CROP":
                {
                    var picture = intent.Data == null ? null : Android.Graphics.BitmapFactory.DecodeFile(intent.Data.Path);
                    if (picture == null) return cancel;
                    int w = intent.GetIntExtra("outputX", picture.Width), h = intent.GetIntExtra("outputY", picture.Height);
                    return Tuple.Create(Result.Ok, new Intent().PutExtra("data", Android.Graphics.Bitmap.CreateScaledBitmap(picture, w, h, true)));
                }
                default:
                    return cancel;
            }
        }
    }

    /// <summary>The app's resources: ids and layouts found by reflection on its Resource class and in its assembly.</summary>
    public static class Res
    {
        static Dictionary<string, int> ids, layouts, drawables;
        static Dictionary<int, string> idNames, layoutNames, drawableNames;

        static void Load()
        {
            if (ids != null) return;
            var resource = Apps.AppAssembly.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            Dictionary<string, int> Read(string kind)
            {
                var nested = resource.GetNestedType(kind);
                return nested == null ? new Dictionary<string, int>()
                    : nested.GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
            }
            drawables = Read("Drawable"); layouts = Read("Layout");
            drawableNames = drawables.ToDictionary(p => p.Value, p => p.Key);
            layoutNames = layouts.ToDictionary(p => p.Value, p => p.Key);
            var idFields = Read("Id");
            idNames = idFields.ToDictionary(p => p.Value, p => p.Key);
            ids = idFields;
        }

        public static int Id(string name)
        {
            Load();
            if (!ids.TryGetValue(name, out int id)) throw new InvalidOperationException("Resource.Id." + name + " is missing");
            return id;
        }

        public static string IdName(int id) { Load(); return idNames.TryGetValue(id, out var n) ? n : null; }

        public static string DrawableName(int id)
        {
            Load();
            if (!drawableNames.TryGetValue(id, out var n)) throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return n;
        }

        /// <summary>The layout's XML text, embedded in the app assembly as layout/NAME.axml.</summary>
        public static string LayoutXml(int layoutId)
        {
            Load();
            if (!layoutNames.TryGetValue(layoutId, out var name)) throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x"));
            using (var stream = Apps.AppAssembly.GetManifestResourceStream("layout/" + name + ".axml"))
            {
                if (stream == null) throw new Android.Content.Res.Resources.NotFoundException("layout/" + name + ".axml is missing");
                using (var reader = new System.IO.StreamReader(stream)) return reader.ReadToEnd();
            }
        }

        /// <summary>The drawable's picture, embedded in the app assembly as drawable/NAME.png.</summary>
        public static Android.Graphics.Bitmap DrawableBitmap(string name)
        {
            using (var stream = Apps.AppAssembly.GetManifestResourceStream("drawable/" + name + ".png"))
            {
                if (stream == null) throw new Android.Content.Res.Resources.NotFoundException("drawable/" + name + ".png is missing");
                var bytes = new System.IO.MemoryStream();
                stream.CopyTo(bytes);
                return Android.Graphics.BitmapFactory.DecodeByteArray(bytes.ToArray(), 0, (int)bytes.Length);
            }
        }

        public static void Clear() { ids = null; }
    }

    /// <summary>Device state that the phone's user sets: network, location service and fix, battery, camera, store.</summary>
    public static class Phone
    {
        public static volatile bool NetworkOn = true;
        public static volatile bool LocationOn = true;
        /// <summary>The GPS fix; null means no fix can be had.</summary>
        public static double[] Fix = { 23.7808, 90.2792 };
        public static int BatteryLevel = 80;
        public static string NextPhoto;
        /// <summary>Play billing answers unpaid; only a test's own call sets this to let the next purchase succeed.</summary>
        public static bool NextPurchasePays;
        public static string DataDir = System.IO.Path.GetTempPath();
        public static string ExternalDir => System.IO.Path.Combine(DataDir, "sdcard");
    }
}

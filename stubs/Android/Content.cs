// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res, Android.Net and
// Android.OS (not a rebuild of Android): contexts, intents and the few host services the app asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using StandIn;

namespace Java.Lang
{
    public class Object { }
    public class RuntimeException : System.Exception { public RuntimeException(string message) : base(message) { } }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string LocationHardware = "android.permission.LOCATION_HARDWARE";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessMockLocation = "android.permission.ACCESS_MOCK_LOCATION";
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, NewDocument = 0x80000, NewTask = 0x10000000 }

    public class ActivityNotFoundException : System.Exception { public ActivityNotFoundException(string message) : base(message) { } }

    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string ConnectivityService = "connectivity";
        public const string TelephonyService = "phone";
        public const string InputMethodService = "input_method";

        public Context ApplicationContext => Android.App.Application.Context;
        public string PackageName => AppManifest.Package;
        public Res.Resources Resources { get; } = new Res.Resources();
        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// Only these five names are known and any other gives null; each call builds a new manager
        /// object.
        /// </summary>
        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return new Android.Views.LayoutInflater(this);
                case LocationService: return new Android.Locations.LocationManager();
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                default: return null;
            }
        }

        /// <summary>Screens of the app are started by the host; other intents go to outside apps and are recorded.</summary>
        public virtual void StartActivity(Intent intent) { Apps.StartActivity(intent, null, -1); }
        /// <summary>
        /// Returns an empty ComponentName whatever the intent names; Android returns the started
        /// service's name, or null when no such service exists.
        /// </summary>
        public ComponentName StartService(Intent intent) { Apps.StartService(intent); return new ComponentName(); }

        /// <summary>The sticky battery broadcast is the only one the app asks for.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            // The receiver is never kept or called. Only the battery filter gets an answer: a
            // sticky intent with the phone's level and scale 100. Every other filter gets null
            // without registering, unlike Android, which delivers later broadcasts to the
            // receiver.
            if (filter.Action != "android.intent.action.BATTERY_CHANGED") return null;
            return new Intent(filter.Action).PutExtra("level", StandIn.Phone.BatteryLevel).PutExtra("scale", 100);
        }
    }

    public class ContextWrapper : Context { }
    public class ComponentName : Java.Lang.Object { }
    public abstract class BroadcastReceiver : Java.Lang.Object { }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    /// <summary>The app's manifest, embedded in the app assembly.</summary>
    static class AppManifest
    {
        static XElement root;
        static XElement Root
        {
            get
            {
                if (root != null) return root;
                using (var s = Apps.AppAssembly.GetManifestResourceStream("AndroidManifest.xml")) root = XElement.Load(s);
                return root;
            }
        }
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        public static string Package => (string)Root.Attribute("package");
        public static string VersionName => (string)Root.Attribute(android + "versionName");
        public static int VersionCode => (int?)Root.Attribute(android + "versionCode") ?? 1;

        /// <summary>The paths resource that the provider with that authority names, or null.</summary>
        public static XElement ProviderPaths(string authority)
        {
            var provider = Root.Descendants("provider").FirstOrDefault(p => ((string)p.Attribute(android + "authorities") ?? "").Split(';').Contains(authority));
            var paths = (string)provider?.Elements("meta-data").FirstOrDefault(m => (string)m.Attribute(android + "name") == "android.support.FILE_PROVIDER_PATHS")?.Attribute(android + "resource");
            if (paths == null || !paths.StartsWith("@xml/")) return null;
            using (var s = Apps.AppAssembly.GetManifestResourceStream("xml/" + paths.Substring(5) + ".xml")) return s == null ? null : XElement.Load(s);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        /// <summary>The app class the intent names; null for an intent to an outside app.</summary>
        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; private set; }
        public string Type { get; private set; }

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) { return extras.TryGetValue(name, out var v) ? v as string : null; }
        public int GetIntExtra(string name, int defaultValue) { return extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue; }
        public Java.Lang.Object GetParcelableExtra(string name) { return extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra("android.intent.extra.TITLE", title);
        }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, KeyboardHidden = 0x20, Keyboard = 0x10 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
    [Flags] public enum PackageInfoFlags { MetaData = 0x80, Activities = 1 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { PackageName = AppManifest.Package, VersionName = AppManifest.VersionName, VersionCode = AppManifest.VersionCode };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public class NotFoundException : System.Exception { public NotFoundException(string message) : base(message) { } }
    }
}

namespace Android.Util
{
    /// <summary>A 1080 x 1920 screen at density 3.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public int HeightPixels { get; set; } = 1920;
        public int WidthPixels { get; set; } = 1080;
        public float Density { get; set; } = 3f;
    }

    public static class Log
    {
        /// <summary>
        /// Info, Debug and Warn drop the message and return 0, and Error writes only to the
        /// console's error stream; Android logs all four and returns the bytes written.
        /// </summary>
        public static int Info(string tag, string msg) { return 0; }
        public static int Debug(string tag, string msg) { return 0; }
        public static int Error(string tag, string msg) { Console.Error.WriteLine(tag + ": " + msg); return 0; }
        public static int Warn(string tag, string msg) { return 0; }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }
        /// <summary>The path part: the file's path for a file:// URI.</summary>
        public string Path => text.StartsWith("file://") ? text.Substring(7) : new System.Uri(text).AbsolutePath;
        public override string ToString() { return text; }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => StandIn.Phone.NetworkOn;
        public bool IsConnectedOrConnecting => StandIn.Phone.NetworkOn;
        public bool IsAvailable => StandIn.Phone.NetworkOn;
    }

    /// <summary>Answers from the phone's network switch: no active network when it is off.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => StandIn.Phone.NetworkOn ? new NetworkInfo() : null;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
    public interface IBinder { }

    public class Handler : Java.Lang.Object
    {
        public bool Post(Action action) { Ui.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Ui.PostDelayed(action, delayMillis); return true; }
    }

    public enum BuildVersionCodes { Lollipop = 21, N = 24, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always API 28, so code that checks the SDK level takes the branches for 28 and
            /// newer.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }

        /// <summary>
        /// These are fixed values rather than the device's own.
        /// </summary>
        public static string Model => "SalesPro Phone";
        public static string Manufacturer => "StandIn";
        public static string Serial => "STANDIN0001";
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            // Reading this creates the folder if it is absent; Android only returns the path.
            get { System.IO.Directory.CreateDirectory(StandIn.Phone.ExternalDir); return new Java.IO.File(StandIn.Phone.ExternalDir); }
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = path; }
        public File(File parent, string child) { AbsolutePath = System.IO.Path.Combine(parent.AbsolutePath, child); }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        /// <summary>
        /// Changes no permission: it returns whether the file exists, where Android sets the read
        /// permission and returns whether that succeeded.
        /// </summary>
        public bool SetReadable(bool readable) { return System.IO.File.Exists(AbsolutePath); }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale English { get; } = new Locale();
    }
}

// Stand-in for the phone's location, telephony and settings services and for the outside
// libraries the app calls (Google Play services, Firebase, the Xamarin plugins, FFImageLoading).
// Not rebuilds: each does what the phone's state (StandIn.Phone) says, and no more.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using StandIn;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Locations
{
    /// <summary>Providers are enabled while the phone's location service is on.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        /// <summary>
        /// The provider argument is ignored in this stub, so every provider follows the one
        /// location switch; Android reports each provider on its own.
        /// </summary>
        public bool IsProviderEnabled(string provider) { return Phone.LocationOn; }
    }

    public class Address : Java.Lang.Object
    {
        public string CountryName { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string FeatureName { get; set; }
        public int MaxAddressLineIndex => -1;
        public string GetAddressLine(int index) { return null; }
    }

    /// <summary>The phone has no address service: no address is found.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context, Java.Util.Locale locale) { }
        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults)
        {
            return Task.FromResult<IList<Address>>(new List<Address>());
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values in this stub; Android reads the device and SIM identifiers from
        /// the phone.
        /// </summary>
        public string DeviceId => "359000000000001";
        public string SimSerialNumber => "";
    }
}

namespace Android.Support.V7.Widget
{
    public class CardView : Android.Widget.FrameLayout { public CardView(Context c) : base(c) { } }
}

namespace Android.Support.V4.View { class Imported { } }
namespace Android.Support.V4.Widget { class Imported { } }
namespace Android.Support.V7.App { class Imported { } }

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) { activity.RequestPermissions(permissions, requestCode); }
    }
}

namespace Android.Support.V4.Content
{
    /// <summary>Every permission the app asks for is granted on the phone.</summary>
    public static class ContextCompat
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) { return Android.Content.PM.Permission.Granted; }
    }

    /// <summary>Content URIs for the files under the roots of a provider the manifest declares; any other file or authority throws, as on a phone.</summary>
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>The app's external files folder, the root of external-files-path.</summary>
        internal static string ExternalFilesDir => System.IO.Path.Combine(Phone.ExternalDir, "Android", "data", AppManifest.Package, "files");

        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var paths = AppManifest.ProviderPaths(authority) ?? throw new Java.Lang.RuntimeException("Couldn't find meta-data for provider with authority " + authority);
            foreach (var path in paths.Elements())
            {
                // This stub handles only external-path and external-files-path roots. Other root
                // kinds that Android's FileProvider accepts, such as files-path or cache-path, are
                // skipped here, so a file under them ends in the exception below.
                string root = path.Name.LocalName == "external-path" ? Phone.ExternalDir : path.Name.LocalName == "external-files-path" ? ExternalFilesDir : null;
                if (root == null) continue;
                string relative = System.IO.Path.GetRelativePath(System.IO.Path.GetFullPath(System.IO.Path.Combine(root, (string)path.Attribute("path") ?? "")), file.AbsolutePath);
                if (!relative.StartsWith("..") && !System.IO.Path.IsPathRooted(relative))
                    return Android.Net.Uri.Parse("content://" + authority + "/" + (string)path.Attribute("name") + "/" + relative);
            }
            throw new Java.Lang.RuntimeException("Failed to find configured root that contains " + file.AbsolutePath);
        }
    }
}

namespace Android.Gms.Ads
{
    /// <summary>An ad banner that shows nothing.</summary>
    public class AdView : Android.Widget.FrameLayout
    {
        public AdView(Context c) : base(c) { }
        public void LoadAd(AdRequest request) { }
        public void Resume() { }
        public void Pause() { }
    }

    public class AdRequest : Java.Lang.Object
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public static class MobileAds
    {
        /// <summary>
        /// This does nothing in this stub; the real call starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(Context context, string applicationCode) { }
    }
}

// The app imports these namespaces and uses nothing from them.
namespace Android.Gms.Ads.Identifier { class Imported { } }
namespace Android.Gms.Common { class Imported { } }

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback { void OnMapReady(GoogleMap googleMap); }

    public class GoogleMapOptions : Java.Lang.Object
    {
        public int MapType { get; private set; } = GoogleMap.MapTypeNormal;
        public GoogleMapOptions InvokeMapType(int mapType) { MapType = mapType; return this; }
        /// <summary>
        /// These options are accepted and ignored in this stub because the map draws nothing; only
        /// the map type reaches the map.
        /// </summary>
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { return this; }
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) { return this; }
        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) { return this; }
    }

    /// <summary>A map that draws nothing: it keeps its type, markers, polylines and camera; a tap is a phone command.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1, MapTypeSatellite = 2, MapTypeTerrain = 3, MapTypeHybrid = 4;
        readonly List<Marker> markers = new List<Marker>();
        readonly List<Polyline> polylines = new List<Polyline>();
        internal GoogleMap(int mapType) { MapType = mapType; }

        public int MapType { get; set; }
        public IReadOnlyList<Marker> Markers => markers;
        public IReadOnlyList<Polyline> Polylines => polylines;
        public LatLng CameraTarget { get; private set; }
        public float CameraZoom { get; private set; }

        public Marker AddMarker(MarkerOptions options) { var m = new Marker(options); markers.Add(m); return m; }
        public Polyline AddPolyline(PolylineOptions options) { var p = new Polyline(options.Points); polylines.Add(p); return p; }
        public void Clear() { markers.Clear(); polylines.Clear(); }
        public void MoveCamera(CameraUpdate update) { CameraTarget = update.Target; CameraZoom = update.Zoom; }
        /// <summary>
        /// The camera moves at once in this stub; the real map animates it over time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) { MoveCamera(update); }

        public event EventHandler<MapClickEventArgs> MapClick;
        /// <summary>The user taps the map at point.</summary>
        public void Tap(LatLng point) { MapClick?.Invoke(this, new MapClickEventArgs(point)); }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; }
        }
    }

    /// <summary>Hands its activity a map, on the UI thread, after GetMapAsync.</summary>
    public class MapFragment : Fragment
    {
        GoogleMapOptions options = new GoogleMapOptions();
        public GoogleMap Map { get; private set; }

        public static MapFragment NewInstance(GoogleMapOptions options) { return new MapFragment { options = options }; }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Ui.Post(() =>
            {
                if (Map == null) Map = new GoogleMap(options.MapType);
                callback.OnMapReady(Map);
            });
        }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) { return new CameraUpdate(latLng, zoom); }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string name) { Name = name; }
        public string Name { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) { return new BitmapDescriptor(Res.DrawableName(resourceId)); }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        internal Marker(MarkerOptions o) { Position = o.Position; Title = o.Title; Icon = o.Icon?.Name; }
        public LatLng Position { get; }
        public string Title { get; }
        public string Icon { get; }
    }

    public class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }
        /// <summary>
        /// Width, colour and geodesic drawing are dropped in this stub; the polyline keeps only its
        /// points.
        /// </summary>
        public PolylineOptions InvokeWidth(float width) { return this; }
        public PolylineOptions InvokeColor(int color) { return this; }
        public PolylineOptions Geodesic(bool geodesic) { return this; }
    }

    public class Polyline : Java.Lang.Object
    {
        internal Polyline(IEnumerable<LatLng> points) { Points = new List<LatLng>(points); }
        public IReadOnlyList<LatLng> Points { get; }
    }
}

namespace Android.Media { public class ExifInterface : Java.Lang.Object { } }
namespace Android.Webkit { class Imported { } }
namespace Android.Printing { class Imported { } }
namespace Android.Print.Pdf { class Imported { } }
namespace Android.Preferences { class Imported { } }
namespace Android.Speech { class Imported { } }
namespace Java.Text { class Imported { } }
namespace FFImageLoading.Cache
{
    [System.Flags] public enum CacheType { Memory = 1, Disk = 2, All = 3 }
}
namespace Android.Hardware { public class SensorManager : Java.Lang.Object { } }
namespace Android.Database { public interface ICursor { } }
namespace Android.Animation { public class ValueAnimator : Java.Lang.Object { } }

namespace Firebase.Iid
{
    /// <summary>Firebase is not reached: there is no token.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => null;
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service { }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, MaxWidthHeight, Custom }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public string Name { get; set; }
        public string Directory { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public void Dispose() { }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new PhoneCamera();
    }

    /// <summary>The camera gives the photo the phone's user took (the phone's "photo" command); none means cancelled.</summary>
    class PhoneCamera : IMedia
    {
        public Task<bool> Initialize() { return Task.FromResult(true); }
        /// <summary>As the plugin, keeps the photo in the app's external Pictures folder, handed to the camera through the ".fileprovider" provider.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            // The options are ignored in this stub: the file is always named from the clock ticks
            // under Pictures and is not resized or recompressed. The plugin uses Name, Directory,
            // PhotoSize and CompressionQuality.
            var file = System.IO.Path.Combine(Android.Support.V4.Content.FileProvider.ExternalFilesDir, "Pictures", "IMG_" + DateTime.Now.Ticks + ".jpg");
            Android.Support.V4.Content.FileProvider.GetUriForFile(null, AppManifest.Package + ".fileprovider", new Java.IO.File(file));
            var path = Interlocked.Exchange(ref Phone.NextPhoto, null);
            if (path == null) return Task.FromResult<MediaFile>(null);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.Copy(path, file);
            return Task.FromResult(new MediaFile(file));
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
    }

    public class ListenerSettings { }

    public class GeolocationException : Exception
    {
        public GeolocationException(string message) : base(message) { }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);
        Task<bool> StopListeningAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new PhoneGeolocator();
    }

    /// <summary>Gives the phone's GPS fix; with the location service off or no fix it fails at once.</summary>
    class PhoneGeolocator : IGeolocator
    {
        public double DesiredAccuracy { get; set; }
        public bool IsListening { get; private set; }
        /// <summary>
        /// Only the flag changes in this stub: no position updates are ever delivered, and the
        /// time, distance, heading and settings arguments are ignored.
        /// </summary>
        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            IsListening = true;
            return Task.FromResult(true);
        }
        public Task<bool> StopListeningAsync() { IsListening = false; return Task.FromResult(true); }
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var fix = Phone.Fix;
            if (!Phone.LocationOn || fix == null) return Task.FromException<Position>(new GeolocationException("A geolocation error occured: PositionUnavailable"));
            // The timeout and token are ignored and Speed is always zero in this stub. The plugin
            // waits up to the timeout and reports the fix's speed.
            return Task.FromResult(new Position { Latitude = fix[0], Longitude = fix[1], Speed = 0 });
        }
    }
}

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }
    public enum PurchaseState { Purchased, Canceled, Refunded, Unknown }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase);
        Task DisconnectAsync();
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);
    }

    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new PhoneBilling();
    }

    public static class InAppBillingImplementation
    {
        /// <summary>
        /// This body is empty in this stub because PurchaseAsync completes on its own. The plugin
        /// needs this call from the activity's result handler to finish a pending purchase.
        /// </summary>
        public static void HandleActivityResult(int requestCode, Result resultCode, Intent data) { }
    }

    /// <summary>
    /// Play billing on the phone: reachable while the network is on. The store's purchase screen
    /// returns to the app's activity as a result, then the purchase task ends. It answers unpaid
    /// (Canceled, no purchase) unless a test set Phone.NextPurchasePays for the next purchase.
    /// </summary>
    class PhoneBilling : IInAppBilling
    {
        public const int PurchaseRequestCode = 1001;
        /// <summary>
        /// The item type is ignored in this stub; connecting depends only on the network switch.
        /// </summary>
        public Task<bool> ConnectAsync(ItemType itemType = ItemType.InAppPurchase) { return Task.FromResult(Phone.NetworkOn); }
        public Task DisconnectAsync() { return Task.CompletedTask; }
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            bool paid = Phone.NextPurchasePays;
            Phone.NextPurchasePays = false;
            var purchase = !paid ? null : new InAppBillingPurchase { Id = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 16), ProductId = productId, PurchaseToken = Guid.NewGuid().ToString("N"), State = PurchaseState.Purchased };
            var done = new TaskCompletionSource<InAppBillingPurchase>();
            var activity = Apps.Top;
            Ui.Post(() =>
            {
                activity?.DeliverResult(PurchaseRequestCode, paid ? Result.Ok : Result.Canceled, null);
                done.SetResult(purchase);
            });
            return done.Task;
        }
    }
}

namespace FFImageLoading.Work
{
    public enum ImageSource { Filepath, Url, ApplicationBundle, CompiledResource, EmbeddedResource, Stream }

    /// <summary>Loads the URL's bytes into the view; an unreachable URL leaves what the view shows.</summary>
    public class TaskParameter
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        internal TaskParameter(string url) { this.url = url; }
        /// <summary>
        /// Retry, down-sampling and both placeholders are accepted and ignored in this stub. A
        /// failed load is not retried and shows no error picture, and the image is set at full
        /// size.
        /// </summary>
        public TaskParameter Retry(int retryCount, int millisecondDelay) { return this; }
        public TaskParameter DownSample(int width, int height) { return this; }
        public TaskParameter ErrorPlaceholder(string path, ImageSource source) { return this; }
        public TaskParameter LoadingPlaceholder(string path, ImageSource source) { return this; }
        public void Into(ImageView view)
        {
            Task.Run(async () =>
            {
                try
                {
                    var bytes = await http.GetByteArrayAsync(url);
                    var bm = Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                    if (bm != null) Ui.Post(() => view.SetImageBitmap(bm));
                }
                catch (Exception) { }
            });
        }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();
        public Work.TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) { return new Work.TaskParameter(url); }
        /// <summary>Nothing is cached: each load fetches the URL again.</summary>
        public Task InvalidateCacheAsync(Cache.CacheType cacheType) { return Task.CompletedTask; }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView { public ImageViewAsync(Context c) : base(c) { } }
}

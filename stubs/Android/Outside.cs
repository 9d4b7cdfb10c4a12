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
}

namespace Android.Locations
{
    /// <summary>Providers are enabled while the phone's location service is on.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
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
        public string DeviceId => "359000000000001";
        public string SimSerialNumber => "";
    }
}

namespace Android.Support.V7.Widget
{
    public class CardView : Android.Widget.FrameLayout { public CardView(Context c) : base(c) { } }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat { }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat { }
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
        public static void Initialize(Context context, string applicationCode) { }
    }
}

namespace Android.Gms.Maps
{
    public class MapFragment : Fragment { }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }
}

namespace Android.Media { public class ExifInterface : Java.Lang.Object { } }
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
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView { public ImageViewAsync(Context c) : base(c) { } }
}

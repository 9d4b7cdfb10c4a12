/*
 * Defines plain property classes shaped like the JSON of a Google Directions response (waypoints,
 * routes, legs, steps, polylines) and a location helper with an image helper beside them.
 * GoogleMap_Utility takes a fresh fix from Plugin.Geolocator and stamps it with speed, local time
 * and battery level. When the device is online, it fills in address fields from the Android
 * Geocoder. Lists of such location objects are flattened into a DataTable and turned into one XML
 * string for upload. ImageHelper downloads or decodes bitmaps. Nearly every method swallows
 * exceptions and returns a default object, null or 0 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Property names are the JSON keys verbatim in lower snake case, so Newtonsoft binds them by
    /// name without attributes; the same holds for every class down to RootObject.
    /// </summary>
    public class GeocodedWaypoint
    {
        public string geocoder_status { get; set; }
        public string place_id { get; set; }
        public List<string> types { get; set; }
    }

    /// <summary>
    /// Northeast and Southwest are the two corners held by Bounds; they share a shape but stay
    /// separate types.
    /// </summary>
    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Bounds
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }

    /// <summary>
    /// Holds a display string plus an integer value; in a Directions response the distance value is
    /// in meters and the duration value in seconds.
    /// </summary>
    public class Distance
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class Duration
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class EndLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class StartLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// These step-level types (Distance2, Duration2, EndLocation2, StartLocation2) have the same
    /// fields as the leg-level ones but are distinct classes, so values are not assignable between
    /// the two levels.
    /// </summary>
    public class Distance2
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class Duration2
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class EndLocation2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// The points string is left in encoded polyline form; nothing here decodes it into
    /// coordinates.
    /// </summary>
    public class Polyline
    {
        public string points { get; set; }
    }

    public class StartLocation2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Step
    {
        public Distance2 distance { get; set; }
        public Duration2 duration { get; set; }
        public EndLocation2 end_location { get; set; }
        public string html_instructions { get; set; }
        public Polyline polyline { get; set; }
        public StartLocation2 start_location { get; set; }
        public string travel_mode { get; set; }
        public string maneuver { get; set; }
    }

    public class Leg
    {
        public Distance distance { get; set; }
        public Duration duration { get; set; }
        public string end_address { get; set; }
        public EndLocation end_location { get; set; }
        public string start_address { get; set; }
        public StartLocation start_location { get; set; }
        public List<Step> steps { get; set; }
        /// <summary>
        /// Lists typed as object receive whatever the deserializer produces for each JSON element,
        /// with no typed model behind them.
        /// </summary>
        public List<object> traffic_speed_entry { get; set; }
        public List<object> via_waypoint { get; set; }
    }

    public class OverviewPolyline
    {
        public string points { get; set; }
    }

    public class Route
    {
        public Bounds bounds { get; set; }
        public string copyrights { get; set; }
        public List<Leg> legs { get; set; }
        public OverviewPolyline overview_polyline { get; set; }
        public string summary { get; set; }
        public List<object> warnings { get; set; }
        public List<object> waypoint_order { get; set; }
    }

    /// <summary>
    /// Top level of the response; status is kept as a raw string and is not checked here.
    /// </summary>
    public class RootObject
    {
        public List<GeocodedWaypoint> geocoded_waypoints { get; set; }
        public List<Route> routes { get; set; }
        public string status { get; set; }
    }

    public class GoogleMap_Utility
    {
        /// <summary>
        /// Sets accuracy to 200 m, then starts, stops and starts listening in turn. Whatever the
        /// prior state, the locator ends in a fresh listening session before GetPositionAsync waits
        /// up to 10 seconds for a fix.
        /// </summary>
        public async Task<LT_Location_BO> Get_Latitude_Longitude()
        {
            LT_Location_BO bo = new LT_Location_BO();

            var locator = Plugin.Geolocator.CrossGeolocator.Current;
            try // 2.5.8.1
            {
                locator.DesiredAccuracy = 200;

                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }
                if (locator.IsListening)
                {
                    await locator.StopListeningAsync();
                }
                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }

                var cts = new System.Threading.CancellationTokenSource(3000);
                var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));
                // Invariant culture keeps '.' as the decimal separator whatever the device locale,
                // e.g. "23.8103" rather than "23,8103".
                bo._latitude = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bo._longitude = position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex) { bo._longitude = "0"; }
            // On any failure the object comes back with longitude "0" rather than throwing, the
            // value callers check for "no fix".
            return bo;
        }

        /// <summary>
        /// Same fix sequence as Get_Latitude_Longitude, plus speed, a local timestamp and battery
        /// percentage. When the device is online, address fields are merged in from
        /// Get_Address_From_Location.
        /// </summary>
        public async Task<LT_Location_BO> Get_Current_Location()
        {
            LT_Location_BO bo = new LT_Location_BO();
            LT_Location_BO bo_o = new LT_Location_BO();

            var locator = Plugin.Geolocator.CrossGeolocator.Current;
            try // 2.5.8.1
            {
                locator.DesiredAccuracy = 200;

                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }
                if (locator.IsListening)
                {
                    await locator.StopListeningAsync();
                }
                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }

                var cts = new System.Threading.CancellationTokenSource(3000);
                var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));
                bo._latitude = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bo._longitude = position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Speed is formatted with the current culture, unlike the coordinates above.
                bo._speed = position.Speed.ToString();
                // "hh" is the 12-hour clock with "tt" as the AM/PM marker, so 14:05:07 becomes
                // "02:05:07 PM" after the date part.
                bo._loc_datetime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");
                bo._battery_per = Get_Battery_Percentage().ToString();

                // Offline, the address fields keep whatever LT_Location_BO holds by default; only
                // the coordinates, speed, time and battery are set.
                if (new MyCommon_BLL().isInternetAviable()) // 2.5.9.7 google addr from loc
                {
                    // Get_Address_From_Location never assigns _postal_code, so the copied postal
                    // code is whatever the fresh object holds by default.
                    bo_o = await Get_Address_From_Location(position.Latitude, position.Longitude);

                    bo._country = bo_o._country;
                    bo._division = bo_o._division;
                    bo._district = bo_o._district;
                    bo._thana = bo_o._thana;
                    bo._area = bo_o._area;
                    bo._sub_area = bo_o._sub_area;
                    bo._postal_code = bo_o._postal_code;
                    bo._remark = bo_o._remark;
                }
            }
            catch (Exception ex) { bo._longitude = "0"; }
            return bo;
        }

        /// <summary>
        /// Variant with a tighter 50 m accuracy, 1 s listening interval and 20 s fix timeout. It
        /// also copies the thoroughfare and premises fields and shows the exception text in a
        /// message through the given context when anything fails.
        /// </summary>
        public async Task<LT_Location_BO> Get_Current_Location_Test(Context _c)
        {
            LT_Location_BO bo = new LT_Location_BO();
            LT_Location_BO bo_o = new LT_Location_BO();

            var locator = Plugin.Geolocator.CrossGeolocator.Current;
            try
            {
                locator.DesiredAccuracy = 50;

                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromMilliseconds(1000), 0, false, null);
                }
                if (locator.IsListening)
                {
                    await locator.StopListeningAsync();
                }
                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromMilliseconds(1000), 0, false, null);
                }

                var cts = new System.Threading.CancellationTokenSource(2000);
                var position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(20000));
                bo._latitude = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bo._longitude = position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bo._speed = position.Speed.ToString();
                bo._loc_datetime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");
                bo._battery_per = Get_Battery_Percentage().ToString();

                if (new MyCommon_BLL().isInternetAviable())
                {
                    bo_o = await Get_Address_From_Location(position.Latitude, position.Longitude);
                    bo._country = bo_o._country;
                    bo._division = bo_o._division;
                    bo._district = bo_o._district;
                    bo._thana = bo_o._thana;
                    bo._area = bo_o._area;
                    bo._sub_area = bo_o._sub_area;
                    bo._postal_code = bo_o._postal_code;
                    bo._remark = bo_o._remark;
                    bo._throughfare = bo_o._throughfare;
                    bo._sub_thoroughfare = bo_o._sub_thoroughfare;
                    bo._premises = bo_o._premises;
                }
            }
            catch (Exception ex) { bo._longitude = "0"; new MyMessageForm().Information_Message(_c, ex.Message); }
            return bo;
        }

        /// <summary>
        /// Returns 0 if any step throws, for instance when no battery intent is available.
        /// </summary>
        private int Get_Battery_Percentage() // 2.5.6.3
        {
            int B_Level = 0;
            try
            {
                IntentFilter ifilter = new IntentFilter("android.intent.action.BATTERY_CHANGED");

                // Registering a null receiver for the sticky BATTERY_CHANGED broadcast just
                // returns the last such intent without subscribing to further updates.
                var batteryStatus = Application.Context.RegisterReceiver(null, ifilter);

                // Get battery level:
                int level_val = batteryStatus.GetIntExtra("level", -1);
                int scale_val = batteryStatus.GetIntExtra("scale", -1);
                // The 100.0 forces floating-point division before flooring: level 37 with scale 50
                // gives floor(74.0) = 74; level 7 with scale 9 gives floor(77.7) = 77.
                B_Level = new MyCommon_BLL().Convert_Integer_Value(System.Math.Floor(level_val * 100.0 / scale_val).ToString());
            }
            catch (Exception ex) { }
            return B_Level;
        }

        /// <summary>
        /// Reverse-geocodes up to 5 English-locale candidates. It first finds the SubAdminArea
        /// value that occurs most often among them, then builds the address only from candidates
        /// that agree with it or have none. Any failure returns an object with empty or default
        /// fields.
        /// </summary>
        public async Task<LT_Location_BO> Get_Address_From_Location(double Latitude, double Longitude) // 2.5.9.7
        {
            LT_Location_BO bo = new LT_Location_BO();
            try
            {
                IList<Android.Locations.Address> Address_List;
                Android.Locations.Geocoder geocoder = new Android.Locations.Geocoder(Android.App.Application.Context.ApplicationContext, Java.Util.Locale.English);

                Address_List = await geocoder.GetFromLocationAsync(Latitude, Longitude, 5);
                var address = Address_List.FirstOrDefault();

                string Frequent_SubAdminArea = "";
                string CountryName = "";
                string AdminArea = "";
                string SubAdminArea = "";
                string Locality = "";
                string SubLocality = "";
                string FeatureName = "";

                try
                {
                    // Counts how often each SubAdminArea value appears so that one outlier
                    // candidate cannot set the district.
                    try // 2.5.10.5 address.SubAdminArea value is not constant
                    {
                        System.Data.DataTable tbl_admin = new System.Data.DataTable();
                        tbl_admin.Columns.Add(new System.Data.DataColumn("Sub_Admin"));
                        int r_n = 0;
                        for (int x = 0; x < System.Linq.Enumerable.ToList(Address_List).Count; x++)
                        {
                            var addr = System.Linq.Enumerable.ToList(Address_List)[x];
                            // Only names longer than one character are counted; null or one-letter
                            // values are ignored.
                            if (addr.SubAdminArea != null && addr.SubAdminArea.ToString().Length > 1)
                            {
                                tbl_admin.Rows.Add(1);
                                tbl_admin.Rows[r_n]["Sub_Admin"] = addr.SubAdminArea;
                                r_n++; // Row No
                            }
                        }
                        System.Data.DataTable tbl_distinct = new System.Data.DataTable();
                        // Passing true to ToTable keeps one row per distinct Sub_Admin value.
                        tbl_distinct = new System.Data.DataView(tbl_admin).ToTable(true, "Sub_Admin"); // True for Distinct rows
                        int n_sum = 0;
                        int n_val = 0;
                        for (int i = 0; i < tbl_distinct.Rows.Count; i++)
                        {
                            n_val = 0;
                            for (int j = 0; j < tbl_admin.Rows.Count; j++)
                            {
                                if (tbl_distinct.Rows[i][0].ToString() == tbl_admin.Rows[j][0].ToString())
                                {
                                    n_val++;
                                }
                            }
                            // Strictly greater means that on a tie the value appearing earlier in
                            // the distinct table wins. For candidates A, B, A, B the result is A;
                            // for A, B, B it is B with count 2.
                            if (n_val > n_sum)
                            {
                                Frequent_SubAdminArea = tbl_distinct.Rows[i][0].ToString();
                                n_sum = n_val;
                            }
                        }
                    }
                    catch (Exception ex) { }

                    for (int i = 0; i < System.Linq.Enumerable.ToList(Address_List).Count; i++)
                    {
                        var addr = System.Linq.Enumerable.ToList(Address_List)[i];
                        // Skips a candidate only when it names a real SubAdminArea that differs
                        // from the most frequent one. Candidates with no SubAdminArea still
                        // contribute, and every candidate contributes when no frequent value was
                        // found.
                        if (!(addr.SubAdminArea != null && addr.SubAdminArea.ToString().Length > 1 && Frequent_SubAdminArea != "" && Frequent_SubAdminArea != addr.SubAdminArea.ToString())) // 2.5.10.5
                        {
                            // Country, admin area and sub-admin area keep the longest value seen
                            // (over one character); locality, sub-locality and feature name keep
                            // the first non-null value in candidate order.
                            if (addr.CountryName != null && addr.CountryName.ToString().Length > CountryName.Length && addr.CountryName.ToString().Length > 1)
                            {
                                CountryName = addr.CountryName;
                            }
                            if (addr.AdminArea != null && addr.AdminArea.ToString().Length > AdminArea.Length && addr.AdminArea.ToString().Length > 1)
                            {
                                AdminArea = addr.AdminArea;
                            }
                            if (addr.SubAdminArea != null && addr.SubAdminArea.ToString().Length > SubAdminArea.Length && addr.SubAdminArea.ToString().Length > 1)
                            {
                                SubAdminArea = addr.SubAdminArea;
                            }
                            if (addr.Locality != null && Locality == "")
                            {
                                Locality = addr.Locality;
                            }
                            if (addr.SubLocality != null && SubLocality == "")
                            {
                                SubLocality = addr.SubLocality;
                            }
                            if (addr.FeatureName != null && FeatureName == "")
                            {
                                FeatureName = addr.FeatureName;
                            }
                        }
                    }
                }
                catch (Exception ex) { }

                bo._country = CountryName;
                bo._division = AdminArea;
                bo._district = SubAdminArea;
                bo._thana = Locality;
                bo._area = SubLocality;
                bo._sub_area = FeatureName;
                // Joins the parts from finest to coarsest with ", ", leaving out empty ones, e.g.
                // "House 12, Block C, Town, District, Division, Country" when all six are set.
                bo._remark = (FeatureName == "" ? "" : FeatureName) + (SubLocality == "" ? "" : ", " + SubLocality) + (Locality == "" ? "" : ", " + Locality) + (SubAdminArea == "" ? "" : ", " + SubAdminArea) + (AdminArea == "" ? "" : ", " + AdminArea) + (CountryName == "" ? "" : ", " + CountryName);
            }
            catch (Exception ex) { }
            return bo;
        }

        /// <summary>
        /// Appends each address line with a newline. MaxAddressLineIndex is inclusive, and it is -1
        /// when the address has no lines, which yields an empty string.
        /// </summary>
        private string DisplayAddress(Android.Locations.Address address)
        {
            var sb = new System.Text.StringBuilder();
            try
            {
                if (address != null)
                {
                    for (int i = 0; i <= address.MaxAddressLineIndex; i++)
                    {
                        sb.AppendLine(address.GetAddressLine(i));
                    }
                }
            }
            catch (Exception ex) { }
            return sb.ToString();
        }

        /// <summary>
        /// Writes one row per input object, in list order, under short column names, and passes the
        /// table to Get_XmlString_From_DataTable. Only _full_address of the returned object is set;
        /// an empty list still yields a table with all 13 columns and no rows.
        /// </summary>
        public LT_Location_BO Get_Location_Object_For_WebService(List<LT_Location_BO> bo_upd_list) // 2.5.9.9
        {
            System.Data.DataTable tbl_str = new System.Data.DataTable();
            tbl_str.Columns.Add(new System.Data.DataColumn("la"));
            tbl_str.Columns.Add(new System.Data.DataColumn("ln"));
            tbl_str.Columns.Add(new System.Data.DataColumn("cn"));
            tbl_str.Columns.Add(new System.Data.DataColumn("dv"));
            tbl_str.Columns.Add(new System.Data.DataColumn("ds"));
            tbl_str.Columns.Add(new System.Data.DataColumn("th"));
            tbl_str.Columns.Add(new System.Data.DataColumn("ar"));
            tbl_str.Columns.Add(new System.Data.DataColumn("sar"));
            tbl_str.Columns.Add(new System.Data.DataColumn("pc"));
            tbl_str.Columns.Add(new System.Data.DataColumn("bl"));
            tbl_str.Columns.Add(new System.Data.DataColumn("sp"));
            tbl_str.Columns.Add(new System.Data.DataColumn("ld"));
            tbl_str.Columns.Add(new System.Data.DataColumn("rm"));

            int n_row = 0;
            foreach (LT_Location_BO bo in bo_upd_list)
            {
                // Rows.Add(1) puts 1 in the first column, which the next line overwrites; n_row
                // tracks the index of the row just added.
                tbl_str.Rows.Add(1);
                tbl_str.Rows[n_row]["la"] = bo._latitude;
                tbl_str.Rows[n_row]["ln"] = bo._longitude;
                tbl_str.Rows[n_row]["cn"] = bo._country;
                tbl_str.Rows[n_row]["dv"] = bo._division;
                tbl_str.Rows[n_row]["ds"] = bo._district;
                tbl_str.Rows[n_row]["th"] = bo._thana;
                tbl_str.Rows[n_row]["ar"] = bo._area;
                tbl_str.Rows[n_row]["sar"] = bo._sub_area;
                tbl_str.Rows[n_row]["pc"] = bo._postal_code;
                tbl_str.Rows[n_row]["bl"] = bo._battery_per;
                tbl_str.Rows[n_row]["sp"] = bo._speed;
                tbl_str.Rows[n_row]["ld"] = bo._loc_datetime;
                tbl_str.Rows[n_row]["rm"] = bo._remark;
                n_row++;
            }

            LT_Location_BO bo_out = new LT_Location_BO();
            bo_out._full_address = new MyCommon_BLL().Get_XmlString_From_DataTable(tbl_str.Copy());
            return bo_out;
        }

        /// <summary>
        /// Checks only the GPS provider. When it is off, opens the system location settings screen
        /// and returns false, so callers can stop and wait for the user. Returns true only when GPS
        /// is enabled and no exception occurred; a null LocationManager also ends in false.
        /// </summary>
        public bool Is_Location_Service_ON(Context _context)
        {
            try
            {
                Android.Locations.LocationManager mgr = _context.GetSystemService(Context.LocationService) as Android.Locations.LocationManager;
                string provider = Android.Locations.LocationManager.GpsProvider;
                if (!mgr.IsProviderEnabled(provider)) // Location Service is Off
                {
                    try
                    {
                        Intent gpsOptionsIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        // NewTask is needed because starting an activity from a non-Activity
                        // context without it throws on Android.
                        gpsOptionsIntent.SetFlags(ActivityFlags.NewTask); // 2.5.8.7
                        _context.StartActivity(gpsOptionsIntent);
                        return false;
                    }
                    catch (Exception expMain)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex) { return false; }
            return true;
        }

        /// <summary>
        /// Great-circle distance by the spherical law of cosines. The arc in degrees times 60 gives
        /// nautical miles, and times 1.1515 statute miles. Example: (0,0) to (0,1) is a 1° arc, 60
        /// × 1.1515 = 69.09 miles, 111.19 km with 'K'.
        /// </summary>
        public double distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            double _retval;

            try
            {
                // Identical points return 0 at once. For nearly identical points the cosine term
                // can round just past 1, so it is held at 1 before Acos, which would give NaN.
                if ((lat1 == lat2) && (lon1 == lon2))
                {
                    _retval = 0;
                    return _retval;
                }
                else
                {
                    double theta = lon1 - lon2;
                    double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
                    dist = Math.Acos(Math.Min(dist, 1));
                    dist = rad2deg(dist);
                    dist = dist * 60 * 1.1515;
                    // 'K' gives kilometres, 'N' nautical miles; any other character leaves statute
                    // miles.
                    if (unit == 'K')
                    {
                        dist = dist * 1.609344;
                    }
                    else if (unit == 'N')
                    {
                        dist = dist * 0.8684;
                    }
                    // Rounded to two decimals, so points a few metres apart can come back as 0.
                    _retval = Math.Round(dist, 2);
                    return _retval;
                }
            }
            catch (Exception ex) { }
            // Reached only if an exception was caught, so a failure reads as zero distance.
            return 0;
        }

        //This function converts decimal degrees to radians
        private double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        //This function converts radians to decimal degrees
        private double rad2deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }
    }

    /// <summary>
    /// Helpers that turn image URLs or files into Android bitmaps; every method swallows errors and
    /// yields null or leaves the view untouched.
    /// </summary>
    public class ImageHelper // 2.5.8.4
    {
        /// <summary>
        /// Blocks the calling thread for the whole download. It returns null when the download
        /// fails, the body is empty, or the bytes are not a decodable image.
        /// </summary>
        public static Android.Graphics.Bitmap GetImageBitmapFromUrl(string url)
        {
            Android.Graphics.Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new System.Net.WebClient())
                {
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            }
            catch (Exception ex) { }

            return imageBitmap;
        }

        /// <summary>
        /// Same as GetImageBitmapFromUrl, but the download is awaited; a malformed URL throws in
        /// the Uri constructor and is swallowed, giving null.
        /// </summary>
        public async System.Threading.Tasks.Task<Android.Graphics.Bitmap> GetImageBitmapFromUrlAsync(string url)
        {
            Android.Graphics.Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new System.Net.WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(new Uri(url));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            }
            catch { }
            return imageBitmap;
        }

        public async System.Threading.Tasks.Task Set_Image_FromUrl_Async(string url, FFImageLoading.Views.ImageViewAsync img_view)
        {
            Android.Graphics.Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new System.Net.WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(new Uri(url));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = Android.Graphics.BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                // Runs even when decoding produced null, which clears the view. A failed download
                // throws before this line, so the view keeps its previous image.
                img_view.SetImageBitmap(imageBitmap);
            }
            catch { }
        }

        /// <summary>
        /// Two-pass decode: the first pass reads only the dimensions, the second decodes with a
        /// sample size. Returns null if the file is missing or unreadable.
        /// </summary>
        public static Android.Graphics.Bitmap GetImageBitmapFromFilePath(string fileName, int width, int height)
        {
            Android.Graphics.Bitmap bitmap = null;
            try
            {
                //Get the dimensions of the file on disk
                Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options { InJustDecodeBounds = true };
                Android.Graphics.BitmapFactory.DecodeFile(fileName, options);
                int outHeight = options.OutHeight;
                int outWidth = options.OutWidth;

                int inSampleSize = 1;
                if (outHeight > height || outWidth > width)
                {
                    // Uses the shorter side's ratio, with integer division: 4000x3000 with target
                    // 800x600 gives 3000/600 = 5, which the decoder rounds down to power of two 4,
                    // giving 1000x750. A ratio of 0 acts as 1.
                    inSampleSize = outWidth > outHeight ? outHeight / height : outWidth / width;
                }

                // Now we will load our image
                options.InSampleSize = inSampleSize;
                // inSampleSize == 2 will make the dimensions of our output
                // image to be 1/2 of the original dimensions
                // inSampleSize == 4 will reduce the dimensions to 1/4    
                options.InJustDecodeBounds = false;
                bitmap = Android.Graphics.BitmapFactory.DecodeFile(fileName, options);
            }
            catch (Exception ex) { }

            return bitmap;
        }

        /// <summary>
        /// Shows the bundled generic profile drawable at once, then lets FFImageLoading fetch the
        /// URL with up to 5 retries and downsampling to 170x160. The server's default.png is used
        /// both while loading and on error.
        /// </summary>
        public void Load_Image(string img_url, FFImageLoading.Views.ImageViewAsync img_user)
        {
            try
            {
                img_user.SetImageResource(Resource.Drawable.generic_profile);
                string _pholder = MyStatic_Class._UserImage_URL + "/default.png";
                FFImageLoading.ImageService.Instance.LoadUrl(img_url, null).Retry(5, 1).DownSample(170, 160).ErrorPlaceholder(_pholder, FFImageLoading.Work.ImageSource.Url).LoadingPlaceholder(_pholder, FFImageLoading.Work.ImageSource.Url).Into(img_user);
            }
            catch (Exception ex) { }
        }
    }
}

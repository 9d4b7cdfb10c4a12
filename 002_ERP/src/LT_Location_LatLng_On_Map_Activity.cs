/*
 * Shows one coordinate, passed in as the "lat" and "lng" string extras, as a marker titled with
 * the user's name from the "LT_User_BO" JSON extra, and lets the user pick a new point by tapping
 * the map. OnCreate adds a MapFragment to the map container and subscribes a MapReady handler.
 * When the fragment calls OnMapReady, the map is stored in _myMap, MapReady draws the marker, and
 * a tap handler is attached. A tap returns the tapped latitude and longitude as invariant-culture
 * strings with Result.Ok and closes the activity. The view button swaps between normal and hybrid
 * maps by adding a fresh fragment, which repeats the whole ready sequence.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

using System.Net.Http;

using Android.Printing;
using Android.Print.Pdf;
using Android.Database;
using Android.Provider;
using Android.Util;
using Android.Gms.Common;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using Newtonsoft.Json;
using Android.Webkit;
using System.Globalization;
using Android.Graphics.Drawables;
using Android.Telephony;
using Java.Util;

using Android.Gms.Ads;
using Android.Gms.Ads.Identifier;
using Android.Net;
using BO;
using Android.Content.PM;
using Android.Preferences;


namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class LT_Location_LatLng_On_Map_Activity : Activity, IOnMapReadyCallback
    {
        MapFragment mapFragment;
        GoogleMap _myMap;
        LatLng _location;

        LT_User_BO _user = new LT_User_BO();
        Button btn_change_view;

        /// <summary>
        /// Holds the map type the toggle last left showing: 1 means normal, which is the type
        /// CreateMapFragment starts with, and 2 means hybrid. The click handler reads it to pick
        /// the other type and then flips it.
        /// </summary>
        int option = 1;
        /// <summary>
        /// Raw coordinate strings from the intent. They are parsed only when the map becomes ready,
        /// so a missing or malformed value shows up there, not here.
        /// </summary>
        string _lat, _lng;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            _lat = Intent.GetStringExtra("lat");
            _lng = Intent.GetStringExtra("lng");

            // The user object supplies only the marker title on this screen.
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));

            SetContentView(Resource.Layout.Lt_Location_Single_Location_Activity);

            FindViews();
            HandleEvents();

            Initial_View();

            // CreateMapFragment requests the map asynchronously and the ready callback arrives
            // later on the UI thread. Subscribing to MapReady on the next line therefore still
            // happens before OnMapReady raises it.
            CreateMapFragment();
            Map_Initialization();
        }
        private void FindViews()
        {
            try
            {               
                btn_change_view = FindViewById<Button>(Resource.Id.btn_change_view1);
                btn_change_view.SetBackgroundResource(Resource.Drawable.btn_land);

                FindViewById<RelativeLayout>(Resource.Id.main_container).RequestFocus(); // for onfocus from editittext

                mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
            }
            catch (Exception) { }
        }
        private void HandleEvents()
        {
            btn_change_view.Click += Btn_location_view_change_Click;           
        }

        // Methord

        private void Initial_View()
        {

        }

        //Event Handling

        private void Btn_location_view_change_Click(object sender, EventArgs e)
        {
            try
            {
                // Starting from option 1, the first click lands in the else branch and switches to
                // hybrid, setting option to 2. The next click returns to normal and sets option
                // back to 1.
                if(option == 2)
                {
                    GoogleMapOptions options = new GoogleMapOptions()
                                .InvokeMapType(GoogleMap.MapTypeNormal)
                                .InvokeZoomControlsEnabled(true)
                                .InvokeCompassEnabled(true)
                                .InvokeMapToolbarEnabled(true);
                
                    // A new fragment is added to the same container instead of changing the
                    // existing map's type. GetMapAsync then calls OnMapReady again, _myMap is
                    // replaced, and MapReady redraws the marker on the new map.
                    mapFragment = MapFragment.NewInstance(options);
                    mapFragment.GetMapAsync(this);

                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Add(Resource.Id.map, mapFragment, "map");
                    transaction.Commit();

                    option = 1;
                }
                else
                {
                    GoogleMapOptions options = new GoogleMapOptions()
                                .InvokeMapType(GoogleMap.MapTypeHybrid)
                                .InvokeZoomControlsEnabled(true)
                                .InvokeCompassEnabled(true)
                                .InvokeMapToolbarEnabled(true);
                
                    mapFragment = MapFragment.NewInstance(options);
                    mapFragment.GetMapAsync(this);

                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Add(Resource.Id.map, mapFragment, "map");
                    transaction.Commit();

                    option = 2;
                }
            }
            catch (Exception) { }
        }
        private void MapTypeUpdate()
        {
            
        }
        private void CreateMapFragment()
        {
            try
            {
                // Builds the fragment only while no map has been received. On the call from
                // OnCreate, _myMap is still null, so the fragment is always created there.
                if (_myMap == null)
                {
                    GoogleMapOptions options = new GoogleMapOptions()
                                .InvokeMapType(GoogleMap.MapTypeNormal)
                                .InvokeZoomControlsEnabled(true)
                                .InvokeCompassEnabled(true)
                                .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(options);
                    mapFragment.GetMapAsync(this);

                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Add(Resource.Id.map, mapFragment, "map");
                    transaction.Commit();
                }
            }
            catch (Exception) { }
        }
        private void Map_Initialization()
        {
            try
            {
                // Runs each time OnMapReady raises the event, including after every map type
                // toggle, so clearing first leaves exactly one marker on the current map.
                MapReady += (object sender, EventArgs args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            _myMap.Clear();

                            // Invariant culture means the strings must use a dot as the decimal
                            // separator, so "23.8" parses to 23.8 whatever the device locale. A
                            // null or malformed value throws, and the catch below leaves the map
                            // with no marker and no camera move.
                            LatLng latLng = new LatLng(double.Parse(_lat, CultureInfo.InvariantCulture), double.Parse(_lng, CultureInfo.InvariantCulture));
                            MarkerOptions pinOptions = new MarkerOptions();
                            pinOptions.SetPosition(latLng);
                            pinOptions.SetTitle(_user._nm);
                            pinOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_not_avaliable));

                            _myMap.AddMarker(pinOptions);

                            //Creating a camera object that which be pointing to the specified marker
                            var cameraLocation = CameraUpdateFactory.NewLatLngZoom(latLng, 15);
                            _myMap.MoveCamera(cameraLocation);
                            _myMap.AnimateCamera(cameraLocation);
                        }
                    }
                    catch (Exception) { }
                };
            }
            catch (Exception) { }
        }

        //Important Work
        public event EventHandler MapReady;

        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;

            // Copying the delegate to a local before the null check keeps the call from hitting a
            // handler list that changed after the check. With no subscribers, nothing is drawn.
            EventHandler handler = MapReady;
            if (handler != null)
                handler(this, EventArgs.Empty);

            // Attached after MapReady has run, so the marker is already placed. Any tap on the map
            // surface ends the activity with that point.
            _myMap.MapClick += (object s, GoogleMap.MapClickEventArgs e) =>
            {
                try
                {
                    Intent intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
                    // Written with invariant culture so the caller can parse the values back the
                    // same way this activity parses its own input: 23.8613 becomes "23.8613",
                    // never "23,8613".
                    intent.PutExtra("lat", e.Point.Latitude.ToString(CultureInfo.InvariantCulture));
                    intent.PutExtra("lng", e.Point.Longitude.ToString(CultureInfo.InvariantCulture));

                    // The result goes to whichever activity started this one for a result, and
                    // Finish lets that caller resume with the chosen point.
                    SetResult(Result.Ok, intent);
                    Finish();
                }
                catch (Exception)
                {
                }
            };
        }
        
    }
}

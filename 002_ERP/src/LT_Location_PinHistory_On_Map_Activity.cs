/*
 * Draws one user's recorded location history as a geodesic orange-red line with a marker at each
 * point: the first is blue, the last red and the rest green. The user being shown comes from the
 * "LT_User_BO" JSON extra. The signed-in account (_me), read from the local database, supplies the
 * requester id and company code. OnCreate adds a MapFragment and subscribes a MapReady handler;
 * OnMapReady stores the map and raises the event, which clears the map and calls Draw_Polylines to
 * fetch and plot the history. The view button swaps between normal and hybrid maps by adding a new
 * fragment, which fetches and redraws everything again.
 */
using System;
using System.Collections.Generic;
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
    public class LT_Location_PinHistory_On_Map_Activity : Activity, IOnMapReadyCallback
    {
        MapFragment mapFragment;
        GoogleMap _myMap;
        LatLng _location;
        /// <summary>
        /// Signed-in user's own record, filled in FindViews. Its _uid and _cc feed the history
        /// request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// The user whose track is displayed; only _id, _fn and _ln are read from it.
        /// </summary>
        LT_User_BO _user = new LT_User_BO();
        Button btn_change_view;

        /// <summary>
        /// 1 means normal, the starting map type, and 2 means hybrid. The toggle handler picks the
        /// other type and then flips this value.
        /// </summary>
        int option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));

            SetContentView(Resource.Layout.Lt_Location_Single_Location_Activity);

            FindViews();
            HandleEvents();

            Initial_View();

            CreateMapFragment();
            Map_Initialization();
        }
        private void FindViews()
        {
            try
            {
                // Loaded before the map exists, so _me is ready by the time MapReady triggers
                // Draw_Polylines. If this call throws, the catch also skips the view lookups that
                // follow.
                _me = new DataBase().LT_User_Own_Info_Select();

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
                // From the initial value 1, the first click goes to hybrid and the next returns to
                // normal.
                if(option == 2)
                {
                    GoogleMapOptions options = new GoogleMapOptions()
                                .InvokeMapType((int)GoogleMap.MapTypeNormal)
                                .InvokeZoomControlsEnabled(true)
                                .InvokeCompassEnabled(true)
                                .InvokeMapToolbarEnabled(true);
                
                    // The new fragment's OnMapReady raises MapReady again, so each toggle calls
                    // the web service again and replots the full history on the new map.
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
                                .InvokeMapType((int)GoogleMap.MapTypeHybrid)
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
        private void Draw_Polylines()
        {
            try
            {
                if (_myMap != null)
                {
                    _myMap.Clear();
                }
           
                // Request for the history call. _id carries the signed-in user's id and _eby the
                // id of the user being viewed. _dept and _loc are fixed at "0" and _op at 2.
                LT_User_BO _single_info_bo = new LT_User_BO();
                _single_info_bo._id = _me._uid.ToString();
                _single_info_bo._dept = "0";
                _single_info_bo._loc = "0";
                _single_info_bo._eby = _user._id;
                _single_info_bo._fn = _user._fn;
                _single_info_bo._ln = _user._ln;
                _single_info_bo._cc = _me._cc;
                _single_info_bo._op = 2;


                List<LT_User_Location_Basic_BO> _list = new List<LT_User_Location_Basic_BO>();

                // Called synchronously on the thread that raised MapReady. A null return would
                // throw at Count below and end drawing through the catch.
                _list = new LT_WebService_Access().Get_Lt_User_Location_History_Single(_single_info_bo);

                // An empty history only shows a message. Drawing then continues, adds an empty
                // polyline and centres the camera on the default point below.
                if (_list.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "No Record Found.");
                }

                // Camera target. Each pass of the loop overwrites it, so with any points it ends
                // on the last one in the list.
                LatLng latLng = new LatLng(23.861302, 90.398984);//Default Location

                // Geodesic makes each segment follow the earth's curvature instead of a straight
                // line on the screen; the width of 10 is in screen pixels.
                PolylineOptions polylineOptions = new PolylineOptions().InvokeWidth(10).InvokeColor((int)Color.OrangeRed).Geodesic(true);

                // cntr counts from 1 so it can be compared directly with total to find the last
                // point. With 3 points, cntr 1 gets blue, 2 stays green and 3 gets red. With a
                // single point both checks match, and red wins because it is set last.
                int cntr = 1;
                int total = _list.Count;
                foreach (LT_User_Location_Basic_BO _entity in _list)
                {
                    // Parsed with invariant culture, as on the single-location screen. One
                    // malformed entry throws, which keeps the markers added so far but skips the
                    // polyline and the camera move.
                    LatLng _current_latlng = new LatLng(double.Parse(_entity._lat, CultureInfo.InvariantCulture), double.Parse(_entity._lng, CultureInfo.InvariantCulture));

                    polylineOptions.Add(_current_latlng);

                    // Assign new position for next draw pin
                    latLng = _current_latlng;

                    //Place the pins on the map
                    MarkerOptions pinOptions = new MarkerOptions();
                    pinOptions.SetPosition(_current_latlng);
                    pinOptions.SetTitle(_entity._time + ", Address : " + _entity._add);
                    pinOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_green_pin));

                    if (cntr == 1)
                    {
                        pinOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_blue_pin));
                    }
                    if (cntr == total)
                    {
                        pinOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_red_pin));
                    }

                    _myMap.AddMarker(pinOptions);
                    cntr++;
                }

                // Added only after the loop, once every point is in the options. The result is one
                // line joining the points in list order.
                _myMap.AddPolyline(polylineOptions);

                //Creating a camera object that which be pointing to the specified marker
                var cameraLocation = CameraUpdateFactory.NewLatLngZoom(latLng, 14);
                // Zoom 14 is one step wider than the single-location screen's 15, which leaves
                // more of the track visible around the last point.
                _myMap.MoveCamera(cameraLocation);
                _myMap.AnimateCamera(cameraLocation);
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
                if (_myMap == null)
                {
                    GoogleMapOptions options = new GoogleMapOptions()
                                .InvokeMapType((int)GoogleMap.MapTypeNormal)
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
                // Fires on every OnMapReady: once for the first fragment and once per toggle. This
                // Clear repeats the one inside Draw_Polylines.
                MapReady += (object sender, EventArgs args) =>
                {
                    try
                    {
                        if (_myMap != null)
                        {
                            _myMap.Clear();
                            Draw_Polylines();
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
            // handler list that changed after the check.
            EventHandler handler = MapReady;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        
    }
}

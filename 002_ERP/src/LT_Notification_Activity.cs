/*
 * Loads the logged-in user's notifications from a web service and shows them in a list. OnCreate
 * binds the views first, so that the user record is loaded before Initial_View starts the load.
 * The web call runs on a background thread behind a progress dialog, and the list is filled on the
 * UI thread.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;


namespace ERP
{
    /// <summary>
    /// Rotation and screen size changes do not recreate the activity, so the loaded list is not
    /// fetched again.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Notification_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        LT_Adapter_Listview_Notification adapter_listview;
        List<BO.LT_Notification_BO> _list_notification = new List<BO.LT_Notification_BO>();
        ListView lv_notification;
        /// <summary>
        /// Sends op "2" with the user's _cc and _uid. The result replaces _list_notification, and
        /// the adapter is built on the UI thread.
        /// </summary>
        private async void Populate_ListView()
        {
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_Notification_BO send_bo = new BO.LT_Notification_BO();
                        send_bo._op = "2";
                        send_bo._cc = _me._cc;
                        send_bo._uid = _me._uid;
                        _list_notification = await new LT_WebService_Access().Get_Lt_Notification_Info(send_bo);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // A null result skips the adapter, but the Count check below then
                                // throws into the swallowed catch, so neither the message nor the
                                // height change happens.
                                if ((_list_notification != null))
                                {
                                    adapter_listview = new LT_Adapter_Listview_Notification(this, Resource.Layout.Adapter_Layout_Notification , _list_notification, 1);
                                    lv_notification.Adapter = (adapter_listview);
                                }

                                if (_list_notification.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }

                                // The height limit is the screen height in dp. For example, 1920
                                // pixels at density 3 gives 640.
                                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_notification, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                                lv_notification.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {
                            }
                        });
                    }
                    catch (Exception ex)
                    {

                    }
                    // Runs after the call, whether it worked or failed, because errors above are
                    // swallowed.
                    prodialog.Dismiss();

                })).Start();
            }
            catch { }
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Notification_Activity);
            FindViews();
            HandleEvents();
            Initial_View();
        }//-------------
        void FindViews()
        {
            // Must load before Populate_ListView reads _me._cc and _me._uid.
            _me =new DataBase().LT_User_Own_Info_Select();

            var tv_header = FindViewById<TextView>(Resource.Id.header_textview);
            tv_header.Text = "NOTIFICATIONS";

            lv_notification = FindViewById<ListView>(Resource.Id.listview_notification);

            FindViewById<RelativeLayout>(Resource.Id.mainlayout).RequestFocus();

        }//--------------

        void HandleEvents()
        {
            
        }//------------
        void Initial_View()
        {
            Populate_ListView();
        }//------------
    }
}

/*
 * Lists the app's video tutorials and opens the one tapped. Initial_View shows a progress dialog,
 * fetches the tutorials from the web service on a new thread, binds them to the list on the UI
 * thread and then dismisses the dialog. Tapping a row hands that tutorial's _link to whatever app
 * handles viewing the URI.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;
using Android.Content;
using Newtonsoft.Json;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Net;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Video_Tutorial_Activity : Activity
    {
        private Adapter_Listview_Video_Tutorial _adapter;
        /// <summary>
        /// Loaded once in Initial_View; the adapter and the click handler both use this list, so a
        /// row's position is its index here.
        /// </summary>
        private List<BO.App_Tutorial_BO> _lists = new List<BO.App_Tutorial_BO>();
        private ListView lv_tutorial;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Video_Tutorial_Layout);

            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "VIDEO TUTORIAL";
            lv_tutorial = FindViewById<ListView>(Resource.Id.listview);
        }

        private void HandleEvents()
        {
            lv_tutorial.ItemClick += listView_ItemClick;
        }

        private void Initial_View()
        {
            ProgressDialog _progress_bar = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                _progress_bar.Show();

                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        LT_WebService_Access _da = new LT_WebService_Access();

                        // Replaces _lists with the fetched list before the adapter is built from
                        // it.
                        _lists = await _da.Get_App_Tutorial();

                        RunOnUiThread(() => {
                            try
                            {
                                _adapter = new Adapter_Listview_Video_Tutorial(this, Resource.Layout.LT_Video_Tutorial_Item, _lists, 1);
                                lv_tutorial.Adapter = _adapter;
                            }
                            catch (Exception) { }
                        });
                    }
                    catch (Exception) { }

                    // Runs after success or a caught failure, so the dialog does not stay open
                    // when the fetch throws.
                    _progress_bar.Dismiss();
                })).Start();
            }
            catch { }
        }

        private async void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.App_Tutorial_BO _tutorial_bo = new BO.App_Tutorial_BO();
                _tutorial_bo = _lists[e.Position];

                // An ACTION_VIEW intent lets Android pick the app for the URI, for example a
                // browser for a web address; if no app can handle it, StartActivity throws and the
                // catch below ignores it.
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(_tutorial_bo._link));
                StartActivity(intent);
            }
            catch (Exception) { }
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}

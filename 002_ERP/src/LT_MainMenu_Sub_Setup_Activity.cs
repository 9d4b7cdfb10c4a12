/*
 * Setup menu screen. OnCreate hides the action bar and sets the layout. FindViews sets the header,
 * the user image and the three buttons, and HandleEvents then wires each button to start its setup
 * screen. FindViews must run first because the handlers attach to the buttons it finds.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Tracker setup menu of the settings hub: the setup screens that are reached only from here.
    /// </summary>
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Setup_Activity : Activity
    {
        Button btn_officer_setup, btn_company_setup, btn_customer_view_setup;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Setup_Layout);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            btn_officer_setup = FindViewById<Button>(Resource.Id.btn_officer_setup);
            btn_company_setup = FindViewById<Button>(Resource.Id.btn_company_setup);
            btn_customer_view_setup = FindViewById<Button>(Resource.Id.btn_customer_view_setup);
        }

        private void HandleEvents()
        {
            btn_officer_setup.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_User_Setup_Activity)));
            btn_company_setup.Click += (s, e) =>
            {
                Intent intent = new Intent(this, typeof(LT_Company_Setup_Activity));
                // The company setup is the only screen here given an extra: option 2 as an int, so
                // the receiver has to read it with an int getter to see the value.
                intent.PutExtra("option", 2);
                StartActivity(intent);
            };
            btn_customer_view_setup.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Customer_View_Setup_Activity)));
        }
    }
}

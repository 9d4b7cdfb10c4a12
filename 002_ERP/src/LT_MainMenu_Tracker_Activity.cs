using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// The main menu after sign-in: one entry for each screen that is reached only from here.
    /// </summary>
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Tracker_Activity : Activity
    {
        Button btn_settings, btn_ordering_settings;
        Button btn_customer_entry, btn_customer_list;
        Button btn_customer_visit, btn_shf_visit;
        Button btn_bill_entry, btn_vehicle_entry;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Tracker_Layout);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "MAIN MENU";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            btn_settings = FindViewById<Button>(Resource.Id.btn_menu_settings);
            btn_ordering_settings = FindViewById<Button>(Resource.Id.btn_menu_ordering_settings);
            btn_bill_entry = FindViewById<Button>(Resource.Id.btn_menu_bill_entry);
            btn_vehicle_entry = FindViewById<Button>(Resource.Id.btn_menu_vehicle_entry);
            btn_customer_entry = FindViewById<Button>(Resource.Id.btn_menu_customer_entry);
            btn_customer_list = FindViewById<Button>(Resource.Id.btn_menu_customer_list);
            btn_customer_visit = FindViewById<Button>(Resource.Id.btn_menu_customer_visit);
            btn_shf_visit = FindViewById<Button>(Resource.Id.btn_menu_shf_visit);
        }

        private void HandleEvents()
        {
            btn_settings.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_MainMenu_Sub_Settings_Activity)));
            btn_ordering_settings.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_SubMenu_Settings_Activity)));
            btn_bill_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Bill_Entry_Activity)));
            btn_vehicle_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Vehicle_Entry_Activity)));
            btn_customer_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Customer_Entry_Activity)));
            btn_customer_list.Click += (s, e) =>
            {
                // Option 2: a tap on a customer opens its detail screen.
                Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
                intent.PutExtra("option", 2);
                StartActivity(intent);
            };
            btn_customer_visit.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Customer_Visit_Activity)));
            btn_shf_visit.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Small_Holder_Farmer_Visit_Activity)));
        }
    }
}

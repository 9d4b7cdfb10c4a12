/*
 * A menu of three buttons, each starting one master setup screen, for product types, warehouses or
 * sales locations, with no extras. The header shows the title and the signed-in user's stored
 * photo.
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
    /// Ordering setup menu of the ordering settings hub: the master setup screens that are reached
    /// only from here.
    /// </summary>
    [Activity(Label = "Ordering", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SubMenu_Setup_Activity : Activity
    {
        Button btn_product_type_setup, btn_warehouse_setup, btn_sales_location_setup;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_SubMenu_Setup_Layout);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            btn_product_type_setup = FindViewById<Button>(Resource.Id.btn_product_type_setup);
            btn_warehouse_setup = FindViewById<Button>(Resource.Id.btn_warehouse_setup);
            btn_sales_location_setup = FindViewById<Button>(Resource.Id.btn_sales_location_setup);
        }

        private void HandleEvents()
        {
            // Each screen is started plainly, not for result, so nothing comes back here when it
            // closes.
            btn_product_type_setup.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_ProductType_Setup_Activity)));
            btn_warehouse_setup.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_Warehouse_Setup_Activity)));
            btn_sales_location_setup.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_Sales_Location_Setup_Activity)));
        }
    }
}

/*
 * Lists the product catalogue held in MyStatic_Class._list_product_pbo and opens the order line
 * screen for the tapped product. The adapter wraps that static list directly, so its rows and the
 * tap handler index the same list.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Sales order entry: the product catalogue (MyStatic_Class._list_product_pbo, filled by the
    /// master download); a tap opens the product's order line in OR_ProductDetails_Activity.
    /// </summary>
    [Activity(Label = "Sales Order", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Sales_Order_Activity : Activity
    {
        OR_Adapter_Listview_Product adapter_product;
        ListView lv_product;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Sales_Order_Layout);
            FindViews();
            HandleEvents();
            // Option 1 hides the sales quantity line, which only the dashboard rows show.
            adapter_product = new OR_Adapter_Listview_Product(this, Resource.Layout.or_dashboard_all_detail_list_row_layout, MyStatic_Class._list_product_pbo, 1);
            lv_product.Adapter = adapter_product;
        }

        void FindViews()
        {
            FindViewById<TextView>(Resource.Id.tv_title).Text = "Sales Order";
            lv_product = FindViewById<ListView>(Resource.Id.lv_product);
        }

        void HandleEvents()
        {
            lv_product.ItemClick += (s, e) =>
            {
                try
                {
                    Intent intent = new Intent(this, typeof(OR_ProductDetails_Activity));
                    intent.PutExtra("prdid", MyStatic_Class._list_product_pbo[e.Position]._pid);
                    // The option is put as an int here, so the details screen must read it with an
                    // int getter, not as a string.
                    intent.PutExtra("option", 1);
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                }
            };
        }
    }
}

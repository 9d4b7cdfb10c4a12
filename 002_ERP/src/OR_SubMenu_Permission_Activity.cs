/*
 * A menu of two buttons, one opening the invoice permission screen and one the delivery permission
 * screen. Both pass the "option" extra as the string "1", which those screens read as a string.
 * The header shows the signed-in user's stored photo, if there is one.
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
    /// Ordering permission menu of the ordering settings hub. Both permission screens read the
    /// "option" extra as a string; "1" saves with operation code 1.
    /// </summary>
    [Activity(Label = "Ordering", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SubMenu_Permission_Activity : Activity
    {
        Button btn_invoice_permission, btn_delivery_permission;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_SubMenu_Permission_Layout);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "PERMISSION";
            // The layout's default image stays when no photo is stored; errors are swallowed
            // inside the call.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            btn_invoice_permission = FindViewById<Button>(Resource.Id.btn_invoice_permission);
            btn_delivery_permission = FindViewById<Button>(Resource.Id.btn_delivery_permission);
        }

        private void HandleEvents()
        {
            btn_invoice_permission.Click += (s, e) =>
            {
                Intent intent = new Intent(this, typeof(OR_Permission_Invoice_Activity));
                // The value stays a string, because a string read would not find an int extra.
                intent.PutExtra("option", "1");
                StartActivity(intent);
            };
            btn_delivery_permission.Click += (s, e) =>
            {
                Intent intent = new Intent(this, typeof(OR_Permission_Delivery_Activity));
                intent.PutExtra("option", "1");
                StartActivity(intent);
            };
        }
    }
}

using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Permission menu of the settings hub; its entries open the user search for each permission.
    /// </summary>
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Permission_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Permission_Layout);
            FindViewById<TextView>(Resource.Id.toptitle).Text = "PERMISSION";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            FindViewById<Button>(Resource.Id.btn_permission_department).Click += (s, e) => Open_User_Search("1");
            FindViewById<Button>(Resource.Id.btn_permission_location).Click += (s, e) => Open_User_Search("2");
            FindViewById<Button>(Resource.Id.btn_permission_user).Click += (s, e) => Open_User_Search("4");
        }

        /// <summary>
        /// The user search opens the permission screen of its option for the user picked there.
        /// </summary>
        private void Open_User_Search(string option)
        {
            Intent intent = new Intent(this, typeof(LT_User_Search_Activity));
            intent.PutExtra("option", option);
            StartActivity(intent);
        }
    }
}

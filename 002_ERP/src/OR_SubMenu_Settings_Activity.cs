/*
 * Shows a settings submenu whose two cards open the setup screen and the permission screen, with
 * the logged-in user's image and a banner ad. OnCreate inflates the layout and calls FindViews to
 * fill the card fields. HandleEvents then attaches the tap handlers to those fields.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Gms.Ads;
using Android.Views;
using Android.Content;
using Android.Net;
using Android.Provider;
using System;
using Android.Telephony;
using Android.Locations;
using Android.Runtime;
using Android.Graphics;
using BO;
using Android.Support.V7.Widget;
using Android.Graphics.Drawables;

namespace ERP
{
    /// <summary>
    /// Rotation and screen-size changes are handled in place, so the activity is not recreated when
    /// the device turns.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation |
                                                  ConfigChanges.ScreenSize)]
    public class OR_SubMenu_Settings_Activity : Activity
    {

        #region "Dclaration"

        private CardView cv_setup;
        private CardView cv_permission;
        private AdView adView;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_SubMenu_Settings_Activity_Layout);
            FindViews();
            HandleEvents();

        }
        #region " Events "

        private void FindViews()
        {
            // The shared helper shows the signed-in user's picture in the header image.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ImageView_menu1));
            cv_setup = FindViewById<CardView>(Resource.Id.cv_setup);
            cv_permission = FindViewById<CardView>(Resource.Id.cv_permission);
            new MyCommon_BLL().ShowBannerAd(FindViewById<AdView>(Resource.Id.adView));

        }

        private void HandleEvents()
        {
            cv_setup.Click += cv_setup_Click;
            cv_permission.Click += cv_permission_Click;
        }
        /// <summary>
        /// Opens the permission submenu on top of this one; back returns here.
        /// </summary>
        private void cv_permission_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Permission_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Opens the setup submenu in the same way.
        /// </summary>
        private void cv_setup_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SubMenu_Setup_Activity));
            StartActivity(intent);
        }

        #endregion

    }
}

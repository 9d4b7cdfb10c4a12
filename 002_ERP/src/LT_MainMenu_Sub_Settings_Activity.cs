/*
 * Shows a settings menu with two cards, one opening the setup screen and one opening the
 * permission screen, along with the logged-in user's image and a banner ad. OnCreate inflates the
 * layout and then calls FindViews, which fills the card fields. HandleEvents runs after that,
 * because it attaches click handlers to those fields.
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
    /// Orientation and screen-size changes are declared as handled, so rotating the device does not
    /// recreate the activity.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation |
                                                  ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Settings_Activity : Activity
    {

        #region "Declaration"
        private CardView cv_setup;
        private CardView cv_permission;
        private AdView adView;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Sub_Settings_Activity_Layout);
            FindViews();
            HandleEvents();
        }



        #region " Events "

        private void FindViews()
        {
            // The helper draws the signed-in user's picture into the header image.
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
        /// Each tap starts the permission activity on top of this one, so the back button returns
        /// here.
        /// </summary>
        private void cv_permission_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Permission_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Starts the setup activity in the same way, leaving this menu on the back stack.
        /// </summary>
        private void cv_setup_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Setup_Activity));
            StartActivity(intent);
        }

        #endregion
    }
}

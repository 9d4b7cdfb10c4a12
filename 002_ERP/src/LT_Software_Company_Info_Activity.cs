/*
 * Shows a static information screen: hides the action bar, loads its layout, sets a fixed title
 * and puts the logged-in user's image into the logo view. No event handlers are attached.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Software_Company_Info_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {

            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Link view
            SetContentView(Resource.Layout.LT_Software_Company_Info);

            FindViews();
            HandleEvents();
        }

        #region Find layout activity and populate
        private void FindViews()
        {
            // Update screen title
            FindViewById<TextView>(Resource.Id.ltTitle).Text = "brareMex-Ltd Info";

            // The image is loaded once, at creation, through the shared helper.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgcomlogo));
        }

        #endregion

        private void HandleEvents()
        {
        }
        
    }
}

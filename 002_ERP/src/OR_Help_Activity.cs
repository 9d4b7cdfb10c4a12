/*
 * Shows the help menu: a titled screen with the logged-in user's image and five buttons, each
 * opening its own screen on top of this one.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Help_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The action bar is hidden before the layout is set, so the layout's own toptitle view
            // serves as the screen heading.
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Help_Layout);


            FindViews();
            HandleEvents();

        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "HELP MENU";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
        }

        private void HandleEvents()
        {
            // Each button starts a new activity without finishing this one, so Back returns to the
            // help menu; the lambdas capture this activity as the Intent context.
            FindViewById<Button>(Resource.Id.btn_help_company_info).Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Software_Company_Info_Activity)));
            FindViewById<Button>(Resource.Id.btn_help_video).Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Video_Tutorial_Activity)));
            FindViewById<Button>(Resource.Id.btn_help_agreement).Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Agrement_Activity)));
            FindViewById<Button>(Resource.Id.btn_help_welcome).Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Welcome_Activity)));
            FindViewById<Button>(Resource.Id.btn_help_compatibility).Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Compability_Check_Activity)));
        }
    }
}

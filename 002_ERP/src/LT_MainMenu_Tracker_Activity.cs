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
        Button btn_settings;
        Button btn_task_assign, btn_task_own, btn_task_status, btn_task_feedback, btn_support, btn_notification;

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
            btn_task_assign = FindViewById<Button>(Resource.Id.btn_menu_task_assign);
            btn_task_own = FindViewById<Button>(Resource.Id.btn_menu_task_own);
            btn_task_status = FindViewById<Button>(Resource.Id.btn_menu_task_status);
            btn_task_feedback = FindViewById<Button>(Resource.Id.btn_menu_task_feedback);
            btn_support = FindViewById<Button>(Resource.Id.btn_menu_support);
            btn_notification = FindViewById<Button>(Resource.Id.btn_menu_notification);
        }

        private void HandleEvents()
        {
            btn_settings.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_MainMenu_Sub_Settings_Activity)));
            btn_task_assign.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Assign_Activity)));
            btn_task_own.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Own_Activity)));
            // Task status is the task search in mode 2: the user's assigned tasks, a tap opens the status.
            btn_task_status.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Assign_Search_Activity)).PutExtra("option", 2));
            btn_task_feedback.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Feedback_Search_Activity)));
            btn_support.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Support_Send_Activity)));
            btn_notification.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Notification_Activity)));
        }
    }
}

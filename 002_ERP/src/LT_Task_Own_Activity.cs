using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The user's own tasks: opens the task search in mode 3 (tasks given to the user) and shows
    /// the task picked there with who assigned it and the user's own feedback.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Task_Own_Activity : Activity
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private TextView tv_date, tv_unique_id, tv_task, tv_task_by, tv_feedback;
        private Button btn_search;

        /// <summary>
        /// Because the attribute declares screen size and orientation changes as handled, rotation
        /// does not rerun OnCreate. The search therefore opens once per launch, not again on each
        /// rotation.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Task_Own_Activity_Layout);

            FindViews();
            HandleEvents();
            // Runs after HandleEvents, so the search opens as soon as the screen is built.
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_header_text).Text = "MY TASKS";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));

            tv_date = FindViewById<TextView>(Resource.Id.tv_task_date);
            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_task_ref);
            tv_task = FindViewById<TextView>(Resource.Id.tv_task_text);
            tv_task_by = FindViewById<TextView>(Resource.Id.tv_task_by);
            tv_feedback = FindViewById<TextView>(Resource.Id.tv_task_feedback);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
        }

        private void HandleEvents()
        {
            btn_search.Click += Btn_search_Click;
        }

        private void Initial_View()
        {
            Open_Task_Search();
        }

        private void Btn_search_Click(object sender, EventArgs e)
        {
            Open_Task_Search();
        }

        private void Open_Task_Search()
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Task_Assign_Search_Activity));
                // Mode 3 lists the tasks given to this user and returns the one tapped.
                intent.PutExtra("option", 3);
                // Request code 1 is the one OnActivityResult matches.
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Only a picked task (request 1, Ok) refreshes the fields. Once a task is shown,
                // the Ref text is never empty, so a later cancel keeps it on screen.
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    // The search returns the picked task as JSON under "LT_Task_BO".
                    LT_Task_BO _tbo = JsonConvert.DeserializeObject<LT_Task_BO>(data.GetStringExtra("LT_Task_BO"));

                    tv_date.Text = "Date : " + _tbo._td;
                    tv_unique_id.Text = "Ref : " + _tbo._rfn;
                    tv_task.Text = "Task : " + _tbo._tm;
                    tv_task_by.Text = "Assigned By : " + _tbo._tb;
                    // Empty feedback shows as Pending. Otherwise the feedback is shown with _fd in
                    // brackets.
                    tv_feedback.Text = _tbo._fm == "" ? "My Feedback : Pending" : "My Feedback : " + _tbo._fm + " (" + _tbo._fd + ")";
                }
                else if (requestCode == 1 && tv_unique_id.Text == "")
                {
                    // Leaving the list without picking a task leaves nothing to show here.
                    Finish();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}

using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Status of one task the user assigned (from the task search in mode 2 with "ref_no", "task"
    /// and "date"): each assigned officer with department, designation, location, mobile and the
    /// feedback given so far.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Task_Status_Activity : Activity
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private TextView tv_date, tv_unique_id, tv_task, tv_total;
        private LinearLayout ln_officer;

        private string _ref_no = "";
        private string _task = "";
        private string _date = "";

        /// <summary>
        /// Rotation does not rerun this, for the same attribute reason as the own-task screen, so
        /// the officers load once per launch.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Task_Status_Activity_Layout);

            // The views must be found before Initial_View writes into them. The extras must be
            // read before it as well.
            FindViews();

            // A missing extra becomes "", so the header shows an empty ref and the report is asked
            // for with an empty ref.
            _ref_no = Intent.GetStringExtra("ref_no") ?? "";
            _task = Intent.GetStringExtra("task") ?? "";
            _date = Intent.GetStringExtra("date") ?? "";

            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_header_text).Text = "TASK STATUS";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));

            tv_date = FindViewById<TextView>(Resource.Id.tv_task_date);
            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_task_ref);
            tv_task = FindViewById<TextView>(Resource.Id.tv_task_text);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            ln_officer = FindViewById<LinearLayout>(Resource.Id.ln_officer);
        }

        private void Initial_View()
        {
            tv_date.Text = "Date : " + _date;
            tv_unique_id.Text = "Ref : " + _ref_no;
            tv_task.Text = "Task : " + _task;

            // Populate_Officer is async void, so Initial_View returns before the officers arrive.
            Populate_Officer();
        }

        private async void Populate_Officer()
        {
            try
            {
                LT_Report_BO _report_bo = new LT_Report_BO();
                // As on the task screen: option 2 gives one row per assigned officer of the task.
                _report_bo._from_date = "2018-01-01";
                _report_bo._to_date = "2018-01-01";
                _report_bo._dept_code = "0";
                _report_bo._loc_code = "0";
                _report_bo._sub_user_id = "0";
                _report_bo._user_id = _me._uid.ToString();
                _report_bo._cc = _me._cc.ToString();
                _report_bo._ref_no = _ref_no;
                _report_bo._option = 2;

                // On any request error the service returns an empty list, so a failure shows as
                // Total [0] with the toast.
                List<LT_Task_BO> _assigned_list = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_report_bo);

                // The officers this user may see carry the mobile number (_lc).
                LT_User_Location_BO _ba_access_bo = new LT_User_Location_BO();
                _ba_access_bo._c_code = _me._cc;
                _ba_access_bo._uni_id = "0";
                _ba_access_bo._user_id = _me._uid;
                _ba_access_bo._dept_uni_code = "0";
                _ba_access_bo._op = 3;
                // If this request fails, the list is empty and no row gets a mobile number.
                List<LT_User_Basic_BO> _user_list = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_ba_access_bo);

                // Clearing first keeps a second run from adding every officer again.
                ln_officer.RemoveAllViews();
                foreach (LT_Task_BO item in _assigned_list)
                {
                    LT_Task_Feedback_BO _fbo = new LT_Task_Feedback_BO();
                    _fbo._sid = item._sid;
                    _fbo._nm = item._snm;
                    _fbo._dtn = item._sde;
                    _fbo._dgn = item._sdg;
                    _fbo._ln = item._slo;
                    _fbo._fm = item._fm;
                    _fbo._fd = item._fd;
                    // Costs one pass over _user_list per officer. An officer outside the access
                    // list keeps _mob unset. If an id repeats, the last match wins.
                    foreach (LT_User_Basic_BO user in _user_list)
                    {
                        if (user._id == item._sid)
                        {
                            _fbo._mob = user._lc;
                        }
                    }
                    Add_Officer_Row(_fbo);
                }

                // Counts every assigned officer, with or without a mobile number.
                tv_total.Text = "List of Officer, Total [" + _assigned_list.Count.ToString() + "]";
                if (_assigned_list.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void Add_Officer_Row(LT_Task_Feedback_BO _fbo)
        {
            // Inflated against ln_officer for its layout params but not attached. AddView below
            // attaches it exactly once.
            View _view = LayoutInflater.Inflate(Resource.Layout.LT_Task_Status_Row, ln_officer, false);

            _view.FindViewById<TextView>(Resource.Id.tv_officer_name).Text = _fbo._nm + " (" + _fbo._sid + ")";
            _view.FindViewById<TextView>(Resource.Id.tv_officer_dept).Text = "Department : " + _fbo._dtn;
            _view.FindViewById<TextView>(Resource.Id.tv_officer_desig).Text = "Designation : " + _fbo._dgn;
            _view.FindViewById<TextView>(Resource.Id.tv_officer_loc).Text = "Location : " + _fbo._ln;
            _view.FindViewById<TextView>(Resource.Id.tv_officer_mobile).Text = "Mobile : " + _fbo._mob;
            // Empty feedback shows as Pending, the same rule as the own-task screen.
            _view.FindViewById<TextView>(Resource.Id.tv_officer_feedback).Text = _fbo._fm == "" ? "Feedback : Pending" : "Feedback : " + _fbo._fm + " (" + _fbo._fd + ")";

            ln_officer.AddView(_view);
        }
    }
}

/*
 * Searches tasks by date range and lists them, so the user can open one for feedback entry.
 * OnCreate reads the option extra, hides the user panel, sets both dates to the login date and
 * triggers the search button, which calls Populate_ListView. The search always asks the service
 * for report option 3 and binds every result in adapter mode 2, with no paging. Tapping a row
 * passes that task as JSON to the feedback screen.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;

using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Task_Feedback_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private List<LT_Task_BO> _lists = new List<LT_Task_BO>();
        private LT_Adapter_Listview_Task_Feedback_Search adapter_listview;
        private ListView lv_info;
        private TextView tv_name, tv_desig, tv_dept, tv_loc;
        private ImageViewAsync user_image;
        private TextView tv_fr_date, tv_to_date;
        private LinearLayout lout_user;
        private Button btn_edit;

        /// <summary>
        /// Created empty here; its _id is what Initial_View uses to build the image URL.
        /// </summary>
        private LT_User_BO _user = new LT_User_BO();
        private string fr_date, to_date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Target of the open date picker: 1 writes the from field and 2 the to field. It is
        /// distinct from _option, the launch mode.
        /// </summary>
        int Option;

        /// <summary>
        /// Launch mode from the option extra, defaulting to 1. Here it only decides whether
        /// Initial_View loads the image and searches.
        /// </summary>
        private int _option=1;
       
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Task_Feedback_Search_Activity_Layout);

            FindViews();

            _option = Intent.GetIntExtra("option",1);

            // The user details panel is hidden for every launch mode.
            lout_user.Visibility = ViewStates.Gone;

            HandleEvents();

            Initial_View();

            // Starts a search with the current dates. With _option 1, Initial_View has already
            // started one, so two requests run.
            btn_edit.PerformClick();
        }

        #region [ Native Function ]
        private void FindViews()
        {
            // Signed-in user's record; its _login_date, _uid and _cc seed the dates and the
            // search.
            _me = new DataBase().LT_User_Own_Info_Select();
       
            TextView tv_header_title = FindViewById<TextView>(Resource.Id.MainLayout_tv_header_title);
            tv_header_title.Text = "TASK FEEDBACK STATUS";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.LY_tv_user_photo));

            tv_name = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Search_Activity_tv_name);
            tv_desig = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Search_Activity_tv_desig);
            tv_dept = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Search_Activity_tv_dept);
            tv_loc = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Search_Activity_tv_loc);
            user_image = FindViewById<ImageViewAsync>(Resource.Id.img_user);
            tv_fr_date = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Search_Activity_tv_date_fr);
            tv_to_date = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Search_Activity_tv_date_to);
            lout_user = FindViewById<LinearLayout>(Resource.Id.LT_Task_Feedback_Search_Activity_lout_user);
            btn_edit = FindViewById<Button>(Resource.Id.LT_Task_Feedback_Search_Activity_btn_edit);

            btn_edit.Visibility = ViewStates.Visible;

            lv_info = FindViewById<ListView>(Resource.Id.LT_Task_Feedback_Search_Activity_lv_info);

            #region [ Main Layout Focus Set / Get Lost Focus ]
            RelativeLayout rout_main = (RelativeLayout)FindViewById(Resource.Id.LT_Task_Feedback_Search_Activity_rout_main);
            rout_main.RequestFocus();
            #endregion
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            lv_info.ItemClick += Lv_info_ItemClick;

            tv_fr_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };

            tv_to_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        #endregion

        #region [ Class Specific Function ]
       
        private void Initial_View()
        {
            try
            {
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

                // Option 1 loads the user image from _user._id and _me._cc and searches at once.
                // Both runs of Populate_ListView use the dates set just above.
                if (_option == 1)
                {
                    string _user_image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_user._id, _me._cc);
                    new ImageHelper().Load_Image(_user_image_url, user_image);

                    Populate_ListView();

                }
            }
            catch (Exception ex)
            {
            }
        }

        // datetime picker
        private void ShowDatePickerDialog(TextView tv_control,int local_option)
        {

            // The picker opens at today for an empty field, otherwise at the date the field shows.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Stored so that OnDateSet knows which field to update.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear is zero-based, so 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }

            if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                return;
            }

            tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }

        private void Lv_info_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            LT_Task_BO _tbo = new LT_Task_BO();

            // The row position indexes _lists directly, because the adapter binds the whole list
            // in order.
            _tbo = _lists[e.Position];

          
            Intent intent = new Intent(this, typeof(LT_Task_Feedback_Activity));
            // The task travels as JSON under the key that LT_Task_Feedback_Activity reads in
            // OnCreate.
            intent.PutExtra("LT_Task_BO", JsonConvert.SerializeObject(_tbo));

            // Uses StartActivity rather than a result, so this list stays open underneath and is
            // not reloaded when the user comes back.
            StartActivity(intent);
           
        }

        #endregion

        #region [ Webservice Access Function ]
        private async void Populate_ListView()
        {
            try
            {
                LT_Report_BO _report_bo = new LT_Report_BO();

                _report_bo._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                _report_bo._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                // A from date later than the to date stops the search; equal dates give Days 0 and
                // pass.
                if (DateTime.Parse(_report_bo._from_date).Subtract(DateTime.Parse(_report_bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }

                _report_bo._dept_code = "0";
                _report_bo._loc_code = "0";
                _report_bo._sub_user_id =_me._uid.ToString();
                _report_bo._user_id = _me._uid.ToString();
               _report_bo._cc = _me._cc.ToString();

               


                // Report option 3 is sent to the assigned-tasks call for every launch mode of this
                // screen.
                _report_bo._option = 3;
                    

                    _lists = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_report_bo);

                    if (_lists != null)
                    {
                        // All results are bound at once in adapter mode 2, so this screen has no
                        // load-more step.
                        adapter_listview = new LT_Adapter_Listview_Task_Feedback_Search(this, Resource.Layout.LT_Task_Feedback_Search_Adapter_Fromat_Layout, _lists, 2);
                        lv_info.Adapter = adapter_listview;

                    }

                // A null result makes this line throw, and the empty catch ends the method, so no
                // toast or height change follows.
                if (_lists.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }

                // The height limit in dp is pixels divided by density; for example, 2400 px at
                // density 3 gives 800.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_info, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                lv_info.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }

            


        }
        #endregion
    }
}

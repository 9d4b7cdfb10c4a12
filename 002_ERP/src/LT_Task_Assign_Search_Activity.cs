/*
 * Lets the user pick a date range, lists the matching tasks from a web service, and acts on the
 * tapped task according to the launch option. OnCreate reads the option extra, fills both dates
 * with the login date and fires the search button, so the list loads without user input. Options 1
 * and 2 fetch assigned tasks and show only the first page, with a footer button that rebinds the
 * whole list. Option 3 fetches own tasks and shows them all. A tap returns the task to the calling
 * activity for options 1 and 3, or opens a status screen for option 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Provider;
using Java.IO;
using Plugin.CurrentActivity;
using Android.Graphics.Drawables;
using Plugin.Geolocator;
using Android.Gms.Ads;
using BO;
using FFImageLoading;

namespace ERP
{
    /// <summary>
    /// Declaring screen size and orientation changes keeps the activity from being recreated on
    /// rotation, so the fetched list and the chosen dates stay in memory.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Task_Assign_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Holds every task from the last search. The adapter may show only the first part of it,
        /// and item clicks index into it by position.
        /// </summary>
        private List<LT_Task_BO> _lists = new List<LT_Task_BO>();
        private LT_Adapter_Listview_Task_Assign_Search adapter_listview;
        private ListView lv_info;
        private TextView tv_name, tv_desig, tv_dept, tv_loc;
        private ImageView img_user;
        private TextView tv_fr_date, tv_to_date;
        private LinearLayout lout_user;
        private Button btn_edit;
        private LT_User_BO _user = new LT_User_BO();
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker writes to: 1 for from, 2 for to, anything else for
        /// both. It is separate from _option, which is the launch mode.
        /// </summary>
        int Option;
        /// <summary>
        /// Launch mode from the option extra, defaulting to 1. It picks the web call, the adapter
        /// mode and what a tapped item does.
        /// </summary>
        private int _option=1;

        // more...
        private Button _btn_load_more;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Task_Assign_Search_Activity_Layout);

            FindViews();
            // Read before the PerformClick below, because Populate_ListView and the item click
            // both branch on it.
            _option = Intent.GetIntExtra("option",1);
            HandleEvents();

            Initial_View();

            // Runs the search straight away, with the login date as both ends of the range.
            btn_edit.PerformClick();
        }

        #region [ Native Function ]
        private void FindViews()
        {
            // Loads the signed-in user's record from the local database. Its _login_date, _uid and
            // _cc feed the search.
            _me = new DataBase().LT_User_Own_Info_Select();
       
            tv_name = FindViewById<TextView>(Resource.Id.LT_Task_Assign_Search_Activity_tv_name);
            tv_desig = FindViewById<TextView>(Resource.Id.LT_Task_Assign_Search_Activity_tv_desig);
            tv_dept = FindViewById<TextView>(Resource.Id.LT_Task_Assign_Search_Activity_tv_dept);
            tv_loc = FindViewById<TextView>(Resource.Id.LT_Task_Assign_Search_Activity_tv_loc);
            img_user = FindViewById<ImageView>(Resource.Id.img_user);
            tv_fr_date = FindViewById<TextView>(Resource.Id.LT_Task_Assign_Search_Activity_tv_date_fr);
            tv_to_date = FindViewById<TextView>(Resource.Id.LT_Task_Assign_Search_Activity_tv_date_to);
            lout_user = FindViewById<LinearLayout>(Resource.Id.LT_Task_Assign_Search_Activity_lout_user);
            lv_info = FindViewById<ListView>(Resource.Id.LT_Task_Assign_Search_Activity_lv_info);
            btn_edit = FindViewById<Button>(Resource.Id.LT_Task_Assign_Search_Activity_btn_edit);

            btn_edit.Visibility = ViewStates.Visible;

            // more...
            _btn_load_more = new Button(this);
            _btn_load_more.SetTextColor(Color.ParseColor("#ff4d88"));
            _btn_load_more.SetTextSize(Android.Util.ComplexUnitType.Dip, 17f);
            _btn_load_more.Text = "Load More...";
            // The footer is added here, before any adapter is set, which older Android versions
            // require for ListView footers. Populate_ListView decides whether it is visible.
            lv_info.AddFooterView(_btn_load_more);

            #region [ Main Layout Focus Set / Get Lost Focus ]
            RelativeLayout rout_main = (RelativeLayout)FindViewById(Resource.Id.LT_Task_Assign_Search_Activity_rout_main);
            // Gives focus to the root layout so that no child view starts focused.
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

            // more...
            _btn_load_more.Click += BntLoadMore_Click;
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        #endregion

        #region [ Class Specific Function ]
       
        private void Initial_View()
        {
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
        }

        private void BntLoadMore_Click(object sender, EventArgs e)
        {
           // Rebinds the full _lists with adapter mode 1 and hides the button, since everything is
           // now shown. Row positions stay the same, so item clicks still match _lists.
           RunOnUiThread(() => {
            try
            {

                 adapter_listview = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_Task_Assign_Search_Adapter_Fromat_Layout, _lists, 1);
                 lv_info.Adapter = adapter_listview;
                 _btn_load_more.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {

            }
        });

        }

        // datetime picker
        private void ShowDatePickerDialog(TextView tv_control,int local_option)
        {

            // An empty field opens the picker at today; otherwise the picker opens at the date the
            // field already shows.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Remembered so that OnDateSet, which gets no hint of which field opened the picker,
            // knows where to write.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so monthOfYear 11 gives month 12.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // Writes only the field that opened the picker. The lines that set both fields are
            // reached only when Option is neither 1 nor 2.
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
            try
            {
                LT_Task_BO _tbo = new LT_Task_BO();

                // e.Position matches an index into _lists because every adapter built here binds
                // _lists, or its leading rows, in the same order.
                _tbo = _lists[e.Position];

                if (_option == 1)
                {
                    // Option 1 returns the task's _rfn to the starting activity, tagged with
                    // option 2, and closes this screen.
                    Intent _data = new Intent(this, typeof(LT_Task_Assign_Activity));

                    _data.PutExtra("ref_no", _tbo._rfn);
                    _data.PutExtra("option", 2);
                    SetResult(Result.Ok, _data);

                    Finish();
                }
                else if (_option == 2)
                {
                    // Option 2 keeps this screen open and starts the status activity with the
                    // reference, the task text and the date.
                    Intent i = new Intent(this, typeof(LT_Task_Status_Activity));

                    i.PutExtra("ref_no", _tbo._rfn);
                    i.PutExtra("task", _tbo._tm);
                    i.PutExtra("date", _tbo._td);

                    StartActivity(i);

                }
                else if (_option == 3)
                {
                    Intent _data = new Intent(this, typeof(LT_Task_Own_Activity));
                    // Option 3 returns the whole task as JSON, so the receiver can rebuild it with
                    // JsonConvert.
                    _data.PutExtra("LT_Task_BO", JsonConvert.SerializeObject(_tbo));

                    SetResult(Result.Ok, _data);
                    Finish();
                }
            }
            catch (Exception ex)
            {
            }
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

                // Rejects a from date later than the to date. A from date one day after the to
                // date gives Days 1 and stops here, while equal dates give 0 and pass.
                if (DateTime.Parse(_report_bo._from_date).Subtract(DateTime.Parse(_report_bo._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }

                // Department and location codes are sent as 0, and the signed-in user's id fills
                // both user fields.
                _report_bo._dept_code = "0";
                _report_bo._loc_code = "0";
                _report_bo._sub_user_id = _me._uid.ToString();
                _report_bo._user_id = _me._uid.ToString();
                _report_bo._cc = _me._cc.ToString();

                    // The report option sent to the service is 1 whatever the launch mode is. The
                    // launch mode instead picks which web call runs below.
                    _report_bo._option = 1;

                if (_option == 1 || _option == 2)
                {
                    _lists = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_report_bo);

                    if (_lists != null)
                    {
                        // Only the first MyStatic_Class._list_view_row tasks are bound, in adapter
                        // mode 1. The rest wait for the load-more footer.
                        adapter_listview = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_Task_Assign_Search_Adapter_Fromat_Layout, _lists.Take(MyStatic_Class._list_view_row).ToList(),1);
                        lv_info.Adapter = adapter_listview;
                    }
                }
                else if (_option == 3)
                {
                    _lists = await new LT_WebService_Access().Get_Lt_Task_Own_Info(_report_bo);

                    if (_lists != null)
                    {
                        // Own tasks are bound in full with adapter mode 2, so the footer stays
                        // hidden for this option.
                        adapter_listview = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_Task_Assign_Search_Adapter_Fromat_Layout, _lists,2);
                        lv_info.Adapter = adapter_listview;

                    }
                }


                // If the service returned null, this line throws and the empty catch ends the
                // method, leaving the previous adapter and footer state as they were.
                if (_lists.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }


                // The button shows only when more tasks came back than the first page holds. For
                // example, a page of 10 with 12 results shows it. Own tasks (option 3) are all
                // bound at once.
                if (_option == 3 || _lists.Count <= MyStatic_Class._list_view_row)
                {
                    _btn_load_more.Visibility = ViewStates.Gone;
                }
                else
                {
                    _btn_load_more.Visibility = ViewStates.Visible;
                }

                // Runs after the adapter and footer visibility are set, so the measured rows are
                // current. The height limit is passed in dp, as pixels divided by density; for
                // example, 1920 px at density 3 gives 640.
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

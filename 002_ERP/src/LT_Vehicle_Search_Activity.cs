/*
 * Lists vehicle meter records for a date range and hands the one the user taps back to the
 * activity that started it. OnCreate binds the views, reads the mode and user from the intent,
 * then sets both date fields to the login date and queries the web service on a background thread.
 * Tapping a row serialises that record into the result intent as "LT_Vehicle_BO" and finishes, and
 * LT_Vehicle_Entry_Activity reads it in OnActivityResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using System.Threading;
using static Android.App.DatePickerDialog;

namespace ERP
{
    [Activity(Label = "" , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Vehicle_Search_Activity : Activity, IOnDateSetListener
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private LT_Adapter_Listview_Vehicle adapter_listview;
        private ListView lv_visit;
        /// <summary>
        /// Records from the last query; _list_current refers to the same list and is what row taps
        /// index into, so positions match the adapter's rows.
        /// </summary>
        private List<BO.LT_Vehicle_BO> _list_all = new List<BO.LT_Vehicle_BO>();
        private List<BO.LT_Vehicle_BO> _list_current = new List<BO.LT_Vehicle_BO>();

        private TextView tv_fr_date, tv_to_date;
        private Button btn_edit;
        private string fr_date, to_date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker fills: 1 sets from, 2 sets to.
        /// </summary>
        private int Option;
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// Launch mode from the intent: 1 (the default) searches for the user passed in, and any
        /// other value, such as the 3 sent by the entry screen, searches for the logged-in user.
        /// </summary>
        private int _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Vehicle_Search);
            FindViews();
            // Read before Initial_View, because the first query there depends on _option and
            // _user.
            _option = Intent.GetIntExtra("option", 1);
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");
            HandleEvents();
            Initial_View();
            //auto call edit button
            btn_edit.PerformClick();
        }
        private void FindViews()
        {
            _me = (new DataBase()).LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_title).Text = "VEHICLE METER INFO";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;

            lv_visit = FindViewById<ListView>(Resource.Id.lv_visit);

            this.FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();
        }
        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            lv_visit.ItemClick += Lv_visit_ItemClick;
            this.tv_fr_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };
            this.tv_to_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }
        /// <summary>
        /// Edit works as the search button, rerunning the query with the dates now shown.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        private void Initial_View()
        {
            try
            {
                // Both bounds start at the login date, so the first query covers that single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {

            // monthOfYear is zero-based, hence the +1.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);
        }
        /// <summary>
        /// Option 1 sets from, 2 sets to, and any other value sets both to the same day.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            //Date
            if (Option == 1)
            {
                this.tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                this.tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                this.tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                this.tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Lv_visit_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Vehicle_BO _cbo = new BO.LT_Vehicle_BO();
                // e.Position indexes _list_current, the same list the adapter was built from.
                _cbo = _list_current[e.Position];

                var intent = new Intent(this, typeof(LT_Vehicle_Entry_Activity));
                intent.PutExtra("LT_Vehicle_BO", JsonConvert.SerializeObject(_cbo));
                // The entry screen waits for Result.Ok on request code 3; the record travels as
                // JSON.
                this.SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception ex)
            {

            }
        }

        private async void Populate_ListView()
        {
            //search data
            BO.LT_Vehicle_BO _cbo = new BO.LT_Vehicle_BO();
            _cbo._frd = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
            _cbo._tod = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");
            // Days is positive only when the from date is later. A from date one day after the to
            // date gives 1 and is refused, while equal dates give 0 and pass.
            if( DateTime.Parse(_cbo._frd).Subtract(DateTime.Parse(_cbo._tod)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            // Department 0, location 0, reference 0 and _op 2 are the fixed values this query
            // sends.
            _cbo._dept = "0";
            _cbo._loc = "0";
            // Mode 1 searches for the passed user's id; any other mode searches for the logged-in
            // user's own uid.
            if( _option == 1)
            {
                _cbo._suid = _user._id;
            } else
            {
                _cbo._suid = _me._uid.ToString();
            }
            _cbo._uid = _me._uid.ToString();
            _cbo._cc = _me._cc.ToString();
            _cbo._ref = "0";
            _cbo._op = "2";

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                prodialog.Show();

                new Thread(new ThreadStart(async () =>
                {
                    try
                    {

                        // The service call runs on a new thread so the progress dialog can show,
                        // and the adapter is built back on the UI thread.
                        _list_all = await new LT_WebService_Access().Get_Lt_Vehicle_Info(_cbo);
                        _list_current = _list_all;
                        RunOnUiThread(() =>
                        {
                            //Populate
                            try
                            {
                                if (_list_all != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Vehicle(this, Resource.Layout.LT_Adapter_ListView_Vehicle_Item, _list_all, 1);
                                    lv_visit.Adapter = adapter_listview;
                                }

                                // An empty result still installs an empty adapter, then a toast
                                // tells the user nothing matched.
                                if (_list_all.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }

                            }
                            catch (Exception ex)
                            {
                            }
                        });

                    }
                    catch (Exception ex)
                    {

                    }
                    // Dismissed once the thread is done, whether the call succeeded or threw.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {

            }
        }
    }
}

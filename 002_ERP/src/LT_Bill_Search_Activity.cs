using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.Threading;
using static Android.App.DatePickerDialog;

namespace ERP
{
    /// <summary>
    /// Lists the bills of a date range and returns the tapped one to the bill entry screen as
    /// LT_Bill_BO JSON. Extras: LT_User_BO (JSON, its _id is the user searched when option is 1,
    /// otherwise the signed-in user), option, fr_date and to_date (the first range shown).
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Bill_Search_Activity : Activity, IOnDateSetListener
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private LT_Adapter_Listview_Bill adapter_listview;
        private ListView lv_bill;
        private List<BO.LT_Bill_BO> _list_all = new List<BO.LT_Bill_BO>();

        private TextView tv_fr_date, tv_to_date;
        private Button btn_search;
        private string fr_date, to_date;
        private DatePickerFragment dialog;
        private int Option;
        BO.LT_User_BO _user = new BO.LT_User_BO();
        private int _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Bill_Search);
            FindViews();
            _option = Intent.GetIntExtra("option", 1);
            _user = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = (new DataBase()).LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_title).Text = "BILL INFO";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_bill = FindViewById<ListView>(Resource.Id.lv_bill);

            this.FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();
        }
        private void HandleEvents()
        {
            btn_search.Click += Btn_search_Click;
            lv_bill.ItemClick += Lv_bill_ItemClick;
            this.tv_fr_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };
            this.tv_to_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }
        private void Btn_search_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }
        private void Initial_View()
        {
            try
            {
                // The range passed by the caller is shown first; the login date stands in for a
                // missing one.
                tv_fr_date.Text = string.IsNullOrEmpty(fr_date) ? _me._login_date : fr_date;
                tv_to_date.Text = string.IsNullOrEmpty(to_date) ? _me._login_date : to_date;

                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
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
            catch (Exception ex)
            {

            }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                this.tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                this.tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Lv_bill_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Bill_BO _bbo = _list_all[(int)e.Position];

                var activity2 = new Intent(this, typeof(LT_Bill_Entry_Activity));
                activity2.PutExtra("LT_Bill_BO", JsonConvert.SerializeObject(_bbo));
                this.SetResult(Result.Ok, activity2);
                this.Finish();
            }
            catch (Exception ex)
            {

            }
        }

        private void Populate_ListView()
        {
            try
            {
                BO.LT_Bill_BO _bbo = new BO.LT_Bill_BO();
                _bbo._frd = DateTime.Parse(tv_fr_date.Text.Trim()).ToString("yyyy-MM-dd");
                _bbo._tod = DateTime.Parse(tv_to_date.Text.Trim()).ToString("yyyy-MM-dd");
                if (DateTime.Parse(_bbo._frd) > DateTime.Parse(_bbo._tod))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }

                _bbo._dept = "0";
                _bbo._loc = "0";
                if (_option == 1)
                {
                    _bbo._suid = _user._id;
                }
                else
                {
                    _bbo._suid = _me._uid;
                }
                _bbo._uid = _me._uid;
                _bbo._cc = _me._cc;
                _bbo._ref = "0";
                _bbo._op = "2";

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                prodialog.Show();

                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        List<BO.LT_Bill_BO> _list = await new LT_WebService_Access().Get_Lt_Bill_Info(_bbo);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                _list_all = _list;
                                adapter_listview = new LT_Adapter_Listview_Bill(this, Resource.Layout.LT_Bill_Row, _list_all, 1);
                                lv_bill.Adapter = adapter_listview;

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
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Please enter valid date.");
            }
        }
    }
}

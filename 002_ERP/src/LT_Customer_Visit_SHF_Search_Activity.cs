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
    /// Lists the small holder farmer visits of a date range and returns the tapped one to the SHF
    /// visit screen as LT_SHF_Visit_BO JSON under "LT_Visit_BO". Extras: LT_User_BO (JSON, its _id
    /// is the user searched when option is 1, otherwise the signed-in user), option, fr_date and
    /// to_date (the first range shown). Each visit shows as the farmer row of the visit screen.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_SHF_Search_Activity : Activity, IOnDateSetListener
    {
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private LT_Adapter_Listview_Customer_Short adapter_listview;
        private ListView lv_visit;
        private List<BO.LT_SHF_Visit_BO> _list_all = new List<BO.LT_SHF_Visit_BO>();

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
            SetContentView(Resource.Layout.LT_Customer_Visit_SHF_Search);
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

            FindViewById<TextView>(Resource.Id.tv_title).Text = "SHF VISIT INFO";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_visit = FindViewById<ListView>(Resource.Id.lv_visit);

            this.FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();
        }
        private void HandleEvents()
        {
            btn_search.Click += Btn_search_Click;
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
        private void Lv_visit_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_SHF_Visit_BO _vbo = _list_all[(int)e.Position];

                var activity2 = new Intent(this, typeof(LT_Small_Holder_Farmer_Visit_Activity));
                activity2.PutExtra("LT_Visit_BO", JsonConvert.SerializeObject(_vbo));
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
                BO.LT_Visit_BO _vbo = new BO.LT_Visit_BO();
                _vbo._frd = DateTime.Parse(tv_fr_date.Text.Trim()).ToString("yyyy-MM-dd");
                _vbo._tod = DateTime.Parse(tv_to_date.Text.Trim()).ToString("yyyy-MM-dd");
                if (DateTime.Parse(_vbo._frd) > DateTime.Parse(_vbo._tod))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }

                _vbo._dept = "0";
                _vbo._loc = "0";
                if (_option == 1)
                {
                    _vbo._suid = _user._id;
                }
                else
                {
                    _vbo._suid = _me._uid;
                }
                _vbo._uid = _me._uid;
                _vbo._cc = _me._cc;
                _vbo._ref = "0";
                _vbo._op = "2";

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                prodialog.Show();

                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        List<BO.LT_SHF_Visit_BO> _list = await new LT_WebService_Access().Get_Lt_Customer_Visit_SHF_Info(_vbo);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                _list_all = _list;
                                // The farmer row of a visit, built as the visit screen builds it.
                                List<BO.LT_Customer_View_BO> _rows = new List<BO.LT_Customer_View_BO>();
                                foreach (BO.LT_SHF_Visit_BO _sbo in _list_all)
                                {
                                    BO.LT_Customer_View_BO cbo = new BO.LT_Customer_View_BO();
                                    cbo._cid = _sbo._cid;
                                    cbo._cnm = _sbo._cnm;
                                    cbo._cad = _sbo._add;
                                    cbo._lnm = _sbo._lnm;
                                    cbo._lat = _sbo._lat;
                                    cbo._lng = _sbo._lng;
                                    _rows.Add(cbo);
                                }
                                adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.listview_row_customer_basic, _rows, 1);
                                lv_visit.Adapter = adapter_listview;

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

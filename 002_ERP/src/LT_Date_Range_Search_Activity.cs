/*
 * Base of the date-range record searches: a subclass supplies the layout, header, list id, search
 * call, adapter, and the entry screen and extra that carry the result back. OnCreate reads the
 * caller's extras, wires the date fields and Search button, and Initial_View runs a first search.
 * Populate_ListView checks and normalizes the two dates, runs Search off the UI thread and stores
 * the records in _list_all, which both the adapter and the item tap use. A tap serializes the
 * record at that position to JSON, sets it as the OK result and finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using static Android.App.DatePickerDialog;

namespace ERP
{
    /// <summary>
    /// The search of an entry screen's records in a date range (bills, customer visits, SHF
    /// visits): it returns the tapped record to its entry screen as JSON. Extras: LT_User_BO (JSON,
    /// its _id is the user searched when option is 1, otherwise the signed-in user), option,
    /// fr_date and to_date (the first range shown).
    /// </summary>
    public abstract class LT_Date_Range_Search_Activity<T> : Activity, IOnDateSetListener
    {
        /// <summary>
        /// The signed-in user from the local database; it supplies the default dates and, when
        /// _option is not 1, the user id searched.
        /// </summary>
        protected BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private ListView lv_record;
        /// <summary>
        /// Replaced as a whole on each successful search; its order must stay the adapter's row
        /// order, since taps index into it.
        /// </summary>
        private List<T> _list_all = new List<T>();

        private TextView tv_fr_date, tv_to_date;
        private Button btn_search;
        private string fr_date, to_date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Which field the open picker writes back to: 1 for the from date, 2 for the to date; set
        /// just before each dialog is shown.
        /// </summary>
        private int Option;
        BO.LT_User_BO _user = new BO.LT_User_BO();
        /// <summary>
        /// 1 means search the user in the LT_User_BO extra; any other value searches the signed-in
        /// user.
        /// </summary>
        private int _option = 1;

        /// <summary>The content layout, its header text and the id of its list.</summary>
        protected abstract int Layout_Id { get; }
        protected abstract string Header_Text { get; }
        protected abstract int List_Id { get; }
        /// <summary>The entry screen the tapped record goes back to, and the extra that carries it.</summary>
        protected abstract Type Entry_Activity { get; }
        protected abstract string Result_Extra { get; }
        /// <summary>The records of user suid from frd to tod (yyyy-MM-dd).</summary>
        protected abstract Task<List<T>> Search(string frd, string tod, string suid);
        /// <summary>The adapter that shows the records.</summary>
        protected abstract IListAdapter Create_Adapter(List<T> list);

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Layout_Id);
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
            // Loaded here, before the extras are read, because Initial_View's date defaults and
            // the search's user id both come from it.
            _me = (new DataBase()).LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_title).Text = Header_Text;
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_record = FindViewById<ListView>(List_Id);

            this.FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();
        }
        private void HandleEvents()
        {
            btn_search.Click += Btn_search_Click;
            lv_record.ItemClick += Lv_record_ItemClick;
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

                // This first search uses the range just shown, so the list fills without a tap on
                // Search.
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
                // An empty field opens the picker at the current date; otherwise the field's text
                // must parse as a date, or the exception is caught and no dialog shows.
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }

                // Kept in a field because OnDateSet receives no reference to the TextView that
                // opened the picker.
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex)
            {

            }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so monthOfYear 0 becomes month 1 here.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // Written as yyyy-MM-dd, a form that DateTime.Parse in Populate_ListView reads
                // back.
                this.tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                this.tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Lv_record_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // _list_all is the list the adapter was built from, so e.Position picks the tapped
                // record; an adapter that maps each record to one row object in the same order
                // keeps that index valid.
                T _record = _list_all[e.Position];

                var intent = new Intent(this, Entry_Activity);
                intent.PutExtra(Result_Extra, JsonConvert.SerializeObject(_record));
                // The record goes back as this screen's result; Entry_Activity only names the
                // intent's component, and Finish closes the search.
                this.SetResult(Result.Ok, intent);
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
                // Any text DateTime.Parse accepts is normalized to yyyy-MM-dd for the search; text
                // that fails to parse falls to the outer catch and its message.
                string _frd = DateTime.Parse(tv_fr_date.Text.Trim()).ToString("yyyy-MM-dd");
                string _tod = DateTime.Parse(tv_to_date.Text.Trim()).ToString("yyyy-MM-dd");
                // Equal dates pass, so a one-day range is valid; only a from date later than the
                // to date stops here.
                if (DateTime.Parse(_frd) > DateTime.Parse(_tod))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                    return;
                }
                string _suid = _option == 1 ? _user._id : _me._uid;

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                prodialog.Show();

                // The search runs on a new thread so the UI thread is not blocked; the adapter and
                // toast go through RunOnUiThread because views may be touched only from the UI
                // thread.
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        List<T> _list = await Search(_frd, _tod, _suid);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // Assigned on the UI thread together with the adapter, so a tap
                                // always indexes the list now shown.
                                _list_all = _list;
                                lv_record.Adapter = Create_Adapter(_list_all);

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
                    // Reached after the search returns or throws, so the progress dialog is
                    // dismissed in both cases.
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

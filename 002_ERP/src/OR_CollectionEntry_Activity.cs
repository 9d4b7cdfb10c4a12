/*
 * Enters, edits, deletes, verifies or declines a customer collection. Each action sends a
 * Collection_BO to LT_WebService_Access.Set_Collection_Customer, and its _op field picks the
 * operation. OnCreate finds the views, wires events and loads the branch, customer and
 * collection-mode lists. When started with option "2", it also loads one collection read-only so
 * that it can only be approved or declined. The three spinners map to list_branch, list_customer
 * and list_collection_mode by position, and Load_Customer keeps list_customer and _branch_id in
 * step with the branch spinner. Get_Collection_Object reads the form for the send, delete, verify
 * and decline buttons, and a search screen started with request code 3 returns a reference number
 * that Populate_Collection_Info loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BO;

using Android.App;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled in place, so the activity is not recreated
    /// on rotation and the loaded lists and typed values stay in the fields.
    /// </summary>
    [Activity(Label = "Collection Entry", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_CollectionEntry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// The logged-in user's own record, replaced in FindViews; its _cc, _uid and _login_date
        /// feed every request and the default date.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// The "option" extra from the starting Intent; "2" switches the screen to read-only verify
        /// mode in Populate_Collection_Info and skips the back confirmation.
        /// </summary>
        string _from_option = "";
        string _ref_no = "0";
        /// <summary>
        /// Which date field the open picker targets, set by ShowDatePickerDialog and read by
        /// UpdateDisplay after OnDateSet.
        /// </summary>
        int Option;
        TextView tv_ref_no, tv_fr_date;
        DateTime date;
        DatePickerFragment dialog;
        Button btn_search, btn_undo, btn_delete, btn_send, btn_decline, btn_approve;
        Spinner spinner_branch, spinner_dealer, spinner_paymode;
        SpinnerAdapterCommon adapter;
        EditText et_amount, et_receipt, et_remark;
        bool IsInitial = true;
        DataBase db = new DataBase();
        int option; 
        /// <summary>
        /// Parallel to the branch spinner: position i in the spinner is list_branch[i].
        /// </summary>
        List<BO.Master_BO> list_branch;
        /// <summary>
        /// Parallel to the customer spinner; reloaded by Load_Customer whenever the branch changes.
        /// </summary>
        List<BO.Master_BO> list_customer;
        /// <summary>The branch whose customers list_customer holds.</summary>
        string _branch_id;
        /// <summary>
        /// Parallel to the collection-mode spinner, filled separately by LT_Load_Collection_Mode.
        /// </summary>
        List<BO.Master_BO> list_collection_mode;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			
			// The layout carries its own title TextView, set in FindViews.
			ActionBar.Hide();
			
            SetContentView(Resource.Layout.or_collection_entry);

            // A caller that passes no "refno" leaves _ref_no null, but it is only used when
            // "option" is "2".
            _ref_no = Intent.GetStringExtra("refno");
            _from_option = Intent.GetStringExtra("option");

            // FindViews must run first: it loads _me and the view fields that HandleEvents,
            // Initial_View and Clear_View use.
            FindViews();
            HandleEvents();
            Initial_View();
            // Clear_View sets the buttons for a new entry; Populate_Collection_Info then overrides
            // them when a record is loaded.
            Clear_View();
            if (_from_option == "2")
            {
                Populate_Collection_Info(_ref_no);
            }
        }

        void FindViews()
        {
            // Loaded before Initial_View, which reads _me._login_date for the default date.
            _me = (new DataBase()).LT_User_Own_Info_Select();

            // title
            TextView tv_title = FindViewById<TextView>(Resource.Id.general_settings_title);
            tv_title.Text = "Collection Entry";

            tv_fr_date = FindViewById<TextView>(Resource.Id.txt_fr_date);
            tv_ref_no = FindViewById<TextView>(Resource.Id.txt_prod_name);
            spinner_branch = FindViewById<Spinner>(Resource.Id.spinner_branch_list);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.spinner_dealer_list);
            spinner_paymode = FindViewById<Spinner>(Resource.Id.spinner_paymode);

            btn_search = FindViewById<Button>(Resource.Id.btnGetDetails);
            btn_undo = FindViewById<Button>(Resource.Id.btnPayment);
            btn_delete = FindViewById<Button>(Resource.Id.btnServicebook);
            btn_send = FindViewById<Button>(Resource.Id.btn_so_paid_advance);
            btn_decline = FindViewById<Button>(Resource.Id.btn_decline);
            btn_approve = FindViewById<Button>(Resource.Id.btn_confirm);

            et_amount = FindViewById<EditText>(Resource.Id.txt_prod_desc);
            et_remark = FindViewById<EditText>(Resource.Id.txt_remark);
            et_receipt = FindViewById<EditText>(Resource.Id.txt_receive);

            RelativeLayout rlayout = FindViewById<RelativeLayout>(Resource.Id.body_layout);
            // Gives focus to the body layout so no input field starts focused.
            rlayout.RequestFocus();
        }

        void Initial_View()
        {
            Initial_List();

            // A new entry defaults to the user's login date rather than today.
            tv_fr_date.Text = _me._login_date;

            LT_Load_Spinner _spinner = new LT_Load_Spinner();
            _spinner.LT_Load_Sales_Location(this, spinner_branch);
            // The spinner is filled from LT_Load_Sales_Location, but the code is looked up in
            // list_branch from TempDatabase_Update. The two must list locations in the same order,
            // or the first customer load will use the wrong branch. Without a branch no customer
            // is loaded.
            Load_Customer(list_branch.Count == 0 ? "" : list_branch[spinner_branch.SelectedItemPosition]._Code);
            _spinner.LT_Load_Collection_Mode(this, spinner_paymode);
        }

        void Initial_List()
        {
            list_branch = (new TempDatabase_Update()).Get_SalesLocation_List();
            list_collection_mode = (new TempDatabase_Update()).Get_CollectionMode_List();
        }

        void HandleEvents()
        {
            tv_fr_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            btn_approve.Click += Btn_Collected_Click;
            btn_decline.Click += Btn_Decline_Click;
            spinner_branch.ItemSelected += spinner_branch_ItemSelected;

            et_amount.TextChanged += Et_amount_TextChanged;
        }
		private void Et_amount_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
            // Setting et_amount.Text below raises TextChanged again, so the handler is detached
            // first and reattached at the end to avoid re-entering itself.
            et_amount.TextChanged -= Et_amount_TextChanged;
            try
            {
                int value = new MyCommon_BLL().Convert_Integer_Value(et_amount.Text.ToString());
                // Formats with the phone's group separators and no decimals, for example 12345
                // becomes "12,345". Get_Collection_Object reads this text back through
                // Convert_Decimal_Value, so that parser must accept the separators.
                et_amount.Text = value.ToString("N0");
                // Replacing the text moves the cursor, so it is put back at the end for continued
                // typing.
                et_amount.SetSelection(et_amount.Text.Length);
            }
            catch (Exception ex) { }

            et_amount.TextChanged += Et_amount_TextChanged;
        }
		
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the shown text is parsed with
            // the current culture and used as the start date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Stored before the dialog shows, because OnDateSet has no other way to learn which
            // field was meant.
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's DatePicker months are zero-based, so the +1 turns, for example, 0 into
            // January (1).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth); //this date in year, month, day
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // Written as yyyy-MM-dd, which ShowDatePickerDialog and Get_Collection_Object can
                // parse back.
                this.tv_fr_date.Text = (selectedDate.ToString("yyyy-MM-dd"));
            }
            else
            {
                this.tv_fr_date.Text = (selectedDate.ToString("yyyy-MM-dd"));
            };
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            var builder = new Android.App.AlertDialog.Builder(this);
            View customView = LayoutInflater.Inflate(Resource.Layout.refresh, null);
            Button btn_sure = customView.FindViewById<Button>(Resource.Id.OkButton);
            Button btn_cancel = customView.FindViewById<Button>(Resource.Id.CancelButton);
            TextView tClientTitle = customView.FindViewById<TextView>(Resource.Id.general_settings_title);
            TextView tv_cf = customView.FindViewById<TextView>(Resource.Id.tv_cf);
            tClientTitle.Text = "Send Info";
            tv_cf.Text = "Do you want to send ?";
            builder.SetView(customView);
            Android.App.AlertDialog alertDialog = builder.Create();
            alertDialog.Show();

            // The connection check runs after the dialog is shown. When offline, the dialog is
            // closed and the message is shown instead, before the OK handler is attached.
            if (new MyCommon_BLL().isInternetAviable() == false)
            {
                alertDialog.Dismiss();
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                return;
            }

            // The checks run in order amount, customer, mode, and each failing one overwrites
            // rb._Message. Only the last failure is shown: amount 0 with no mode selected gives
            // "please select collection mode.".
            btn_sure.Click += (a, c) =>
            {
                alertDialog.Dismiss();
                bool IsSend = true;
                BO.Result_BO rb = new BO.Result_BO();
                BO.Collection_BO info = new BO.Collection_BO();
                // Builds the object with _op 1 for a new entry or 2 when a reference number is
                // loaded, so Send both saves and updates.
                info = Get_Collection_Object();
                if (info._amt == 0)
                {
                    rb._Message = "Please enter amount.";
                    IsSend = false;
                }
                if (info._cid == "" || info._cid == "0")
                {
                    rb._Message = "please select customer.";
                    IsSend = false;
                }
                if (info._cm_id == "" || info._cm_id == "0")
                {
                    rb._Message = "please select collection mode.";
                    IsSend = false;
                }

                if (IsSend == true)
                {
                    rb = (new LT_WebService_Access()).Set_Collection_Customer(info);
                    if (rb._Result == true)
                    {
                        new MyMessageForm().Succesfull_Message(this, rb._Message);
                        // Clears the reference number, remark and receipt and resets the buttons;
                        // the amount, date and spinner picks keep their values for the next entry.
                        Clear_View();
                        try
                        {
                            // Opens the phone's messaging app on the number returned in
                            // rb._General_No, with rb._Message1 as the body, so the user can text
                            // the customer.
                            Android.Net.Uri uri = Android.Net.Uri.Parse("smsto:" + rb._General_No ?? "");
                            Intent sms = new Intent(Intent.ActionSendto, uri);
                            sms.PutExtra("sms_body", rb._Message1);
                            StartActivity(sms);

                            Toast.MakeText(Android.App.Application.Context, "Please send message.", ToastLength.Long).Show();
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, rb._Message);
                    }
                }
                else
                {
                    Toast.MakeText(this, rb._Message, ToastLength.Long).Show();
                }
            };

            btn_cancel.Click += (a, c) =>
            {
                alertDialog.Dismiss();
            };
        }

        private void Btn_search_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Collection_Search_Activity));
            // Request code 3 is the one OnActivityResult checks to load the chosen collection.
            StartActivityForResult(intent, 3);
        }

        private void Btn_undo_Click(object sender, EventArgs e)
        {
            // Returns the form to new-entry mode; a later Send then gets _op 1 because the
            // reference number is now empty.
            Clear_View();
        }

        private void Btn_delete_Click(object sender, EventArgs e)
        {
            var builder = new Android.App.AlertDialog.Builder(this);
            View customView = LayoutInflater.Inflate(Resource.Layout.refresh, null);
            Button btn_sure = customView.FindViewById<Button>(Resource.Id.OkButton);
            Button btn_cancel = customView.FindViewById<Button>(Resource.Id.CancelButton);
            TextView tClientTitle = customView.FindViewById<TextView>(Resource.Id.general_settings_title);
            TextView tv_cf = customView.FindViewById<TextView>(Resource.Id.tv_cf);
            tClientTitle.Text = "Delete Info";
            tv_cf.Text = "Do you want to delete ?";
            builder.SetView(customView);
            Android.App.AlertDialog alertDialog = builder.Create();
            alertDialog.Show();

            btn_sure.Click += (a, c) =>
            {
                alertDialog.Dismiss();
                bool IsUpdate = true;
                BO.Result_BO rb = new BO.Result_BO();
                BO.Collection_BO info = new BO.Collection_BO();
                info = Get_Collection_Object();
                // Operation 3 replaces the 1 or 2 set by Get_Collection_Object; the reference
                // number read from tv_ref_no names the record.
                info._op = 3;
                if (info._amt == 0)
                {
                    rb._Message = "Please enter amount.";
                    IsUpdate = false;
                }
                // Delete checks amount and an empty customer only; the collection mode is not
                // checked here.
                if (info._cid == "")
                {
                    rb._Message = "please select customer.";
                    IsUpdate = false;
                }

                if (IsUpdate == true)
                {
                    rb = (new LT_WebService_Access()).Set_Collection_Customer(info);
                    if (rb._Result == true)
                    {
                        new MyMessageForm().Succesfull_Message(this, rb._Message);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, rb._Message);
                    }
                }
                else
                {
                    Toast.MakeText(this, rb._Message, ToastLength.Long).Show();
                }
            };

            btn_cancel.Click += (a, c) =>
            {
                alertDialog.Dismiss();
            };
        }

        private void Btn_Collected_Click(object sender, EventArgs e)
        {
            var builder = new Android.App.AlertDialog.Builder(this);
            View customView = LayoutInflater.Inflate(Resource.Layout.refresh, null);
            Button btn_sure = customView.FindViewById<Button>(Resource.Id.OkButton);
            Button btn_cancel = customView.FindViewById<Button>(Resource.Id.CancelButton);
            TextView tClientTitle = customView.FindViewById<TextView>(Resource.Id.general_settings_title);
            TextView tv_cf = customView.FindViewById<TextView>(Resource.Id.tv_cf);
            tClientTitle.Text = "Info";
            tv_cf.Text = "Do you want to verify this collection ?";
            builder.SetView(customView);
            Android.App.AlertDialog alertDialog = builder.Create();
            alertDialog.Show();

            btn_sure.Click += (a, c) =>
            {
                alertDialog.Dismiss();
                bool IsUpdate = true;
                BO.Result_BO rb = new BO.Result_BO();
                BO.Collection_BO info = new BO.Collection_BO();
                info = Get_Collection_Object();
                // Operation 4 marks the loaded collection as verified.
                info._op = 4;
                if (info._amt == 0)
                {
                    rb._Message = "Please enter amount.";
                    IsUpdate = false;
                }
                if (info._cid == "")
                {
                    rb._Message = "please select customer.";
                    IsUpdate = false;
                }

                if (IsUpdate == true)
                {
                    rb = (new LT_WebService_Access()).Set_Collection_Customer(info);
                    if (rb._Result == true)
                    {
                        new MyMessageForm().Succesfull_Message(this, rb._Message);

                        try
                        {
                            Intent intent_ini = new Intent(this, typeof(OR_Collection_Verify_Activity));
                            // On success the screen returns Result.Ok to whichever activity
                            // started it and closes, so the caller can refresh.
                            SetResult(Result.Ok, intent_ini);
                            Finish();
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, rb._Message);
                    }
                }
                else
                {
                    Toast.MakeText(this, rb._Message, ToastLength.Long).Show();
                }
            };

            btn_cancel.Click += (a, c) =>
            {
                alertDialog.Dismiss();
            };
        }

        private void Btn_Decline_Click(object sender, EventArgs e)
        {
            var builder = new Android.App.AlertDialog.Builder(this);
            View customView = LayoutInflater.Inflate(Resource.Layout.refresh, null);
            Button btn_sure = customView.FindViewById<Button>(Resource.Id.OkButton);
            Button btn_cancel = customView.FindViewById<Button>(Resource.Id.CancelButton);
            TextView tClientTitle = customView.FindViewById<TextView>(Resource.Id.general_settings_title);
            TextView tv_cf = customView.FindViewById<TextView>(Resource.Id.tv_cf);
            tClientTitle.Text = "Info";
            tv_cf.Text = "Do you want to decline this collection ?";
            builder.SetView(customView);
            Android.App.AlertDialog alertDialog = builder.Create();
            alertDialog.Show();

            btn_sure.Click += (a, c) =>
            {
                alertDialog.Dismiss();
                bool IsUpdate = true;
                BO.Result_BO rb = new BO.Result_BO();
                BO.Collection_BO info = new BO.Collection_BO();
                info = Get_Collection_Object();
                // Operation 5 declines the loaded collection; the success path then closes the
                // screen like verify.
                info._op = 5;
                if (info._amt == 0)
                {
                    rb._Message = "Please enter amount.";
                    IsUpdate = false;
                }
                if (info._cid == "")
                {
                    rb._Message = "please select customer.";
                    IsUpdate = false;
                }

                if (IsUpdate == true)
                {
                    rb = (new LT_WebService_Access()).Set_Collection_Customer(info);
                    if (rb._Result == true)
                    {
                        new MyMessageForm().Succesfull_Message(this, rb._Message);

                        try
                        {
                            Intent intent_ini = new Intent(this, typeof(OR_Collection_Verify_Activity));
                            SetResult(Result.Ok, intent_ini);
                            Finish();
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, rb._Message);
                    }
                }
                else
                {
                    Toast.MakeText(this, rb._Message, ToastLength.Long).Show();
                }
            };

            btn_cancel.Click += (a, c) =>
            {
                alertDialog.Dismiss();
            };
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 3 && resultCode == Android.App.Result.Ok)
            {
                // The search screen returns the chosen collection's reference in the "ref_no"
                // extra.
                string refno = data.GetStringExtra("ref_no");
                Populate_Collection_Info(refno);
            }
        }

        public override void OnBackPressed()
        {
            // Only entry mode asks for confirmation; verify mode ("2") goes back at once.
            if (_from_option != "2")
            {
                var builder = new Android.App.AlertDialog.Builder(this);
                View customView = LayoutInflater.Inflate(Resource.Layout.refresh, null);
                Button btn_sure = customView.FindViewById<Button>(Resource.Id.OkButton);
                Button btn_cancel = customView.FindViewById<Button>(Resource.Id.CancelButton);
                TextView tClientTitle = customView.FindViewById<TextView>(Resource.Id.general_settings_title);
                TextView tv_cf = customView.FindViewById<TextView>(Resource.Id.tv_cf);
                tClientTitle.Text = "Back Info";
                tv_cf.Text = "Do you want to back?";
                builder.SetView(customView);
                Android.App.AlertDialog alertDialog = builder.Create();
                alertDialog.Show();

                btn_sure.Click += (a, c) =>
                {
                    alertDialog.Dismiss();
                    // base.OnBackPressed runs the Activity's own back handling, not this override,
                    // so confirming does not reopen the dialog.
                    base.OnBackPressed();
                };

                btn_cancel.Click += (a, c) =>
                {
                    alertDialog.Dismiss();
                };
            }else
            {
                base.OnBackPressed();
            }

        }

        /// <summary>
        /// Fetches one collection by reference number with operation 1 and fills every field from
        /// it. It then sets the buttons by the record's status and by the screen mode.
        /// </summary>
        void Populate_Collection_Info(string ref_no)
        {
            BO.Collection_BO info = new BO.Collection_BO();
            info._c_code = _me._cc;
            info._entry_by = _me._uid;
            info._ref_no = ref_no;
            info._fr_date = "";
            info._to_date = "";
            info._cid = "";
            info._l_id = "";
            info._cm_id = "";
            info._c_type = "";
            info._l_id = "";
            info._op = 1;
            // The reference is shown before the lookup, so it stays on screen even when nothing is
            // found.
            tv_ref_no.Text = info._ref_no;

            BO.Collection_BO info_view = new BO.Collection_BO();
            info_view = (new LT_WebService_Access()).Get_Collection_Customer_Single(info);
            // An empty reference in the reply means no collection matched, and the form is left as
            // it was.
            if(info_view._ref_no == "")
            {
                new MyMessageForm().Information_Message(this, "No collection found.");
                return;
            }

            try
            {
                // Spinners are set by finding the record's code in the parallel list; a code with
                // no match leaves the current pick unchanged.
                for (int i = 0; i < list_branch.Count; i++)
                {
                    if (info_view._l_id.Equals(list_branch[i]._Code))
                    {
                        // SetSelection raises ItemSelected afterwards; it leaves the customers and
                        // their pick alone, as the Load_Customer below has loaded that branch.
                        spinner_branch.SetSelection(i);
                        break;
                    }
                }
            }
            catch { }


            // Loaded here directly, not through the branch ItemSelected event, so list_customer
            // already holds this branch's customers when the customer code is matched below.
            Load_Customer(info_view._l_id);
            try
            {
                for (int i = 0; i < list_customer.Count; i++)
                {
                    if (info_view._cid.Equals(list_customer[i]._Code))
                    {
                        spinner_dealer.SetSelection(i);
                        break;
                    }
                }
            }
            catch { }

            try
            {
                for (int i = 0; i < list_collection_mode.Count; i++)
                {
                    if (info_view._cm_id.Equals(list_collection_mode[i]._Code))
                    {
                        spinner_paymode.SetSelection(i);
                        break;
                    }
                }
            }
            catch { }

            et_remark.Text = info_view._rmk;
            tv_fr_date.Text = info_view._date;
            et_receipt.Text = info_view._receipt;
            // Assigning the amount raises TextChanged, which reformats it with group separators.
            et_amount.Text = info_view._amt.ToString();

            btn_undo.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            // A status id of "2" hides Send and Delete, so the loaded collection can still be
            // viewed and cleared but not resent or deleted.
            if(info_view._cs_id == "2")
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
            }

            // Verify mode hides every edit action, disables all inputs and leaves only Decline and
            // Approve.
            if (_from_option == "2")
            {
                btn_search.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Gone;
                btn_decline.Visibility = ViewStates.Visible;
                btn_approve.Visibility = ViewStates.Visible;
                tv_fr_date.Enabled = false;
                spinner_branch.Enabled = false;
                spinner_dealer.Enabled = false;
                spinner_paymode.Enabled = false;
                et_amount.Enabled = false;
                et_receipt.Enabled = false;
                et_remark.Enabled = false;
            }

        }

        /// <summary>
        /// Resets the screen to new-entry mode: Undo, Delete, Decline and Approve hidden, Search
        /// and Send shown. It clears the reference, remark and receipt but leaves the amount, date
        /// and spinners.
        /// </summary>
        void Clear_View()
        {
            try
            {
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_search.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                btn_decline.Visibility = ViewStates.Gone;
                btn_approve.Visibility = ViewStates.Gone;

                tv_ref_no.Text = "";
                et_remark.Text = "";
                et_receipt.Text = "";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gathers the form into a Collection_BO for Send, Delete, Verify and Decline, which may
        /// change _op afterwards.
        /// </summary>
        BO.Collection_BO Get_Collection_Object()
        {
            BO.Collection_BO info = new BO.Collection_BO(); 
            info._ref_no = tv_ref_no.Text;
            // The shown date must parse with DateTime.Parse; it is re-written as yyyy-MM-dd for
            // the request.
            info._date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            // Indexes the lists by spinner position, so each list must be in the same order as its
            // adapter. An empty customer list gives no customer code, which the callers refuse.
            info._cid = spinner_dealer.SelectedItemPosition < 0 ? "" : list_customer[spinner_dealer.SelectedItemPosition]._Code;
            // Needs a selected collection mode: the position indexes list_collection_mode
            // directly.
            info._cm_id = list_collection_mode[spinner_paymode.SelectedItemPosition]._Code;
            // The amount text may hold group separators added by Et_amount_TextChanged, for
            // example "12,345".
            info._amt = new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text.ToString());
            info._rmk = et_remark.Text.ToString().Trim();
            info._receipt = et_receipt.Text.ToString().Trim();

            info._c_code = _me._cc;
            info._entry_by = _me._uid;
            // Operation 1 creates a new collection; 2 updates the one whose reference number is
            // shown.
            info._op = ((tv_ref_no.Text == "") ? 1 : 2);
            return info;
        }

        private void spinner_branch_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Reloads customers only when the branch actually differs from the one loaded. An
            // ItemSelected for the already-loaded branch, such as the one after
            // Populate_Collection_Info's SetSelection, keeps the current customer list and pick.
            if (list_branch[e.Position]._Code != _branch_id) Load_Customer(list_branch[e.Position]._Code);
        }

        /// <summary>
        /// Fetches the active customers of a branch and refills the customer spinner. It records
        /// the branch in _branch_id only after both steps succeed.
        /// </summary>
        void Load_Customer(string branch_id)
        {
            try
            {
                list_customer = (new MyCommon_BLL()).Get_Customer_Under_Location_Active(branch_id);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_customer);
                // If the fetch or fill throws, _branch_id keeps the previous branch, so a later
                // selection of this branch will try again.
                _branch_id = branch_id;
            }
            catch (Exception) { }
        }
    }
}

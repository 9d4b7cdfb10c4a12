/*
 * Edits one task assignment (a date, a message and a set of assigned users) that is sent to or
 * deleted through a web service. Assigned users live in the shared
 * MyStatic_Class._lt_user_basic_all list, loaded in Initial_View, where each user's _ha flag marks
 * membership. The user picker (request code 1), the edit search (request code 2), the row remove
 * buttons and Get_Xml_String all read or change those flags. Three layouts drive the screen:
 * Initialize_Button for browsing, Initialize_For_Button_New for a new entry and
 * Initialize_For_Edit after a task is picked, each clearing the form. Sending and deleting go
 * through Set_Task_Ins_Upd_Del, which validates first and returns to browse layout on success.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Java.Text;
using Android.Views.InputMethods;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Task_Assign_Activity : Activity ,DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Rebuilt each time the assigned-user list is populated; its row remove buttons are wired
        /// in Populate_Listview.
        /// </summary>
        private LT_Adapter_User_Task_Assign adapter_listview;
        private EditText et_task;

        private TextView tv_date;
        /// <summary>
        /// Shows the reference number of a loaded task; when empty, Send passes option 1, otherwise
        /// option 2.
        /// </summary>
        private TextView tv_unique_id;
        private TextView tv_total;

        private Button btn_new;
        private Button btn_edit;
        private Button btn_send;
        private Button btn_delete;
        private Button btn_undo;
        private Button btn_add;

        private ListView lv_user;
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Kept in a field so the fragment created in ShowDatePickerDialog stays referenced while
        /// shown.
        /// </summary>
        private DatePickerFragment dialog;

        /// <summary>
        /// Set from the "option" extra returned by the user picker or the edit search;
        /// Populate_Listview works from its own parameter.
        /// </summary>
        private int _option;
        /// <summary>
        /// Reference number returned by the edit search; it goes into the request that loads that
        /// task's rows.
        /// </summary>
        private string _ref_no="";

        //========== ENTRY POINT =========================
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.task_assign);

            // FindViews runs first because HandleEvents subscribes to the views it finds and
            // Initial_View reads _me.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        

        //==========================================================
        //====================== EVENTS WORK =======================
        //==========================================================
        private void FindViews()
        {
            // The signed-in user record supplies the login date, company code and user id used
            // throughout.
            _me = new DataBase().LT_User_Own_Info_Select();
             this.FindViewById<TextView>(Resource.Id.tv_header_text).Text = "TASK ASSIGN ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.iv_user));

            tv_date = this.FindViewById<TextView>(Resource.Id.tv_date);
            et_task=this.FindViewById<EditText>(Resource.Id.et_task);
            tv_unique_id = this.FindViewById<TextView>(Resource.Id.tv_unique_id);
            tv_total = this.FindViewById<TextView>(Resource.Id.tv_total);

            lv_user = this.FindViewById<ListView>(Resource.Id.lv_user);

            btn_new=this.FindViewById<Button>(Resource.Id.btn_new);
            btn_edit=this.FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = this.FindViewById<Button>(Resource.Id.btn_save);
            btn_delete = this.FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = this.FindViewById<Button>(Resource.Id.btn_undo);
            btn_add = this.FindViewById<Button>(Resource.Id.btn_add);

            // Starts in browse layout: only New and Edit visible and the add button disabled.
            Initialize_Button();

            this.FindViewById<RelativeLayout>(Resource.Id.tr_header_footer).RequestFocus();

        }
        private void HandleEvents()
        {

            try
            {
                // Tapping the date opens a picker whose choice is written back into this text
                // view.
                tv_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_date, 1);
                };

                btn_new.Click += new EventHandler(Btn_new_Click);
                btn_edit.Click += new EventHandler(Btn_edit_Click);
                btn_send.Click += new EventHandler(Btn_send_Click);
                btn_delete.Click += new EventHandler(Btn_Delete_Click);
                btn_undo.Click += new EventHandler(Btn_Undo_Click);

                btn_add.Click += new EventHandler(Btn_add_Click);

            }
            catch (Exception ex1)
            {
            }
        }
        /// <summary>
        /// Sets the date to the login date, then loads every user the signed-in user may assign
        /// into MyStatic_Class._lt_user_basic_all. Later steps (New, Edit, Send and the list
        /// population) loop over that shared list.
        /// </summary>
        private async void Initial_View()
        {
            try
            {
                

                tv_date.Text = _me._login_date;
                BO.LT_User_Location_BO _ba_access_bo = new BO.LT_User_Location_BO();
                _ba_access_bo._c_code = _me._cc;
                _ba_access_bo._uni_id = "0";
                _ba_access_bo._user_id = _me._uid;
                _ba_access_bo._dept_uni_code = "0";
                // Fixed request values: unit and department codes "0" and operation 3, with the
                // user's company code and id.
                _ba_access_bo._op = 3;
                MyStatic_Class._lt_user_basic_all = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_ba_access_bo);
            }
            catch (Exception ex1)
            {
            }
        }
        //==================== DATE PICKER =============================
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty date field starts the picker at the current date; otherwise the shown text
            // is parsed with Convert.ToDateTime, which accepts the yyyy-MM-dd form UpdateDisplay
            // writes.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            dialog.Show(this.FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {

            // The picker's month is zero-based, so a monthOfYear of 0 becomes month 1 here.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);

        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            // Stored as yyyy-MM-dd text, the same text later sent as the task date.
            tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }
        //=============================================================

        private void Btn_send_Click(object sender, EventArgs e)
        {
            // Asks for confirmation in a custom dialog layout; the yes and no handlers are
            // attached after Show, and only the yes handler proceeds.
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View _view = LayoutInflater.Inflate(Resource.Layout.alert_dialog, null);
                Button btn_yes = _view.FindViewById<Button>(Resource.Id.btnYes);
                Button btn_no = _view.FindViewById<Button>(Resource.Id.btnNo);
                TextView tv_title = _view.FindViewById<TextView>(Resource.Id.tv_header_text);
                TextView tv_desc = _view.FindViewById<TextView>(Resource.Id.tv_desc);

                tv_title.Text = "Send Info";
                tv_desc.Text = "Do you want to send task ?";

                alert.SetView(_view);

                Android.App.AlertDialog _alert = alert.Create();
                _alert.Show();

                btn_yes.Click += delegate
                {
                    // Disabling the yes button stops a second tap from sending twice before the
                    // dialog closes.
                    btn_yes.Enabled = false;
                    _alert.Dismiss();
                    // This local _option hides the field of the same name; a non-empty reference
                    // number marks an existing task, so 2 is sent instead of 1.
                    int _option = 1;
                    if (tv_unique_id.Text.Trim() != "")
                    {
                        _option = 2;
                    }
                    Set_Task_Ins_Upd_Del(_option);
                };

                btn_no.Click += delegate
                {
                    _alert.Dismiss();
                };
            }
            catch (Exception ex1)
            {
            }
        }
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            // Same confirmation pattern as Send, but the yes handler always calls
            // Set_Task_Ins_Upd_Del with 3.
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View _view = LayoutInflater.Inflate(Resource.Layout.alert_dialog, null);
                Button btn_yes = _view.FindViewById<Button>(Resource.Id.btnYes);
                Button btn_no = _view.FindViewById<Button>(Resource.Id.btnNo);
                TextView tv_title = _view.FindViewById<TextView>(Resource.Id.tv_header_text);
                TextView tv_desc = _view.FindViewById<TextView>(Resource.Id.tv_desc);

                tv_title.Text = "Delete Info";
                tv_desc.Text = "Do you want to delete task ?";

                alert.SetView(_view);

                Android.App.AlertDialog _alert = alert.Create();
                _alert.Show();

                btn_yes.Click += delegate
                {
                    btn_yes.Enabled = false;
                    _alert.Dismiss();
                    Set_Task_Ins_Upd_Del(3);
                };

                btn_no.Click += delegate
                {
                    _alert.Dismiss();
                };
            }
            catch (Exception ex1)
            {
            }
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears every _ha flag before opening the search, so a picked task starts from no
                // assigned users; Populate_Listview(2) then flags only that task's users.
                foreach (var item in MyStatic_Class._lt_user_basic_all)
                {
                    item._ha = false;
                }
                Intent intent;
                intent = new Intent(this, typeof(ERP.LT_Task_Assign_Search_Activity));
                intent.PutExtra("option", 1);
                // Request code 2 routes the result to the edit branch of OnActivityResult.
                StartActivityForResult(intent, 2);
            }
            catch (Exception ex1)
            {
            }
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Discards the current entry by returning to browse layout, which also clears the
            // form.
            Initialize_Button();
        }
        private void Btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                // Switches to new-entry layout; any exception there is swallowed and the layout
                // may stay partly changed.
                Initialize_For_Button_New();
            }
            catch (Exception ex1)
            {
            }
        }
        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(ERP.LT_User_Search_Assign_Activity));
                // Passes option as the string "3"; request code 1 routes the picker's result to
                // Populate_Listview(1).
                intent.PutExtra("option", "3");
                StartActivityForResult(intent, 1);
            }
            catch
            { }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Prompts only when there is task text and New is hidden, that is, in new or edit
                // layout; otherwise, and on any exception, back navigation goes ahead directly.
                if (et_task.Text.Trim().Length > 0 && btn_new.Visibility == ViewStates.Gone)
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    View _view = LayoutInflater.Inflate(Resource.Layout.alert_dialog, null);
                    Button btn_yes = _view.FindViewById<Button>(Resource.Id.btnYes);
                    Button btn_no = _view.FindViewById<Button>(Resource.Id.btnNo);
                    TextView tv_title = _view.FindViewById<TextView>(Resource.Id.tv_header_text);
                    TextView tv_desc = _view.FindViewById<TextView>(Resource.Id.tv_desc);

                    tv_title.Text = "Back Info";
                    tv_desc.Text = "Your are in transaction mode. Do you want to back ?";

                    alert.SetView(_view);

                    Android.App.AlertDialog _alert = alert.Create();
                    _alert.Show();

                    btn_yes.Click += delegate
                    {
                        _alert.Dismiss();
                        // base.OnBackPressed runs only from the yes handler, so declining keeps
                        // the screen open.
                        base.OnBackPressed();
                    };

                    btn_no.Click += delegate
                    {
                        _alert.Dismiss();
                    };

                }
                else
                { 
                    base.OnBackPressed(); 
                }
            }
            catch (Exception ex1)
            {
                base.OnBackPressed();
            }
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Results other than Result.Ok are ignored for both request codes.
                if (requestCode == 1)
                {
                    if (resultCode == Result.Ok)
                    {
                        _option=data.GetIntExtra("option", 0);
                        Populate_Listview(1);
                    }
                }
                else if (requestCode == 2)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Must come before Populate_Listview(2): switching layout clears the form,
                        // so calling it afterwards would wipe the loaded task.
                        Initialize_For_Edit();

                        _ref_no = data.GetStringExtra("ref_no");
                        _option = data.GetIntExtra("option", 0);
                        Populate_Listview(2);
                    }
                }

            }
            catch (Exception ex1)
            {
            }
        }

        private string Get_Xml_String()
        {
            // Builds a one-column ("uc") table with one row per user whose _ha flag is set,
            // holding that user's _id, and turns it into XML through the shared helper. _rows is
            // the index of the next row, so three flagged users fill rows 0, 1 and 2.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("uc"));

            int _rows = 0;

            foreach (var item in MyStatic_Class._lt_user_basic_all)
            {
                if (item._ha == true)
                {
                    dt.Rows.Add();
                    dt.Rows[_rows]["uc"] = item._id;
                    _rows = _rows + 1;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }
        private async void Populate_Listview(int option)
        {
            // Option 1 shows the users flagged by the picker; option 2 fetches the rows of the
            // task with reference _ref_no and fills the form from them. Both bind the same adapter
            // type and wire the same remove handler, and neither does anything while the shared
            // user list is null.
            try
            {
                if (option == 1 && MyStatic_Class._lt_user_basic_all!=null)
                {
                    // Collected in the shared list's order, so rows appear in the order the
                    // service returned the users.
                    List<BO.LT_User_Basic_BO> _user_assigned = new List<BO.LT_User_Basic_BO>();

                    foreach (var item in MyStatic_Class._lt_user_basic_all)
                    {
                        if (item._ha == true)
                        {
                            _user_assigned.Add(item);
                        }
                    }
                    adapter_listview = new LT_Adapter_User_Task_Assign(this, Resource.Layout.lt_user_task_assign_list, _user_assigned,2);
                    lv_user.Adapter = adapter_listview;
                    // Each row's button Tag holds a user _id; removing takes that user off the
                    // list given to the adapter and clears its _ha flag, so Get_Xml_String no
                    // longer includes it.
                    adapter_listview.ItemButtonClick += delegate(object sender, EventArgs ea)
                    {
                        Button btn = sender as Button;

                        foreach (var item in MyStatic_Class._lt_user_basic_all)
                        {
                            if (item._id == btn.Tag.ToString())
                            {
                                _user_assigned.Remove(item);
                                item._ha = false;
                            }
                        }
                        adapter_listview.NotifyDataSetChanged();
                        tv_total.Text = "List of Officer, Total [" + _user_assigned.Count.ToString() + "]";


                    };

                    // Three flagged users show "List of Officer, Total [3]".
                    tv_total.Text = "List of Officer, Total [" + _user_assigned.Count.ToString() + "]";
                }

                if (option==2 && MyStatic_Class._lt_user_basic_all!=null)
                {
                    BO.LT_Report_BO _assign_search_input_bo = new BO.LT_Report_BO();
                    // Only _ref_no, the user id and the company code vary in this request; the
                    // dates and other codes are fixed values.
                    _assign_search_input_bo._from_date = "2018-01-01";
                    _assign_search_input_bo._to_date = "2018-01-01";
                    _assign_search_input_bo._dept_code = "0";
                    _assign_search_input_bo._loc_code = "0";
                    _assign_search_input_bo._sub_user_id = "0";
                    _assign_search_input_bo._user_id =_me._uid.ToString();
                    _assign_search_input_bo._cc = _me._cc.ToString();
                    _assign_search_input_bo._ref_no = _ref_no;
                    _assign_search_input_bo._option = 2;

                    List<BO.LT_Task_BO> _assigned_task_list = new List<BO.LT_Task_BO>();
                    _assigned_task_list = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_assign_search_input_bo);

                    // Nothing found leaves the form as Initialize_For_Edit cleared it and skips
                    // the list resize.
                    if (_assigned_task_list == null || _assigned_task_list.Count == 0)
                    {
                        return;
                    }

                    // Date, reference number and message are taken from the first row only.
                    tv_date.Text = string.Format((_assigned_task_list[0]._td).ToString(),"yyyy-MM-dd");
                    tv_unique_id.Text = _assigned_task_list[0]._rfn;
                    et_task.Text = _assigned_task_list[0]._tm;

                    List<BO.LT_User_Basic_BO> _user_assigned = new List<BO.LT_User_Basic_BO>();

                    // Each task row names one user in _sid; matching users in the shared list are
                    // flagged and listed, rebuilding the _ha set for this task.
                    foreach (var item in _assigned_task_list)
                    {
                        foreach (var item_1 in MyStatic_Class._lt_user_basic_all)
                        {
                            if (item._sid == item_1._id)
                            {
                                item_1._ha = true;
                                _user_assigned.Add(item_1);
                            }
                        }
                    }
                    adapter_listview = new LT_Adapter_User_Task_Assign(this, Resource.Layout.lt_user_task_assign_list, _user_assigned,2);
                    lv_user.Adapter = adapter_listview;
                    adapter_listview.ItemButtonClick += delegate(object sender, EventArgs ea)
                    {
                        Button btn = sender as Button;

                        foreach (var item in MyStatic_Class._lt_user_basic_all)
                        {
                            if (item._id == btn.Tag.ToString())
                            {
                                _user_assigned.Remove(item);
                                item._ha = false;
                            }
                        }
                        adapter_listview.NotifyDataSetChanged();
                        tv_total.Text = "List of Officer, Total [" + _user_assigned.Count.ToString() + "]";


                    };

                    tv_total.Text = "List of Officer, Total [" + _user_assigned.Count.ToString() + "]";
                }

                // Resizing uses the screen height in density-independent pixels, HeightPixels
                // divided by Density.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                lv_user.NestedScrollingEnabled = true;

            }
            catch (Exception ex1)
            {
            }
        }
        private void clear_form()
        {
            // Restores the login date and empties the task text, reference number and user list;
            // the _ha flags are not touched here.
            try
            {
                tv_date.Text = _me._login_date;
                et_task.Text = "";
                tv_unique_id.Text = "";

                lv_user.Adapter = null;

                tv_total.Text = "Total Officer : 0";
                
            }
            catch (Exception ex1)
            {
            }
        }
        private async void Set_Task_Ins_Upd_Del(int Option)
        {
            // Checks in order: connectivity, a non-empty date, and at least 4 characters of
            // trimmed task text ("abc" fails, " abcd " passes). It then builds the request from
            // the form and the flagged users and sends Option as text: 1 or 2 from Send, 3 from
            // Delete.
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                if (this.tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }

                if (et_task.Text.Trim().Length<4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter task for the officer. Length minimum 4 character.");
                    return;
                }

                BO.LT_Task_BO _task_info_bo = new BO.LT_Task_BO();
                _task_info_bo._td = tv_date.Text.Trim();
                _task_info_bo._id = _me._uid.ToString();
                _task_info_bo._cc =_me._cc.ToString();
                _task_info_bo._xml = Get_Xml_String();
                _task_info_bo._tm = et_task.Text.Trim();
                _task_info_bo._op = Option.ToString();
                _task_info_bo._rfn = this.tv_unique_id.Text.Trim();

                // A user XML equal to MyStatic_Class.Default_Xml_String is refused before any
                // service call, with a message asking for an assigned officer.
                if (_task_info_bo._xml == MyStatic_Class.Default_Xml_String)
                {
                    new MyMessageForm().Information_Message(this, "Please assign offier for this task.");
                    return;
                }

                BO.Result_BO _result_bo = new BO.Result_BO();
                _result_bo = await new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(_task_info_bo);
                // On success the layout returns to browse and the form is cleared; on failure the
                // form is kept as entered.
                if (_result_bo._Result == true)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record send Successfully.");
                    }
                    Initialize_Button();
                }
                else
                {
                    if (Option == 3)
                    {
                        // Delete failures show the service's own message; send failures show a
                        // fixed one.
                        new MyMessageForm().Information_Message(this, _result_bo._Message);
                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                    }
                }
            }
            catch (Exception ex1)
            {
            }
         }

        private void Invisible_All_Button()
        {
            // Hides every action button except Add and clears the form; each layout method calls
            // this first and then shows its own buttons.
            btn_new.Visibility = ViewStates.Gone;
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }
        private void Initialize_Button()
        {
            // Browse layout: New and Edit shown, Add disabled, and clear_form runs again after
            // Invisible_All_Button.
            Invisible_All_Button();
            btn_new.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;

            btn_add.Enabled = false;
            
            clear_form();
        }

        private void Initialize_For_Button_New()
        {
            // New-entry layout: Undo and Send shown, Add and the task text enabled, and every _ha
            // flag cleared so the new task starts with nobody assigned.
            Invisible_All_Button();
            btn_undo.Visibility= ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            btn_add.Enabled = true;
            et_task.Enabled = true;

            clear_form();

            foreach (var item in MyStatic_Class._lt_user_basic_all)
            {
                item._ha = false;
            }
        }
        private void Initialize_For_Edit()
        {
            // Edit layout: Undo, Edit, Delete and Send shown; btn_add.Enabled is left as it was.
            Invisible_All_Button();
            btn_undo.Visibility= ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
    }
}

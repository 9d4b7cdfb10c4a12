/*
 * Lets the user write a feedback message, send it to support, and reopen, resend or delete a
 * message sent earlier. _me comes from the local database and supplies the user and company fields
 * for every request. Edit opens the search screen with request code 1. OnActivityResult takes the
 * chosen record from a JSON extra, fills the form with it and sets which buttons show. Send and
 * Delete ask for confirmation first, then call Set_Support_Ins_Upd_Del with operation 1 or 2 for a
 * send and 3 for a delete. Initialize_Button returns the screen to its starting state: Edit and
 * Send visible and an empty form.
 */
using Android.App;
using Android.OS;
using BO;
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "",
  ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Support_Send_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the record from the local database. Its _uid and _cc go into
        /// every support request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        EditText et_task;
        TextView tv_unique_id;
        Button btn_edit, btn_send, btn_delete, btn_undo;
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Support_Info);          

            // FindViews assigns the button fields, so HandleEvents must run after it.
            FindViews();
            HandleEvents();

            Initial_View();
        }

        #region Find layout activity and populate
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            // Update screen title
            FindViewById<TextView>(Resource.Id.ltTitle).Text = "FEEDBACK";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgcomlogo));

            et_task = FindViewById<EditText>(Resource.Id.et_task);

            tv_unique_id = FindViewById<TextView>(Resource.Id.tv_unique_id);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            
            // Starts with Edit and Send showing, Undo and Delete hidden, and an empty form.
            Initialize_Button();

            // Puts focus on the root layout instead of the first editable field.
            FindViewById<RelativeLayout>(Resource.Id.rlMainPage).RequestFocus();
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
        }

        /// <summary>
        /// Initial Views
        /// </summary>
        private async void Initial_View()
        {
        }
        #endregion

        #region Button event
        /// <summary>
        /// Send to support
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Each tap builds a new dialog from the shared yes/no layout, so the handlers
                // below belong to this dialog's buttons only.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);

                View view = LayoutInflater.Inflate(Resource.Layout.yes_no_warn_layout, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.no);
                TextView _tv_header_1s = view.FindViewById<TextView>(Resource.Id.tvHeaderName);
                TextView _tv_header_2s = view.FindViewById<TextView>(Resource.Id.tvmessage);
                _tv_header_1s.Text = "Send Info";
                _tv_header_2s.Text = "Do you want to send for support ?";

                builder.SetView(view);
                AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    // The Yes button is disabled before dismissing, so a second quick tap cannot
                    // send the same message twice.
                    btn_yes.Enabled = false;
                    ad.Dismiss();

                    // Operation 1 is used when no reference number is shown. When a record was
                    // loaded through Edit, tv_unique_id holds its reference and the operation
                    // becomes 2. A value of spaces only trims to "" and stays 1.
                    int _operation = 1;

                    // Update blank check
                    if (tv_unique_id.Text.Trim() != "")
                    {
                        _operation = 2;
                    }

                    Set_Support_Ins_Upd_Del(_operation);

                };
                btn_no.Click += (a, c) =>
                {

                    ad.Dismiss();

                };
            }
            catch (Exception ex1)
            {
            }
        }

        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                // Same confirmation pattern as sending.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);

                View view = LayoutInflater.Inflate(Resource.Layout.yes_no_warn_layout, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.no);
                TextView _tv_header_1s = view.FindViewById<TextView>(Resource.Id.tvHeaderName);
                TextView _tv_header_2s = view.FindViewById<TextView>(Resource.Id.tvmessage);
                _tv_header_1s.Text = "Delete Info";
                _tv_header_2s.Text = "Do you want to delete task ?";

                builder.SetView(view);
                AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();

                    // The delete request carries whatever reference number tv_unique_id holds at
                    // that moment.
                    Set_Support_Ins_Upd_Del(3);

                };
                btn_no.Click += (a, c) =>
                {

                    ad.Dismiss();

                };
            }
            catch (Exception ex1)
            {
            }
        }

        private void Btn_Approve_Click(object sender, EventArgs e)
        {
            Set_Support_Ins_Upd_Del(4);
        }

        /// <summary>
        /// Edit Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            // Opening search activity
            Intent intent = new Intent(this, typeof(LT_Support_Send_Search_Activity));
            // The search screen reads "option" with a default of 1.
            intent.PutExtra("option", 1);
            // Request code 1 must match the check in OnActivityResult, or the chosen record is
            // ignored.
            StartActivityForResult(intent, 1);
        }

        /// <summary>
        /// Undo Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo discards a loaded or typed message and restores the starting buttons.
            Initialize_Button();
        }

        /// <summary>
        /// Back Press
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                // A confirmation is needed only when the message contains text other than
                // whitespace. Otherwise the screen closes at once.
                if (et_task.Text.Trim().Length > 0)
                {

                    AlertDialog.Builder builder = new AlertDialog.Builder(this);

                    View view = LayoutInflater.Inflate(Resource.Layout.yes_no_warn_layout, null);
                    Button btn_yes = view.FindViewById<Button>(Resource.Id.yes);
                    Button btn_no = view.FindViewById<Button>(Resource.Id.no);
                    TextView _tv_header_1 = view.FindViewById<TextView>(Resource.Id.tvHeaderName);
                    TextView _tv_header_2 = view.FindViewById<TextView>(Resource.Id.tvmessage);
                    _tv_header_1.Text = "Back Info";
                    _tv_header_2.Text = "Your are in transaction mode. Do you want to back ?";

                    builder.SetView(view);
                    AlertDialog ad = builder.Create();
                    ad.Show();

                    btn_yes.Click += (a, c) =>
                    {
                        ad.Dismiss();
                        // Calling base.OnBackPressed skips this override, so confirming does not
                        // reopen the dialog.
                        base.OnBackPressed();
                    };
                    btn_no.Click += (a, c) =>
                    {

                        ad.Dismiss();

                    };
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex1)
            {
                // If building the dialog throws, the screen falls back to the default back
                // behaviour.
                base.OnBackPressed();
            }
        }
        #endregion        

        /// <summary>
        /// Popup result send back
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // For Set User
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    // Initialize_Button clears the form, so it must run before the fields are
                    // filled. Running it afterwards would wipe the loaded record.
                    Initialize_Button();

                    // This JSON comes from the search activity, which serializes the tapped
                    // LT_Support_BO under the same key.
                    string jsonData = data.GetStringExtra("LT_Support_BO");

                    LT_Support_BO bo = JsonConvert.DeserializeObject<LT_Support_BO>(jsonData);

                    tv_unique_id.Text = bo._rfn;
                    et_task.Text = bo._sm;

                    // Send to support
                    if (bo._fm.Trim() != "")
                    {
                        // When _fm is non-blank the record can no longer be sent or deleted, so
                        // only Edit and Undo remain.
                        btn_delete.Visibility = Android.Views.ViewStates.Gone;
                        btn_send.Visibility = Android.Views.ViewStates.Gone;
                    }
                    else
                    {
                        btn_delete.Visibility = Android.Views.ViewStates.Visible;
                        btn_send.Visibility = Android.Views.ViewStates.Visible;
                    }
                    // Undo shows for every loaded record and lets the user return to a blank form.
                    btn_undo.Visibility = Android.Views.ViewStates.Visible;
                }
            }
            catch (Exception ex1)
            {
            }
        }

        #region Common Function
        //---------------------
        // All Common function
        //---------------------

        /// <summary>
        /// Clear form
        /// </summary>
        private void clear_form()
        {
            try
            {
                // Clears the message and reference number. An empty reference makes the next send
                // use operation 1.
                et_task.Text = "";
                tv_unique_id.Text = "";

                et_task.Enabled = true;
            }
            catch (Exception ex1)
            {
            }
        }

        #endregion

        #region Buuton Function

        /// <summary>
        /// Runs the insert, update and delete requests. It checks for a connection, rejects a blank
        /// message, builds the request from _me and the form, awaits the web service, and reports
        /// the result. The method is async void, so a caller cannot wait for it.
        /// </summary>
        private async void Set_Support_Ins_Upd_Del(int Option)
        {
            try
            {
                // Check internet connection
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                // A delete request also needs a non-blank message.
                if (et_task.Text.Trim().Length == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter feedback message.");
                    return;
                }

                LT_Support_BO _bo = new LT_Support_BO();

                // The user and company codes come from the local record loaded at start-up, not
                // from the form.
                _bo._uid = _me._uid.ToString();
                _bo._cc = _me._cc.ToString();
                _bo._sm = et_task.Text.Trim();
                _bo._op = Option.ToString();
                // For a new message the reference number is empty. For a loaded record it
                // identifies the record to update or delete.
                _bo._rfn = tv_unique_id.Text.Trim();

                // Service call
                Result_BO _rs = new Result_BO();
                _rs = await new LT_WebService_Access().Set_LT_Support_Ins_Upd_Del(_bo);


                // On success the form is reset, so a loaded record is cleared after it is resent
                // or deleted.
                if (_rs._Result == true)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record Send Successfully.");
                    }
                    Initialize_Button();

                }
                else
                {
                    // A failed delete shows the server's own message. A failed send shows only a
                    // fixed text.
                    if (Option == 3)
                    {
                        new MyMessageForm().Information_Message(this, _rs._Message);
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

        #endregion

        #region Initialize local variable

        //---------------
        // Field reset
        //---------------
        private void Invisible_All_Button()
        {
            // Hides every action button and clears the form. The callers then show the buttons
            // their state needs.
            btn_undo.Visibility = Android.Views.ViewStates.Gone;
            btn_delete.Visibility = Android.Views.ViewStates.Gone;
            btn_send.Visibility = Android.Views.ViewStates.Gone;
            btn_edit.Visibility = Android.Views.ViewStates.Gone;

            clear_form();
        }

        /// <summary>
        /// Initialize button
        /// </summary>
        private void Initialize_Button()
        {
            // Invisible_All_Button already calls clear_form, so the form is cleared twice here.
            Invisible_All_Button();

            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;

            clear_form();
        }

        /// <summary>
        /// Initialize for new
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;

            et_task.Enabled = true;

            clear_form();
        }

        /// <summary>
        /// Initialize for edit
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();

            btn_undo.Visibility = Android.Views.ViewStates.Visible;
            btn_edit.Visibility = Android.Views.ViewStates.Visible;
            btn_delete.Visibility = Android.Views.ViewStates.Visible;
            btn_send.Visibility = Android.Views.ViewStates.Visible;

        }

        #endregion
    }
}

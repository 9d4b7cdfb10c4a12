/*
 * Shows one task passed in as JSON and lets the user send feedback on it to a web service.
 * OnCreate fills the form from the deserialized task. The send button asks for confirmation and
 * then calls Set_Task_Ins_Upd_Del, which checks connectivity, the date and the feedback length
 * before posting. Pressing back also asks for confirmation before leaving. The task reference
 * shown on screen is what ties the posted feedback to the task.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BO;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Task_Feedback_Activity : Activity
    {
        Android.Gms.Ads.AdView adView;
       
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private LT_Adapter_User_Task_Assign adapter_listview;
        /// <summary>
        /// Task received from the starting activity; only Initial_View reads it, to fill the form.
        /// </summary>
        private LT_Task_BO _tbo = new LT_Task_BO();

        private EditText et_task;
        private TextView tv_date,tv_unique_id;
        private EditText et_feedback;

        private Button btn_send;

        private string _ref_no = "";


        int _option=0;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Task_Feedback_Activity_Layout);
            FindViews();

            HandleEvents();

            // Must run before Initial_View, which reads _tbo. The extra is a JSON string under
            // this key, such as the one the feedback search screen sends.
            _tbo = JsonConvert.DeserializeObject<LT_Task_BO>(Intent.GetStringExtra("LT_Task_BO"));

            Initial_View();
        }

        #region [ Native Function ]
        private void FindViews()
        {
            // Signed-in user's record; its _uid and _cc go into every feedback post.
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv_header_title = FindViewById<TextView>(Resource.Id.MainLayout_tv_header_title);
            tv_header_title.Text = "TASK FEEDBACK ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.LY_tv_user_photo));

            tv_date = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Activity_tv_date);
            et_task = FindViewById<EditText>(Resource.Id.LT_Task_Feedback_Activity_tv_task);
            tv_unique_id = FindViewById<TextView>(Resource.Id.LT_Task_Feedback_Activity_tv_unique_id);
            et_feedback = FindViewById<EditText>(Resource.Id.LT_Task_Feedback_Activity_et_feedback);

            btn_send = FindViewById<Button>(Resource.Id.LT_Task_Feedback_Activity_btn_send);

            btn_send.Visibility = ViewStates.Visible;

            #region [ Main Layout Focus Set / Get Lost Focus ]
            RelativeLayout rout_main = (RelativeLayout)FindViewById(Resource.Id.LT_Task_Feedback_Activity_rout_main);
            rout_main.RequestFocus();
            #endregion
        }

        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }

        private void Initial_View()
        {
            // The date is display-only, yet Set_Task_Ins_Upd_Del still requires it to be
            // non-empty.
            tv_date.Enabled = false;
            tv_unique_id.Text = _tbo._rfn;
            tv_date.Text = _tbo._td;
            et_task.Text = _tbo._tm;
            // Any feedback already stored on the task is shown, so it can be edited and sent
            // again.
            et_feedback.Text = _tbo._fm;
        }

        #region [ Alert Dialog ]

        #region [ Send Letter ]
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // The Yes and No handlers are attached after Show, which works because clicks
                // arrive later on the UI thread.
                Android.App.AlertDialog.Builder _dialog = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Dialog_YesNo_Layout, null);

                Button btn_yes = view.FindViewById<Button>(Resource.Id.regDialog_btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.regDialog_btn_No);
                TextView _header = view.FindViewById<TextView>(Resource.Id.regDialog_tv_header);
                TextView _message = view.FindViewById<TextView>(Resource.Id.regDialog_tv_Message);

                _header.Text = "Send Info";
                _message.Text = "Do you want to send feedback of task ?";

                _dialog.SetView(view);
                Android.App.AlertDialog ad = _dialog.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    // Disabling Yes at once stops a quick second tap from posting the feedback
                    // twice before the dialog closes.
                    btn_yes.Enabled = false;
                    ad.Dismiss();

                    int _op = 1;

                    // A non-empty reference picks 2, otherwise 1. Set_Task_Ins_Upd_Del treats 1
                    // and 2 alike, since it only tests for 3.
                    if (tv_unique_id.Text.Trim() != "")
                    {
                        _op = 2;
                    }

                    Set_Task_Ins_Upd_Del(_op);
                };

                btn_no.Click += (server, evet) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region [ Back Key Press ]
        /// <summary>
        /// Every back press shows the confirmation. Only Yes calls the base handler, which finishes
        /// the activity.
        /// </summary>
        override public void OnBackPressed()
        {
            try
            {
                Android.App.AlertDialog.Builder _dialog = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Dialog_YesNo_Layout, null);

                Button btn_yes = view.FindViewById<Button>(Resource.Id.regDialog_btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.regDialog_btn_No);
                TextView _header = view.FindViewById<TextView>(Resource.Id.regDialog_tv_header);
                TextView _message = view.FindViewById<TextView>(Resource.Id.regDialog_tv_Message);

                _header.Text = "Back Info";
                _message.Text = "Your are in transaction mode. Do you want to back ?";

                _dialog.SetView(view);
                Android.App.AlertDialog ad = _dialog.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    base.OnBackPressed();
                };

                btn_no.Click += (server, evet) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #endregion

        #region [ Clear Form ]
        /// <summary>
        /// Empties the four form fields, and any exception is swallowed.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_date.Text = "";
                et_task.Text = "";
                tv_unique_id.Text = "";
                et_feedback.Text = "";
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #endregion

        #region [ Webservice Access Function ]
        private async void Set_Task_Ins_Upd_Del(int Option)
        {
            try
            {
                // The checks run in order, and each one stops the send with a message:
                // connectivity, then a non-empty date, then feedback of at least 2 characters
                // after trimming, so " a " (length 1) is rejected.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }

                if (et_feedback.Text.Trim().Length < 2)
                {
                    new MyMessageForm().Information_Message(this, "Please enter feedback of task. Length minimum 2 character.");
                    return;
                }

                // A fresh object shadows the _tbo field, so only the fields set below are posted.
                // The task text and date shown on screen are not sent.
                LT_Task_BO _tbo = new LT_Task_BO();

                _tbo._id =_me._uid.ToString();
                _tbo._cc =_me._cc.ToString();
                _tbo._fm = et_feedback.Text.Trim();
                // The operation code is always "2" here, whatever the Option argument is.
                _tbo._op = "2";
                // The reference comes from the on-screen field, which Initial_View filled from the
                // received task.
                _tbo._rfn = tv_unique_id.Text.Trim();

                Result_BO _result = new Result_BO();
                _result = await new LT_WebService_Access().Set_LT_Task_Feedback_Ins_Upd_Del(_tbo);

                // Option 3 reports a delete and, on failure, shows the service's own message. Any
                // other option gets fixed send texts, so a failed send never shows the service's
                // message.
                if (_result._Result == true)
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record deleted Successfully.");
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Record Send Successfully.");
                    }
                }
                else
                {
                    if (Option == 3)
                    {
                        new MyMessageForm().Information_Message(this, _result._Message);
                    }
                    else
                    {
                        new MyMessageForm().Information_Message(this, "Record Send Failure.");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}

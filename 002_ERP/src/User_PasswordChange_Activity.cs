/*
 * Password change screen: it prefills the user id and current password from the stored user and
 * checks the inputs locally. On a worker thread it confirms the current credentials with
 * Get_LT_Valid_User, sends the new password with Set_User_Password, and writes the server's user
 * object back to the local table. Success ends by opening the login screen, which reads that table
 * again. Messages from the worker go through RunOnUiThread.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using BO;
using Plugin.Geolocator;
using Android.Content;
using Android.Provider;
using System.Collections.Generic;
using Android.Net;
using Android.Runtime;
using System.Threading;
using Android.Views;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "Password Change", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class User_PasswordChange_Activity : Activity
    {
        Button btn_pwd_change;
        EditText et_username,et_cur_password, et_new_password, et_con_password;
        Android.OS.Handler handler = new Android.OS.Handler();
        int progressBarStatus = 0;
        string user_id = "";
        DataBase db = new DataBase();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.changePasswordLayout);
            FindViews();
            try
            {
                // The table is created first so the select below does not run against a missing
                // table on a fresh install. The stored _uid is used here, where the login screen
                // prefills _name.
                db.LT_User_Access_BO_CreateTable();
                List<LT_User_Access_BO> _user_list = new List<LT_User_Access_BO>();
                _user_list = db.LT_User_Access_BO_Select();
                if (_user_list.Count > 0)
                {
                    et_username.Text = _user_list[0]._uid.ToString();
                    et_cur_password.Text = _user_list[0]._pwd.ToString();
                }
                user_id = et_username.Text.Trim();
            }
            catch (Exception ex)
            { }
        }
        void FindViews()
        {
            TextView texttilte = FindViewById<TextView>(Resource.Id.tv_title);
            texttilte.Text = "CHANGE PASSWORD";
            ImageView imageview = FindViewById<ImageView>(Resource.Id.img_usr_img);
            MyCommon_BLL _cbl = new MyCommon_BLL();
            // Shows the stored login user's image in the header.
            _cbl.Set_Login_User_Image(imageview);
            et_username = FindViewById<EditText>(Resource.Id.etuserName);
            et_cur_password = FindViewById<EditText>(Resource.Id.etcurPassword);
            et_new_password = FindViewById<EditText>(Resource.Id.etnewPassword);
            et_con_password = FindViewById<EditText>(Resource.Id.etConfPassword);
            btn_pwd_change = FindViewById<Button>(Resource.Id.btn_pwd_change);

            btn_pwd_change.Click += btn_pwd_change_Click;
        }
        private void HandleEvents()
        {
           
        }

        /// <summary>
        /// Connectivity is checked before any field. The length rule counts trimmed characters of
        /// any kind. Example: " 12345 " trims to 5 and is rejected.
        /// </summary>
        void btn_pwd_change_Click(object sender, EventArgs e)
        {
            MyCommon_BLL _cbll = new MyCommon_BLL();
            bool isCon = _cbll.isInternetAviable(this);
            if (isCon == false)
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                return;
            }
            if (et_username.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter user name.");
                return;
            }
            if (et_cur_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter current password.");
                return;
            }
            if (et_new_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter new password.");
                return;
            }
            if (et_new_password.Text.Trim().Length < 6)
            {
                new MyMessageForm().Information_Message(this, "Please enter minimum 6 digit password.");
                return;
            }
            if (et_con_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter confirm password.");
                return;
            }
            if (et_new_password.Text.Trim() != et_con_password.Text.Trim())
            {
                new MyMessageForm().Information_Message(this, "New password and confirm password are not same.");
                return;
            }
            LT_User_Access_BO _uabo = new LT_User_Access_BO();
            // Op 1 here, where sign-in and location update send op 2. Only the user id and current
            // password are sent for this check.
            _uabo._op = 1;
            _uabo._uid = et_username.Text.Trim();            
            _uabo._pwd = et_cur_password.Text.Trim();
            Android.App.ProgressDialog prodialog = _cbll.Get_ProgressDialog(this, "Please wait");
            try
            {
                prodialog.Show();
                new Thread(new ThreadStart(async () =>
                { 
                    BO.LT_User_Access_BO ubo = new BO.LT_User_Access_BO();

                    ubo = new LT_WebService_Access().Get_LT_Valid_User(_uabo);

                    // "0" or null means the current password was not accepted. The server's
                    // message is shown and nothing is changed.
                    if (ubo._isvalid_user == "0" || ubo._isvalid_user == null)
                    {
                        RunOnUiThread(() => { new MyMessageForm().Information_Message(this, ubo._message); });
                        prodialog.Dismiss();
                        return;
                    }
                    // The new password goes on the object the server returned. That same object is
                    // sent and then stored, so the local row ends up holding the new password.
                    ubo._pwd = et_new_password.Text.Trim();
                    Result_BO rbo = new Result_BO();
                    rbo = new LT_WebService_Access().Set_User_Password(ubo);

                    if (rbo._Result == false)
                    {
                        RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Failure."); });
                        prodialog.Dismiss();
                        return;
                    }
                    try
                    {
                        // Inserts when the table is empty, otherwise updates the stored row. A
                        // storage failure is absorbed and the success message still follows.
                        if (db.LT_User_Access_BO_Select().Count == 0)
                        {
                            db.LT_User_Access_BO_Insert(ubo);
                        }
                        else
                        {
                            db.LT_User_Access_BO_Update(ubo);
                        }
                    }
                    catch { }
                    // Waits 500 ms before confirming, then reopens the login screen. Its OnCreate
                    // prefills the fields from the row written above.
                    await Task.Delay(500);
                    RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Password Changed Successfully."); });
                    prodialog.Dismiss();
                    Intent intent = new Intent(this, typeof(UserLoging_Activity));                    
                    StartActivity(intent);
                })).Start();
            }
            catch 
            {

            }
        }

    }
}

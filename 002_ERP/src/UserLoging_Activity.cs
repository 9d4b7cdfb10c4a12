/*
 * Login screen that fills its fields from the locally stored user, lets the user flip a stored
 * location-tracking flag, sends a one-off location fix, and signs in against the web service.
 * OnCreate reads the saved user on the UI thread, then creates the local tables on a new thread
 * and starts Location_Service_TA. Sign-in and location update both build an LT_User_Access_BO from
 * the typed credentials and device details and check it with Get_LT_Valid_User on a worker thread.
 * They report results through RunOnUiThread. A successful sign-in replaces the stored user row,
 * makes sure a location-flag row exists, starts the service again and opens the next screen. The
 * _user_list field decides what Back does.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using Plugin.Geolocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Android;
using System.Threading.Tasks;
using Android.Gms.Ads;
using Android.Content.PM;

namespace ERP
{
    /// <summary>
    /// MainLauncher makes this the app's entry screen. The ScreenSize and Orientation flags stop
    /// Android from recreating the activity on rotation, so OnCreate and its background table setup
    /// do not run again then.
    /// </summary>
    [Activity(Label = "SalesPro", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class UserLoging_Activity : Activity
    {
        /// <summary>
        /// Runtime permissions requested as one batch from FindViews with request code 0, on every
        /// creation of this activity.
        /// </summary>
        readonly string[] permissionGroup =
{
        Manifest.Permission.ReadExternalStorage,
        Manifest.Permission.WriteExternalStorage,
        Manifest.Permission.LocationHardware,
        Manifest.Permission.AccessCoarseLocation,
        Manifest.Permission.AccessFineLocation,
        Manifest.Permission.AccessMockLocation,
        Manifest.Permission.Camera
    };

        Button btn_Next,btn_pwd_change, btn_forgot_pwd,btn_purchase;
        ImageButton btn_eye;
        EditText et_username, et_password;
        Android.OS.Handler handler = new Android.OS.Handler();
        ImageView img_location_update,img_onoff,imgv_rating,imgv_com_info;
        string user_id = "";
        DataBase db = new DataBase();
        /// <summary>
        /// Stored user rows read in OnCreate and again on a location-update tap. A non-empty list
        /// means a user is saved: it drives the field prefill and makes OnBackPressed close the
        /// whole task.
        /// </summary>
        List<LT_User_Access_BO> _user_list = new List<LT_User_Access_BO>();
        AdView adView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.logInLayout);
            FindViews();
            try
            {
                // This read runs before the background thread below creates the tables. Any
                // exception from it is caught here, so the table setup and service start that
                // follow still run.
                try
                {
                    _user_list = db.LT_User_Access_BO_Select();
                    // Only the first stored row is used. An empty table leaves the fields blank
                    // and the on/off icon at its layout default.
                    if (_user_list.Count > 0)
                    {
                        et_username.Text = _user_list[0]._name.ToString();
                        et_password.Text = _user_list[0]._pwd.ToString();
                        user_id = et_username.Text.Trim();
                        // Option 1 only warns and shows the off icon when the stored flag is
                        // false. It writes to the database only when the flag table is empty.
                        populate_ON_OFF(1);
                    }
                }
                catch (Exception ex)
                {
                }

                // Table creation and the service start run off the UI thread. Because they are in
                // one thread, the service is started only after all four create calls return or
                // throw.
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        db.LT_User_Access_BO_CreateTable();
                        db.WebService_BO_CreateTable();
                        db.Database_Update_BO_CreateTable();
                        db.Location_Service_BO_CreateTable();
                    }
                    catch (Exception ex)
                    {
                    }
                    Get_Device_ID();
                    StartService(new Intent(this, typeof(Location_Service_TA)));
                })).Start();
            }
            catch (Exception ex)
            {
            }
        }
        private void Get_Device_ID()
        {

        }
        // This function contains all objects that are defined
        private void FindViews()
        {
            // Lookups must follow SetContentView in OnCreate, or FindViewById returns null and the
            // handler wiring below throws.
            et_username = FindViewById<EditText>(Resource.Id.etuserName);
            et_password = FindViewById<EditText>(Resource.Id.etpassword);

            btn_Next = FindViewById<Button>(Resource.Id.btnNext);
            btn_pwd_change = FindViewById<Button>(Resource.Id.btnpaswwordChange);
            btn_forgot_pwd = FindViewById<Button>(Resource.Id.btnforgotpassword);
            btn_purchase = FindViewById<Button>(Resource.Id.btnpurchase);
            btn_eye = FindViewById<ImageButton>(Resource.Id.imgbuttoneye);
            img_location_update = FindViewById<ImageView>(Resource.Id.imgv_location_update);
            img_onoff = FindViewById<ImageView>(Resource.Id.imgv_onoff);
            imgv_rating = FindViewById<ImageView>(Resource.Id.imgv_rating);
            imgv_com_info = FindViewById<ImageView>(Resource.Id.imgv_com_info);

            // Handlers are attached once here. Calling FindViews twice would attach each handler
            // twice.
            btn_pwd_change.Click += Btn_pwd_change_Click;
            btn_forgot_pwd.Click += Bt_pwd_forgate_Click;
            btn_Next.Click += Btn_Next_Click;
            btn_eye.Click += Btn_eye_Click;
            btn_purchase.Click += Btn_Purchase_Click;
            img_location_update.Click += Img_Location_Update_Click;
            img_onoff.Click += Img_onoff_Click;
            imgv_rating.Click += Imgv_rating_Click;
            imgv_com_info.Click += Imgv_com_info_Click;
            try
            {
                RequestPermissions(permissionGroup, 0);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens MyStatic_Class._Apps_Link with ACTION_VIEW in a new task. A link no app can handle
        /// makes StartActivity throw, and the empty catch absorbs it.
        /// </summary>
        private void Imgv_rating_Click(object sender, EventArgs e)
        {
            string uriString = MyStatic_Class._Apps_Link;
            try
            {
                var uri = Android.Net.Uri.Parse(uriString);
                var intent = new Intent(Intent.ActionView, uri);
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            catch (Exception ex) { }
        }

        private void Imgv_com_info_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Help_Activity));
            StartActivity(intent);
        }

        private async void Set_LT_Extend_Expiry_Date_Ins_Upd_Del()
        {
            try
            {
                if (et_username.Text.Trim() == "")
                {
                    return;
                }
                MyCommon_BLL _cbll = new MyCommon_BLL();
                bool isCon = _cbll.isInternetAviable(this);
                if (isCon == false)
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                Master_BO _mbo = new Master_BO();
                _mbo._c_code = et_username.Text.Trim();
                _mbo._op = 1;
                Result_BO _rbo = new Result_BO();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Option 2 means a user tap, which inverts and saves the stored flag.
        /// </summary>
        private void Img_onoff_Click(object sender, EventArgs e)
        {
            populate_ON_OFF(2);
        }
        /// <summary>
        /// Keeps the Location_Service_BO table at one row and shows its state on the on/off icon.
        /// With an empty table, both options insert a row with IsON = true and change neither icon
        /// nor toast. Otherwise Option 1 only reacts to a false flag, and Option 2 inverts it.
        /// Example: stored false with Option 2 shows the on icon, toasts "turned ON", and replaces
        /// the row with IsON = true.
        /// </summary>
        private void populate_ON_OFF(int Option)
        {
            try
            {
                List<Location_Service_BO> bolist = new List<Location_Service_BO>();
                Location_Service_BO _lbo = new Location_Service_BO();
                // The table is created here as well, because at startup this runs before the
                // background thread in OnCreate has created it.
                db.Location_Service_BO_CreateTable();
                bolist = db.Location_Service_BO_Select();
                if (bolist.Count == 0)
                {
                    _lbo.IsON = true;
                    db.Location_Service_BO_Insert(_lbo);
                }
                else
                {
                    // In this branch _lbo is never saved, so startup never changes the stored
                    // flag.
                    if (bolist[0].IsON == false && Option == 1) //check location service is ON or OFF
                    {
                        _lbo.IsON = false;
                        RunOnUiThread(() => { Toast.MakeText(this, "Your location is OFF Line mode. Please turn ON it from login screen ON/OFF button", ToastLength.Long).Show(); });
                        img_onoff.SetImageResource(Resource.Drawable.off);
                    }
                    else
                    {
                        if (Option == 2) //turn ON or OFF
                        {
                            if (bolist[0].IsON == true)
                            {
                                _lbo.IsON = false;
                                RunOnUiThread(() => { Toast.MakeText(this, "You have turned OFF your location service.", ToastLength.Long).Show(); });
                                img_onoff.SetImageResource(Resource.Drawable.off);
                            }
                            else
                            {
                                img_onoff.SetImageResource(Resource.Drawable.on);
                                _lbo.IsON = true;
                                RunOnUiThread(() => { Toast.MakeText(this, "You have turned ON your location service.", ToastLength.Long).Show(); });
                            }
                            // Delete-all then insert replaces the old row, so the table holds
                            // exactly one row with the new value.
                            db.Location_Service_BO_Delete_All();
                            db.Location_Service_BO_Insert(_lbo);
                        }
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Needs a stored user, location services on and a connection. It then checks the typed
        /// credentials with op 2 like sign-in and, if the server accepts them, posts one GPS fix as
        /// a tracking record.
        /// </summary>
        private void Img_Location_Update_Click(object sender, EventArgs e)
        {
            try
            {
                _user_list = db.LT_User_Access_BO_Select();
                if (_user_list.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please loging first.");
                    return;
                }
            }
            catch (Exception ex) { }
            try
            {
                GoogleMap_Utility _gmu = new GoogleMap_Utility();
                bool isON = _gmu.Is_Location_Service_ON(this);
                if (isON == false)
                {
                    new MyMessageForm().Information_Message(this, "Please turn ON your location service and give permission high accuracy.");
                    return;
                }
                MyCommon_BLL _cbll = new MyCommon_BLL();
                bool isCon = _cbll.isInternetAviable(this);
                if (isCon == false)
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }
                LT_User_Access_BO _uabo = new LT_User_Access_BO();
                _uabo._op = 2;
                _uabo._uid = et_username.Text.Trim();
                _uabo._pwd = et_password.Text.Trim();
                // _os receives the app's VersionName from the package manager, and the next lines
                // add the device model, manufacturer and serial.
                _uabo._os = PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, Android.Content.PM.PackageInfoFlags.MetaData).VersionName;
                _uabo._model = Android.OS.Build.Model;
                _uabo._manufacturer = Android.OS.Build.Manufacturer;
                _uabo._device_id = Android.OS.Build.Serial;
                // Uses the cached MyStatic_Class._firebaseToken when it is set, otherwise reads
                // the current token from FirebaseInstanceId.
                _uabo._token = MyStatic_Class._firebaseToken == null ? Firebase.Iid.FirebaseInstanceId.Instance.Token : MyStatic_Class._firebaseToken;                
                Android.App.ProgressDialog prodialog = _cbll.Get_ProgressDialog(this, "Location Updating...");
                try
                {
                    prodialog.Show();
                    // Network and GPS work run on a new thread, and every message box goes through
                    // RunOnUiThread. The async lambda becomes the thread's start method, which
                    // returns at its first incomplete await, and the rest continues as a
                    // continuation.
                    new Thread(new ThreadStart(async () =>
                    {                        
                        try
                        {
                            BO.LT_User_Access_BO ubo = new BO.LT_User_Access_BO();

                            ubo = new LT_WebService_Access().Get_LT_Valid_User(_uabo);

                            // "0" or null both count as rejected, and null also covers a reply
                            // that never set the flag. The server's _message is shown, and the
                            // dialog is closed before the early return because the Dismiss at the
                            // end is skipped.
                            if (ubo._isvalid_user == "0" || ubo._isvalid_user == null)
                            {
                                RunOnUiThread(() => { new MyMessageForm().Information_Message(this, ubo._message); });
                                prodialog.Dismiss();
                                return;
                            }

                            List<LT_Location_BO> _lbolist = new List<LT_Location_BO>();
                            LT_Location_BO _lbo1 = new LT_Location_BO();
                            _lbo1 = await new GoogleMap_Utility().Get_Current_Location();
                            // A null result or a longitude string of "0" counts as no fix.
                            if (_lbo1 != null && _lbo1._longitude != "0")
                            {
                                // The fix is wrapped in a one-item list for
                                // Get_Location_Object_For_WebService. That call returns a new
                                // object, so _user_id, _Proc_Option and _data_mode are set again
                                // on the result before it is posted.
                                _lbo1._Proc_Option = 1;
                                _lbo1._user_id = ubo._uid;
                                _lbolist = new List<LT_Location_BO>();
                                _lbolist.Add(_lbo1);
                                _lbo1 = new LT_Location_BO();
                                _lbo1 = new GoogleMap_Utility().Get_Location_Object_For_WebService(_lbolist);
                                _lbo1._user_id = ubo._uid;
                                _lbo1._Proc_Option = 1;
                                _lbo1._data_mode = "1";
                                Result_BO _rbo1 = new Result_BO();
                                _rbo1 = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_lbo1);
                                if (_rbo1._Result == true)
                                {
                                    RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Location updated successfully."); });
                                }
                                else
                                {
                                    RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Location found but cannot send to server."); });
                                }
                            }
                            else
                            {
                                RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again."); });
                            }
                        }
                        catch (Exception ex) { }

                        // Placed after the catch, so the dialog closes whether the validation, GPS
                        // or post steps succeed or throw.
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {

                }
            }
            catch (Exception ex) { }

        }

        //..................... This function is used to Hide/Show Password........
        void Btn_eye_Click(object sender, EventArgs e)
        {
            // Compares the whole InputType value. Any value other than visible-password, including
            // the layout's starting type, switches to visible. Example:
            // ClassText|TextVariationPassword is not equal, so the first tap shows the text and
            // the second hides it again.
            if (et_password.InputType == (Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword))
            {
                et_password.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            }
            else
            {
                et_password.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword;
            }
        }

        #region events
        private void HandleEvents()
        {
        }

        #endregion
        protected override void OnResume()
        {
            // The ad view is paused and resumed only when it has been assigned, so these overrides
            // do nothing while it is null.
            if (adView != null)
            {
                adView.Resume();
            }
            base.OnResume();
        }

        protected override void OnPause()
        {
            if (adView != null)
            {
                adView.Pause();
            }
            base.OnPause();

        }

        /// <summary>
        /// Silent form of the location post. It returns without a message when location is off or
        /// there is no connection. It takes the user id from LT_User_Own_Info_Select instead of
        /// checking credentials with the server. Exceptions are absorbed, so callers get a
        /// completed task either way.
        /// </summary>
        public async Task Send_Current_DateTime()
        {
            try
            {
                GoogleMap_Utility _gmu = new GoogleMap_Utility();
                bool isON = _gmu.Is_Location_Service_ON(this);
                if (isON == false)
                {
                    return;
                }
                MyCommon_BLL _cbll = new MyCommon_BLL();
                bool isCon = _cbll.isInternetAviable(this);
                if (isCon == false)
                {
                    return;
                }

                List<LT_Location_BO> _lbolist = new List<LT_Location_BO>();
                LT_Location_BO _lbo1 = new LT_Location_BO();
                _lbo1 = await new GoogleMap_Utility().Get_Current_Location();
                // Same no-fix rule and list wrapping as the location-update tap: nothing is sent
                // when the fix is null or its longitude is "0".
                if (_lbo1 != null && _lbo1._longitude != "0")
                {
                    LT_User_Access_BO ubo = new LT_User_Access_BO();
                    ubo = new DataBase().LT_User_Own_Info_Select();

                    _lbo1._Proc_Option = 1;
                    _lbo1._user_id = ubo._uid;
                    _lbolist = new List<LT_Location_BO>();
                    _lbolist.Add(_lbo1);
                    _lbo1 = new LT_Location_BO();
                    _lbo1 = new GoogleMap_Utility().Get_Location_Object_For_WebService(_lbolist);
                    _lbo1._user_id = ubo._uid;
                    _lbo1._Proc_Option = 1;
                    _lbo1._data_mode = "1";
                    Result_BO _rbo1 = new Result_BO();
                    _rbo1 = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_lbo1);
                }
            }
            catch (Exception ex) { }
        }

        void Btn_Next_Click(object sender, EventArgs e)
        {
            // Checks run in this order: user name, password, then connectivity. An empty field is
            // reported even when offline.
            if (et_username.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter user name.");
                return;
            }
            if (et_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter password.");
                return;
            }
            Common_BO _cbo = new Common_BO();
            _cbo._op = 2;
            _cbo._User_Id = et_username.Text.Trim();
            _cbo._User_Name = MyStatic_Class._Device_Mobile_Number;
            _cbo._Password = et_password.Text.Trim();
            MyCommon_BLL _cbll = new MyCommon_BLL();
            bool isCon = _cbll.isInternetAviable(this);
            if (isCon == false)
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                return;
            }
            // The dialog is created and shown on the UI thread before the worker starts, and the
            // worker closes it on every path shown.
            Android.App.ProgressDialog prodialog = _cbll.Get_ProgressDialog(this, "Login....Please wait");
            try
            {
                prodialog.Show();
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        LT_User_Access_BO _uabo = new LT_User_Access_BO();
                        try
                        {
                            // Web service and FTP addresses are refreshed first. The validation
                            // call below starts only after both updates finish, since the FTP
                            // update is awaited.
                            new TempDatabase_Update().WebService_URL_Update(this);
                            await new TempDatabase_Update().FTP_URL_Update(this);
                            _uabo._op = 2;
                            _uabo._uid = et_username.Text.Trim();
                            _uabo._name = "";
                            _uabo._pwd = et_password.Text.Trim();
                            _uabo._os = PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, Android.Content.PM.PackageInfoFlags.MetaData).VersionName;
                            _uabo._model = Android.OS.Build.Model;
                            _uabo._manufacturer = Android.OS.Build.Manufacturer;
                            _uabo._device_id = Android.OS.Build.Serial;
                            _uabo._token = MyStatic_Class._firebaseToken == null ? Firebase.Iid.FirebaseInstanceId.Instance.Token : MyStatic_Class._firebaseToken;

                        }
                        catch (Exception ex)
                        {
                            // A failure while building the request shows "Error1" but does not
                            // stop the flow. Validation still runs with whatever fields were set.
                            RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Error1: " + ex.Message); });
                        }
                        BO.LT_User_Access_BO ubo = new BO.LT_User_Access_BO();
                        try
                        {
                            ubo = new LT_WebService_Access().Get_LT_Valid_User(_uabo);
                            if (ubo._isvalid_user == "0" || ubo._isvalid_user == null)
                            {
                                // A rejected login with no server message shows the fixed fallback
                                // text instead of a null message.
                                RunOnUiThread(() => { new MyMessageForm().Information_Message(this, ubo._message == null ? "Login Failed !!! Please check your internet balance." : ubo._message); });
                                prodialog.Dismiss();
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Error2: " + ex.Message); });
                        }
                        try
                        {
                            try
                            {
                                // The accepted user is marked valid before it is stored. Its _uid
                                // is copied to _admin_uid and _uid_Backend, _cc to _cc_Backend,
                                // and _login_date is normalised by Get_Valid_DateString.
                                ubo._isvalid_user = "1";
                                ubo._admin_uid = ubo._uid;
                                ubo._uid_Backend = ubo._uid;
                                ubo._cc_Backend = ubo._cc;
                                ubo._login_date = new MyCommon_BLL().Get_Valid_DateString(ubo._login_date);

                                // The profile image is downloaded into _user_image. Its own
                                // try/catch lets a failed download leave the image unset while the
                                // user is still stored below.
                                using (var webClient = new WebClient())
                                {
                                    var data = await webClient.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(ubo)));
                                    ubo._user_image = data;
                                }
                            }
                            catch(Exception ex) {  }
                            
                            // The table is created if needed. Delete-all then insert keeps a
                            // single stored user, the one OnCreate and other screens read back.
                            db.LT_User_Access_BO_CreateTable();
                            if (db.LT_User_Access_BO_Select().Count == 0)
                            {
                                db.LT_User_Access_BO_Insert(ubo);
                            }
                            else
                            {
                                db.LT_User_Access_BO_Delete_All();
                                db.LT_User_Access_BO_Insert(ubo);
                            }
                            List<Location_Service_BO> bolist = new List<Location_Service_BO>();
                            Location_Service_BO _lbo = new Location_Service_BO();
                            db.Location_Service_BO_CreateTable();
                            // The location flag row is added only when none exists, so a user's
                            // earlier on/off choice survives a new login.
                            if (db.Location_Service_BO_Select().Count == 0)
                            {
                                _lbo.IsON = true;
                                db.Location_Service_BO_Insert(_lbo);
                            }
                            // _has_access_mm of "1" loads static set 2, and any other value,
                            // including null, loads set 1.
                            if (ubo._has_access_mm == "1")
                                new TempDatabase_Update().Load_Initial_Static_Variable(2);
                            else
                                new TempDatabase_Update().Load_Initial_Static_Variable(1);
                        }
                        catch (Exception ex)
                        {
                            RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Error3: " + ex.Message); });
                        }

                        prodialog.Dismiss();
                        // The service is started again from a separate thread so it picks up the
                        // newly stored user. The main menu is the default target, and
                        // LT_Company_Info_Activity opens instead when _is_sup_admin converts to
                        // true.
                        new Thread(new ThreadStart(async () => { StartService(new Intent(this, typeof(Location_Service_TA))); })).Start();
                        Intent intent = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
                        if (new MyCommon_BLL().Convert_Bool_Value(ubo._is_sup_admin) == true)
                        {
                            intent = new Intent(this, typeof(LT_Company_Info_Activity));
                        }
                        StartActivity(intent);
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => { new MyMessageForm().Information_Message(this, "Error4:" + ex.Message); });
                    }
                })).Start();
            }
            catch
            {

            }
        }        
        void Btn_pwd_change_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(User_PasswordChange_Activity));
            StartActivity(intent);
        }
        void Bt_pwd_forgate_Click(object sender, EventArgs e)
        {
            new MyMessageForm().Information_Message(this, "Please contact with your company administrator.");
        }

        void Btn_Purchase_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Purchase));
            StartActivity(intent);
        }

        /// <summary>
        /// If a stored user was present at the last read, FinishAffinity closes this and every
        /// activity below it in the task, instead of just returning to the previous screen.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_user_list.Count > 0)
                {
                    FinishAffinity();
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex) { }
        }
    }
}

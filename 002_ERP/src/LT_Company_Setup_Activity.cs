/*
 * Creates a company profile, or edits the current one, through the web service. The intent's
 * "option" extra (default 1) sets the start mode: with 2, the stored user's company code is shown
 * and the form is filled from the server. On send, each field is checked, the device must be
 * online with GPS on, and the user must confirm. The data then goes to the server with option 1
 * (create) when no company code is shown, or option 2 (update) otherwise. A successful create
 * saves the returned user id locally, opens the login screen and then uploads the device location
 * under that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Provider;
using Firebase.Iid;
using Android.Telephony;
using Android.Locations;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Content.PM;
using Plugin.InAppBilling;
using Android.Gms.Ads;

namespace ERP
{
    [Activity(Label = "",ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
   public class LT_Company_Setup_Activity : Activity
    {
        #region ========================== CLASS VARIALBLE AREA ======================
        /// <summary>
        /// Loaded from the database only when the start option is 2. It supplies the company code
        /// shown in tv_C_Code.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        Spinner spinner_country;
        /// <summary>
        /// Its text decides create versus update: empty means create and any code means update. An
        /// empty value also makes the password mandatory.
        /// </summary>
        TextView tv_C_Code;
        EditText et_cname, et_caddress, et_uname, et_password, et_name, et_email,et_mobile, et_business, et_remark;

        /// <summary>
        /// Filled in Initial_View, and the spinner rows follow its order. Set_Company_Ins_Upd_Del
        /// relies on that to read the chosen country code by position.
        /// </summary>
        List<BO.Master_BO> list_country;

        //==================admob=======
        AdView adView;

        /// <summary>
        /// Start mode from the intent. Only 2 triggers loading the existing company.
        /// </summary>
        int _option;
        /// <summary>
        /// _userid receives the reference number returned by a successful create, and
        /// Location_Update reads it later.
        /// </summary>
        string _userid = "", _c_code="";
        Button btn_send;
        #endregion
        #region ========================== ACTIVITY EVENTS =========================
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Company_Setup_Layout);
            // Read before FindViews and Initial_View, because Initial_View decides from it whether
            // to load existing data.
            _option = Intent.GetIntExtra("option", 1);
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            this.FindViewById<TextView>(Resource.Id.title_text).Text = "COMPANY SETUP";
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.login_user_img));
            tv_C_Code = FindViewById<TextView>(Resource.Id.tv_com_code);
            et_cname = FindViewById<EditText>(Resource.Id.et_cname);
            et_caddress = FindViewById<EditText>(Resource.Id.et_caddress);
            et_uname = FindViewById<EditText>(Resource.Id.et_uname);           
            et_name = FindViewById<EditText>(Resource.Id.et_name);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
            spinner_country = FindViewById<Spinner>(Resource.Id.spinner_country);
            et_business = FindViewById<EditText>(Resource.Id.et_business);
            et_password = FindViewById<EditText>(Resource.Id.et_password);
            et_remark = FindViewById<EditText>(Resource.Id.et_remark);

            et_email.Hint = "valid email for getting help file";
            et_mobile.Hint = "+country code with phone";

            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_send.Visibility = ViewStates.Visible;
           
            FindViewById<RelativeLayout>(Resource.Id.HeaderLayout).RequestFocus();
        }

        private void Initial_View()
        {

            try
            {
                //------for getting from Web Serivce------
                LT_WebService_Access ws = new LT_WebService_Access();
                // A synchronous call. The spinner must be filled before Populate_Company_Info
                // selects a country in it.
                list_country = ws.LT_Get_Country_List();              

                new LT_Load_Spinner().LT_Load_Country(this, spinner_country, list_country);               
              
                if (_option == 2) {
                    // Not awaited, so the fields fill in after the screen is shown.
                    Populate_Company_Info();
                }
            }
            catch (System.Exception) { }

        }
        async Task Populate_Company_Info()
        {
            try {
                
                _me = new DataBase().LT_User_Own_Info_Select();
                tv_C_Code.Text = _me._cc;
                
                BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                _bo._c_code = _me._cc;
                _bo._option = "1";
                
                // The reply replaces the request object. If it is null, the next line throws and
                // the outer catch leaves the form empty apart from the code.
                _bo = await new LT_WebService_Access().Get_LT_Company_Select(_bo);

                
                et_business.Text = _bo._business;
                et_caddress.Text = _bo._adress;
                et_cname.Text = _bo._c_name;
                et_email.Text = _bo._email;
                et_mobile.Text = _bo._mobile;
                et_name.Text = _bo._name;
                et_uname.Text = _bo._user_name;
                // Activation date, expiry date and user limit are written into the remark box as
                // three lines.
                et_remark.Text = "First Activation Date : " + _bo._first_date + "\nExpiry Date : "+ _bo._expiry_date +"\nMax No. of Active User : "+_bo._no_of_officer;

                try
                {
                    // Selects the spinner row whose country code equals the stored one. With no
                    // match, the spinner keeps its current row.
                    if (_bo._country_code != "")
                    {
                        for (int ii = 0; ii < list_country.Count; ii++)
                        {
                            if (_bo._country_code.Equals(list_country[ii]._Code))
                            {
                                spinner_country.SetSelection(ii);
                                break;
                            }
                        }
                    }
                }
                catch(Exception) {}

            }
            catch (System.Exception) { }
        }
        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }
        #endregion
        #region ========================== SUPPORTING FUNCTION AREA ======================
        /// <summary>
        /// The checks run in order and stop at the first failure with a message. Nothing is sent
        /// until all of them pass and the user confirms.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // A trimmed length of 4 or less is rejected, so "Abcd" fails and "Abcde" passes.
                // The address and personal name use the same rule.
                if (et_cname.Text.Trim().Length <= 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid company name. Minimum lenght 4 character.");
                    return;
                }
                if (et_caddress.Text.Trim().Length <= 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter company address. Minimum lenght 4 character.");
                    return;
                }
                // The user name needs at least 5 trimmed characters and no whitespace anywhere
                // inside it.
                if (et_uname.Text.Trim().Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid user name. Minimum lenght 5 character.");
                    return;
                }
                if (et_uname.Text.Trim().Any(Char.IsWhiteSpace))
                {
                    new MyMessageForm().Information_Message(this, "Username cannot contain blank space.");
                    return;
                }
                // Password length is checked only when no company code is shown. When a code is
                // shown, an empty password passes.
                if ((et_password.Text.Trim().Length < 6 && tv_C_Code.Text.Trim() == ""))
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid password. Minimum lenght 6 character.");
                    return;
                }
                if (et_name.Text.Trim().Length <= 4)
                {
                    new MyMessageForm().Information_Message(this, "Please enter your name. Minimum lenght 4 character.");
                    return;
                }


                // ----Checking mail address----
                bool result;
                result = new MyCommon_BLL().my_IsValid_EmailAddress(et_email.Text.Trim());
                if (!result)
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                    return;
                }
                // An empty country list stops the send, since the country code is read by spinner
                // position.
                if (list_country.Count == 0 || list_country == null)
                {
                    new MyMessageForm().Information_Message(this, "Please select country.");
                    return;
                }
                //----Checking Internet connection-----                
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }

                LocationManager locationManager;
                locationManager = this.GetSystemService(Context.LocationService) as LocationManager;
                // When GPS is off, the settings screen opens and the send stops. If opening it
                // throws, the error is shown and the flow goes on to the dialog.
                if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    try
                    {
                        Toast.MakeText(Application.Context, "Please ON your GPS Location.", ToastLength.Short).Show();
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                        return;
                    }
                    catch (Exception ex) {
                        Toast.MakeText(Application.Context, "Location Error : " + ex.Message , ToastLength.Short).Show();
                    }
                }


                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.LT_Dialog_YesNo, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.title_text);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.tv_message);
                tv_title.Text = "Send Info";
                tv_message.Text = "Do you want to create company profile ?";
                alert.SetView(view);
                Android.App.AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += async (a, c) =>
                {                  
                    // Disabled first, so a second tap cannot start a second send while the request
                    // runs.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // This local value hides the field of the same name. It is derived again from
                    // tv_C_Code, not from the start mode.
                    int _option = 1;
                    if (tv_C_Code.Text.Trim() != "")
                    {
                        _option = 2;
                    }
                    // The location goes up only after the create reply has set _userid.
                    await Set_Company_Ins_Upd_Del(_option);
                    if (_option == 1)
                    {
                        Location_Update();
                    }                   
                    return;
                };
                btn_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                    return;
                };

            }
            catch (Exception) { }
            
        }

        /// <summary>
        /// Builds the company record from the form and sends it with the given option. What follows
        /// depends on the Result_BO the server returns.
        /// </summary>
        private async Task Set_Company_Ins_Upd_Del(int Option)
        {
            try
            {
                BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                _bo._c_code = tv_C_Code.Text.Trim();
                _bo._c_name = et_cname.Text.Trim();
                _bo._adress = et_caddress.Text.Trim();
                _bo._user_name = et_uname.Text.Trim();
                _bo._user_pwd = et_password.Text.Trim();
                _bo._name = et_name.Text.Trim();
                _bo._email = et_email.Text.Trim();
                _bo._mobile = et_mobile.Text.Trim();
                // Reads the country by spinner position, so list_country must still match the
                // spinner's items.
                _bo._country_code = list_country[spinner_country.SelectedItemPosition]._Code;
                _bo._option = Option.ToString();
                _bo._business = et_business.Text.Trim();
               
                // The device id is attached only on create. If reading it fails, the record is
                // sent without it.
                if (Option == 1)
                {
                    try
                    {
                        string IMEI = string.Empty;
                        string IMSI = string.Empty;

                        TelephonyManager tmanager = (TelephonyManager)GetSystemService(Context.TelephonyService);
                        if (tmanager != null)
                        {
                            if (!string.IsNullOrEmpty(tmanager.DeviceId))
                            IMEI = tmanager.DeviceId;
                            if (!string.IsNullOrEmpty(tmanager.SimSerialNumber))
                            IMSI = tmanager.SimSerialNumber;
                        }
                        _bo._device_id = IMEI;
                    }
                    catch (Exception) { }
                }

                BO.Result_BO _ResultBO = new BO.Result_BO();
                // Any exception from here on, including one caused by a null reply, is swallowed
                // and no message is shown.
                _ResultBO = await new LT_WebService_Access().Set_LT_Company_Assign_Ins_Upd_Del(_bo);
             
                if (_ResultBO._Result)
                {
                    // Tests the string option set above, which equals "1" only for create.
                    if (_bo._option == "1")
                    {
                        new MyMessageForm().Succesfull_Message(this, "Company has created Successfully.");
                       
                        try
                        {
                            // Set before the local save, so Location_Update can use it even if the
                            // database steps throw.
                            _userid = _ResultBO._Ref_No;
                            BO.LT_User_Access_BO _user_access_bo = new BO.LT_User_Access_BO();
                            _user_access_bo._uid = _ResultBO._Ref_No;
                            _user_access_bo._name = et_uname.Text.Trim();
                            _user_access_bo._pwd = et_password.Text.Trim();
                            DataBase _dbc = new DataBase();
                            // Creates the table if needed, then clears it, so exactly one stored
                            // user remains: the new account with the typed user name and password.
                            _dbc.LT_User_Access_BO_CreateTable();
                            _dbc.LT_User_Access_BO_Delete_All();
                            _dbc.LT_User_Access_BO_Insert(_user_access_bo);
                        }
                        catch (System.Exception) { }

                        // Runs even when the local save failed, since that failure is caught just
                        // above.
                        Intent intent = new Intent(this, typeof(UserLoging_Activity));
                        StartActivity(intent);
                    }
                    else
                    {
                        new MyMessageForm().Succesfull_Message(this, "Company information updated successfully.");
                    }
                }
                else
                {
                    // A failed result shows the server's message, and the form keeps what was
                    // entered.
                    new MyMessageForm().Information_Message(this, _ResultBO._Message.ToString());
                }               

            }
            catch (System.Exception) { }
           
        }
        /// <summary>
        /// async void, so the caller does not wait for the upload. Every failure is swallowed.
        /// </summary>
        private async void Location_Update()
        {
            try
            {
                List<BO.LT_Location_BO> _locationList = new List<BO.LT_Location_BO>();
                BO.LT_Location_BO _bo = new BO.LT_Location_BO();
                _bo = new BO.LT_Location_BO();
                _bo = await new GoogleMap_Utility().Get_Current_Location();

                // Only a location whose longitude is not the string "0" is uploaded; otherwise
                // nothing is sent.
                if (_bo != null && _bo._longitude!= "0")
                {
                    _bo._Proc_Option = 1;
                    _locationList = new List<BO.LT_Location_BO>();
                    _locationList.Add(_bo);
                    _bo = new BO.LT_Location_BO();
                    // The single location is wrapped in a list and converted to the web-service
                    // shape, which replaces the fetched object.
                    _bo = new GoogleMap_Utility().Get_Location_Object_For_WebService(_locationList);
                    // Tags the location with the id saved by a successful create. It is empty if
                    // the create failed.
                    _bo._user_id = _userid;
                    _bo._Proc_Option = 1;
                    // Procedure option 1 and data mode "1" are fixed for this upload.
                    _bo._data_mode = "1";

                   
                    await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_bo);
                }

            }
            catch (Exception) { }

        }

        #endregion
    }
}

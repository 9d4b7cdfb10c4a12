/*
 * Records one customer visit and sends it to a web service as an insert, an update or a delete.
 * The user picks a customer through a search screen (request code 1) and captures GPS coordinates,
 * which also fills the distance to that customer. The user then fills in flock, breed, feed and
 * follow-up data and can add a photo before Send validates the form and posts it on a background
 * thread. Edit opens a visit search (request code 3) whose result refills the form through
 * Populate_Visit_Info, so a later Send or Delete acts on that visit's reference number. The code
 * lists are read by spinner position, _clist holds the chosen customer, and Initialize_Button
 * resets both the form and the button set after a successful send.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Locations;
using System.Threading;
using Android.Provider;
using System.Net.Http;
using System.IO;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace ERP
{
    /// <summary>
    /// Listing ScreenSize and Orientation as handled changes keeps Android from recreating the
    /// activity on rotation, so the typed fields, the chosen customer and the photo flag survive a
    /// rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Customer_Visit_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Rebuilt every time _clist is replaced, so the list view always shows the current
        /// customer.
        /// </summary>
        private LT_Adapter_Listview_Customer_Short adapter_listview;
        private EditText et_desc, et_location, et_feedback, et_lat, et_lng, et_distance
            , et_flock_age, et_mortality, et_mortality_current, et_weight;
        private TextView tv_fol_date, lb_fol_date, tv_ref_no;
        private Spinner spinner_followup, spinner_breed_type, spinner_breed, spinner_feed_type
             , spinner_flock_size;
        private Button btn_add, btn_loc, btn_edit, btn_send, btn_delete, btn_undo;
        private ListView lv_customer;
        /// <summary>
        /// Replaced in FindViews by the user row from the local database; it supplies _uid, _cc and
        /// _login_date, which is the visit date that follow-up dates are checked against.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Code lists read by the spinner's SelectedItemPosition, so each list must keep the same
        /// order as the items its spinner shows.
        /// </summary>
        List<BO.Master_BO> _list_yesno = new List<BO.Master_BO>();
        List<BO.Master_BO> _list_breed_type = new List<BO.Master_BO>();
        /// <summary>
        /// Refilled by Load_Breed whenever a breed type is chosen, so it only ever holds the breeds
        /// of one breed type.
        /// </summary>
        List<BO.Master_BO> _list_breed = new List<BO.Master_BO>();
        List<BO.Master_BO> _list_feed_type = new List<BO.Master_BO>();
        List<BO.Master_BO> _list_flock_size = new List<BO.Master_BO>();
        /// <summary>
        /// Holds zero or one customer: every assignment creates an empty list or a list with a
        /// single customer, and sending reads only element 0.
        /// </summary>
        private List<BO.LT_Customer_View_BO> _clist = new List<BO.LT_Customer_View_BO>();
        private DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which date field the picker is editing; ShowDatePickerDialog sets
        /// it, and the Option parameter of Set_LT_Customer_Visit_Ins_Upd_Del hides it inside that
        /// method.
        /// </summary>
        private int Option;


        private string _ref_no = "";
        /// <summary>
        /// Breed code of a loaded visit, which Load_Breed uses to reselect the breed after the
        /// breed list is refilled; only Populate_Visit_Info sets it, and clear_form leaves it
        /// unchanged.
        /// </summary>
        private string _breedid = "";
        /// <summary>
        /// Read from the "option" intent extra; the value 10 opens a visit for viewing with the
        /// edit, send, delete and undo buttons hidden.
        /// </summary>
        private int _option;

        /// <summary>
        /// True only after TakePhoto shows a new picture; Send attaches an image only when it is
        /// true, so a picture loaded from the server is not sent again.
        /// </summary>
        private bool is_photo_found = false;
        private FFImageLoading.Views.ImageViewAsync img_view;
        private Button btn_take_photo;
        private Button btn_clear_photo;
        #region Main
        /// <summary>
        /// Views must be bound before handlers attach to them. Both must be in place before
        /// Initial_View fills the spinners, so that the selection events raised then are already
        /// handled.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.layout_customer_visit_detail);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        /// <summary>
        /// Loads the current user first, because clear_form, called through Initialize_Button at
        /// the end, writes _me._login_date into the follow-up date.
        /// </summary>
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.textview_title).Text = "CUSTOMER VISIT";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageview_login_user));

            et_lat = FindViewById<EditText>(Resource.Id.edittext_latitude);
            et_lng = FindViewById<EditText>(Resource.Id.edittext_longitude);
            et_desc = FindViewById<EditText>(Resource.Id.editText_desc);
            et_feedback = FindViewById<EditText>(Resource.Id.edittext_feedback);
            et_location = FindViewById<EditText>(Resource.Id.editText_location);
            et_distance = FindViewById<EditText>(Resource.Id.editText_distance);
            et_flock_age = FindViewById<EditText>(Resource.Id.edittext_flock_age);
            et_mortality = FindViewById<EditText>(Resource.Id.edittext_mortality);
            et_mortality_current = FindViewById<EditText>(Resource.Id.edittext_mortality_current);
            et_weight = FindViewById<EditText>(Resource.Id.edittext_weight);

            tv_ref_no = FindViewById<TextView>(Resource.Id.textview_ref);

            lv_customer = FindViewById<ListView>(Resource.Id.listview);
            spinner_breed_type = FindViewById<Spinner>(Resource.Id.spinner_breed_category);
            spinner_breed = FindViewById<Spinner>(Resource.Id.spinner_breed);
            spinner_feed_type = FindViewById<Spinner>(Resource.Id.spinner_feed_type);
            spinner_flock_size = FindViewById<Spinner>(Resource.Id.spinner_flock_size);
            spinner_followup = FindViewById<Spinner>(Resource.Id.spinner_follow_up);
            tv_fol_date = FindViewById<TextView>(Resource.Id.textview_date_followup);
            lb_fol_date = FindViewById<TextView>(Resource.Id.label_date_followup);

            btn_add = FindViewById<Button>(Resource.Id.button_add);
            btn_loc = FindViewById<Button>(Resource.Id.button_loc);
            btn_edit = FindViewById<Button>(Resource.Id.button_edit);
            btn_send = FindViewById<Button>(Resource.Id.button_send);
            btn_delete = FindViewById<Button>(Resource.Id.button_delete);
            btn_undo = FindViewById<Button>(Resource.Id.button_undo);

            img_view = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imageView);
            btn_take_photo = FindViewById<Button>(Resource.Id.button_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.button_clear_photo);

            // Needs every view bound above, since it clears all fields and sets the default Edit
            // and Send buttons.
            Initialize_Button();
            // Moves focus to the root layout so that no text field starts out focused.
            FindViewById<RelativeLayout>(Resource.Id.layout_main).RequestFocus();
        }
        private void HandleEvents()
        {
            // Option 2 marks the follow-up date as the target of the picked date.
            tv_fol_date.Click += (a, c) =>
            {
                ShowDatePickerDialog(tv_fol_date, 2);
            };
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_add.Click += Btn_add_Click;
            btn_loc.Click += btn_location_Click;
            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;

            spinner_followup.ItemSelected += Spinner_Followup_ItemSelected;
            spinner_breed_type.ItemSelected += Spinner_BreedType_ItemSelected;
        }
        /// <summary>
        /// Loads the code lists, fills the spinners and, for option 10, shows a passed-in visit.
        /// Any exception silently skips the remaining steps.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                tv_fol_date.Text = _me._login_date;

                _list_yesno = new TempDatabase_Update().Get_YES_NO_List();
                _list_breed_type = new TempDatabase_Update().Get_Customer_Breed_Type_List();
                _list_breed = new TempDatabase_Update().Get_Customer_Breed_List();
                _list_feed_type = new TempDatabase_Update().Get_Customer_FeedType_List();
                _list_flock_size = new TempDatabase_Update().Get_Customer_FlockSize_List();

                new LT_Load_Spinner().Load_YES_NO(this, spinner_followup);
                new LT_Load_Spinner().LT_Load_Customer_Flock(this, spinner_flock_size);
                new LT_Load_Spinner().LT_Load_Customer_Breed_Type(this, spinner_breed_type);
                new LT_Load_Spinner().LT_Load_Customer_Feed_Type(this, spinner_feed_type);
                new LT_Load_Spinner().Load_YES_NO(this, spinner_followup);
                // Shows or hides the follow-up date to match the selection the spinner starts
                // with.
                Load_Followup();

                _option = Intent.GetIntExtra("option", 0);
                if (_option == 10)
                {
                    BO.LT_Visit_BO bo = new BO.LT_Visit_BO();
                    // The visit arrives as JSON in the "LT_Visit_BO" extra, the same key the edit
                    // search result uses.
                    bo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Visit_BO>(Intent.GetStringExtra("LT_Visit_BO"));
                    // Only the four action buttons are hidden; the customer, GPS and photo buttons
                    // remain usable.
                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;
                    Populate_Visit_Info(bo);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Starts the picker at the date already shown, or at today when the field is empty.
        /// Convert.ToDateTime parses the text with the current culture, and the yyyy-MM-dd form
        /// written by UpdateDisplay is one it reads.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        /// <summary>
        /// Android's DatePicker reports months counting from 0, so January arrives as 0 and becomes
        /// month 1 here.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        /// <summary>
        /// Both branches write the follow-up field in yyyy-MM-dd form, the form the send step
        /// parses when it compares the follow-up date with the visit date.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 2)
            {
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Opens the customer search with request code 1; OnActivityResult turns the chosen
        /// customer into _clist.
        /// </summary>
        private void Btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Customer_Search_View_Activity));
                intent.PutExtra("option", "1");
                StartActivityForResult(intent, 1);
            }
            catch
            { }
        }
        /// <summary>
        /// Asks for confirmation, then sends operation 1 when no reference number is shown (a new
        /// visit) or 2 when one is shown (a visit loaded through Edit).
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.layout_yes_no, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.button_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.button_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.textView_title);
                TextView tv_content = view.FindViewById<TextView>(Resource.Id.textView_content);

                tv_title.Text = "Send Info";
                tv_content.Text = "Do you want to send visit ?";

                alert.SetView(view);
                AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    // Disabling Yes before dismissing keeps a fast second tap from sending the
                    // same visit twice.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    int _int_Option = 1;
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        _int_Option = 2;
                    }
                    Set_LT_Customer_Visit_Ins_Upd_Del(_int_Option);
                };
                btn_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Sends operation 3 for the visit whose reference number is shown. The Delete button only
        /// becomes visible after a visit is loaded through request code 3.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.layout_yes_no, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.button_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.button_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.textView_title);
                TextView tv_content = view.FindViewById<TextView>(Resource.Id.textView_content);

                tv_title.Text = "Delete Info";
                tv_content.Text = "Do you want to delete visit ?";

                alert.SetView(view);
                AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    Set_LT_Customer_Visit_Ins_Upd_Del(3);
                };
                btn_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                };

            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Searches only this user's visits from the login date, passing it as both the start and
        /// end of the range; the chosen visit returns under request code 3.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO bo = new BO.LT_User_BO();
                bo._id = _me._uid;
                Intent intent = new Intent(this, typeof(LT_Customer_Visit_Search_Activity));
                intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(bo));
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);
                StartActivityForResult(intent, 3);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Throws away all edits and returns to the initial state with an empty form and the Edit
        /// and Send buttons.
        /// </summary>
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }

        /// <summary>
        /// Request code 1 brings back a chosen customer and request code 3 a chosen visit. A
        /// cancelled result changes nothing, and any parsing error is swallowed.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The picked customer replaces any earlier one, so a visit always names
                        // exactly one customer.
                        BO.LT_Customer_View_BO _dcbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO"));
                        _clist = new List<BO.LT_Customer_View_BO>();
                        _clist.Add(_dcbo);
                        if (_clist != null)
                        {
                            adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.eachrow_warehouse, _clist, 2);
                            try
                            {
                                // Distance from the customer's coordinates to the captured GPS
                                // point. If no GPS point has been captured yet, parsing the empty
                                // latitude throws and the distance is left unchanged;
                                // btn_location_Click recomputes it once the location arrives.
                                et_distance.Text = new GoogleMap_Utility().distance(double.Parse(_dcbo._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(_dcbo._lng, System.Globalization.CultureInfo.InvariantCulture), double.Parse(et_lat.Text.Trim(), System.Globalization.CultureInfo.InvariantCulture), double.Parse(et_lng.Text.Trim(), System.Globalization.CultureInfo.InvariantCulture), 'K').ToString();
                            }
                            catch (Exception)
                            { }
                        }
                        lv_customer.Adapter = adapter_listview;
                        // The height limit is the screen height in density-independent units, for
                        // example 1920 pixels at density 3 gives 640.
                        new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                        lv_customer.NestedScrollingEnabled = true;
                    }
                }
                else if (requestCode == 3)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Clears the form and resets the buttons before filling it, so nothing
                        // from the previous visit remains, then adds Undo and Delete to Edit and
                        // Send.
                        Initialize_Button();
                        BO.LT_Visit_BO v_bo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Visit_BO>(data.GetStringExtra("LT_Visit_BO"));
                        btn_undo.Visibility = ViewStates.Visible;
                        btn_delete.Visibility = ViewStates.Visible;
                        Populate_Visit_Info(v_bo);
                    }
                }
            }
            catch (Exception)
            { }
        }
        private void Spinner_Followup_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Followup();
        }
        /// <summary>
        /// Reloads the breed spinner with the breeds of the chosen breed type, using the code at
        /// the same position in _list_breed_type.
        /// </summary>
        private void Spinner_BreedType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {          
            Load_Breed(_list_breed_type[e.Position]._Code);
        }
        /// <summary>
        /// RequestPermissions returns without waiting for the user's answer, and TakePhoto runs
        /// right after it either way; exceptions from the permission check alone are ignored.
        /// </summary>
        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (Android.Support.V4.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != Permission.Granted)
                    {
                        Android.Support.V4.App.ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 1);
                    }
                }
                catch (Exception)
                { }
                TakePhoto();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Hides the picture and clears the flag so that Send leaves the image out; the bitmap
        /// itself stays in the view.
        /// </summary>
        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
            }
            catch (Exception)
            { }
        }
        #endregion

        #region Process
        /// <summary>
        /// Validates in a fixed order and stops at the first failure with a message: a purpose of
        /// at least 5 characters, a chosen customer, a GPS location for new visits and a date when
        /// follow-up is requested. It then builds the visit, checks the breed, feed type, flock
        /// size and follow-up date, and sends it on a background thread. Option is 1, 2 or 3 as
        /// chosen by the Send and Delete buttons.
        /// </summary>
        private async void Set_LT_Customer_Visit_Ins_Upd_Del(int Option)
        {
            try
            {
                // For example, a four-letter purpose such as "Farm" is rejected, while a
                // five-letter one passes.
                if (et_desc.Text.Trim().Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Please enter visit purpose. Length minimum 5 character.");
                }
                else
                {
                    if (_clist.Count == 0)
                    {
                        new MyMessageForm().Information_Message(this, "Please add customer for visit.");
                    }
                    else
                    {
                        // A location is required only for a new visit; a visit loaded through Edit
                        // (a reference number is shown) may be sent without one.
                        if (et_location.Text.Trim().Length == 0 && tv_ref_no.Text == "")
                        {
                            new MyMessageForm().Information_Message(this, "Please add GPS location by clicking GPS button.");
                        }
                        else
                        {
                            // A follow-up code of "1" requires a date; Load_Followup hides the
                            // date field only for code "0".
                            if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1" && tv_fol_date.Text.Trim() == "")
                            {
                                new MyMessageForm().Information_Message(this, "Please enter follow up date.");
                            }
                            else
                            {
                                BO.LT_Visit_BO bo = new BO.LT_Visit_BO();
                                bo._ref = tv_ref_no.Text.Trim();
                                bo._desc = et_desc.Text.Trim();
                                bo._fol = _list_yesno[spinner_followup.SelectedItemPosition]._Code;
                                bo._fdt = string.Format(tv_fol_date.Text.Trim(), "yyyy-MM-dd");
                                bo._cid = _clist[0]._cid;
                                bo._uid = _me._uid;
                                bo._cc = _me._cc.ToString();
                                // The operation travels as text: "1", "2" or "3".
                                bo._op = Option.ToString();

                                bo._fed = et_feedback.Text.Trim();
                                bo._add = et_location.Text.Trim();
                                bo._lat = et_lat.Text.Trim();
                                bo._lng = et_lng.Text.Trim();
                                bo._dist = et_distance.Text.Trim();
                                bo._flock_age = et_flock_age.Text.Trim();
                                bo._mortality = et_mortality.Text.Trim();
                                bo._mortality_current = et_mortality_current.Text.Trim();
                                bo._weight = et_weight.Text.Trim();
                                // With nothing selected, SelectedItemPosition is -1, so the list
                                // index throws and the catch turns that into a prompt to select a
                                // value; the same holds for the next two lookups.
                                try
                                {
                                    bo._bid = _list_breed[spinner_breed.SelectedItemPosition]._Code;
                                }
                                catch (Exception)
                                {
                                    new MyMessageForm().Information_Message(this, "Please select breed.");
                                    return;
                                }
                                try
                                {
                                    bo._ftid = _list_feed_type[spinner_feed_type.SelectedItemPosition]._Code;
                                }
                                catch (Exception)
                                {
                                    new MyMessageForm().Information_Message(this, "Please select feed type.");
                                    return;
                                }
                                try
                                {
                                    bo._flid = _list_flock_size[spinner_flock_size.SelectedItemPosition]._Code;
                                }
                                catch (Exception)
                                {
                                    new MyMessageForm().Information_Message(this, "Please select flock size.");
                                    return;
                                }

                                // Compares whole days from the follow-up date to the login date.
                                // For example, a login on the 10th and a follow-up on the 9th
                                // gives 1 day and is rejected, while the same day gives 0 and is
                                // accepted.
                                if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1" && tv_fol_date.Text.Trim() != "")
                                {
                                    if (System.DateTime.Parse(_me._login_date).Subtract(System.DateTime.Parse(bo._fdt)).Days > 0)
                                    {
                                        new MyMessageForm().Information_Message(this, "Follow up date cannot less than visit date. Please enter valid date.");
                                        return;
                                    }
                                } 

                                //photo
                                if (is_photo_found)
                                {
                                    // Takes the bitmap shown in the image view; the bytes sent are
                                    // the output of ResizeImageAndroid with the values 300 and
                                    // 450.
                                    Bitmap bitmap = ((BitmapDrawable)img_view.Drawable).Bitmap;
                                    MemoryStream stream = new MemoryStream();
                                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                                    byte[] bb2 = new MyCommon_BLL().ResizeImageAndroid(bitmap, 300, 450);
                                    bo._img_byte = bb2;
                                }
                                //photo
                                BO.Result_BO rbo = new BO.Result_BO();

                                // The web call runs on a new thread, and every view change is sent
                                // back through RunOnUiThread. On success the form is reset; on
                                // failure the server message is shown and the form is kept so the
                                // user can retry. The progress dialog is dismissed in every case,
                                // including when an exception is swallowed.
                                ProgressDialog prodialog;
                                prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                                try
                                {
                                    prodialog.Show();
                                    new Thread(async () =>
                                    {
                                        try
                                        {
                                            rbo = await new LT_WebService_Access().Set_LT_Customer_Visit_Ins_Upd_Del(bo);

                                            if (rbo._Result)
                                            {
                                                RunOnUiThread(() =>
                                                {
                                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                                    Initialize_Button();
                                                });
                                            }
                                            else
                                            {
                                                RunOnUiThread(() =>
                                                {
                                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                                });
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        prodialog.Dismiss();
                                    }).Start();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Fills the location only when location services are on and the device has internet
        /// access. The lookup runs on a background thread, and the fields are written on the UI
        /// thread.
        /// </summary>
        private async void btn_location_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                }
                else
                {
                    if (!new MyCommon_BLL().isInternetAviable(this))
                    {
                        new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    }
                    else
                    {
                        ProgressDialog prodialog;
                        prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                        try
                        {
                            prodialog.Show();
                            new Thread(async () =>
                            {
                                try
                                {
                                    BO.LT_Location_BO lbo = new BO.LT_Location_BO();

                                    lbo = await new GoogleMap_Utility().Get_Current_Location();

                                    RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            // A null result or a longitude of "0" counts as no
                                            // location found, and the fields keep their earlier
                                            // values.
                                            if (lbo != null && lbo._longitude != "0")
                                            {
                                                // The location text joins the returned remark with
                                                // both coordinates; et_lat and et_lng keep the
                                                // coordinates alone for the distance and for
                                                // sending.
                                                et_location.Text = lbo._remark + ", Latitude : " + lbo._latitude + ", Longitude : " + lbo._longitude;
                                                et_lat.Text = lbo._latitude;
                                                et_lng.Text = lbo._longitude;

                                                try
                                                {
                                                    // The distance is only computed once a customer is
                                                    // chosen; otherwise OnActivityResult computes it
                                                    // when the customer arrives.
                                                    if (_clist.Count > 0)
                                                    {
                                                        et_distance.Text = new GoogleMap_Utility().distance(double.Parse(_clist[0]._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(_clist[0]._lng, System.Globalization.CultureInfo.InvariantCulture), double.Parse(et_lat.Text.Trim(), System.Globalization.CultureInfo.InvariantCulture), double.Parse(et_lng.Text.Trim(), System.Globalization.CultureInfo.InvariantCulture), 'K').ToString();
                                                    }
                                                }
                                                catch (Exception)
                                                { }
                                            }
                                            else
                                            {
                                                new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    });
                                    prodialog.Dismiss();
                                }
                                catch (Exception)
                                {
                                }
                            }).Start();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Copies a stored visit into the form, selects each spinner by its code and rebuilds
        /// _clist from the visit's customer fields. The picture is then loaded in a separate try
        /// block, so a failure in one part does not cancel the other.
        /// </summary>
        private void Populate_Visit_Info(BO.LT_Visit_BO _cbo)
        {
            try
            {
                tv_ref_no.Text = _cbo._ref;
                et_desc.Text = _cbo._desc;

                et_feedback.Text = _cbo._fed;
                et_location.Text = _cbo._add;
                tv_fol_date.Text = _cbo._fdt;
                et_lat.Text = _cbo._lat;
                et_lng.Text = _cbo._lng;
                et_distance.Text = _cbo._dist;
                et_flock_age.Text = _cbo._flock_age;
                et_mortality.Text = _cbo._mortality;
                et_mortality_current.Text = _cbo._mortality_current;
                et_weight.Text = _cbo._weight;
                // Must be set before Load_Breed below so that the refilled breed spinner can
                // reselect this breed.
                _breedid = _cbo._bid;

                // Linear search by code. If no code matches, the spinner keeps its current
                // selection.
                for (int i = 0; i < _list_yesno.Count; i++)
                {
                    if (_cbo._fol.Equals(_list_yesno[i]._Code))
                    {
                        spinner_followup.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < _list_breed_type.Count; i++)
                {
                    if (_cbo._btid.Equals(_list_breed_type[i]._Code))
                    {
                        spinner_breed_type.SetSelection(i);
                        break;
                    }
                }
                // Loads the breeds directly instead of waiting for the breed-type selection event.
                // If that event fires later and reloads the list, _breedid still reselects the
                // stored breed.
                Load_Breed(_cbo._btid);
                for (int i = 0; i < _list_feed_type.Count; i++)
                {
                    if (_cbo._ftid.Equals(_list_feed_type[i]._Code))
                    {
                        spinner_feed_type.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < _list_flock_size.Count; i++)
                {
                    if (_cbo._flid.Equals(_list_flock_size[i]._Code))
                    {
                        spinner_flock_size.SetSelection(i);
                        break;
                    }
                }
                Load_Followup();

                _clist = new List<BO.LT_Customer_View_BO>();
                BO.LT_Customer_View_BO abo = new BO.LT_Customer_View_BO();
                abo._cid = _cbo._cid;
                abo._cnm = _cbo._cnm;
                // The customer row's address shows the visit's location text (_add), not a
                // separately stored customer address.
                abo._cad = _cbo._add;
                abo._lnm = _cbo._lnm;
                abo._lat = _cbo._lat;
                abo._lng = _cbo._lng;
                _clist.Add(abo);
                if (_clist != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.eachrow_warehouse, _clist, 2);
                }
                lv_customer.Adapter = adapter_listview;
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception)
            {

            }

            //load visit image
            try
            {
                // The picture is looked up by reference number and hidden until the URL is found
                // to exist. is_photo_found stays false, so a picture loaded here is not uploaded
                // again on Send.
                string Image_URL = new MyCommon_BLL().Get_Customer_Visit_Image_URL(_cbo._ref);
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;

                if (new MyCommon_BLL().Is_URL_Exists(Image_URL))
                {
                    img_view.Visibility = ViewStates.Visible;

                    new ImageHelper().Set_Image_FromUrl_Async(Image_URL, img_view);
                }
            }
            catch (Exception)
            {

            }
            //load visit image
        }
        /// <summary>
        /// Fetches the breeds for one breed-type code, refills the spinner and, when _breedid is
        /// set and found in the new list, selects it; otherwise the spinner keeps its default
        /// selection.
        /// </summary>
        private void Load_Breed(string _breed_type)
        {
            try
            {
                _list_breed = new MyCommon_BLL().Get_Breed(_breed_type);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_breed, _list_breed);

                if (_breedid != "")
                {
                    for (int i = 0; i < _list_breed.Count; i++)
                    {
                        if (_breedid.Equals(_list_breed[i]._Code))
                        {
                            spinner_breed.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads a fresh YES/NO list at the spinner's position. Code "0" hides the follow-up label
        /// and date and any other code shows them. If nothing is selected, the index throws and the
        /// visibility stays as it was.
        /// </summary>
        private void Load_Followup()
        {
            try
            {
                if (new TempDatabase_Update().Get_YES_NO_List()[spinner_followup.SelectedItemPosition]._Code == "0")
                {
                    lb_fol_date.Visibility = ViewStates.Gone;
                    tv_fol_date.Visibility = ViewStates.Gone;
                }
                else
                {
                    lb_fol_date.Visibility = ViewStates.Visible;
                    tv_fol_date.Visibility = ViewStates.Visible;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the form to a blank new visit: the follow-up date set to the login date, a
        /// distance of "0.0", no photo and an empty customer list. Spinner selections and _breedid
        /// are left unchanged.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_fol_date.Text = _me._login_date;
                et_desc.Text = "";
                et_feedback.Text = "";
                et_location.Text = "";
                et_lat.Text = "";
                et_lng.Text = "";
                tv_ref_no.Text = "";
                et_distance.Text = "0.0";
                et_flock_age.Text = "";
                et_mortality.Text = "";
                et_mortality_current.Text = "";
                et_weight.Text = "";
                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
                
                lv_customer.Adapter = null;

                et_desc.Enabled = true;

                _clist = new List<BO.LT_Customer_View_BO>();
                adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.eachrow_warehouse, _clist, 2);
                lv_customer.Adapter = adapter_listview;
            }
            catch (Exception)
            { }
        }
        #endregion

        #region button
        /// <summary>
        /// Hides every action button and clears the form; the Initialize methods below then show
        /// the buttons their state needs.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }
        /// <summary>
        /// Default state: Edit and Send on an empty form, so Send goes out as operation 1.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }

        /// <summary>
        /// New-entry state: Undo and Send on an empty form, with the purpose field editable.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            et_desc.Enabled = true;
            clear_form();
        }

        /// <summary>
        /// Edit state: all four action buttons visible. The form is cleared through
        /// Invisible_All_Button, so visit data must be filled in after this call.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }

        #endregion

        #region Image
        //camera
        private async void TakePhoto()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();

                var photo = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
                    CompressionQuality = 100,
                    Name = "my_bill.jpg",
                    Directory = "sample"
                });

                if (photo == null)
                    return;

                // Reads the saved file back and decodes it into a bitmap for display; the resize
                // happens only when the visit is sent.
                byte[] imageAsBytes = System.IO.File.ReadAllBytes(photo.Path);
                Bitmap bitmap = BitmapFactory.DecodeByteArray(imageAsBytes, 0, imageAsBytes.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    // Clears the previous picture and its drawing cache before the new bitmap is
                    // set.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception)
                {
                }
                img_view.SetImageBitmap(bitmap);
                // Marks the picture as new, so the next Send resizes it and attaches it to the
                // visit.
                is_photo_found = true;
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}

/*
 * Creates and edits officer accounts: the form is filled from status, department, designation and
 * location choices, collected into a user object, validated, and sent to a web service for insert
 * or update. "New" clears and unlocks the form, while "Edit" opens a search screen whose result
 * (request code 5) comes back as JSON and fills the form with the user name locked. A photo comes
 * from the camera (request code 0, then a crop with code 1) or the gallery (code 2), and after a
 * successful save it is resized and uploaded over FTP on a background thread. The department,
 * location and designation lists are indexed by spinner positions, so they must stay in the same
 * order as the adapters that LT_Load_Spinner fills. A save sets _is_modified, so the next Back
 * press reloads static data instead of leaving, and a later press leaves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Cache;
using Java.IO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, so fields
    /// such as uri and the loaded lists survive a rotation.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Label = "User Setup")]
    public class LT_User_Setup_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        DatePickerFragment dialog;
        SpinnerAdapterCommon adapter;
        Spinner spinner_status;
        Spinner spinner_department;
        Spinner spinner_location;
        Spinner spinner_designation;
        /// <summary>
        /// Each list holds rows in the same order as its spinner, so an item is found by the
        /// spinner's SelectedItemPosition.
        /// </summary>
        List<BO.Master_BO> list_status;
        List<BO.Master_BO> list_department;
        List<BO.Master_BO> list_location;
        List<BO.Master_BO> list_designation;

        TextView tv_user_id;
        EditText et_user_name;
        EditText et_password;

        EditText et_f_name;
        EditText et_doj;
        EditText et_email;
        EditText et_mobile;

        FFImageLoading.Views.ImageViewAsync _user_image;
        Button btn_camera;
        Button btn_gallery;
        Button btn_nothing;

        TextView tv_total_items;
        Button btn_new;
        Button btn_edit;
        Button btn_send;
        Button btn_undo;
        /// <summary>
        /// Set to true only after a successful save, and read and cleared by OnBackPressed.
        /// </summary>
        bool _is_modified;
        /// <summary>
        /// File Uri the camera writes to; Crop_Image hands it to the crop activity, so it stays
        /// null until the camera button has been used.
        /// </summary>
        Android.Net.Uri uri = null;
        Java.IO.File file = null;
        /// <summary>
        /// The signed-in user's own record, replaced from the local database in FindViews; _cc goes
        /// into image URLs, the FTP path and bo._cc, _uid becomes bo._eby, and _has_access_mm picks
        /// the reload level on Back.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        int _img_option = 1;


        /// <summary>
        /// FindViews must run before Initial_View and HandleEvents, since both use the view fields;
        /// each step swallows its own exceptions, so a failure there leaves later fields null.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_user_setup);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        /// <summary>
        /// Binds every view, then clears and disables the form so the screen starts read-only until
        /// New or Edit is pressed; focus goes to the main layout rather than the first edit text.
        /// </summary>
        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_company).Text = "OFFICER SETUP";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));

                tv_user_id = FindViewById<TextView>(Resource.Id.tv_user_id);
                et_user_name = FindViewById<EditText>(Resource.Id.et_user_name);
                et_password = FindViewById<EditText>(Resource.Id.et_password);
                et_f_name = FindViewById<EditText>(Resource.Id.et_f_name);
                et_doj = FindViewById<EditText>(Resource.Id.et_doj);
                et_email = FindViewById<EditText>(Resource.Id.et_email);
                et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);

                _user_image = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_user);
                btn_camera = FindViewById<Button>(Resource.Id.btn_camera);
                btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);
                btn_nothing = FindViewById<Button>(Resource.Id.btn_nothing);

                spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
                spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
                spinner_designation = FindViewById<Spinner>(Resource.Id.spinner_designation);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                btn_new = FindViewById<Button>(Resource.Id.btn_new);
                btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);

                Clear_View();
                Disable_View();

                FindViewById<RelativeLayout>(Resource.Id.main_lay).RequestFocus();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// The status, department and designation lists come from TempDatabase_Update separately
        /// from the spinner loads, and the code relies on both giving the same order. Load_Location
        /// runs last because it needs list_department and the department spinner to be filled.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                list_status = new TempDatabase_Update().Get_Status_List();
                list_department = new TempDatabase_Update().Get_Department_List();
                list_designation = new TempDatabase_Update().Get_Designation_List();

                new LT_Load_Spinner().Load_Status(this, spinner_status);
                new LT_Load_Spinner().LT_Load_Department(this, spinner_department);
                new LT_Load_Spinner().LT_Load_Designation(this, spinner_designation);

                Load_Location();

                btn_new.Visibility = ViewStates.Visible;
                btn_edit.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;

                tv_user_id.Text = "";
                _user_image.SetImageResource(Resource.Drawable.noimageicon);
            }
            catch (Exception ex)
            { }
        }
        private void HandleEvents()
        {
            try
            {
                spinner_department.ItemSelected += Spinner_Department_ItemSelected;

                btn_new.Click += Button_btn_new_Click;
                btn_edit.Click += Btn_edit_Click;
                btn_undo.Click += Btn_undo_Click;
                btn_send.Click += Btn_send_Click;
                btn_camera.Click += btn_camera_Click;
                btn_gallery.Click += Btn_gallery_Click;
                btn_nothing.Click += Btn_nothing_Click;
                _user_image.Click += _user_image_Click;

                // The option value 1 is passed along, but ShowDatePickerDialog does not read it.
                et_doj.Click += delegate
                {
                    ShowDatePickerDialog(et_doj, 1);
                };
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// The dialog opens on the date already in the field, parsed with Convert.ToDateTime under
        /// the current culture, or on today when the field is empty; text that cannot be parsed
        /// throws, the catch swallows it, and no dialog appears.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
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
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// DatePicker reports months from zero, hence the +1: monthOfYear 0 becomes month 1. The
        /// yyyy-MM-dd text written here is what ShowDatePickerDialog parses back on the next open.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
            {

                DateTime? date = new DateTime(year, monthOfYear + 1, dayOfMonth);
                et_doj.Text = date.Value.ToString("yyyy-MM-dd");
            }
            catch (Exception ex) { }
        }
        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Location();
        }
        /// <summary>
        /// Reads the selected department's code, so it throws when list_department is empty; the
        /// catch then leaves the location spinner as it was.
        /// </summary>
        void Load_Location()
        {
            try
            {
                string _department = list_department[spinner_department.SelectedItemPosition]._Code;
                // The department's locations are shown already (an edited officer's, with his location selected).
                if (list_location != null && list_location.Count > 0 && list_location[0]._Parent_Code == _department) return;
                new LT_Load_Spinner().LT_Load_Location(this, spinner_location, _department);
                list_location = new MyCommon_BLL().LT_Get_Location(_department);
            }
            catch { }
        }
        /// <summary>
        /// Checks run in a fixed order: connection, non-empty lookup lists, then the field rules as
        /// one else-if chain, so only the first failing rule is shown. For example "ab c" fails the
        /// blank-space rule before the length rule, and "abcd" passes that but fails the
        /// five-character minimum.
        /// </summary>
        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {

                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                if (list_department.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please select department or you need to create department from setup.");
                    return;
                }
                if (list_location.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please select location or you need to create location from setup.");
                    return;
                }
                if (list_designation.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please select designation or you need to create designation from setup.");
                    return;
                }

                bool IsValid = true;
                BO.Result_BO rbo = new BO.Result_BO();
                BO.LT_User_BO bo = new BO.LT_User_BO();

                // Get_User_Object swallows its own exceptions, so if a spinner lookup fails
                // partway, the fields after it keep whatever LT_User_BO sets by default.
                bo = Get_User_Object();

                if (bo._nm == "")
                {
                    new MyMessageForm().Information_Message(this, "Username cannot be blank.");
                    return;
                }
                else if (bo._nm.Any(char.IsWhiteSpace))
                {
                    new MyMessageForm().Information_Message(this, "Username cannot contain blank space.");
                    return;
                }
                else if (bo._nm.Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Username length will be minimum 5 character.");
                    return;
                }
                else if (bo._fn == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter full name.");
                    return;
                }
                else if (bo._mob == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter your mobile number.");
                    return;
                }
                else if (bo._pwd.Length < 6)
                {
                    new MyMessageForm().Information_Message(this, "Please enter at least six digit password.");
                    return;
                }
                else if (bo._dept == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select department.");
                    return;
                }
                else if (bo._des == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select designation.");
                    return;
                }
                else if (bo._loc == "")
                {
                    new MyMessageForm().Information_Message(this, "Please select location.");
                    return;
                }
                else if (!new MyCommon_BLL().my_IsValid_EmailAddress(bo._em) && bo._em != "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                    return;
                }
                else
                {
                    // A confirmation dialog is built from the shared save-option layout. bo was
                    // captured before it opened, so edits made while it is showing are not sent.
                    Android.App.AlertDialog.Builder dialogSave = new Android.App.AlertDialog.Builder(this);
                    View _save_view = LayoutInflater.Inflate(Resource.Layout.MultiPurposeSaveOption, null);

                    Button btn_save = _save_view.FindViewById<Button>(Resource.Id.btn_save);
                    Button btn_cancel = _save_view.FindViewById<Button>(Resource.Id.btn_cancel);
                    TextView txtHeader = _save_view.FindViewById<TextView>(Resource.Id.tv_company);
                    TextView tv_info = _save_view.FindViewById<TextView>(Resource.Id.tv_save_info);

                    txtHeader.Text = "Save Info";
                    tv_info.Text = "Do you want to save ?";

                    dialogSave.SetView(_save_view);

                    var ad = dialogSave.Create();
                    ad.Show();

                    btn_save.Click += (object a, EventArgs c) =>
                    {
                        ad.Dismiss();
                        if (IsValid)
                        {
                            try
                            {
                                // The web call runs on the UI thread inside the click handler. On
                                // success, rbo._Message is passed to the upload as the user id
                                // that names the photo.
                                rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo);

                                if (rbo._Result)
                                {
                                    _is_modified = true;
                                    new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                                    // The bitmap is read on the UI thread before the thread
                                    // starts. A drawable that is not a BitmapDrawable gives null,
                                    // and the upload then fails inside its own catch, so nothing
                                    // is sent.
                                    Bitmap _photo = (_user_image.Drawable as BitmapDrawable)?.Bitmap;
                                    new Thread(async () =>
                                    {
                                        try
                                        {
                                            await upload_Photo_To_FTP(rbo._Message, _photo);

                                        }
                                        catch (Exception ex) { }
                                    }).Start();
                                    // Pressing Undo in code puts the form back into its read-only
                                    // starting state after the save.
                                    btn_undo.PerformClick();
                                }
                                else
                                {
                                    new MyMessageForm().Failure_Message(this, rbo._Message);
                                }
                            }
                            catch (Exception ex) { }
                        }
                        else
                        {
                            Toast.MakeText(this, rbo._Message, ToastLength.Short).Show();
                        }
                    };
                    btn_cancel.Click += (object a, EventArgs c) => { ad.Dismiss(); };
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Enable_View leaves the user name field alone, so it is unlocked here, since a new
        /// account needs a name. The buttons swap to Undo/Send.
        /// </summary>
        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                Enable_View();
                et_user_name.Enabled = true;

                btn_new.Visibility = ViewStates.Gone;
                btn_edit.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch
            { }
        }
        /// <summary>
        /// Restores the starting state: text cleared and fields locked. Spinner selections and the
        /// loaded lists are kept.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                Disable_View();

                btn_new.Visibility = ViewStates.Visible;
                btn_edit.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
            }
            catch
            { }
        }
        /// <summary>
        /// Opens the search screen with option "3"; the chosen user returns through
        /// OnActivityResult under request code 5.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_User_Search_Activity));
                intent.PutExtra("option", "3");
                StartActivityForResult(intent, 5);
            }
            catch
            { }
        }
        private void btn_camera_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != (int)Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 1);
                    }

                }
                catch (Exception ex) { };

                Intent intent = new Intent(MediaStore.ActionImageCapture);

                file = new Java.IO.File
                    (Android.OS.Environment.ExternalStorageDirectory, "file_" + System.Guid.NewGuid().ToString());
                uri = Android.Net.Uri.FromFile(file); ;
                intent.PutExtra(MediaStore.ExtraOutput, uri);
                intent.PutExtra("return-data", true);
                StartActivityForResult(intent, 0/*TAKE_PHOTO_CODE*/);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// A picked image (request code 2) is shown as it is, without a crop.
        /// </summary>
        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);
                StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Puts the placeholder image back in the view. A later save then uploads whatever bitmap
        /// that drawable holds.
        /// </summary>
        private void Btn_nothing_Click(object sender, EventArgs e)
        {
            try
            {
                _user_image.SetImageResource(Resource.Drawable.noimageicon);
            }
            catch
            { }
        }
        /// <summary>
        /// Tapping the image crops the file in uri, which is the last camera capture, not a gallery
        /// pick.
        /// </summary>
        private void _user_image_Click(object sender, EventArgs e)
        {
            Crop_Image();
        }
        /// <summary>
        /// Asks for a 1:1 crop with a 150x200 output and return-data set, so the cropped bitmap
        /// comes back in the "data" extra under request code 1.
        /// </summary>
        void Crop_Image()
        {
            try
            {
                Intent intent = new Intent("com.android.camera.action.CROP");

                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra("crop", "true");
                intent.PutExtra("aspectX", 1);
                intent.PutExtra("aspectY", 1);
                intent.PutExtra("outputX", 150);
                intent.PutExtra("outputY", 200);
                intent.PutExtra("scaleUpIfNeeded", true);
                intent.PutExtra("return-data", true);
                StartActivityForResult(intent, 1);
            }
            catch
            { }
        }

        /// <summary>
        /// Request codes: 0 camera, which goes on to the crop; 2 gallery; 1 crop, handled whatever
        /// the result code, with only a null data skipped; 5 user search. A failed cast or a bad
        /// JSON throws and the catch swallows it.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == 0 && resultCode == Result.Ok)
                {
                    Crop_Image();
                }
                else if (requestCode == 2 && resultCode == Result.Ok)
                {
                    _user_image.SetImageURI(data.Data);
                }
                else if (requestCode == 1)
                {
                    if (data != null)
                    {
                        Bitmap bmp = (Bitmap)data.GetParcelableExtra("data");
                        _user_image.SetImageBitmap(bmp);
                    }
                }
                else if (resultCode == Result.Ok && requestCode == 5)
                {
                    BO.LT_User_BO bo = new BO.LT_User_BO();
                    // The search screen returns the user serialized as JSON in the "user_object"
                    // extra.
                    bo = JsonConvert.DeserializeObject<BO.LT_User_BO>(data.GetStringExtra("user_object"));
                    Populate_User_Information(bo);

                    Enable_View();
                    // The name stays locked for an existing user. tv_user_id is now filled, so
                    // Get_User_Object marks the save as an update (_op 2).
                    et_user_name.Enabled = false;
                    btn_new.Visibility = ViewStates.Gone;
                    btn_edit.Visibility = ViewStates.Visible;
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_send.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Clears first so no value from a previous user remains. Department is selected before
        /// location because Load_Location(bo) reads the department spinner's position.
        /// </summary>
        void Populate_User_Information(BO.LT_User_BO bo)
        {
            try
            {
                Clear_View();

                tv_user_id.Text = bo._id;
                et_user_name.Text = bo._nm;
                et_password.Text = bo._pwd;
                et_f_name.Text = bo._fn;
                et_email.Text = bo._em;
                et_mobile.Text = bo._mob;
                et_doj.Text = bo._doj;
                Load_Department(bo);
                Load_Location(bo);
                Load_Designation(bo);
                Load_Status(bo);
                // The placeholder is shown until the stored photo's URL answers the HEAD check.
                // URLExists blocks the UI thread for up to its timeout.
                _user_image.SetImageResource(Resource.Drawable.noimageicon);

                string url = new MyCommon_BLL().Get_User_Image_URL_UserId(bo._id, _me._cc);
                if (URLExists(url))
                {
                    new ImageHelper().Load_Image(url, _user_image);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// After a save, Back reloads the cached static data on a background thread and stays on
        /// the screen. A later press, once _is_modified is false, leaves normally, and any
        /// exception here also falls back to leaving.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (_is_modified)
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        prodialog.Show();
                        new Thread(async () =>
                        {
                            try
                            {
                                _is_modified = false;
                                // A user whose _has_access_mm is "1" gets reload level 2, and
                                // every other value gets level 1.
                                if (_me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }

                            }
                            catch (Exception ex) { }
                            // The progress dialog is dismissed whether the reload succeeded or
                            // threw.
                            prodialog.Dismiss();
                        }).Start();
                    }
                    catch { }
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                base.OnBackPressed();
            }
        }
        /// <summary>
        /// Sends a HEAD request with a 1200 ms timeout. Any exception, including an error status, a
        /// timeout or an invalid URL, makes the result false, and a response with no exception
        /// counts as true.
        /// </summary>
        public bool URLExists(string url)
        {
            bool result = true;

            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200; // miliseconds
                webRequest.Method = "HEAD";

                webRequest.GetResponse();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Linear search for the user's department code, selecting the first match. An empty code
        /// or no match leaves the current selection unchanged.
        /// </summary>
        void Load_Department(BO.LT_User_BO bo)
        {
            try
            {
                if (bo._dept != "")
                {
                    for (int i = 0; i < list_department.Count; i++)
                    {
                        if (bo._dept.Equals(list_department[i]._Code))
                        {
                            spinner_department.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Unlike the parameterless overload, this one always reloads the location list and spinner
        /// for the current department, then selects the user's location code if it is found.
        /// </summary>
        void Load_Location(BO.LT_User_BO bo)
        {
            try
            {
                string _department = list_department[spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_department);
                new LT_Load_Spinner().LT_Load_Location(this, spinner_location, _department);
                if (bo._loc != "")
                {
                    for (int i = 0; i < list_location.Count; i++)
                    {
                        if (bo._loc.Equals(list_location[i]._Code))
                        {
                            spinner_location.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Same search as Load_Department, over the designation list.
        /// </summary>
        void Load_Designation(BO.LT_User_BO bo)
        {
            try
            {
                if (bo._des != "")
                {
                    for (int i = 0; i < list_designation.Count; i++)
                    {
                        if (bo._des.Equals(list_designation[i]._Code))
                        {
                            spinner_designation.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Same search, over list_status. Get_User_Object later reads status from a freshly fetched
        /// list with the same position.
        /// </summary>
        void Load_Status(BO.LT_User_BO bo)
        {
            try
            {
                if (bo._st != "")
                {
                    for (int i = 0; i < list_status.Count; i++)
                    {
                        if (bo._st.Equals(list_status[i]._Code))
                        {
                            spinner_status.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns early when the bitmap's height is 321. Otherwise it sends the bytes from
        /// ResizeImageAndroid(bitmap, 130, 160) to the FTP path built from the user id and _me._cc,
        /// then clears every FFImageLoading cache so later loads fetch the new photo.
        /// </summary>
        public async System.Threading.Tasks.Task upload_Photo_To_FTP(string _userid, Bitmap bitmap)
        {
            try
            {
                if (bitmap.Height == 321)
                {
                    return;
                }

                MemoryStream stream = new MemoryStream();
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                byte[] bitmapData = stream.ToArray();

                byte[] _imgbytes = new MyCommon_BLL().ResizeImageAndroid(bitmap, 130, 160);
                var a_request = (FtpWebRequest)WebRequest.Create(new MyCommon_BLL().Get_User_Image_FTP(_userid, _me._cc));

                a_request.Proxy = null;
                a_request.Method = WebRequestMethods.Ftp.UploadFile;
                a_request.Timeout = 60000;
                a_request.UseBinary = true;
                // The FTP upload uses binary mode, active (non-passive) mode, no proxy and a
                // 60-second timeout, and the content length is set to the resized byte count.
                a_request.UsePassive = false;
                a_request.ContentLength = _imgbytes.Length;

                System.IO.Stream reqStream = a_request.GetRequestStream();

                reqStream.Write(_imgbytes, 0, _imgbytes.Length);
                reqStream.Close();

                // The upload counts as done only when the server response arrives; a failure lands
                // in the outer catch and skips the cache clearing.
                await a_request.GetResponseAsync();

                try
                {
                    await ImageService.Instance.InvalidateCacheAsync(CacheType.All);
                }
                catch (Exception ex) { }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Locks the text fields. The spinners and the photo buttons are not touched.
        /// </summary>
        private void Disable_View()
        {
            et_user_name.Enabled = false;
            et_f_name.Enabled = false;
            et_doj.Enabled = false;
            et_email.Enabled = false;
            et_mobile.Enabled = false;
        }
        /// <summary>
        /// Unlocks the fields for entry, but not the user name, which callers set according to new
        /// or edit.
        /// </summary>
        private void Enable_View()
        {
            et_password.Enabled = true;
            et_f_name.Enabled = true;
            et_doj.Enabled = true;
            et_email.Enabled = true;
            et_mobile.Enabled = true;
        }
        /// <summary>
        /// Resets the text fields and the image. Spinner selections and the lookup lists keep their
        /// state.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                tv_user_id.Text = "";
                et_user_name.Text = "";
                et_password.Text = "";
                et_f_name.Text = "";
                et_doj.Text = "";
                et_email.Text = "";
                et_mobile.Text = "";
                _user_image.SetImageResource(Resource.Drawable.noimageicon);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Builds the save object from the form, title-casing the full name with the en-US rules:
        /// "john SMITH" becomes "John SMITH", because ToTitleCase leaves all-capital words as they
        /// are.
        /// </summary>
        private BO.LT_User_BO Get_User_Object()
        {
            CultureInfo ci = new CultureInfo("en-US", false);
            TextInfo ti = ci.TextInfo;

            BO.LT_User_BO bo = new BO.LT_User_BO();
            try
            {
                bo._id = tv_user_id.Text.Trim();
                // Appending "" turns a null code into an empty string.
                bo._cc = _me._cc + "";
                bo._nm = et_user_name.Text.Trim();
                bo._pwd = et_password.Text.Trim();
                bo._fn = ti.ToTitleCase(et_f_name.Text.Trim());
                bo._em = et_email.Text.Trim();
                bo._mob = et_mobile.Text.Trim();
                bo._doj = et_doj.Text.Trim();
                bo._st = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                bo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
                bo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._des = list_designation[spinner_designation.SelectedItemPosition]._Code;
                bo._eby = _me._uid + "";
                // An empty user id means a new account (_op 1); a filled one means an update (_op
                // 2).
                bo._op = tv_user_id.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception ex) { }
            return bo;
        }
    }
}

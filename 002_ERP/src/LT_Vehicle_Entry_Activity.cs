/*
 * Runs the screen where a user records a vehicle's start and end meter readings, optionally with a
 * meter photo, and sends them to the web service as an insert, update or delete. OnCreate loads
 * the logged-in user from the local database, binds the views, wires the handlers and then picks
 * the mode. Option 10 in the launching intent shows one passed record with every action button
 * hidden. Otherwise Edit opens LT_Vehicle_Search_Activity for a result, and the record picked
 * there comes back through OnActivityResult to fill the form. Send and Delete each confirm in a
 * dialog, then Set_LT_Vehicle_Ins_Upd_Del validates the form, builds an LT_Vehicle_BO and posts it
 * on a background thread.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using System.Threading;
using static Android.App.DatePickerDialog;
using FFImageLoading.Views;
using System.IO;
using Android.Graphics;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Support.V4.Content;


namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Vehicle_Entry_Activity : Activity, IOnDateSetListener
    {
        /// <summary>
        /// Logged-in user read from the local database in FindViews; supplies the default date, the
        /// user id and the value sent as _cc.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private EditText et_start, et_end;
        private TextView tv_date, tv_ref_no;
        private Button btn_edit, btn_send, btn_delete, btn_undo;
        private string _ref_no = "";
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker writes back to; set by ShowDatePickerDialog and read by
        /// UpdateDisplay. The parameter of Set_LT_Vehicle_Ins_Upd_Del has the same name and hides
        /// this field inside that method.
        /// </summary>
        private int Option;
        /// <summary>
        /// Launch mode from the intent extra "option": 10 opens a passed record read-only, and any
        /// other value (default 0) opens the normal entry form.
        /// </summary>
        private int _option;

        /// <summary>
        /// Marks that img_view holds a camera photo waiting to be uploaded.
        /// </summary>
        private bool is_photo_found;
        private ImageViewAsync img_view;
        private Button btn_take_photo, btn_clear_photo;

        /// <summary>
        /// Order matters: HandleEvents needs the views that FindViews binds, and Initial_View must
        /// run after the form has been cleared in FindViews, or the passed record would be wiped.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Vehicle_Entry);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            // Loaded before Initialize_Button below, because clear_form copies _me._login_date
            // into the date field.
            _me = (new DataBase()).LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_title).Text = "VEHICLE READING ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_logo));

            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_end = FindViewById<EditText>(Resource.Id.et_end);
            et_start = FindViewById<EditText>(Resource.Id.et_start);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);

            img_view = FindViewById<ImageViewAsync>(Resource.Id.img_view);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);

            // Starts in the new-entry state, with the form cleared and only Edit and Send visible.
            Initialize_Button();
            this.FindViewById<RelativeLayout>(Resource.Id.main_layout).RequestFocus();
        }
        private void HandleEvents()
        {
            try
            {
                //Date
                this.tv_date.Click += (a, c) =>
                {
                    // Option 1 is the only value this screen passes; UpdateDisplay writes tv_date
                    // either way.
                    ShowDatePickerDialog(tv_date, 1);
                };
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;

                btn_take_photo.Click += btn_Take_Photo_Click;
                btn_clear_photo.Click += Btn_Clear_Photo_Click;
            }
            catch (Exception ex)
            {

            }
        }
        private void Initial_View()
        {
            try
            {
                // Sets the login date first; in mode 10, Populate_Vehicle_Info then replaces it
                // with the record's own date.
                tv_date.Text = _me._login_date;

                _option = Intent.GetIntExtra("option", 0);

                if (_option == 10)
                {
                    BO.LT_Vehicle_BO _cbo = new BO.LT_Vehicle_BO();
                    // The record arrives as JSON under the "LT_Vehicle_BO" key, the same key
                    // LT_Vehicle_Search_Activity uses when it returns a pick.
                    _cbo = JsonConvert.DeserializeObject<BO.LT_Vehicle_BO>(Intent.GetStringExtra("LT_Vehicle_BO"));

                    // With Edit, Send, Delete and Undo all hidden, the shown record cannot be
                    // changed or sent.
                    this.btn_edit.Visibility = ViewStates.Gone;
                    this.btn_send.Visibility = ViewStates.Gone;
                    this.btn_delete.Visibility = ViewStates.Gone;
                    this.btn_undo.Visibility = ViewStates.Gone;
                    Populate_Vehicle_Info(_cbo);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // Opens on today when the field is empty, otherwise on the date already shown, parsed
            // by Convert.ToDateTime.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Stored so the OnDateSet callback, which gets no reference to the tapped field, knows
            // where to write.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {

            // DatePicker months are zero-based, so picking March arrives as monthOfYear 2 and
            // becomes month 3 here.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            //Date
            if (Option == 1)
            {
                // The yyyy-MM-dd text stays parseable by Convert.ToDateTime when the picker is
                // reopened.
                this.tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                this.tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                //Dialog
                AlertDialog.Builder builder = new AlertDialog.Builder(this);

                LayoutInflater layoutInflater = LayoutInflater.From(this);
                View view = layoutInflater.Inflate(Resource.Layout.InformationDialog, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.yesButton);
                Button btn_no = view.FindViewById<Button>(Resource.Id.noButton);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.tv_title);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.tvMessage);

                tv_title.Text = "Send Info";
                tv_message.Text = "Do you want to send bill ?";

                builder.SetView(view);

                AlertDialog ad = builder.Create();
                ad.Show();
                btn_yes.Click += (a, c) =>
                {
                    // Disabling Yes stops a double tap from sending the same record twice before
                    // the dialog closes.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // An empty reference number means a new record, so option 1 inserts; a loaded
                    // record has a reference number, so option 2 updates it.
                    int local_option = 1;

                    if (tv_ref_no.Text.Trim() != "")
                    {
                        local_option = 2;
                    }

                    Set_LT_Vehicle_Ins_Upd_Del(local_option);
                };
                btn_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {


            }
        }
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {

                //Dialog
                AlertDialog.Builder builder = new AlertDialog.Builder(this);

                LayoutInflater layoutInflater = LayoutInflater.From(this);
                View view = layoutInflater.Inflate(Resource.Layout.InformationDialog, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.yesButton);
                Button btn_no = view.FindViewById<Button>(Resource.Id.noButton);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.tv_title);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.tvMessage);

                tv_title.Text = "Delete Info";
                tv_message.Text = "Do you want to delete bill ?";

                builder.SetView(view);

                AlertDialog ad = builder.Create();
                ad.Show();
                btn_yes.Click += (a, c) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // Option 3 asks the service to delete the record identified by the reference
                    // number loaded into tv_ref_no.
                    int local_option = 3;
                    Set_LT_Vehicle_Ins_Upd_Del(local_option);
                };
                btn_no.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO cbo = new BO.LT_User_BO();
                // With option 3, the search screen queries by the logged-in user's own uid.
                cbo._id = _me._uid;

                var intent = new Intent(this, typeof(LT_Vehicle_Search_Activity));

                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(cbo));
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);

                // OnActivityResult matches request code 3 to recognise a record picked on the
                // search screen.
                StartActivityForResult(intent, 3);
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Drops the loaded record by clearing the form and going back to the new-entry
            // buttons, which hides Undo and Delete.
            Initialize_Button();

        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Leaving the search screen without picking gives a non-Ok result, so the form
                // stays as it was.
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    // Clears any earlier record and photo first; Initialize_Button leaves Edit and
                    // Send shown, and Undo and Delete are added for a loaded record.
                    Initialize_Button();

                    BO.LT_Vehicle_BO _cbo = JsonConvert.DeserializeObject<BO.LT_Vehicle_BO>(data.GetStringExtra("LT_Vehicle_BO"));

                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    Populate_Vehicle_Info(_cbo);
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                //Camera
                try
                {
                    if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        // The permission request is asynchronous, so TakePhoto runs straight after
                        // it whether or not access has been granted yet.
                        ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Camera }, 1);
                    }
                }
                catch (Exception ex)
                {

                }
                this.TakePhoto();
            }
            catch (Exception ex)
            {

            }
        }
        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
            }
            catch (Exception ex)
            {

            }
        }

        private async void TakePhoto()
        {
            try
            {
                // The media plugin must finish Initialize before TakePhoto is used.
                await CrossMedia.Current.Initialize();

                // Saves a full-size JPEG at quality 100 under the given name and folder; the call
                // returns null when the user backs out of the camera.
                MediaFile _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Full,

                    CompressionQuality = 100,
                    Name = "my_meter.jpg",
                    Directory = "sample"
                });


                if (_mediaFile == null)
                    return;

                byte[] _imageAsBytes = File.ReadAllBytes(_mediaFile.Path);

                Bitmap _image = BitmapFactory.DecodeByteArray(_imageAsBytes, 0, _imageAsBytes.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    // Clears the previous image before the new bitmap is set; failures here are
                    // ignored so the new photo is still shown.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception ex)
                { }

                img_view.SetImageBitmap(_image);
                // Only a camera capture sets this flag, so only this image is uploaded on Send.
                is_photo_found = true;
            }
            catch (Exception ex)
            {

            }
        }

        private void Populate_Vehicle_Info(BO.LT_Vehicle_BO _cbo)
        {
            try
            {
                // The reference number filled here later decides whether Send updates or inserts.
                tv_ref_no.Text = _cbo._ref;
                tv_date.Text = _cbo._bdt;

                et_start.Text = _cbo._bst;
                et_end.Text = _cbo._bend;

                // The server image is looked up by reference number and shown only when its URL
                // answers. It is for display only, since is_photo_found stays false.
                string img_url = new MyCommon_BLL().Get_Vehicle_Image_URL(_cbo._ref);

                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
                if (new MyCommon_BLL().Is_URL_Exists(img_url))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(img_url, img_view);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Returns every input to its new-entry value; the date falls back to the login date rather
        /// than staying empty.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_date.Text = _me._login_date;

                this.tv_ref_no.Text = "";
                this.et_start.Text = "";
                this.et_end.Text = "";
                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Validates the form, then sends one LT_Vehicle_BO whose _op carries Option: 1 inserts, 2
        /// updates, 3 deletes, as chosen by the Send and Delete handlers. The first failed check
        /// shows a message and returns.
        /// </summary>
        private async void Set_LT_Vehicle_Ins_Upd_Del(int Option)
        {
            try
            {
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }


                // The start reading must be positive; any text that Convert_Decimal_Value turns
                // into 0 or less is refused.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_start.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter start meter number.");
                    return;
                }

                // The end reading is optional, and 0 skips this check. A given end must exceed the
                // start: with a start of 1200, an end of 1200 or 1150 is refused and 1250 passes.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_end.Text) > 0 && (new MyCommon_BLL().Convert_Decimal_Value(et_end.Text) - new MyCommon_BLL().Convert_Decimal_Value(et_start.Text)) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "End meter number cannot less than start meter number.");
                    return;
                }

                BO.LT_Vehicle_BO bo = new BO.LT_Vehicle_BO();
                //store basic data
                bo._ref = tv_ref_no.Text.Trim();
                bo._bdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._bst = et_start.Text.Trim();
                bo._bend = et_end.Text.Trim();
                bo._uid = _me._uid;
                bo._cc = _me._cc.ToString();
                // Uses the method parameter, not the field of the same name that tracks the date
                // picker.
                bo._op = Option.ToString();
                
                // Relies on img_view holding a BitmapDrawable whenever is_photo_found is true.
                // Only TakePhoto sets the flag to true, and Populate_Vehicle_Info and clear_form
                // reset it, so a photo loaded from the server is never re-sent.
                if (is_photo_found == true)
                {
                    Bitmap bitmap = ((BitmapDrawable)img_view.Drawable).Bitmap;

                    MemoryStream stream = new MemoryStream();
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    byte[] bitMapData = stream.ToArray();

                    // The bytes sent are built by ResizeImageAndroid from the displayed bitmap,
                    // with 300 and 450 as its size arguments.
                    bo._img_byte = new MyCommon_BLL().ResizeImageAndroid(bitmap, 300.00F, 450.00F);
                }

                BO.Result_BO rbo = new BO.Result_BO();
                // Shown for the length of the web call and dismissed at the end of the background
                // thread, whether the call succeeds or throws.
                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                try
                {
                    prodialog.Show();

                    // The web call runs off the UI thread; each view change goes back through
                    // RunOnUiThread because Android views may only be touched on the UI thread.
                    new Thread(new ThreadStart(async () =>
                    {
                        
                        try
                        {
                            rbo = await new LT_WebService_Access().Set_LT_Vehicle_Ins_Upd_Del(bo);

                            if (rbo._Result == true)
                            {
                                RunOnUiThread(() => {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // After a successful send the form is cleared and reset to
                                    // new-entry, so the sent record is not left ready to send
                                    // again.
                                    Initialize_Button();
                                    
                                });
                            }
                            else
                            {
                                RunOnUiThread(() => {
                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                });
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                        prodialog.Dismiss();
                    })).Start();
                }catch
                {

                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Hides all four action buttons and clears the form; each Initialize_ method starts here
        /// and then shows the buttons its state needs.
        /// </summary>
        private void Invisible_All_Button()
        {
            this.btn_undo.Visibility = ViewStates.Gone;
            this.btn_delete.Visibility = ViewStates.Gone;
            this.btn_send.Visibility = ViewStates.Gone;
            this.btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }
        private void Initialize_Button()
        {
            Invisible_All_Button();

            this.btn_edit.Visibility = ViewStates.Visible;
            this.btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }

        /// <summary>
        /// Undo and Send shown on a cleared form.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            this.btn_undo.Visibility = ViewStates.Visible;
            this.btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }
        /// <summary>
        /// Shows all four buttons; Invisible_All_Button has already cleared the form, so a record
        /// must be filled in after this call.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();

            this.btn_undo.Visibility = ViewStates.Visible;

            this.btn_edit.Visibility = ViewStates.Visible;
            this.btn_delete.Visibility = ViewStates.Visible;
            this.btn_send.Visibility = ViewStates.Visible;
        }
    }
}

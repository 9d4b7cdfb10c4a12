/*
 * Shows a bill entry form (date, amount, description, bill type and an optional photo) and sends
 * it to a web service as a new bill, an update or a delete. OnCreate binds the views, attaches the
 * handlers and sets the starting state, in that order. The bill type spinner and _list_bill_type
 * are loaded separately but read by the same index, both when sending and when filling the form
 * from a bill. Edit opens a search screen, and the bill it returns fills the form through
 * OnActivityResult. Sending runs the web call on a background thread and passes the result back to
 * the UI thread. An "option" extra of 10 opens a given bill for viewing only, with every action
 * button hidden.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FFImageLoading.Views;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;

namespace ERP
{
    /// <summary>
    /// Rotation and screen size changes do not recreate the activity, so typed values and a taken
    /// photo stay on screen.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Bill_Entry_Activity : Activity, Android.App.DatePickerDialog.IOnDateSetListener
    {
        // Activity component decleration
        Spinner spinner_bill;
        EditText et_amount;
        EditText et_description;
        TextView tv_date;
        TextView tv_ref_no;
        Button btn_edit;
        Button btn_send;
        Button btn_delete;
        Button btn_undo;

        /// <summary>
        /// Built again on each date text click, starting from the date already shown.
        /// </summary>
        DatePickerFragment dialog;
        /// <summary>
        /// Date target set by ShowDatePickerDialog and read by UpdateDisplay; unlike _option, it is
        /// not the launch mode taken from the intent.
        /// </summary>
        int Option;

        /// <summary>
        /// Replaced in FindViews by the locally stored login user, which supplies the default date,
        /// user id and _cc for each request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Holds the same entries as the spinner, so a spinner position maps to a bill type code.
        /// </summary>
        List<BO.Master_BO> _list_bill_type = new List<BO.Master_BO>();

        string _ref_no = "";

        int _option;
        /// <summary>
        /// True only after TakePhoto shows a camera bitmap; clearing, resetting or loading a bill
        /// sets it false, and only when it is true does a send attach an image.
        /// </summary>
        bool is_photo_found;

        ImageViewAsync img_view;
        Button btn_take_photo;
        Button btn_clear_photo;
        /// <summary>
        /// FindViews must run first, because HandleEvents attaches to the views it binds and
        /// Initial_View reads them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Bill_Entry_Activity);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        void FindViews()
        {
            // Loaded before Initialize_Button, whose clear_form reads _me._login_date to fill the
            // date.
            _me =new DataBase().LT_User_Own_Info_Select();

            var tv_header = FindViewById<TextView>(Resource.Id.header_textview);
            tv_header.Text = "BILL ENTRY";

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.header_imageview_user));

            tv_ref_no = FindViewById<TextView>(Resource.Id.textview_BLE_reference);
            tv_date = FindViewById<TextView>(Resource.Id.textview_BLE_date);
            et_description = FindViewById<EditText>(Resource.Id.edittext_BLE_description);
            et_amount = FindViewById<EditText>(Resource.Id.edittext_BLE_amount);
            spinner_bill = FindViewById<Spinner>(Resource.Id.spinner_BLE_bill_type);
            btn_edit = FindViewById<Button>(Resource.Id.button_BLE_edit);
            btn_send = FindViewById<Button>(Resource.Id.button_BLE_send);
            btn_delete = FindViewById<Button>(Resource.Id.button_BLE_delete);
            btn_undo = FindViewById<Button>(Resource.Id.button_BLE_undo);

            img_view = FindViewById<ImageViewAsync>(Resource.Id.imageview_BLE);

            btn_take_photo = FindViewById<Button>(Resource.Id.button_BLE_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.button_BLE_clear_photo);

            // Starts in the default state, with Edit and Send visible and the form cleared.
            Initialize_Button();

            // Gives first focus to the root layout instead of an input field.
            FindViewById<RelativeLayout>(Resource.Id.mainlayout).RequestFocus();

        }//--------------

        void HandleEvents()
        {
            tv_date.Click += (a, e) =>
            {
                // Passes 1 as the date target.
                ShowDatePickerDialog(tv_date, 1);
            };

            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;
        }//------------
        void Initial_View()
        {
            try
            {
                // The spinner and the list must come back in the same order for index lookups to
                // match.
                new LT_Load_Spinner().LT_Load_Bill_Type(this, spinner_bill);
                _list_bill_type = new TempDatabase_Update().Get_BillType_List();

                tv_date.Text = _me._login_date;
                _option = Intent.GetIntExtra("option", 0);
                // Option 10 is view only: the bill comes as JSON in the "LT_Bill_BO" extra and
                // every button is hidden. Any failure here ends in the empty catch and leaves the
                // screen half set up.
                if(_option == 10)
                {
                    string bill_jsonstr = Intent.GetStringExtra("LT_Bill_BO");
                    BO.LT_Bill_BO send_bbo = new BO.LT_Bill_BO();
                    send_bbo = JsonConvert.DeserializeObject<BO.LT_Bill_BO>(bill_jsonstr);
                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;

                    Populate_Bill_Info(send_bbo);

                }

            }
            catch (Exception ex)
            {
            }
        }//-------------
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                // An empty date opens on today. Otherwise Convert.ToDateTime parses the shown
                // text, and text it cannot parse throws into the empty catch, so no dialog opens.
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                this.Option = local_option;
                dialog.Show(this.FragmentManager, null);
            }
            catch (Exception ex)
            {
            }
        }//-----------------
        /// <summary>
        /// monthOfYear counts from zero. Picking March gives 2, and adding 1 makes month 3.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            DateTime dateSelected = new System.DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(dateSelected);
        }
        /// <summary>
        /// Callers pass 1 when no reference is shown, 2 when one is, and 3 from Delete. The date
        /// and amount checks also apply to a delete.
        /// </summary>
        private async void Set_LT_Bill_Ins_Upd_Del(int Option)
        {
            try
            {
                if (tv_date.Text  == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }
                // An amount of 0 or a negative amount stops the send with a message.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter bill amount.");
                    return;
                }

                BO.LT_Bill_BO bo = new BO.LT_Bill_BO();
                bo._ref = tv_ref_no.Text.Trim();
                bo._bdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._bdesc = et_description.Text.Trim();
                bo._bamt = et_amount.Text.Trim();
                // An empty bill type list makes this index fail, and the outer catch then shows
                // the error instead of sending.
                bo._btpc = _list_bill_type[spinner_bill.SelectedItemPosition]._Code;
                bo._uid = _me._uid;
                bo._eby = _me._uid;
                bo._cc =  _me._cc + "";
                bo._op = Option + "";
                if (is_photo_found)
                {
                    // The cast works for the BitmapDrawable that SetImageBitmap puts in the view.
                    // Any other drawable throws into the outer catch, which shows a failure
                    // message.
                    Bitmap bm =((Android.Graphics.Drawables.BitmapDrawable)img_view.Drawable).Bitmap;

                    MemoryStream stream = new MemoryStream();
                    bm.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    // Only the bytes resized to 300 by 450 go into the request.
                    byte[] resize_array = new MyCommon_BLL().ResizeImageAndroid(bm, 300, 450);
                    bo._img_byte = resize_array;
                }

                BO.Result_BO rbo = new BO.Result_BO();
                // Shown before the worker thread starts and dismissed after the call ends, whether
                // it worked or not, because the inner catch swallows errors.
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    prodialog.Show();

                    // The web call runs on a new thread, and every message or view change goes
                    // back through RunOnUiThread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {

                        try
                        {
                            rbo = await new LT_WebService_Access().Set_LT_Bill_Ins_Upd_Del(bo);

                            // On success the form is reset to its default state. On failure the
                            // typed values stay so the user can send again.
                            if (rbo._Result)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                });
                            }


                        }
                        catch (Exception ex)
                        {
                        }

                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                    
                }
            }
            catch (Exception ex)
            {
                // Only errors raised before the worker thread starts reach this message, such as
                // the bill type index or the bitmap cast. Errors inside the thread are swallowed.
                new MyMessageForm().Failure_Message(this, ex.Message);
            }
        }//---------------------
        private void UpdateDisplay(DateTime selectedDate)
        {
            // The date click only ever passes 1. Either branch writes yyyy-MM-dd, the text that
            // ShowDatePickerDialog later parses back.
            if (this.Option == 1)
            {
                this.tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                this.tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }


        /// <summary>
        /// Asks for confirmation in a dialog built from the yes_no layout before anything is sent.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.yes_no_dialog, null);
                var btn_yes = view.FindViewById<Button>(Resource.Id.button_YND_Yes);
                var btn_no = view.FindViewById<Button>(Resource.Id.button_YND_No);
                var lbl_header = view.FindViewById<TextView>(Resource.Id.header_textview);
                var lbl_msg = view.FindViewById<TextView>(Resource.Id.textview_YND_text);
                lbl_header.Text = "Send Info";
                lbl_msg.Text = "Do you want to send ?";
                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    // Disabling Yes stops a second tap from sending the bill twice before the
                    // dialog closes.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    int option = 1;
                    // A bill loaded through Edit shows its reference, so it is sent as 2 (update).
                    // A blank reference sends 1 (new).
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        option = 2;
                    }
                    Set_LT_Bill_Ins_Upd_Del(option);
                   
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
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.yes_no_dialog, null);
                var btn_yes = view.FindViewById<Button>(Resource.Id.button_YND_Yes);
                var btn_no = view.FindViewById<Button>(Resource.Id.button_YND_No);
                var lbl_header = view.FindViewById<TextView>(Resource.Id.header_textview);
                var lbl_msg = view.FindViewById<TextView>(Resource.Id.textview_YND_text);
                lbl_header.Text = "Delete Info";
                lbl_msg.Text = "Do you want to delete bill ?";
                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    // Like Send, this stops a second tap from firing a second delete request.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    Set_LT_Bill_Ins_Upd_Del(3);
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

        /// <summary>
        /// Searches the current user's bills with the start and end date both set to the login
        /// date. Request code 3 is the code OnActivityResult checks for.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
               BO.LT_User_BO bo = new BO.LT_User_BO();
                bo._id = _me._uid;
                Intent nextActivity =   new Intent(this, typeof(LT_Bill_Search_Activity));
                nextActivity.PutExtra("LT_User_BO", JsonConvert.SerializeObject(bo));
                nextActivity.PutExtra("option", 3);
                nextActivity.PutExtra("fr_date", _me._login_date);
                nextActivity.PutExtra("to_date", _me._login_date);
                StartActivityForResult(nextActivity, 3);
            }
            catch (Exception ex)
            {
            }
        }

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Any other request code, or a cancelled search, is ignored.
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    // Must come before Populate_Bill_Info, because Initialize_Button clears the
                    // form and would wipe the loaded bill. Undo and Delete are then added to Edit
                    // and Send.
                    Initialize_Button();
                    string args = data.GetStringExtra("LT_Bill_BO");
                    BO.LT_Bill_BO _bo = JsonConvert.DeserializeObject<BO.LT_Bill_BO>(args);
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    Populate_Bill_Info(_bo);
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// The permission request returns at once, and TakePhoto runs whether or not access is
        /// granted yet.
        /// </summary>
        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (ContextCompat.CheckSelfPermission(Android.App.Application.Context,
                  Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new [] { Android.Manifest.Permission.Camera }, 1);
                    }
                }
                catch (Exception ex){}

                TakePhoto();

            }
            catch (Exception ex)
            {
            }
        }//---------
        /// <summary>
        /// Hides the image and sets the flag false, so the next send carries no image even though
        /// the view still holds the bitmap.
        /// </summary>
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
        } //-----------
        /// <summary>
        /// Takes a photo with the media plugin, reads the saved file, decodes it and shows it. A
        /// cancelled capture returns null and changes nothing.
        /// </summary>
        async void TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                IMedia media = CrossMedia.Current;
                MediaFile file =
                    await media
                        .TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Medium,
                            CompressionQuality = 100,
                            Name = "my_bill.jpg",
                            Directory = "sample"
                        })
                        ;

                if (file == null)
                    return;
                byte[] data = System.IO.File.ReadAllBytes(file.Path);
                Bitmap image = BitmapFactory.DecodeByteArray(data, 0, data.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    // Removes the previous drawable before the new bitmap is set.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception ex) { }
                
                img_view.SetImageBitmap(image);
                is_photo_found = true;

            }
            catch (Exception ex)
            {
            }
        }//----------------
        /// <summary>
        /// Fills the form from a bill. The spinner is matched by bill type code; if no code
        /// matches, the current selection stays.
        /// </summary>
        void Populate_Bill_Info(BO.LT_Bill_BO _cbo)
        {
            try
            {
                tv_ref_no.Text = _cbo._ref;
                tv_date.Text =_cbo._bdt;
                et_amount.Text = _cbo._bamt;
                et_description.Text = _cbo._bdesc;
                for (int i = 0; i < _list_bill_type.Count; i++)
                {
                    // A null bill type code throws here into the catch, which also skips loading
                    // the image.
                    if (_cbo._btpc.Equals(_list_bill_type[i]._Code))
                    {
                        spinner_bill.SetSelection(i);
                        break;
                    }
                }

                // The server image is shown only if its URL exists. is_photo_found stays false, so
                // sending again does not upload it unless a new photo is taken.
                string url = new MyCommon_BLL().Get_Bill_Image_URL(_cbo._ref);
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;


                if (new MyCommon_BLL().Is_URL_Exists(url))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(url, img_view);
                }
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Resets the date to the login date and clears the other fields and the photo; the spinner
        /// selection is not reset.
        /// </summary>
        void clear_form()
        {
            try
            {
                tv_date.Text = _me._login_date;
                tv_ref_no.Text = "";
                et_amount.Text= "";
                et_description.Text= "";

                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Hides all four action buttons and clears the form. The helpers below then show the
        /// buttons each state needs.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }//--
        /// <summary>
        /// Default state with Edit and Send visible. clear_form runs twice, once through
        /// Invisible_All_Button.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }//--
        /// <summary>
        /// State with Undo and Send visible on a cleared form.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }
        /// <summary>
        /// State with all four buttons visible. The form is also cleared here, through
        /// Invisible_All_Button.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }//---
    }

}

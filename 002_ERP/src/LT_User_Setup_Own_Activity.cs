/*
 * Lets the signed-in user view and edit their own profile and photo. FindViews loads the local
 * user record into _me, and Initial_View then uses its id and company code to fetch name, email
 * and mobile from the web service, showing the stored photo only if its URL answers. The photo can
 * come from the camera (then cropped), from the gallery, or be reset to a placeholder; each path
 * returns through OnActivityResult by request code 0, 1 or 2. Saving checks the fields, asks for
 * confirmation in a dialog and sends the record. On success it uploads the shown bitmap by FTP on
 * a background thread, under the name the service returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;

namespace ERP
{
    /// <summary>
    /// Handling orientation and screen size changes here keeps the activity instance alive on
    /// rotation, so uri, file and the picked image are not lost and OnCreate does not refetch from
    /// the service.
    /// </summary>
    [Activity(Label = "User Setup", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_User_Setup_Own_Activity : Activity
    {
        TextView tv_user_id;
        EditText et_f_name;
        EditText et_email;
        EditText et_mobile;
        ImageViewAsync _user_image;
        Button btn_camera;
        Button btn_gallery;
        Button btn_nothing;
        Button btn_send;
        /// <summary>
        /// Replaced in FindViews by the locally stored record; its _uid and _cc key every service,
        /// image URL and FTP call below.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        int _img_option = 1;
        /// <summary>
        /// Set by the camera button and read by Crop_Image, so until a photo has been taken uri is
        /// still null when the image is tapped for cropping.
        /// </summary>
        Android.Net.Uri uri;
        Java.IO.File file;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Profile_Activity);
            // The order matters: FindViews assigns _me and every view field, which Initial_View
            // and HandleEvents read.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        void FindViews()
        {
            // Must run before Initial_View, which shows _me._uid and builds the info request from
            // it.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_action_bar_title).Text = "OFFICER SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_action_bar_login_person_image));

            tv_user_id = FindViewById<TextView>(Resource.Id.tv_ep_user_id);
            et_f_name = FindViewById<EditText>(Resource.Id.et_ep_fname);
            et_email = FindViewById<EditText>(Resource.Id.et_ep_email);
            et_mobile = FindViewById<EditText>(Resource.Id.et_ep_mobile);
            _user_image = FindViewById<ImageViewAsync>(Resource.Id.iv_ep_image);
            btn_camera = FindViewById<Button>(Resource.Id.btn_ep_camera);
            btn_gallery = FindViewById<Button>(Resource.Id.btn_ep_gallery);
            btn_nothing = FindViewById<Button>(2131558958);
            btn_send = FindViewById<Button>(2131558635);

            // Blanks the fields so nothing stale shows before Populate_User_Information fills
            // them.
            Clear_View();
            // Gives focus to the layout container instead of the first EditText.
            FindViewById<RelativeLayout>(Resource.Id.rgt).RequestFocus();
        }
        void Initial_View()
        {
            try
            {
                // The placeholder stays unless Populate_User_Information finds a reachable image
                // URL.
                _user_image.SetImageResource(Resource.Drawable.no_image_available);
                btn_send.Visibility = Android.Views.ViewStates.Visible;
                // The id from the local record stays visible even if the service call fails,
                // because Populate_User_Information swallows its own exceptions.
                tv_user_id.Text = _me._uid;
                Populate_User_Information();
            }
            catch (Exception) { }
        }
        void HandleEvents()
        {
            try
            {
                btn_send.Click += Btn_send_Click;
                btn_camera.Click += btn_camera_Click;
                btn_gallery.Click += Btn_gallery_Click;
                btn_nothing.Click += Btn_nothing_Click;
                _user_image.Click += _user_image_Click;
            }
            catch (Exception) { }
        }
        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked before anything else, since both the save and the photo upload need the
                // network.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                bool IsValid = true;
                BO.Result_BO rbo = new BO.Result_BO();
                BO.LT_User_BO bo = new BO.LT_User_BO();
                bo = Get_User_Object();

                // Full name and mobile are required; each blank field stops the save with its own
                // message.
                if (bo._fn == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter full name.");
                    return;
                }
                if (bo._mob == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter your mobile number.");
                    return;
                }
                // Email is optional: an empty value fails the validator but is let through, while
                // a non-empty invalid one such as "abc" is rejected.
                if (!new MyCommon_BLL().my_IsValid_EmailAddress(bo._em))
                {
                    if (bo._em != "")
                    {
                        new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                        return;
                    }
                }
                AlertDialog.Builder ab = new AlertDialog.Builder(this);
                // Reuses a shared confirmation layout and overwrites its title and message text.
                View v1 = LayoutInflater.Inflate(Resource.Layout.LT_Task_Common_Clear_Location_ssl, null);
                Button btn_ok = v1.FindViewById<Button>(Resource.Id.btn_ep_ok);
                Button btn_cancel = v1.FindViewById<Button>(Resource.Id.btn_ep_nothing);
                TextView tv_ssl_msg = v1.FindViewById<TextView>(Resource.Id.tv_ssl_msg);
                TextView tv_ssl_title = v1.FindViewById<TextView>(Resource.Id.tv_action_bar_title);

                tv_ssl_title.Text = "Save Info";
                tv_ssl_msg.Text = "Do you want to save ?";
                ab.SetView(v1);
                AlertDialog ad = ab.Create();
                ad.Show();
                btn_ok.Click += (a, b) =>
                {
                    ad.Dismiss();
                    if (IsValid)
                    {
                        // The save result carries the outcome in _Result, and on success its
                        // _Message is used as the file name for the photo upload.
                        rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo);
                        if (rbo._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            // The upload runs on its own thread. Exceptions inside
                            // upload_Photo_To_FTP are shown through RunOnUiThread, and the empty
                            // catch here covers anything that escapes.
                            new System.Threading.Thread(async () =>
                            {
                                try
                                {
                                    await upload_Photo_To_FTP(rbo._Message);
                                }
                                catch (Exception)
                                {

                                }
                            }).Start();
                        }
                        else { new MyMessageForm().Failure_Message(this, rbo._Message); }
                    }
                    else
                    {
                        Toast.MakeText(this, rbo._Message, ToastLength.Long).Show();
                    }
                };
                btn_cancel.Click += (a, c) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }
        void btn_camera_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // A new GUID gives every capture its own file in external storage, so an earlier
                // photo is never overwritten.
                file = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, String.Format("file_{0}", Guid.NewGuid()));
                uri = Android.Net.Uri.FromFile(file);
                // ExtraOutput makes the camera write the full image to this file; request code 0
                // sends OnActivityResult on to Crop_Image, which reads the same uri.
                intent.PutExtra(MediaStore.ExtraOutput, uri);
                intent.PutExtra("return-data", true);
                StartActivityForResult(intent, 0);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Camera " + ex.Message);
            }
        }
        void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                // Request code 2: the picked image URI is shown as is, without cropping.
                StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
            }
            catch (Exception) { }
        }

        void Btn_nothing_Click(object sender, EventArgs e)
        {
            try
            {
                // Going back to the placeholder drawable also changes what upload_Photo_To_FTP
                // later reads from the view.
                _user_image.SetImageResource(Resource.Drawable.no_image_available);
            }
            catch (Exception) { }
        }

        void _user_image_Click(object sender, EventArgs e)
        {
            Crop_Image();
        }

        void Crop_Image()
        {
            try
            {
                // Asks any app that handles the implicit crop action to crop the image at uri. The
                // cropped bitmap comes back as the "data" extra because return-data is set, and
                // request code 1 lets OnActivityResult pick it up.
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
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Crop " + ex.Message);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // A camera capture goes straight into cropping with request code 1.
                if (requestCode == 0 && resultCode == Result.Ok)
                {
                    //After taking the picture
                    Crop_Image();
                }
                else if (requestCode == 2 && resultCode == Result.Ok)
                {

                    //After taking the picture from your gallery
                    _user_image.SetImageURI((data.Data));

                }
                else if (requestCode == 1 && data != null) //crop the image 
                {
                    // The crop branch checks only for a non-null intent, not resultCode, and takes
                    // the bitmap from the "data" extra that Crop_Image asked for.
                    Bitmap bitmap = (Bitmap)data.GetParcelableExtra("data");
                    _user_image.SetImageBitmap(bitmap);
                }

            }
            catch (Exception) { }

        }

        void Populate_User_Information()
        {
            try
            {
                List<BO.LT_User_BO> lst = new List<BO.LT_User_BO>();
                BO.LT_User_BO bo = new BO.LT_User_BO();
                // Fetch query for this user: operation 2, with department and location sent as
                // "0".
                bo._cc = (_me._cc).ToString();
                bo._dept = "0";
                bo._loc = "0";
                bo._id = _me._uid;
                bo._op = 2;
                // Only the first returned entry is used; an empty list throws on lst[0], and the
                // catch leaves the fields blank.
                lst = new LT_WebService_Access().Get_Lt_User_Info(bo);
                tv_user_id.Text = lst[0]._id;
                et_f_name.Text = lst[0]._fn;
                et_email.Text = lst[0]._em;
                et_mobile.Text = lst[0]._mob;

                // The image URL is built from user id and company code and loaded only after a
                // HEAD probe succeeds.
                string _img_url = new MyCommon_BLL().Get_User_Image_URL_UserId(bo._id, (bo._cc).ToString());
                if (URLExists(_img_url))
                {
                    new ImageHelper().Load_Image(_img_url, _user_image);
                }
            }
            catch (Exception) { }
        }
        public bool URLExists(string url)
        {
            // Any exception from creating the request or getting the response turns the result
            // into false. That includes a bad URL, a timeout after 1200 ms, or an HTTP error
            // status, which WebRequest reports as a WebException. The response body is never read.
            bool result = true;
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200;
                webRequest.Method = "HEAD";
                webRequest.GetResponse();
            }
            catch
            {
                result = false;
            }
            return result;
        }
        public async Task upload_Photo_To_FTP(string file_name)
        {
            try
            {
                // Whatever the image view currently shows is uploaded; a drawable that is not a
                // BitmapDrawable makes the cast throw, and the catch shows the message as a toast.
                var bitmap = ((BitmapDrawable)_user_image.Drawable).Bitmap;

                if (bitmap.Height == 321)
                    return;

                MemoryStream stream = new MemoryStream();
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                byte[] bitmapData = stream.ToArray();

                // The bytes actually sent are those from ResizeImageAndroid with 130 and 160, and
                // ContentLength matches their length.
                byte[] result = new MyCommon_BLL().ResizeImageAndroid(bitmap, 130, 160);
                FtpWebRequest request;
                // The FTP target is built from the name returned by the save and the company code.
                request = (FtpWebRequest)WebRequest.Create(new MyCommon_BLL().Get_User_Image_FTP(file_name, _me._cc));
                request.Proxy = null;
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Timeout = 60000;
                request.UseBinary = true;
                request.UsePassive = false;
                request.ContentLength = result.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(result, 0, result.Length);
                // The request stream must be closed before GetResponseAsync so the upload is
                // completed and the server's reply can be read.
                requestStream.Close();
                await request.GetResponseAsync();
            }
            catch (Exception e)
            {
                RunOnUiThread(() => Toast.MakeText(this, e.Message, ToastLength.Long).Show());
            }

        }
        void Clear_View()
        {
            tv_user_id.Text = "";
            et_f_name.Text = "";
            et_email.Text = "";
            et_mobile.Text = "";
        }
        BO.LT_User_BO Get_User_Object()
        {
            // en-US title casing capitalises each word, so "john smith" becomes "John Smith", but
            // words already in all capitals, such as "JOHN", are left as they are.
            TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
            BO.LT_User_BO bo = new BO.LT_User_BO();
            try
            {
                bo._id = tv_user_id.Text.Trim();
                bo._cc = (_me._cc).ToString();
                bo._nm = "";
                bo._pwd = "";
                bo._fn = myTI.ToTitleCase(et_f_name.Text.Trim());
                bo._em = et_email.Text.Trim();
                bo._mob = et_mobile.Text.Trim();
                bo._doj = "";
                bo._st = "";
                bo._dept = "";
                bo._loc = "";
                bo._des = "";
                bo._eby = (_me._uid).ToString();
                // Operation 5 with edited-by set to the logged-in user id; fields not edited here
                // are sent empty. If a step throws, the object is returned only partly filled.
                bo._op = 5;
            } catch (Exception) { }
            return bo;
        }
    }
}

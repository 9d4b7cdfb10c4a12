/*
 * Records a visit to a small holder farmer. The user picks one farmer, captures a GPS position and
 * an optional photo, fills in poultry, egg and chicken figures, and sends the record to a web
 * service as an insert, update or delete. Picking a farmer and loading an existing visit both run
 * in other screens, and their results come back through OnActivityResult under request codes 1 and
 * 3. The shared fields _clist, tv_ref_no and is_photo_found decide what is sent: the farmer id,
 * whether the visit is new or existing, and whether image bytes are attached. GPS lookup and the
 * web call run on background threads and reach the views only through RunOnUiThread.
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
using Android.Graphics.Drawables;
using Android.Graphics;
using System.Globalization;
using Plugin.Media;
using  System.IO;
using Android.Support.V4.Content;
using FFImageLoading.Views;
using Android.Support.V4.App;
using Android;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Because orientation and screen-size changes are handled here, Android does not recreate the
    /// activity on rotation, so typed values, the chosen farmer and the displayed photo survive
    /// without being saved to the bundle.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Small_Holder_Farmer_Visit_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the stored row for the logged-in user; its _uid, _cc and
        /// _login_date feed both the visit search and the record sent to the server.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Holds the chosen farmer, and in this class it has either zero entries or exactly one;
        /// sending refuses when it is empty and reads the farmer id from index 0.
        /// </summary>
        List<BO.LT_Customer_View_BO> _clist = new List<BO.LT_Customer_View_BO>();
        LT_Adapter_Listview_Customer_Short adapter_listview;

        String _ref_no = "", _breedid = "";
        EditText et_house_size, et_layer, et_broiler, et_lat, et_lng,et_location,et_distance,et_sasso,et_kienyeji, et_egg_coll_day,et_egg_con_week,et_egg_sales_week,et_egg_price,et_chk_con_week,et_chk_sales_week, et_chk_price, et_other;
        TextView tv_ref_no;
        Button btn_add, btn_loc,btn_edit,btn_send,btn_delete,btn_undo;
        ListView lv_customer;
        int Option;
        /// <summary>
        /// Launch mode read from the intent in Initial_View; the value 10 opens a visit for viewing
        /// only.
        /// </summary>
        int _option;
  
        /// <summary>
        /// True only after TakePhoto displays a newly captured bitmap. Clearing the photo,
        /// clear_form and Populate_Visit_Info all reset it, so an image downloaded for a loaded
        /// visit is not uploaded again unless a new photo is taken.
        /// </summary>
        bool is_photo_found;
 
        ImageViewAsync img_view;
        Button btn_take_photo, btn_clear_photo;


        /// <summary>
        /// The order matters: FindViews assigns every view field that HandleEvents attaches
        /// handlers to, and Initial_View may fill those same views, so it has to run last.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout supplies its own title text and user logo in place of the action bar.
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.LT_Customer_Visit_SHF);
            FindViews();
            HandleEvents();
            Initial_View();
        }


        /// <summary>
        /// Besides binding views, this loads the current user and ends by resetting the form to its
        /// default state with Edit and Send visible.
        /// </summary>
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_title).Text = "Small Holder Farmer Visit";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.userlogo));

            et_lat = FindViewById<EditText>(Resource.Id.et_lat);
            et_lng = FindViewById<EditText>(Resource.Id.et_lng);
            et_location = FindViewById<EditText>(Resource.Id.et_location);
            et_distance = FindViewById<EditText>(Resource.Id.et_distance);

           
            et_house_size= FindViewById<EditText>(Resource.Id.et_house_size);
            et_broiler = FindViewById<EditText>(Resource.Id.et_broiler);
            et_layer = FindViewById<EditText>(Resource.Id.et_layer);
            et_sasso = FindViewById<EditText>(Resource.Id.et_sasso);
            et_kienyeji = FindViewById<EditText>(Resource.Id.et_kienyeji);
            et_egg_coll_day = FindViewById<EditText>(Resource.Id.et_egg_coll_day);
            et_egg_con_week = FindViewById<EditText>(Resource.Id.et_egg_con_week);
            et_egg_sales_week = FindViewById<EditText>(Resource.Id.et_egg_sales_week);
            et_egg_price = FindViewById<EditText>(Resource.Id.et_egg_price);
            et_chk_con_week = FindViewById<EditText>(Resource.Id.et_chk_con_week);
            et_chk_sales_week = FindViewById<EditText>(Resource.Id.et_chk_sales_week);
            et_chk_price = FindViewById<EditText>(Resource.Id.et_chk_price);
            et_other = FindViewById<EditText>(Resource.Id.et_other);



            tv_ref_no = FindViewById<TextView>(Resource.Id.et_task_id);

            lv_customer = FindViewById<ListView>(Resource.Id.lv_attendee);
            
          

            btn_add = FindViewById<Button>(Resource.Id.btn_add);
            btn_loc = FindViewById<Button>(Resource.Id.btn_location);
            btn_edit = FindViewById<Button>(Resource.Id.action_button_edit);
            btn_send = FindViewById<Button>(Resource.Id.action_button_send);
            btn_delete = FindViewById<Button>(Resource.Id.action_button_delete);
            btn_undo = FindViewById<Button>(Resource.Id.action_button_undo);

            img_view = FindViewById<ImageViewAsync>(Resource.Id.img_customer);


            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);
            

            // This has to come after all the FindViewById calls, because the reset writes to every
            // input, button and the list view; an unassigned field would throw here.
            Initialize_Button();
            //Force layout to the top
            FindViewById<RelativeLayout>(Resource.Id.main_container).RequestFocus();

        }


        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_add.Click += Btn_add_Click;
            btn_loc.Click += btn_location_Click;

            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;
         
        }


        /// <summary>
        /// When started with option 10, the visit arrives as JSON in the "LT_Visit_BO" extra. All
        /// four action buttons are hidden so the record cannot be edited, sent or deleted, and then
        /// the form is filled. Any other option keeps the blank form prepared by FindViews, and any
        /// failure is swallowed, leaving that blank form.
        /// </summary>
        private void Initial_View()
        {
            try
            {
               
                _option = Intent.GetIntExtra("option", 0);
                if (_option == 10)
                {
                    BO.LT_SHF_Visit_BO _cbo = new BO.LT_SHF_Visit_BO();
                    _cbo = JsonConvert.DeserializeObject<BO.LT_SHF_Visit_BO>(Intent.GetStringExtra("LT_Visit_BO"));

                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;

                    Populate_Visit_Info(_cbo);
                }
            }
            catch (Exception ex)
            {

            }
        }


      
        /// <summary>
        /// Opens the customer search with the string extra option "1" under request code 1; the
        /// chosen farmer comes back in OnActivityResult.
        /// </summary>
        private   void Btn_add_Click(object sender, EventArgs e)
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
        /// Asks for confirmation before sending. On Yes, the operation code depends on the
        /// reference field: an empty reference sends 1 for a new visit, and a reference filled in
        /// by loading a visit through Edit sends 2.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
               
                AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                View customView = LayoutInflater.Inflate(Resource.Layout.msgboxlayout, null);
             
                Button btn_yes = customView.FindViewById<Button>(Resource.Id.dlg_yes_button);
                Button btn_no = customView.FindViewById<Button>(Resource.Id.dlg_no_button);
                TextView tv_title = customView.FindViewById<TextView>(Resource.Id.tv_title);
                TextView tv_msg = customView.FindViewById<TextView>(Resource.Id.tv_msg);
                tv_title.Text = "Send Info";
                tv_msg.Text = "Do you want to send visit ?";
                // Create the alert dialog
             
                dialog.SetView(customView);
                AlertDialog alertDialog = dialog.Create();
                alertDialog.Show();

                //Handle event for "Yes" button
                btn_yes.Click += (object RetSender, EventArgs RetE) =>
                {
                    // Disabling Yes before dismissing keeps a quick second tap from starting a
                    // second send.
                    btn_yes.Enabled = false;
                    alertDialog.Dismiss();
                    // This local shadows the _option field, so choosing the operation code never
                    // changes the launch mode.
                    int  _option=1;
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        _option = 2;
                    }
                    Set_LT_Customer_Visit_Ins_Upd_Del(_option);
                };
                //Handler event for "No" button
                btn_no.Click += (object RetSender, EventArgs RetE) =>
                {
                    alertDialog.Dismiss();
                };

            }
            catch (Exception ex)
            {
            }
        }


       
        /// <summary>
        /// Confirms, then sends operation code 3. Delete only becomes visible after a visit is
        /// loaded through Edit, so the reference field then holds that visit's reference.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
               
                AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                View customView = LayoutInflater.Inflate(Resource.Layout.msgboxlayout, null);
              
               
                Button btn_yes = customView.FindViewById<Button>(Resource.Id.dlg_yes_button);
                Button btn_no = customView.FindViewById<Button>(Resource.Id.dlg_no_button);
                TextView tv_title = customView.FindViewById<TextView>(Resource.Id.tv_title);
                TextView tv_msg = customView.FindViewById<TextView>(Resource.Id.tv_msg);
                tv_title.Text = "Delete Info";
                tv_msg.Text = "Do you want to delete visit ?";
              
                // Create the alert dialog
              
                dialog.SetView(customView);
                AlertDialog alertDialog = dialog.Create();
                alertDialog.Show();

                //Handle event for "Yes" button
                btn_yes.Click += (object RetSender, EventArgs RetE) =>
                {
                    // Disabled first for the same reason as in the send dialog: a second tap must
                    // not issue a second delete.
                    btn_yes.Enabled = false;
                    alertDialog.Dismiss();

                    Set_LT_Customer_Visit_Ins_Upd_Del(3);
                };
                //Handler event for "No" button
                btn_no.Click += (object RetSender, EventArgs RetE) =>
                {
                    alertDialog.Dismiss();
                };

            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Opens the visit search limited to the current user, with both the from and to dates set
        /// to the login date. It passes option 3 and uses request code 3, and the chosen visit
        /// returns through OnActivityResult.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO oBO = new BO.LT_User_BO();
                oBO._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Customer_Visit_SHF_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject( oBO));
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);
                StartActivityForResult(intent, 3);

            }
            catch (Exception ex)

            {

            }

        }


        /// <summary>
        /// Discards any loaded visit or typed values: the form is cleared and only Edit and Send
        /// stay visible, so the next send is treated as a new visit.
        /// </summary>
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();

        }


        /// <summary>
        /// Request code 1 delivers a chosen farmer and code 3 delivers a chosen visit; a result
        /// other than Ok leaves the form unchanged.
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
                        BO.LT_Customer_View_BO oCustomer = JsonConvert.DeserializeObject<BO.LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO"));
                        // Picking a farmer replaces the list instead of adding to it, so a second
                        // pick swaps the farmer and Count stays at 1.
                        _clist = new List<BO.LT_Customer_View_BO>();
                        _clist.Add(oCustomer);
                        if (_clist != null)
                        {
                            adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.listview_row_customer_basic, _clist,2);
                            try
                            {
                                // Recomputes the distance between the farmer's stored coordinates
                                // and the GPS fields, parsing with the invariant culture so '.' is
                                // the decimal separator on any device locale. If GPS has not been
                                // captured yet, the empty text fails to parse, the error is
                                // swallowed, and the old distance stays.
                                et_distance.Text = new GoogleMap_Utility().distance(double.Parse(oCustomer._lat, CultureInfo.InvariantCulture), double.Parse(oCustomer._lng, CultureInfo.InvariantCulture), double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();
                            }
                            catch(Exception ex)
                            {

                            }
                        }
                        lv_customer.Adapter = adapter_listview;
                      
                        // The screen height is passed in density-independent units, truncated to
                        // an integer; for example, 1920 pixels at density 3.0 gives 640.
                        new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                        lv_customer.NestedScrollingEnabled = true;
                    }
                }
                
                else

                    if (requestCode == 3)
                    {
                        if (resultCode == Result.Ok)
                        {
                            // The form is cleared first and filled afterwards. Reversing the order
                            // would wipe the loaded visit, since Initialize_Button ends with
                            // clear_form.
                            Initialize_Button();

                        BO.LT_SHF_Visit_BO _cbo = new BO.LT_SHF_Visit_BO();
                        _cbo = JsonConvert.DeserializeObject<BO.LT_SHF_Visit_BO>(data.GetStringExtra("LT_Visit_BO"));
                        // With a loaded visit, Undo and Delete join Edit and Send, which
                        // Initialize_Button already made visible.
                        btn_undo.Visibility = ViewStates.Visible;
                        btn_delete.Visibility = ViewStates.Visible;

                        Populate_Visit_Info(_cbo);
                        }
                }
             
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// If the camera permission is missing, it is requested with code 1, but TakePhoto is still
        /// called straight away in the same click without waiting for the user's answer.
        /// </summary>
        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {

              
                try
                {
                   
                        if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != Permission.Granted)
                        {
                            ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 1);
                            
                        }
                    
                }
                catch(Exception ex)
                {

                }
                TakePhoto();
                
            }
            catch
            { }
        }

        /// <summary>
        /// Only hides the image and lowers the flag; the bitmap stays in the view, but with the
        /// flag false a later send attaches no image bytes.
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
        }
               


      

        /// <summary>
        /// Runs as async void, so the click returns at once and any failure ends up in the empty
        /// catch. The photo exists only as the bitmap set on img_view, and the send step reads it
        /// back from the view's drawable.
        /// </summary>
        private async void TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                var imageFile = CrossMedia.Current;
                var _localfilepath = await imageFile.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
                    CompressionQuality = 100
                    ,Name = "my_bill.jpg",
                    Directory = "sample"
                });



                // A null result, as when no photo is taken, ends the method and leaves the
                // previous image and flag untouched.
                if (_localfilepath == null) return;

                var _imageArray = File.ReadAllBytes(_localfilepath.Path);

                Bitmap bitmap = BitmapFactory.DecodeByteArray(_imageArray, 0, _imageArray.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                   

                    // Clears the previous drawable before the new bitmap is set; errors here are
                    // ignored so that the new image is still shown.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch(Exception ex)
                  {

                    }
                img_view.SetImageBitmap(bitmap);
                is_photo_found = true;
            }
            catch (Exception ex)
            {
                

            }
        }



        /// <summary>
        /// Copies every stored value of a visit into the inputs. It then rebuilds a one-entry
        /// farmer list from the visit's own customer fields, so the send guard passes and the
        /// visit's customer id is reused.
        /// </summary>
        private void Populate_Visit_Info(BO.LT_SHF_Visit_BO _cbo)
        {
            try
            {
                tv_ref_no.Text = _cbo._ref;

                et_house_size.Text = _cbo._house_size;
                et_broiler.Text = _cbo._broiler;
                et_layer.Text = _cbo._layer;

                et_lat.Text = _cbo._lat;
                et_lng.Text = _cbo._lng;
                et_distance.Text = _cbo._dist;

                et_sasso.Text = _cbo._sasso;
                et_kienyeji.Text = _cbo._kienyeji;
                et_egg_coll_day.Text = _cbo._egg_coll_day;
                et_egg_con_week.Text = _cbo._egg_con_week;
                et_egg_sales_week.Text = _cbo._egg_sales_week;
                et_egg_price.Text = _cbo._egg_price;
                et_chk_con_week.Text = _cbo._chk_con_week;
                et_chk_sales_week.Text = _cbo._chk_sales_week;
                et_chk_price.Text = _cbo._chk_price;

                et_other.Text = _cbo._other;


                et_location.Text = _cbo._add;

                _clist = new List<BO.LT_Customer_View_BO>();
                BO.LT_Customer_View_BO cbo = new BO.LT_Customer_View_BO();
                cbo._cid = _cbo._cid;
                cbo._cnm = _cbo._cnm;
                cbo._cad = _cbo._add;
                cbo._lnm = _cbo._lnm;

                // The visit's coordinates stand in as the farmer's coordinates, so pressing GPS
                // later measures the distance from the recorded visit position, not from the
                // farmer's master record.
                cbo._lat = _cbo._lat;
                cbo._lng = _cbo._lng;
                _clist.Add(cbo);
                
                if (_clist != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.listview_row_customer_basic, _clist,2);
                }
                lv_customer.Adapter = adapter_listview;
                
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                lv_customer.NestedScrollingEnabled = true;
            }
            catch(Exception ex)
            {

            }
            //Load Image
            try
            {
                // The image lookup uses the visit reference. The view is hidden and the flag
                // lowered before the check, so when no image exists nothing from an earlier visit
                // remains. The image loads asynchronously, and the flag stays false, so a
                // downloaded image is never re-uploaded.
                string url = new MyCommon_BLL().Get_Customer_SHF_Visit_Image_URL(_cbo._ref);
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
                if (new MyCommon_BLL().Is_URL_Exists(url))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(url, img_view);
                }
            }
            catch(Exception ex)
            {

            }

        }

       
        /// <summary>
        /// Resets every input, sets the distance to "0.0" and re-enables house size. It also
        /// installs a new, empty farmer list, so a send is refused until a farmer is picked again.
        /// </summary>
        private void clear_form()
        {
            try
            {
                et_location.Text = "";
                et_house_size.Text = "";
                et_broiler.Text = "";
                et_layer.Text = "";
                et_lat.Text = "";
                et_lng.Text = "";
                tv_ref_no.Text = "";
                et_distance.Text = "0.0";
                et_sasso.Text = "";
                et_kienyeji.Text = "";
                et_egg_coll_day.Text = "";
                et_egg_con_week.Text = "";
                et_egg_sales_week.Text = "";
                et_egg_price.Text = "";
                et_chk_con_week.Text = "";
                et_chk_sales_week.Text = "";
                et_chk_price.Text = "";
                et_other.Text = "";
                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
                lv_customer.Adapter = null;
              
                et_house_size.Enabled = true;
               

                _clist = new List<BO.LT_Customer_View_BO>();
                adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.listview_row_customer_basic, _clist,2);
                lv_customer.Adapter = adapter_listview;


            }
            catch (Exception ex)
            {
            }
        }

        //**********************************
        private async void Set_LT_Customer_Visit_Ins_Upd_Del(int Option)
        {
            // The operation code arrives as a parameter: 1 for insert, 2 for update, 3 for delete.
            // Checks run first, then the record is built from the form, and the web call runs on
            // its own thread.
            try
            {
                // Every operation, delete included, needs a farmer; after a visit is loaded,
                // Populate_Visit_Info provides one.
                if (_clist.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please add small holder farmer for visit.");
                    return;
                }

              

               

                // GPS is required only when the reference is empty; a loaded visit can be updated
                // or deleted without new coordinates.
                if (et_lat.Text.Trim().Length == 0 && tv_ref_no.Text=="")
                {
                    new MyMessageForm().Information_Message(this, "Please add GPS location by clicking GPS button.");
                    return;
                }

               
     
                BO.LT_SHF_Visit_BO oBO = new BO.LT_SHF_Visit_BO();
                // An empty reference combined with operation 1 marks a new visit, and the server
                // receives the operation code as text in _op.
                oBO._ref = tv_ref_no.Text.Trim();
                 oBO._cid = _clist[0]._cid;
                oBO._uid = _me._uid;
                oBO._cc = _me._cc.ToString();
                oBO._op = Option.ToString();

                oBO._lat = et_lat.Text.Trim();
                oBO._lng = et_lng.Text.Trim();
                oBO._add = et_location.Text.Trim();
                oBO._dist = et_distance.Text.Trim();

                oBO._house_size = et_house_size.Text.Trim();
                oBO._layer = et_layer.Text.Trim();
                oBO._broiler = et_broiler.Text.Trim();
                oBO._sasso = et_sasso.Text.Trim();
                oBO._kienyeji = et_kienyeji.Text.Trim();
                oBO._egg_coll_day = et_egg_coll_day.Text.Trim();
                oBO._egg_con_week = et_egg_con_week.Text.Trim();
                oBO._egg_sales_week = et_egg_sales_week.Text.Trim();
                oBO._egg_price = et_egg_price.Text.Trim();
                oBO._chk_con_week = et_chk_con_week.Text.Trim();
                oBO._chk_sales_week = et_chk_sales_week.Text.Trim();
                oBO._chk_price = et_chk_price.Text.Trim();
                oBO._other = et_other.Text.Trim();

                // Only a photo taken in this session is attached. Its bytes come from
                // ResizeImageAndroid applied to the displayed bitmap with the arguments 300 and
                // 450.
                if (is_photo_found == true)
                {
                    Bitmap _bitmap = ((BitmapDrawable)img_view.Drawable).Bitmap;
                    MemoryStream stream = new MemoryStream();
                    _bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    byte[] _array = new MyCommon_BLL().ResizeImageAndroid(_bitmap, 300, 450);

                    oBO._img_byte = _array;
                }


                    BO.Result_BO rbo = new BO.Result_BO();
                // The progress dialog covers the whole round trip and is dismissed from the worker
                // thread once the call returns or fails.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                try
                {
                    prodialog.Show();
                    // The web call runs off the UI thread, so every message and form reset is
                    // posted back with RunOnUiThread. On success the form is cleared for the next
                    // visit. On failure the server's message is shown and the inputs are kept so
                    // the user can retry, and exceptions are swallowed.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        LT_WebService_Access oLT_WebService_Access = new LT_WebService_Access();
                        try
                        {
                            rbo = await oLT_WebService_Access.Set_LT_Customer_Visit_SHF_Ins_Upd_Del(oBO);

                            if (rbo._Result == true)
                            {

                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // Resetting after success also empties the reference field, so
                                    // a repeated Send cannot update the same visit again without
                                    // loading it through Edit.
                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                RunOnUiThread(() => new MyMessageForm().Information_Message(this, rbo._Message));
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

            }
        }



        /// <summary>
        /// Location services and internet access are checked first, and either one missing ends
        /// with a message before any lookup. The current position is then fetched on a worker
        /// thread, and the fields are updated on the UI thread.
        /// </summary>
        private async void btn_location_Click(object sender, EventArgs e)
        {
            try
            {
                if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                    return;
                }

                if (new MyCommon_BLL().isInternetAviable(this) == false)
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                    {
                        BO.LT_Location_BO _lbo = new BO.LT_Location_BO();
                        try
                        {
                            _lbo = await new GoogleMap_Utility().Get_Current_Location();


                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A missing result or a longitude of "0" counts as no fix, and
                                    // the user is asked to try again.
                                    if (_lbo != null && _lbo._longitude != "0")
                                    {
                                        // The location text joins the returned remark with both
                                        // coordinates, while the separate lat and lng fields keep
                                        // the raw values that are sent and used for the distance.
                                        et_location.Text = _lbo._remark + ", Latitude : " + _lbo._latitude + ", Longitude : " + _lbo._longitude;
                                        et_lat.Text = _lbo._latitude;
                                        et_lng.Text = _lbo._longitude;
                                        try
                                        {
                                            // The distance is recalculated only when a farmer is
                                            // already chosen; otherwise it is computed later, when
                                            // a farmer is picked.
                                            if (_clist.Count > 0)
                                            {
                                                et_distance.Text = new GoogleMap_Utility().distance(double.Parse(_clist[0]._lat, CultureInfo.InvariantCulture), double.Parse(_clist[0]._lng, CultureInfo.InvariantCulture), double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();
                                            }
                                        }
                                        catch(Exception ex)
                                        {

                                        }
                                    }
                                    else
                                    {
                                        new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
                                        
                                    }

                                }
                                catch (Exception ex)
                                {

                                }
                            });
                            prodialog.Dismiss();
                        }
                        catch (Exception ex)
                        {

                        }
                    })).Start();

                }
                catch
                {
                }

            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Hides all four action buttons and clears the form; the callers then show the buttons
        /// their state needs.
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
        /// The default state: no visit loaded, with only Edit and Send visible. clear_form runs
        /// again here after the one inside Invisible_All_Button.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }


        /// <summary>
        /// Leaves Undo and Send visible on a cleared form, with house size editable.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            et_house_size.Enabled = true;
            clear_form();
        }

        /// <summary>
        /// Leaves Undo, Edit, Delete and Send visible; the form is cleared through
        /// Invisible_All_Button, and no visit is filled in here.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }



      
    }
}

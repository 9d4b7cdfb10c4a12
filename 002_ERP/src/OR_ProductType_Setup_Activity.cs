/*
 * Lists product types from the web service and lets the user add or edit one through a name field
 * and a status spinner. The screen has two modes set by button visibility. Browse mode shows only
 * New. Entry mode, reached by New or by tapping a row, hides New and shows Undo and Send, and Undo
 * clears the form and goes back to browse mode. Send asks for confirmation, builds a Master_BO
 * from the form (an insert when the code field is empty, an update otherwise), posts it and
 * reloads the list. A successful save sets _is_modified, so the next Back press reloads cached
 * static data on a background thread instead of leaving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

using System.Net.Http;

using System.IO;
using Android.Printing;
using Android.Print.Pdf;
using Android.Database;
using Android.Provider;
using Android.Util;
using Android.Gms.Common;

using Android.Webkit;
using Android.Graphics.Drawables;
using Android.Telephony;
using Java.Util;

using Android.Net;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;

using Android.Media;
using BO;
using Android.Support.V4.View;

using Android.Support.V4.App;
using Android.Support.V7.Widget;

using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Views;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "Product Type Setup", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_ProductType_Setup_Activity : Activity
    {
        /// <summary>
        /// Signed-in user's record from the local database. It supplies _uid and _cc for saves and
        /// _has_access_mm for the reload on Back.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Rows shown in the list view, replaced on every reload. Item clicks index into it by
        /// position, which matches the rows because the adapter is built from this same list.
        /// </summary>
        List<Master_BO> _list = new List<Master_BO>();

        /// <summary>
        /// Set after a successful save and cleared by the background reload in OnBackPressed. While
        /// it is true, Back does not close the screen.
        /// </summary>
        bool _is_modified = false;

        OR_Adapter_Listview_ProductType adapter_listview;

        ListView lv_product_type;
        Spinner spinner_status;
        SpinnerAdapterCommon adapter;
        /// <summary>
        /// Status entries in spinner order. The row-click loop uses it to turn a stored status code
        /// into a spinner position.
        /// </summary>
        List<Master_BO> list_status;

        // data control
        TextView tv_unique_code;
        EditText et_name;
        TextView tv_total_items;
        // button
        Button btn_new, btn_send, btn_undo;

        Android.Gms.Ads.AdView adView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Op_ProductType_Setup_Activity);

            // FindViews must run first, because it loads _me and every view that Initial_View and
            // HandleEvents use.
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            try
            {
                // Read before the view lookups, so if it throws, the catch skips those lookups
                // too.
                _me = new DataBase().LT_User_Own_Info_Select();

                FindViewById<TextView>(Resource.Id.textView_index_toolbar_head_title).Text = "Product Type Setup";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_login_user));

                tv_unique_code = FindViewById<TextView>(Resource.Id.tv_unique_code1);
                et_name = FindViewById<EditText>(Resource.Id.editText_name);

                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                lv_product_type = FindViewById<ListView>(Resource.Id.lv_vehicle_name);

                btn_new = FindViewById<Button>(Resource.Id.button_new);
                btn_send = FindViewById<Button>(Resource.Id.button_send);
                btn_undo = FindViewById<Button>(Resource.Id.button_undo);
                
                FindViewById<RelativeLayout>(Resource.Id.main_container).RequestFocus(); // for onfocus from editittext
            }
            catch (Exception) { }
        }

        private void Initial_View()
        {
            try
            {
                // The spinner and list_status both come from the status list. Their orders must
                // agree for the position-based lookups in the row click and in
                // Get_ProductType_Object.
                new LT_Load_Spinner().Load_Status(this, spinner_status); 
                list_status = new TempDatabase_Update().Get_Status_List(); // for get selected entity by this list

                btn_new.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;

                // Not awaited: the list fills in whenever the web call finishes, after OnCreate
                // has returned.
                Populate_ListView(); // after needed operation complete
            }
            catch (Exception) { }
        }

        private void HandleEvents()

        {
            btn_new.Click += Button_btn_new_Click;         
            btn_undo.Click += Btn_undo_Click;
            btn_send.Click += Btn_send_Click;
            lv_product_type.ItemClick += Lv_product_type_ItemClick;
        }


        // Event Hanling Methord

        private void Lv_product_type_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // New hidden with an empty code means an unsaved new entry is in progress, and
                // tapping a row would overwrite it, so the tap is refused until Undo. In edit mode
                // the code is filled in, so tapping another row just switches to that row.
                if (btn_new.Visibility == ViewStates.Gone && tv_unique_code.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
                    return;
                }
                Clear_View();

                Master_BO _master_BO = new Master_BO();
                _master_BO = _list[e.Position];


                et_name.Text = _master_BO._Name;
                tv_unique_code.Text = _master_BO._Code.ToString();
                et_name.Text = _master_BO._Name;


                // Finds the spinner position whose status code equals the row's _Status_Desc. If
                // none matches, the spinner keeps its previous selection, because Clear_View does
                // not reset it.
                for (int x=0; x < list_status.Count; x++)
                {
                    if (_master_BO._Status_Desc.Equals(list_status[x]._Code))
                    {
                        spinner_status.SetSelection(x);
                        break;
                    }
                }

                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();

                btn_new.Visibility = ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
            }
            catch { }

        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
             // The returned task is not awaited; the save itself happens later, in the dialog's
             // Yes handler.
             ProductType_Set();
        }

        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();

                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        public override void OnBackPressed()
        {
            try
            {
                // After a save, Back first refreshes the cached static data and stays on this
                // screen. The thread clears _is_modified, so the next Back press leaves normally.
                if (_is_modified)
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");

                    try
                    {
                        prodialog.Show();
                        new System.Threading.Thread(new System.Threading.ThreadStart(delegate
                        {
                            try
                            {
                                _is_modified = false;

                                // An _has_access_mm of "1" reloads with level 2; any other value
                                // reloads with level 1.
                                if (_me._has_access_mm == "1")
                                {
                                    // load all
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    //load static data
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }
                            }
                            catch (Exception)
                            {

                            }
                            // Reached after both success and failure, since the catch above
                            // swallows any load error.
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch { }

                    return;
                }
                base.OnBackPressed();

            }
            catch (Exception)
            {
                // Any error while starting the reload still lets the user leave.
                base.OnBackPressed();
            }
        }


        /// <summary>
        /// Marked async but has no await, so it runs synchronously up to showing the dialog and
        /// then returns; the work happens in the button handlers.
        /// </summary>
        private async Task ProductType_Set()
        {
            try
            {
                Android.App.AlertDialog.Builder dialogsave = new Android.App.AlertDialog.Builder(this);
                View dialogView = LayoutInflater.Inflate(Resource.Layout.dialog_message, null);

                Button btn_yes = dialogView.FindViewById<Button>(Resource.Id.btn_dialog_yes);
                Button btn_no = dialogView.FindViewById<Button>(Resource.Id.btn_dialog_no);
                TextView tv_head = dialogView.FindViewById<TextView>(Resource.Id.textView_index_toolbar_head_title);
                TextView tv_action = dialogView.FindViewById<TextView>(Resource.Id.tvAction);

                tv_head.Text = "Save Info";
                tv_action.Text = "Do you want to save ?";

                dialogsave.SetView(dialogView);
                Android.App.AlertDialog ad = dialogsave.Create();
                ad.Show();
                // Validation and saving run only after the user confirms with Yes. No just closes
                // the dialog.
                btn_yes.Click += (object sender, EventArgs e) =>
                {
                    ad.Dismiss();

                    // Only the name is checked. Get_ProductType_Object trims it, so a name made
                    // only of spaces also fails.
                    bool _pass = true;
                    Result_BO _result_save = new Result_BO();
                    Master_BO _master_BO = new Master_BO();

                    _master_BO = Get_ProductType_Object();

                    if (_master_BO._Name == "")
                    {
                        _result_save._Message = "Please enter name.";
                        _pass = false;
                    }
                    

                    if (_pass == true)
                    {
                        // Sent synchronously on the UI thread after confirmation. The _op value in
                        // the object tells the service whether this is an insert or an update.
                        _result_save = new LT_WebService_Access().Set_Product_Type(_master_BO);

                        // Success marks the cached data as changed for OnBackPressed and returns
                        // the form to browse mode by reusing the Undo handler.
                        if (_result_save._Result == true)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            btn_undo.PerformClick(); //click undo button after insert successfully
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, _result_save._Message, ToastLength.Long).Show();
                    }
                    
                    // Runs after every Yes, including a failed validation or a failed save, and is
                    // not awaited.
                    Populate_ListView();
                };
                btn_no.Click += (object sender, EventArgs e) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception) { }
        }


        // Data Methord

        private void Clear_View()
        {
            // Clearing the code is what makes the next save an insert, since
            // Get_ProductType_Object picks _op 1 for an empty code.
            et_name.Text = "";
            tv_unique_code.Text = "";
        }

        private Master_BO Get_ProductType_Object()
        {
            Master_BO _master_BO = new Master_BO();

            try
            {
                _master_BO._Code = tv_unique_code.Text.Trim();
                _master_BO._Name = et_name.Text.Trim();
                // Fetches the status list again and indexes it by spinner position. An
                // out-of-range position throws, and the catch then returns the object with only
                // the fields set so far.
                _master_BO._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;

                // Change Detail
                _master_BO._entry_by = _me._uid;
                _master_BO._c_code = _me._cc;
                // An empty code after New gives _op 1; a code shown after tapping a row gives _op
                // 2.
                _master_BO._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception) { }

            return _master_BO;
        }
        private async Task Populate_ListView()
        {
            try
            {
                // The list is replaced only by a non-null result. On null, or if the call throws,
                // the previous adapter and total label stay as they were.
                _list = await new LT_WebService_Access().Get_Product_Type();

                if (_list != null)
                {
                    adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.lv_layout_4textview, _list, 2);
                    lv_product_type.Adapter = adapter_listview;

                    // With 5 rows the label reads "List of Product Type, Total [5]".
                    tv_total_items.Text = "List of Product Type, Total [" + _list.Count.ToString() + "]";
                }
            }
            catch (Exception) { }
        }
    }
}

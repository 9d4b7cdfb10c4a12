/*
 * Maintains the company's warehouse list. It loads warehouses from a web service into a list view,
 * lets the user open one for editing or start a new entry, and saves the entry after a confirm
 * dialog. The screen switches between a browse mode, with only the New button, and an entry mode,
 * with Undo and Send; an empty code field marks a new entry and a filled one an edit. A successful
 * save sets _is_modified, which makes the next back press reload shared static data instead of
 * closing the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Gms.Ads;
using Android.Views;
using Android.Content;
using BO;
using Android.Support.V4.App;
using Android.Provider;
using Android.Net;
using Android.Text;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Telephony;
using Android.Locations;
using Android.Runtime;

namespace ERP
{
    [Activity(Label = "Warehouse Setup", ConfigurationChanges = ConfigChanges.Orientation |
                                                              ConfigChanges.ScreenSize)]
    public class OR_Warehouse_Setup_Activity : Activity
    {
        #region "Declaration"

        private OR_Adapter_Listview_ProductType adapter_listview;

        private ListView lv_warehouse;
        private Spinner spinner_status;
        private SpinnerAdapterCommon adapter;
        /// <summary>
        /// Status entries read from the temporary database. Position i here is taken to match
        /// spinner position i, both when a warehouse is shown and when it is saved.
        /// </summary>
        private List<Master_BO> list_status;

        private TextView tv_unique_code;
        private EditText et_name;

        private TextView tv_total_items;
        private Button btn_new, btn_send, btn_undo;
        /// <summary>
        /// Set only by a successful save and cleared by the back-press reload.
        /// </summary>
        private bool _is_modified;
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// The rows currently bound to the list view. Item clicks index it by position, so it must
        /// be the same list that was handed to the adapter.
        /// </summary>
        private List<Master_BO> _list = new List<Master_BO>();
        private AdView adView;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Warehouse_Setup_Activity_Layout);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        #region "Events & Methods"

        private void FindViews()
        {
            try {             
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_header).Text = "Warehouse Setup";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ImageView_menu1));
                tv_unique_code = FindViewById<TextView>(Resource.Id.tv_code);
                et_name = FindViewById<EditText>(Resource.Id.et_name);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
                tv_total_items = FindViewById<TextView>(Resource.Id.tv_tot_items);
                lv_warehouse = FindViewById<ListView>(Resource.Id.lv_info);
                btn_new = FindViewById<Button>(Resource.Id.btn_new);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
                FindViewById<RelativeLayout>(Resource.Id.rel_layout_main).RequestFocus();

            }
            catch (Exception ex) { }
        }

        private void Initial_View()
        {
            try
            {
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                list_status = new TempDatabase_Update().Get_Status_List();
                // Starts in browse mode: New is shown, and Undo and Send are hidden.
                btn_new.Visibility= ViewStates.Visible;
                btn_undo.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                // Not awaited, so the list fills in after OnCreate returns.
                Populate_ListView();

            }

            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            btn_new.Click += Button_btn_new_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_send.Click += Btn_send_Click;
            lv_warehouse.ItemClick += Lv_warehouse_ItemClick;

        }

        private void Lv_warehouse_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            try
            {
                // New-entry mode is recognised by a hidden New button together with an empty code.
                // In that mode, opening a row would overwrite the unsaved entry, so it is refused.
                // When an existing warehouse is open its code is filled, so another row may be
                // opened.
                if (btn_new.Visibility == ViewStates.Gone && tv_unique_code.Text.Trim()=="")
                {
                    new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");

                    return;
                }

                Clear_View();
                Master_BO _obj = new Master_BO();
                _obj =_list[e.Position];
                et_name.Text = _obj._Name;
                tv_unique_code.Text = _obj._Code.ToString();
                et_name.Text= _obj._Name;
                // Looks for the status index whose code equals the warehouse's status. If none
                // matches, the spinner keeps its current selection.
                for (int i=0;i<list_status.Count;i++)
                {
                    if(_obj._Status_Desc.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }
                // Switches to entry mode so that the opened warehouse can be saved or dropped.
                btn_new.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

            }
            catch
            {
                
            }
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
            catch
            {

            }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            Warehouse_Set();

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
            catch
            {

            }
        }


        public override void OnBackPressed()
        {
            try
            {
                // After a save, the first back press stays on this screen and refreshes the shared
                // static data on a background thread. The flag is cleared there, so the next back
                // press leaves normally.
                if (_is_modified == true)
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
                                // The user's _has_access_mm value selects argument 2 when it is
                                // "1" and argument 1 otherwise.
                                if(_me._has_access_mm=="1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else{ new TempDatabase_Update().Load_Initial_Static_Variable(1); }
                                
                            }
                            catch (Exception ex) { }
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch { }
                }
                else { base.OnBackPressed(); }
            }
            catch (Exception ex) { base.OnBackPressed(); }
        }
        #endregion

        #region " Methods "
        /// <summary>
        /// Asks for confirmation first; the save itself runs in the Yes handler.
        /// </summary>
        private async Task Warehouse_Set()
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                View mView = LayoutInflater.Inflate(Resource.Layout.MyCommonMessageShow_Layout, null);
                Button btn_yes = mView.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = mView.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_header = mView.FindViewById<TextView>(Resource.Id.tv_header);
                TextView tv_message = mView.FindViewById<TextView>(Resource.Id.tv_message);
                tv_header.Text = "Save Info";
                tv_message.Text = "Do you want to save ?";
                builder.SetView(mView);
                AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += delegate
                {
                    ad.Dismiss();
                    bool _proceed = true;
                    Result_BO res = new Result_BO();
                    Master_BO _obj = new Master_BO();
                    _obj = Get_Warehouse_Object();
                    // The name is trimmed in Get_Warehouse_Object, so a name made only of spaces
                    // is also rejected, with a toast.
                    if (_obj._Name == "") { res._Message = "Please enter name."; _proceed = false; }
                    if (_proceed == true)
                    {
                        // The request is made inside the click handler, and its _Result flag
                        // decides between the success and failure messages.
                        res = new LT_WebService_Access().Set_Warehouse(_obj);
                        if (res._Result == true)
                        {
                            _is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            // Clicking Undo from code clears the fields and returns the screen to
                            // browse mode.
                            btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else { Toast.MakeText(this, res._Message, ToastLength.Long).Show(); }
                    // Runs after every Yes, including when the name is rejected, so the list and
                    // its total are fetched again each time.
                    Populate_ListView();
                };

                btn_no.Click += delegate
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex) { }
        }
     
        /// <summary>
        /// Only the name and code are cleared; the status spinner keeps its last selection.
        /// </summary>
        private void Clear_View()
        {
            et_name.Text = "";
            tv_unique_code.Text = "";
        }

        private BO.Master_BO Get_Warehouse_Object()
        {
            BO.Master_BO _obj = new BO.Master_BO();
            try
            {
                _obj._Code = tv_unique_code.Text.Trim();
                _obj._Name = et_name.Text.Trim();
                // Reloads the status list and takes the entry at the spinner's position, which
                // relies on it being in the same order as when the spinner was filled.
                _obj._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                _obj._entry_by =_me._uid;
                _obj._c_code = _me._cc;
                // An empty code means a new warehouse and gives operation 1; a code from an opened
                // row gives operation 2.
                _obj._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
            
            }
            catch (Exception ex) { }
            return _obj;

        }


        #endregion

        #region " Web Services "

        /// <summary>
        /// Fetches the warehouses and rebinds the list view and the total. For example, four rows
        /// show "List of Warehouse, Total [4]". A null reply leaves the previous adapter and count
        /// on screen.
        /// </summary>
        private async Task Populate_ListView()
        {
            try
            {
                _list = await new LT_WebService_Access().Get_Warehouse();
                 if (_list != null)
                     {
                          adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.OR_Listview_Color_Size_Layout, _list, 2);
                            lv_warehouse.Adapter = adapter_listview;
                            tv_total_items.Text = "List of Warehouse, Total [" + _list.Count.ToString() + "]";
                        }
            }
            catch (Exception ex) { }

        }


    
        #endregion
    }
}

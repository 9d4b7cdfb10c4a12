/*
 * Lets a user choose which users get delivery permission and sends that choice to a web service.
 * OnCreate reads the signed-in user's record from the local database, looks up the views, starts
 * loading the user list on a background thread, and wires the select-all checkbox and the send
 * button. The loaded list is shared through list_user: the adapter renders it, the checkbox sets
 * every entry's _ha flag, and sending packs the ids of flagged entries into an XML string. The
 * caller's "option" extra selects operation 2 instead of 1 for the save.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Gms.Ads;
using Android.Locations;
using System;
using Android.Support.V4.Content;
using Android.Support.V4.App;

using Android.Views;
using Android.Content;
using BO;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using System.Collections.Generic;
using Android;
namespace ERP
{
    [Activity(Label = "", ConfigurationChanges =ConfigChanges.Orientation |
                                                ConfigChanges.ScreenSize)]
    public class OR_Permission_Delivery_Activity : Activity
    {
        #region "Declaration"
        private ListView lv_user;
        private LT_Adapter_User_Permission adapter_listview;
        /// <summary>
        /// Filled by Populate_ListView once the web call returns and null until then, so handlers
        /// that read it must allow for that.
        /// </summary>
        private List<BO.LT_User_Basic_BO> list_user;
        private CheckBox chk_box_all;
        private Button btn_send;
        private LinearLayout lout_location;
        /// <summary>
        /// The signed-in user's own record. FindViews replaces this default with the row from the
        /// local database, and its company code and user id feed both the list request and the
        /// save.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Replaced in FindViews by the "option" intent extra, which is null when the caller sends
        /// none. Only "2" changes the save operation.
        /// </summary>
        private string _option = "1";
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Permission_Delivery_Activity_Layout);
            // FindViews must run first because it loads _me and the view fields that Initial_View
            // and HandleEvents use.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        #region " Events & Methods "

        private void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_header).Text = "Delivery Permission";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.ImageView_menu1));
                lout_location = FindViewById<LinearLayout>(Resource.Id.lout_location);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all); ;
                lv_user = FindViewById<ListView>(Resource.Id.lv_info);
              
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_send.Visibility = ViewStates.Visible;
                _option = Intent.GetStringExtra("option");
                FindViewById<RelativeLayout>(Resource.Id.rel_layout_main).RequestFocus(); 

            }
            catch (Exception ex) { }
        }

        private void Initial_View()
        {
            try
            {
                // Not awaited: the load runs on its own thread, so OnCreate finishes and the
                // handlers are attached before list_user is set.
                Populate_ListView();

            }

            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
           

        }

        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Covers the gap between the screen appearing and the background load finishing.
            if (list_user == null) { return; }
            bool hasaccess = chk_box_all.Checked;
            foreach(var item in list_user)
            { item._ha = hasaccess; }
            // A new adapter is built over the same list so that every row redraws with the updated
            // flags.
            adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_Cus_Listview_UserPermission_Layout, list_user, 3);
            lv_user.Adapter = adapter_listview;
           
        }

        private void Btn_send_Click(object sender, EventArgs e)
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

                    // The web call runs inside this click handler, on the UI thread.
                    btn_yes.Click += delegate
                    {

                        ad.Dismiss();
                        Result_BO res = new Result_BO();
                    BO.LT_User_Location_BO _obj = new LT_User_Location_BO();
                        // Get_User_Object fills in the company code, the entry user and the XML of
                        // selected ids, and _option then overrides the operation it set. For
                        // example, option "2" sends _op 2, while "1" or a missing extra sends 1.
                        _obj = Get_User_Object();
                        _obj._op = 1;
                        if (_option == "2")
                    { _obj._op = 2; }

                    // Only the reply's _Result flag decides which message appears; the list and
                    // checkboxes are left as they are after a save.
                    if (new LT_WebService_Access().Set_Permission_Delivery(_obj)._Result == true)
                        {
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                   
                    };



                    btn_no.Click += delegate
                    {
                        ad.Dismiss();
                  
                };

                }
                catch (Exception ex) { }

        }

        /// <summary>
        /// Builds the save request from _me and the current flags in list_user. If a step throws,
        /// the partly filled object is still returned.
        /// </summary>
        private BO.LT_User_Location_BO Get_User_Object()
        {
            BO.LT_User_Location_BO _obj = new BO.LT_User_Location_BO();
            try
            {
                _obj._c_code = _me._cc;
                _obj._entry_by = _me._uid.ToString();
                _obj._op = 1;
                _obj._xml_str = Get_Xml_String();
              
            }
            catch (Exception ex) { }
            return _obj;

        }
        /// <summary>
        /// Makes a one-column table "uc" holding the id of each user whose _ha is true, in list
        /// order, and turns it into XML through the shared helper. For example, flags true, false,
        /// true on ids 5, 8, 9 give two rows, 5 then 9.
        /// </summary>
        private string Get_Xml_String()
        {
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("uc"));
             int c = 0;
            foreach (var item in list_user)
            {
                
                if (item._ha == true)
                 {
                     // A row is added first and the id is then written into it by index. c counts
                     // only the rows added, so it always equals the new row's index.
                     table.Rows.Add(1);
                     table.Rows[c]["uc"] = item._id;
                    c = c + 1;
                 }

            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(table);
        }
        
   
        #endregion

        #region " Web Services "
        /// <summary>
        /// Shows a progress dialog, then fetches the company's users with operation 1 on a new
        /// thread so that the request does not hold up the screen.
        /// </summary>
        private async Task Populate_ListView()
        {

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                new Thread(async delegate ()
               {
                   try
                   {
                       BO.LT_User_BO _obj = new LT_User_BO();
                       _obj._cc = _me._cc.ToString();
                       _obj._op = 1;
                       List<LT_User_Basic_BO> _list = new List<LT_User_Basic_BO>();
                       _list = await new LT_WebService_Access().Get_Permission_Delivery(_obj);
                       list_user = _list;
                       // The adapter and the list view must be touched on the UI thread, so the
                       // display step is posted there.
                       RunOnUiThread(Show_User_List);
                   }
                   catch { }
                   // Reached whether the fetch succeeded or threw, so the dialog closes in both
                   // cases.
                   prodialog.Dismiss();
               }).Start();
            }
            catch (Exception ex) { }

        }
        private void Show_User_List()
        {
            try
            {
                // A null reply leaves the list view empty, and the select-all checkbox then has
                // nothing to act on.
                if (list_user != null)
                {
                    adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_Cus_Listview_UserPermission_Layout, list_user, 3);
                    lv_user.Adapter = adapter_listview;
                }
            }
            catch { }

        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        
        }




        #endregion
    }
}

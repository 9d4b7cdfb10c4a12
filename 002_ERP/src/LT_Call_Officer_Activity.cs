/*
 * Shows the users that the web service returns for the logged-in user's company, lets the list be
 * narrowed by name, and opens the phone dialer for a tapped user after a yes/no prompt. OnCreate
 * runs FindViews, which loads the local user record into _me. It then runs Initial_View, which
 * starts the service fetch, and HandleEvents. list_user keeps the full fetched list and
 * list_user_current holds the list bound to the ListView. The search handler and the click handler
 * both rely on list_user_current matching what the adapter shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Graphics;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Android.Util;
using Android.Hardware;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Content.PM;
using Firebase.Messaging;
using Android.Views.InputMethods;
using Android.Media;
using Android.Gms.Ads;

namespace ERP
   
{
    [Activity(Label = "",ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Call_Officer_Activity : Activity
    {
        #region ========================== CLASS VARIALBLE AREA ======================

        Spinner spinner_user;

        SearchView sv_user;
        ListView lv_user;
        /// <summary>
        /// Replaced in FindViews by the stored user record. Its company code and user id feed the
        /// service request in Populate_ListView.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<BO.LT_User_Basic_BO> list_user = new List<BO.LT_User_Basic_BO>();
        /// <summary>
        /// Always set together with the adapter, so a clicked row position indexes the same item
        /// that the row shows.
        /// </summary>
        List<BO.LT_User_Basic_BO> list_user_current = new List<BO.LT_User_Basic_BO>();
        string _view_call_option="0";
      
        LT_Adapter_User_For_Call adapter_listview;
     
        //==================admob=======
        AdView adView;

        #endregion

        #region ========================== ACTIVITY EVENTS =========================
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Call_Officer_Layout);

            // Order matters: the views and _me must be set before Initial_View builds the request
            // from _me and before handlers are attached to the views.
            FindViews();
            Initial_View();
            HandleEvents();
        }

        private void FindViews()
        {
            try
            {
                // If reading the local record throws, the catch skips the remaining view lookups,
                // and HandleEvents then attaches nothing.
                _me = new DataBase().LT_User_Own_Info_Select();
               
                this.FindViewById<TextView>(Resource.Id.title_text).Text = "USER INFORMATION";
                new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.login_user_img));

                lv_user = FindViewById<ListView>(Resource.Id.listView1);

                sv_user = FindViewById<SearchView>(Resource.Id.searchView1);
                sv_user.SetQueryHint("Search By User Name");
                _view_call_option = Intent.GetStringExtra("option");
                FindViewById<RelativeLayout>(Resource.Id.HeaderLayout).RequestFocus();
            }
            catch (Exception) { }
        }

        private void Initial_View()
        {
            // Populate_ListView is not awaited, so OnCreate finishes and the screen appears before
            // the fetched list is bound.
            Populate_ListView();
           
        }

        private void HandleEvents()
        {
            try
            {
                sv_user.QueryTextChange += SearchView_QueryTextChange;
                lv_user.ItemClick += listView_ItemClick;
              

            }
            catch (Exception) { }
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The dialog and its buttons are built anew on each tap. The yes handler captures
                // the tapped position and reads it only when pressed.
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.LT_Dialog_YesNo, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.title_text);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.tv_message);
                tv_title.Text = "Info";
                tv_message.Text = "Do you want to call ?";
                alert.SetView(view);
                Android.App.AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (a, c) =>
                {
                    ad.Dismiss();
                    string mobile_no = list_user_current[e.Position]._lc;

                    // ActionDial only fills the dialer with the user's _lc value. The user still
                    // places the call.
                    var uri = Android.Net.Uri.Parse("tel:" + mobile_no);
                    var intent = new Intent(Intent.ActionDial);
                    intent.SetData(uri);
                    this.StartActivity(intent);
                };
                btn_no.Click += (a, c) =>
                    {
                        ad.Dismiss();
                        return;
                    };
            }
            catch (Exception) { }
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Each keystroke rebuilds the adapter from the filtered list, so list_user_current
                // and the displayed rows stay in step.
                list_user_current = FindInsideList(e.NewText);
                adapter_listview = new LT_Adapter_User_For_Call(this, Resource.Layout.LT_Template_User_Info, list_user_current,1);
                
                lv_user.Adapter = adapter_listview;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Returns list_user itself when the text is null or empty, or when matching throws.
        /// Otherwise it returns a new list of users whose _nm contains the text, ignoring case.
        /// Example: the query "Ab" is lowered to "ab" and keeps a user named "xABy".
        /// </summary>
        private List<BO.LT_User_Basic_BO> FindInsideList(string text)
        {
            List<BO.LT_User_Basic_BO> list = new List<BO.LT_User_Basic_BO>();
            try
            {
                list = list_user;
                List<BO.LT_User_Basic_BO> KeepList = new List<BO.LT_User_Basic_BO>();
                if (text != null)
                {
                    if (text.Length > 0)
                    {
                        foreach (BO.LT_User_Basic_BO user in list)
                        {
                            // Null entries are skipped. A null _nm throws, and the catch then
                            // returns the full list.
                            if (user != null)
                            {
                                text = text.ToLower();
                                if (user._nm.ToLower().Contains(text))
                                {
                                    KeepList.Add(user);
                                }
                            }
                        }
                        return KeepList;
                    }
                }
            }
            catch { }
            return list;
        }
        #endregion
        #region ========================== FUNCTION AREA =======================
        private async Task Populate_ListView()
        {
            try
            {
                // The request carries the company code and user id from _me. Department and unit
                // are fixed to "0" and the operation to 2.
                BO.LT_User_Location_BO _user_access_bo = new BO.LT_User_Location_BO();
                _user_access_bo._c_code = _me._cc;
                _user_access_bo._dept_uni_code = "0";
                _user_access_bo._uni_id = "0";
                _user_access_bo._user_id = _me._uid;
               
                _user_access_bo._op = 2;

                list_user = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_user_access_bo);

            
                // A null reply leaves the previous lists and adapter as they were.
                if (list_user != null)
                {
                    list_user_current = list_user;
                    adapter_listview = new LT_Adapter_User_For_Call(this, Resource.Layout.LT_Template_User_Info, list_user,1);

                    lv_user.Adapter = adapter_listview;
                }
                // Set even when the fetch returned null.
                lv_user.TextFilterEnabled = true;
            }
            catch (Exception) { }
          
        }
      
      
       
        #endregion




    }
}

/*
 * Lists the companies the web service returns for the stored account and lets the user switch the
 * app's session to one of them. FindViews loads the stored user into _me and swaps its user id for
 * the admin user id. Populate_ListView then requests the company list with that id, binds it and
 * lets it be filtered by name. Picking a company rewrites the single stored user record with that
 * company's user name and code, downloads its image and opens the main menu. Skip opens the main
 * menu unchanged, and back returns to the login screen.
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
using System.Net;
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
    public class LT_Company_Info_Activity : Activity
    {
        #region ========================== CLASS VARIALBLE AREA ======================

        /// <summary>
        /// After FindViews, its _uid holds the admin user id. The list request and the setup-button
        /// check both read that value.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<BO.LT_Company_BO> _lists = new List<BO.LT_Company_BO>();
        /// <summary>
        /// Bound to the ListView and kept equal to the adapter's list, so a tapped position maps to
        /// the right company.
        /// </summary>
        List<BO.LT_Company_BO> _lists_current = new List<BO.LT_Company_BO>();
        SearchView sv_company;
        ListView lv_company;
        LT_Adapter_Company adapter_listview;

        Button btn_skip, btn_com;
        TextView tv_list;
       
        #endregion

        #region ========================== ACTIVITY EVENTS =========================
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Company_Info_Layout);           
        
            FindViews();
            Initial_View();
            HandleEvents();
        }


        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            _me._uid = _me._admin_uid;

            this.FindViewById<TextView>(Resource.Id.title_text).Text = "COMPANY INFO";
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.login_user_img));
          
            lv_company = FindViewById<ListView>(Resource.Id.listView1);           
            sv_company = FindViewById<SearchView>(Resource.Id.searchView1);
            sv_company.SetQueryHint("Search by Company Name");
            
            btn_skip = FindViewById<Button>(Resource.Id.btn_skip);
            btn_com = FindViewById<Button>(Resource.Id.btn_com);
            // Only the account with this user id sees the company setup button. The same id also
            // changes the list request option in Populate_ListView.
            if (_me._uid == "10001") {
                btn_com.Visibility = ViewStates.Visible;
            }
            tv_list = FindViewById<TextView>(Resource.Id.tv_list);

            FindViewById<RelativeLayout>(Resource.Id.HeaderLayout).RequestFocus();
        }

        private void Initial_View()
        {
            // Not awaited, so the list is bound after OnCreate returns.
            Populate_ListView();
        }

        private void HandleEvents()
        {
            sv_company.QueryTextChange += SearchView_QueryTextChange;
            lv_company.ItemClick += listView_ItemClick;
            btn_skip.Click += Btn_skip_Click;
            btn_com.Click += Btn_com_Click;
        }

        private void Btn_com_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Company_Setup_Activity));
            StartActivity(intent);
        }

        private void Btn_skip_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
            StartActivity(intent);
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            //----wating progress-----
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Please wait...");
            try
            {
                prodialog.Show();
                // The switch runs on a separate thread because it does a blocking image download
                // and database writes. The progress dialog stays up until that work ends, whether
                // or not it succeeded.
                var thread = new System.Threading.Thread(async () =>
                {
                    try
                    {
                        BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                        // The position indexes _lists_current as it stands when this line runs on
                        // the worker thread.
                        _bo = _lists_current[e.Position];

                        // The session is rebuilt from the chosen company: its user name becomes
                        // the user id and its code becomes the company code. The rest of _me is
                        // kept.
                        _me._uid = _bo._user_name;
                        _me._cc = _bo._c_code;

                        //------grabbing initial view-----
                        try
                        {
                            using (WebClient wc = new WebClient())
                            {
                                // A failed download is swallowed here, so the session is still
                                // saved with whatever image _me already held.
                                byte[] bytes = wc.DownloadData(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                if (bytes != null && bytes.Length > 0)
                                {
                                    Bitmap login_user_bm = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                                    _me._user_image = bytes;
                                }
                            }
                        }
                        catch (System.Exception) { }


                        DataBase db = new DataBase();
                        // Deleting all rows first leaves exactly one stored user record, the one
                        // just built.
                        db.LT_User_Access_BO_Delete_All();
                        db.LT_User_Access_BO_Insert(_me);
                        new TempDatabase_Update().Load_Initial_Static_Variable(2);

                    }
                    catch (System.Exception) { }
                    // Reached after success or failure alike, so the main menu opens even when the
                    // switch did not complete.
                    prodialog.Dismiss();
                    Intent intent = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
                    StartActivity(intent);
                });
                thread.Start();
            }
            catch { }
        }
        

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // The count label follows the filtered list. For example, if 3 of 12 companies
                // match, it shows "List of Company : 3".
                _lists_current = FindInsideList(e.NewText);
                adapter_listview = new LT_Adapter_Company(this, Resource.Layout.LT_Row_Layout_Company_List, _lists_current, 1);
                
                lv_company.Adapter = adapter_listview;
                tv_list.Text = "List of Company : " + _lists_current.Count.ToString();
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// Returns the full _lists reference when the text is null or empty, or when matching
        /// throws. Otherwise it returns a new list of companies whose _c_name contains the text,
        /// ignoring case.
        /// </summary>
        private List<BO.LT_Company_BO> FindInsideList(string text)
        {
            List<BO.LT_Company_BO> list = new List<BO.LT_Company_BO>();
            list = _lists;
            try {
                List<BO.LT_Company_BO> KeepList = new List<BO.LT_Company_BO>();
                if (text != null)
                {
                    if (text.Length > 0)
                    {
                        foreach (BO.LT_Company_BO company in list)
                        {
                            if (company != null)
                            {
                                // Lowering the text again for each company leaves an already
                                // lowered string unchanged.
                                text = text.ToLower();
                                if (company._c_name.ToLower().Contains(text))
                                {
                                    KeepList.Add(company);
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
        #region ========================== LOAD VIEW LIST VIEW AREA =======================
        private async Task Populate_ListView()
        {
            try
            {
                BO.LT_Company_BO _bo = new BO.LT_Company_BO();
                // Option "6" is sent for ordinary accounts and "5" for the special id, always with
                // company code "0".
                _bo._user_name = _me._uid;
                _bo._option = "6";
                _bo._c_code = "0";
                if (_me._uid == "10001") {
                    _bo._option = "5";
                }

                _lists = await new LT_WebService_Access().Get_LT_Company_Info_Select(_bo);

                if(_lists!=null)
                {
                    _lists_current = _lists;
                    adapter_listview = new LT_Adapter_Company(this, Resource.Layout.LT_Row_Layout_Company_List, _lists, 1);

                    lv_company.Adapter = adapter_listview;
                }
                // This line sits outside the null check, so a null reply throws here and the catch
                // skips the height and scrolling setup.
                tv_list.Text = "List of Company : " + _lists.Count.ToString();
                // Passes the screen height in density-independent units. For example, 1920 px at
                // density 3 gives 640.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_company, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                lv_company.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// Back opens the login screen instead of closing this one. The default back handling runs
        /// only if starting that activity throws.
        /// </summary>
        public override void OnBackPressed()
        {
            try {
                Intent intent = new Intent(this, typeof(UserLoging_Activity));
                StartActivity(intent);
            }
            catch (Exception) {
                base.OnBackPressed();
            }

        }
    }
}

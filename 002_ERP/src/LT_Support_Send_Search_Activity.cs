/*
 * Lists the current user's support messages from the web service and returns the tapped one to the
 * calling screen. The request is built from the user and company codes in the local database, with
 * option "1". _lists is shared between loading and clicking: the adapter shows it and a tap
 * indexes into it. The choice goes back as a JSON extra named "LT_Support_BO" with Result.Ok, and
 * this screen then finishes.
 */
using Android.App;
using Android.OS;
using BO;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Support.V7.App;
using Newtonsoft.Json;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "",
 ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Support_Send_Search_Activity : Activity
    {
        // User List
        LT_Adapter_Listview_Support_Search adapter_listview;
        ListView lv_info;

        LT_User_Access_BO _me = new LT_User_Access_BO();
        List<LT_Support_BO> _lists = new List<LT_Support_BO>();

        LT_User_BO _user = new LT_User_BO();

        int _option = 1;


        // Android Layout
        TextView tv_name, tv_desig, tv_dept, tv_loc;
        ImageView img_user;
        LinearLayout lout_user;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Support_Info_Search);

            FindViews();

            _option = Intent.GetIntExtra("option", 1);

            HandleEvents();


            Initial_View();
        }

        #region Find layout activity and populate

        private void FindViews()
        {
            // The local user record supplies _uid and _cc for the list request.
            _me = new DataBase().LT_User_Own_Info_Select();

            tv_name = FindViewById<TextView>(Resource.Id.tv_name);
            tv_desig = FindViewById<TextView>(Resource.Id.tv_desig);
            tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
            tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);
            img_user = FindViewById<ImageView>(Resource.Id.imgcomlogo);
            lout_user = FindViewById<LinearLayout>(Resource.Id.current_user_view);
            lv_info = FindViewById<ListView>(Resource.Id.lv_task);

            FindViewById<RelativeLayout>(Resource.Id.rlMainPage).RequestFocus();
        }

        private void HandleEvents()
        {
            lv_info.ItemClick += Lv_info_ItemClick;

        }
        #endregion

        #region Initial views

        private void Initial_View()
        {
            Populate_ListView();
        }
        #endregion

        #region Listview selected

        /// <summary>
        /// Request initiated by che
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Lv_info_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            LT_Support_BO _selectedBO = new LT_Support_BO();

            // The position indexes _lists, the same list the adapter was built from.
            _selectedBO = _lists[e.Position];

            // This intent only carries data back. SetResult delivers it to whichever activity
            // started this one for a result.
            Intent intent = new Intent(this, typeof(LT_Support_Send_Activity));

            intent.PutExtra("LT_Support_BO", JsonConvert.SerializeObject(_selectedBO));
            SetResult(Result.Ok, intent);
            // Finishing right after SetResult returns the chosen record to the caller's
            // OnActivityResult.
            Finish();
        }
        #endregion        

        #region Listview load
        /// <summary>
        /// Load listview
        /// </summary>
        private async void Populate_ListView()
        {
            try
            {
                LT_Support_BO _bo = new LT_Support_BO();

                _bo._uid = _me._uid;
                _bo._cc = _me._cc.ToString();
                _bo._op = "1";

                _lists = await new LT_WebService_Access().Get_Lt_Support_Info(_bo);

                // If the service returns null, no adapter is set and the list stays empty, so no
                // tap can reach _lists.
                if (_lists != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Support_Search(this, Resource.Layout.Lt_Support_Info_Search_ListView,
                    _lists, 1);

                    lv_info.Adapter = adapter_listview;
                }
                
            }
            catch (Exception ex1)
            { 
            }
        }

        #endregion
    }
}

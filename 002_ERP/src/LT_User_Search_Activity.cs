/*
 * Lets the user pick a person from the company's user list and, depending on the "option" extra,
 * either opens a permission screen for that person or returns them to the caller. OnCreate reads
 * the signed-in user from the local database and builds the views. Populate_ListView then fetches
 * all users of that user's company on a background thread into list_user. The search box narrows
 * list_user into list_user_current, which the list, the item click and the load-more button all
 * read. The list first binds only MyStatic_Class._list_view_row rows, and the footer button swaps
 * in the whole current list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// ConfigurationChanges make Android hand rotation and screen-size changes to the running
    /// activity instead of recreating it, so the fetched list and the current filter survive a
    /// rotation without a second web-service call.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_User_Search_Activity : Activity
    {
        Spinner spinner_user;
        SearchView sv_user;
        ListView lv_user;
        /// <summary>
        /// Signed-in user record; its _cc value is the company code sent with the web-service
        /// request in Populate_ListView.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        LT_Adapter_User adapter_listview;
        /// <summary>
        /// Full result of the web-service call; replaced whole on each fetch and never filtered in
        /// place.
        /// </summary>
        List<LT_User_BO> list_user = new List<LT_User_BO>();
        /// <summary>
        /// Rows the screen works with: all of list_user, or the matches of the current search. Load
        /// more and item click both read this list.
        /// </summary>
        List <LT_User_BO> list_user_current = new List<LT_User_BO>();
        TextView tv_company;
        Button _btn_load_more;
        /// <summary>
        /// Mode set by the caller through the "option" extra: "1", "2" and "4" open a permission
        /// screen and "3" returns the picked user. It also picks the title text and the adapter's
        /// last argument.
        /// </summary>
        string _option = "0";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Search_Layout);           
            // Order matters: FindViews loads _me and binds the views that Populate_ListView (via
            // Initial_View) uses, and HandleEvents needs those views and the footer button to
            // exist.
            FindViews();
            Initial_View();
            HandleEvents();                         
        }

        void FindViews()
        {
            try
            {
                // Loaded first because the fetch reads _me._cc.
                _me = new DataBase().LT_User_Own_Info_Select();
                _option = Intent.GetStringExtra("option");

                this.FindViewById<TextView>(Resource.Id.tv_my_title).Text = "USER PERMISSION SELECT";
                if (_option == "3")
                {
                    this.FindViewById<TextView>(Resource.Id.tv_my_title).Text = "OFFICER INFORMATION";
                }
                new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.ImageView_My_Title_User));
                lv_user = FindViewById<ListView>(Resource.Id.ListView_Main);
                tv_company = FindViewById<TextView>(Resource.Id.tv_company);
                sv_user = FindViewById<SearchView>(Resource.Id.SearchView_Main);
                sv_user.SetQueryHint("Search By User Name");
                // The footer button is built in code and attached with AddFooterView, so it sits
                // below the last row and scrolls with the list.
                _btn_load_more = new Button(this);
                _btn_load_more.SetTextColor(Color.ParseColor("#ff4d88"));
                _btn_load_more.SetTextSize(Android.Util.ComplexUnitType.Dip, 17);
                _btn_load_more.Text = "Load More...";
                lv_user.AddFooterView(_btn_load_more);
                // Moves initial focus to the header rather than leaving it for the search box.
                this.FindViewById<RelativeLayout>(Resource.Id.tb_header).RequestFocus();
            }
            catch (Exception ex) { }
        }

        void Initial_View()
        {
            Populate_ListView();
        }

        void HandleEvents()
        {
            try
            {
                sv_user.QueryTextChange += SearchView_QueryTextChange;

                lv_user.ItemClick += listView_ItemClick;
                _btn_load_more.Click += BntLoadMore_Click;

            }
            catch (Exception ex) { }



        }

        private void BntLoadMore_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() => {
                try
                {
                    // Binds the whole of list_user_current, not only its first rows, then hides
                    // the button. For example, if _list_view_row were 20 and 45 users matched, the
                    // list grows from 20 to 45 rows.
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.ProCall_Select_Row, list_user_current, 1);
                    lv_user.Adapter = adapter_listview;
                    _btn_load_more.Visibility = Android.Views.ViewStates.Gone;
                }
                catch (Exception ex) { }
            });
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (_option == "1")
                {
                    Intent new_activity = new Intent(this, typeof(LT_Permission_Department_Activity));
                    // Takes the row from list_user_current unless it is empty, in which case it
                    // falls back to list_user. "_name" joins name and id, so "Ann" and "17" give
                    // "Ann | 17".
                    var user = list_user_current.Count == 0 ? list_user[e.Position] : list_user_current[e.Position];
                    new_activity.PutExtra("_id", user._id);
                    new_activity.PutExtra("_name", user._fn + " | " + user._id);
                    new_activity.PutExtra("_u_desig_n", user._dgn);
                    new_activity.PutExtra("_u_dept_n", user._dtn);
                    new_activity.PutExtra("_u_loc_n", user._ln);
                    StartActivity(new_activity);
                }
                else if (_option == "2")
                {
                    Intent new_activity = new Intent(this, typeof(LT_Permission_Location_Activity));
                    var user = list_user_current.Count == 0 ? list_user[e.Position] : list_user_current[e.Position];
                    new_activity.PutExtra("_id", user._id);
                    new_activity.PutExtra("_name", user._fn + " | " + user._id);
                    new_activity.PutExtra("_u_desig_n", user._dgn);
                    new_activity.PutExtra("_u_dept_n", user._dtn);
                    new_activity.PutExtra("_u_loc_n", user._ln);
                    StartActivity(new_activity);
                }
                else if (_option == "3")
                {
                    var user = list_user_current.Count == 0 ? list_user[e.Position] : list_user_current[e.Position];
                    Intent new_activity = new Intent(this, typeof(LT_User_Setup_Activity));
                    // The whole user goes back as JSON under "user_object" with Result.Ok and the
                    // activity closes; the Intent is only handed to SetResult, so nothing is
                    // started here.
                    new_activity.PutExtra("user_object", JsonConvert.SerializeObject(user));
                    this.SetResult(Result.Ok, new_activity);
                    this.Finish();
                }

                // A separate if rather than else-if, but _option holds a single value, so at most
                // one branch runs. Option "2" is passed on to the next screen.
                if (_option == "4")
                {
                    Intent new_activity = new Intent(this, typeof(LT_Permission_User_Activity));
                    var user = list_user_current.Count == 0 ? list_user[e.Position] : list_user_current[e.Position];
                    new_activity.PutExtra("_id", user._id);
                    new_activity.PutExtra("_name", user._fn + " | " + user._id);
                    new_activity.PutExtra("_u_desig_n", user._dgn);
                    new_activity.PutExtra("_u_dept_n", user._dtn);
                    new_activity.PutExtra("_u_loc_n", user._ln);
                    new_activity.PutExtra("option", "2");
                    StartActivity(new_activity);
                }

            }
            catch (Exception ex) { }
        }
        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Each keystroke refilters from the full list_user, so deleting characters widens
                // the results again.
                list_user_current = FindInsideList(e.NewText);
                if (_option == "3")
                {
                    // Only the first _list_view_row matches are bound; the last argument is 3 for
                    // option "3" and 1 otherwise.
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.ProCall_Select_Row, list_user_current.Take(MyStatic_Class._list_view_row).ToList(), 3);
                }
                else
                {
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.ProCall_Select_Row, list_user_current.Take(MyStatic_Class._list_view_row).ToList(), 1);
                }
                lv_user.Adapter = adapter_listview;
                // The count covers all matches, not only the rows bound.
                tv_company.Text = "Total Users : " + list_user_current.Count;
                if (list_user_current.Count > MyStatic_Class._list_view_row)
                {
                    _btn_load_more.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    _btn_load_more.Visibility = Android.Views.ViewStates.Gone;
                }
                // The second argument is the screen height in dp: 1920 pixels at density 3 gives
                // 640.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Keeps users whose name and id, joined by a space and lowercased, contain the lowercased
        /// query, so "ann 1" finds "Ann 17". Null entries are skipped. A null or empty query
        /// returns list_user itself, not a copy, so list_user_current then refers to that same
        /// list.
        /// </summary>
        private List<LT_User_BO> FindInsideList(string text)
        {
            List<LT_User_BO> searchedList = new List<LT_User_BO>();
            try
            {
                searchedList = list_user;
                List<LT_User_BO> userTemp = new List<LT_User_BO>();
                if (text != null && text.Length > 0)
                {

                    foreach (LT_User_BO item in searchedList)
                    {
                        if (item != null)
                        {
                            // Lowercasing is repeated for each item but gives the same text after
                            // the first pass.
                            text = text.ToLower();
                            if ((item._fn + " "+item._id).ToLower().Contains(text))
                            {
                                userTemp.Add(item);
                            }
                        }
                    }
                    return userTemp;
                }
            }
            catch { }
            // Reached on an empty query and when the search throws, returning list_user
            // unfiltered.
            return searchedList;
        }

        void Populate_ListView()
        {
            try
            {
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The fetch runs on a new thread so the UI thread stays responsive; every view
                    // change is posted back with RunOnUiThread because Android views may only be
                    // touched from the UI thread.
                    new Thread(async delegate ()
                    {
                        try
                        {
                            // The request carries the signed-in user's company code, "0" for
                            // department, location and id, and _op set to 1.
                            LT_User_BO temp = new LT_User_BO();
                            temp._cc = this._me._cc.ToString();
                            temp._dept = "0";
                            temp._loc = "0";
                            temp._id = "0";
                            temp._op = 1;
                            list_user = new LT_WebService_Access().Get_Lt_User_Info(temp);

                            RunOnUiThread(() => {
                                try
                                {


                                    if (list_user != null)
                                    {

                                        // list_user_current becomes the same list object as
                                        // list_user, not a copy.
                                        list_user_current = list_user;
                                        if (_option == "3")
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.ProCall_Select_Row, list_user_current.Take(MyStatic_Class._list_view_row).ToList(), 3);

                                        }
                                        else
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.ProCall_Select_Row, list_user_current.Take(MyStatic_Class._list_view_row).ToList(), 1);
                                        }
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    // An empty result shows a toast but still runs the steps
                                    // below.
                                    if (list_user_current.Count == 0)
                                    {
                                        Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                    }
                                    // With _list_view_row at 20, exactly 20 users hide the button
                                    // and 21 show it.
                                    if (list_user_current.Count <= MyStatic_Class._list_view_row)
                                    {
                                        _btn_load_more.Visibility = Android.Views.ViewStates.Gone;
                                    }
                                    else
                                    {
                                        _btn_load_more.Visibility = Android.Views.ViewStates.Visible;
                                    }
                                    tv_company.Text = "Total officers : " + list_user.Count.ToString();
                                    new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch
                                {

                                }
                            });

                        }
                        catch
                        {
                        }
                        // Outside the inner try, so the dialog is dismissed whether the fetch
                        // succeeded or threw. It runs on the worker thread right after the UI work
                        // is posted, not after that work finishes.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch { }
            }
            catch (Exception ex) { }

        }
    }
}

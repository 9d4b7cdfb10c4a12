/*
 * Lets the user mark users for a task assignment from the list held in
 * MyStatic_Class._lt_user_basic_all. OnCreate binds the views and takes that shared list, then
 * Populate_ListView gathers users whose _ha flag is false into _user_un_assigned and shows its
 * first MyStatic_Class._list_view_row rows. The select-all checkbox sets _ha on each of those
 * users, the search filters the full shared list by name, and Back returns Result.Ok to the
 * caller. The listed objects are the same ones held in the static list, so _ha changes made here
 * stay on them after the activity closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_User_Search_Assign_Activity : Activity
    {
        Spinner spinner_user;
        SearchView sv_user;
        ListView lv_user;
        /// <summary>
        /// Same list object as MyStatic_Class._lt_user_basic_all, assigned in OnCreate and never
        /// copied.
        /// </summary>
        List<LT_User_Basic_BO> list_user = new List<LT_User_Basic_BO>();
        /// <summary>
        /// Rows the screen works with: the unassigned users, or the matches of the current search;
        /// load more binds this list in full.
        /// </summary>
        List<LT_User_Basic_BO> list_user_current = new List<LT_User_Basic_BO>();
        LT_Adapter_User_Search_Assign adapter_listview;
        CheckBox chk_box_all;
        TextView tv_total;
        string _view_call_option = "0";
        /// <summary>
        /// Users whose _ha was false when the screen opened. It is filled once and keeps those
        /// objects even after the checkbox sets their _ha to true.
        /// </summary>
        List<LT_User_Basic_BO> _user_un_assigned = new List<LT_User_Basic_BO>();
        Button _btn_load_more;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Task_Assign_Activity_User);
            FindViews();
            // Must come after FindViews and before Initial_View, because Populate_ListView reads
            // list_user.
            list_user = MyStatic_Class._lt_user_basic_all;
            Initial_View();
            HandleEvents();


        }

        void FindViews()
        {
            try
            {
                this.FindViewById<TextView>(Resource.Id.tv_my_title).Text = "USER ASSIGN";
                new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.ImageView_My_Title_User));
                lv_user = FindViewById<ListView>(Resource.Id.ListView_Main);
                sv_user = FindViewById<SearchView>(Resource.Id.SearchView_Main);
                tv_total = FindViewById<TextView>(Resource.Id.tv_total);
                sv_user.SetQueryHint("Search By User Name");
                _view_call_option = Intent.GetStringExtra("option");
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all);
                _btn_load_more = new Button(this);
                _btn_load_more.SetTextColor(Color.ParseColor("#ff4d88"));
                _btn_load_more.SetTextSize(Android.Util.ComplexUnitType.Dip, 17);
                _btn_load_more.Text = "Load More...";
                // Attached as a footer so the button sits below the last row and scrolls with the
                // list.
                lv_user.AddFooterView(_btn_load_more);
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
                chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
                _btn_load_more.Click += BntLoadMore_Click;

            }
            catch (Exception ex) { }



        }

        private void BntLoadMore_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() => {
                try
                {
                    // Shows all rows of the current list: the search's matches, or all unassigned users.
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Task_Assign_Row_User, list_user_current, 1);
                    lv_user.Adapter = adapter_listview;
                    _btn_load_more.Visibility = Android.Views.ViewStates.Gone;
                }
                catch (Exception ex) { }
            });
        }


        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                // Applies the checkbox state, checked or unchecked, to every user gathered at
                // start, then binds all of them without the row limit, so a search in progress
                // gives way to the full unassigned list.
                if (_user_un_assigned != null)
                {
                    foreach (LT_User_Basic_BO item in _user_un_assigned)
                    {
                        item._ha = chk_box_all.Checked;
                    }
                    list_user_current = _user_un_assigned;
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Task_Assign_Row_User, _user_un_assigned, 1);
                    lv_user.Adapter = adapter_listview;
                }
            }
            catch (Exception ex) { }
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
        void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                list_user_current = FindInsideList(e.NewText);
                if (list_user_current != null)
                {
                    
                    // The null check does not guard the Count calls that follow.
                    // FindInsideList returns list_user, which can be null when the static
                    // list is null.
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Task_Assign_Row_User, list_user_current.Take(MyStatic_Class._list_view_row).ToList(), 1);
                    lv_user.Adapter = adapter_listview;
                }
                tv_total.Text = "Total officers : " + list_user_current.Count.ToString();
                if (list_user_current.Count > MyStatic_Class._list_view_row)
                {
                    _btn_load_more.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    _btn_load_more.Visibility = Android.Views.ViewStates.Gone;
                }
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Sets Result.Ok with an int "option" of 1 in place of the cancel result Back would
        /// otherwise give. The marked users are not in the intent; they exist only as _ha flags on
        /// the shared objects.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Task_Assign_Activity));
                intent.PutExtra("option", 1);
                this.SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch { }
        }
        /// <summary>
        /// Keeps users whose lowercased _nm contains the lowercased query. It searches list_user,
        /// the full shared list, so users whose _ha is already true can appear. A null or empty
        /// query returns list_user itself, so clearing the search also brings those users into
        /// list_user_current.
        /// </summary>
        private List<LT_User_Basic_BO> FindInsideList(string text)
        {
            List<LT_User_Basic_BO> searchedList = new List<LT_User_Basic_BO>();
            try
            {
                searchedList = list_user;
                List<LT_User_Basic_BO> foundList = new List<LT_User_Basic_BO>();
                if (text != null && text.Length > 0)
                {

                    foreach (LT_User_Basic_BO item in searchedList)
                    {
                        if (item != null)
                        {
                            if (item._nm.ToLower().Contains(text.ToLower()))
                            {
                                foundList.Add(item);
                            }
                        }
                    }
                    return foundList;
                }
            }
            catch { }
            return searchedList;
        }

        void Populate_ListView()
        {
            try
            {
                // Keeps the order of the shared list and gathers only users whose _ha is false.
                if (list_user != null)
                {
                    foreach (LT_User_Basic_BO item in list_user)
                    {
                        if (item._ha == false )
                        {
                            _user_un_assigned.Add(item);
                        }
                    }
                    list_user_current = _user_un_assigned;
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Task_Assign_Row_User, _user_un_assigned, 1);
                    lv_user.Adapter = adapter_listview;
                    // The adapter set just above is replaced here by one holding only the first
                    // _list_view_row unassigned users.
                    if (list_user != null)
                    {
                        list_user_current = _user_un_assigned;
                        adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Task_Assign_Row_User, _user_un_assigned.Take(MyStatic_Class._list_view_row).ToList(), 1);
                        lv_user.Adapter = adapter_listview;
                    }
                    // Checks the full shared list, so the toast appears only when there are no
                    // users at all, not when every user is already assigned.
                    if(list_user.Count == 0)
                    {
                        Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                    }
                    if (_user_un_assigned.Count <= MyStatic_Class._list_view_row)
                    {
                        _btn_load_more.Visibility = Android.Views.ViewStates.Gone;
                    }
                    else
                    {
                        _btn_load_more.Visibility = Android.Views.ViewStates.Visible;
                    }
                    // Counts unassigned users only, not the whole shared list.
                    tv_total.Text = "Total officers : " + _user_un_assigned.Count.ToString();
                    // Passes the screen height in dp, pixels divided by density, as the height
                    // limit.
                    new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                    lv_user.NestedScrollingEnabled = true;
                }
            }
            catch (Exception ex) { }
        }
    }
}

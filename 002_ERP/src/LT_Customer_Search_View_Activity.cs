/*
 * Shows a searchable customer list and hands the chosen customer back to the activity that started
 * it. OnCreate finds the views, reads the option extra and wires the handlers, then starts
 * Populate_ListView, which fetches the customers from the web service on a worker thread and fills
 * the list on the UI thread. Typing in the search box filters the fetched list through
 * FindInsideList and shows only the first MyStatic_Class._list_view_row matches, and the footer
 * button swaps in the whole filtered list. Every handler shares two lists: _list_customer holds
 * everything fetched and _list_customer_current holds what the current search matched, and list
 * positions index into the latter.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading;

namespace ERP
{
    /// <summary>
    /// Orientation and screen size changes are declared as handled, so rotating the device keeps
    /// this instance and its loaded lists instead of recreating the activity and fetching again.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Search_View_Activity : Activity
    {
        private LT_Adapter_Listview_Customer_Short adapter_listview;
        private ListView lv_customer;
        private TextView tv_total;
        private SearchView sv_customer;
        private Button _btn_load_more;
        /// <summary>
        /// Holds every customer returned by the web service; FindInsideList always searches this
        /// list, never the filtered one.
        /// </summary>
        private List<BO.LT_Customer_View_BO> _list_customer = new List<BO.LT_Customer_View_BO>();
        /// <summary>
        /// Holds the customers matching the current query, or the same list object as
        /// _list_customer when there is no query; item clicks and the load-more button both read
        /// from it.
        /// </summary>
        private List<BO.LT_Customer_View_BO> _list_customer_current = new List<BO.LT_Customer_View_BO>();
        /// <summary>
        /// Holds the logged-in user's record from the local database, filled in FindViews; its _cc
        /// and _uid go into the web service request.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Read from the "option" extra with 1 as the default; it is passed to each adapter and
        /// returned unchanged with the chosen customer.
        /// </summary>
        private int _option = 0;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_Search_View_Layout);
            FindViews();

            // Read before HandleEvents and Initial_View, so every adapter built afterwards gets
            // the passed value.
            _option = Intent.GetIntExtra("option", 1);

            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Runs first so _me is set before Populate_ListView builds its request.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.toptitle).Text = "CUSTOMER LIST";
            lv_customer = FindViewById<ListView>(Resource.Id.lv_customer);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            sv_customer = FindViewById<SearchView>(Resource.Id.sv_customer);
            sv_customer.SetQueryHint("Search By Customer Name or Mobile Number");

            // Built in code and added as a list footer, so it scrolls with the rows and sits below
            // the last shown item.
            _btn_load_more = new Button(this);
            _btn_load_more.SetTextColor(Android.Graphics.Color.ParseColor("#ff4d88"));
            _btn_load_more.SetTextSize(Android.Util.ComplexUnitType.Dip, 17);
            _btn_load_more.Text = "Load More...";

            lv_customer.AddFooterView(_btn_load_more);

            // Gives focus to the root layout rather than the SearchView when the screen opens.
            FindViewById<RelativeLayout>(Resource.Id.ll_main).RequestFocus();
        }

        private void HandleEvents()
        {
            sv_customer.QueryTextChange += SearchView_QueryTextChange;
            lv_customer.ItemClick += Lv_customer_ItemClick;
            _btn_load_more.Click += BntLoadMore_Click;
        }

        private void Initial_View()
        {
            Populate_ListView();
        }

        /// <summary>
        /// Replaces the adapter with one over the whole of _list_customer_current rather than its
        /// first rows, then hides itself; with a row limit of 20 and 35 matches, the 20 shown rows
        /// become 35. The next query change rebuilds the limited adapter and may show the button
        /// again.
        /// </summary>
        private void BntLoadMore_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() => {
                try
                {
                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_List_View_Item, _list_customer_current, _option);
                    lv_customer.Adapter = adapter_listview;
                    _btn_load_more.Visibility = ViewStates.Gone;
                }
                catch (Exception) { }
            });
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // An empty or null query gives back _list_customer itself, so clearing the search
                // restores the full list.
                _list_customer_current = FindInsideList(e.NewText);

                if (_list_customer_current != null)
                {
                    // Only the first _list_view_row matches go to the adapter; the rest wait for
                    // the load-more button.
                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_List_View_Item, _list_customer_current.Take(MyStatic_Class._list_view_row).ToList(),_option);
                }

                lv_customer.Adapter = adapter_listview;
                tv_total.Text = "Total Customer : " + _list_customer_current.Count.ToString();

                // The button appears only when the matches exceed the shown rows, so a count
                // exactly equal to the limit hides it.
                if (_list_customer_current.Count > MyStatic_Class._list_view_row)
                {
                    _btn_load_more.Visibility = ViewStates.Visible;
                }
                else
                {
                    _btn_load_more.Visibility = ViewStates.Gone;
                }

                // Height in pixels divided by density is the screen height in dp; for example,
                // 1920 px at density 3 gives 640.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }

        private void Lv_customer_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Customer_View_BO _current_customer = new BO.LT_Customer_View_BO();
                // Positions map straight into _list_customer_current because every adapter shows
                // its items from the start of that list, whether limited or not.
                _current_customer = _list_customer_current[e.Position];

                var intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
                // The customer travels as JSON under "LT_Customer_BO" along with the option.
                intent.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(_current_customer));
                intent.PutExtra("option", _option);

                // The intent is handed back to the caller as result data, which it receives in its
                // activity result; the named entry activity is not started here.
                SetResult(Result.Ok, intent);
                Finish();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Matches the lowercased query as a substring of the name, mobile and _cid, ignoring case;
        /// null items are skipped.
        /// </summary>
        private List<BO.LT_Customer_View_BO> FindInsideList(string text)
        {
            List<BO.LT_Customer_View_BO> list = new List<BO.LT_Customer_View_BO>();
            // list refers to _list_customer itself, so the no-query and error paths return that
            // same object.
            list = _list_customer;

            try
            {
                List<BO.LT_Customer_View_BO> n = new List<BO.LT_Customer_View_BO>();

                if (text != null && text.Length > 0)
                {
                    foreach (BO.LT_Customer_View_BO item in list)
                    {
                        if (item != null)
                        {
                            text = text.ToLower();

                            // The three fields are joined with spaces, so a query can span them:
                            // for _cnm "Rahim Store", _cmo "555" and _cid "12" the text is "Rahim
                            // Store 555 12", which both "STORE" and "555 1" match.
                            string _filter_return = item._cnm + " " + item._cmo + " " + item._cid;

                            if (_filter_return.ToLower().Contains(text))
                            {
                                n.Add(item);
                            }
                        }

                    }

                    // A query that matches nothing returns an empty list, not null.
                    return n;
                }
            }
            catch { }

            // Reached for a null or empty query and when the search throws; in either case the
            // caller gets the full fetched list.
            return list;
        }

        private async void Populate_ListView()
        {
            // The dialog is shown here on the UI thread, the web call runs on a new thread, and
            // the list views are touched only inside RunOnUiThread.
            ProgressDialog _progress_bar = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                _progress_bar.Show();

                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        BO.LT_Customer_BO p = new BO.LT_Customer_BO();
                        // The request uses _op "3" and "0" for _oid, _cid and _lid; only _cc and
                        // _uid vary, and both are taken from _me.
                        p._op = "3";
                        p._cc = _me._cc;
                        p._uid = _me._uid;
                        p._oid = "0";
                        p._cid = "0";
                        p._lid = "0";

                        LT_WebService_Access _da = new LT_WebService_Access();
                        _list_customer = await _da.Get_Lt_Customer_Short_Info(p);

                        // Both fields share the same list object until a search replaces
                        // _list_customer_current.
                        _list_customer_current = _list_customer;

                        RunOnUiThread(() => {
                            try
                            {
                                if (_list_customer != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_List_View_Item, _list_customer_current.Take(MyStatic_Class._list_view_row).ToList(),_option);
                                    lv_customer.Adapter = adapter_listview;
                                }

                                if (_list_customer.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }

                                // The total counts every fetched customer, not just the rows
                                // shown.
                                tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();

                                if (_list_customer_current.Count > MyStatic_Class._list_view_row)
                                {
                                    _btn_load_more.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    _btn_load_more.Visibility = ViewStates.Gone;
                                }

                                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                                lv_customer.NestedScrollingEnabled = true;
                            }
                            catch (Exception) { }
                        });
                    }
                    catch (Exception) { }

                    // Dismissed whether the fetch succeeded or threw, because the exceptions
                    // inside are caught first.
                    _progress_bar.Dismiss();
                })).Start();
            }
            catch {
            }
        }
    }
}

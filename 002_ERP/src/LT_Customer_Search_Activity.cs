/*
 * Shows a searchable list of customers fetched from a web service for the signed-in user, and
 * either hands the picked customer back to the caller or opens its detail screen.
 * Populate_ListView loads the full list once on a background thread into _list_customer. Typing in
 * the search view filters it into _list_customer_current. The list view shows only the first
 * MyStatic_Class._list_view_row rows until the footer "Load More..." button swaps in the whole
 * filtered list. Item clicks index into _list_customer_current, and the "option" extra read at
 * start decides what a click does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Graphics;
using Android.Speech;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "",ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Customer_Search_Activity : Activity
    {
        /// <summary>
        /// Full result of the web service call; it stays unchanged while the user types and is the
        /// source every search filters.
        /// </summary>
        private List<BO.LT_Customer_BO> _list_customer = new List<BO.LT_Customer_BO>();
        /// <summary>
        /// Rows matching the current search text; click positions are looked up here. After
        /// loading, and whenever the search text is empty, it is the same list object as
        /// _list_customer.
        /// </summary>
        private List<BO.LT_Customer_BO> _list_customer_current = new List<BO.LT_Customer_BO>();

        private LT_Adapter_Listview_Customer adapter_listview;

        /// <summary>
        /// Signed-in user's record, read from the local database in FindViews; its _cc and _uid go
        /// into the service request.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        private ListView lv_customer;
        private TextView tv_total;
        private SearchView sv_customer;
        private Button _btn_load_more;

        /// <summary>
        /// Read from the "option" extra, defaulting to 1 when the caller sets none; 1 and 3 return
        /// the chosen customer as a result, 2 opens the detail screen.
        /// </summary>
        private int _option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.lt_customer_search);
            FindViews();
            // Read before Initial_View starts loading, because every adapter is built with it.
            _option = Intent.GetIntExtra("option",1);
            HandleEvents();
            Initial_View();

        }


        //==========================================================
        //====================== EVENTS WORK =======================
        //==========================================================
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<TextView>(Resource.Id.tv_header_text).Text = "CUSTOMER LIST";
            lv_customer = this.FindViewById<ListView>(Resource.Id.lv_customer);
            tv_total = this.FindViewById<TextView>(Resource.Id.tv_total);
            sv_customer = this.FindViewById<SearchView>(Resource.Id.sv_customer);
            sv_customer.SetQueryHint("Search By Customer Name or Mobile Number");

            // The footer button is created in code and attached before any adapter is set; its
            // visibility is set after every load or search from the match count.
            _btn_load_more = new Button(this);
            _btn_load_more.SetTextColor(Color.ParseColor("#ff4d88"));
            _btn_load_more.SetTextSize(Android.Util.ComplexUnitType.Dip, 17);
            _btn_load_more.Text = "Load More...";
            lv_customer.AddFooterView(_btn_load_more);

            // Gives initial focus to the header layout rather than the search view.
            this.FindViewById<RelativeLayout>(Resource.Id.tr_header_footer).RequestFocus();
        }
        private void HandleEvents()
        {
            sv_customer.QueryTextChange += new EventHandler<SearchView.QueryTextChangeEventArgs>(SearchView_QueryTextChange);
            lv_customer.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(Lv_customer_ItemClick);
            _btn_load_more.Click += new EventHandler(BntLoadMore_Click);
        }
        private void BntLoadMore_Click(object sender, EventArgs e)
        {

            // Replaces the paged adapter with one over every row of _list_customer_current and
            // then hides the button, so one click shows all matches rather than a next page.
            RunOnUiThread(() =>
            {
                try
                {
                    adapter_listview = new LT_Adapter_Listview_Customer(this, Resource.Layout.lt_custmer_list_view, _list_customer_current,_option);
                    lv_customer.Adapter = adapter_listview;
                    _btn_load_more.Visibility = ViewStates.Gone;
                }
                catch (Exception ex1)
                {

                }
            });
        }
        private void Initial_View()
        {
            Populate_ListView();
        }



        ////===============================================================================
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // A null or empty query returns the unfiltered list, so clearing the box restores
                // all customers.
                _list_customer_current = FindInsideList(e.NewText);

                if (_list_customer_current != null)
                {
                    // Binds only the first MyStatic_Class._list_view_row matches; with a page size
                    // of 20 and 35 matches, 20 rows show and the load-more button becomes visible.
                    adapter_listview = new LT_Adapter_Listview_Customer(this, Resource.Layout.lt_custmer_list_view, _list_customer_current.Take(MyStatic_Class._list_view_row).ToList(), _option);
                    lv_customer.Adapter = adapter_listview;
                }
                // The total counts all matches, not just the rows on screen.
                tv_total.Text = "Total Customer : " + _list_customer_current.Count.ToString();

                if (_list_customer_current.Count > MyStatic_Class._list_view_row)
                {
                    _btn_load_more.Visibility = ViewStates.Visible;
                }
                else
                {
                    _btn_load_more.Visibility = ViewStates.Gone;
                }

                // Passes the screen height in density-independent pixels, e.g. 1920 pixels at
                // density 3.0 gives 640.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                lv_customer.NestedScrollingEnabled = true;


            }
            catch (Exception ex1)
            { }


        }
        private void Lv_customer_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                BO.LT_Customer_BO _customer_bo = new BO.LT_Customer_BO();
                // Positions line up with _list_customer_current because each adapter is built from
                // that list's leading rows in the same order.
                _customer_bo = _list_customer_current[e.Position];

                if (_option == 1 || _option == 3)
                {
                    Intent _customer_entry = new Intent(this, typeof(LT_Customer_Entry_Activity));
                    // The customer travels as JSON text under the key "LT_Customer_BO".
                    _customer_entry.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(_customer_bo));
                    _customer_entry.PutExtra("option", _option);
                    SetResult(Result.Ok, _customer_entry);
                    Finish();
                }
                else if (_option == 2)
                {
                    Intent _customer_detail = new Intent(this, typeof(LT_Customer_Detail_Activity));
                    _customer_detail.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(_customer_bo));
                    // The detail screen always receives option 1, whatever this screen was started
                    // with.
                    _customer_detail.PutExtra("option", 1);
                    StartActivity(_customer_detail);

                }
            }
            catch (Exception ex1)
            {
            }

        }
        /// <summary>
        /// Case-insensitive substring match against _cnm, _cmo and _cid joined with spaces, so a
        /// query can span two fields; joined text "Alpha Store 0123 7" matches both "store" and
        /// "store 01". Null records are skipped. For null or empty text, or when an exception
        /// occurs, _list_customer itself is returned rather than a copy.
        /// </summary>
        private List<BO.LT_Customer_BO> FindInsideList(string text)
        {
            List<BO.LT_Customer_BO> _return_searched_info = new List<BO.LT_Customer_BO>();
            _return_searched_info = _list_customer;

            try
            {
                List<BO.LT_Customer_BO> queryCustomers = new List<BO.LT_Customer_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (var customer in _return_searched_info)
                    {
                        if (customer != null)
                        {
                            text = text.ToLower();
                            if ((customer._cnm + " " + customer._cmo + " " + customer._cid).ToLower().Contains(text)) { queryCustomers.Add(customer); }
                        }
                    }
                    return queryCustomers;
                }
            }
            catch { }
            return _return_searched_info;
        }

        private async void Populate_ListView()
        {
            // The progress dialog is shown before the worker starts and dismissed at the end of
            // the worker whether or not the fetch succeeded.
            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // Runs the fetch on a new thread; every view update is posted back with
                // RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        BO.LT_Customer_BO _ba = new BO.LT_Customer_BO();
                        // Fixed request values; only the company code and user id come from the
                        // signed-in user.
                        _ba._op = "4";
                        _ba._cc = _me._cc;
                        _ba._uid = _me._uid;
                        _ba._oid = "0";
                        _ba._cid = "0";
                        _ba._lid = "0";

                        _list_customer = await new LT_WebService_Access().Get_Lt_Customer_Info_New(_ba);
                        // Both fields now point to the same list, so a search before any typing
                        // starts from all records.
                        _list_customer_current = _list_customer;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (_list_customer != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Customer(this, Resource.Layout.lt_custmer_list_view, _list_customer.Take(MyStatic_Class._list_view_row).ToList(),_option);
                                    lv_customer.Adapter = adapter_listview;
                                }
                                // An empty result shows a toast, but still sets the total to 0 and
                                // hides the load-more button.
                                if (_list_customer.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Short).Show();
                                }
                                // The button shows only when rows remain past the first page, e.g.
                                // 21 records with a page size of 20.
                                if (_list_customer_current.Count <= MyStatic_Class._list_view_row)
                                {
                                    _btn_load_more.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    _btn_load_more.Visibility = ViewStates.Visible;
                                }

                                tv_total.Text = "Total Customer : " + _list_customer.Count.ToString();

                                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_customer, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                                lv_customer.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex1)
                            {
                            }
                        });
                    }
                    catch (Exception ex1)
                    {
                    }
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {
            }
        }
    }
}

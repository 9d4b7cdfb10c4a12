/*
 * Lists the collections that a web service call returns for the signed-in user's company, then
 * hands the tapped collection's reference back to the screen that opened this one. OnCreate reads
 * the user record first, because Populate_ListView builds its query from it. The fetch runs on a
 * worker thread and the list is bound on the UI thread. Header_Text, Status_Filter and
 * Open_Collection are virtual, so the verify screen reuses the whole load-and-list flow with its
 * own title, status and tap action.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Lists the company's collections; a tap returns its reference to Collection Entry as
    /// "ref_no" (string). Started for result by OR_CollectionEntry_Activity, no extras.
    /// </summary>
    [Activity(Label = "Collection Search", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Collection_Search_Activity : Activity
    {
        /// <summary>
        /// FindViews replaces this with the stored own-user record; the query reads its company
        /// code and user id.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        OR_Adapter_Listview_Collection adapter_collection;
        ListView lv_collection;
        TextView tv_total;
        /// <summary>
        /// Holds the same list the adapter shows, so a tap's position indexes it directly; it stays
        /// empty until the first load finishes.
        /// </summary>
        List<BO.Collection_View_BO> _list_all = new List<BO.Collection_View_BO>();

        /// <summary>The header text, and the status of the collections listed ("" = every status).</summary>
        protected virtual string Header_Text => "Collection Search";
        protected virtual string Status_Filter => "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Collection_List_Layout);
            FindViews();
            HandleEvents();
            // Must run after FindViews, which sets _me and the views that the load fills.
            Populate_ListView();
        }

        void FindViews()
        {
            _me = (new DataBase()).LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_title).Text = Header_Text;
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            lv_collection = FindViewById<ListView>(Resource.Id.lv_collection);
        }

        void HandleEvents()
        {
            lv_collection.ItemClick += Lv_collection_ItemClick;
        }

        void Lv_collection_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A tap before the load finishes, or any other failure here, is caught and does
                // nothing.
                Open_Collection(_list_all[e.Position]._ref);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>The tapped collection goes back to Collection Entry as "ref_no".</summary>
        protected virtual void Open_Collection(string ref_no)
        {
            Intent intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
            intent.PutExtra("ref_no", ref_no);
            // Returning Ok with the reference lets the caller that started this screen for result
            // pick it up; Finish then returns to that caller.
            SetResult(Result.Ok, intent);
            Finish();
        }

        protected void Populate_ListView()
        {
            try
            {
                BO.Collection_BO cbo = new BO.Collection_BO();
                cbo._c_code = _me._cc;
                cbo._entry_by = _me._uid;
                // The status comes from the virtual property: empty here for every status, "1" on
                // the verify screen.
                cbo._cs_id = Status_Filter;
                // No date range is sent: both dates are empty strings.
                cbo._fr_date = "";
                cbo._to_date = "";
                cbo._op = 1;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                // The dialog cannot be cancelled, so the screen stays blocked until Dismiss runs
                // below.
                prodialog.Show();
                new Thread(async delegate ()
                {
                    try
                    {
                        List<BO.Collection_View_BO> _list = await new LT_WebService_Access().Get_Collection_Customer_List(cbo);
                        // Views may only be touched on the UI thread, so the binding is posted
                        // there from the worker.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                _list_all = _list;
                                adapter_collection = new OR_Adapter_Listview_Collection(this, Resource.Layout.OR_Collection_Row, _list_all, 1);
                                lv_collection.Adapter = adapter_collection;
                                tv_total.Text = "Total : " + _list_all.Count.ToString();
                                if (_list_all.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                    }
                    // This line is reached whether the fetch succeeded or threw, so a failed fetch
                    // still closes the dialog; the posted binding may run after the dialog has
                    // closed.
                    prodialog.Dismiss();
                }).Start();
            }
            catch (Exception ex)
            {
            }
        }
    }
}

/*
 * Shows the licences that can be bought, runs a Google Play in-app purchase for the one the user
 * taps, and reports each step to the server. Initial_View fetches the product list on a background
 * thread and binds it to the list view. A tap copies that item into _billing_bo, posts it with
 * option "2", then starts Purchase_License. Purchase_License and OnActivityResult both fill
 * _billing_bo and post it again with option "1". _list_billing and _billing_bo are shared between
 * these methods, and a tap can only index _list_billing once the adapter built from it is showing.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using BO;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Purchase : Activity
    {
        #region Variable

        Adapter_Listview_Purchase _adapter;
        #endregion
        // Android Layout
        ListView lv_product;

        List<Billing_BO> _list_billing = new List<Billing_BO>();
        Billing_BO _billing_bo = new Billing_BO();
       
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            // Link view
            SetContentView(Resource.Layout.Lt_Purchase);

            // FindViews must run first because it assigns lv_product, which HandleEvents
            // subscribes to.
            FindViews();
            HandleEvents();

            // Loading all Initial List
            Initial_View();
        }

        #region Find layout activity and populate
        private void FindViews()
        {
            // Update screen title
            FindViewById<TextView>(Resource.Id.ltTitle).Text = "PURCHASE LICENSE";

            lv_product = FindViewById<ListView>(Resource.Id.lvlist);
        }

        private void HandleEvents()
        {
            lv_product.ItemClick += listView_ItemClick;
        }

        #endregion

        #region Initial views

        /// <summary>
        /// Initial view
        /// </summary>
        private void Initial_View()
        {
            // The product list request uses option "1" and an empty user id, because no user is
            // resolved at this point.
            Billing_BO _bo = new Billing_BO();
            _bo._option = "1";
            _bo._user_id = "";

            // Check internet connection
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                // With no connection the list gets no adapter, so there are no items to tap and no
                // purchase can start.
                new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                return;
            }

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // ThreadStart returns void, so this lambda is async void. The thread exits at the
                // first await, and the rest of the lambda runs as a continuation.
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        _list_billing = await new LT_WebService_Access().Get_Lt_Purchase_Info(_bo);
                        // The adapter and list view are UI objects, so they are created and
                        // assigned on the UI thread.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // The adapter is built over _list_billing, so a tapped position is
                                // also an index into that list.
                                _adapter = new Adapter_Listview_Purchase(this, Resource.Layout.Lt_Purchase_ListView, _list_billing, 1);
                                lv_product.Adapter = _adapter;
                            }
                            catch (Exception ex1)
                            {
                            }
                        });
                    }
                    catch (Exception ex2)
                    {
                    }
                    // The dialog is closed whether the fetch succeeded or threw, because the catch
                    // above falls through to this line.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {

            }
        }
        #endregion

        /// <summary>
        /// The handler is async void, so the click returns at the first await. Purchase_License
        /// then starts after the server update finishes or fails.
        /// </summary>
        private async void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        { 
            try
            {
                //New Product selection
                _billing_bo = _list_billing.Count == 0 ? _list_billing[e.Position] : _list_billing[e.Position];

                //Get Current User Information
                try
                {
                    // The user id comes from the first row of the local user-access table. If the
                    // table is empty, _user_id keeps whatever value the selected item already had.
                    List<LT_User_Access_BO> ltList = new List<LT_User_Access_BO>();
                    DataBase _dbase = new DataBase();
                    ltList = _dbase.LT_User_Access_BO_Select();

                    if (ltList.Count > 0)
                    {
                        _billing_bo._user_id = ltList[0]._uid.ToString();
                    }

                    // License No Update
                    _billing_bo._no_officer = _billing_bo._no_officer.ToString();
                    // Option "2" is posted before the billing dialog opens. The
                    // successful-purchase paths post option "1" instead.
                    _billing_bo._option = "2";

                    // previous request no update
                    await new LT_WebService_Access().Set_LT_Purchase_Update(_billing_bo);


                }
                catch (Exception cex)
                {
                }

                // This call is not awaited and runs even if the update above threw, because the
                // inner catch swallows that exception.
                Purchase_License();
             
            }
            catch (Exception outer)
            {
            }
        }

        /// <summary>
        /// Product purchase
        /// </summary>
        private async void Purchase_License()
        {
            // Because of the finally below, DisconnectAsync runs on every exit from this method,
            // including the early returns.
            try
            {
                // Connect to billing services
                var connected = await CrossInAppBilling.Current.ConnectAsync();
                if (!connected)
                {
                    new MyMessageForm().Information_Message(this, "Cannot connect with google billing system. If you need help Please contact with " 
                        + "support@vendor.example");
                    return;
                }

                // Get Selected Item for Additional Purchase
                var inAppBill = await CrossInAppBilling.Current.PurchaseAsync(_billing_bo._product_keyword, ItemType.InAppPurchase, "apppayload");
                // A null result ends the purchase without any server update, though the billing
                // service is still disconnected.
                if (inAppBill == null)
                {
                    return;
                }

                // Variable Initialize
                var id = inAppBill.Id;
                var token = inAppBill.PurchaseToken;
                var state = inAppBill.State;

                try
                {       

                    //Get Current User Information
                    try
                    {
                        List<LT_User_Access_BO> _ltList = new List<LT_User_Access_BO>();
                        DataBase _dbase = new DataBase();
                        _ltList = _dbase.LT_User_Access_BO_Select();

                        if (_ltList.Count > 0)
                        {
                            _billing_bo._user_id = _ltList[0]._uid.ToString();
                        }
                       

                    }
                    catch (Exception cex)
                    {
                    }

                    // License No Update
                    _billing_bo._no_officer = _billing_bo._no_officer.ToString();
                    // Null ids and tokens are sent as empty strings. The state is sent as the enum
                    // member name.
                    _billing_bo._purchase_token = token == null ? "" : token;
                    _billing_bo._purchase_id = id == null ? "" : id;
                    _billing_bo._purchase_state = state.ToString();
                    _billing_bo._option = "1";

                    // Set Server Database Update
                    await new LT_WebService_Access().Set_LT_Purchase_Update(_billing_bo);

                    // The success message appears only if the server update returned without
                    // throwing. Otherwise the catch hides the error and nothing is shown.
                    new MyMessageForm().Information_Message(this, "Purchase has done successfully.");

                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        #region On Activity result
        /// <summary>
        /// Forwarding the result to the billing plugin lets a pending PurchaseAsync complete. An OK
        /// result also posts _billing_bo with option "1" and whatever purchase fields it holds at
        /// that moment.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            try
            {

                base.OnActivityResult(requestCode, resultCode, data);
                InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);

                if (resultCode == Result.Ok)
                {

                    //Get Current User Information
                    try
                    {
                        List<LT_User_Access_BO> _ltList = new List<LT_User_Access_BO>();
                        DataBase _dbase = new DataBase();
                        _ltList = _dbase.LT_User_Access_BO_Select();

                        if (_ltList.Count > 0)
                        {
                            _billing_bo._user_id = _ltList[0]._uid.ToString();
                        }
                        

                    }
                    catch (Exception cex)
                    {
                    }

                    // License No Update
                    _billing_bo._no_officer = _billing_bo._no_officer.ToString();
                    _billing_bo._option = "1";

                    // Set Server Database Update
                    await new LT_WebService_Access().Set_LT_Purchase_Update(_billing_bo);

                    new MyMessageForm().Information_Message(this, "Purchase has done successfully.Thanks for your purchase. If you need help please contact with "
                        + "support@vendor.example");

                    return;
                }

                // Any result other than OK shows only the enum name, for example "Result :
                // Canceled".
                new MyMessageForm().Information_Message(this, "Result : " + resultCode.ToString());
            }
            catch (Exception ex)
            {
                
            }
        }
        #endregion
    }
}

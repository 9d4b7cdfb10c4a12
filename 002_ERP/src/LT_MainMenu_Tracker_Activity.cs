/*
 * Main menu after sign-in: FindViews binds every menu button, and HandleEvents then gives each one
 * a click handler, so FindViews must run first. Most handlers start their screen with no extras.
 * The customer list and task status pass an int option, and location history passes the signed-in
 * user as LT_User_BO JSON. The three dashboard buttons go through Open_Dashboard, which builds one
 * LT_Dashboard_Single_BO for the day's figure and passes it as JSON. The signed-in user is read
 * from the local database when a button is tapped, not kept from creation.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The main menu after sign-in: one entry for each screen that is reached only from here.
    /// </summary>
    [Activity(Label = "Tracker", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Tracker_Activity : Activity
    {
        /// <summary>
        /// The layout must hold each btn_menu_ id, since HandleEvents subscribes to every one of
        /// these fields without a null check.
        /// </summary>
        Button btn_settings, btn_ordering_settings;
        Button btn_customer_entry, btn_customer_list;
        Button btn_customer_visit, btn_shf_visit;
        Button btn_bill_entry, btn_vehicle_entry;
        Button btn_collection_entry, btn_collection_verify, btn_sales_order;
        Button btn_dashboard_collection, btn_dashboard_product, btn_dashboard_customer;
        Button btn_profile, btn_call_officer, btn_attendance, btn_location_history;
        Button btn_task_assign, btn_task_own, btn_task_status, btn_task_feedback, btn_support, btn_notification;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_MainMenu_Tracker_Layout);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.toptitle).Text = "MAIN MENU";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            btn_settings = FindViewById<Button>(Resource.Id.btn_menu_settings);
            btn_ordering_settings = FindViewById<Button>(Resource.Id.btn_menu_ordering_settings);
            btn_bill_entry = FindViewById<Button>(Resource.Id.btn_menu_bill_entry);
            btn_vehicle_entry = FindViewById<Button>(Resource.Id.btn_menu_vehicle_entry);
            btn_customer_entry = FindViewById<Button>(Resource.Id.btn_menu_customer_entry);
            btn_customer_list = FindViewById<Button>(Resource.Id.btn_menu_customer_list);
            btn_collection_entry = FindViewById<Button>(Resource.Id.btn_menu_collection_entry);
            btn_collection_verify = FindViewById<Button>(Resource.Id.btn_menu_collection_verify);
            btn_sales_order = FindViewById<Button>(Resource.Id.btn_menu_sales_order);
            btn_dashboard_collection = FindViewById<Button>(Resource.Id.btn_menu_dashboard_collection);
            btn_dashboard_product = FindViewById<Button>(Resource.Id.btn_menu_dashboard_product);
            btn_dashboard_customer = FindViewById<Button>(Resource.Id.btn_menu_dashboard_customer);
            btn_profile = FindViewById<Button>(Resource.Id.btn_menu_profile);
            btn_call_officer = FindViewById<Button>(Resource.Id.btn_menu_call_officer);
            btn_attendance = FindViewById<Button>(Resource.Id.btn_menu_attendance);
            btn_location_history = FindViewById<Button>(Resource.Id.btn_menu_location_history);
            btn_task_assign = FindViewById<Button>(Resource.Id.btn_menu_task_assign);
            btn_task_own = FindViewById<Button>(Resource.Id.btn_menu_task_own);
            btn_task_status = FindViewById<Button>(Resource.Id.btn_menu_task_status);
            btn_task_feedback = FindViewById<Button>(Resource.Id.btn_menu_task_feedback);
            btn_support = FindViewById<Button>(Resource.Id.btn_menu_support);
            btn_notification = FindViewById<Button>(Resource.Id.btn_menu_notification);
            btn_customer_visit = FindViewById<Button>(Resource.Id.btn_menu_customer_visit);
            btn_shf_visit = FindViewById<Button>(Resource.Id.btn_menu_shf_visit);
        }

        private void HandleEvents()
        {
            btn_settings.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_MainMenu_Sub_Settings_Activity)));
            btn_ordering_settings.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_SubMenu_Settings_Activity)));
            btn_bill_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Bill_Entry_Activity)));
            btn_vehicle_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Vehicle_Entry_Activity)));
            btn_customer_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Customer_Entry_Activity)));
            btn_customer_list.Click += (s, e) =>
            {
                // Option 2: a tap on a customer opens its detail screen.
                Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
                intent.PutExtra("option", 2);
                StartActivity(intent);
            };
            btn_collection_entry.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_CollectionEntry_Activity)));
            btn_collection_verify.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_Collection_Verify_Activity)));
            btn_sales_order.Click += (s, e) => StartActivity(new Intent(this, typeof(OR_Sales_Order_Activity)));
            // Dashboard figures: the officers of a figure, or a breakdown by product or customer.
            btn_dashboard_collection.Click += (s, e) => Open_Dashboard(typeof(OR_Dashboard_All_Detail_Activity), "Today's Collection", ((int)MyEnum.Dashboard_OR.collection).ToString());
            // The product figure takes its op from MyStatic_Class._dashboard_order_group and opens
            // the generic detail screen, while the collection figure opens
            // OR_Dashboard_All_Detail_Activity, so each op has to go with a screen that reads it.
            btn_dashboard_product.Click += (s, e) => Open_Dashboard(typeof(OR_Dashboard_All_Detail_Gen_Activity), "Product Wise Order", ((int)MyStatic_Class._dashboard_order_group._order_detail_element_wise).ToString());
            // Top customers shares the generic screen with the product figure; only the title and
            // the MyEnum.Dashboard_OR op differ.
            btn_dashboard_customer.Click += (s, e) => Open_Dashboard(typeof(OR_Dashboard_All_Detail_Gen_Activity), "Top Customers", ((int)MyEnum.Dashboard_OR.mon_top_customer).ToString());
            btn_profile.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_User_Setup_Own_Activity)));
            btn_call_officer.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Call_Officer_Activity)));
            btn_attendance.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Attendacne_Send_Activity)));
            btn_location_history.Click += (s, e) =>
            {
                // The map shows the trail of the signed-in user.
                LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
                Intent intent = new Intent(this, typeof(LT_Location_PinHistory_On_Map_Activity));
                // Only _id and _fn are set, so every other LT_User_BO field goes into the JSON
                // with its default value.
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(new LT_User_BO { _id = _me._uid, _fn = _me._fn }));
                StartActivity(intent);
            };
            btn_task_assign.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Assign_Activity)));
            btn_task_own.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Own_Activity)));
            // Task status is the task search in mode 2: the user's assigned tasks, a tap opens the status.
            btn_task_status.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Assign_Search_Activity)).PutExtra("option", 2));
            btn_task_feedback.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Task_Feedback_Search_Activity)));
            btn_support.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Support_Send_Activity)));
            btn_notification.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Notification_Activity)));
            // Both visit screens open empty; a visit picked in their date-range searches comes
            // back to them as the LT_Visit_BO extra.
            btn_customer_visit.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Customer_Visit_Activity)));
            btn_shf_visit.Click += (s, e) => StartActivity(new Intent(this, typeof(LT_Small_Holder_Farmer_Visit_Activity)));
        }

        /// <summary>
        /// Opens a dashboard detail screen for one figure over today (the login date), for the whole
        /// company ("0" filters).
        /// </summary>
        private void Open_Dashboard(Type screen, string title, string op)
        {
            // Read at each call; _login_date serves as both ends of the range, giving a one-day
            // figure.
            BO.LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
            BO.LT_Dashboard_Single_BO dbo = new BO.LT_Dashboard_Single_BO();
            dbo._title = title;
            dbo._op = op;
            dbo._cc = _me._cc;
            dbo._uid = _me._uid;
            // _eby also takes the user's id, so the entry-by user and the requesting user are the
            // same.
            dbo._eby = _me._uid;
            dbo._frd = _me._login_date;
            dbo._tod = _me._login_date;
            // The zeros for department, location and searched user follow the same "0" convention
            // that Visit_Filter uses for _dept and _loc.
            dbo._dept = "0";
            dbo._loc = "0";
            dbo._suid = "0";
            // _op1 and _op2 are sent as empty strings rather than null, so they appear in the JSON
            // as empty values.
            dbo._op1 = "";
            dbo._op2 = "";
            Intent intent = new Intent(this, screen);
            // The receiving screen reads the filter from this extra key, so the key must match on
            // both sides.
            intent.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(dbo));
            StartActivity(intent);
        }
    }
}

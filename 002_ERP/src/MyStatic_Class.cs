/*
 * Holds process-wide settings and shared data as static fields: service and file locations, format
 * strings, ad identifiers, notification identifiers, and lists of users, products, access rights
 * and menus. Any screen can read or replace these fields, and the values live as long as the app
 * process. Data loaded on one screen therefore stays visible on the next until something
 * overwrites it. MyMessage_String keeps a few user-facing status texts beside them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using BO;
using Android.Graphics;
using Android.Views;
using Android.Animation;
namespace ERP
{
    public static class MyStatic_Class
    {
        /// <summary>
        /// Ends with a slash, so a method name can be appended directly.
        /// </summary>
        public static string _WebService_URL = "https://ws.tracker-service.example/PCL.svc/";
        public static string _UserImage_URL = "http://files.tracker-service.example/image/client/user_image/";
        public static string _UserImage_FTP = "ftp://203.0.113.10/";
        public static bool _IsTrail = true;
        public static string _Trail_String = "";

        /// <summary>
        /// Shared mutable state; these collections start as empty lists rather than null and are
        /// filled or replaced by other code.
        /// </summary>
        public static List<LT_User_Basic_BO> _lt_user_basic_all = new List<LT_User_Basic_BO>();
        public static Sales_BO _sales_order = new Sales_BO();
        public static List<OR_Product_BO> _list_product_active_pbo = new List<OR_Product_BO>();
        public static List<OR_Product_BO> _list_product_pbo = new List<OR_Product_BO>();


        public static string Default_Xml_String = "<root />";
        public static string _Device_Mobile_Number = "";
        public static string _Report_Name = "PG_Report";
        /// <summary>
        /// Read once, when the class is first used; ReportViewer writes report files under this
        /// folder.
        /// </summary>
        public static string _Report_Download_Path = Android.OS.Environment.ExternalStorageDirectory.Path;
        public static int _User_Group_Code = 2;
        public static string _Initial_Message = "";
        public static string _Date_Format = "yyyy-MM-dd";
        /// <summary>
        /// hh is the 12-hour clock and tt the AM/PM mark, so 14:05:09 prints as 02:05:09 PM.
        /// </summary>
        public static string _DateTime_Format = "yyyy-MM-dd hh:mm:ss tt";
        public static string _Apps_Link = "https://play.google.com/store/apps/details?id=com.example.salesforcetracker";


        public static string _Ad_AppID = "ca-app-pub-0000000000000000~0000000000";
        public static string _Ad_InterstitialID = "";
        public static string _Ad_BannerID = "ca-app-pub-0000000000000000/0000000000";


        public static List<User_Access_BO> _User_Access_List = new List<User_Access_BO>();
        public static List<Master_BO> _User_Group_List = new List<Master_BO>();
        public static List<Master_BO> _Module_List = new List<Master_BO>();
        public static List<Master_BO> _Profile_List = new List<Master_BO>();
        public static List<User_Access_BO> _Menu_List = new List<User_Access_BO>();

        /// <summary>
        /// Stays null until some other code stores a token.
        /// </summary>
        public static string _firebaseToken = null;

        public static readonly string _notification_channel_id = "tracker_channel";
        public static readonly int _notfication_id = 100;
        public static readonly int _list_view_row = 100;

        /// <summary>
        /// Dashboard figures (the _op of LT_Dashboard_Single_BO) beyond MyEnum.Dashboard_OR (1-19):
        /// the order detail by element (product), shown by OR_Dashboard_All_Detail_Gen_Activity.
        /// </summary>
        public enum _dashboard_order_group
        {
            _order_detail_element_wise = 20
        }

      
        
    }


    public static class MyMessage_String
    {
        public static string no_internet_conn = "No internet connection found.";
        public static string loading_report = "Loading Report....";
        public static string loading_wait = "Loading Wait....";

    }
}

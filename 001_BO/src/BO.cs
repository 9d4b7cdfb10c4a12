/*
 * Plain data holders with no methods; each type is only a set of public fields and auto-properties
 * that other code fills and reads. DB_Access_BO is the shared base for types that carry an int _op
 * and _op2, an entry user, an XML string and a result status and message. Common_BO extends it
 * with date, user and report members, and Sales_BO and User_Access_BO build on Common_BO.
 * Reference-type auto-properties start null, while members written as fields with initializers
 * start with the shown value, so an unset member reads as null or as that default depending on its
 * form. The collections namespace is needed only for the List in Sales_BO.
 */
using System.Collections.Generic;

namespace BO
{
    /// <summary>
    /// Three string auto-properties, all null on a new instance; the type has no base class and no
    /// link to DB_Access_BO.
    /// </summary>
    public class FTP_Server_BO
    {

        #region Properties
        public string _id { get; set; }
        public string _name { get; set; }
        public string _option { get; set; }
        #endregion Properties


    }

    /// <summary>
    /// Every member is a string, including _err_time, so any time value must be turned into text by
    /// the caller before it is stored here.
    /// </summary>
    public class Error_BO
    {

        #region Properties
        public string _uid { get; set; }
        public string _ui_name { get; set; }
        public string _fn_name { get; set; }
        public string _err { get; set; }
        public string _err_time { get; set; }
        #endregion Properties


    }

    /// <summary>
    /// All five members are string auto-properties, so a value such as _dur arrives as text and any
    /// arithmetic on it needs a parse first.
    /// </summary>
    public class LT_GPS_Info_BO
    {

        #region Properties
        public string _uid { get; set; }
        public string _st { get; set; }
        public string _et { get; set; }
        public string _dur { get; set; }
        public string _op { get; set; }
        #endregion Properties


    }

    /// <summary>
    /// Seven string auto-properties, each null until assigned; the type stands alone with no base
    /// class.
    /// </summary>
    public class LT_User_Attendance_BO
    {

        #region Properties
        public string _i { get; set; }
        public string _o { get; set; }
        public string _dt { get; set; }
        public string _dnm { get; set; }
        public string _dur { get; set; }
        public string _ia { get; set; }
        public string _oa { get; set; }
        #endregion Properties


    }

    /// <summary>
    /// Base of LT_User_BO: its string members start null while _ha is a field that starts false, so
    /// derived instances also begin with _ha false.
    /// </summary>
    public class LT_User_Basic_BO
    {

        #region Properties
        public string _id { get; set; }
        public string _nm { get; set; }
        public string _lc { get; set; }
        public string _ln { get; set; }
        public string _dtn { get; set; }
        public string _dgn { get; set; }
        public bool _ha = false;

        #endregion Properties


    }

    /// <summary>
    /// Derives from AD_BO, so an instance also carries _App_ID, _App_BannerID and
    /// _App_Interstitial_ID alongside its own members.
    /// </summary>
    public class LT_User_Access_BO : AD_BO
    {

        #region Properties
        public string _admin_uid { get; set; }
        public string _uid { get; set; }
        public string _uid_Backend { get; set; }
        public string _name { get; set; }
        public string _cc { get; set; }
        public string _cc_Backend { get; set; }
        public string _pwd { get; set; }
        public string _fn { get; set; }
        public string _st { get; set; }
        public string _et { get; set; }
        public string _int { get; set; }
        public string _empid { get; set; }
        public string _login_date { get; set; }
        public string _isadmin { get; set; }
        public string _is_sup_admin { get; set; }
        public string _is_need_trace { get; set; }
        /// <summary>
        /// _op is an int here that defaults to 0, unlike the string _op on LT_Basic_BO, so a value
        /// copied between the two needs a conversion.
        /// </summary>
        public int _op { get; set; }
        public string _os { get; set; }
        public string _model { get; set; }
        public string _manufacturer { get; set; }
        public string _device_id { get; set; }
        public string _isvalid_user { get; set; }
        public string _message { get; set; }
        public string _has_access_mm { get; set; }
        public string _has_vd_mm { get; set; }
        public string _som_date { get; set; }
        public string _coll_permission { get; set; }
        public string _invoice_permission { get; set; }
        public string _delivery_permission { get; set; }
        /// <summary>
        /// Null until set; no byte array is created by default.
        /// </summary>
        public byte[] _user_image { get; set; }
        /// <summary>
        /// _token and _attendance_found are fields with initial values, so a new instance holds an
        /// empty token and the string "0" rather than null.
        /// </summary>
        public string _token = "";
        public string _attendance_found = "0";
        #endregion Properties


    }

    /// <summary>
    /// Extends LT_User_Basic_BO, so it also holds _id, _nm, _lc, _ln, _dtn, _dgn and _ha; none of
    /// those names is declared again here, so nothing is hidden.
    /// </summary>
    public class LT_User_BO : LT_User_Basic_BO
    {

        #region Properties
        public string _eby { get; set; }
        public string _cc { get; set; }
        public string _pwd { get; set; }
        public string _fn { get; set; }
        public string _doj { get; set; }
        public string _em { get; set; }
        public string _mob { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _des { get; set; }
        public string _st { get; set; }
        /// <summary>
        /// An int auto-property, 0 when not assigned.
        /// </summary>
        public int _op { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Base of LT_User_Location_Info_BO; all seven members are string auto-properties that start
    /// null.
    /// </summary>
    public class LT_User_Location_Basic_BO
    {

        #region Properties
        public string _add { get; set; }
        public string _bat { get; set; }
        public string _lat { get; set; }
        public string _lng { get; set; }
        public string _spd { get; set; }
        public string _time { get; set; }
        public string _dtype { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Stand-alone holder; unlike Report_BO it does not derive from DB_Access_BO, so it has no
    /// _res_status or _res_message.
    /// </summary>
    public class LT_Report_BO
    {

        #region Properties
        public string _user_id { get; set; }
        public string _cc { get; set; }
        public string _dept_code { get; set; }
        public string _loc_code { get; set; }
        public string _sub_user_id { get; set; }
        public string _report_file_name { get; set; }
        public string _report_format { get; set; }
        public string _from_date { get; set; }
        public string _to_date { get; set; }
        /// <summary>
        /// _option is an int that defaults to 0, while _op1 and _op2 are strings that default to
        /// null.
        /// </summary>
        public int _option { get; set; }
        public string _ref_no { get; set; }
        /// <summary>
        /// _desig_code is the one member with an initializer, so a new instance holds "0" here and
        /// null in every other string member.
        /// </summary>
        public string _desig_code = "0";
        public string _op1 { get; set; }
        public string _op2 { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Adds five strings to the seven inherited from LT_User_Location_Basic_BO, twelve string
    /// members in all, each null until set.
    /// </summary>
    public class LT_User_Location_Info_BO : LT_User_Location_Basic_BO
    {

        #region Properties
        public string _user_id { get; set; }
        public string _full_name { get; set; }
        public string _dept_name { get; set; }
        public string _loc_name { get; set; }
        public string _desig_name { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Derives from DB_Access_BO, so besides these members it carries _op, _op2, _entry_by,
    /// _xml_str, _res_status, _res_message and _c_code, which starts as "0".
    /// </summary>
    public class LT_User_Location_BO : DB_Access_BO
    {

        #region Properties
        public string _dept_uni_code { get; set; }
        public string _dept_name { get; set; }
        public string _code { get; set; }
        public string _name { get; set; }
        public string _uni_id { get; set; }
        public string _status { get; set; }
        public string _user_id { get; set; }
        /// <summary>
        /// A bool auto-property, false until set.
        /// </summary>
        public bool _has_access { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// The same members as LT_User_Location_BO minus _dept_uni_code, _dept_name and _has_access,
    /// plus the inherited DB_Access_BO members.
    /// </summary>
    public class LT_Designation_BO : DB_Access_BO
    {

        #region Properties
        public string _code { get; set; }
        public string _name { get; set; }
        public string _uni_id { get; set; }
        public string _status { get; set; }
        public string _user_id { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Stand-alone holder of nineteen string members and one int; the int is _Proc_Option, which
    /// defaults to 0, and every string starts null.
    /// </summary>
    public class LT_Location_BO
    {

        #region Properties
        public string _user_id { get; set; }
        public string _latitude { get; set; }
        public string _longitude { get; set; }
        public string _country { get; set; }
        public string _division { get; set; }
        public string _district { get; set; }
        public string _thana { get; set; }
        public string _area { get; set; }
        public string _sub_area { get; set; }
        public string _postal_code { get; set; }
        public string _premises { get; set; }
        public string _throughfare { get; set; }
        public string _sub_thoroughfare { get; set; }
        public string _remark { get; set; }
        public string _full_address { get; set; }
        public string _battery_per { get; set; }
        public string _speed { get; set; }
        public string _loc_datetime { get; set; }
        public int _Proc_Option { get; set; }
        public string _data_mode { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Holds a single string, null until set.
    /// </summary>
    public class Database_Update_BO
    {

        #region Properties
        public string _update_date { get; set; }


        #endregion Properties


    }

    /// <summary>
    /// Adds _from, _to and _interval strings to the members it shares by name with
    /// LT_Designation_BO, and inherits the DB_Access_BO members.
    /// </summary>
    public class LT_Department_BO : DB_Access_BO
    {

        #region Properties
        public string _code { get; set; }
        public string _name { get; set; }
        public string _uni_id { get; set; }
        public string _from { get; set; }
        public string _to { get; set; }
        public string _interval { get; set; }
        public string _status { get; set; }
        public string _user_id { get; set; }

        #endregion Properties


    }

	/// <summary>
	/// Every member is a field with an initializer, so nothing starts null: most start empty while
	/// _loc and _wh start as "0" and _itp as "1".
	/// </summary>
	public class Sales_Order_View_BO
	{
		public string _sid = "";
		public string _odt = "";
		public string _idt = "";
		public string _ddt = "";
		public string _st = "";
		public string _oby = "";
		public string _cnm = "";
		public string _amt = "";
		public string _loc = "0";
		public string _wh = "0";
		public string _itp = "1";
	}

    /// <summary>
    /// Derives from Common_BO and so from DB_Access_BO, giving it the date, user, report and _op
    /// members of both bases besides its own.
    /// </summary>
    public class Sales_BO : Common_BO
    {

        #region Properties
        public string _s_id { get; set; }
        public string _o_date { get; set; }
        public string _i_date { get; set; }
        public string _d_date { get; set; }
        public string _cid { get; set; }
        public string _empid { get; set; }
        public string _paymode_id { get; set; }
        public string _rmk_order = "";
        public string _rmk_invoice = "";
        /// <summary>
        /// Starts as an empty list, so a new instance can take OR_Product_BO items without a null
        /// check, and an instance with no items keeps an empty, not null, list.
        /// </summary>
        public List<OR_Product_BO> _product_list = new List<OR_Product_BO>();
        public string _status_code = "";
        public string _status_name = "";
        public string _order_by_name = "";
        public string _order_by_user_id = "";
        public string _dealer_name = "";
        public string _dealer_type = "";
        public string _amount = "";
        /// <summary>
        /// _type_id and _prdid start as "0", while _days and _with_zero are ints that start at 0.
        /// </summary>
        public string _type_id = "0";
        public string _prdid = "0";
        public int _days = 0;
        public int _with_zero = 0;
        /// <summary>
        /// _loc_id, _loc_name, _wh_id and _wh_name all start as "0", and _inv_type_id and
        /// _inv_type_nm both start as "1", so even the name members hold a digit until they are
        /// set.
        /// </summary>
        public string _loc_id = "0";
        public string _loc_name = "0";
        public string _wh_id = "0";
        public string _wh_name = "0";
        public string _inv_type_id = "1";
        public string _inv_type_nm = "1";
        #endregion Properties


    }

    /// <summary>
    /// Two string auto-properties, both null until set.
    /// </summary>
    public class WebService_BO
    {

        #region Properties
        public string _URL_Name { get; set; }
        public string _User_Id { get; set; }


        #endregion Properties


    }

    /// <summary>
    /// Derives from Common_BO; all its own members are fields with initializers, so its strings
    /// start empty and its two bools start false.
    /// </summary>
    public class User_Access_BO : Common_BO
    {

        #region Properties
        public string _Module_Name = "";
        public string _Module_Tag_Name = "";
        public string _Profile_Unique_Code = "";
        public string _Profile_Code = "";
        public string _Profile_Name = "";
        public string _Menu_Code = "";
        public string _Menu_Name = "";
        public string _Menu_Tag_Name = "";
        public string _Sub_Menu_Code = "";
        public string _Sub_Menu_Name = "";
        public string _Sub_Menu_Tag_Name = "";
        public string _Unique_ID = "";
        public bool _IsValid_User = false;
        public bool _HasAccess = false;
        public string _Loging_DateTime = "";
        public string _User_Group_Code = "";
        #endregion Properties


    }

    /// <summary>
    /// Adds only a byte array, null until set, to the DB_Access_BO members.
    /// </summary>
    public class Report_BO : DB_Access_BO
    {
        #region Properties
        public byte[] _File_Byte { get; set; }


        #endregion Properties


    }

    /// <summary>
    /// Eight string auto-properties on top of DB_Access_BO, each null until assigned.
    /// </summary>
    public class Master_BO : DB_Access_BO
    {

        #region Properties
        public string _Code { get; set; }
        public string _Name { get; set; }
        public string _Status_Desc { get; set; }
        public string _Unique_ID { get; set; }
        public string _Name_One { get; set; }
        public string _Name_Two { get; set; }
        public string _Parent_Code { get; set; }
        public string _Parent_Parent_Code { get; set; }


        #endregion Properties


    }

    /// <summary>
    /// Directly derived by LT_User_Location_BO, LT_Designation_BO, LT_Department_BO, Report_BO,
    /// Master_BO, Common_BO, Spinner_BO and Collection_BO; each derived instance starts with _op
    /// and _op2 at 0 and with _entry_by and _xml_str null.
    /// </summary>
    public class DB_Access_BO
    {
        public int _op { get; set; }
        public int _op2 { get; set; }
        public string _entry_by { get; set; }
        public string _xml_str { get; set; }
        /// <summary>
        /// _res_status and _res_message are fields with initializers, so a result read before any
        /// code sets them reports false and an empty message.
        /// </summary>
        public bool _res_status = false;
        public string _res_message = "";
        /// <summary>
        /// Starts as the string "0", not null.
        /// </summary>
        public string _c_code = "0";
    }

    /// <summary>
    /// Adds date, user and report members to DB_Access_BO and is the base of Sales_BO and
    /// User_Access_BO.
    /// </summary>
    public class Common_BO : DB_Access_BO
    {

        #region Properties
        public string _xmlStr1 { get; set; }
        public string _xmlStr2 { get; set; }
        public string _From_Date { get; set; }
        public string _To_Date { get; set; }
        public string _User_Id = "";
        public string _User_Name = "";
        /// <summary>
        /// _F_Code is an int that starts at 0, _Report_Format starts as "1" and the other
        /// initialized strings start empty, while the four auto-properties above start null.
        /// </summary>
        public int _F_Code = 0;
        public string _Module_Code = "";
        public string _Report_File_Name = "";
        public string _Report_Format = "1";
        public string _Password = "";
        public string _User_EmpID = "";
        #endregion Properties


    }

    /// <summary>
    /// Stand-alone: _Result starts false and both messages start empty, while _Ref_No and
    /// _General_No start null.
    /// </summary>
    public class Result_BO
    {

        #region Properties
        public string _Ref_No { get; set; }
        public string _General_No { get; set; }
        public bool _Result = false;
        public string _Message = "";
        public string _Message1 = "";

        #endregion Properties


    }

    /// <summary>
    /// Three string auto-properties on top of DB_Access_BO, each null until set.
    /// </summary>
    public class Spinner_BO : DB_Access_BO
    {

        #region Properties
        public string _zone_id { get; set; }
        public string _officer_id { get; set; }
        public string _customer_id { get; set; }
        #endregion Properties

    }

    /// <summary>
    /// Static holder of a name string whose value is exactly its own identifier, so callers can
    /// pass it where that name is expected instead of writing the literal.
    /// </summary>
    public static class PCL_Function_Name
    {
        public static string Get_Product_Information = "Get_Product_Information";
    }

}

/*
 * Data holders with no methods; each type is a set of public members that other code fills and
 * reads. LT_Dashboard_All_BO and LT_Dashboard_Single_BO extend LT_Basic_BO, and LT_Visit_BO
 * extends LT_Customer_BO, so a visit instance also carries every customer member.
 * LT_Collection_BO, LT_Vehicle_BO, LT_Bill_BO and LT_Tour_BO each declare their own _cc, _frd,
 * _tod, _dept, _loc, _suid, _uid, _eby and _op strings, the same names LT_Basic_BO holds, without
 * deriving from it. Members written as auto-properties start null, while fields with initializers
 * start with the shown value.
 */
namespace BO
{
    /// <summary>
    /// Thirteen string auto-properties, all null on a new instance; _amt is text here, unlike the
    /// decimal _amt on Collection_BO, so moving a value between the two needs a conversion.
    /// </summary>
    public class LT_Collection_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _ref { get; set; }
        public string _bdt { get; set; }
        public string _desc { get; set; }
        public string _amt { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Fields start empty and _ha starts false; it shares _id, _nm, _dg and _ha with
    /// OR_Dashboard_Detail_BO but has no type link to it, so one cannot be assigned to the other.
    /// </summary>
    public class LT_Dashboard_Detail_BO
    {
        public string _id = "";
        public string _nm = "";
        public string _dp = "";
        public string _dg = "";
        public string _lo = "";
        public string _mo = "";
        public string _ad = "";
        public string _tm = "";
        public bool _ha = false;
    }

    /// <summary>
    /// The twenty-two string fields declared here start empty, while the eleven inherited from
    /// LT_Basic_BO start null; every value, counts included, is held as text.
    /// </summary>
    public class LT_Dashboard_All_BO : LT_Basic_BO
    {
        public string _active = "";
        public string _delay_below = "";
        public string _delay_over = "";
        public string _not_found_today = "";
        public string _in_done = "";
        public string _in_pending = "";
        public string _out_done = "";
        public string _out_pending = "";
        public string _visit_done_emp = "";
        public string _visit_not_done_emp = "";
        public string _visit_number = "";
        public string _coll_num = "";
        public string _coll_amt = "";
        public string _no_of_bill = "";
        public string _bill_amt = "";
        public string _no_of_tra = "";
        public string _tra_amt = "";
        public string _tour = "";
        public string _mytask_done = "";
        public string _mytask_pending = "";
        public string _asstask_done = "";
        public string _asstask_pending = "";
    }

    /// <summary>
    /// Like LT_Dashboard_All_BO it extends LT_Basic_BO; its own fields start empty, so reading an
    /// unset member such as _lat_in yields an empty string, not null, and a numeric parse must
    /// handle that case.
    /// </summary>
    public class LT_Dashboard_Single_BO : LT_Basic_BO
    {
        public string _last_add = "";
        public string _last_time = "";
        public string _gps_off = "";
        public string _total_loc = "";
        public string _att_in_time = "";
        public string _att_in_add = "";
        public string _att_out_time = "";
        public string _att_out_add = "";
        public string _no_of_visit = "";
        public string _coll_amt = "";
        public string _no_of_bill = "";
        public string _bill_amt = "";
        public string _no_of_tra = "";
        public string _tra_amt = "";
        public string _mytask_done = "";
        public string _mytask_pending = "";
        public string _asstask_done = "";
        public string _asstask_pending = "";
        public string _lat_in = "";
        public string _lng_in = "";
        public string _lat_out = "";
        public string _lng_out = "";
        public string _lat_loc = "";
        public string _lng_loc = "";
        public string _title = "";
    }

    /// <summary>
    /// The item type of Sales_BO._product_list; _rate, _qty, _dis, _bns and _vat are decimals, so
    /// arithmetic on them needs no parsing, while the other members are strings that start null.
    /// </summary>
    public class OR_Product_BO
    {
        public string _cc { get; set; }
        public string _pid { get; set; }
        public string _pnm { get; set; }
        public string _tid { get; set; }
        public string _tnm { get; set; }
        public string _uid { get; set; }
        public string _unm { get; set; }
        public decimal _rate { get; set; }
        /// <summary>
        /// _qty is the only member given an initial value, decimal.One, so an instance whose _qty
        /// is never set holds 1 there while _rate, _dis, _bns and _vat hold 0.
        /// </summary>
        public decimal _qty = decimal.One;
        public decimal _dis { get; set; }
        public decimal _bns { get; set; }
        public decimal _vat { get; set; }
        public string _rlb { get; set; }
        public string _st { get; set; }
        public string _userid { get; set; }
        /// <summary>
        /// An int that defaults to 0, unlike the string _op on LT_Collection_BO, LT_Vehicle_BO,
        /// LT_Bill_BO, LT_Tour_BO and LT_Customer_BO.
        /// </summary>
        public int _op { get; set; }
    }

    /// <summary>
    /// String auto-properties that start null, plus a byte array field set to null; LT_Bill_BO and
    /// LT_Visit_BO carry the same _img_byte field.
    /// </summary>
    public class LT_Vehicle_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _ref { get; set; }
        public string _bdt { get; set; }
        public string _bst { get; set; }
        public string _bend { get; set; }
        public string _dist { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public byte[] _img_byte = null;

        #endregion Properties


    }

    /// <summary>
    /// Nineteen string auto-properties, all null until set; members such as _expiry_date and
    /// _no_of_officer are text, so comparing them without a parse is a string comparison, where
    /// ordinal order puts "10" before "9".
    /// </summary>
    public class LT_Company_BO
    {

        #region Properties
        public string _c_code { get; set; }
        public string _c_name { get; set; }
        public string _adress { get; set; }
        public string _user_name { get; set; }
        public string _user_pwd { get; set; }
        public string _name { get; set; }
        public string _business { get; set; }
        public string _email { get; set; }
        public string _mobile { get; set; }
        public string _country_code { get; set; }
        public string _country_name { get; set; }
        public string _device_id { get; set; }
        public string _first_date { get; set; }
        public string _reg_date { get; set; }
        public string _expiry_date { get; set; }
        public string _no_of_officer { get; set; }
        public string _status { get; set; }
        public string _remark { get; set; }
        public string _option { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Nine string auto-properties, null until set; unlike LT_Bill_BO and LT_Tour_BO it carries
    /// _xml and _fr and has no _frd, _tod, _dept, _loc or _suid.
    /// </summary>
    public class LT_Notification_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _dt { get; set; }
        public string _sub { get; set; }
        public string _mes { get; set; }
        public string _new { get; set; }
        public string _uid { get; set; }
        public string _xml { get; set; }
        public string _fr { get; set; }
        public string _op { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Has the same trailing members as LT_Tour_BO plus _btpc, _btpn and a byte array that starts
    /// null; _bamt is text, not a decimal.
    /// </summary>
    public class LT_Bill_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _ref { get; set; }
        public string _bdt { get; set; }
        public string _btpc { get; set; }
        public string _btpn { get; set; }
        public string _bdesc { get; set; }
        public string _bamt { get; set; }
        public string _fed { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public byte[] _img_byte = null;

        #endregion Properties


    }

    /// <summary>
    /// Fourteen string auto-properties, each null until assigned; unlike LT_Bill_BO it has no byte
    /// array member.
    /// </summary>
    public class LT_Tour_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _ref { get; set; }
        public string _tdt { get; set; }
        public string _tloc { get; set; }
        public string _desc { get; set; }
        public string _fed { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }

        #endregion Properties


    }

    /// <summary>
    /// Extends LT_Customer_BO, so a visit instance also carries _cc, _uid, _eby, _op, _lat, _lng
    /// and the other customer members; its own _vlat and _vlng sit beside the inherited _lat and
    /// _lng rather than replacing them.
    /// </summary>
    public class LT_Visit_BO : LT_Customer_BO
    {
        public string _ref { get; set; }
        public string _vdt { get; set; }
        public string _desc { get; set; }
        public string _fed { get; set; }
        public string _add { get; set; }
        public string _fol { get; set; }
        public string _fdt { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _dist { get; set; }
        public string _vlat { get; set; }
        public string _vlng { get; set; }
        /// <summary>
        /// The auto-properties above start null; from _amt down every member is a field that starts
        /// empty, except _img_byte, which starts null.
        /// </summary>
        public string _endt { get; set; }
        public string _amt = "";
        public string _breed = "";
        public string _flock_size = "";
        public string _flock_age = "";
        public string _mortality = "";
		public string _mortality_current = "";
        public string _weight = "";
        public string _feed_type = "";
        public string _flock_performance = "";
        /// <summary>
        /// Each pair _btid/_btnm, _bid/_bnm, _ftid/_ftnm and _flid/_flnm is two independent
        /// strings; nothing here keeps a name in step with its id.
        /// </summary>
        public string _btid = "";
        public string _btnm = "";
        public string _bid = "";
        public string _bnm = "";
        public string _ftid = "";
        public string _ftnm = "";
        public string _flid = "";
        public string _flnm = "";
        public byte[] _img_byte = null;
    }

    /// <summary>
    /// Eight string fields, all starting empty, so no member is null on a new instance.
    /// </summary>
    public class LT_Support_BO
    {
        #region Properties
        public string _uid = "";
        public string _rfn = "";
        public string _sd = "";
        public string _fd = "";
        public string _sm = "";
        public string _fm = "";
        public string _cc = "";
        public string _op = "";

        #endregion Properties
    }

    /// <summary>
    /// Base of LT_Visit_BO; mixes auto-properties that start null (_cc, _cid, _cnm, _cad, _cem,
    /// _cmo, _uid, _eby, _op, _st, _st_a) with fields that start with a value, so an unset member
    /// reads as null or as its default depending on its form.
    /// </summary>
    public class LT_Customer_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _cid { get; set; }
        public string _cnm { get; set; }
        public string _cad { get; set; }
        public string _cem { get; set; }
        public string _cmo { get; set; }
        public string _cbreed = "";
        public string _fsize = "";
        public string _faci = "";
        public string _ctype = "";
        public string _ctype_nm = "";
        public string _pnm = "";
        public string _pdg = "";
        public string _pem = "";
        public string _pmo = "";
        public string _rem = "";
        public string _lat = "";
        public string _lng = "";
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public string _st { get; set; }
        public string _st_a { get; set; }
        /// <summary>
        /// _oid and _lid start as "1" while _onm and _lnm start empty; _fid, _fnm, _tid and _tnm
        /// all start empty.
        /// </summary>
        public string _oid = "1";
        public string _onm = "";
        public string _lid = "1";
        public string _lnm = "";
        public string _fid = "";
        public string _fnm = "";
        public string _tid = "";
        public string _tnm = "";

        #endregion Properties
    }


}

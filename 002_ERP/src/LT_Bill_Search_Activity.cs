/*
 * Supplies the bill-specific parts of a shared date-range search screen: its layout, header, list
 * view, entry screen, result key, and how bills are fetched and displayed. Search builds the
 * request from the range and the signed-in user, and Create_Adapter turns the returned list into
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Lists the bills of a date range and returns the tapped one to the bill entry screen as
    /// LT_Bill_BO JSON.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Bill_Search_Activity : LT_Date_Range_Search_Activity<BO.LT_Bill_BO>
    {
        protected override int Layout_Id => Resource.Layout.LT_Bill_Search;
        protected override string Header_Text => "BILL INFO";
        protected override int List_Id => Resource.Id.lv_bill;
        protected override Type Entry_Activity => typeof(LT_Bill_Entry_Activity);
        protected override string Result_Extra => "LT_Bill_BO";

        protected override Task<List<BO.LT_Bill_BO>> Search(string frd, string tod, string suid)
        {
            BO.LT_Bill_BO _bbo = new BO.LT_Bill_BO();
            _bbo._frd = frd;
            _bbo._tod = tod;
            // Department, location and reference are sent as fixed "0" values, and _op as "2";
            // only the dates and suid vary per call.
            _bbo._dept = "0";
            _bbo._loc = "0";
            _bbo._suid = suid;
            // _me is not declared in this class, so the user id and company code come from the
            // base class.
            _bbo._uid = _me._uid;
            _bbo._cc = _me._cc;
            _bbo._ref = "0";
            _bbo._op = "2";
            return new LT_WebService_Access().Get_Lt_Bill_Info(_bbo);
        }

        protected override IListAdapter Create_Adapter(List<BO.LT_Bill_BO> list)
        {
            // Rows use the LT_Bill_Row layout with option 1.
            return new LT_Adapter_Listview_Bill(this, Resource.Layout.LT_Bill_Row, list, 1);
        }
    }
}

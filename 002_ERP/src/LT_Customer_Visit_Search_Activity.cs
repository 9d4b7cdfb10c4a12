using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Lists the customer visits of a date range and returns the tapped one to the customer visit
    /// screen as LT_Visit_BO JSON. The detail icon of a row opens the visit read-only.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Search_Activity : LT_Date_Range_Search_Activity<BO.LT_Visit_BO>
    {
        protected override int Layout_Id => Resource.Layout.LT_Customer_Visit_Search;
        protected override string Header_Text => "CUSTOMER VISIT INFO";
        protected override int List_Id => Resource.Id.lv_visit;
        protected override Type Entry_Activity => typeof(LT_Customer_Visit_Activity);
        protected override string Result_Extra => "LT_Visit_BO";

        protected override Task<List<BO.LT_Visit_BO>> Search(string frd, string tod, string suid)
        {
            return new LT_WebService_Access().Get_Lt_Customer_Visit_Info(Visit_Filter(_me, frd, tod, suid));
        }

        protected override IListAdapter Create_Adapter(List<BO.LT_Visit_BO> list)
        {
            return new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Customer_Visit_Row, list, 1);
        }

        /// <summary>The visits of user suid from frd to tod, asked by the signed-in user me.</summary>
        internal static BO.LT_Visit_BO Visit_Filter(BO.LT_User_Access_BO me, string frd, string tod, string suid)
        {
            BO.LT_Visit_BO _vbo = new BO.LT_Visit_BO();
            _vbo._frd = frd;
            _vbo._tod = tod;
            _vbo._dept = "0";
            _vbo._loc = "0";
            _vbo._suid = suid;
            _vbo._uid = me._uid;
            _vbo._cc = me._cc;
            _vbo._ref = "0";
            _vbo._op = "2";
            return _vbo;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Lists the small holder farmer visits of a date range and returns the tapped one to the SHF
    /// visit screen as LT_SHF_Visit_BO JSON under "LT_Visit_BO". Each visit shows as the farmer row
    /// of the visit screen.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_SHF_Search_Activity : LT_Date_Range_Search_Activity<BO.LT_SHF_Visit_BO>
    {
        protected override int Layout_Id => Resource.Layout.LT_Customer_Visit_SHF_Search;
        protected override string Header_Text => "SHF VISIT INFO";
        protected override int List_Id => Resource.Id.lv_visit;
        protected override Type Entry_Activity => typeof(LT_Small_Holder_Farmer_Visit_Activity);
        protected override string Result_Extra => "LT_Visit_BO";

        protected override Task<List<BO.LT_SHF_Visit_BO>> Search(string frd, string tod, string suid)
        {
            return new LT_WebService_Access().Get_Lt_Customer_Visit_SHF_Info(LT_Customer_Visit_Search_Activity.Visit_Filter(_me, frd, tod, suid));
        }

        protected override IListAdapter Create_Adapter(List<BO.LT_SHF_Visit_BO> list)
        {
            // The farmer row of a visit, built as the visit screen builds it.
            List<BO.LT_Customer_View_BO> _rows = new List<BO.LT_Customer_View_BO>();
            foreach (BO.LT_SHF_Visit_BO _sbo in list)
            {
                BO.LT_Customer_View_BO cbo = new BO.LT_Customer_View_BO();
                cbo._cid = _sbo._cid;
                cbo._cnm = _sbo._cnm;
                cbo._cad = _sbo._add;
                cbo._lnm = _sbo._lnm;
                cbo._lat = _sbo._lat;
                cbo._lng = _sbo._lng;
                _rows.Add(cbo);
            }
            return new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.listview_row_customer_basic, _rows, 1);
        }
    }
}

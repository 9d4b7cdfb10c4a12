using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using BO;

namespace ERP
{
    /// <summary>
    /// Department permission of one user, chosen in the user search (option "1"): the ticked
    /// departments are those whose officers the user may see.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Permission_Department_Activity : LT_Permission_Activity
    {
        protected override string Header_Text => "DEPARTMENT PERMISSION";
        protected override string Total_Label => "Total Departments";

        protected override Task<List<LT_User_Location_BO>> Get_Permission(LT_User_BO bo)
        {
            return new LT_WebService_Access().Get_Permission_Department(bo);
        }

        protected override Result_BO Set_Permission(LT_User_Location_BO bo)
        {
            return new LT_WebService_Access().Set_Permission_Department(bo);
        }
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using BO;

namespace ERP
{
    /// <summary>
    /// User permission of one user, chosen in the user search (option "4"): the ticked officers are
    /// those the user may see. The search passes "option" "2", which the save sends as operation 2.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class LT_Permission_User_Activity : LT_Permission_Activity
    {
        protected override string Header_Text => "USER PERMISSION";
        protected override string Total_Label => "Total Users";

        protected override Task<List<LT_User_Location_BO>> Get_Permission(LT_User_BO bo)
        {
            return new LT_WebService_Access().Get_Permission_User(bo);
        }

        protected override Result_BO Set_Permission(LT_User_Location_BO bo)
        {
            return new LT_WebService_Access().Set_Permission_User(bo);
        }

        protected override int Save_Operation()
        {
            return Intent.GetStringExtra("option") == "2" ? 2 : 1;
        }
    }
}

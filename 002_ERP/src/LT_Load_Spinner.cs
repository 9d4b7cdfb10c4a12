/*
 * Binds option lists to spinners. Each public method picks a source and hands it to Load, which
 * sets a new SpinnerAdapterCommon as the spinner's adapter. The source is a fixed list from
 * TempDatabase_Update, the locations of one department from MyCommon_BLL, or a list the caller
 * passes. A caller that maps a selection back to a code needs the same list the spinner was loaded
 * with, since positions follow list order.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Fills spinners with the _Name of each item; screens map the selected position back to the
    /// _Code of the item at the same index of the same list.
    /// </summary>
    public class LT_Load_Spinner
    {
        public void Load_Status(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Status_List()); }
        public void Load_YES_NO(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_YES_NO_List()); }
        public void LT_Load_Department(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Department_List()); }
        public void LT_Load_Designation(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Designation_List()); }
        /// <summary>
        /// The only list here that depends on an argument, so a change of department needs a new
        /// call to update the choices.
        /// </summary>
        public void LT_Load_Location(Context ctx, Spinner spinner, string departmentCode) { Load(ctx, spinner, new MyCommon_BLL().LT_Get_Location(departmentCode)); }
        public void LT_Load_Sales_Location(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_SalesLocation_List()); }
        public void LT_Load_Customer_Flock(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Customer_FlockSize_List()); }
        public void LT_Load_Customer_TPEC(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Customer_TPEC_List()); }
        public void LT_Load_Customer_Breed_Type(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Customer_Breed_Type_List()); }
        public void LT_Load_Customer_Feed_Type(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_Customer_FeedType_List()); }
        public void LT_Load_Bill_Type(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_BillType_List()); }
        public void LT_Load_Collection_Mode(Context ctx, Spinner spinner) { Load(ctx, spinner, new TempDatabase_Update().Get_CollectionMode_List()); }
        /// <summary>
        /// These three pass the caller's list through unchanged; keep that list to map a selected
        /// position back to its _Code.
        /// </summary>
        public void LT_Load_User(Context ctx, Spinner spinner, List<Master_BO> list) { Load(ctx, spinner, list); }
        public void LT_Load_Common_Spinner(Context ctx, Spinner spinner, List<Master_BO> list) { Load(ctx, spinner, list); }
        public void LT_Load_Country(Context ctx, Spinner spinner, List<Master_BO> list) { Load(ctx, spinner, list); }

        private void Load(Context ctx, Spinner spinner, List<Master_BO> list)
        {
            // A null list becomes an empty one, leaving the spinner with no items; each call
            // replaces the previous adapter, and with it the choices.
            spinner.Adapter = new SpinnerAdapterCommon(ctx, list ?? new List<Master_BO>());
        }
    }
}

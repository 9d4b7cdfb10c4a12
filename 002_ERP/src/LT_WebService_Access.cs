using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Client of the web service: each method posts its argument as JSON to
    /// MyStatic_Class._WebService_URL + the method name and reads the answer as JSON. It never
    /// throws and never returns null: on any error the caller gets a failed Result_BO, a refused
    /// user, an empty object or an empty list. Some screens call the synchronous methods on the UI
    /// thread, so those run the request on a worker thread and wait for it.
    /// </summary>
    public class LT_WebService_Access
    {
        /// <summary>
        /// One client is shared by every instance and call. The 20-second limit applies per
        /// request, and a timeout surfaces as an exception that Post turns into its failed result.
        /// </summary>
        static readonly HttpClient _client = new HttpClient() { Timeout = TimeSpan.FromSeconds(20) };

        /// <summary>
        /// Every outcome goes through "failed", which turns the error text into the fallback for T.
        /// Post itself never throws to its caller.
        /// </summary>
        private async Task<T> Post<T>(string method, object bo, Func<string, T> failed)
        {
            try
            {
                StringContent content = new StringContent(JsonConvert.SerializeObject(bo), Encoding.UTF8, "application/json");
                // ConfigureAwait(false) keeps Post's own continuations on pool threads. A caller
                // that awaits Post still resumes on its own context.
                using (HttpResponseMessage response = await _client.PostAsync(MyStatic_Class._WebService_URL + method, content).ConfigureAwait(false))
                {
                    // The body is read even for an error status, but only the status line reaches
                    // the message.
                    string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        // For example, a 500 reply gives "Server error: 500 Internal Server
                        // Error".
                        return failed("Server error: " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    // A body of "null" yields null and goes to "failed". Malformed JSON throws and
                    // is reported by the catch below under its "Cannot reach the server." text.
                    T result = JsonConvert.DeserializeObject<T>(json);
                    return result == null ? failed("Server gave no answer.") : result;
                }
            }
            catch (Exception ex)
            {
                return failed("Cannot reach the server. " + ex.Message);
            }
        }

        private T Call<T>(string method, object bo, Func<string, T> failed)
        {
            // Post starts on a pool thread that has no UI context to resume on. Blocking here
            // therefore never waits on the thread being blocked; the longest wait is the 20-second
            // timeout.
            return Task.Run(() => Post(method, bo, failed)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Only _Message is set on the failure result.
        /// </summary>
        private static Result_BO Failed(string message)
        {
            Result_BO rbo = new Result_BO();
            rbo._Message = message;
            return rbo;
        }

        /// <summary>
        /// A failed sign-in request comes back as a user object rather than an exception:
        /// _isvalid_user is "0" and the reason is in _message.
        /// </summary>
        private static LT_User_Access_BO Refused(string message)
        {
            LT_User_Access_BO ubo = new LT_User_Access_BO();
            ubo._isvalid_user = "0";
            ubo._message = message;
            return ubo;
        }

        private static Collection_BO No_Collection(string message)
        {
            Collection_BO cbo = new Collection_BO();
            cbo._ref_no = "";
            return cbo;
        }

        /// <summary>
        /// The company lists are asked for without an argument; the signed-in user's company and id
        /// go with the request.
        /// </summary>
        private Master_BO Company_Request()
        {
            // If the local database read throws, the request still goes out, but without company
            // and user.
            Master_BO bo = new Master_BO();
            try
            {
                LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
                bo._c_code = _me._cc;
                bo._entry_by = _me._uid;
            }
            catch (Exception ex) { }
            return bo;
        }

        public LT_User_Access_BO Get_LT_Valid_User(LT_User_Access_BO bo)
        {
            // Synchronous: blocks the caller until the answer or the timeout.
            return Call("Get_LT_Valid_User", bo, Refused);
        }

        public Result_BO Set_User_Password(LT_User_Access_BO bo)
        {
            return Call("Set_User_Password", bo, Failed);
        }

        public List<LT_User_Location_Basic_BO> Get_Lt_User_Location_History_Single(LT_User_BO bo)
        {
            return Call("Get_Lt_User_Location_History_Single", bo, _ => new List<LT_User_Location_Basic_BO>());
        }

        public List<Master_BO> LT_Get_Country_List()
        {
            // new object() serializes as "{}", so the request carries an empty JSON body.
            return Call("LT_Get_Country_List", new object(), _ => new List<Master_BO>());
        }

        public List<LT_User_BO> Get_Lt_User_Info(LT_User_BO bo)
        {
            return Call("Get_Lt_User_Info", bo, _ => new List<LT_User_BO>());
        }

        public Result_BO Set_Lt_User_Ins_Upd_Del(LT_User_BO bo)
        {
            return Call("Set_Lt_User_Ins_Upd_Del", bo, Failed);
        }

        public Result_BO Set_Permission_Invoice(LT_User_Location_BO bo)
        {
            return Call("Set_Permission_Invoice", bo, Failed);
        }

        public Result_BO Set_Permission_Delivery(LT_User_Location_BO bo)
        {
            return Call("Set_Permission_Delivery", bo, Failed);
        }

        public Result_BO Set_Permission_Department(LT_User_Location_BO bo)
        {
            return Call("Set_Permission_Department", bo, Failed);
        }

        public Result_BO Set_Permission_Location(LT_User_Location_BO bo)
        {
            return Call("Set_Permission_Location", bo, Failed);
        }

        public Result_BO Set_Permission_User(LT_User_Location_BO bo)
        {
            return Call("Set_Permission_User", bo, Failed);
        }

        public Result_BO Set_Product_Type(Master_BO bo)
        {
            return Call("Set_Product_Type", bo, Failed);
        }

        public Result_BO Set_Sales_Location(Master_BO bo)
        {
            return Call("Set_Sales_Location", bo, Failed);
        }

        public Result_BO Set_Warehouse(Master_BO bo)
        {
            return Call("Set_Warehouse", bo, Failed);
        }

        public Result_BO Set_Collection_Customer(Collection_BO bo)
        {
            return Call("Set_Collection_Customer", bo, Failed);
        }

        public Collection_BO Get_Collection_Customer_Single(Collection_BO bo)
        {
            return Call("Get_Collection_Customer_Single", bo, No_Collection);
        }

        public List<Master_BO> Get_Master_Data(Master_BO bo)
        {
            return Call("Get_Master_Data", bo, _ => new List<Master_BO>());
        }

        /// <summary>
        /// From here on the methods return Post's task directly. Callers await it, and no worker
        /// thread is involved.
        /// </summary>
        public Task<Result_BO> Set_LT_Location_Tracking_Ins_Upd_Del(LT_Location_BO bo)
        {
            return Post("Set_LT_Location_Tracking_Ins_Upd_Del", bo, Failed);
        }

        public Task<Result_BO> Set_LT_User_Attendance_Ins_Upd_Del(LT_Location_BO bo)
        {
            return Post("Set_LT_User_Attendance_Ins_Upd_Del", bo, Failed);
        }

        public Task<LT_Company_BO> Get_LT_Company_Select(LT_Company_BO bo)
        {
            return Post("Get_LT_Company_Select", bo, _ => new LT_Company_BO());
        }

        public Task<Result_BO> Set_LT_Company_Assign_Ins_Upd_Del(LT_Company_BO bo)
        {
            return Post("Set_LT_Company_Assign_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<LT_Company_BO>> Get_LT_Company_Info_Select(LT_Company_BO bo)
        {
            return Post("Get_LT_Company_Info_Select", bo, _ => new List<LT_Company_BO>());
        }

        public Task<Company_Setup_BO> Get_Company_Setup(Company_Setup_BO bo)
        {
            return Post("Get_Company_Setup", bo, _ => new Company_Setup_BO());
        }

        public Task<Result_BO> Set_Company_Setup(Company_Setup_BO bo)
        {
            return Post("Set_Company_Setup", bo, Failed);
        }

        public Task<List<Billing_BO>> Get_Lt_Purchase_Info(Billing_BO bo)
        {
            return Post("Get_Lt_Purchase_Info", bo, _ => new List<Billing_BO>());
        }

        public Task<Result_BO> Set_LT_Purchase_Update(Billing_BO bo)
        {
            return Post("Set_LT_Purchase_Update", bo, Failed);
        }

        public Task<List<LT_User_Basic_BO>> Get_LT_User_Info_List_BasedOnAccess(LT_User_Location_BO bo)
        {
            return Post("Get_LT_User_Info_List_BasedOnAccess", bo, _ => new List<LT_User_Basic_BO>());
        }

        public Task<List<LT_User_Basic_BO>> Get_Permission_Invoice(LT_User_BO bo)
        {
            return Post("Get_Permission_Invoice", bo, _ => new List<LT_User_Basic_BO>());
        }

        public Task<List<LT_User_Basic_BO>> Get_Permission_Delivery(LT_User_BO bo)
        {
            return Post("Get_Permission_Delivery", bo, _ => new List<LT_User_Basic_BO>());
        }

        public Task<List<LT_User_Location_BO>> Get_Permission_Department(LT_User_BO bo)
        {
            return Post("Get_Permission_Department", bo, _ => new List<LT_User_Location_BO>());
        }

        public Task<List<LT_User_Location_BO>> Get_Permission_Location(LT_User_BO bo)
        {
            return Post("Get_Permission_Location", bo, _ => new List<LT_User_Location_BO>());
        }

        public Task<List<LT_User_Location_BO>> Get_Permission_User(LT_User_BO bo)
        {
            return Post("Get_Permission_User", bo, _ => new List<LT_User_Location_BO>());
        }

        public Task<List<LT_Customer_BO>> Get_Lt_Customer_Info_New(LT_Customer_BO bo)
        {
            return Post("Get_Lt_Customer_Info_New", bo, _ => new List<LT_Customer_BO>());
        }

        public Task<List<LT_Customer_View_BO>> Get_Lt_Customer_Short_Info(LT_Customer_BO bo)
        {
            return Post("Get_Lt_Customer_Short_Info", bo, _ => new List<LT_Customer_View_BO>());
        }

        public Task<Result_BO> Set_LT_Customer_Ins_Upd_Del(LT_Customer_BO bo)
        {
            return Post("Set_LT_Customer_Ins_Upd_Del", bo, Failed);
        }

        public Task<Result_BO> Set_LT_Customer_Visit_Ins_Upd_Del(LT_Visit_BO bo)
        {
            return Post("Set_LT_Customer_Visit_Ins_Upd_Del", bo, Failed);
        }

        public Task<Result_BO> Set_LT_Customer_Visit_SHF_Ins_Upd_Del(LT_SHF_Visit_BO bo)
        {
            return Post("Set_LT_Customer_Visit_SHF_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<LT_Visit_BO>> Get_Lt_Customer_Visit_Info(LT_Visit_BO bo)
        {
            return Post("Get_Lt_Customer_Visit_Info", bo, _ => new List<LT_Visit_BO>());
        }

        public Task<List<LT_SHF_Visit_BO>> Get_Lt_Customer_Visit_SHF_Info(LT_Visit_BO bo)
        {
            return Post("Get_Lt_Customer_Visit_SHF_Info", bo, _ => new List<LT_SHF_Visit_BO>());
        }

        public Task<Result_BO> Set_LT_Bill_Ins_Upd_Del(LT_Bill_BO bo)
        {
            return Post("Set_LT_Bill_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<LT_Bill_BO>> Get_Lt_Bill_Info(LT_Bill_BO bo)
        {
            return Post("Get_Lt_Bill_Info", bo, _ => new List<LT_Bill_BO>());
        }

        public Task<Result_BO> Set_LT_Vehicle_Ins_Upd_Del(LT_Vehicle_BO bo)
        {
            return Post("Set_LT_Vehicle_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<LT_Vehicle_BO>> Get_Lt_Vehicle_Info(LT_Vehicle_BO bo)
        {
            return Post("Get_Lt_Vehicle_Info", bo, _ => new List<LT_Vehicle_BO>());
        }

        public Task<Result_BO> Set_LT_Task_Assign_Ins_Upd_Del(LT_Task_BO bo)
        {
            return Post("Set_LT_Task_Assign_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<LT_Task_BO>> Get_Lt_Task_Assigned_Info(LT_Report_BO bo)
        {
            return Post("Get_Lt_Task_Assigned_Info", bo, _ => new List<LT_Task_BO>());
        }

        public Task<List<LT_Task_BO>> Get_Lt_Task_Own_Info(LT_Report_BO bo)
        {
            return Post("Get_Lt_Task_Own_Info", bo, _ => new List<LT_Task_BO>());
        }

        public Task<Result_BO> Set_LT_Task_Feedback_Ins_Upd_Del(LT_Task_BO bo)
        {
            return Post("Set_LT_Task_Feedback_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<LT_Notification_BO>> Get_Lt_Notification_Info(LT_Notification_BO bo)
        {
            return Post("Get_Lt_Notification_Info", bo, _ => new List<LT_Notification_BO>());
        }

        public Task<Result_BO> Set_Lt_Notification_Info(LT_Notification_BO bo)
        {
            return Post("Set_Lt_Notification_Info", bo, Failed);
        }

        public Task<List<LT_Support_BO>> Get_Lt_Support_Info(LT_Support_BO bo)
        {
            return Post("Get_Lt_Support_Info", bo, _ => new List<LT_Support_BO>());
        }

        public Task<Result_BO> Set_LT_Support_Ins_Upd_Del(LT_Support_BO bo)
        {
            return Post("Set_LT_Support_Ins_Upd_Del", bo, Failed);
        }

        public Task<List<Master_BO>> Get_Product_Type()
        {
            // Company_Request runs when this method is called, reading the local database on the
            // calling thread before the request starts.
            return Post("Get_Product_Type", Company_Request(), _ => new List<Master_BO>());
        }

        public Task<List<Master_BO>> Get_Sales_Location()
        {
            return Post("Get_Sales_Location", Company_Request(), _ => new List<Master_BO>());
        }

        public Task<List<Master_BO>> Get_Warehouse()
        {
            return Post("Get_Warehouse", Company_Request(), _ => new List<Master_BO>());
        }

        public Task<List<Collection_View_BO>> Get_Collection_Customer_List(Collection_BO bo)
        {
            return Post("Get_Collection_Customer_List", bo, _ => new List<Collection_View_BO>());
        }

        public Task<List<OR_Dashboard_Detail_BO>> Get_OR_Dashboard_All_Detail(LT_Dashboard_Single_BO bo)
        {
            return Post("Get_OR_Dashboard_All_Detail", bo, _ => new List<OR_Dashboard_Detail_BO>());
        }

        public Task<List<App_Tutorial_BO>> Get_App_Tutorial()
        {
            return Post("Get_App_Tutorial", new object(), _ => new List<App_Tutorial_BO>());
        }

        public Task<FTP_Server_BO> Get_FTP_Server(FTP_Server_BO bo)
        {
            return Post("Get_FTP_Server", bo, _ => new FTP_Server_BO());
        }
    }
}

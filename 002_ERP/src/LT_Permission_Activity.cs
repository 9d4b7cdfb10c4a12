/*
 * Base of the per-user permission screens: a subclass supplies the header, the count label, the
 * fetch and save calls and, if needed, the save operation. OnCreate loads the signed-in user and
 * the chosen user's extras, starts Populate_ListView, which fetches the rows with operation 1 and
 * binds them, and then wires Save. list_permission is shared: the adapter is given it, and at save
 * time Get_Xml_String reads its _has_access flags. The ticked rows' _uni_id values become the XML
 * table the save sends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// A permission of one user, chosen in the user search: the company's departments, locations
    /// or users with a tick each; the ticked ones decide whose officers the user may see. Extras:
    /// _id, _name, _u_desig_n, _u_dept_n, _u_loc_n of the chosen user.
    /// </summary>
    public abstract class LT_Permission_Activity : Activity
    {
        ListView lv_permission;
        LT_Adapter_Dept_Permission adapter_listview;
        /// <summary>
        /// Starts empty and is replaced by the fetch; until the fetch completes, a save sends no
        /// codes.
        /// </summary>
        List<LT_User_Location_BO> list_permission = new List<LT_User_Location_BO>();
        TextView tv_total_items;
        Button btn_save;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// The chosen user's id from the _id extra, used by both the fetch and the save; _me
        /// supplies the company code and the entry-by id.
        /// </summary>
        string _user_id = "";

        /// <summary>The header text and the label of the row count.</summary>
        protected abstract string Header_Text { get; }
        protected abstract string Total_Label { get; }
        /// <summary>The rows of the user with their ticks, and the save of the ticked ids.</summary>
        protected abstract Task<List<LT_User_Location_BO>> Get_Permission(LT_User_BO bo);
        protected abstract Result_BO Set_Permission(LT_User_Location_BO bo);
        /// <summary>The operation the save sends.</summary>
        protected virtual int Save_Operation() { return 1; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Permission_Layout);
            FindViews();
            // Populate_ListView is started, not awaited, so HandleEvents attaches Save while the
            // fetch may still be running.
            Initial_View();
            HandleEvents();
        }

        void FindViews()
        {
            try
            {
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_01).Text = Header_Text;
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));

                _user_id = Intent.GetStringExtra("_id");
                FindViewById<TextView>(Resource.Id.tv_p_user_name).Text = "Name : " + Intent.GetStringExtra("_name");
                FindViewById<TextView>(Resource.Id.tv_p_designation).Text = "Designation : " + Intent.GetStringExtra("_u_desig_n");
                FindViewById<TextView>(Resource.Id.tv_p_department).Text = "Department : " + Intent.GetStringExtra("_u_dept_n");
                FindViewById<TextView>(Resource.Id.tv_p_location).Text = "Location : " + Intent.GetStringExtra("_u_loc_n");

                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                lv_permission = FindViewById<ListView>(Resource.Id.lv_permission);
                btn_save = FindViewById<Button>(Resource.Id.btn_save);
                FindViewById<RelativeLayout>(Resource.Id.reletiv01).RequestFocus();
            }
            catch (Exception) { }
        }

        void Initial_View()
        {
            Populate_ListView();
        }

        void HandleEvents()
        {
            btn_save.Click += Btn_save_Click;
        }

        private async Task Populate_ListView()
        {
            try
            {
                LT_User_BO bo = new LT_User_BO();
                bo._id = _user_id;
                bo._cc = _me._cc;
                // Operation 1 asks for the rows with their current ticks; the save sends its own
                // value from Save_Operation.
                bo._op = 1;
                list_permission = await Get_Permission(bo);

                // The adapter gets this same list instance, so any change made through it to a
                // row's _has_access is what Get_Xml_String reads.
                adapter_listview = new LT_Adapter_Dept_Permission(this, Resource.Layout.LT_Dept_Permission_Row, list_permission, 1);
                lv_permission.Adapter = adapter_listview;
                // Counts every row, ticked or not; for example, 12 rows show 12 whatever their
                // ticks.
                tv_total_items.Text = Total_Label + " : " + list_permission.Count;
                if (list_permission.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception) { }
        }

        void Btn_save_Click(object sender, EventArgs e)
        {
            try
            {
                // The connection check comes first, so nothing is built or sent while offline.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                LT_User_Location_BO bo = new LT_User_Location_BO();
                bo._c_code = _me._cc;
                bo._entry_by = _me._uid;
                bo._user_id = _user_id;
                bo._op = Save_Operation();
                // Built from list_permission at the moment of the tap; with no ticks the table has
                // the uc column and no rows, and it is sent all the same.
                bo._xml_str = Get_Xml_String();

                // Called directly on the UI thread, so the screen waits for it; _Result picks the
                // success or failure form, and _Message is shown as returned.
                Result_BO rbo = Set_Permission(bo);
                if (rbo._Result)
                {
                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                }
                else
                {
                    new MyMessageForm().Failure_Message(this, rbo._Message);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// One "uc" row per ticked row, holding its code (a user's id for users).
        /// </summary>
        string Get_Xml_String()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("uc"));
            foreach (var item in list_permission)
            {
                if (item._has_access)
                {
                    // Only ticked rows add a row: three rows with the second and third ticked
                    // yield two uc rows, holding those rows' _uni_id values in list order.
                    dt.Rows.Add(item._uni_id);
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }
    }
}

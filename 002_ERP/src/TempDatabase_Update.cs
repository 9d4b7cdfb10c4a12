using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using BO;

namespace ERP
{
    /// <summary>
    /// Keeps the local copies the screens read offline: the service addresses and the master lists
    /// that fill the spinners. Each list getter returns the rows in the same order as the spinner
    /// LT_Load_Spinner fills from it, because screens map a spinner position back to the list.
    /// </summary>
    public class TempDatabase_Update
    {
        /// <summary>
        /// Keeps the stored service address in step with the one the app uses.
        /// </summary>
        public void WebService_URL_Update(Context ctx)
        {
            try
            {
                DataBase db = new DataBase();
                db.WebService_BO_CreateTable();
                WebService_BO bo = new WebService_BO();
                bo._User_Id = "1";
                bo._URL_Name = MyStatic_Class._WebService_URL;
                List<WebService_BO> lst = db.WebService_BO_Select();
                if (lst == null || lst.Count == 0)
                {
                    db.WebService_BO_Insert(bo);
                }
                else
                {
                    db.WebService_BO_Update(bo);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Asks the server where user photos are uploaded and keeps the answer; without an answer the
        /// address in use stays.
        /// </summary>
        public async Task FTP_URL_Update(Context ctx)
        {
            try
            {
                FTP_Server_BO bo = new FTP_Server_BO();
                bo._option = "1";
                bo = await new LT_WebService_Access().Get_FTP_Server(bo);
                if (!string.IsNullOrEmpty(bo._name))
                {
                    MyStatic_Class._UserImage_FTP = bo._name;
                    DataBase db = new DataBase();
                    db.FTP_Server_BO_CreateTable();
                    db.FTP_Server_BO_Delete_All();
                    db.FTP_Server_BO_Insert(bo);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Mode 2 loads the company's active master data, mode 1 the same with only the customers this
        /// user works with.
        /// The cache is replaced only when the server answered with rows.
        /// </summary>
        public void Load_Initial_Static_Variable(int mode)
        {
            try
            {
                LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
                Master_BO _bo = new Master_BO();
                _bo._c_code = _me._cc;
                _bo._entry_by = _me._uid;
                _bo._op = mode;
                List<Master_BO> list = new LT_WebService_Access().Get_Master_Data(_bo);
                if (list.Count == 0)
                {
                    return;
                }
                DataBase db = new DataBase();
                db.Main_Master_BO_CreateTable();
                db.Main_Master_BO_Delete_All();
                db.Main_Master_BO_Insert(list);
                MyStatic_Class._list_product_pbo = Get_Product_List();

                Database_Update_BO _ubo = new Database_Update_BO();
                _ubo._update_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                db.Database_Update_BO_CreateTable();
                db.Database_Update_BO_Delete_All();
                db.Database_Update_BO_Insert(new List<Database_Update_BO> { _ubo });
            }
            catch (Exception ex) { }
        }

        public List<Master_BO> Get_Status_List()
        {
            List<Master_BO> list = new List<Master_BO>();
            list.Add(new Master_BO { _Code = "A", _Name = "Active" });
            list.Add(new Master_BO { _Code = "I", _Name = "Inactive" });
            return list;
        }

        public List<Master_BO> Get_YES_NO_List()
        {
            List<Master_BO> list = new List<Master_BO>();
            list.Add(new Master_BO { _Code = "0", _Name = "No" });
            list.Add(new Master_BO { _Code = "1", _Name = "Yes" });
            return list;
        }

        public List<Master_BO> Get_Department_List() { return Get_List(MyEnum.MasterType._department); }
        public List<Master_BO> Get_Designation_List() { return Get_List(MyEnum.MasterType._designation); }
        public List<Master_BO> Get_Officer_List() { return Get_List(MyEnum.MasterType._officer); }
        public List<Master_BO> Get_BillType_List() { return Get_List(MyEnum.MasterType._bill_type); }
        public List<Master_BO> Get_SalesLocation_List() { return Get_List(MyEnum.MasterType._sales_location); }
        public List<Master_BO> Get_CollectionMode_List() { return Get_List(MyEnum.MasterType._collection_mode); }
        public List<Master_BO> Get_Customer_Type_List() { return Get_List(MyEnum.MasterType._customer_type); }
        public List<Master_BO> Get_Customer_FlockSize_List() { return Get_List(MyEnum.MasterType._flock_size); }
        public List<Master_BO> Get_Customer_TPEC_List() { return Get_List(MyEnum.MasterType._tpec); }
        public List<Master_BO> Get_Customer_Breed_Type_List() { return Get_List(MyEnum.MasterType._breed_type); }
        public List<Master_BO> Get_Customer_Breed_List() { return Get_List(MyEnum.MasterType._breed); }
        public List<Master_BO> Get_Customer_FeedType_List() { return Get_List(MyEnum.MasterType._feed_type); }

        /// <summary>
        /// The product catalogue from the master rows of type product: _Code id, _Name name,
        /// _Parent_Code type code, _Name_One type name, _Name_Two unit, _Parent_Parent_Code rate
        /// (invariant number).
        /// </summary>
        public List<OR_Product_BO> Get_Product_List()
        {
            List<OR_Product_BO> list = new List<OR_Product_BO>();
            foreach (Master_BO m in Get_List(MyEnum.MasterType._product))
            {
                decimal rate;
                decimal.TryParse(m._Parent_Parent_Code, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out rate);
                list.Add(new OR_Product_BO { _pid = m._Code, _pnm = m._Name, _tid = m._Parent_Code, _tnm = m._Name_One, _unm = m._Name_Two, _rate = rate, _st = m._Status_Desc });
            }
            return list;
        }

        internal List<Master_BO> Get_List(MyEnum.MasterType type)
        {
            return new DataBase().Main_Master_BO_Select((int)type) ?? new List<Master_BO>();
        }
    }
}

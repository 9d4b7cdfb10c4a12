// Part of the replacement of the app's web service (a stand-in, not the real service):
// the company's customers (#21 full list, #22 short list for the visit screens, #23 save, delete,
// lock and unlock). A customer belongs to a sales location (master list 7) and has an officer.
// The company's customer view setting (option "1", "1" = close) limits what an officer who is not
// an admin sees to the customers he is the officer of.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;
using SQLite;

namespace WebService
{
    /// <summary>A customer of a company; Status "A"/"I"; Locked "1" when an admin locked it.</summary>
    public class Customer
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string CompanyCode { get; set; } = "";
        public string Name { get; set; } = "";
        public string Address { get; set; } = "";
        public string Email { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string Breed { get; set; } = "";
        public string Lat { get; set; } = "";
        public string Lng { get; set; } = "";
        public string SalesLocation { get; set; } = "";
        public string OfficerId { get; set; } = "";
        public string CustomerType { get; set; } = "";
        public string FlockSize { get; set; } = "";
        public string Tpec { get; set; } = "";
        public string Status { get; set; } = "A";
        public string Locked { get; set; } = "0";
        public string EntryBy { get; set; } = "";
        public string EntryTime { get; set; } = "";
        public string UpdateBy { get; set; } = "";
        public string UpdateTime { get; set; } = "";
    }

    sealed partial class Service
    {
        const int CustomerList = 25, CustomerTypeList = 28, FlockSizeList = 29, TpecList = 30;

        static partial void CreateCustomerTables(SQLiteConnection db) { db.CreateTable<Customer>(); }

        partial void AddCustomerMethods()
        {
            methods["Get_Lt_Customer_Info_New"] = Arg<LT_Customer_BO>(CustomerInfo);
            methods["Get_Lt_Customer_Short_Info"] = Arg<LT_Customer_BO>(CustomerShortInfo);
            methods["Set_LT_Customer_Ins_Upd_Del"] = Arg<LT_Customer_BO>(CustomerSave);
        }

        /// <summary>The customers of the company that user u may see, filtered by officer, customer and sales location unless "0".</summary>
        List<Customer> VisibleCustomers(User u, LT_Customer_BO a)
        {
            var cc = u.CompanyCode;
            var rows = db.Table<Customer>().Where(c => c.CompanyCode == cc).ToList();
            if (u.IsAdmin != "1" && FindSetting(cc, "1")?.Value == "1")
                rows = rows.Where(c => c.OfficerId == u.Id).ToList();
            bool Given(string f) => T(f) != "" && T(f) != "0";
            if (Given(a._oid)) rows = rows.Where(c => c.OfficerId == T(a._oid)).ToList();
            if (Given(a._cid)) rows = rows.Where(c => c.Id.ToString(Inv) == T(a._cid)).ToList();
            if (Given(a._lid)) rows = rows.Where(c => c.SalesLocation == T(a._lid)).ToList();
            return rows.OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase).ThenBy(c => c.Id).ToList();
        }

        /// <summary>A customer of company cc by its id, or null.</summary>
        Customer CompanyCustomer(string cid, string cc)
        {
            var c = int.TryParse(T(cid), NumberStyles.None, Inv, out var id) ? db.Find<Customer>(id) : null;
            return c == null || c.CompanyCode != cc ? null : c;
        }

        static string StatusName(string code) => code == "A" ? "Active" : code == "I" ? "Inactive" : code;

        object CustomerInfo(LT_Customer_BO a)
        {
            var u = ActiveMember(a._uid, a._cc);
            if (u == null) return new List<LT_Customer_BO>();
            var cc = u.CompanyCode;
            return VisibleCustomers(u, a).Select(c => new LT_Customer_BO
            {
                _cc = cc, _cid = c.Id.ToString(Inv), _cnm = c.Name, _cad = c.Address, _cem = c.Email, _cmo = c.Mobile,
                _cbreed = c.Breed, _lat = c.Lat, _lng = c.Lng, _uid = u.Id, _eby = c.EntryBy, _op = a._op ?? "",
                // _st carries the status code on save and "LOCK" on display (the entry screen reads both).
                _st = c.Locked == "1" ? "LOCK" : c.Status, _st_a = StatusName(c.Status),
                _lid = c.SalesLocation, _lnm = MasterName(SalesLocationList, c.SalesLocation, cc),
                _oid = c.OfficerId, _onm = FindUser(c.OfficerId)?.FullName ?? "",
                _ctype = c.CustomerType, _ctype_nm = MasterName(CustomerTypeList, c.CustomerType, cc),
                _fid = c.FlockSize, _fnm = MasterName(FlockSizeList, c.FlockSize, cc),
                _tid = c.Tpec, _tnm = MasterName(TpecList, c.Tpec, cc),
            }).ToList();
        }

        object CustomerShortInfo(LT_Customer_BO a)
        {
            var u = ActiveMember(a._uid, a._cc);
            if (u == null) return new List<LT_Customer_View_BO>();
            return VisibleCustomers(u, a).Where(c => c.Status == "A").Select(c => new LT_Customer_View_BO
            {
                _cid = c.Id.ToString(Inv), _cnm = c.Name, _cad = c.Address, _lat = c.Lat, _lng = c.Lng, _cmo = c.Mobile,
                _lnm = MasterName(SalesLocationList, c.SalesLocation, u.CompanyCode),
            }).ToList();
        }

        object CustomerSave(LT_Customer_BO a)
        {
            var u = ActiveMember(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first: customer not saved.");
            var cc = u.CompanyCode;
            bool admin = u.IsAdmin == "1";
            var op = T(a._op);
            Customer c = null;
            if (op != "1")
            {
                c = int.TryParse(T(a._cid), out var id) ? db.Find<Customer>(id) : null;
                if (c == null || c.CompanyCode != cc) return Fail("Customer not found.");
            }
            if (op == "4" || op == "5")
            {
                if (!admin) return Fail("Only an admin can lock or unlock a customer.");
                c.Locked = op == "4" ? "1" : "0";
                c.UpdateBy = u.Id; c.UpdateTime = Now;
                db.Update(c);
                return Ok(op == "4" ? "Customer locked." : "Customer unlocked.", c.Id.ToString(Inv));
            }
            if (c != null && c.Locked == "1" && !admin) return Fail("This customer is locked. Only an admin can change it.");
            if (op == "3")
            {
                db.Delete(c);
                return Ok("Customer deleted.", c.Id.ToString(Inv));
            }
            if (op != "1" && op != "2") return Fail("Unknown option.");

            var name = T(a._cnm);
            if (name == "") return Fail("Please enter the customer name.");
            if (!Num(a._lat, out var lat) || !Num(a._lng, out var lng) || Math.Abs(lat) > 90 || Math.Abs(lng) > 180)
                return Fail("Invalid GPS location: customer not saved.");
            if (MasterName(SalesLocationList, a._lid, cc) == "") return Fail("Unknown sales location: customer not saved.");
            var officer = FindUser(a._oid);
            if (officer == null || officer.CompanyCode != cc) return Fail("Unknown officer: customer not saved.");
            var status = T(a._st);
            if (status != "A" && status != "I") return Fail("Invalid customer status.");

            c ??= new Customer { CompanyCode = cc, EntryBy = u.Id, EntryTime = Now };
            c.Name = name; c.Address = T(a._cad); c.Email = T(a._cem); c.Mobile = T(a._cmo); c.Breed = T(a._cbreed);
            c.Lat = lat.ToString("0.##########", Inv); c.Lng = lng.ToString("0.##########", Inv);
            c.SalesLocation = T(a._lid); c.OfficerId = officer.Id; c.CustomerType = T(a._ctype);
            c.FlockSize = T(a._fid); c.Tpec = T(a._tid); c.Status = status;
            if (op == "1")
            {
                db.Insert(c);
                return Ok("Customer saved. Customer id : " + c.Id.ToString(Inv), c.Id.ToString(Inv));
            }
            c.UpdateBy = u.Id; c.UpdateTime = Now;
            db.Update(c);
            return Ok("Customer information updated.", c.Id.ToString(Inv));
        }

        /// <summary>The active ones of the customers as master rows (type 25) with their sales location as parent.</summary>
        IEnumerable<Master_BO> CustomerMasters(IEnumerable<Customer> customers) =>
            customers.Where(c => c.Status == "A")
                .OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase).ThenBy(c => c.Id)
                .Select(c => Master(CustomerList, c.Id.ToString(Inv), c.Name, c.Status, c.SalesLocation));
    }
}

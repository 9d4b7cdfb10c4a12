// Part of the replacement of the app's web service (a stand-in, not the real service):
// collections from customers (#43 save, delete, verify, decline; #44 one collection; the collection
// list of the search and verify screens), the ordering dashboard's figures (#45) and the company's
// product catalogue, which reaches the app in the master download.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;
using SQLite;

namespace WebService
{
    /// <summary>
    /// A collection from a customer. Ref ("CL-" + Id) is unique over all companies. Branch is the
    /// customer's sales location when the collection was saved (the app does not send one).
    /// Status "1" pending, "2" verified (no longer changed), "3" declined.
    /// </summary>
    public class Collection
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string Ref { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
        public string Date { get; set; } = "";
        public string CustomerId { get; set; } = "";
        public string Branch { get; set; } = "";
        public string ModeCode { get; set; } = "";
        public string Amount { get; set; } = "0";
        public string Receipt { get; set; } = "";
        public string Remark { get; set; } = "";
        public string Status { get; set; } = "1";
        public string EntryBy { get; set; } = "";
        public string EntryTime { get; set; } = "";
        public string UpdateBy { get; set; } = "";
        public string UpdateTime { get; set; } = "";
        public string StatusBy { get; set; } = "";
        public string StatusTime { get; set; } = "";
    }

    /// <summary>
    /// A product of a company's catalogue; CompanyCode "" is the starting catalogue of seed.json,
    /// which a company receives as its own the first time its catalogue is read. Rate is invariant text.
    /// </summary>
    public class CatalogueItem
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string CompanyCode { get; set; } = "";
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string TypeCode { get; set; } = "";
        public string TypeName { get; set; } = "";
        public string Unit { get; set; } = "";
        public string Rate { get; set; } = "0";
        public string Status { get; set; } = "A";
    }

    sealed partial class Service
    {
        const int CollectionModeList = 23, ProductList = 26;
        const string Pending = "1", Verified = "2", Declined = "3";

        // MyEnum.Dashboard_OR values the dashboard sends, and the app's element-wise breakdown
        // (MyStatic_Class._dashboard_order_group._order_detail_element_wise).
        const int CollVerifyFigure = 8, CollDeclineFigure = 9, TopCustomerFigure = 16, ElementWiseFigure = 20;

        static partial void CreateCollectionTables(SQLiteConnection db)
        {
            db.CreateTable<Collection>();
            db.CreateTable<CatalogueItem>();
        }

        partial void AddCollectionMethods()
        {
            methods["Set_Collection_Customer"] = Arg<Collection_BO>(CollectionSave);
            methods["Get_Collection_Customer_Single"] = Arg<Collection_BO>(CollectionSingle);
            methods["Get_Collection_Customer_List"] = Arg<Collection_BO>(CollectionList);
            methods["Get_OR_Dashboard_All_Detail"] = Arg<LT_Dashboard_Single_BO>(DashboardDetail);
        }

        static decimal Money(string s) => decimal.TryParse(s, NumberStyles.Number, Inv, out var v) ? v : 0;

        static string StatusText(string s) => s == Verified ? "Verified" : s == Declined ? "Declined" : "Pending";

        Collection FindCollection(string refNo, string cc)
        {
            refNo = T(refNo);
            return refNo == "" ? null : db.Table<Collection>().Where(c => c.Ref == refNo && c.CompanyCode == cc).FirstOrDefault();
        }

        // ---- #43

        object CollectionSave(Collection_BO a)
        {
            var u = ActiveMember(a._entry_by, a._c_code);
            if (u == null) return Fail("Please sign in first: collection not saved.");
            var cc = u.CompanyCode;
            int op = a._op;
            if (op < 1 || op > 5) return Fail("Unknown option.");
            Collection c = null;
            if (op != 1)
            {
                c = FindCollection(a._ref_no, cc);
                if (c == null) return Fail("Collection not found.");
                if (c.Status == Verified) return Fail("This collection is verified and can no longer be changed.");
            }
            if (op == 3)
            {
                db.Delete(c);
                return Ok("Collection deleted. Ref No : " + c.Ref, c.Ref);
            }
            if (op == 4 || op == 5)
            {
                if (u.IsAdmin != "1" && u.CollPermission != "1") return Fail("You have no permission to verify collections.");
                if (c.Status != Pending) return Fail("This collection is already " + StatusText(c.Status).ToLowerInvariant() + ".");
                c.Status = op == 4 ? Verified : Declined;
                c.StatusBy = u.Id; c.StatusTime = Now;
                db.Update(c);
                return Ok((op == 4 ? "Collection verified." : "Collection declined.") + " Ref No : " + c.Ref, c.Ref);
            }

            if (!TryDate(a._date, out var date)) return Fail("Invalid collection date.");
            var customer = CompanyCustomer(a._cid, cc);
            if (customer == null) return Fail("Customer not found: collection not saved.");
            var mode = MasterName(CollectionModeList, a._cm_id, cc);
            if (mode == "") return Fail("Unknown collection mode: collection not saved.");
            if (a._amt <= 0) return Fail("Please enter amount.");

            bool isNew = c == null;
            c ??= new Collection { CompanyCode = cc, EntryBy = u.Id, EntryTime = Now };
            c.Date = D(date); c.CustomerId = customer.Id.ToString(Inv); c.Branch = customer.SalesLocation;
            c.ModeCode = T(a._cm_id); c.Amount = a._amt.ToString("0.00", Inv); c.Receipt = T(a._receipt); c.Remark = T(a._rmk);
            // A changed collection waits for verification again, also after a decline.
            c.Status = Pending;
            if (isNew)
                db.RunInTransaction(() =>
                {
                    db.Insert(c);
                    c.Ref = "CL-" + c.Id.ToString(Inv);
                    db.Update(c);
                });
            else
            {
                c.UpdateBy = u.Id; c.UpdateTime = Now;
                db.Update(c);
            }
            var r = Ok((isNew ? "Collection saved." : "Collection updated.") + " Ref No : " + c.Ref, c.Ref);
            // The app opens the SMS composer to the customer with this text.
            r._General_No = customer.Mobile;
            r._Message1 = "Dear " + customer.Name + ", we have received " + a._amt.ToString("N2", Inv) + " by " + mode + " on " + c.Date
                + (c.Receipt == "" ? "" : " (receipt " + c.Receipt + ")") + ". Ref No : " + c.Ref + ". Thank you. "
                + (db.Find<Company>(cc)?.Name ?? "");
            return r;
        }

        // ---- #44 and the collection list

        object CollectionSingle(Collection_BO a)
        {
            var none = new Collection_BO { _ref_no = "" };
            var u = ActiveMember(a._entry_by, a._c_code);
            if (u == null) return none;
            var c = FindCollection(a._ref_no, u.CompanyCode);
            if (c == null) return none;
            var cc = u.CompanyCode;
            return new Collection_BO
            {
                _ref_no = c.Ref, _date = c.Date, _l_id = c.Branch, _l_nm = MasterName(SalesLocationList, c.Branch, cc),
                _cs_id = c.Status, _cs_nm = StatusText(c.Status), _cid = c.CustomerId, _cnm = CompanyCustomer(c.CustomerId, cc)?.Name ?? "",
                _cm_id = c.ModeCode, _cm_nm = MasterName(CollectionModeList, c.ModeCode, cc), _amt = Money(c.Amount),
                _receipt = c.Receipt, _rmk = c.Remark, _uid = c.EntryBy, _unm = FindUser(c.EntryBy)?.FullName ?? "",
                _c_code = cc, _entry_by = a._entry_by, _op = a._op, _fr_date = "", _to_date = "", _c_type = "",
            };
        }

        /// <summary>The company's collections, newest first; _cs_id picks one status ("" all), _fr_date/_to_date a range ("" open).</summary>
        object CollectionList(Collection_BO a)
        {
            var u = ActiveMember(a._entry_by, a._c_code);
            if (u == null) return new List<Collection_View_BO>();
            var cc = u.CompanyCode;
            var rows = db.Table<Collection>().Where(c => c.CompanyCode == cc).ToList();
            if (T(a._cs_id) != "") rows = rows.Where(c => c.Status == T(a._cs_id)).ToList();
            if (TryDate(a._fr_date, out var from)) rows = rows.Where(c => string.CompareOrdinal(c.Date, D(from)) >= 0).ToList();
            if (TryDate(a._to_date, out var to)) rows = rows.Where(c => string.CompareOrdinal(c.Date, D(to)) <= 0).ToList();
            return rows.OrderByDescending(c => c.Date).ThenByDescending(c => c.Id).Select(c => new Collection_View_BO
            {
                _ref = c.Ref, _dt = c.Date, _dtt = c.EntryTime, _loc = MasterName(SalesLocationList, c.Branch, cc),
                _nm = CompanyCustomer(c.CustomerId, cc)?.Name ?? "", _pnm = MasterName(CollectionModeList, c.ModeCode, cc),
                _amt = Money(c.Amount).ToString("N2", Inv), _rpt = c.Receipt, _unm = FindUser(c.EntryBy)?.FullName ?? "",
                _st = StatusText(c.Status),
            }).ToList();
        }

        // ---- #45 the dashboard's figures

        /// <summary>
        /// Per officer (or per customer for the top-customer figure, per product for the element-wise
        /// one): the collections of the range (verified or declined ones for those figures, else all
        /// but declined). Nothing in the app writes sales orders or targets, so those are 0.
        /// </summary>
        object DashboardDetail(LT_Dashboard_Single_BO a)
        {
            var rows = new List<OR_Dashboard_Detail_BO>();
            var u = ActiveMember(a._uid, a._cc);
            if (u == null) return rows;
            var cc = u.CompanyCode;
            int.TryParse(T(a._op), NumberStyles.None, Inv, out var figure);
            if (figure == ElementWiseFigure)
                return ProductCatalogue(cc).Select(p => new OR_Dashboard_Detail_BO
                {
                    _id = p.TypeName, _nm = p.Name, _dg = p.Unit, _loc = "", _mob = "", _sal = "0", _tar = "0", _col = p.Rate, _per = "0",
                }).ToList();

            var colls = db.Table<Collection>().Where(c => c.CompanyCode == cc).ToList().Where(c =>
                figure == CollVerifyFigure ? c.Status == Verified : figure == CollDeclineFigure ? c.Status == Declined : c.Status != Declined);
            if (TryDate(a._frd, out var from)) colls = colls.Where(c => string.CompareOrdinal(c.Date, D(from)) >= 0);
            if (TryDate(a._tod, out var to)) colls = colls.Where(c => string.CompareOrdinal(c.Date, D(to)) <= 0);
            var list = colls.ToList();
            string Sum(Func<Collection, bool> which) => list.Where(which).Sum(c => Money(c.Amount)).ToString("0.##", Inv);
            bool Given(string f) => T(f) != "" && T(f) != "0";

            if (figure == TopCustomerFigure)
                return VisibleCustomers(u, new LT_Customer_BO { _oid = "0", _cid = "0", _lid = "0" }).Select(c => new OR_Dashboard_Detail_BO
                {
                    _id = c.Id.ToString(Inv), _nm = c.Name, _dg = MasterName(CustomerTypeList, c.CustomerType, cc),
                    _loc = MasterName(SalesLocationList, c.SalesLocation, cc), _mob = c.Mobile,
                    _sal = "0", _tar = "0", _col = Sum(x => x.CustomerId == c.Id.ToString(Inv)), _per = "0",
                }).OrderByDescending(r => Money(r._col)).ThenBy(r => r._nm, StringComparer.OrdinalIgnoreCase).ToList();

            var officers = VisibleUsers(u).Where(x => (!Given(a._dept) || x.Department == T(a._dept)) && (!Given(a._loc) || x.Location == T(a._loc))
                && (!Given(a._suid) || x.Id == T(a._suid)));
            return officers.OrderBy(x => x.FullName, StringComparer.OrdinalIgnoreCase).Select(x => new OR_Dashboard_Detail_BO
            {
                _id = x.Id, _nm = x.FullName, _dg = MasterName(DesignationList, x.Designation, cc), _loc = MasterName(LocationList, x.Location, cc),
                _mob = x.Mobile, _sal = "0", _tar = "0", _col = Sum(c => c.EntryBy == x.Id), _per = "0", _ha = false,
            }).ToList();
        }

        // ---- the catalogue

        /// <summary>The company's catalogue; a company without one first receives the starting catalogue.</summary>
        List<CatalogueItem> ProductCatalogue(string cc)
        {
            var rows = db.Table<CatalogueItem>().Where(p => p.CompanyCode == cc).ToList();
            if (rows.Count == 0 && cc != "" && db.Find<Company>(cc) != null)
            {
                rows = db.Table<CatalogueItem>().Where(p => p.CompanyCode == "").ToList()
                    .Select(p => new CatalogueItem { CompanyCode = cc, Code = p.Code, Name = p.Name, TypeCode = p.TypeCode,
                        TypeName = p.TypeName, Unit = p.Unit, Rate = p.Rate, Status = p.Status }).ToList();
                db.InsertAll(rows);
            }
            return rows.Where(p => p.Status == "A").OrderBy(p => p.Code, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The company's active products as master rows (type 26): _Code id, _Name name, _Parent_Code
        /// product type code, _Name_One product type name, _Name_Two unit, _Parent_Parent_Code rate.
        /// </summary>
        IEnumerable<Master_BO> ProductMasters(string cc) => ProductCatalogue(cc).Select(p =>
        {
            var m = Master(ProductList, p.Code, p.Name, p.Status, p.TypeCode);
            m._Name_One = p.TypeName; m._Name_Two = p.Unit; m._Parent_Parent_Code = p.Rate;
            return m;
        });
    }
}

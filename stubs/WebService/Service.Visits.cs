// Part of the replacement of the app's web service (a stand-in, not the real service):
// customer visits (#24 and the visit list) and small holder farmer visits (#25 and the SHF visit
// list). A visit belongs to the user who sent it; only he changes or deletes it. Its photo is kept
// under its ref in {dataDir}/images/visit_image or images/shf_visit_image, where the host serves it.
using System;
using System.Collections.Generic;
using System.Linq;
using BO;
using SQLite;

namespace WebService
{
    /// <summary>A customer visit; Ref ("CV-" + Id) is unique over all companies, as its photo's URL has no company part.
    /// Lat/Lng are the visit's position; BreedType is the parent of Breed.</summary>
    public class Visit
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string Ref { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
        [Indexed] public string UserId { get; set; } = "";
        public string CustomerId { get; set; } = "";
        public string Date { get; set; } = "";
        public string VisitTime { get; set; } = "";
        public string Purpose { get; set; } = "";
        public string Feedback { get; set; } = "";
        public string Address { get; set; } = "";
        public string Lat { get; set; } = "";
        public string Lng { get; set; } = "";
        public string Distance { get; set; } = "0.0";
        public string FollowUp { get; set; } = "0";
        public string FollowUpDate { get; set; } = "";
        public string FlockAge { get; set; } = "";
        public string Mortality { get; set; } = "";
        public string MortalityCurrent { get; set; } = "";
        public string Weight { get; set; } = "";
        public string BreedType { get; set; } = "";
        public string Breed { get; set; } = "";
        public string FeedType { get; set; } = "";
        public string FlockSize { get; set; } = "";
        public string UpdateTime { get; set; } = "";
    }

    /// <summary>A small holder farmer visit: the farmer (a customer), the visit's position and the survey figures; Ref is "SV-" + Id.</summary>
    public class ShfVisit
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string Ref { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
        [Indexed] public string UserId { get; set; } = "";
        public string CustomerId { get; set; } = "";
        public string Date { get; set; } = "";
        public string VisitTime { get; set; } = "";
        public string Address { get; set; } = "";
        public string Lat { get; set; } = "";
        public string Lng { get; set; } = "";
        public string Distance { get; set; } = "0.0";
        public string HouseSize { get; set; } = "";
        public string Layer { get; set; } = "";
        public string Broiler { get; set; } = "";
        public string Sasso { get; set; } = "";
        public string Kienyeji { get; set; } = "";
        public string EggCollDay { get; set; } = "";
        public string EggConWeek { get; set; } = "";
        public string EggSalesWeek { get; set; } = "";
        public string EggPrice { get; set; } = "";
        public string ChkConWeek { get; set; } = "";
        public string ChkSalesWeek { get; set; } = "";
        public string ChkPrice { get; set; } = "";
        public string Other { get; set; } = "";
        public string UpdateTime { get; set; } = "";
    }

    sealed partial class Service
    {
        const int BreedTypeList = 31, BreedList = 32, FeedTypeList = 33;

        static partial void CreateVisitTables(SQLiteConnection db)
        {
            db.CreateTable<Visit>();
            db.CreateTable<ShfVisit>();
        }

        partial void AddVisitMethods()
        {
            methods["Set_LT_Customer_Visit_Ins_Upd_Del"] = Arg<LT_Visit_BO>(VisitSave);
            methods["Get_Lt_Customer_Visit_Info"] = Arg<LT_Visit_BO>(VisitList);
            methods["Set_LT_Customer_Visit_SHF_Ins_Upd_Del"] = Arg<LT_SHF_Visit_BO>(ShfVisitSave);
            methods["Get_Lt_Customer_Visit_SHF_Info"] = Arg<LT_Visit_BO>(ShfVisitList);
        }

        /// <summary>A visit position: both coordinates in range, culture-neutral; false otherwise.</summary>
        static bool Position(string lat, string lng, out string la, out string ln)
        {
            la = ln = "";
            if (!Num(lat, out var a) || !Num(lng, out var b) || Math.Abs(a) > 90 || Math.Abs(b) > 180) return false;
            la = a.ToString("0.##########", Inv);
            ln = b.ToString("0.##########", Inv);
            return true;
        }

        /// <summary>The distance in km as sent, culture-neutral; "0.0" when none.</summary>
        static string Km(string s) => Num(s, out var v) && v >= 0 ? v.ToString("0.0#########", Inv) : "0.0";

        string FullName(string uid) => FindUser(uid)?.FullName ?? uid;

        // ---- #24 customer visits and the visit list

        object VisitSave(LT_Visit_BO a)
        {
            var u = Member(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var op = T(a._op);
            if (op != "1" && op != "2" && op != "3") return Fail("Unknown option.");
            Visit v = null;
            if (op != "1")
            {
                var refNo = T(a._ref);
                v = refNo == "" ? null : db.Table<Visit>().Where(x => x.Ref == refNo).FirstOrDefault();
                if (v == null || v.CompanyCode != u.CompanyCode || v.UserId != u.Id) return Fail("Visit not found.");
                if (op == "3")
                {
                    db.Delete(v);
                    DropPhoto("visit_image", v.Ref);
                    return Ok("Visit deleted.", v.Ref);
                }
            }
            if (T(a._desc).Length < 5) return Fail("Please enter visit purpose. Length minimum 5 character.");
            var cid = T(a._cid);
            if ((v == null || v.CustomerId != cid) && CompanyCustomer(cid, u.CompanyCode) == null) return Fail("Please add customer for visit.");
            bool hasPosition = Position(a._lat, a._lng, out var lat, out var lng);
            if (v == null && !hasPosition) return Fail("Please add GPS location by clicking GPS button.");
            var fol = T(a._fol) == "1" ? "1" : "0";
            var visitDate = v?.Date ?? Today;
            var fdt = visitDate;
            if (fol == "1")
            {
                if (!TryDate(a._fdt, out var f)) return Fail("Please enter follow up date.");
                fdt = D(f);
                if (string.CompareOrdinal(fdt, visitDate) < 0) return Fail("Follow up date cannot less than visit date. Please enter valid date.");
            }
            var breed = T(a._bid);
            var breedRow = breed == "" ? null : db.Table<MasterItem>()
                .Where(m => m.Type == BreedList && m.Code == breed && (m.CompanyCode == "" || m.CompanyCode == u.CompanyCode)).FirstOrDefault();
            if (breedRow == null) return Fail("Please select breed.");
            if (MasterName(FeedTypeList, a._ftid, u.CompanyCode) == "") return Fail("Please select feed type.");
            if (MasterName(FlockSizeList, a._flid, u.CompanyCode) == "") return Fail("Please select flock size.");

            if (v == null) v = new Visit { CompanyCode = u.CompanyCode, UserId = u.Id, Date = visitDate, VisitTime = Now };
            else v.UpdateTime = Now;
            v.CustomerId = cid; v.Purpose = T(a._desc); v.Feedback = T(a._fed);
            if (hasPosition) { v.Lat = lat; v.Lng = lng; }
            if (T(a._add) != "") v.Address = T(a._add);
            v.Distance = Km(a._dist); v.FollowUp = fol; v.FollowUpDate = fdt;
            v.FlockAge = T(a._flock_age); v.Mortality = T(a._mortality); v.MortalityCurrent = T(a._mortality_current); v.Weight = T(a._weight);
            // The app sends no breed type: it is the breed's parent.
            v.Breed = breed; v.BreedType = breedRow.Parent ?? ""; v.FeedType = T(a._ftid); v.FlockSize = T(a._flid);
            if (v.Id == 0)
                db.RunInTransaction(() =>
                {
                    db.Insert(v);
                    v.Ref = "CV-" + v.Id.ToString(Inv);
                    db.Update(v);
                });
            else db.Update(v);
            // A send without a photo keeps the stored one.
            KeepPhoto("visit_image", v.Ref, a._img_byte);
            return Ok(op == "1" ? "Visit saved. Ref No. " + v.Ref : "Visit updated.", v.Ref);
        }

        object VisitList(LT_Visit_BO a)
        {
            var rows = new List<LT_Visit_BO>();
            var u = Member(a._uid, a._cc);
            var suid = T(a._suid);
            if (u == null || !Range(a._frd, a._tod, out var from, out var to) || !MaySee(u, suid)) return rows;
            var refNo = T(a._ref);
            var cc = u.CompanyCode;
            foreach (var v in db.Query<Visit>("select * from Visit where CompanyCode = ? and UserId = ? and Date >= ? and Date <= ? order by Date, Id",
                cc, suid, from, to))
            {
                if (refNo != "" && refNo != "0" && v.Ref != refNo) continue;
                var c = CompanyCustomer(v.CustomerId, cc);
                rows.Add(new LT_Visit_BO
                {
                    _cc = cc, _ref = v.Ref, _vdt = v.Date, _endt = v.VisitTime, _desc = v.Purpose, _fed = v.Feedback, _add = v.Address,
                    _lat = v.Lat, _lng = v.Lng, _dist = v.Distance, _fol = v.FollowUp, _fdt = v.FollowUpDate,
                    _flock_age = v.FlockAge, _mortality = v.Mortality, _mortality_current = v.MortalityCurrent, _weight = v.Weight,
                    _btid = v.BreedType, _btnm = MasterName(BreedTypeList, v.BreedType, cc), _bid = v.Breed, _bnm = MasterName(BreedList, v.Breed, cc),
                    _ftid = v.FeedType, _ftnm = MasterName(FeedTypeList, v.FeedType, cc), _flid = v.FlockSize, _flnm = MasterName(FlockSizeList, v.FlockSize, cc),
                    _cid = v.CustomerId, _cnm = c?.Name ?? "", _cad = c?.Address ?? "", _lid = c?.SalesLocation ?? "",
                    _lnm = c == null ? "" : MasterName(SalesLocationList, c.SalesLocation, cc),
                    // Nothing records a collection with a visit.
                    _amt = "0", _uid = v.UserId, _suid = v.UserId, _eby = FullName(v.UserId),
                    _frd = from, _tod = to, _dept = "0", _loc = "0", _op = "",
                });
            }
            return rows;
        }

        // ---- #25 small holder farmer visits and the SHF visit list

        object ShfVisitSave(LT_SHF_Visit_BO a)
        {
            var u = Member(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var op = T(a._op);
            if (op != "1" && op != "2" && op != "3") return Fail("Unknown option.");
            ShfVisit v = null;
            if (op != "1")
            {
                var refNo = T(a._ref);
                v = refNo == "" ? null : db.Table<ShfVisit>().Where(x => x.Ref == refNo).FirstOrDefault();
                if (v == null || v.CompanyCode != u.CompanyCode || v.UserId != u.Id) return Fail("Visit not found.");
                if (op == "3")
                {
                    db.Delete(v);
                    DropPhoto("shf_visit_image", v.Ref);
                    return Ok("Visit deleted.", v.Ref);
                }
            }
            var cid = T(a._cid);
            if ((v == null || v.CustomerId != cid) && CompanyCustomer(cid, u.CompanyCode) == null) return Fail("Please add small holder farmer for visit.");
            bool hasPosition = Position(a._lat, a._lng, out var lat, out var lng);
            if (v == null && !hasPosition) return Fail("Please add GPS location by clicking GPS button.");

            if (v == null) v = new ShfVisit { CompanyCode = u.CompanyCode, UserId = u.Id, Date = Today, VisitTime = Now };
            else v.UpdateTime = Now;
            v.CustomerId = cid;
            if (hasPosition) { v.Lat = lat; v.Lng = lng; }
            if (T(a._add) != "") v.Address = T(a._add);
            v.Distance = Km(a._dist);
            v.HouseSize = T(a._house_size); v.Layer = T(a._layer); v.Broiler = T(a._broiler); v.Sasso = T(a._sasso); v.Kienyeji = T(a._kienyeji);
            v.EggCollDay = T(a._egg_coll_day); v.EggConWeek = T(a._egg_con_week); v.EggSalesWeek = T(a._egg_sales_week); v.EggPrice = T(a._egg_price);
            v.ChkConWeek = T(a._chk_con_week); v.ChkSalesWeek = T(a._chk_sales_week); v.ChkPrice = T(a._chk_price); v.Other = T(a._other);
            if (v.Id == 0)
                db.RunInTransaction(() =>
                {
                    db.Insert(v);
                    v.Ref = "SV-" + v.Id.ToString(Inv);
                    db.Update(v);
                });
            else db.Update(v);
            // A send without a photo keeps the stored one.
            KeepPhoto("shf_visit_image", v.Ref, a._img_byte);
            return Ok(op == "1" ? "Visit saved. Ref No. " + v.Ref : "Visit updated.", v.Ref);
        }

        object ShfVisitList(LT_Visit_BO a)
        {
            var rows = new List<LT_SHF_Visit_BO>();
            var u = Member(a._uid, a._cc);
            var suid = T(a._suid);
            if (u == null || !Range(a._frd, a._tod, out var from, out var to) || !MaySee(u, suid)) return rows;
            var refNo = T(a._ref);
            var cc = u.CompanyCode;
            foreach (var v in db.Query<ShfVisit>("select * from ShfVisit where CompanyCode = ? and UserId = ? and Date >= ? and Date <= ? order by Date, Id",
                cc, suid, from, to))
            {
                if (refNo != "" && refNo != "0" && v.Ref != refNo) continue;
                var c = CompanyCustomer(v.CustomerId, cc);
                rows.Add(new LT_SHF_Visit_BO
                {
                    _cc = cc, _ref = v.Ref, _vdt = v.Date, _endt = v.VisitTime, _cid = v.CustomerId, _cnm = c?.Name ?? "", _cad = c?.Address ?? "",
                    _lnm = c == null ? "" : MasterName(SalesLocationList, c.SalesLocation, cc),
                    _add = v.Address, _lat = v.Lat, _lng = v.Lng, _dist = v.Distance,
                    _house_size = v.HouseSize, _layer = v.Layer, _broiler = v.Broiler, _sasso = v.Sasso, _kienyeji = v.Kienyeji,
                    _egg_coll_day = v.EggCollDay, _egg_con_week = v.EggConWeek, _egg_sales_week = v.EggSalesWeek, _egg_price = v.EggPrice,
                    _chk_con_week = v.ChkConWeek, _chk_sales_week = v.ChkSalesWeek, _chk_price = v.ChkPrice, _other = v.Other,
                    _uid = v.UserId, _eby = FullName(v.UserId), _op = "",
                });
            }
            return rows;
        }
    }
}

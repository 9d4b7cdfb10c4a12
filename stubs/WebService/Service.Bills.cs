// Part of the replacement of the app's web service (a stand-in, not the real service):
// bills (#26 and the bill list) and vehicle meter readings (#27, #28). A record's photo is kept
// under its ref in {dataDir}/images/bill_image or images/vehicle_image, where the host serves it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BO;
using SQLite;

namespace WebService
{
    /// <summary>A bill of a user; Ref ("B-" + Id) is unique over all companies, as its photo's URL has no company part.</summary>
    public class Bill
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string Ref { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
        [Indexed] public string UserId { get; set; } = "";
        public string Date { get; set; } = "";
        public string TypeCode { get; set; } = "";
        public string Description { get; set; } = "";
        public string Amount { get; set; } = "";
        public string EntryBy { get; set; } = "";
        public string EntryTime { get; set; } = "";
    }

    /// <summary>A vehicle meter reading of a user; Ref is "V-" + Id. End and Distance are "" and "0" until an end is given.</summary>
    public class VehicleReading
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string Ref { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
        [Indexed] public string UserId { get; set; } = "";
        public string Date { get; set; } = "";
        public string Start { get; set; } = "";
        public string End { get; set; } = "";
        public string Distance { get; set; } = "0";
        public string EntryBy { get; set; } = "";
        public string EntryTime { get; set; } = "";
    }

    sealed partial class Service
    {
        const int BillTypeList = 6;

        static partial void CreateBillTables(SQLiteConnection db)
        {
            db.CreateTable<Bill>();
            db.CreateTable<VehicleReading>();
        }

        partial void AddBillMethods()
        {
            methods["Set_LT_Bill_Ins_Upd_Del"] = Arg<LT_Bill_BO>(BillSave);
            methods["Get_Lt_Bill_Info"] = Arg<LT_Bill_BO>(BillList);
            methods["Set_LT_Vehicle_Ins_Upd_Del"] = Arg<LT_Vehicle_BO>(VehicleSave);
            methods["Get_Lt_Vehicle_Info"] = Arg<LT_Vehicle_BO>(VehicleList);
        }

        /// <summary>The active user uid of company cc (any company when cc is empty), or null.</summary>
        User Member(string uid, string cc)
        {
            var u = FindUser(uid);
            return u == null || u.Status != "A" || (T(cc) != "" && T(cc) != u.CompanyCode) ? null : u;
        }

        /// <summary>An amount or meter number as the app accepts it ("1,250.50"), culture-neutral; false when not above 0.</summary>
        static bool Positive(string s, out string text)
        {
            text = "";
            if (!decimal.TryParse(T(s), NumberStyles.Number, Inv, out var v) || v <= 0) return false;
            text = v.ToString(Inv);
            return true;
        }

        /// <summary>The photo file of a record: {dataDir}/images/{kind}/{ref}.jpg, the name MyCommon_BLL's URLs ask for.</summary>
        string PhotoPath(string kind, string refNo) =>
            Path.Combine(Path.GetDirectoryName(db.DatabasePath) ?? "", "images", kind, refNo + ".jpg");

        void KeepPhoto(string kind, string refNo, byte[] photo)
        {
            if (photo == null || photo.Length == 0) return;
            var path = PhotoPath(kind, refNo);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, photo);
        }

        void DropPhoto(string kind, string refNo)
        {
            var path = PhotoPath(kind, refNo);
            if (File.Exists(path)) File.Delete(path);
        }

        /// <summary>Whether user u may change or delete a record of owner in company cc: the owner, or an admin of that company.</summary>
        static bool MayChange(User u, string owner, string cc) => u.CompanyCode == cc && (u.Id == owner || u.IsAdmin == "1");

        /// <summary>Whether user u may list the records of user suid: his own, or those of a user he may see.</summary>
        bool MaySee(User u, string suid) => u.Id == suid || VisibleUsers(u).Any(x => x.Id == suid);

        /// <summary>The range of a list request, or false when a date is missing or From is after To.</summary>
        static bool Range(string frd, string tod, out string from, out string to)
        {
            from = to = "";
            if (!TryDate(frd, out var f) || !TryDate(tod, out var t) || f.Date > t.Date) return false;
            from = D(f);
            to = D(t);
            return true;
        }

        // ---- #26 bills and the bill list

        object BillSave(LT_Bill_BO a)
        {
            var u = Member(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var op = T(a._op);
            if (op != "1" && op != "2" && op != "3") return Fail("Unknown option.");
            // The app checks date and amount for every option, deletes included; so does the service.
            if (!TryDate(a._bdt, out var date)) return Fail("Please enter valid date.");
            if (!Positive(a._bamt, out var amount)) return Fail("Please enter bill amount.");
            Bill b = null;
            if (op != "1")
            {
                var refNo = T(a._ref);
                b = refNo == "" ? null : db.Table<Bill>().Where(x => x.Ref == refNo).FirstOrDefault();
                if (b == null || !MayChange(u, b.UserId, b.CompanyCode)) return Fail("Bill not found.");
                if (op == "3")
                {
                    db.Delete(b);
                    DropPhoto("bill_image", b.Ref);
                    return Ok("Bill deleted.", b.Ref);
                }
            }
            var type = T(a._btpc);
            if (MasterName(BillTypeList, type, u.CompanyCode) == "") return Fail("Please select bill type.");
            if (b == null) b = new Bill { CompanyCode = u.CompanyCode, UserId = u.Id };
            b.Date = D(date); b.TypeCode = type; b.Description = T(a._bdesc); b.Amount = amount;
            b.EntryBy = u.Id; b.EntryTime = Now;
            if (b.Id == 0)
                db.RunInTransaction(() =>
                {
                    db.Insert(b);
                    b.Ref = "B-" + b.Id.ToString(Inv);
                    db.Update(b);
                });
            else db.Update(b);
            // A send without a photo keeps the stored one.
            KeepPhoto("bill_image", b.Ref, a._img_byte);
            return Ok(op == "1" ? "Bill saved. Ref No. " + b.Ref : "Bill updated.", b.Ref);
        }

        object BillList(LT_Bill_BO a)
        {
            var rows = new List<LT_Bill_BO>();
            var u = Member(a._uid, a._cc);
            var suid = T(a._suid);
            if (u == null || !Range(a._frd, a._tod, out var from, out var to) || !MaySee(u, suid)) return rows;
            var refNo = T(a._ref);
            foreach (var b in db.Query<Bill>("select * from Bill where CompanyCode = ? and UserId = ? and Date >= ? and Date <= ? order by Date, Id",
                u.CompanyCode, suid, from, to))
            {
                if (refNo != "" && refNo != "0" && b.Ref != refNo) continue;
                rows.Add(new LT_Bill_BO
                {
                    _cc = b.CompanyCode, _ref = b.Ref, _bdt = b.Date, _btpc = b.TypeCode, _btpn = MasterName(BillTypeList, b.TypeCode, b.CompanyCode),
                    _bdesc = b.Description, _bamt = b.Amount, _uid = b.UserId, _suid = b.UserId, _eby = FindUser(b.EntryBy)?.FullName ?? b.EntryBy,
                    _fed = b.EntryTime, _frd = from, _tod = to, _dept = "0", _loc = "0", _op = "",
                });
            }
            return rows;
        }

        // ---- #27, #28 vehicle meter readings

        object VehicleSave(LT_Vehicle_BO a)
        {
            var u = Member(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var op = T(a._op);
            if (op != "1" && op != "2" && op != "3") return Fail("Unknown option.");
            // The app checks the date and the meter numbers for every option, deletes included; so does the service.
            if (!TryDate(a._bdt, out var date)) return Fail("Please enter valid date.");
            if (!Positive(a._bst, out var start)) return Fail("Please enter start meter number.");
            bool hasEnd = Positive(a._bend, out var end);
            if (hasEnd && decimal.Parse(end, Inv) <= decimal.Parse(start, Inv)) return Fail("End meter number cannot less than start meter number.");
            VehicleReading v = null;
            if (op != "1")
            {
                var refNo = T(a._ref);
                v = refNo == "" ? null : db.Table<VehicleReading>().Where(x => x.Ref == refNo).FirstOrDefault();
                if (v == null || !MayChange(u, v.UserId, v.CompanyCode)) return Fail("Meter reading not found.");
                if (op == "3")
                {
                    db.Delete(v);
                    DropPhoto("vehicle_image", v.Ref);
                    return Ok("Meter reading deleted.", v.Ref);
                }
            }
            if (v == null) v = new VehicleReading { CompanyCode = u.CompanyCode, UserId = u.Id };
            v.Date = D(date); v.Start = start; v.End = hasEnd ? end : "";
            v.Distance = hasEnd ? (decimal.Parse(end, Inv) - decimal.Parse(start, Inv)).ToString(Inv) : "0";
            v.EntryBy = u.Id; v.EntryTime = Now;
            if (v.Id == 0)
                db.RunInTransaction(() =>
                {
                    db.Insert(v);
                    v.Ref = "V-" + v.Id.ToString(Inv);
                    db.Update(v);
                });
            else db.Update(v);
            // A send without a photo keeps the stored one.
            KeepPhoto("vehicle_image", v.Ref, a._img_byte);
            return Ok(op == "1" ? "Meter reading saved. Ref No. " + v.Ref : "Meter reading updated.", v.Ref);
        }

        object VehicleList(LT_Vehicle_BO a)
        {
            var rows = new List<LT_Vehicle_BO>();
            var u = Member(a._uid, a._cc);
            var suid = T(a._suid);
            if (u == null || !Range(a._frd, a._tod, out var from, out var to) || !MaySee(u, suid)) return rows;
            var refNo = T(a._ref);
            foreach (var v in db.Query<VehicleReading>("select * from VehicleReading where CompanyCode = ? and UserId = ? and Date >= ? and Date <= ? order by Date, Id",
                u.CompanyCode, suid, from, to))
            {
                if (refNo != "" && refNo != "0" && v.Ref != refNo) continue;
                rows.Add(new LT_Vehicle_BO
                {
                    _cc = v.CompanyCode, _ref = v.Ref, _bdt = v.Date, _bst = v.Start, _bend = v.End, _dist = v.Distance,
                    _uid = v.UserId, _suid = v.UserId, _eby = v.EntryBy, _frd = from, _tod = to, _dept = "0", _loc = "0", _op = "",
                });
            }
            return rows;
        }
    }
}

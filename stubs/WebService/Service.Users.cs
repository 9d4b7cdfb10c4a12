// Part of the replacement of the app's web service (a stand-in, not the real service):
// officers (#14, #15 with the licence's seat limit), attendance (#4), a user's location trail of
// the day (#5) and the department / location / user grants that #16 applies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BO;
using SQLite;

namespace WebService
{
    /// <summary>One user's attendance of one day: the first send is IN, each later send the OUT.</summary>
    public class Attendance
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string UserId { get; set; } = "";
        public string CompanyCode { get; set; } = "";
        public string Date { get; set; } = "";
        public string InTime { get; set; } = "";
        public string InLat { get; set; } = "";
        public string InLng { get; set; } = "";
        public string InAddress { get; set; } = "";
        public string OutTime { get; set; } = "";
        public string OutLat { get; set; } = "";
        public string OutLng { get; set; } = "";
        public string OutAddress { get; set; } = "";
    }

    sealed partial class Service
    {
        static partial void CreateUserTables(SQLiteConnection db) { db.CreateTable<Attendance>(); }

        partial void AddUserMethods()
        {
            methods["Get_Lt_User_Info"] = Arg<LT_User_BO>(UserInfo);
            methods["Set_Lt_User_Ins_Upd_Del"] = Arg<LT_User_BO>(UserSave);
            methods["Set_LT_User_Attendance_Ins_Upd_Del"] = Arg<LT_Location_BO>(AttendanceSave);
            methods["Get_Lt_User_Location_History_Single"] = Arg<LT_User_BO>(LocationHistory);
            methods["Get_Permission_Department"] = Arg<LT_User_BO>(a => GrantList("D", a));
            methods["Set_Permission_Department"] = Arg<LT_User_Location_BO>(a => GrantSave("D", a));
            methods["Get_Permission_Location"] = Arg<LT_User_BO>(a => GrantList("L", a));
            methods["Set_Permission_Location"] = Arg<LT_User_Location_BO>(a => GrantSave("L", a));
            methods["Get_Permission_User"] = Arg<LT_User_BO>(a => GrantList("U", a));
            methods["Set_Permission_User"] = Arg<LT_User_Location_BO>(a => GrantSave("U", a));
        }

        /// <summary>The user of that company, or null.</summary>
        User CompanyUser(string id, string cc)
        {
            var u = FindUser(id);
            return u != null && u.CompanyCode == T(cc) ? u : null;
        }

        static bool Known(List<MasterItem> items, string code) => items.Any(m => m.Code == code);

        List<MasterItem> MasterItems(int type, string cc) =>
            db.Query<MasterItem>("select * from MasterItem where Type = ? and (CompanyCode = '' or CompanyCode = ?) order by Id", type, cc);

        LT_User_BO UserRow(User u) => new LT_User_BO
        {
            _id = u.Id, _nm = u.Id, _pwd = u.Password, _fn = u.FullName, _em = u.Email, _mob = u.Mobile, _lc = u.Mobile,
            _doj = u.JoiningDate, _dept = u.Department, _loc = u.Location, _des = u.Designation, _st = u.Status, _cc = u.CompanyCode,
            _dtn = MasterName(DepartmentList, u.Department, u.CompanyCode), _ln = MasterName(LocationList, u.Location, u.CompanyCode),
            _dgn = MasterName(DesignationList, u.Designation, u.CompanyCode), _eby = "", _ha = false, _op = 0,
        };

        // ---- #14 officers of the company (op 1, filtered by department / location unless "0"), or one officer (op 2)

        object UserInfo(LT_User_BO a)
        {
            var cc = T(a._cc);
            var rows = new List<LT_User_BO>();
            if (a._op == 2)
            {
                var u = CompanyUser(a._id, cc);
                if (u != null) rows.Add(UserRow(u));
                return rows;
            }
            if (a._op != 1 || cc == "") return rows;
            string dept = T(a._dept), loc = T(a._loc);
            return db.Table<User>().Where(u => u.CompanyCode == cc).ToList()
                .Where(u => (dept == "" || dept == "0" || u.Department == dept) && (loc == "" || loc == "0" || u.Location == loc))
                .OrderBy(u => u.FullName, StringComparer.OrdinalIgnoreCase).Select(UserRow).ToList();
        }

        // ---- #15 officer setup: 1 new, 2 update, 5 own profile (name, e-mail, mobile)

        object UserSave(LT_User_BO a)
        {
            var cc = T(a._cc);
            var c = db.Find<Company>(cc);
            if (c == null) return Fail("Company not found.");
            if (a._op == 5)
            {
                var me = CompanyUser(a._id, cc);
                if (me == null) return Fail("User not found.");
                if (T(a._fn) == "") return Fail("Please enter full name.");
                if (T(a._mob) == "") return Fail("Please enter your mobile number.");
                me.FullName = T(a._fn); me.Email = T(a._em); me.Mobile = T(a._mob);
                db.Update(me);
                return Ok(me.Id);
            }
            if (a._op != 1 && a._op != 2) return Fail("Unknown option.");
            if (CompanyUser(a._eby, cc) == null) return Fail("Please sign in to your company first.");
            var status = T(a._st) == "" ? "A" : T(a._st);
            if (status != "A" && status != "I") return Fail("Invalid status.");
            if (T(a._fn) == "") return Fail("Please enter full name.");
            if (T(a._mob) == "") return Fail("Please enter your mobile number.");
            if ((a._pwd ?? "").Length < 6) return Fail("Password must have at least 6 characters.");
            if (!Known(MasterItems(DepartmentList, cc), T(a._dept))) return Fail("Please select department.");
            if (!MasterItems(LocationList, cc).Any(m => m.Code == T(a._loc) && m.Parent == T(a._dept))) return Fail("Please select location.");
            if (!Known(MasterItems(DesignationList, cc), T(a._des))) return Fail("Please select designation.");
            User u;
            bool activates;
            if (a._op == 1)
            {
                var id = a._nm ?? "";
                if (id.Length < 5 || id.Any(char.IsWhiteSpace)) return Fail("User name must have at least 5 characters and no blanks.");
                if (db.Find<User>(id) != null) return Fail("User name " + id + " already exists.");
                u = new User { Id = id, CompanyCode = cc };
                activates = status == "A";
            }
            else
            {
                u = CompanyUser(a._id, cc);
                if (u == null) return Fail("User not found.");
                if (T(a._nm) != "" && T(a._nm) != u.Id) return Fail("User name cannot be changed.");
                if (u.Id == c.AdminId && status != "A") return Fail("The company administrator cannot be made inactive.");
                activates = status == "A" && u.Status != "A";
            }
            if (activates && ActiveUsers(cc) >= c.MaxUsers)
                return Fail("Your licence allows " + c.MaxUsers + " active users. Please purchase a licence for more users.");
            u.Password = a._pwd; u.FullName = T(a._fn); u.Email = T(a._em); u.Mobile = T(a._mob);
            u.JoiningDate = TryDate(a._doj, out var doj) ? D(doj) : (u.JoiningDate == "" ? Today : u.JoiningDate);
            u.Department = T(a._dept); u.Location = T(a._loc); u.Designation = T(a._des); u.Status = status;
            if (a._op == 1) db.Insert(u); else db.Update(u);
            return Ok(u.Id);
        }

        // ---- #4 attendance: the first send of the day is IN, later sends the OUT

        object AttendanceSave(LT_Location_BO a)
        {
            var u = FindUser(a._user_id);
            if (u == null) return Fail("Please sign in first: attendance not saved.");
            XElement row;
            try { row = XElement.Parse(a._full_address ?? "").Elements().FirstOrDefault(); }
            catch (System.Xml.XmlException) { return Fail("Invalid location data."); }
            string V(string n) => T((string)row?.Element(n));
            if (row == null || !Num(V("la"), out var la) || !Num(V("ln"), out var ln) || Math.Abs(la) > 90 || Math.Abs(ln) > 180)
                return Fail("No location found: attendance not saved. Please try again.");
            var now = DateTime.Now;
            string time = now.ToString("HH:mm:ss", Inv), lat = la.ToString("0.##########", Inv), lng = ln.ToString("0.##########", Inv);
            var address = Address(V("rm"), V("sar"), V("ar"), V("th"), V("ds"), V("dv"), V("cn"));
            var day = D(now);
            var att = db.Table<Attendance>().Where(x => x.UserId == u.Id && x.Date == day).FirstOrDefault();
            if (att == null)
            {
                db.Insert(new Attendance { UserId = u.Id, CompanyCode = u.CompanyCode, Date = day, InTime = time, InLat = lat, InLng = lng, InAddress = address });
                return Ok("Attendance IN saved at " + now.ToString("hh:mm:ss tt", Inv) + ".");
            }
            att.OutTime = time; att.OutLat = lat; att.OutLng = lng; att.OutAddress = address;
            db.Update(att);
            return Ok("Attendance OUT saved at " + now.ToString("hh:mm:ss tt", Inv) + ".");
        }

        /// <summary>The short address when there is one, else the address parts that are known.</summary>
        static string Address(string remark, params string[] parts) =>
            remark != "" ? remark : string.Join(", ", parts.Where(p => p != ""));

        // ---- #5 the target user's points of today, in time order

        object LocationHistory(LT_User_BO a)
        {
            var rows = new List<LT_User_Location_Basic_BO>();
            var me = CompanyUser(a._id, a._cc);
            var target = me == null ? null : CompanyUser(a._eby, a._cc);
            if (target == null || (target.Id != me.Id && !VisibleUsers(me).Any(x => x.Id == target.Id))) return rows;
            var today = Today + " ";
            foreach (var p in db.Table<LocationPoint>().Where(p => p.UserId == target.Id).ToList()
                .Where(p => p.DeviceTime.StartsWith(today, StringComparison.Ordinal)).OrderBy(p => p.DeviceTime, StringComparer.Ordinal).ThenBy(p => p.Id))
            {
                DateTime.TryParseExact(p.DeviceTime, "yyyy-MM-dd HH:mm:ss", Inv, DateTimeStyles.None, out var t);
                rows.Add(new LT_User_Location_Basic_BO
                {
                    _lat = p.Lat, _lng = p.Lng, _bat = p.Battery, _spd = p.Speed, _time = t.ToString("hh:mm:ss tt", Inv),
                    _add = Address(p.Remark, p.SubArea, p.Area, p.Thana, p.District, p.Division, p.Country),
                    _dtype = p.DataMode == "2" ? "Offline" : "Online",
                });
            }
            return rows;
        }

        // ---- grants: kind "D" departments, "L" locations, "U" users (Grant of Service.Access.cs)

        /// <summary>What may be granted to user u of that kind: code and name shown on the permission screen.</summary>
        List<(string code, string name)> Grantable(string kind, User u)
        {
            var cc = u.CompanyCode;
            if (kind == "D") return MasterItems(DepartmentList, cc).Where(m => m.Status == "A").Select(m => (m.Code, m.Name)).ToList();
            if (kind == "L")
                return MasterItems(LocationList, cc).Where(m => m.Status == "A")
                    .Select(m => (m.Code, m.Name + " (" + MasterName(DepartmentList, m.Parent, cc) + ")")).ToList();
            return db.Table<User>().Where(x => x.CompanyCode == cc && x.Status == "A" && x.Id != u.Id).ToList()
                .OrderBy(x => x.FullName, StringComparer.OrdinalIgnoreCase).Select(x => (x.Id, x.FullName)).ToList();
        }

        object GrantList(string kind, LT_User_BO a)
        {
            var u = CompanyUser(a._id, a._cc);
            if (u == null) return new List<LT_User_Location_BO>();
            var granted = db.Table<Grant>().Where(g => g.UserId == u.Id && g.CompanyCode == u.CompanyCode && g.Kind == kind).ToList()
                .Select(g => g.Target).ToHashSet();
            return Grantable(kind, u).Select(x => new LT_User_Location_BO
            {
                _uni_id = x.code, _code = x.code, _dept_name = x.name, _name = x.name, _user_id = u.Id, _status = "A",
                _has_access = granted.Contains(x.code), _c_code = u.CompanyCode,
            }).ToList();
        }

        object GrantSave(string kind, LT_User_Location_BO a)
        {
            var cc = T(a._c_code);
            var by = CompanyUser(a._entry_by, cc);
            if (by == null || by.IsAdmin != "1") return Fail("Only an administrator of the company can give permissions.");
            var u = CompanyUser(a._user_id, cc);
            if (u == null) return Fail("User not found.");
            List<string> ids;
            try { ids = XElement.Parse(a._xml_str ?? "").Elements().Select(r => T((string)r.Elements().FirstOrDefault())).Where(x => x != "").Distinct().ToList(); }
            catch (System.Xml.XmlException) { return Fail("Invalid permission data."); }
            var allowed = Grantable(kind, u).Select(x => x.code).ToHashSet();
            if (ids.Any(x => !allowed.Contains(x))) return Fail("Unknown " + (kind == "D" ? "department" : kind == "L" ? "location" : "user") + " in the permission list.");
            db.RunInTransaction(() =>
            {
                db.Execute("delete from \"Grant\" where UserId = ? and CompanyCode = ? and Kind = ?", u.Id, cc, kind);
                db.InsertAll(ids.Select(x => new Grant { UserId = u.Id, CompanyCode = cc, Kind = kind, Target = x }));
            });
            var what = kind == "D" ? "department(s)" : kind == "L" ? "location(s)" : "user(s)";
            return Ok(u.FullName + " now has access to " + ids.Count + " " + what + ".");
        }
    }
}

// Part of the replacement of the app's web service (a stand-in, not the real service):
// who may see whom (#16). An admin sees every active user of the company; any other user sees
// those reached through the department, location and user grants given to him.
using System;
using System.Collections.Generic;
using System.Linq;
using BO;
using SQLite;

namespace WebService
{
    /// <summary>A grant to UserId: Kind "D" a department, "L" a location, "U" another user (Target = its code or id).</summary>
    public class Grant
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string UserId { get; set; } = "";
        public string CompanyCode { get; set; } = "";
        public string Kind { get; set; } = "";
        public string Target { get; set; } = "";
    }

    sealed partial class Service
    {
        const int DepartmentList = 1, LocationList = 2, DesignationList = 3;

        static partial void CreateAccessTables(SQLiteConnection db) { db.CreateTable<Grant>(); }

        partial void AddAccessMethods()
        {
            methods["Get_LT_User_Info_List_BasedOnAccess"] = Arg<LT_User_Location_BO>(UsersBasedOnAccess);
        }

        List<User> ActiveCompanyUsers(string cc) =>
            db.Table<User>().Where(x => x.CompanyCode == cc && x.Status == "A").ToList();

        /// <summary>The active users of the company that user u may see.</summary>
        List<User> VisibleUsers(User u)
        {
            var all = ActiveCompanyUsers(u.CompanyCode);
            if (u.IsAdmin == "1") return all;
            var grants = db.Table<Grant>().Where(g => g.UserId == u.Id && g.CompanyCode == u.CompanyCode).ToList();
            bool Has(string kind, string target) => grants.Any(g => g.Kind == kind && g.Target == target);
            return all.Where(x => Has("D", x.Department) || Has("L", x.Location) || Has("U", x.Id)).ToList();
        }

        LT_User_Basic_BO Basic(User x) => new LT_User_Basic_BO
        {
            _id = x.Id, _nm = x.FullName, _lc = x.Mobile, _ln = MasterName(LocationList, x.Location, x.CompanyCode),
            _dtn = MasterName(DepartmentList, x.Department, x.CompanyCode), _dgn = MasterName(DesignationList, x.Designation, x.CompanyCode),
        };

        object UsersBasedOnAccess(LT_User_Location_BO a)
        {
            var u = FindUser(a._user_id);
            if (u == null || (T(a._c_code) != "" && T(a._c_code) != u.CompanyCode)) return new List<LT_User_Basic_BO>();
            return VisibleUsers(u).OrderBy(x => x.FullName, StringComparer.OrdinalIgnoreCase).Select(Basic).ToList();
        }
    }
}

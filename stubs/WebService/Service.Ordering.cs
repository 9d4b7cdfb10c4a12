// Part of the replacement of the app's web service (a stand-in, not the real service):
// the ordering permissions (#17..#20). The invoice and delivery flags live on the User table and
// come back at sign-in as _invoice_permission / _delivery_permission.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BO;

namespace WebService
{
    sealed partial class Service
    {
        partial void AddOrderingMethods()
        {
            methods["Get_Permission_Invoice"] = Arg<LT_User_BO>(a => PermissionList(a, u => u.InvoicePermission));
            methods["Set_Permission_Invoice"] = Arg<LT_User_Location_BO>(a => PermissionSave(a, (u, v) => u.InvoicePermission = v));
            methods["Get_Permission_Delivery"] = Arg<LT_User_BO>(a => PermissionList(a, u => u.DeliveryPermission));
            methods["Set_Permission_Delivery"] = Arg<LT_User_Location_BO>(a => PermissionSave(a, (u, v) => u.DeliveryPermission = v));
        }

        /// <summary>The company's active users, each ticked (_ha) when it holds the flag.</summary>
        object PermissionList(LT_User_BO a, Func<User, string> flag)
        {
            return ActiveCompanyUsers(T(a._cc)).OrderBy(x => x.FullName, StringComparer.OrdinalIgnoreCase)
                .Select(x => { var b = Basic(x); b._ha = flag(x) == "1"; return b; }).ToList();
        }

        /// <summary>The users listed in _xml_str (column uc) get the flag, the company's other active users lose it.</summary>
        object PermissionSave(LT_User_Location_BO a, Action<User, string> setFlag)
        {
            var cc = T(a._c_code);
            if (db.Find<Company>(cc) == null) return Fail("Company not found.");
            var by = FindUser(a._entry_by);
            if (by == null || by.CompanyCode != cc || by.IsAdmin != "1") return Fail("Only an administrator of the company can change permissions.");
            // Op 2 (sent when the screen is opened with option "2"; its meaning is unknown) saves as op 1.
            if (a._op != 1 && a._op != 2) return Fail("Unknown option.");
            HashSet<string> ticked;
            try
            {
                ticked = new HashSet<string>(XElement.Parse(a._xml_str ?? "").Elements()
                    .Select(r => T((string)r.Element("uc"))).Where(id => id != ""));
            }
            catch (System.Xml.XmlException) { return Fail("Invalid user list."); }
            var users = ActiveCompanyUsers(cc);
            var unknown = ticked.FirstOrDefault(id => !users.Any(u => u.Id == id));
            if (unknown != null) return Fail("User " + unknown + " is not an active user of the company.");
            db.RunInTransaction(() =>
            {
                foreach (var u in users)
                {
                    setFlag(u, ticked.Contains(u.Id) ? "1" : "0");
                    db.Update(u);
                }
            });
            return Ok("Permission saved for " + ticked.Count + " user(s).");
        }
    }
}

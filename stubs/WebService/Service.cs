// Part of the replacement of the app's web service (a stand-in, not the real service):
// the service methods, one per name the app calls, working on the SQLite tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BO;
using Newtonsoft.Json;
using SQLite;

namespace WebService
{
    sealed partial class Service
    {
        // The licence of a new company: fixed here, nothing else changes it.
        const int TrialDays = 30, TrialUsers = 5;

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static string D(DateTime d) => d.ToString("yyyy-MM-dd", Inv);
        public static string Today => D(DateTime.Today);
        static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv);

        readonly SQLiteConnection db;
        readonly Func<string> ftpUrl;
        readonly Dictionary<string, Func<string, object>> methods;

        public Service(SQLiteConnection db, Func<string> ftpUrl)
        {
            this.db = db;
            this.ftpUrl = ftpUrl;
            methods = new Dictionary<string, Func<string, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["Get_LT_Valid_User"] = Arg<LT_User_Access_BO>(ValidUser),
                ["Set_User_Password"] = Arg<LT_User_Access_BO>(SetPassword),
                ["Set_LT_Location_Tracking_Ins_Upd_Del"] = Arg<LT_Location_BO>(SaveLocations),
                ["LT_Get_Country_List"] = _ => Countries(),
                ["Get_LT_Company_Select"] = Arg<LT_Company_BO>(CompanySelect),
                ["Set_LT_Company_Assign_Ins_Upd_Del"] = Arg<LT_Company_BO>(CompanySave),
                ["Get_LT_Company_Info_Select"] = Arg<LT_Company_BO>(CompanyList),
                ["Get_Company_Setup"] = Arg<Company_Setup_BO>(GetSetup),
                ["Set_Company_Setup"] = Arg<Company_Setup_BO>(SetSetup),
                ["Get_Lt_Purchase_Info"] = _ => Catalogue(),
                ["Set_LT_Purchase_Update"] = Arg<Billing_BO>(PurchaseUpdate),
                ["Get_App_Tutorial"] = _ => Tutorials(),
                ["Get_Master_Data"] = Arg<Master_BO>(MasterData),
                ["Get_FTP_Server"] = Arg<FTP_Server_BO>(a => new FTP_Server_BO { _id = "1", _name = ftpUrl(), _option = a._option ?? "" }),
            };
            AddMasterMethods();
            AddAccessMethods();
            AddUserMethods();
            AddCustomerMethods();
            AddVisitMethods();
            AddTaskMethods();
            AddBillMethods();
            AddOrderingMethods();
            AddCollectionMethods();
        }

        // Each area of the service registers its methods and creates its tables in its own file.
        partial void AddMasterMethods();
        partial void AddAccessMethods();
        partial void AddUserMethods();
        partial void AddCustomerMethods();
        partial void AddVisitMethods();
        partial void AddTaskMethods();
        partial void AddBillMethods();
        partial void AddOrderingMethods();
        partial void AddCollectionMethods();
        static partial void CreateAccessTables(SQLiteConnection db);
        static partial void CreateUserTables(SQLiteConnection db);
        static partial void CreateCustomerTables(SQLiteConnection db);
        static partial void CreateVisitTables(SQLiteConnection db);
        static partial void CreateTaskTables(SQLiteConnection db);
        static partial void CreateBillTables(SQLiteConnection db);
        static partial void CreateOrderingTables(SQLiteConnection db);
        static partial void CreateCollectionTables(SQLiteConnection db);

        public static void CreateTables(SQLiteConnection db)
        {
            CreateAccessTables(db);
            CreateUserTables(db);
            CreateCustomerTables(db);
            CreateVisitTables(db);
            CreateTaskTables(db);
            CreateBillTables(db);
            CreateOrderingTables(db);
            CreateCollectionTables(db);
        }

        /// <summary>Runs method <paramref name="name"/> on the JSON body; false when there is no such method.</summary>
        public bool TryCall(string name, string body, out object result)
        {
            result = null;
            if (!methods.TryGetValue(name, out var m)) return false;
            lock (db) result = m(body);
            return true;
        }

        static Func<string, object> Arg<T>(Func<T, object> f) where T : class, new()
        {
            return body => f((string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<T>(body)) ?? new T());
        }

        static Result_BO Ok(string msg, string refNo = null) => new Result_BO { _Result = true, _Message = msg, _Ref_No = refNo ?? "", _General_No = "" };
        static Result_BO Fail(string msg) => new Result_BO { _Result = false, _Message = msg, _Ref_No = "", _General_No = "" };
        static string T(string s) => (s ?? "").Trim();

        User FindUser(string id) => T(id) == "" ? null : db.Find<User>(T(id));

        /// <summary>The active user id of company cc, or null.</summary>
        User ActiveMember(string id, string cc)
        {
            var u = FindUser(id);
            return u == null || u.Status != "A" || u.CompanyCode != T(cc) ? null : u;
        }

        int ActiveUsers(string companyCode) => db.Table<User>().Where(u => u.CompanyCode == companyCode && u.Status == "A").Count();

        public static void StartTrial(Company c)
        {
            c.FirstDate = c.RegDate = Today;
            c.ExpiryDate = D(DateTime.Today.AddDays(TrialDays));
            c.MaxUsers = TrialUsers;
            c.Status = "A";
        }

        static bool TryDate(string s, out DateTime d) => DateTime.TryParse(T(s), Inv, DateTimeStyles.None, out d);

        // ---- #1, #2 sign-in and password

        /// <summary>Why this user may not sign in, or null when it may.</summary>
        string Refusal(User u, string pwd)
        {
            if (u == null || string.IsNullOrEmpty(pwd) || u.Password != pwd) return "Invalid user name or password.";
            if (u.Status != "A") return "Your user account is inactive.";
            var c = db.Find<Company>(u.CompanyCode);
            if (c == null || c.Status != "A") return "Your company is inactive.";
            bool known = TryDate(c.ExpiryDate, out var exp);
            if (!known || exp.Date < DateTime.Today)
                return "Your licence has expired on " + (known ? D(exp) : c.ExpiryDate) + ". Please purchase a licence.";
            if (ActiveUsers(c.Code) > c.MaxUsers)
                return "Active users exceed your licence limit of " + c.MaxUsers + ". Please purchase a licence.";
            return null;
        }

        object ValidUser(LT_User_Access_BO a)
        {
            var u = FindUser(a._uid);
            var why = Refusal(u, a._pwd);
            if (why != null) return new LT_User_Access_BO { _uid = a._uid ?? "", _isvalid_user = "0", _message = why };
            if (a._op == 2)
            {
                u.DeviceId = T(a._device_id); u.AppVersion = T(a._os); u.Model = T(a._model);
                u.Manufacturer = T(a._manufacturer); u.Token = T(a._token); u.LastLogin = Now;
                db.Update(u);
            }
            return new LT_User_Access_BO
            {
                _isvalid_user = "1", _message = "", _uid = u.Id, _admin_uid = u.Id, _name = u.Id, _pwd = u.Password,
                _cc = u.CompanyCode, _fn = u.FullName, _empid = u.Id, _login_date = Today,
                _isadmin = u.IsAdmin, _is_sup_admin = u.IsSupAdmin, _has_access_mm = u.HasAccessMM, _has_vd_mm = u.HasVdMM,
                _is_need_trace = u.IsNeedTrace, _coll_permission = u.CollPermission, _invoice_permission = u.InvoicePermission,
                _delivery_permission = u.DeliveryPermission, _attendance_found = "0",
                _som_date = D(DateTime.Today.AddDays(1 - DateTime.Today.Day)), _st = "", _et = "", _int = "10", _op = a._op,
                _App_ID = "", _App_BannerID = "", _App_Interstitial_ID = "",
            };
        }

        object SetPassword(LT_User_Access_BO a)
        {
            var u = FindUser(a._uid);
            if (u == null) return Fail("Unknown user.");
            if ((a._pwd ?? "").Length < 6) return Fail("Password must have at least 6 characters.");
            u.Password = a._pwd;
            db.Update(u);
            return Ok("Password changed.");
        }

        // ---- #3 location points

        static bool Num(string s, out double v) => double.TryParse(T(s).Replace(',', '.'), NumberStyles.Float, Inv, out v) && double.IsFinite(v);

        static string NumText(string s) => Num(s, out var v) ? v.ToString("0.##########", Inv) : T(s);

        static readonly Regex TimeRx = new Regex(@"^(\d{4})-(\d{1,2})-(\d{1,2})[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2}))?\s*(.*)$");
        static HashSet<string> amMarks, pmMarks;

        static string Mark(string s) => new string(s.Where(c => char.IsLetter(c)
            || char.GetUnicodeCategory(c) is UnicodeCategory.NonSpacingMark or UnicodeCategory.SpacingCombiningMark).ToArray()).ToLowerInvariant();

        /// <summary>"yyyy-MM-dd hh:mm:ss tt" (any culture's AM/PM text, or 24-hour) as "yyyy-MM-dd HH:mm:ss"; null if unreadable.</summary>
        static string DeviceTime(string s)
        {
            var m = TimeRx.Match(T(s));
            if (!m.Success) return null;
            int G(int i) => m.Groups[i].Success ? int.Parse(m.Groups[i].Value, Inv) : 0;
            int h = G(4);
            var tt = Mark(m.Groups[7].Value);
            if (tt != "")
            {
                if (amMarks == null)
                {
                    var cs = CultureInfo.GetCultures(CultureTypes.AllCultures);
                    amMarks = new HashSet<string>(cs.Select(c => Mark(c.DateTimeFormat.AMDesignator)).Where(x => x != "")) { "am", "a" };
                    pmMarks = new HashSet<string>(cs.Select(c => Mark(c.DateTimeFormat.PMDesignator)).Where(x => x != "")) { "pm", "p" };
                }
                bool pm = pmMarks.Contains(tt) || (!amMarks.Contains(tt) && tt[0] == 'p');
                if (!pm && !amMarks.Contains(tt) && tt[0] != 'a') return null;
                if (pm && h < 12) h += 12;
                else if (!pm && h == 12) h = 0;
            }
            try { return new DateTime(G(1), G(2), G(3), h, G(5), G(6)).ToString("yyyy-MM-dd HH:mm:ss", Inv); }
            catch (ArgumentOutOfRangeException) { return null; }
        }

        object SaveLocations(LT_Location_BO a)
        {
            if (T(a._user_id) == "") return Fail("Please sign in first: location not saved.");
            var u = FindUser(a._user_id);
            if (u == null) return Fail("Unknown user: location not saved.");
            XElement root;
            try { root = XElement.Parse(a._full_address ?? ""); }
            catch (System.Xml.XmlException) { return Fail("Invalid location data."); }
            var now = Now;
            var points = new List<LocationPoint>();
            foreach (var row in root.Elements())
            {
                string V(string n) => T((string)row.Element(n));
                if (!Num(V("la"), out var la) || !Num(V("ln"), out var ln) || Math.Abs(la) > 90 || Math.Abs(ln) > 180)
                    return Fail("Invalid coordinates: location not saved.");
                points.Add(new LocationPoint
                {
                    UserId = u.Id, CompanyCode = u.CompanyCode,
                    Lat = la.ToString("0.##########", Inv), Lng = ln.ToString("0.##########", Inv),
                    Country = V("cn"), Division = V("dv"), District = V("ds"), Thana = V("th"), Area = V("ar"),
                    SubArea = V("sar"), PostalCode = V("pc"), Battery = NumText(V("bl")), Speed = NumText(V("sp")),
                    DeviceTime = DeviceTime(V("ld")) ?? now, ReceivedTime = now, DataMode = T(a._data_mode), Remark = V("rm"),
                });
            }
            if (points.Count == 0) return Fail("No location to save.");
            db.InsertAll(points);
            return Ok(points.Count + " location(s) saved.");
        }

        // ---- #6 .. #9 countries and companies

        object Countries() => db.Table<Country>().OrderBy(c => c.Name).ToList().Select(c => new Master_BO { _Code = c.Code, _Name = c.Name }).ToList();

        object CompanySelect(LT_Company_BO a)
        {
            var c = db.Find<Company>(T(a._c_code));
            if (c == null) return new LT_Company_BO();
            return new LT_Company_BO
            {
                _c_code = c.Code, _c_name = c.Name, _adress = c.Address, _business = c.Business, _email = c.Email,
                _mobile = c.Mobile, _name = c.ContactName, _user_name = c.AdminId, _country_code = c.CountryCode,
                _country_name = db.Find<Country>(c.CountryCode)?.Name ?? "", _first_date = c.FirstDate, _reg_date = c.RegDate,
                _expiry_date = c.ExpiryDate, _no_of_officer = c.MaxUsers.ToString(Inv), _status = c.Status, _option = a._option,
            };
        }

        string NextCompanyCode()
        {
            int max = 0;
            foreach (var c in db.Table<Company>().ToList())
                if (c.Code.Length > 1 && int.TryParse(c.Code.Substring(1), NumberStyles.None, Inv, out var n)) max = Math.Max(max, n);
            return "C" + (max + 1).ToString("D4", Inv);
        }

        object CompanySave(LT_Company_BO a)
        {
            if (T(a._c_name) == "") return Fail("Please enter the company name.");
            if (T(a._adress) == "") return Fail("Please enter the company address.");
            if (a._option == "1")
            {
                var id = a._user_name ?? "";
                if (id.Length < 5 || id.Any(char.IsWhiteSpace)) return Fail("User name must have at least 5 characters and no blanks.");
                if (db.Find<User>(id) != null) return Fail("User name already exists.");
                if ((a._user_pwd ?? "").Length < 6) return Fail("Password must have at least 6 characters.");
                var c = new Company
                {
                    Code = NextCompanyCode(), Name = T(a._c_name), Address = T(a._adress), Business = T(a._business),
                    ContactName = T(a._name), Email = T(a._email), Mobile = T(a._mobile), CountryCode = T(a._country_code),
                    DeviceId = T(a._device_id), AdminId = id,
                };
                StartTrial(c);
                var admin = new User
                {
                    Id = id, CompanyCode = c.Code, Password = a._user_pwd, FullName = T(a._name), Email = T(a._email),
                    Mobile = T(a._mobile), JoiningDate = Today, IsAdmin = "1", HasAccessMM = "1", HasVdMM = "1", CollPermission = "1",
                };
                db.RunInTransaction(() => { db.Insert(c); db.Insert(admin); });
                return Ok("Company has been created.", id);
            }
            if (a._option == "2")
            {
                var c = db.Find<Company>(T(a._c_code));
                if (c == null) return Fail("Company not found.");
                if (T(a._user_name) != "" && T(a._user_name) != c.AdminId) return Fail("User name cannot be changed.");
                var pwd = a._user_pwd ?? "";
                if (pwd != "" && pwd.Length < 6) return Fail("Password must have at least 6 characters.");
                c.Name = T(a._c_name); c.Address = T(a._adress); c.Business = T(a._business); c.ContactName = T(a._name);
                c.Email = T(a._email); c.Mobile = T(a._mobile); c.CountryCode = T(a._country_code);
                var admin = db.Find<User>(c.AdminId);
                db.RunInTransaction(() =>
                {
                    db.Update(c);
                    if (pwd != "" && admin != null) { admin.Password = pwd; db.Update(admin); }
                });
                return Ok("Company information updated.", c.AdminId);
            }
            return Fail("Unknown option.");
        }

        object CompanyList(LT_Company_BO a)
        {
            var rows = new List<LT_Company_BO>();
            var req = FindUser(a._user_name);
            if (req == null) return rows;
            List<Company> cs;
            if (a._option == "5" && req.IsSupAdmin == "1") cs = db.Table<Company>().ToList();
            else if (a._option == "6")
                cs = db.Query<Company>("select c.* from Company c join CompanyAssign a on a.CompanyCode = c.Code where a.SuperAdminId = ?", req.Id);
            else return rows;
            foreach (var c in cs.OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase))
                rows.Add(new LT_Company_BO
                {
                    _c_code = c.Code, _c_name = c.Name, _adress = c.Address, _name = c.ContactName, _mobile = c.Mobile,
                    _email = c.Email, _user_name = c.AdminId, _no_of_officer = ActiveUsers(c.Code).ToString(Inv),
                    _expiry_date = c.ExpiryDate, _status = c.Status,
                });
            return rows;
        }

        // ---- #10, #11 company settings

        CompanySetting FindSetting(string cc, string option) =>
            db.Table<CompanySetting>().Where(s => s.CompanyCode == cc && s.Option == option).FirstOrDefault();

        object GetSetup(Company_Setup_BO a)
        {
            var s = FindSetting(T(a._c_code), T(a._option));
            var v = s?.Value ?? "0";
            return new Company_Setup_BO { _c_code = a._c_code ?? "", _user_id = a._user_id ?? "", _option = a._option ?? "", _value = v,
                _customer_view_permission = v == "1" ? "True" : "False" };
        }

        object SetSetup(Company_Setup_BO a)
        {
            string cc = T(a._c_code), option = T(a._option), v = T(a._value);
            if (db.Find<Company>(cc) == null) return Fail("Company not found.");
            if (option == "") return Fail("Unknown setting.");
            if (v != "0" && v != "1") return Fail("Invalid value.");
            var s = FindSetting(cc, option) ?? new CompanySetting { CompanyCode = cc, Option = option };
            s.Value = v; s.EntryBy = T(a._user_id); s.EntryTime = Now;
            if (s.Id == 0) db.Insert(s); else db.Update(s);
            return Ok(option == "1" ? "Customer view permission saved." : "Setting saved.");
        }

        // ---- #12, #13 licence catalogue and purchases

        object Catalogue()
        {
            return db.Table<Product>().OrderBy(p => p.Code).ToList().Select(p => new Billing_BO
            {
                _code = p.Code, _name = p.Name, _desc = p.Description, _product_keyword = p.Keyword,
                _no_officer = p.Seats.ToString(Inv), _module_name = p.Module, _option = "1",
            }).ToList();
        }

        object PurchaseUpdate(Billing_BO a)
        {
            var u = FindUser(a._user_id);
            var c = u == null ? null : db.Find<Company>(u.CompanyCode);
            if (c == null) return Fail("Please sign in first.");
            var code = T(a._code);
            var keyword = T(a._product_keyword);
            var p = db.Find<Product>(code) ?? db.Table<Product>().Where(x => x.Keyword == keyword).FirstOrDefault();
            if (p == null) return Fail("Unknown licence package.");
            var row = new Purchase { UserId = u.Id, CompanyCode = c.Code, ProductCode = p.Code, Date = Now,
                PurchaseId = T(a._purchase_id), PurchaseState = T(a._purchase_state) };
            if (a._option == "2")
            {
                db.Insert(row);
                return Ok("Purchase request recorded.");
            }
            if (a._option != "1") return Fail("Unknown option.");
            var token = T(a._purchase_token);
            if (token == "") return Fail("No purchase token: the licence is unchanged.");
            if (db.Table<Purchase>().Where(x => x.Token == token).Count() > 0) return Fail("This purchase has already been applied.");
            TryDate(c.ExpiryDate, out var exp);
            c.ExpiryDate = D((exp.Date > DateTime.Today ? exp.Date : DateTime.Today).AddDays(p.Days));
            c.MaxUsers = p.Seats;
            // The request recorded by option 2 (if any) becomes the completed purchase.
            row.Id = db.Table<Purchase>().Where(x => x.UserId == u.Id && x.ProductCode == p.Code && x.Status == "pending")
                .OrderByDescending(x => x.Id).FirstOrDefault()?.Id ?? 0;
            row.Token = token;
            row.Status = "done";
            db.RunInTransaction(() => { db.Update(c); if (row.Id == 0) db.Insert(row); else db.Update(row); });
            return Ok("Licence extended to " + c.ExpiryDate + " for " + c.MaxUsers + " active users.", c.Code);
        }

        // ---- #46 tutorials, master data download

        object Tutorials() => db.Table<Tutorial>().OrderBy(t => t.Id).ToList()
            .Select(t => new App_Tutorial_BO { _module_name = t.Module, _title = t.Title, _desc = t.Description, _link = t.Link }).ToList();

        object MasterData(Master_BO a)
        {
            var cc = T(a._c_code);
            var rows = new List<(int type, Master_BO bo)>();
            // Only active rows are offered; the setup screens read their own lists with the inactive ones.
            foreach (var m in db.Query<MasterItem>("select * from MasterItem where (CompanyCode = '' or CompanyCode = ?) and Status = 'A' order by Type, Id", cc))
                rows.Add((m.Type, Master(m.Type, m.Code, m.Name, m.Status, m.Parent)));
            if (cc != "")
                foreach (var u in db.Table<User>().Where(x => x.CompanyCode == cc && x.Status == "A").OrderBy(x => x.FullName).ToList())
                    rows.Add((5, Master(5, u.Id, u.FullName, u.Status, "")));
            // Mode 2 carries the company's customers, mode 1 those the user sees in the customer list (#21).
            if (cc != "")
            {
                var customers = a._op != 1 ? db.Table<Customer>().Where(c => c.CompanyCode == cc).ToList()
                    : ActiveMember(a._entry_by, cc) is User member ? VisibleCustomers(member, new LT_Customer_BO { _oid = "0", _cid = "0", _lid = "0" }) : new List<Customer>();
                rows.AddRange(CustomerMasters(customers).Select(m => (CustomerList, m)));
            }
            if (cc != "")
                rows.AddRange(ProductMasters(cc).Select(m => (ProductList, m)));
            return rows.OrderBy(r => r.type).Select(r => r.bo).ToList();
        }

        static Master_BO Master(int type, string code, string name, string status, string parent) => new Master_BO
        {
            _Unique_ID = type.ToString(Inv), _Code = code, _Name = name, _Status_Desc = status, _Parent_Code = parent ?? "",
            _Name_One = "", _Name_Two = "", _Parent_Parent_Code = "",
        };
    }
}

/*
 * Drives customer entry, the customer list, the detail view and the map picker, and checks the
 * service's Customer rows against what the screens do. The helpers prepare a company with two
 * sales locations, customers inserted straight into the table, extra officers, and the company's
 * customer view setting. Tests can therefore start from locked, inactive or officer-owned
 * customers. On the entry screen btn_1 opens the list, btn_2 deletes, btn_3 saves and btn_4 locks
 * or unlocks, as the confirmation texts show.
 */
using System.Linq;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;
using Xunit;

namespace ERP.Tests
{
    public class CustomerTests : PhoneTest
    {
        /// <summary>A company with sales locations North (code 1) and South (2), made as the ordering setup screen will.</summary>
        string CompanyWithLocations()
        {
            string cc = CreateCompany();
            foreach (var name in new[] { "North", "South" })
                Assert.True(new LT_WebService_Access().Set_Sales_Location(new BO.Master_BO { _Code = "", _Name = name, _Status_Desc = "A", _entry_by = "demo01", _c_code = cc, _op = 1 })._Result);
            return cc;
        }

        /// <summary>
        /// The defaults give an active, unlocked customer under South owned by demo01. Callers read
        /// c.Id after the insert to find the row again.
        /// </summary>
        WebService.Customer AddCustomer(string cc, string name, string mobile = "0700000000", string officer = "demo01", string status = "A", string locked = "0")
        {
            var c = new WebService.Customer { CompanyCode = cc, Name = name, Address = "Road 1", Mobile = mobile, Lat = "23.7", Lng = "90.3",
                SalesLocation = "2", OfficerId = officer, CustomerType = "1", FlockSize = "1", Tpec = "1", Status = status, Locked = locked };
            Service(db => db.Insert(c));
            return c;
        }

        void AddOfficer(string cc, string id)
        {
            Service(db => db.Insert(new WebService.User { Id = id, CompanyCode = cc, Password = "secret1", FullName = "Field Officer" }));
        }

        void SetCustomerView(string cc, string value)
        {
            // Option 1 is the customer view setting: "1" limits officers to their own customers,
            // and "0" shows them all.
            Assert.True(new LT_WebService_Access().Set_Company_Setup(new BO.Company_Setup_BO { _c_code = cc, _user_id = "demo01", _option = "1", _value = value }).Result._Result);
        }

        [Fact]
        public void New_customer_takes_the_gps_fix_and_is_saved()
        {
            string cc = CompanyWithLocations();
            SignIn("demo01", "secret1");
            // The gps step sets the fix before the form opens, so New fills latitude and longitude
            // from it.
            Do("gps 1.2921 36.8219", "click btn_menu_customer_entry", "click btn_new");
            Assert.Equal(("1.2921", "36.8219"), (View<EditText>("et_gps_latitude").Text, View<EditText>("et_gps_longitude").Text));
            Do("type et_customer_name Farm A", "type et_customer_address Village Road 4", "type et_customer_mobile 0711222333",
               "select spinner_customer_location South", "select spinner_cust_type Farmer", "click btn_3");
            Assert.Equal("Do you want to save ?", View<TextView>("tvmes").Text);
            Do("click btn_alert_yes");
            // This is the company's first customer, so its id is 1.
            Assert.Equal("Customer saved. Customer id : 1", Message());
            var c = Service(db => db.Table<WebService.Customer>().Single());
            // South is stored as location "2" and Farmer as type "1". A new customer belongs to
            // the signing-in user and starts as "A".
            Assert.Equal((cc, "Farm A", "0711222333", "1.2921", "36.8219", "2", "demo01", "1", "A"),
                (c.CompanyCode, c.Name, c.Mobile, c.Lat, c.Lng, c.SalesLocation, c.OfficerId, c.CustomerType, c.Status));
        }

        [Fact]
        public void Entry_refuses_an_empty_name_gps_off_and_an_offline_delete()
        {
            string cc = CompanyWithLocations();
            AddCustomer(cc, "Farm A");
            SignIn("demo01", "secret1");
            Do("click btn_menu_customer_entry", "click btn_new", "click btn_3", "click btn_alert_yes");
            Assert.Equal("Please eneter customer name.", Message());
            // btn_undo clears the form. With GPS off, a new entry is refused before any field can
            // be filled.
            Do("back", "click btn_undo", "gps off", "click btn_new");
            Assert.Equal("Please turn on your location service For GPS Latitude and Longitude.", Message());
            // Delete needs the network, so with it off the customer stays, as the count of one
            // shows.
            Do("back", "click btn_1", "item lv_customer 0", "net off", "click btn_2");
            Assert.Equal("Please check your internet connection to send data to server.", Message());
            Assert.Equal(1, Service(db => db.Table<WebService.Customer>().Count()));
        }

        [Fact]
        public void Edit_saves_a_changed_mobile_then_lock_unlock_and_delete()
        {
            string cc = CompanyWithLocations();
            var c = AddCustomer(cc, "Farm A");
            SignIn("demo01", "secret1");
            Do("click btn_menu_customer_entry", "click btn_1", "item lv_customer 0");
            Assert.Equal(("1", "Farm A"), (View<TextView>("tv_cid").Text, View<EditText>("et_customer_name").Text));
            Assert.Contains("spinner_customer_location Spinner \"South\"", Screen());
            Do("type et_customer_mobile 0799000111", "click btn_3", "click btn_alert_yes");
            Assert.Equal("Customer information updated.", Message());
            Assert.Equal("0799000111", Service(db => db.Find<WebService.Customer>(c.Id).Mobile));

            Do("back", "click btn_1", "item lv_customer 0", "click btn_4");
            Assert.Equal("Do you want to lock ?", View<TextView>("tvmes").Text);
            Do("click btn_alert_yes", "back", "click btn_1");
            // After locking, the list row for the customer reads Lock Status : LOCK.
            Assert.Contains("Lock Status : LOCK", Screen());
            Do("item lv_customer 0");
            // For a locked customer btn_4 carries the unlock icon and asks to unlock instead.
            Assert.Equal("ic_unlock_icon", View<Button>("btn_4").Background);
            Do("click btn_4");
            Assert.Equal("Do you want to unlock ?", View<TextView>("tvmes").Text);
            Do("click btn_alert_yes");
            Assert.Equal(("Customer unlocked.", "0"), (Message(), Service(db => db.Find<WebService.Customer>(c.Id).Locked)));

            Do("back", "click btn_1", "item lv_customer 0", "click btn_2");
            Assert.Equal("Do you want to delete ?", View<TextView>("tvmes").Text);
            Do("click btn_alert_yes");
            Assert.Equal("Customer deleted.", Message());
            // Delete removes the row from the table outright.
            Assert.Equal(0, Service(db => db.Table<WebService.Customer>().Count()));
        }

        [Fact]
        public void A_locked_inactive_customer_keeps_its_status_when_corrected()
        {
            string cc = CompanyWithLocations();
            var c = AddCustomer(cc, "Farm B", status: "I", locked: "1");
            SignIn("demo01", "secret1");
            Do("click btn_menu_customer_entry", "click btn_1", "item lv_customer 0");
            // The status spinner is filled from the stored "I" instead of defaulting to active.
            Assert.Contains("spinner_status Spinner \"Inactive\"", Screen());
            Do("type et_customer_mobile 0799000222", "click btn_3", "click btn_alert_yes");
            // Saving a corrected mobile on a locked, inactive customer as admin keeps Status "I".
            Assert.Equal(("Customer information updated.", "I"), (Message(), Service(db => db.Find<WebService.Customer>(c.Id).Status)));
        }

        [Fact]
        public void Customer_list_loads_more_filters_by_mobile_and_opens_the_detail()
        {
            string cc = CompanyWithLocations();
            // Inserts 150 customers named Farm 001 to Farm 150 under North, with mobile numbers
            // ending in the same digits and flock size "2".
            Service(db => db.InsertAll(Enumerable.Range(1, 150).Select(i => new WebService.Customer { CompanyCode = cc, Name = "Farm " + i.ToString("D3"),
                Mobile = "0700" + i.ToString("D6"), SalesLocation = "1", OfficerId = "demo01", FlockSize = "2", Status = "A" })));
            SignIn("demo01", "secret1");
            Do("click btn_menu_customer_list");
            Assert.Equal("Total Customer : 150", View<TextView>("tv_total").Text);
            // All 150 are counted, but SN-101 is not yet on screen, so the list shows only a first
            // part of the rows.
            Assert.DoesNotContain("SN-101", Screen());
            Do("item lv_customer 100");
            // Opening item 100 brings in the rest; row index 149 is customer 150.
            Assert.Contains("149: 150 | SN-150 | Customer : Farm 150", Screen());
            // The search matches the end of the mobile number, 0700000123, and finds one customer.
            Do("type sv_customer 000123");
            Assert.Equal("Total Customer : 1", View<TextView>("tv_total").Text);
            Do("item lv_customer 0");
            Assert.IsType<LT_Customer_Detail_Activity>(Top);
            var screen = Screen();
            Assert.Contains("tv_customer_name TextView \"Name : Farm 123\"", screen);
            Assert.Contains("tv_mobile TextView \"Mobile : 0700000123\"", screen);
            Assert.Contains("tv_location TextView \"Location : North\"", screen);
            // Flock size "2" is shown as the range 500 - 1000.
            Assert.Contains("tv_flock_size TextView \"Flock Size : 500 - 1000\"", screen);
            // The detail screen is read-only, so the dump holds no EditText at all.
            Assert.DoesNotContain("EditText", screen);
        }

        [Fact]
        public void Empty_customer_list_says_no_record_found()
        {
            CompanyWithLocations();
            SignIn("demo01", "secret1");
            Do("click btn_menu_customer_list");
            // An empty list shows a toast and a total of zero rather than an error.
            Assert.Contains("toast: \"No Record Found.\"", Screen());
            Assert.Equal("Total Customer : 0", View<TextView>("tv_total").Text);
        }

        [Fact]
        public void Map_picker_returns_the_tapped_point_and_toggles_the_map_type()
        {
            CompanyWithLocations();
            SignIn("demo01", "secret1");
            Do("click btn_menu_customer_entry", "click btn_new", "type et_customer_name Farm B", "click btn_loc");
            Assert.IsType<LT_Location_LatLng_On_Map_Activity>(Top);
            // The picker places a marker labelled with the name typed in the form.
            Assert.Contains("marker: \"Farm B\" 23.7808,90.2792", Screen());
            Do("click btn_change_view1");
            // btn_change_view1 switches the map to the hybrid type.
            Assert.Equal(GoogleMap.MapTypeHybrid, phone.Map.MapType);
            InGerman(() => Do("map 23.79 90.3"));
            // A tap under German culture still fills the coordinates with a dot, so they are not
            // formatted with the comma decimal separator.
            Assert.Equal(("23.79", "90.3"), (View<EditText>("et_gps_latitude").Text, View<EditText>("et_gps_longitude").Text));
            Do("click btn_loc");
            // Reopening the picker starts from the tapped point now in the form.
            Assert.Contains("marker: \"Farm B\" 23.79,90.3", Screen());
            Do("back");
            // Going back keeps both the typed name and the picked point.
            Assert.Equal(("Farm B", "23.79", "90.3"), (View<EditText>("et_customer_name").Text, View<EditText>("et_gps_latitude").Text, View<EditText>("et_gps_longitude").Text));
        }

        [Fact]
        public void Customer_view_close_shows_an_officer_only_his_customers_open_shows_all()
        {
            string cc = CompanyWithLocations();
            AddOfficer(cc, "officer01");
            AddCustomer(cc, "Admin Farm");
            AddCustomer(cc, "Officer Farm", officer: "officer01");
            AddCustomer(cc, "Closed Farm", officer: "officer01", status: "I");
            SetCustomerView(cc, "1");
            SignIn("officer01", "secret1");
            Do("click btn_menu_customer_list");
            // With the view closed, the officer sees his two customers, including inactive Closed
            // Farm, but not Admin Farm.
            Assert.Equal("Total Customer : 2", View<TextView>("tv_total").Text);
            Assert.DoesNotContain("Admin Farm", Screen());
            var shortList = new LT_WebService_Access().Get_Lt_Customer_Short_Info(new BO.LT_Customer_BO { _op = "3", _cc = cc, _uid = "officer01", _oid = "0", _cid = "0", _lid = "0" }).Result;
            // The short info list (op 3) for the officer leaves out the inactive customer and
            // returns only Officer Farm.
            Assert.Equal(new[] { "Officer Farm" }, shortList.Select(x => x._cnm));
            SetCustomerView(cc, "0");
            Do("back", "click btn_menu_customer_list");
            // Opening the view lets the same officer see all three customers.
            Assert.Equal("Total Customer : 3", View<TextView>("tv_total").Text);
        }

        [Fact]
        public void Only_admins_lock_and_a_locked_customer_is_kept_from_officers()
        {
            string cc = CompanyWithLocations();
            AddOfficer(cc, "officer01");
            var c = AddCustomer(cc, "Farm A", officer: "officer01", locked: "1");
            var r = new LT_WebService_Access().Set_LT_Customer_Ins_Upd_Del(new BO.LT_Customer_BO { _cid = c.Id.ToString(), _cc = cc, _uid = "officer01", _op = "5" }).Result;
            // Op 5 is the lock request, and the service refuses it for an officer whatever the
            // screen shows.
            Assert.Equal((false, "Only an admin can lock or unlock a customer."), (r._Result, r._Message));
            SignIn("officer01", "secret1");
            Do("click btn_menu_customer_entry", "click btn_1", "item lv_customer 0");
            // The lock button is hidden for officers.
            Assert.Equal(ViewStates.Gone, View<Button>("btn_4").Visibility);
            Do("type et_customer_mobile 0799000111", "click btn_3", "click btn_alert_yes");
            Assert.Equal("This customer is locked. Only an admin can change it.", Message());
            // A locked customer's change is refused for the officer, and the stored mobile stays
            // at its default.
            Assert.Equal("0700000000", Service(db => db.Find<WebService.Customer>(c.Id).Mobile));
        }

        [Fact]
        public void Master_download_carries_the_active_customers_under_their_sales_location()
        {
            string cc = CompanyWithLocations();
            AddCustomer(cc, "Farm A");
            AddCustomer(cc, "Farm B", status: "I");
            SignIn("demo01", "secret1");
            // Master list 25 carries only the active customer, with South's code "2" as its
            // parent; inactive Farm B is left out.
            Assert.Equal(new[] { ("Farm A", "2") }, new DataBase().Main_Master_BO_Select(25).Select(m => (m._Name, m._Parent_Code)));
            Assert.Equal(new[] { "North", "South" }, new TempDatabase_Update().Get_SalesLocation_List().Select(m => m._Name));
        }
    }
}

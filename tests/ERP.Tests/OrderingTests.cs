/*
 * Drives the ordering settings screens through the phone harness. Each test registers a company,
 * signs in, walks the setup or permission menus with Do commands, and then checks both the screen
 * texts and the rows that ended up in the service database. The helpers share the password secret1
 * and the admin demo01 that CreateCompany uses by default, so OpenSetup only works after a company
 * with that admin exists. AddUser writes users straight into the service database, which gives the
 * permission lists someone besides the admin to show.
 */
using System.Linq;
using Android.Widget;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Each fact gets a new phone, data folder and service from PhoneTest, so no screen or database
    /// state carries over between tests.
    /// </summary>
    public class OrderingTests : PhoneTest
    {
        /// <summary>A company user written straight into the service (officer setup is another screen's job).</summary>
        void AddUser(string cc, string id, string name, string admin = "0")
        {
            // IsAdmin defaults to "0", so users added here are non-admins; the last test relies on
            // that when officer1 is refused on save.
            Service(db => db.Insert(new WebService.User { Id = id, CompanyCode = cc, Password = "secret1", FullName = name, IsAdmin = admin }));
        }

        /// <summary>
        /// Joins the texts of the n-th row of the named ListView with " | ", giving strings such as
        /// "Field Officer (officer1) | Designation :  | ... | [ ] " that tests compare whole or by
        /// their end.
        /// </summary>
        string Row(string list, int n) { return string.Join(" | ", Device.Phone.Texts(View<ListView>(list).Rows[n])); }

        void OpenSetup(string button)
        {
            // Always signs in as demo01, so the company must have been created with the default
            // admin and password first.
            SignIn("demo01", "secret1");
            Do("click btn_menu_ordering_settings", "click cv_setup", "click " + button);
        }

        void OpenPermission(string user, string button)
        {
            // Takes the signing-in user as a parameter so a test can reach the same permission
            // screen as a non-admin.
            SignIn(user, "secret1");
            Do("click btn_menu_ordering_settings", "click cv_permission", "click " + button);
        }

        [Fact]
        public void Ordering_settings_hub_opens_the_setup_and_permission_menus()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            Do("click btn_menu_ordering_settings");
            // Top is the newest activity, so each click that opens a screen changes what this
            // checks.
            Assert.IsType<OR_SubMenu_Settings_Activity>(Top);
            Do("click cv_setup");
            Assert.IsType<OR_SubMenu_Setup_Activity>(Top);
            Do("back", "click cv_permission");
            Assert.IsType<OR_SubMenu_Permission_Activity>(Top);
        }

        [Fact]
        public void Product_type_setup_saves_a_new_type_and_edits_a_row()
        {
            string cc = CreateCompany();
            OpenSetup("btn_product_type_setup");
            // The counter starts at [0] because a new company has no product types yet.
            Assert.Equal("List of Product Type, Total [0]", View<TextView>("tv_total_items").Text);
            Do("click button_new", "type editText_name Feed", "select spinner_status Active", "click button_send");
            Assert.Equal("Do you want to save ?", View<TextView>("tvAction").Text);
            // Saving asks for confirmation first; nothing is sent until btn_dialog_yes is clicked.
            Do("click btn_dialog_yes");
            Assert.Equal("Information Saved Successfully.", Message());
            Do("back");
            // Closing the success message clears the form and reloads the list, which now counts
            // one entry.
            Assert.Equal("", View<EditText>("editText_name").Text);
            Assert.Equal("List of Product Type, Total [1]", View<TextView>("tv_total_items").Text);
            // Tapping row 0 loads the saved type back into the form, so this save updates it; a
            // second insert would make the Single query below throw.
            Do("item lv_vehicle_name 0", "type editText_name Poultry Feed", "select spinner_status Inactive", "click button_send", "click btn_dialog_yes");
            Assert.Equal("Information Saved Successfully.", Message());
            var row = Service(db => db.Table<WebService.MasterItem>().Single(m => m.Type == 20 && m.CompanyCode == cc));
            // Code "1" is what the service gives the company's first type-20 row, and the Inactive
            // spinner choice is stored as "I".
            Assert.Equal(("1", "Poultry Feed", "I"), (row.Code, row.Name, row.Status));
        }

        [Fact]
        public void Warehouse_setup_saves_a_new_warehouse()
        {
            string cc = CreateCompany();
            OpenSetup("btn_warehouse_setup");
            // The warehouse screen uses its own control ids and sets no status here.
            Do("click btn_new", "type et_name Main Store", "click btn_send", "click btn_yes");
            Assert.Equal("Information Saved Successfully.", Message());
            Do("back");
            Assert.Equal("List of Warehouse, Total [1]", View<TextView>("tv_tot_items").Text);
            // Warehouses are stored as master items of type 21.
            Assert.Equal("Main Store", Service(db => db.Table<WebService.MasterItem>().Single(m => m.Type == 21 && m.CompanyCode == cc).Name));
        }

        [Fact]
        public void Sales_location_setup_saves_a_location_that_reaches_the_master_data()
        {
            CreateCompany();
            OpenSetup("btn_sales_location_setup");
            // The location screen again has its own button ids for new, send and confirm.
            Do("click btn_new", "type txt_name Dhaka North", "click btn_sent", "click btn_ok");
            Assert.Equal("Information Saved Successfully.", Message());
            Do("back");
            Assert.Equal("List of Location, Total [1]", View<TextView>("total_count").Text);
            Do("back");
            // The first back closes the message and the second leaves the list page, but the
            // location screen stays on top; by then the local cache already lists the new
            // location.
            Assert.IsType<OR_Sales_Location_Setup_Activity>(Top);
            Assert.Contains("Dhaka North", new TempDatabase_Update().Get_SalesLocation_List().Select(m => m._Name));
            // Making the location Inactive keeps it in the screen's list, still Total [1]. Once
            // the page is left, it drops out of the cached list, which the test expects to hold
            // active locations only.
            Do("item listview 0", "select spinner_status Inactive", "click btn_sent", "click btn_ok", "back");
            Assert.Equal("List of Location, Total [1]", View<TextView>("total_count").Text);
            Do("back");
            Assert.Empty(new TempDatabase_Update().Get_SalesLocation_List());
            Do("back");
            // A third back reaches the setup menu.
            Assert.IsType<OR_SubMenu_Setup_Activity>(Top);
        }

        [Fact]
        public void Delivery_permission_saves_the_ticked_user_who_then_signs_in_with_it()
        {
            string cc = CreateCompany();
            AddUser(cc, "officer1", "Field Officer");
            OpenPermission("demo01", "btn_delivery_permission");
            // Row 0 is officer1, whose designation, department and location are blank because
            // AddUser sets none; "[ ]" is the unticked box.
            Assert.Equal("Field Officer (officer1) | Designation :  | Department :  | Location :  | [ ] ", Row("lv_info", 0));
            // "checkbox" ticks the box inside that row rather than opening the row.
            Do("item lv_info 0 checkbox", "click btn_send", "click btn_yes");
            Assert.Equal("Information Saved Successfully.", Message());
            // Leaving and reopening the screen reloads from the service, so "[x]" shows the flag
            // was stored and not just kept in the view.
            Do("back", "back", "click btn_delivery_permission");
            Assert.EndsWith("[x] ", Row("lv_info", 0));
            // After a restart, officer1's sign-in copies his delivery permission into the local
            // DataBase, where it reads "1".
            Restart();
            SignIn("officer1", "secret1");
            Assert.Equal("1", new DataBase().LT_User_Own_Info_Select()._delivery_permission);
        }

        [Fact]
        public void Invoice_permission_select_all_saves_every_user()
        {
            string cc = CreateCompany();
            AddUser(cc, "officer1", "Field Officer");
            OpenPermission("demo01", "btn_invoice_permission");
            // Ticking item_but selects every listed user, so both company users (demo01 and
            // officer1) get InvoicePermission "1".
            Do("check item_but", "click btn_sent", "click btn_ok");
            Assert.Equal("Information Saved Successfully.", Message());
            Assert.Equal(new[] { "1", "1" }, Service(db => db.Table<WebService.User>().Where(u => u.CompanyCode == cc).ToList().Select(u => u.InvoicePermission).ToArray()));
        }

        [Fact]
        public void Setup_checks_the_name_and_new_entry_mode_and_refuses_a_duplicate()
        {
            string cc = CreateCompany();
            // A type-20 "Feed" row in another company; the duplicate check must not see it, so
            // saving Feed here succeeds and the final count for cc is 1.
            Service(db => db.Insert(new WebService.MasterItem { Type = 20, Code = "1", Name = "Feed", CompanyCode = "C9999" }));
            OpenSetup("btn_product_type_setup");
            // Saving with an empty name only toasts "Please enter name." and saves nothing.
            Do("click button_new", "click button_send", "click btn_dialog_yes");
            Assert.Contains("toast: \"Please enter name.\"", Screen());
            Do("type editText_name Feed", "click button_send", "click btn_dialog_yes", "back");
            // While the form is in new-entry mode, tapping a list row is refused with a message
            // instead of loading that row.
            Do("click button_new", "item lv_vehicle_name 0");
            Assert.Equal("Already you are new entry mode. So, you cannot view before click on undo button.", Message());
            // "FEED" differs from the saved "Feed" only in case, yet the service answers
            // "Failure.", so the test expects the duplicate check to ignore case.
            Do("back", "type editText_name FEED", "click button_send", "click btn_dialog_yes");
            Assert.Equal("Failure.", Message());
            Assert.Equal(1, Service(db => db.Table<WebService.MasterItem>().Count(m => m.Type == 20 && m.CompanyCode == cc)));
        }

        [Fact]
        public void Permission_lists_only_the_company_and_no_or_a_non_admin_saves_nothing()
        {
            string cc = CreateCompany();
            AddUser(cc, "officer1", "Field Officer");
            // A second company with its own admin, whose users must not appear in the first
            // company's list.
            CreateCompany(admin: "other01", name: "Other Traders");
            OpenPermission("officer1", "btn_delivery_permission");
            // Two rows: officer1 and demo01 of the first company, with none from the second
            // company.
            Assert.Equal(2, View<ListView>("lv_info").Rows.Count);
            // Answering no sends nothing and opens no dialog, so lbl_message is not found and
            // Message() yields null.
            Do("check chk_box_all", "click btn_send", "click btn_no");
            Assert.Null(Message());
            // Confirming with yes as a non-admin gets "Failure." from the save.
            Do("click btn_send", "click btn_yes");
            Assert.Equal("Failure.", Message());
            // Every user row except the one with id "10001" still has delivery permission "0", so
            // the refused save changed nothing.
            Assert.All(Service(db => db.Table<WebService.User>().ToList()).Where(u => u.Id != "10001"), u => Assert.Equal("0", u.DeliveryPermission));
        }
    }
}

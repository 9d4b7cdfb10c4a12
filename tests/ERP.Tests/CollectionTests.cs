/*
 * Drives the collection entry and collection verify screens end to end, and checks both what they
 * show and what lands in the service's Collection table. CompanyWithCustomer and AddCollection
 * build the fixtures: a company with two sales locations and two customers under South, plus
 * collections saved straight through the web service, so that list, search and verify tests start
 * from known rows. SetStatus rewrites a row's Status in the table, which puts a collection into
 * the verified state "2" without going through the screens. The tests build their fixtures, sign
 * in, drive the screens with Do steps, then read back views, messages and outside intents.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using StandIn;
using Xunit;

namespace ERP.Tests
{
    public class CollectionTests : PhoneTest
    {
        /// <summary>A company with sales locations North (1) and South (2) and the customers Farm A and, listed before it, Dairy Hill under South.</summary>
        string CompanyWithCustomer(string admin = "demo01", string name = "Demo Traders")
        {
            // The returned company code is the key that ties every fixture row below to this
            // company.
            string cc = CreateCompany(admin: admin, name: name);
            // Both locations are created with an empty _Code and op 1. South is expected to get
            // code 2, which the customers below reference as SalesLocation.
            foreach (var location in new[] { "North", "South" })
                Assert.True(new LT_WebService_Access().Set_Sales_Location(new BO.Master_BO { _Code = "", _Name = location, _Status_Desc = "A", _entry_by = admin, _c_code = cc, _op = 1 })._Result);
            // Farm A is inserted first. AddCollection takes the company's first customer, and the
            // tests expect that customer to be Farm A.
            Service(db => db.Insert(new WebService.Customer { CompanyCode = cc, Name = "Farm A", Mobile = "0711222333", Lat = "23.7", Lng = "90.3",
                SalesLocation = "2", OfficerId = admin, Status = "A" }));
            // A second customer under South gives the dealer spinner two entries, so the tests
            // must pick Farm A by name.
            Service(db => db.Insert(new WebService.Customer { CompanyCode = cc, Name = "Dairy Hill", Mobile = "0711999888", Lat = "23.7", Lng = "90.3",
                SalesLocation = "2", OfficerId = admin, Status = "A" }));
            return cc;
        }

        /// <summary>A collection of Farm A saved through the service as Collection Entry saves it; returns its ref.</summary>
        string AddCollection(string cc, decimal amount, string by = "demo01")
        {
            // The customer's Id is passed to the service as a string in _cid.
            int customer = Service(db => db.Table<WebService.Customer>().First(c => c.CompanyCode == cc).Id);
            // Op 1 with an empty _ref_no is the create path. Mode "1" is the one the list shows as
            // Cash, and receipt R-1 and today's date are what the search row later asserts.
            var r = new LT_WebService_Access().Set_Collection_Customer(new BO.Collection_BO { _ref_no = "", _date = Today, _cid = customer.ToString(),
                _cm_id = "1", _amt = amount, _rmk = "", _receipt = "R-1", _c_code = cc, _entry_by = by, _op = 1 });
            // On failure the assertion reports the service message, so a fixture problem surfaces
            // before any UI step runs.
            Assert.True(r._Result, r._Message);
            // The returned ref has the CL-n form that the tests compare with txt_prod_name and the
            // verify messages.
            return r._Ref_No;
        }

        /// <summary>
        /// The yyyy-MM-dd text matches the date the list row shows, so the two compare as exact
        /// strings.
        /// </summary>
        static string Today => System.DateTime.Today.ToString("yyyy-MM-dd");

        void SetStatus(string refNo, string status)
        {
            // Writes Status directly by Ref, bypassing the service's own rules. The tests pass "2"
            // to mark a collection as verified.
            Service(db => db.Execute("update Collection set Status = ? where Ref = ?", status, refNo));
        }

        /// <summary>
        /// Joins the texts of row n of the named ListView with " | ", the form the expected row
        /// strings are written in.
        /// </summary>
        string Row(string list, int n) { return string.Join(" | ", Device.Phone.Texts(View<ListView>(list).Rows[n])); }

        [Fact]
        public void Collection_is_sent_and_the_sms_composer_opens_to_the_customer()
        {
            string cc = CompanyWithCustomer();
            SignIn("demo01", "secret1");
            // The branch must be selected first, because the dealer spinner is filled with the
            // customers of that location.
            Do("click btn_menu_collection_entry", "select spinner_branch_list South", "select spinner_dealer_list Farm A", "select spinner_paymode Cash",
               "type txt_prod_desc 12345", "type txt_receive R-9", "type txt_remark First payment");
            // The amount box shows the typed 12345 with a thousands separator, while the stored
            // amount is "12345.00".
            Assert.Equal("12,345", View<EditText>("txt_prod_desc").Text);
            // Send first asks for confirmation; nothing is saved until OkButton is clicked.
            Do("click btn_so_paid_advance");
            Assert.Equal(("Send Info", "Do you want to send ?"), (View<TextView>("general_settings_title").Text, View<TextView>("tv_cf").Text));
            Do("click OkButton");
            Assert.Equal("Collection saved. Ref No : CL-1", Message());
            // After the save the app hands an SMS intent to another app, so the last outside
            // intent is that SMS.
            var sms = Apps.OutsideIntents.Last();
            var c = Service(db => db.Table<WebService.Collection>().Single());
            // The body is built from the customer name, the amount with two decimals, the mode,
            // the stored date, the receipt, the new ref and the company name.
            Assert.Equal(("smsto:0711222333", "Dear Farm A, we have received 12,345.00 by Cash on " + c.Date + " (receipt R-9). Ref No : CL-1. Thank you. Demo Traders"),
                (sms.Data.ToString(), sms.GetStringExtra("sms_body")));
            Assert.Contains("toast: \"Please send message.\"", Screen());
            // Branch "2" is South and ModeCode "1" is Cash. Status "1" is the state of a new
            // collection, which the search list shows as Pending.
            Assert.Equal((cc, "2", "1", "12345.00", "R-9", "First payment", "1"), (c.CompanyCode, c.Branch, c.ModeCode, c.Amount, c.Receipt, c.Remark, c.Status));
            Do("back");
            // Returning from the SMS step clears the ref, receipt and remark, so the next entry
            // starts blank.
            Assert.Equal(("", "", ""), (View<TextView>("txt_prod_name").Text, View<EditText>("txt_receive").Text, View<EditText>("txt_remark").Text));
            InGerman(() => Do("type txt_prod_desc 12345"));
            // Under German culture the same digits are grouped with a dot, so the amount display
            // follows the current culture.
            Assert.Equal("12.345", View<EditText>("txt_prod_desc").Text);
        }

        [Fact]
        public void An_officer_collects_from_the_customers_he_sees_in_the_customer_list()
        {
            string cc = CompanyWithCustomer();
            Service(db => db.Insert(new WebService.User { Id = "officer1", CompanyCode = cc, Password = "secret1", FullName = "Field Officer" }));
            Service(db => db.Insert(new WebService.Customer { CompanyCode = cc, Name = "Officer Farm", Mobile = "0711000111", Lat = "23.7", Lng = "90.3",
                SalesLocation = "2", OfficerId = "officer1", Status = "A" }));
            // Option 1 set to "1" closes the customer view, limiting an officer to his own
            // customers. .Result waits for the async call.
            Assert.True(new LT_WebService_Access().Set_Company_Setup(new BO.Company_Setup_BO { _c_code = cc, _user_id = "demo01", _option = "1", _value = "1" }).Result._Result);
            SignIn("officer1", "secret1");
            Do("click btn_menu_collection_entry", "select spinner_branch_list South");
            // With the view closed, the officer sees only Officer Farm under South and neither of
            // the admin's two customers.
            Assert.Equal(1, View<Spinner>("spinner_dealer_list").Adapter.Count);
            Do("select spinner_paymode Cash", "type txt_prod_desc 300", "click btn_so_paid_advance", "click OkButton");
            Assert.Equal("Collection saved. Ref No : CL-1", Message());
            // The SMS goes to Officer Farm's number, which shows the single spinner entry was the
            // one used.
            Assert.Equal("smsto:0711000111", Apps.OutsideIntents.Last().Data.ToString());
        }

        [Fact]
        public void Send_without_an_amount_shows_a_toast_and_saves_nothing()
        {
            CompanyWithCustomer();
            SignIn("demo01", "secret1");
            // No amount is typed, so the confirmed send is refused before any save.
            Do("click btn_menu_collection_entry", "select spinner_branch_list South", "click btn_so_paid_advance", "click OkButton");
            Assert.Contains("toast: \"Please enter amount.\"", Screen());
            Assert.Equal(0, Service(db => db.Table<WebService.Collection>().Count()));
        }

        [Fact]
        public void Entry_opens_without_branches_and_asks_for_a_customer()
        {
            // The company has no sales locations here, so the branch and customer spinners stay
            // empty, yet the entry screen still opens.
            CreateCompany();
            SignIn("demo01", "secret1");
            Do("click btn_menu_collection_entry", "type txt_prod_desc 100", "click btn_so_paid_advance", "click OkButton");
            // An amount alone is not enough: the missing customer is reported and the table stays
            // empty.
            Assert.Contains("toast: \"please select customer.\"", Screen());
            Assert.Equal(0, Service(db => db.Table<WebService.Collection>().Count()));
        }

        [Fact]
        public void Search_fills_the_form_a_change_is_saved_and_delete_removes_it()
        {
            string cc = CompanyWithCustomer();
            string refNo = AddCollection(cc, 12345);
            SignIn("demo01", "secret1");
            // btnGetDetails searches the company's collections into lv_collection.
            Do("click btn_menu_collection_entry", "click btnGetDetails");
            Assert.Equal("Total : 1", View<TextView>("tv_total").Text);
            // Entry By shows the entering user's full name rather than the id demo01, and a new
            // collection reads as Pending.
            Assert.Equal("Ref No : CL-1 | Date : " + Today + " | Branch : South | Customer : Farm A | Mode : Cash | Amount : 12,345.00 | Receipt : R-1 | Entry By : Sample Person | Status : Pending",
                Row("lv_collection", 0));
            Do("item lv_collection 0");
            // Picking the row fills the ref, the amount without decimals and the receipt, and
            // reselects the customer.
            Assert.Equal((refNo, "12,345", "R-1"), (View<TextView>("txt_prod_name").Text, View<EditText>("txt_prod_desc").Text, View<EditText>("txt_receive").Text));
            Assert.Contains("spinner_dealer_list Spinner \"Farm A\"", Screen());
            // With a ref already in the form, Send updates the existing row; Single below confirms
            // no second row was added.
            Do("type txt_prod_desc 500", "click btn_so_paid_advance", "click OkButton");
            Assert.Equal("Collection updated. Ref No : CL-1", Message());
            var saved = Service(db => db.Table<WebService.Collection>().Single());
            // The customer stays Farm A after the update, and a fresh SMS goes out to the same
            // number.
            Assert.Equal(("500.00", "Farm A", "smsto:0711222333"),
                (saved.Amount, Service(db => db.Find<WebService.Customer>(int.Parse(saved.CustomerId)).Name), Apps.OutsideIntents.Last().Data.ToString()));

            // btnServicebook is the delete button on this screen, reached after the row is
            // reloaded.
            Do("back", "click btnGetDetails", "item lv_collection 0", "click btnServicebook");
            Assert.Equal(("Delete Info", "Do you want to delete ?"), (View<TextView>("general_settings_title").Text, View<TextView>("tv_cf").Text));
            Do("click OkButton");
            Assert.Equal("Collection deleted. Ref No : CL-1", Message());
            // Delete removes the row outright, with no status change left behind.
            Assert.Equal(0, Service(db => db.Table<WebService.Collection>().Count()));
        }

        [Fact]
        public void Verified_collection_shows_without_send_and_delete_and_cannot_be_changed()
        {
            string cc = CompanyWithCustomer();
            string refNo = AddCollection(cc, 700);
            // Status "2" marks the collection as verified before the screen loads it.
            SetStatus(refNo, "2");
            SignIn("demo01", "secret1");
            Do("click btn_menu_collection_entry", "click btnGetDetails", "item lv_collection 0");
            Assert.Equal(refNo, View<TextView>("txt_prod_name").Text);
            // A verified collection hides Send (btn_so_paid_advance) and Delete (btnServicebook),
            // while btnPayment stays visible.
            Assert.Equal((ViewStates.Gone, ViewStates.Gone, ViewStates.Visible),
                (View<Button>("btn_so_paid_advance").Visibility, View<Button>("btnServicebook").Visibility, View<Button>("btnPayment").Visibility));
            // The same rule holds on the service: op 3 for the verified ref is refused whatever
            // the screen shows, and the row remains.
            var r = new LT_WebService_Access().Set_Collection_Customer(new BO.Collection_BO { _ref_no = refNo, _c_code = cc, _entry_by = "demo01", _op = 3 });
            Assert.Equal((false, "This collection is verified and can no longer be changed."), (r._Result, r._Message));
            Assert.Equal(1, Service(db => db.Table<WebService.Collection>().Count()));
        }

        [Fact]
        public void A_collection_gone_since_the_search_is_not_found()
        {
            string cc = CompanyWithCustomer();
            string refNo = AddCollection(cc, 700);
            SignIn("demo01", "secret1");
            Do("click btn_menu_collection_entry", "click btnGetDetails");
            // The row is removed after the list was loaded, so opening the stale item must fetch
            // it again and report it missing.
            Service(db => db.Execute("delete from Collection"));
            Do("item lv_collection 0");
            Assert.Equal("No collection found.", Message());
        }

        [Fact]
        public void Verify_list_verifies_one_collection_and_declines_another()
        {
            string cc = CompanyWithCustomer();
            string first = AddCollection(cc, 700), second = AddCollection(cc, 800);
            // Three collections exist, but the third is set to verified, so the verify list counts
            // only the two pending ones.
            SetStatus(AddCollection(cc, 900), "2");
            SignIn("demo01", "secret1");
            Do("click btn_menu_collection_verify");
            Assert.Equal("Total : 2", View<TextView>("tv_total").Text);
            Do("item lv_collection 0");
            // Item 0 is the second collection (800), so the later of the two pending rows is
            // listed first.
            Assert.Equal(second, View<TextView>("txt_prod_name").Text);
            var screen = Screen();
            Assert.Contains("txt_prod_desc EditText \"800\" [disabled]", screen);
            Assert.Contains("spinner_dealer_list Spinner \"Farm A\" [disabled]", screen);
            // Scans the screen dump for Button lines not marked [hidden]. Only confirm and decline
            // remain, sorted by name for a stable comparison.
            Assert.Equal(new[] { "btn_confirm", "btn_decline" }, screen.Split('\n').Where(l => l.Contains(" Button ") && !l.Contains("[hidden]")).Select(l => l.Split(' ')[0]).OrderBy(x => x));
            Do("click btn_confirm");
            Assert.Equal(("Info", "Do you want to verify this collection ?"), (View<TextView>("general_settings_title").Text, View<TextView>("tv_cf").Text));
            Do("click OkButton");
            Assert.Contains("Collection verified. Ref No : " + second, Apps.Shown);
            // After verifying, the app stays on the verify activity and reloads the list, which
            // drops to one row.
            Assert.IsType<OR_Collection_Verify_Activity>(Top);
            Assert.Equal("Total : 1", View<TextView>("tv_total").Text);

            Do("item lv_collection 0", "click btn_decline");
            Assert.Equal("Do you want to decline this collection ?", View<TextView>("tv_cf").Text);
            Do("click OkButton");
            Assert.Contains("Collection declined. Ref No : " + first, Apps.Shown);
            Assert.Equal("Total : 0", View<TextView>("tv_total").Text);
            // Ordered by Id, the rows are: first declined "3", second verified "2", third set to
            // "2" earlier. A decline therefore writes status 3.
            Assert.Equal(new[] { "3", "2", "2" }, Service(db => db.Table<WebService.Collection>().OrderBy(c => c.Id).ToList().Select(c => c.Status).ToArray()));
        }

        [Fact]
        public void Only_an_admin_or_an_officer_with_collection_permission_verifies()
        {
            string cc = CompanyWithCustomer();
            // officer1 can open the verify list but has no CollPermission, so the first confirm is
            // refused.
            Service(db => db.Insert(new WebService.User { Id = "officer1", CompanyCode = cc, Password = "secret1", FullName = "Field Officer", HasAccessMM = "1" }));
            string refNo = AddCollection(cc, 700, by: "officer1");
            SignIn("officer1", "secret1");
            Do("click btn_menu_collection_verify", "item lv_collection 0", "click btn_confirm", "click OkButton");
            Assert.Equal("You have no permission to verify collections.", Message());
            // The permission is granted in the table and takes effect on the next confirm, without
            // signing in again.
            Service(db => db.Execute("update User set CollPermission = '1' where Id = 'officer1'"));
            // back only dismisses the refusal, so the same collection is still open for the retry.
            Do("back", "click btn_confirm", "click OkButton");
            Assert.Contains("Collection verified. Ref No : " + refNo, Apps.Shown);
            Assert.Equal("2", Service(db => db.Table<WebService.Collection>().Single().Status));
        }

        [Fact]
        public void Collections_are_listed_and_found_only_in_their_company()
        {
            string cc = CompanyWithCustomer();
            AddCollection(cc, 700);
            // A second company with its own admin, locations and customers gives a collection that
            // must stay invisible to the first.
            string other = CompanyWithCustomer(admin: "other01", name: "Other Traders");
            string foreign = AddCollection(other, 900, by: "other01");
            SignIn("demo01", "secret1");
            Do("click btn_menu_collection_entry", "click btnGetDetails");
            Assert.Equal("Total : 1", View<TextView>("tv_total").Text);
            Assert.Contains("Amount : 700.00", Row("lv_collection", 0));
            var found = new LT_WebService_Access().Get_Collection_Customer_Single(new BO.Collection_BO { _ref_no = foreign, _c_code = cc, _entry_by = "demo01", _op = 1 });
            // Looking up the other company's ref under this company's code comes back with an
            // empty ref, meaning no match.
            Assert.Equal("", found._ref_no);
            var r = new LT_WebService_Access().Set_Collection_Customer(new BO.Collection_BO { _ref_no = foreign, _c_code = cc, _entry_by = "demo01", _op = 3 });
            // The change request is also scoped by company, so the foreign ref is reported as not
            // found rather than refused.
            Assert.Equal((false, "Collection not found."), (r._Result, r._Message));
        }
    }
}

/*
 * Covers the ordering dashboard, the product order form and report export. CompanyWithOfficers and
 * AddCollection seed the service through its client and direct inserts, so a test can sign in as
 * demo01 and read the figures back through the screens. Collections default to Today in the same
 * yyyy-MM-dd form the dashboard filters by. The order-form tests reset the static
 * MyStatic_Class._sales_order first, because that order lives in static state and not on the
 * per-test phone. The report test points the static download path at external storage, then checks
 * the written file and the view intent handed to another app.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Widget;
using StandIn;
using Xunit;

namespace ERP.Tests
{
    /// <summary>The ordering dashboard's figures, order lines of the product catalogue and report files.</summary>
    public class SalesTests : PhoneTest
    {
        /// <summary>
        /// Dates are compared as yyyy-MM-dd strings, the form the service stores.
        /// </summary>
        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>A company with the sales location North and its customer Farm A, and two officers.</summary>
        string CompanyWithOfficers()
        {
            string cc = CreateCompany();
            // An empty code with _op 1 creates the location. It becomes the company's first
            // location with code "1", which the customer below names as its SalesLocation and the
            // dashboard later shows as "North".
            Assert.True(new LT_WebService_Access().Set_Sales_Location(new BO.Master_BO { _Code = "", _Name = "North", _Status_Desc = "A", _entry_by = "demo01", _c_code = cc, _op = 1 })._Result);
            Service(db => db.Insert(new WebService.Customer { CompanyCode = cc, Name = "Farm A", Mobile = "0711222333", SalesLocation = "1", OfficerId = "demo01", Status = "A" }));
            // The ids end in 1 and 2, so id.Last() makes the mobiles 07221 and 07222.
            foreach (var (id, name) in new[] { ("officer1", "Field Officer One"), ("officer2", "Field Officer Two") })
                Service(db => db.Insert(new WebService.User { Id = id, CompanyCode = cc, Password = "secret1", FullName = name, Mobile = "0722" + id.Last() }));
            return cc;
        }

        /// <summary>A collection of Farm A saved through the service as Collection Entry saves it; returns its ref.</summary>
        string AddCollection(string cc, decimal amount, string by, string date = null)
        {
            // _cid "1" is the customer inserted above and _op 1 inserts. The reference the service
            // returns lets a test change this collection later.
            var r = new LT_WebService_Access().Set_Collection_Customer(new BO.Collection_BO { _ref_no = "", _date = date ?? Today, _cid = "1",
                _cm_id = "1", _amt = amount, _rmk = "", _receipt = "", _c_code = cc, _entry_by = by, _op = 1 });
            Assert.True(r._Result, r._Message);
            return r._Ref_No;
        }

        string Row(string list, int n) { return string.Join(" | ", Device.Phone.Texts(View<ListView>(list).Rows[n])); }

        [Fact]
        public void Dashboard_figure_lists_the_officers_and_sends_them_a_notification()
        {
            string cc = CompanyWithOfficers();
            AddCollection(cc, 12345, "officer1");
            SignIn("demo01", "secret1");
            Do("click btn_menu_dashboard_collection");
            // Total List : 3 counts the two officers plus the admin demo01 made by CreateCompany.
            Assert.Equal(("Today's Collection", "Total List : 3"), (View<TextView>("toolbar_title").Text, View<TextView>("tv_content_ordering_officer").Text));
            // 12345 is shown as 12,345.00; designation and location are blank because the officers
            // were inserted without them.
            Assert.Equal("Field Officer One (officer1) | Designation :  | Location :  | Mobile : 07221 | Collection : 12,345.00 | [ ] Notify", Row("lv_dashboard_user_detail", 0));
            // Row 2 is a user with no collection today, shown as 0.00.
            Assert.Contains("Collection : 0.00", Row("lv_dashboard_user_detail", 2));
            // Typing "officer" in the search view narrows the list to the two officers' rows.
            Do("type sv_dashboard_user_detail officer");
            Assert.Equal(2, View<ListView>("lv_dashboard_user_detail").Rows.Count);
            // Ticks both rows of the filtered list before typing the message.
            Do("item lv_dashboard_user_detail 0 checkbox", "item lv_dashboard_user_detail 1 checkbox",
               "type et_ordering_officer_for_notification Meeting at 5", "click btn_send_ordering_officer");
            Assert.Equal(("Send Info", "Do you want to send notification ?"), (View<TextView>("tv_h").Text, View<TextView>("tv_msg").Text));
            Do("click btn_yes");
            Assert.Equal("Notification sent to 2 officer(s).", Message());
            foreach (var officer in new[] { "officer1", "officer2" })
            {
                // Each officer signs in on a relaunched app and finds the message as the newest
                // notification.
                Restart();
                SignIn(officer, "secret1");
                Do("click btn_menu_notification");
                Assert.EndsWith("| Subject : Message from Sample Person | Meeting at 5", Row("listview_notification", 0));
            }
        }

        [Fact]
        public void Notification_needs_four_characters_and_a_ticked_officer()
        {
            CompanyWithOfficers();
            SignIn("demo01", "secret1");
            // "hi" has 2 characters, below the minimum of 4.
            Do("click btn_menu_dashboard_collection", "item lv_dashboard_user_detail 0 checkbox", "type et_ordering_officer_for_notification hi",
               "click btn_send_ordering_officer", "click btn_yes");
            Assert.Equal("Please enter notification. Length minimum 4 character.", Message());
            // Ticking row 0 a second time unticks it, so even with valid text the send is refused
            // for lack of an officer.
            Do("back", "item lv_dashboard_user_detail 0 checkbox", "type et_ordering_officer_for_notification Meeting at 5",
               "click btn_send_ordering_officer", "click btn_yes");
            Assert.Equal("Please assign offier for notification.", Message());
            // With unsent text on the screen, back asks for confirmation before leaving.
            Do("back", "back");
            Assert.Equal("Your are in transaction mode. Do you want to back ?", View<TextView>("tv_msg").Text);
        }

        [Fact]
        public void Dashboard_counts_the_collections_of_the_day_that_are_not_declined()
        {
            string cc = CompanyWithOfficers();
            AddCollection(cc, 12345, "officer1");
            // Yesterday's 700 is outside today's figure.
            AddCollection(cc, 700, "officer1", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            string declined = AddCollection(cc, 500, "officer1");
            // Status '3' is written straight into the service table; that collection's 500 must
            // then drop out, leaving only 12,345.00.
            Service(db => db.Execute("update Collection set Status = '3' where Ref = ?", declined));
            SignIn("demo01", "secret1");
            Do("click btn_menu_dashboard_collection");
            Assert.Contains("Collection : 12,345.00", Row("lv_dashboard_user_detail", 0));
        }

        [Fact]
        public void Dashboard_breakdown_lists_the_products_and_the_customers_with_their_figures()
        {
            string cc = CompanyWithOfficers();
            AddCollection(cc, 12345, "officer1");
            SignIn("demo01", "secret1");
            Do("click btn_menu_dashboard_product");
            Assert.Equal("Product Wise Order", View<TextView>("toolbar_title").Text);
            // A new company comes with a catalogue of five products.
            Assert.Equal(5, View<ListView>("lv_dts").Rows.Count);
            // No orders exist yet, so every sales quantity is 0.00.
            Assert.Equal("SN-1 | Broiler Starter | Type : Feed | Unit : Bag 50 kg | Sales Qty : 0.00 | Rate : 100.00", Row("lv_dts", 0));
            Do("back", "click btn_menu_dashboard_customer");
            Assert.Equal("Top Customers", View<TextView>("toolbar_title").Text);
            // With no sales and no target the achievement is 0 %, while the collection shows the
            // 12,345 added above.
            Assert.Equal("SN-1 | Farm A (1) | Location : North | Mobile : 0711222333 | Sales : 0.00 | Target : 0.00 | Collection : 12,345.00 | Achievement : 0 %",
                Row("lv_dts", 0));
        }

        [Fact]
        public void Product_details_compute_the_order_line_which_is_added_reopened_and_removed()
        {
            // The order is static and outlives the phone, so it is replaced before each order
            // test.
            MyStatic_Class._sales_order = new BO.Sales_BO();
            CreateCompany();
            SignIn("demo01", "secret1");
            Do("click btn_menu_sales_order");
            // Row 1 is SN-2; the list numbers rows from 1.
            Assert.Equal("SN-2 | Broiler Starter | Type : Feed | Unit : Bag 50 kg | Rate : 100.00", Row("lv_product", 1));
            Do("item lv_product 1");
            // Opening a product fills in its rate, 100, and a quantity of 1.
            Assert.Equal(("Broiler Starter", "100", "1"), (View<TextView>("tv_op_prd_name").Text, View<EditText>("et_op_rate").Text, View<EditText>("et_op_qty").Text));
            Do("type et_op_qty 3", "type et_op_dis 5", "type et_op_vat 15");
            // Worked figures: gross 3 × 100 = 300.00, discount 5% of 300 = 15.00, net 285.00, VAT
            // 15% of 285 = 42.75, total 285 + 42.75 = 327.75.
            Assert.Equal(new[] { "300.00", "15.00", "285.00", "42.75", "327.75" },
                new[] { "tv_op_gross", "tv_op_tdis", "tv_op_net", "tv_op_tvat", "tv_op_total" }.Select(id => View<TextView>(id).Text));
            Do("click btn_op_addtoList");
            Assert.IsType<OR_Sales_Order_Activity>(Top);
            Assert.Contains("toast: \"Product added succesfully.\"", Screen());
            // Opening a product that is already on the order shows the values stored with it.
            Do("item lv_product 1");
            Assert.Equal(("3", "5", "15"), (View<EditText>("et_op_qty").Text, View<EditText>("et_op_dis").Text, View<EditText>("et_op_vat").Text));
            // On a product already on the order, cancel removes it, leaving the order list empty.
            Do("click btn_op_cancel");
            Assert.IsType<OR_Sales_Order_Activity>(Top);
            Assert.Contains("toast: \"Successfully remove from your order list.\"", Screen());
            Assert.Empty(MyStatic_Class._sales_order._product_list);
        }

        [Fact]
        public void Product_details_refuse_an_empty_or_zero_quantity()
        {
            MyStatic_Class._sales_order = new BO.Sales_BO();
            CreateCompany();
            SignIn("demo01", "secret1");
            // "type et_op_qty" with no text clears the field before trying to add.
            Do("click btn_menu_sales_order", "item lv_product 0", "type et_op_qty", "click btn_op_addtoList");
            Assert.Contains("toast: \"Please enter valid sales quantity.\"", Screen());
            Do("type et_op_qty 0", "click btn_op_addtoList");
            Assert.Contains("toast: \"Please enter valid sales quantity.\"", Screen());
            // A refused quantity keeps the details screen open and adds nothing.
            Assert.IsType<OR_ProductDetails_Activity>(Top);
            Assert.Empty(MyStatic_Class._sales_order._product_list);
        }

        [Fact]
        public void Report_file_is_written_and_given_to_a_viewer()
        {
            string dir = Android.OS.Environment.ExternalStorageDirectory.Path;
            MyStatic_Class._Report_Download_Path = dir;
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4 sales report");
            // Option "1" writes a PDF file.
            var r = new ReportViewer().Show_Report(pdf, "Sales", "1");
            Assert.True(r._Result, r._Message);
            // The file is named after the report with a .PDF extension and holds exactly the given
            // bytes.
            Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(dir, "Sales.PDF")));
            var view = Apps.OutsideIntents.Last();
            Assert.Equal((Intent.ActionView, "application/pdf"), (view.Action, view.Type));
            // The viewer gets a content URI from the app's file provider rather than a raw file
            // path.
            Assert.Equal("content://com.example.salesforcetracker.provider/external_files/Sales.PDF", view.Data.ToString());

            // Option "2" writes the same bytes to a .Xls file and asks for a viewer with the Excel
            // MIME type.
            Assert.True(new ReportViewer().Show_Report(pdf, "Sales", "2")._Result);
            Assert.True(File.Exists(Path.Combine(dir, "Sales.Xls")));
            Assert.EndsWith("/Sales.Xls", Apps.OutsideIntents.Last().Data.ToString());
            Assert.Equal("application/vnd.ms-excel", Apps.OutsideIntents.Last().Type);

            // When the download folder does not exist, Show_Report returns a failed result with an
            // install hint instead of throwing. The path is restored before the asserts so that a
            // failing assert cannot leave the static path pointing at that folder.
            MyStatic_Class._Report_Download_Path = Path.Combine(dir, "missing");
            r = new ReportViewer().Show_Report(pdf, "Sales", "1");
            MyStatic_Class._Report_Download_Path = dir;
            Assert.False(r._Result);
            Assert.StartsWith("For report view please install another (WPS Office for excel and adobe reader for pdf) apps from google play store.", r._Message);
        }
    }
}

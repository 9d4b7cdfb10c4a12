/*
 * Covers the super admin's company list, search and acting as a picked company; company
 * registration and its validation order; editing a company; licence checks at sign-in; and the
 * customer view setting screen. User 10001 reaches the super admin screens, while ordinary company
 * admins come from CreateCompany. Day builds yyyy-MM-dd dates relative to today, so trial and
 * expiry dates compare as plain text.
 */
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Xunit;

namespace ERP.Tests
{
    public class CompanyTests : PhoneTest
    {
        /// <summary>
        /// For example, Day(0) is today, Day(30) is the trial end and Day(-1) is yesterday.
        /// </summary>
        static string Day(int days) { return DateTime.Today.AddDays(days).ToString("yyyy-MM-dd"); }

        [Fact]
        public void Super_admin_lists_searches_skips_and_goes_back()
        {
            CreateCompany(name: "Demo Traders");
            SignIn("10001", "admin123");
            Assert.IsType<LT_Company_Info_Activity>(Top);
            // With one company created here the count is 2, so the list holds one more company
            // besides it.
            Assert.Equal("List of Company : 2", View<TextView>("tv_list").Text);
            Assert.Equal(ViewStates.Visible, View<Button>("btn_com").Visibility);
            Do("type searchView1 demo");
            // The search text "demo" narrows the list to the one matching company.
            Assert.Equal("List of Company : 1", View<TextView>("tv_list").Text);
            // Skip leads to the main menu without picking a company.
            Do("click btn_skip");
            Assert.IsType<LT_MainMenu_Tracker_Activity>(Top);
            // Two backs return past the company list to the sign-in screen.
            Do("back", "back");
            Assert.IsType<UserLoging_Activity>(Top);
        }

        [Fact]
        public void Registration_checks_in_order_then_creates_a_company_on_trial()
        {
            SignIn("10001", "admin123");
            Do("click btn_com", "type et_cname Comp", "click btn_send");
            Assert.Equal("Please enter valid company name. Minimum lenght 4 character.", Message());
            // Each bad field is corrected in turn so that the next check in the sequence is
            // reached.
            Do("back", "type et_cname Company A", "type et_caddress House 12, Road 5", "type et_uname sample admin", "click btn_send");
            Assert.Equal("Username cannot contain blank space.", Message());
            Do("back", "type et_uname sampleadmin", "type et_password secret12", "type et_name Sample Person",
               "type et_email admin@sample.test", "type et_mobile +10000000000", "select spinner_country Kenya", "click btn_send");
            Assert.Equal("Do you want to create company profile ?", View<TextView>("tv_message").Text);
            Do("click btn_yes");
            Assert.IsType<UserLoging_Activity>(Top);
            Assert.Contains("Company has created Successfully.", StandIn.Apps.Shown);
            var company = Service(db => db.Table<WebService.Company>().Single(c => c.AdminId == "sampleadmin"));
            // Kenya is stored as "KE". A new company runs from today to 30 days ahead with 5 users
            // allowed.
            Assert.Equal(("Company A", "KE", Day(0), Day(30), 5), (company.Name, company.CountryCode, company.FirstDate, company.ExpiryDate, company.MaxUsers));
            Do("click btnNext");
            Assert.IsType<LT_MainMenu_Tracker_Activity>(Top);
        }

        [Fact]
        public void Super_admin_acts_as_the_company_picked()
        {
            string cc = CreateCompany(admin: "demo01", name: "Demo Traders");
            SignIn("10001", "admin123");
            Do("type searchView1 demo", "item listView1 0");
            Assert.IsType<LT_MainMenu_Tracker_Activity>(Top);
            var me = new DataBase().LT_User_Own_Info_Select();
            // Picking a company turns the local own-info record into that company's admin and
            // code, while _admin_uid keeps the super admin id.
            Assert.Equal(("demo01", cc, "10001"), (me._uid, me._cc, me._admin_uid));
        }

        [Fact]
        public void Company_edit_shows_the_licence_and_saves_the_change()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            Do("click btn_menu_settings", "click cv_setup", "click btn_company_setup");
            Assert.Equal(cc, View<TextView>("tv_com_code").Text);
            Assert.Equal("Demo Traders", View<EditText>("et_cname").Text);
            // The remark box is a read-only summary of the licence built from the company's dates
            // and user limit.
            Assert.Equal("First Activation Date : " + Day(0) + "\nExpiry Date : " + Day(30) + "\nMax No. of Active User : 5", View<EditText>("et_remark").Text);
            Do("type et_caddress New Road 9", "click btn_send", "click btn_yes");
            Assert.Equal("Company information updated successfully.", Message());
            // Only the typed address changed, and it reaches the stored company row.
            Assert.Equal("New Road 9", Service(db => db.Find<WebService.Company>(cc).Address));
        }

        [Fact]
        public void Sign_in_is_refused_when_the_licence_expired_or_users_exceed_it()
        {
            string cc = CreateCompany();
            // An expiry date of yesterday makes the first sign-in fail with that date in the
            // message.
            Service(db => db.Execute("update Company set ExpiryDate=? where Code=?", Day(-1), cc));
            SignIn("demo01", "secret1");
            Assert.Equal("Your licence has expired on " + Day(-1) + ". Please purchase a licence.", Message());
            // Expiry moves ten days ahead but MaxUsers becomes 0, so the user-count check is now
            // the one that refuses.
            Service(db => db.Execute("update Company set ExpiryDate=?, MaxUsers=0 where Code=?", Day(10), cc));
            // btnNext retries the sign-in with the credentials still on the screen.
            Do("back", "click btnNext");
            Assert.Equal("Active users exceed your licence limit of 0. Please purchase a licence.", Message());
            Assert.IsType<UserLoging_Activity>(Top);
        }

        [Fact]
        public void Customer_view_setup_reads_and_saves_the_company_setting()
        {
            string cc = CreateCompany();
            // .Wait() makes sure the setting is stored before sign-in; value "1" appears as the
            // closed radio button.
            new LT_WebService_Access().Set_Company_Setup(new BO.Company_Setup_BO { _c_code = cc, _user_id = "demo01", _option = "1", _value = "1" }).Wait();
            SignIn("demo01", "secret1");
            Do("click btn_menu_settings", "click cv_setup", "click btn_customer_view_setup");
            Assert.True(View<RadioButton>("radio_close").Checked);
            Do("check radio_open", "click btn_save", "click btn_yes");
            Assert.Equal("Customer view permission saved.", Message());
            // Choosing open stores "0", the same value SetCustomerView uses to show officers all
            // customers.
            Assert.Equal("0", Service(db => db.Table<WebService.CompanySetting>().Single(s => s.CompanyCode == cc).Value));
        }
    }
}

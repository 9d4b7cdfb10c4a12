/*
 * Drives the account screens with step strings and checks what each step shows. A password change
 * is refused for a short password and for a mismatched confirmation before one is accepted, and
 * afterwards only the new password signs in. The help buttons lead to the information, video,
 * agreement and welcome screens.
 */
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class AccountTests : PhoneTest
    {
        [Fact]
        public void Password_change_checks_then_only_the_new_password_signs_in()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            Do("back", "click btnpaswwordChange", "type etnewPassword abc", "click btn_pwd_change");
            // With a three-character new password and the confirmation still empty, the length
            // message is the one shown.
            Assert.Equal("Please enter minimum 6 digit password.", Message());
            Do("back", "type etnewPassword abcdef", "type etConfPassword abcdeg", "click btn_pwd_change");
            Assert.Equal("New password and confirm password are not same.", Message());
            Do("back", "type etConfPassword abcdef", "click btn_pwd_change");
            // A successful change ends on the login screen, not the main menu, and its success
            // text is checked in StandIn.Apps.Shown rather than through Message().
            Assert.IsType<UserLoging_Activity>(Top);
            Assert.Contains("Password Changed Successfully.", StandIn.Apps.Shown);
            // The old password must now be refused, which proves the change was stored and not
            // only accepted by the form.
            SignIn("demo01", "secret1");
            Assert.Equal("Invalid user name or password.", Message());
            Do("back");
            SignIn("demo01", "abcdef");
            Assert.IsType<LT_MainMenu_Tracker_Activity>(Top);
        }

        [Fact]
        public void Help_opens_the_information_screens()
        {
            // This test creates no company and signs no one in before pressing the help buttons.
            Do("click imgv_com_info", "click btn_help_company_info");
            Assert.IsType<LT_Software_Company_Info_Activity>(Top);
            Do("back", "click btn_help_video", "item listview 1");
            Assert.Contains("intent: android.intent.action.VIEW https://example.com/", Screen());
            // The agreement confirmation is tried first with the network off and gives the
            // connection message. With the network back on, the same confirmation opens the
            // company setup screen.
            Do("back", "click btn_help_agreement", "net off", "click btn_yes");
            Assert.Equal("Please check your internet connection.", Message());
            Do("back", "net on", "click btn_yes");
            Assert.IsType<LT_Company_Setup_Activity>(Top);
            // Choosing btn_ep_nothing on the welcome screen still leaves the company setup screen
            // on top.
            Do("back", "back", "click btn_help_welcome", "click btn_ep_nothing");
            Assert.IsType<LT_Company_Setup_Activity>(Top);
        }
    }
}

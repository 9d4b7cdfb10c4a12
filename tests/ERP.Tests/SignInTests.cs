/*
 * Covers the login screen. It checks the order of the field and network checks, a successful
 * company sign-in stored in the local DataBase, and a refused one that stores nothing. It also
 * covers what a restart fills back in, the location tracking switch, and the forgot-password,
 * rating and show-password buttons. Messages are read from the newest dialog, and "back" closes
 * that dialog before the next step.
 */
using System.Linq;
using Android.Text;
using Android.Widget;
using StandIn;
using Xunit;

namespace ERP.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void App_opens_on_the_login_screen()
        {
            // No sign-in is needed: a freshly started app is already on the login screen.
            Assert.IsType<UserLoging_Activity>(Top);
            Assert.Contains("btnNext Button \"Next\"", Screen());
        }

        [Fact]
        public void Sign_in_checks_user_name_then_password_then_network()
        {
            // The checks run in order (user name, then password, then network), each stopping at
            // the first failure.
            Do("click btnNext");
            Assert.Equal("Please enter user name.", Message());
            Do("back", "type etuserName demo01", "click btnNext");
            Assert.Equal("Please enter password.", Message());
            // The network is checked only once both fields are filled, so "net off" matters only
            // at this step.
            Do("back", "type etpassword secret1", "net off", "click btnNext");
            Assert.Equal("No internet connection found.", Message());
        }

        [Fact]
        public void Company_user_signs_in_to_the_main_menu_and_is_stored()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            Assert.IsType<LT_MainMenu_Tracker_Activity>(Top);
            var me = new DataBase().LT_User_Own_Info_Select();
            // The stored own-info row carries the user id, the company code from the service and
            // the password typed.
            Assert.Equal(("demo01", cc, "secret1"), (me._uid, me._cc, me._pwd));
        }

        [Fact]
        public void Wrong_password_shows_the_service_message_and_stays()
        {
            CreateCompany();
            SignIn("demo01", "wrong12");
            Assert.IsType<UserLoging_Activity>(Top);
            Assert.Equal("Invalid user name or password.", Message());
            Assert.Empty(new DataBase().LT_User_Access_BO_Select());
            // A refused sign-in leaves the own-info row without a user id.
            Assert.Null(new DataBase().LT_User_Own_Info_Select()._uid);
        }

        [Fact]
        public void Restart_fills_the_stored_user_and_back_closes_the_app()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            Restart();
            // The relaunch fills both fields from the stored user, so the user does not retype
            // them.
            Assert.Equal("demo01", View<EditText>("etuserName").Text);
            Assert.Equal("secret1", View<EditText>("etpassword").Text);
            Do("back");
            // Back on the login screen closes the app.
            Assert.True(Apps.Closed);
        }

        [Fact]
        public void Tracking_switch_turns_off_and_on_and_off_shows_at_next_start()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            // Back from the main menu returns to the login screen, where the tracking switch is.
            Do("back");
            Screen();
            Do("click imgv_onoff");
            Assert.Contains("toast: \"You have turned OFF your location service.\"", Screen());
            Assert.Equal("@drawable/off", View<ImageView>("imgv_onoff").Image);
            Do("click imgv_onoff");
            Assert.Contains("toast: \"You have turned ON your location service.\"", Screen());
            Assert.Equal("@drawable/on", View<ImageView>("imgv_onoff").Image);
            // The third click leaves tracking off; the next start warns about it in a toast.
            Do("click imgv_onoff");
            Restart();
            Assert.Contains("toast: \"Your location is OFF Line mode. Please turn ON it from login screen ON/OFF button\"", Screen());
        }

        [Fact]
        public void Forgot_password_rating_and_eye_button()
        {
            Do("click btnforgotpassword");
            Assert.Equal("Please contact with your company administrator.", Message());
            Do("back", "click imgv_rating");
            // The rating button sends a VIEW intent for the app's store link.
            Assert.Contains("intent: android.intent.action.VIEW " + MyStatic_Class._Apps_Link, Screen());
            Do("type etpassword secret1", "click imgbuttoneye");
            // The eye button shows the password in plain text; a second click hides it again as
            // seven asterisks, one per character of secret1.
            Assert.Contains("etpassword EditText \"secret1\"\n", Screen());
            Do("click imgbuttoneye");
            Assert.Contains("etpassword EditText \"*******\" [password]", Screen());
        }
    }
}

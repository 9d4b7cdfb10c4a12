/*
 * Drives the app's user screens end to end through scripted taps and typing, checking both what
 * the screens show and what the service database stores. Each test creates a company, often seeds
 * officers straight into the database with AddOfficer, then signs in and walks officer setup,
 * editing, permissions, profile, calling, attendance, compatibility or location history.
 * Assertions read views on the top screen, the last message shown, list rows gathered by Rows, or
 * rows fetched through Service. Tests that switch users call Restart between the two sign-ins.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.Widget;
using StandIn;
using WebService;
using Xunit;

namespace ERP.Tests
{
    public class UserTests : PhoneTest
    {
        /// <summary>An officer of the company, as officer setup would have stored him.</summary>
        void AddOfficer(string cc, string id, string name, string dept, string loc, string mobile, string status = "A")
        {
            Service(db => db.Insert(new User { Id = id, CompanyCode = cc, Password = "secret1", FullName = name, Mobile = mobile,
                Department = dept, Location = loc, Designation = "1", Status = status, JoiningDate = "2024-05-01" }));
        }

        /// <summary>
        /// Company code of the signed-in user as kept in the phone's local database, read afresh on
        /// each access.
        /// </summary>
        string Cc => new DataBase().LT_User_Own_Info_Select()._cc;

        /// <summary>
        /// Path from the main menu into officer setup; callers must already be signed in as the
        /// admin.
        /// </summary>
        void OpenOfficerSetup() { Do("click btn_menu_settings", "click cv_setup", "click btn_officer_setup"); }

        void FillOfficer(string id)
        {
            // Fills every field of a new officer; the spinner names chosen here are stored as
            // codes, which the first test checks as department 2, location 5 and designation 2.
            Do("type et_user_name " + id, "type et_password secret1", "type et_f_name first officer", "type et_mobile 0700000000",
               "type et_email officer@sample.test", "click et_doj", "date 2024-05-01", "select spinner_department Marketing",
               "select spinner_location West Zone", "select spinner_designation Area Manager");
        }

        [Fact]
        public void Officer_setup_checks_then_saves_an_officer_with_photo_who_signs_in()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            OpenOfficerSetup();
            // A user name with a space is rejected before any save confirmation appears.
            Do("click btn_new", "type et_user_name officer 01", "click btn_send");
            Assert.Equal("Username cannot contain blank space.", Message());
            // back dismisses the message so the same form can be filled again; FillOfficer then
            // overwrites the bad user name.
            Do("back");
            FillOfficer("officer01");
            // photo supplies a camera picture for btn_camera to take, so the officer is saved with
            // an image.
            Do("photo", "click btn_camera", "click btn_send");
            Assert.Equal("Do you want to save ?", View<TextView>("tv_save_info").Text);
            Do("click btn_save");
            Assert.Equal("Information Saved Successfully.", Message());
            var u = Service(db => db.Find<User>("officer01"));
            // The lower-case full name typed comes back in title case, and the spinner picks are
            // stored as codes: Marketing as 2, West Zone as 5, Area Manager as 2.
            Assert.Equal((cc, "First Officer", "2", "5", "2", "2024-05-01"), (u.CompanyCode, u.FullName, u.Department, u.Location, u.Designation, u.JoiningDate));
            string url = new MyCommon_BLL().Get_User_Image_URL_UserId("officer01", cc);
            // The photo upload can finish after the save message, so the image URL is polled until
            // it answers with success.
            using (var http = new HttpClient())
                Assert.True(Eventually(() => http.GetAsync(url).Result.IsSuccessStatusCode));
            Do("back", "back");
            Assert.IsType<LT_User_Setup_Activity>(Top);
            Restart();
            // The new officer signs in with the password typed in setup and lands on the main
            // tracker menu.
            SignIn("officer01", "secret1");
            Assert.IsType<LT_MainMenu_Tracker_Activity>(Top);
        }

        [Fact]
        public void Officer_setup_refuses_a_taken_user_name_and_seats_past_the_licence()
        {
            string cc = CreateCompany();
            // Seeds officer02 to officer04 as active; for i = 2 the mobile is 070000002.
            for (int i = 2; i <= 4; i++) AddOfficer(cc, "officer0" + i, "Officer " + i, "1", "1", "07000000" + i);
            // A fifth, inactive officer, used later to show that reactivating also counts against
            // the licence.
            AddOfficer(cc, "officer05", "Officer Five", "1", "1", "0700000005", "I");
            SignIn("demo01", "secret1");
            OpenOfficerSetup();
            Do("click btn_new");
            FillOfficer("officer02");
            // officer02 was seeded above, so this save is refused with the duplicate-name message.
            Do("click btn_send", "click btn_save");
            Assert.Equal("User name officer02 already exists.", Message());
            Do("back");
            FillOfficer("officer01");
            // Saving officer01 brings the active users to five: the admin, officer02 to officer04
            // and officer01.
            Do("click btn_send", "click btn_save");
            Assert.Equal("Information Saved Successfully.", Message());
            Do("back", "click btn_new");
            // A sixth active user would pass the licence limit, so officer06 is refused.
            FillOfficer("officer06");
            Do("click btn_send", "click btn_save");
            Assert.Equal("Your licence allows 5 active users. Please purchase a licence for more users.", Message());
            // Reopens the inactive officer found by searching five and tries to set it Active,
            // which would also make six active users.
            Do("back", "click btn_undo", "click btn_edit", "type SearchView_Main five", "item ListView_Main 0", "select spinner_status Active", "click btn_send", "click btn_save");
            Assert.Equal("Your licence allows 5 active users. Please purchase a licence for more users.", Message());
            // Neither refusal wrote anything: officer06 is absent and officer05 is still inactive.
            Assert.Null(Service(db => db.Find<User>("officer06")));
            Assert.Equal("I", Service(db => db.Find<User>("officer05").Status));
        }

        [Fact]
        public void Edit_officer_finds_fills_and_saves_a_changed_mobile()
        {
            string cc = CreateCompany();
            AddOfficer(cc, "officer01", "First Officer", "2", "5", "0700000000");
            SignIn("demo01", "secret1");
            OpenOfficerSetup();
            Do("click btn_edit");
            Assert.Equal("OFFICER INFORMATION", View<TextView>("tv_my_title").Text);
            // Before filtering, the list counts both the admin and the seeded officer; once a
            // search narrows it, the label reads Total Users instead.
            Assert.Equal("Total officers : 2", View<TextView>("tv_company").Text);
            Do("type SearchView_Main first");
            Assert.Equal("Total Users : 1", View<TextView>("tv_company").Text);
            Do("item ListView_Main 0");
            Assert.IsType<LT_User_Setup_Activity>(Top);
            // When editing, the user name is shown but locked, and the stored password is loaded
            // into the form.
            Assert.Equal(("officer01", false, "secret1"), (View<EditText>("et_user_name").Text, View<EditText>("et_user_name").Enabled, View<EditText>("et_password").Text));
            Assert.Contains("spinner_location Spinner \"West Zone\"", Screen());
            // A changed mobile is typed together with an incomplete email, which must block the
            // save.
            Do("type et_mobile 0711111111", "type et_email officer@", "click btn_send");
            Assert.Equal("Please enter valid email address.", Message());
            Do("back", "type et_email officer@sample.test", "click btn_send", "click btn_save");
            Assert.Equal("Information Saved Successfully.", Message());
            var u = Service(db => db.Find<User>("officer01"));
            // Mobile and email are changed while the location code 5 set at seeding is kept.
            Assert.Equal(("0711111111", "officer@sample.test", "5"), (u.Mobile, u.Email, u.Location));
        }

        [Fact]
        public void Permission_menu_opens_each_permission_screen_for_the_chosen_user()
        {
            string cc = CreateCompany();
            AddOfficer(cc, "officer01", "First Officer", "2", "5", "0700000000");
            SignIn("demo01", "secret1");
            Do("click btn_menu_settings", "click cv_permission");
            // Each permission button leads through the same user picker to its own screen, which
            // is checked by the type of the top activity.
            foreach (var (button, screen) in new[] { ("btn_permission_department", typeof(LT_Permission_Department_Activity)),
                ("btn_permission_location", typeof(LT_Permission_Location_Activity)), ("btn_permission_user", typeof(LT_Permission_User_Activity)) })
            {
                Do("click " + button);
                Assert.Equal("USER PERMISSION SELECT", View<TextView>("tv_my_title").Text);
                Do("type SearchView_Main officer01", "item ListView_Main 0");
                Assert.IsType(screen, Top);
                // The seeded officer's codes are shown as names: designation 1 as Sales Officer,
                // department 2 as Marketing, location 5 as West Zone.
                Assert.Equal(("Name : First Officer | officer01", "Designation : Sales Officer", "Department : Marketing", "Location : West Zone"),
                    (View<TextView>("tv_p_user_name").Text, View<TextView>("tv_p_designation").Text, View<TextView>("tv_p_department").Text, View<TextView>("tv_p_location").Text));
                // Two backs return to the permission menu so the next button can be clicked.
                Do("back", "back");
            }
        }

        [Fact]
        public void Grants_are_kept_and_decide_whom_the_officer_sees_in_call_officer()
        {
            string cc = CreateCompany();
            AddOfficer(cc, "officer01", "First Officer", "2", "5", "0700000000");
            AddOfficer(cc, "officer02", "Rahim Uddin", "1", "2", "0722222222");
            AddOfficer(cc, "officer03", "Karim Ali", "3", "6", "0733333333");
            SignIn("demo01", "secret1");
            Do("click btn_menu_settings", "click cv_permission", "click btn_permission_department", "type SearchView_Main officer01", "item ListView_Main 0");
            // Column 1 of each row holds the department name, listed in this order.
            Assert.Equal(new[] { "Sales", "Marketing", "Administration" }, Rows("lv_permission").Select(r => r[1]));
            // Ticks the first department and saves; the message counts the granted departments.
            Do("item lv_permission 0 checkbox", "click btn_save");
            Assert.Equal("First Officer now has access to 1 department(s).", Message());
            Do("back", "back", "item ListView_Main 0");
            // Reopening the same officer shows the saved tick as [x] in column 2, so the grant was
            // stored and reloaded.
            Assert.Equal(new[] { "[x]", "[ ]", "[ ]" }, Rows("lv_permission").Select(r => r[2].Trim()));
            // Grants the first user in the user-permission list the same way.
            Do("back", "back", "click btn_permission_user", "type SearchView_Main officer01", "item ListView_Main 0", "item lv_permission 0 checkbox", "click btn_save");
            Assert.Equal("First Officer now has access to 1 user(s).", Message());
            Restart();
            SignIn("officer01", "secret1");
            Do("click btn_menu_call_officer");
            // With both grants in place the officer sees exactly these two colleagues, without the
            // admin or the officer, in this order.
            Assert.Equal(new[] { "Karim Ali", "Rahim Uddin" }, Rows("listView1").Select(r => r[0]));
        }

        [Fact]
        public void Only_an_admin_saves_grants()
        {
            string cc = CreateCompany();
            AddOfficer(cc, "officer01", "First Officer", "2", "5", "0700000000");
            SignIn("officer01", "secret1");
            // An officer without admin rights goes through the location permission screen and
            // tries to save a grant.
            Do("click btn_menu_settings", "click cv_permission", "click btn_permission_location", "item ListView_Main 0", "item lv_permission 0 checkbox", "click btn_save");
            Assert.Equal("Only an administrator of the company can give permissions.", Message());
            // The refusal leaves the Grant table empty.
            Assert.Equal(0, Service(db => db.Table<Grant>().Count()));
        }

        [Fact]
        public void Own_profile_loads_saves_the_name_and_needs_a_mobile()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            Do("click btn_menu_profile");
            // Values loaded for the admin that CreateCompany set up.
            Assert.Equal(("demo01", "Sample Person", "+10000000000"), (View<TextView>("tv_ep_user_id").Text, View<EditText>("et_ep_fname").Text, View<EditText>("et_ep_mobile").Text));
            // Changes the name and takes a new photo before saving.
            Do("type et_ep_fname john smith", "photo", "click btn_ep_camera", "click btn_ep_save");
            Assert.Equal("Do you want to save ?", View<TextView>("tv_ssl_msg").Text);
            Do("click btn_ep_ok");
            Assert.Equal("Information Saved Successfully.", Message());
            // The lower-case name typed is stored in title case.
            Assert.Equal("John Smith", Service(db => db.Find<User>("demo01").FullName));
            // The image file is named by the company code, an underscore and the user id; it is
            // polled because the upload can finish after the message.
            Assert.True(Eventually(() => File.Exists(Path.Combine(phone.DataDir, "service", "images", "user_image", cc + "_demo01.jpg"))));
            Screen();
            // Points the upload at a local address on port 1 so the next photo upload is expected
            // to fail.
            MyStatic_Class._UserImage_FTP = "ftp://127.0.0.1:1/";
            Do("back", "photo", "click btn_ep_camera", "click btn_ep_save", "click btn_ep_ok");
            // The failed upload is reported by a toast, waited for because the upload runs after
            // the save.
            Assert.True(Eventually(() => Screen().Contains("toast: ")), "the failed upload is told");
            // A mobile of spaces only counts as missing.
            Do("back", "type et_ep_mobile  ", "click btn_ep_save");
            Assert.Equal("Please enter your mobile number.", Message());
        }

        [Fact]
        public void Call_officer_filters_and_dials_only_on_yes()
        {
            string cc = CreateCompany();
            AddOfficer(cc, "officer02", "Rahim Uddin", "1", "2", "0722222222");
            AddOfficer(cc, "officer03", "Karim Ali", "3", "6", "0733333333");
            SignIn("demo01", "secret1");
            Do("click btn_menu_call_officer");
            Assert.Equal("USER INFORMATION", View<TextView>("title_text").Text);
            // Three rows are listed for the admin though only two officers were seeded.
            Assert.Equal(3, Rows("listView1").Count);
            // The search ra leaves one seeded officer as item 0, and tapping it asks for
            // confirmation before dialling.
            Do("type searchView1 ra", "item listView1 0");
            Assert.Equal("Do you want to call ?", View<TextView>("tv_message").Text);
            Do("click btn_no");
            // Answering no records no intent.
            Assert.DoesNotContain("intent:", Screen());
            Do("type searchView1 ka", "item listView1 0", "click btn_yes");
            // Yes starts a dial intent with the mobile of the officer found by ka.
            Assert.Contains("intent: android.intent.action.DIAL tel:0733333333", Screen());
        }

        [Fact]
        public void Attendance_shows_the_fix_sends_in_then_out_and_needs_gps()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            Do("gps 23.5 90.25", "click btn_menu_attendance");
            // The screen shows the current GPS latitude and longitude first.
            Assert.StartsWith("Latitude : 23.5\nLongitude : 90.25\n", View<TextView>("tv_text").Text);
            Do("click btn_save");
            // The first save of the day is recorded as IN.
            Assert.StartsWith("Attendance IN saved at ", Message());
            Do("back", "gps 23.6 90.3", "click btn_save");
            // The second save, from a new position, is recorded as OUT.
            Assert.StartsWith("Attendance OUT saved at ", Message());
            var a = Service(db => db.Table<Attendance>().Single(x => x.UserId == "demo01"));
            // One row per user for today holds both positions: 23.5 from the IN and 23.6 from the
            // OUT.
            Assert.Equal((DateTime.Today.ToString("yyyy-MM-dd"), "23.5", "23.6"), (a.Date, a.InLat, a.OutLat));
            Do("back", "gps off", "click btn_save");
            // With GPS off the save is refused.
            Assert.Equal("Please turn on your location service.", Message());
        }

        [Fact]
        public void Compatibility_check_from_help_needs_gps()
        {
            // Runs without creating a company or signing in; help is reached from the first
            // screen.
            Do("gps 23.5 90.25", "click imgv_com_info", "click btn_help_compatibility");
            Assert.Equal("Your mobile is fully compatible.", Message());
            // The edit button on the same screen also checks for location service.
            Do("back", "gps off", "click btn_py_edit");
            Assert.Equal("Please turn on your location service.", Message());
        }

        [Fact]
        public void Location_history_draws_todays_points_in_order_and_toggles_the_map_type()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            // Signing in starts storing location points; waiting for the first one keeps it from
            // landing after the delete below.
            Assert.True(Eventually(() => Service(db => db.Table<LocationPoint>().Count()) > 0));
            string today = DateTime.Today.ToString("yyyy-MM-dd"), yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // Clears every point so only the four inserted below are on record.
            Service(db => db.Execute("delete from LocationPoint"));
            // Points are inserted out of time order, with one from yesterday and one with an empty
            // remark, to test sorting, the day filter and the fallback address.
            foreach (var (time, lat, remark) in new[] { (today + " 10:00:00", "23.3", "Market"), (today + " 08:00:00", "23.1", "Home"),
                (yesterday + " 09:00:00", "22.0", "Old"), (today + " 09:00:00", "23.2", "") })
                Service(db => db.Insert(new LocationPoint { UserId = "demo01", CompanyCode = cc, Lat = lat, Lng = "90.4", DeviceTime = time, Remark = remark,
                    Area = "Mirpur", District = "Dhaka", DataMode = "1" }));
            Do("click btn_menu_location_history");
            var map = phone.Map;
            // Only today's three points appear, sorted by time in 12-hour form; the empty remark
            // is replaced by Area, District.
            Assert.Equal(new[] { "08:00:00 AM, Address : Home", "09:00:00 AM, Address : Mirpur, Dhaka", "10:00:00 AM, Address : Market" }, map.Markers.Select(m => m.Title));
            // The first point gets the blue pin, the last the red one and those between the green
            // one.
            Assert.Equal(new[] { "map_blue_pin", "map_green_pin", "map_red_pin" }, map.Markers.Select(m => m.Icon));
            // One polyline joins the points in time order.
            Assert.Equal(new[] { 23.1, 23.2, 23.3 }, map.Polylines.Single().Points.Select(p => p.Latitude));
            // The camera rests on the latest point.
            Assert.Equal(23.3, map.CameraTarget.Latitude);
            Do("click btn_change_view1");
            // Switching the map type keeps all three markers.
            Assert.Equal(Android.Gms.Maps.GoogleMap.MapTypeHybrid, phone.Map.MapType);
            Assert.Equal(3, phone.Map.Markers.Count);
        }

        [Fact]
        public void Location_history_of_a_day_without_points_says_so_on_the_default_centre()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            Assert.True(Eventually(() => Service(db => db.Table<LocationPoint>().Count()) > 0));
            // Moving every stored point to yesterday leaves today with none.
            Service(db => db.Execute("update LocationPoint set DeviceTime = ?", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 09:00:00"));
            Do("click btn_menu_location_history");
            Assert.Equal("No Record Found.", Message());
            Assert.Empty(phone.Map.Markers);
            // With no points the camera goes to this fixed default centre.
            Assert.Equal((23.861302, 90.398984), (phone.Map.CameraTarget.Latitude, phone.Map.CameraTarget.Longitude));
        }

        /// <summary>The texts of each row of a list on the screen.</summary>
        System.Collections.Generic.List<string[]> Rows(string list)
        {
            var lv = View<ListView>(list);
            var rows = new System.Collections.Generic.List<string[]>();
            // Builds each row through the adapter with no view to reuse and collects its texts in
            // order; an empty adapter gives an empty list.
            for (int i = 0; i < lv.Adapter.Count; i++)
            {
                var row = lv.Adapter.GetView(i, null, lv);
                rows.Add(Device.Phone.Texts(row).ToArray());
            }
            return rows;
        }
    }
}

/*
 * Exercises customer visits and small holder farmer visits, both from the visit screens and
 * straight through the web service layer. CompanyWithCustomers sets up a company with one sales
 * location and two customers, and HeldVisit and HeldShfVisit place a visit with a photo for the
 * first customer before a screen test opens it. Screen tests check what the form shows and resets
 * to, then read the stored Visit or ShfVisit row and look for the photo file, which is named by
 * the visit ref. The last test calls the web service directly to check that visits are changed
 * only by their sender and listed per company.
 */
using System;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using Xunit;

namespace ERP.Tests
{
    public class VisitTests : PhoneTest
    {
        /// <summary>
        /// Recomputed on each read; it is the date the search screens open on and the visit date
        /// the helpers send.
        /// </summary>
        static string Today { get { return DateTime.Today.ToString("yyyy-MM-dd"); } }

        /// <summary>
        /// Bytes sent as the photo of held visits; the tests check only that a file is written and
        /// removed.
        /// </summary>
        static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };

        /// <summary>
        /// Where a visit photo of the given kind is stored, named by the ref, for example
        /// visit_image/CV-1.jpg under service/images.
        /// </summary>
        string Photo(string kind, string refNo) { return Path.Combine(phone.DataDir, "service", "images", kind, refNo + ".jpg"); }

        /// <summary>A company with sales location North and customers Farm A (id 1) and Farm B (id 2), as the customer entry saves them.</summary>
        string CompanyWithCustomers()
        {
            string cc = CreateCompany();
            var ws = new LT_WebService_Access();
            // An empty code with _op 1 creates the location; its name North later appears in
            // customer list rows.
            Assert.True(ws.Set_Sales_Location(new BO.Master_BO { _Code = "", _Name = "North", _Status_Desc = "A", _entry_by = "demo01", _c_code = cc, _op = 1 })._Result);
            // Both customers share an address and a stored point of 1.2921, 36.8219; their
            // distinct mobiles let the tests search by number.
            foreach (var (name, mobile) in new[] { ("Farm A", "0711000001"), ("Farm B", "0733000003") })
                Assert.True(ws.Set_LT_Customer_Ins_Upd_Del(new BO.LT_Customer_BO { _cid = "", _cc = cc, _cnm = name, _cmo = mobile, _cad = "Village Road 4", _lat = "1.2921", _lng = "36.8219",
                    _uid = "demo01", _lid = "1", _oid = "demo01", _ctype = "1", _st = "A", _fid = "1", _tid = "1", _op = "1" }).Result._Result);
            return cc;
        }

        /// <summary>A visit of Farm A with a photo, as the visit screen sends it; returns its ref.</summary>
        static string HeldVisit(string cc, string user = "demo01")
        {
            // Sent with an empty ref and op 1 as a new visit of customer 1; the first such visit
            // comes back as CV-1.
            var r = new LT_WebService_Access().Set_LT_Customer_Visit_Ins_Upd_Del(new BO.LT_Visit_BO
            {
                _ref = "", _desc = "Routine flock check", _fed = "Birds healthy", _fol = "0", _fdt = Today, _cid = "1", _uid = user, _cc = cc, _op = "1",
                _add = "Farm gate, Latitude : 1.3, Longitude : 36.83", _lat = "1.3", _lng = "36.83", _dist = "1.26",
                _flock_age = "12", _mortality = "3", _mortality_current = "1", _weight = "1.5", _bid = "3", _ftid = "2", _flid = "2", _img_byte = Jpeg,
            }).Result;
            // The service message is shown if the send fails.
            Assert.True(r._Result, r._Message);
            return r._Ref_No;
        }

        /// <summary>
        /// An SHF visit of customer 1 with a photo, sent through the web service as a new record;
        /// returns its ref.
        /// </summary>
        static string HeldShfVisit(string cc, string user = "demo01")
        {
            var r = new LT_WebService_Access().Set_LT_Customer_Visit_SHF_Ins_Upd_Del(new BO.LT_SHF_Visit_BO
            {
                _ref = "", _cid = "1", _uid = user, _cc = cc, _op = "1", _add = "Farm gate", _lat = "1.3", _lng = "36.83", _dist = "1.26",
                _house_size = "20", _layer = "150", _egg_coll_day = "120", _egg_price = "12", _img_byte = Jpeg,
            }).Result;
            Assert.True(r._Result, r._Message);
            return r._Ref_No;
        }

        /// <summary>The company admin signs in and opens a main-menu entry.</summary>
        void Open(string menuButton)
        {
            SignIn("demo01", "secret1");
            Do("click " + menuButton);
        }

        [Fact]
        public void D6_a_visit_to_a_picked_customer_is_sent_with_its_photo_and_the_form_resets()
        {
            CompanyWithCustomers();
            Open("btn_menu_customer_visit");
            Do("click button_add");
            // Both customers of the company are listed before any search.
            Assert.Equal("Total Customer : 2", View<TextView>("tv_total").Text);
            // Search 2 leaves one row: only Farm B has id 2, and no name, mobile or address of the
            // two contains a 2.
            Do("type sv_customer 2");
            Assert.Equal("Total Customer : 1", View<TextView>("tv_total").Text);
            // The number search 0733 matches only Farm B's mobile.
            Do("type sv_customer 0733");
            Assert.Equal("Total Customer : 1", View<TextView>("tv_total").Text);
            // Picks the remaining row, then takes the GPS reading into the form.
            Do("item lv_customer 0", "gps 1.3 36.83", "click button_loc");
            Assert.Contains("0: Customer : Farm B | 2 | Address : Village Road 4 | Location : North", Screen());
            // Distance 1.26 is worked from the customer's stored point 1.2921, 36.8219 to the
            // reading 1.3, 36.83.
            Assert.Equal(("1.3", "36.83", "1.26"), (View<EditText>("edittext_latitude").Text, View<EditText>("edittext_longitude").Text, View<EditText>("editText_distance").Text));
            Do("type editText_desc Routine flock check", "type edittext_feedback Birds healthy", "type edittext_flock_age 12", "type edittext_mortality 3",
               "type edittext_mortality_current 1", "type edittext_weight 1.5", "select spinner_breed_category Layer", "select spinner_breed Lohmann Brown",
               "select spinner_feed_type Grower", "select spinner_flock_size 500 - 1000", "select spinner_follow_up Yes", "click textview_date_followup",
               "date 2099-01-01", "photo", "click button_photo", "click button_send");
            Assert.Equal("Do you want to send visit ?", View<TextView>("textView_content").Text);
            Do("click button_yes");
            // The first visit of the company gets ref CV-1.
            Assert.Equal("Visit saved. Ref No. CV-1", Message());
            Do("back");
            // A successful send clears the form: no ref, empty purpose, distance back to 0.0 and
            // no picked customer.
            Assert.Equal(("", "", "0.0", 0), (View<TextView>("textview_ref").Text, View<EditText>("editText_desc").Text, View<EditText>("editText_distance").Text, View<ListView>("listview").Adapter.Count));
            var v = Service(db => db.Table<WebService.Visit>().Single());
            // Follow-up Yes is stored as 1 along with the picked date.
            Assert.Equal(("CV-1", "2", "Routine flock check", "1.3", "36.83", "1.26", "1", "2099-01-01"), (v.Ref, v.CustomerId, v.Purpose, v.Lat, v.Lng, v.Distance, v.FollowUp, v.FollowUpDate));
            // Spinner picks are stored as codes: Layer 2, Lohmann Brown 4, Grower 2 and the 500 -
            // 1000 flock size 2.
            Assert.Equal(("12", "3", "1", "1.5", "2", "4", "2", "2"), (v.FlockAge, v.Mortality, v.MortalityCurrent, v.Weight, v.BreedType, v.Breed, v.FeedType, v.FlockSize));
            // The photo is written under the new ref.
            Assert.True(File.Exists(Photo("visit_image", "CV-1")));
        }

        [Fact]
        public void D7_a_visit_found_by_the_search_is_corrected_then_deleted()
        {
            string refNo = HeldVisit(CompanyWithCustomers());
            Open("btn_menu_customer_visit");
            Do("click button_edit");
            // The search range opens on today, so the visit held today is listed.
            Assert.Equal((Today, Today), (View<TextView>("tv_fr_date").Text, View<TextView>("tv_to_date").Text));
            Assert.Contains("0: CV-1 | 1 | Customer : Farm A | Address : Village Road 4 | Date : " + Today, Screen());
            Do("item lv_visit 0");
            var screen = Screen();
            // Picking the row loads the visit's ref and customer into the form.
            Assert.Contains("textview_ref TextView \"CV-1\"", screen);
            Assert.Contains("0: Customer : Farm A | 1", screen);
            // The breed type comes back from the breed the visit was sent with.
            Assert.Contains("spinner_breed_category Spinner \"Layer\"", screen);
            Assert.Contains("spinner_breed Spinner \"Hy-Line Brown\"", screen);
            // The held photo is shown.
            Assert.Equal(ViewStates.Visible, View<ImageView>("imageView").Visibility);
            Do("type editText_desc Second flock check", "click button_send", "click button_yes");
            Assert.Equal("Visit updated.", Message());
            Assert.Equal("Second flock check", Service(db => db.Table<WebService.Visit>().Single().Purpose));
            // Updating without a new photo keeps the stored one.
            Assert.True(File.Exists(Photo("visit_image", refNo)));
            Do("back", "click button_edit", "item lv_visit 0", "click button_delete");
            Assert.Equal("Do you want to delete visit ?", View<TextView>("textView_content").Text);
            Do("click button_yes");
            Assert.Equal("Visit deleted.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.Visit>().Count()));
            // Deleting the visit also removes its photo file.
            Assert.False(File.Exists(Photo("visit_image", refNo)));
        }

        [Fact]
        public void D8_the_detail_icon_of_a_listed_visit_shows_it_read_only()
        {
            HeldVisit(CompanyWithCustomers());
            Open("btn_menu_customer_visit");
            // Tapping img_detail in row 0, not the row itself, opens the visit screen.
            Do("click button_edit", "item lv_visit 0 img_detail");
            Assert.IsType<LT_Customer_Visit_Activity>(Top);
            Assert.Equal(("CV-1", "Routine flock check", "Birds healthy"), (View<TextView>("textview_ref").Text, View<EditText>("editText_desc").Text, View<EditText>("edittext_feedback").Text));
            // Read-only mode hides the follow-up date and every action button.
            Assert.Equal(ViewStates.Gone, View<TextView>("textview_date_followup").Visibility);
            Assert.All(new[] { "button_edit", "button_send", "button_delete", "button_undo" }, id => Assert.Equal(ViewStates.Gone, View<Button>(id).Visibility));
        }

        [Fact]
        public void D9_a_small_holder_farmer_visit_is_sent_and_the_form_resets()
        {
            CompanyWithCustomers();
            Open("btn_menu_shf_visit");
            Do("click btn_add", "item lv_customer 0", "gps 1.3 36.83", "click btn_location");
            // The same 1.26 as the customer visit, from the same reading to customer 1's point.
            Assert.Equal("1.26", View<EditText>("et_distance").Text);
            Do("type et_house_size 20", "type et_layer 150", "type et_egg_coll_day 120", "type et_egg_price 12", "type et_chk_price 450", "click action_button_send");
            Assert.Equal("Do you want to send visit ?", View<TextView>("tv_msg").Text);
            Do("click dlg_yes_button");
            // SHF visits have their own SV numbering, so the first one is SV-1.
            Assert.Equal("Visit saved. Ref No. SV-1", Message());
            Do("back");
            // After sending, distance goes back to 0.0, house size is cleared and the attendee
            // list is empty.
            Assert.Equal(("0.0", "", 0), (View<EditText>("et_distance").Text, View<EditText>("et_house_size").Text, View<ListView>("lv_attendee").Adapter.Count));
            var v = Service(db => db.Table<WebService.ShfVisit>().Single());
            // Each typed number is stored as text, including the 450 typed into et_chk_price.
            Assert.Equal(("1", "1.3", "36.83", "1.26", "20", "150", "120", "12", "450"), (v.CustomerId, v.Lat, v.Lng, v.Distance, v.HouseSize, v.Layer, v.EggCollDay, v.EggPrice, v.ChkPrice));
            // Moves every customer so the next reading falls almost on top of customer 1.
            Service(db => db.Execute("update Customer set Lat = '49.6503', Lng = '-3.5545'"));
            // Repeats the location step under InGerman; the reading differs from the customer
            // point by 0.000001 in longitude.
            InGerman(() => Do("click btn_add", "item lv_customer 0", "gps 49.6503 -3.554499", "click btn_location"));
            // Latitude keeps its dot and the tiny gap shows as a distance of 0.
            Assert.Equal(("49.6503", "0"), (View<EditText>("et_lat").Text, View<EditText>("et_distance").Text));
        }

        [Fact]
        public void D10_an_shf_visit_found_by_the_search_is_corrected_then_deleted()
        {
            string refNo = HeldShfVisit(CompanyWithCustomers());
            Open("btn_menu_shf_visit");
            Do("click action_button_edit");
            // The held SHF visit is listed with its customer, address and the location name North.
            Assert.Contains("0: SN-1 | Customer : Farm A | 1 | Address : Farm gate | Location : North", Screen());
            Do("item lv_visit 0");
            // Picking the row loads its ref into et_task_id and the sent numbers into their
            // fields.
            Assert.Equal(("SV-1", "120", "20"), (View<TextView>("et_task_id").Text, View<EditText>("et_egg_coll_day").Text, View<EditText>("et_house_size").Text));
            Assert.Equal(ViewStates.Visible, View<ImageView>("img_customer").Visibility);
            // Only egg collection changes; the update keeps the stored photo.
            Do("type et_egg_coll_day 130", "click action_button_send", "click dlg_yes_button");
            Assert.Equal("Visit updated.", Message());
            Assert.Equal("130", Service(db => db.Table<WebService.ShfVisit>().Single().EggCollDay));
            Assert.True(File.Exists(Photo("shf_visit_image", refNo)));
            Do("back", "click action_button_edit", "item lv_visit 0", "click action_button_delete");
            Assert.Equal("Do you want to delete visit ?", View<TextView>("tv_msg").Text);
            Do("click dlg_yes_button");
            Assert.Equal("Visit deleted.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.ShfVisit>().Count()));
            // Deleting removes the photo file as well.
            Assert.False(File.Exists(Photo("shf_visit_image", refNo)));
        }

        [Fact]
        public void Visit_needs_a_purpose_of_five_characters_and_a_follow_up_not_before_the_visit()
        {
            HeldVisit(CompanyWithCustomers());
            Open("btn_menu_customer_visit");
            // A three-letter purpose is refused before anything is sent.
            Do("type editText_desc abc", "click button_send", "click button_yes");
            Assert.Equal("Please enter visit purpose. Length minimum 5 character.", Message());
            Do("back", "click button_add", "item lv_customer 0", "gps 1.3 36.83", "click button_loc", "type editText_desc Routine flock check",
               "select spinner_follow_up Yes", "click textview_date_followup", "date 2000-01-01", "click button_send", "click button_yes");
            Assert.Equal("Follow up date cannot less than visit date. Please enter valid date.", Message());
            // Clearing the purpose while editing the held visit is refused too.
            Do("back", "click button_edit", "item lv_visit 0", "type editText_desc ", "click button_send", "click button_yes");
            Assert.Equal("Please enter visit purpose. Length minimum 5 character.", Message());
            // The stored purpose is unchanged by the failed sends.
            Assert.Equal("Routine flock check", Service(db => db.Table<WebService.Visit>().Single().Purpose));
        }

        [Fact]
        public void Shf_visit_needs_a_farmer_also_after_undo()
        {
            HeldShfVisit(CompanyWithCustomers());
            Open("btn_menu_shf_visit");
            // Sending a fresh form with no farmer picked is refused.
            Do("click action_button_send", "click dlg_yes_button");
            Assert.Equal("Please add small holder farmer for visit.", Message());
            // Undo after loading a visit clears the picked farmer, so sending is refused again.
            Do("back", "click action_button_edit", "item lv_visit 0", "click action_button_undo", "click action_button_send", "click dlg_yes_button");
            Assert.Equal("Please add small holder farmer for visit.", Message());
            // The held SHF visit is still the only one stored.
            Assert.Equal(1, Service(db => db.Table<WebService.ShfVisit>().Count()));
        }

        [Fact]
        public void Visits_are_changed_only_by_their_owner_and_listed_per_company()
        {
            string cc = CompanyWithCustomers();
            // A second company whose admin is other01.
            string other = CreateCompany(admin: "other01", name: "Other Traders");
            // An admin of the same company who did not send the visits.
            Service(db => db.Insert(new WebService.User { Id = "officer1", CompanyCode = cc, Password = "secret1", FullName = "Field Officer", IsAdmin = "1" }));
            string visit = HeldVisit(cc), shf = HeldShfVisit(cc);
            var ws = new LT_WebService_Access();
            // Each pair tries to delete both visits with op 3: an admin of the owning company who
            // is not the sender, and the admin of the other company.
            foreach (var (user, company) in new[] { ("officer1", cc), ("other01", other) })
            {
                var v = ws.Set_LT_Customer_Visit_Ins_Upd_Del(new BO.LT_Visit_BO { _ref = visit, _uid = user, _cc = company, _op = "3" }).Result;
                var s = ws.Set_LT_Customer_Visit_SHF_Ins_Upd_Del(new BO.LT_SHF_Visit_BO { _ref = shf, _uid = user, _cc = company, _op = "3" }).Result;
                // Both are told the visit does not exist rather than given a permission error.
                Assert.Equal((false, "Visit not found.", false, "Visit not found."), (v._Result, v._Message, s._Result, s._Message));
            }
            // Listing for the other company finds nothing, even with demo01 set as _suid.
            var filter = new BO.LT_Visit_BO { _frd = Today, _tod = Today, _suid = "demo01", _uid = "other01", _cc = other, _ref = "0" };
            Assert.Empty(ws.Get_Lt_Customer_Visit_Info(filter).Result);
            Assert.Empty(ws.Get_Lt_Customer_Visit_SHF_Info(filter).Result);
            // Customer 1 belongs to the first company, so the other company cannot visit it.
            Assert.Equal("Please add customer for visit.", HeldVisitOf(other, "1")._Message);
            // After all the refused calls both held visits are still stored.
            Assert.Equal((1, 1), Service(db => (db.Table<WebService.Visit>().Count(), db.Table<WebService.ShfVisit>().Count())));
        }

        /// <summary>A new visit of customer cid sent by the admin of another company.</summary>
        static BO.Result_BO HeldVisitOf(string cc, string cid)
        {
            // Sent as other01 with no photo and a distance of 0.0.
            return new LT_WebService_Access().Set_LT_Customer_Visit_Ins_Upd_Del(new BO.LT_Visit_BO
            {
                _ref = "", _desc = "Routine flock check", _fol = "0", _fdt = Today, _cid = cid, _uid = "other01", _cc = cc, _op = "1",
                _lat = "1.3", _lng = "36.83", _dist = "0.0", _bid = "1", _ftid = "1", _flid = "1",
            }).Result;
        }
    }
}

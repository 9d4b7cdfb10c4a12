/*
 * Runs the bill entry and meter reading screens end to end and checks the service's store and
 * image folders after each step. New entries are saved with a photo under B-n and V-n refs. They
 * are then found by the date search, corrected, and deleted together with their photo. The forms
 * must refuse a missing amount or an end reading below the start. HeldBill and HeldReading file
 * one record straight through LT_WebService_Access so that the search tests start with an entry on
 * file. The last test checks that a user of another company can neither change nor list those
 * records.
 */
using System;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using Xunit;

namespace ERP.Tests
{
    public class BillTests : PhoneTest
    {
        /// <summary>
        /// Dates are compared as yyyy-MM-dd text, the same form the records carry and the search
        /// list shows.
        /// </summary>
        static string Today { get { return DateTime.Today.ToString("yyyy-MM-dd"); } }

        /// <summary>
        /// A photo sits at service/images/{kind}/{ref}.jpg under the phone's data folder, so a test
        /// can find a record's image from its ref alone.
        /// </summary>
        string Photo(string kind, string refNo) { return Path.Combine(phone.DataDir, "service", "images", kind, refNo + ".jpg"); }

        /// <summary>The company admin signs in and opens a main-menu entry.</summary>
        string Open(string menuButton)
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            Do("click " + menuButton);
            return cc;
        }

        /// <summary>A bill sent with a photo, as the bill entry sends it; returns its ref.</summary>
        static string HeldBill(string cc, string user = "demo01", string date = null)
        {
            // With an empty _ref the service assigns the ref and returns it in _Ref_No; the last
            // test relies on this to expect B-2 after one earlier bill.
            var r = new LT_WebService_Access().Set_LT_Bill_Ins_Upd_Del(new BO.LT_Bill_BO
            {
                _ref = "", _bdt = date ?? Today, _btpc = "1", _bamt = "250.50", _bdesc = "Diesel", _uid = user, _eby = user, _cc = cc, _op = "1",
                _img_byte = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 },
            }).Result;
            // The service's own message becomes the assertion text, so a refused insert reports
            // why it was refused.
            Assert.True(r._Result, r._Message);
            return r._Ref_No;
        }

        /// <summary>
        /// The end value defaults to 85 above the fixed start of 12000, which the search tests read
        /// back as a distance of 85.
        /// </summary>
        static string HeldReading(string cc, string end = "12085")
        {
            var r = new LT_WebService_Access().Set_LT_Vehicle_Ins_Upd_Del(new BO.LT_Vehicle_BO
            {
                _ref = "", _bdt = Today, _bst = "12000", _bend = end, _uid = "demo01", _cc = cc, _op = "1",
                _img_byte = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 },
            }).Result;
            Assert.True(r._Result, r._Message);
            return r._Ref_No;
        }

        [Fact]
        public void F1_a_bill_with_its_photo_is_sent_and_the_form_resets()
        {
            Open("btn_menu_bill_entry");
            Do("select spinner_BLE_bill_type Fuel", "type edittext_BLE_amount 250.50", "type edittext_BLE_description Diesel for the van",
               "photo", "click button_BLE_take_photo", "click button_BLE_send");
            Assert.Equal("Do you want to send ?", View<TextView>("textview_YND_text").Text);
            Do("click button_YND_Yes");
            // The first bill in a fresh store gets ref B-1.
            Assert.Equal("Bill saved. Ref No. B-1", Message());
            Do("back");
            // Once the message is dismissed, the amount and reference fields are empty again for
            // the next bill.
            Assert.Equal(("", ""), (View<EditText>("edittext_BLE_amount").Text, View<TextView>("textview_BLE_reference").Text));
            var bill = Service(db => db.Table<WebService.Bill>().Single());
            // The spinner choice Fuel is stored as type code 1, and the amount keeps its typed
            // text 250.50, so every field is compared as a string.
            Assert.Equal(("B-1", Today, "1", "250.50", "Diesel for the van"), (bill.Ref, bill.Date, bill.TypeCode, bill.Amount, bill.Description));
            Assert.True(File.Exists(Photo("bill_image", "B-1")));
        }

        [Fact]
        public void F2_a_bill_found_by_the_search_is_corrected_then_deleted()
        {
            string refNo = HeldBill(Open("btn_menu_bill_entry"));
            Do("click button_BLE_edit");
            // The search lists the held bill as row 0 with its type name (Fuel) rather than its
            // code.
            Assert.Contains("0: B-1 | Date : " + Today + " | Amount : 250.50 | Type : Fuel | Description : Diesel | Submitted By : Sample Person", Screen());
            Do("item lv_bill 0");
            Assert.Equal(("B-1", "250.50"), (View<TextView>("textview_BLE_reference").Text, View<EditText>("edittext_BLE_amount").Text));
            // Opening a found bill also loads its photo, so the image view becomes visible.
            Assert.Equal(ViewStates.Visible, View<ImageView>("imageview_BLE").Visibility);
            Do("type edittext_BLE_amount 300", "click button_BLE_send", "click button_YND_Yes");
            Assert.Equal("Bill updated.", Message());
            Assert.Equal("300", Service(db => db.Table<WebService.Bill>().Single().Amount));
            // Updating the amount leaves the photo filed under the same ref.
            Assert.True(File.Exists(Photo("bill_image", refNo)));
            Do("back", "click button_BLE_edit", "item lv_bill 0", "click button_BLE_delete");
            Assert.Equal("Do you want to delete bill ?", View<TextView>("textview_YND_text").Text);
            Do("click button_YND_Yes");
            Assert.Equal("Bill deleted.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.Bill>().Count()));
            // Deleting removes both the row and its photo file.
            Assert.False(File.Exists(Photo("bill_image", refNo)));
        }

        [Fact]
        public void F4_a_meter_reading_with_its_photo_is_sent()
        {
            Open("btn_menu_vehicle_entry");
            Do("type et_start 12000", "type et_end 12085", "photo", "click btn_take_photo", "click btn_send");
            Assert.Equal("Do you want to send bill ?", View<TextView>("tvMessage").Text);
            Do("click yesButton");
            Assert.Equal("Meter reading saved. Ref No. V-1", Message());
            Do("back");
            Assert.Equal("", View<EditText>("et_start").Text);
            var v = Service(db => db.Table<WebService.VehicleReading>().Single());
            // The distance is stored as text and derived from end minus start: 12085 - 12000 = 85.
            Assert.Equal(("V-1", Today, "12000", "12085", "85"), (v.Ref, v.Date, v.Start, v.End, v.Distance));
            Assert.True(File.Exists(Photo("vehicle_image", "V-1")));
        }

        [Fact]
        public void F5_a_reading_found_by_the_search_is_corrected_then_deleted()
        {
            string refNo = HeldReading(Open("btn_menu_vehicle_entry"));
            Do("click btn_edit");
            // The reading list appends KM to the distance, so row 0 shows 85KM for the held 12000
            // to 12085 reading.
            Assert.Contains("0: V-1 | Date : " + Today + " | Start Meter No. : 12000 | End Meter No. : 12085 | Distance : 85KM", Screen());
            Do("item lv_visit 0");
            Assert.Equal(("V-1", "12085"), (View<TextView>("tv_ref_no").Text, View<EditText>("et_end").Text));
            Assert.Equal(ViewStates.Visible, View<ImageView>("img_view").Visibility);
            Do("type et_end 12090", "click btn_send", "click yesButton");
            Assert.Equal("Meter reading updated.", Message());
            // Changing the end to 12090 recomputes the distance: 12090 - 12000 = 90.
            Assert.Equal(("12090", "90"), Service(db => db.Table<WebService.VehicleReading>().Select(x => (x.End, x.Distance)).Single()));
            Do("back", "click btn_edit", "item lv_visit 0", "click btn_delete", "click yesButton");
            Assert.Equal("Meter reading deleted.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.VehicleReading>().Count()));
            Assert.False(File.Exists(Photo("vehicle_image", refNo)));
        }

        [Fact]
        public void Bill_amount_must_be_above_zero_for_send_and_delete()
        {
            HeldBill(Open("btn_menu_bill_entry"));
            // The held bill is on file, but the form is blank, so sending is refused. A typed
            // amount of 0 is refused the same way, which means the amount must be above zero.
            Do("click button_BLE_send", "click button_YND_Yes");
            Assert.Equal("Please enter bill amount.", Message());
            Do("back", "type edittext_BLE_amount 0", "click button_BLE_send", "click button_YND_Yes");
            Assert.Equal("Please enter bill amount.", Message());
            // Delete runs the same amount check: a found bill whose amount was cleared is not
            // deleted, and the row count stays at 1.
            Do("back", "click button_BLE_edit", "item lv_bill 0", "type edittext_BLE_amount ", "click button_BLE_delete", "click button_YND_Yes");
            Assert.Equal("Please enter bill amount.", Message());
            Assert.Equal(1, Service(db => db.Table<WebService.Bill>().Count()));
        }

        [Fact]
        public void Meter_reading_needs_a_start_and_an_end_above_it()
        {
            Open("btn_menu_vehicle_entry");
            // Without a start value, the start check fires first. Then an end below the start
            // (11900 < 12000) is refused, and nothing is saved.
            Do("type et_end 12085", "click btn_send", "click yesButton");
            Assert.Equal("Please enter start meter number.", Message());
            Do("back", "type et_start 12000", "type et_end 11900", "click btn_send", "click yesButton");
            Assert.Equal("End meter number cannot less than start meter number.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.VehicleReading>().Count()));
        }

        [Fact]
        public void Searches_refuse_from_after_to_and_tell_of_an_empty_range()
        {
            Open("btn_menu_bill_entry");
            Do("click button_BLE_edit");
            // An empty search range is reported as a toast, not as a message dialog.
            Assert.Contains("toast: \"No Record Found.\"", Screen());
            // A from date of 2099-01-01 lies after the to date, so the search refuses to run.
            Do("click tv_fr_date", "date 2099-01-01", "click btn_search");
            Assert.Equal("To date cannot less than from date. Please enter valid date.", Message());
            Do("back", "back", "back", "click btn_menu_vehicle_entry", "click btn_edit");
            Assert.Contains("toast: \"No Record Found.\"", Screen());
            // On the reading search, btn_edit starts the search, where the bill search uses
            // btn_search.
            Do("click tv_fr_date", "date 2099-01-01", "click btn_edit");
            Assert.Equal("To date cannot less than from date. Please enter valid date.", Message());
        }

        [Fact]
        public void Bills_and_readings_are_kept_per_company_and_user()
        {
            string cc = CreateCompany();
            string other = CreateCompany(admin: "other01", name: "Other Traders");
            string refNo = HeldBill(cc);
            HeldReading(cc);
            var ws = new LT_WebService_Access();
            // other01 sends _op 3 for demo01's bill ref under its own company code, and the
            // service answers as if the bill did not exist.
            var stranger = ws.Set_LT_Bill_Ins_Upd_Del(new BO.LT_Bill_BO { _ref = refNo, _bdt = Today, _btpc = "1", _bamt = "1", _uid = "other01", _cc = other, _op = "3" }).Result;
            Assert.Equal((false, "Bill not found."), (stranger._Result, stranger._Message));
            // Even when naming demo01 through _suid, a search made as other01 in the other company
            // returns no bills and no readings.
            Assert.Empty(ws.Get_Lt_Bill_Info(new BO.LT_Bill_BO { _frd = Today, _tod = Today, _suid = "demo01", _uid = "other01", _cc = other, _ref = "0" }).Result);
            Assert.Empty(ws.Get_Lt_Vehicle_Info(new BO.LT_Vehicle_BO { _frd = Today, _tod = Today, _suid = "demo01", _uid = "other01", _cc = other, _ref = "0" }).Result);
            // Refs are not restarted per company: the other company's first bill follows B-1 as
            // B-2.
            Assert.Equal("B-2", HeldBill(other, "other01"));
            // In its own company, demo01 still sees exactly its one bill, unaffected by the other
            // company's B-2.
            Assert.Single(ws.Get_Lt_Bill_Info(new BO.LT_Bill_BO { _frd = Today, _tod = Today, _suid = "demo01", _uid = "demo01", _cc = cc, _ref = "0" }).Result);
        }
    }
}

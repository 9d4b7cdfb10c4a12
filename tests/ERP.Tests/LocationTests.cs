/*
 * Checks sending the device location: the manual update button's guard messages, background
 * tracking while it is switched on, and fixes taken offline being kept locally and sent later.
 * Points counts demo01's LocationPoint rows on the service for one DataMode. The tests read "1" as
 * fixes sent live and "2" as fixes sent from the local store.
 */
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class LocationTests : PhoneTest
    {
        int Points(string mode) { return Service(db => db.Table<WebService.LocationPoint>().Count(p => p.UserId == "demo01" && p.DataMode == mode)); }

        [Fact]
        public void Send_location_now_needs_a_user_then_gps_then_sends()
        {
            Do("click imgv_location_update");
            // Before any sign-in the button asks the user to sign in first.
            Assert.Equal("Please loging first.", Message());
            CreateCompany();
            Do("back");
            SignIn("demo01", "secret1");
            // Clearing Fix keeps GPS on but with no position, which produces the no-location
            // message.
            StandIn.Phone.Fix = null;
            Do("back", "click imgv_location_update");
            Assert.Equal("No GPS Location found. Please try again.", Message());
            Do("back", "gps off", "click imgv_location_update");
            Assert.Equal("Please turn ON your location service and give permission high accuracy.", Message());
            // The count is taken first because background tracking may already have sent points.
            int before = Points("1");
            Do("back", "gps 23.5 90.25", "click imgv_location_update");
            Assert.Equal("Location updated successfully.", Message());
            Assert.True(Service(db => db.Table<WebService.LocationPoint>().Any(p => p.UserId == "demo01" && p.Lat == "23.5" && p.Lng == "90.25")));
            // One press adds exactly one live point, with the fix's coordinates.
            Assert.Equal(before + 1, Points("1"));
        }

        [Fact]
        public void Background_tracking_sends_while_on_and_not_while_off()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            // Tracking starts on sign-in, and Eventually waits for its first live point.
            Assert.True(Eventually(() => Points("1") > 0));
            // imgv_onoff switches tracking off.
            Do("back", "click imgv_onoff");
            int sent = Points("1");
            Restart();
            System.Threading.Thread.Sleep(1000);
            // After a restart and a one-second wait, no new live point has arrived.
            Assert.Equal(sent, Points("1"));
        }

        [Fact]
        public void Fixes_taken_offline_are_kept_and_sent_later()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            Assert.True(Eventually(() => Points("1") > 0));
            Do("net off");
            Restart();
            // With the network off, the restarted tracker keeps one fix in the local store, read
            // as an empty list if none is returned.
            Assert.True(Eventually(() => (new DataBase().LT_Location_BO_Select() ?? new System.Collections.Generic.List<BO.LT_Location_BO>()).Count == 1));
            // Nothing has been sent from the store yet.
            Assert.Equal(0, Points("2"));
            Do("net on");
            Restart();
            // Once the network is back, the stored fix is sent with DataMode "2" and the local
            // store is emptied.
            Assert.True(Eventually(() => Points("2") == 1));
            Assert.True(Eventually(() => new DataBase().LT_Location_BO_Select().Count == 0));
        }
    }
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;
using Device;
using StandIn;
using Phone = Device.Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ERP.Tests
{
    /// <summary>Each test runs the app on a new phone with new data folders, against a new service.</summary>
    public abstract class PhoneTest : IDisposable
    {
        protected Phone phone = Phone.Start();

        public void Dispose()
        {
            phone.Dispose();
            try { Directory.Delete(phone.DataDir, true); } catch (IOException) { }
        }

        protected void Do(params string[] commands)
        {
            foreach (var c in commands) phone.Run(c);
        }

        protected string Screen() { return phone.Run("screen"); }

        protected Activity Top => phone.Top;

        protected T View<T>(string id) where T : View
        {
            View window = (View)phone.TopDialog?.ContentView ?? Top.ContentView;
            return (T)window.FindViewById(Res.Id(id));
        }

        /// <summary>The message of the newest dialog of the top screen.</summary>
        protected string Message() { return View<TextView>("lbl_message")?.Text; }

        /// <summary>Closes the app and starts it again on the same phone.</summary>
        protected void Restart() { phone.Relaunch(); }

        protected T Service<T>(Func<SQLite.SQLiteConnection, T> query)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(phone.DataDir, "service", "service.db")))
                return query(db);
        }

        /// <summary>Registers a company in the service, as its own registration screen would; returns its code.</summary>
        protected string CreateCompany(string admin = "demo01", string password = "secret1", string name = "Demo Traders")
        {
            var r = new LT_WebService_Access().Set_LT_Company_Assign_Ins_Upd_Del(new BO.LT_Company_BO
            {
                _c_code = "", _c_name = name, _adress = "House 12, Road 5", _user_name = admin, _user_pwd = password,
                _name = "Sample Person", _email = "admin@sample.test", _mobile = "+10000000000", _country_code = "BD", _business = "Feed", _option = "1",
            }).Result;
            Assert.True(r._Result, r._Message);
            return Service(db => db.Find<WebService.User>(admin).CompanyCode);
        }

        protected void SignIn(string user, string password)
        {
            Do("type etuserName " + user, "type etpassword " + password, "click btnNext");
        }

        /// <summary>Runs steps on a phone set to German, which writes 1.5 as "1,5" and 12345 as "12.345".</summary>
        protected static void InGerman(Action steps)
        {
            var before = CultureInfo.DefaultThreadCurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try { steps(); }
            finally { CultureInfo.DefaultThreadCurrentCulture = before; }
        }

        /// <summary>Waits for what a worker of the app does in the background (at most 10 s).</summary>
        protected static bool Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return condition();
        }
    }
}

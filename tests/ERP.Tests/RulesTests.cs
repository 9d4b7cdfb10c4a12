/*
 * Checks rules the screens rely on: MyCommon_BLL parsing of numbers, flags, XML and dates; refusal
 * of sign-in when the service address cannot be reached; and the master lists that a successful
 * sign-in caches in TempDatabase_Update for the spinners.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class RulesTests : PhoneTest
    {
        [Fact]
        public void Numbers_flags_and_xml_follow_the_rules_the_screens_rely_on()
        {
            var bll = new MyCommon_BLL();
            // Thousands separators are dropped, so "12,345.50" gives 12345.5.
            Assert.Equal(12345.5m, bll.Convert_Decimal_Value("12,345.50"));
            // Text that is not a number gives 0 instead of throwing.
            Assert.Equal(0m, bll.Convert_Decimal_Value("abc"));
            Assert.Equal(12345, bll.Convert_Integer_Value("12,345"));
            Assert.True(bll.Convert_Bool_Value("True"));
            Assert.False(bll.Convert_Bool_Value("0"));
            // An empty DataTable gives the shared default XML string rather than an empty one.
            Assert.Equal(MyStatic_Class.Default_Xml_String, bll.Get_XmlString_From_DataTable(new DataTable()));
            // The time part of an ISO timestamp is cut off, leaving the yyyy-MM-dd date.
            Assert.Equal("2024-05-10", bll.Get_Valid_DateString("2024-05-10T00:00:00"));
        }

        [Fact]
        public void Unreachable_service_refuses_sign_in_with_a_message()
        {
            CreateCompany();
            // Points the static service address at a local port where the test expects no service,
            // so the sign-in call cannot connect.
            MyStatic_Class._WebService_URL = "http://127.0.0.1:9/PCL.svc/";
            SignIn("demo01", "secret1");
            Assert.IsType<UserLoging_Activity>(Top);
            Assert.StartsWith("Cannot reach the server.", Message());
            // The refused sign-in stores no access rows locally.
            Assert.Empty(new DataBase().LT_User_Access_BO_Select());
        }

        [Fact]
        public void Sign_in_caches_the_master_lists_the_spinners_use()
        {
            CreateCompany();
            SignIn("demo01", "secret1");
            var cache = new TempDatabase_Update();
            // Bill types are master items of type 6. They are sorted by name because the cache is
            // expected to return them in that order.
            var billTypes = Service(db => db.Table<WebService.MasterItem>().Where(m => m.Type == 6).ToList().Select(m => m.Name).OrderBy(n => n).ToList());
            Assert.Equal(billTypes, cache.Get_BillType_List().Select(m => m._Name).ToList());
            // The status list holds the two codes "A" and "I", in that order.
            Assert.Equal(new[] { "A", "I" }, cache.Get_Status_List().Select(m => m._Code));
            Assert.NotEmpty(cache.Get_Officer_List());
        }
    }
}

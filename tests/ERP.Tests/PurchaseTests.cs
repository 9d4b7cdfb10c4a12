/*
 * Exercises licence purchase from the purchase list, which shows three products. The StandIn phone
 * decides whether the next purchase pays. An unpaid attempt leaves a pending purchase row and the
 * company expiry as it was. A paid one moves the expiry and the user cap, and sending the same
 * token again through the service client is refused.
 */
using System;
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    public class PurchaseTests : PhoneTest
    {
        [Fact]
        public void Unpaid_purchase_records_the_request_and_keeps_the_expiry()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            Do("back", "click btnpurchase");
            Assert.Contains("lvlist ListView 3 rows", Screen());
            // The expiry is read before buying so that the unpaid case can be compared against it.
            string expiry = Service(db => db.Find<WebService.Company>(cc).ExpiryDate);
            Do("item lvlist 0");
            Assert.Equal("Result : Canceled", Message());
            Assert.Equal("pending", Service(db => db.Table<WebService.Purchase>().Single(p => p.UserId == "demo01").Status));
            Assert.Equal(expiry, Service(db => db.Find<WebService.Company>(cc).ExpiryDate));
        }

        [Fact]
        public void Paid_purchase_extends_the_licence_once_per_token()
        {
            string cc = CreateCompany();
            SignIn("demo01", "secret1");
            Do("back", "click btnpurchase");
            // Without this flag the purchase flow ends with "Result : Canceled", as in the test
            // above.
            StandIn.Phone.NextPurchasePays = true;
            Do("item lvlist 0");
            Assert.Contains("Purchase has done successfully.", StandIn.Apps.Shown);
            var company = Service(db => db.Find<WebService.Company>(cc));
            // The expected expiry is today plus 395 days (30 + 365), written as yyyy-MM-dd to
            // match the stored string, with a user cap of 10.
            Assert.Equal((DateTime.Today.AddDays(30 + 365).ToString("yyyy-MM-dd"), 10), (company.ExpiryDate, company.MaxUsers));

            var done = Service(db => db.Table<WebService.Purchase>().Single(p => p.Status == "done"));
            var again = new BO.Billing_BO { _code = done.ProductCode, _user_id = "demo01", _purchase_token = done.Token, _option = "1" };
            // Reusing the done purchase's token fails and leaves the expiry where the first
            // payment put it.
            Assert.False(new LT_WebService_Access().Set_LT_Purchase_Update(again).Result._Result);
            Assert.Equal(company.ExpiryDate, Service(db => db.Find<WebService.Company>(cc).ExpiryDate));
        }
    }
}

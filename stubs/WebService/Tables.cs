// Part of the replacement of the app's web service (a stand-in, not the real service):
// the SQLite tables kept in {dataDir}/service.db. Text everywhere except counts; dates are yyyy-MM-dd.
using SQLite;

namespace WebService
{
    public class Company
    {
        [PrimaryKey] public string Code { get; set; }
        public string Name { get; set; } = "";
        public string Address { get; set; } = "";
        public string Business { get; set; } = "";
        public string ContactName { get; set; } = "";
        public string Email { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string CountryCode { get; set; } = "";
        public string DeviceId { get; set; } = "";
        public string FirstDate { get; set; } = "";
        public string RegDate { get; set; } = "";
        public string ExpiryDate { get; set; } = "";
        public int MaxUsers { get; set; }
        public string Status { get; set; } = "A";
        public string AdminId { get; set; } = "";
    }

    public class User
    {
        [PrimaryKey] public string Id { get; set; }
        [Indexed] public string CompanyCode { get; set; } = "";
        public string Password { get; set; } = "";
        public string FullName { get; set; } = "";
        public string Email { get; set; } = "";
        public string Mobile { get; set; } = "";
        public string JoiningDate { get; set; } = "";
        public string Department { get; set; } = "";
        public string Location { get; set; } = "";
        public string Designation { get; set; } = "";
        public string Status { get; set; } = "A";
        public string IsAdmin { get; set; } = "0";
        public string IsSupAdmin { get; set; } = "0";
        public string HasAccessMM { get; set; } = "0";
        public string HasVdMM { get; set; } = "0";
        public string IsNeedTrace { get; set; } = "1";
        public string CollPermission { get; set; } = "0";
        public string InvoicePermission { get; set; } = "0";
        public string DeliveryPermission { get; set; } = "0";
        public string DeviceId { get; set; } = "";
        public string Model { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        public string AppVersion { get; set; } = "";
        public string Token { get; set; } = "";
        public string LastLogin { get; set; } = "";
    }

    public class Country
    {
        [PrimaryKey] public string Code { get; set; }
        public string Name { get; set; } = "";
    }

    /// <summary>One row of a master list; Type is the app's MasterType number, CompanyCode "" = global.</summary>
    public class MasterItem
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public int Type { get; set; }
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string Status { get; set; } = "A";
        public string Parent { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
    }

    public class CompanySetting
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string CompanyCode { get; set; } = "";
        public string Option { get; set; } = "";
        public string Value { get; set; } = "";
        public string EntryBy { get; set; } = "";
        public string EntryTime { get; set; } = "";
    }

    /// <summary>A company assigned to a super admin (Get_LT_Company_Info_Select option 6).</summary>
    public class CompanyAssign
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string SuperAdminId { get; set; } = "";
        public string CompanyCode { get; set; } = "";
    }

    public class LocationPoint
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string UserId { get; set; } = "";
        public string CompanyCode { get; set; } = "";
        public string Lat { get; set; } = "";
        public string Lng { get; set; } = "";
        public string Country { get; set; } = "";
        public string Division { get; set; } = "";
        public string District { get; set; } = "";
        public string Thana { get; set; } = "";
        public string Area { get; set; } = "";
        public string SubArea { get; set; } = "";
        public string PostalCode { get; set; } = "";
        public string Battery { get; set; } = "";
        public string Speed { get; set; } = "";
        public string DeviceTime { get; set; } = "";
        public string ReceivedTime { get; set; } = "";
        public string DataMode { get; set; } = "";
        public string Remark { get; set; } = "";
    }

    /// <summary>Licence package of the catalogue; Days is how long a purchase extends the licence.</summary>
    public class Product
    {
        [PrimaryKey] public string Code { get; set; }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string Keyword { get; set; } = "";
        public int Seats { get; set; }
        public string Module { get; set; } = "";
        public int Days { get; set; }
    }

    public class Purchase
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        public string UserId { get; set; } = "";
        public string CompanyCode { get; set; } = "";
        public string ProductCode { get; set; } = "";
        [Indexed] public string Token { get; set; } = "";
        public string PurchaseId { get; set; } = "";
        public string PurchaseState { get; set; } = "";
        public string Status { get; set; } = "pending";
        public string Date { get; set; } = "";
    }

    public class Tutorial
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        public string Module { get; set; } = "";
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        public string Link { get; set; } = "";
    }
}

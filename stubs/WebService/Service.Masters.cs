// Part of the replacement of the app's web service (a stand-in, not the real service):
// the company's ordering master lists (#37..#42: product types, sales locations, warehouses)
// and the names of master codes that the other areas show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;

namespace WebService
{
    sealed partial class Service
    {
        const int ProductTypeList = 20, SalesLocationList = 7, WarehouseList = 21;

        partial void AddMasterMethods()
        {
            methods["Get_Product_Type"] = Arg<Master_BO>(a => MasterList(ProductTypeList, a));
            methods["Set_Product_Type"] = Arg<Master_BO>(a => MasterSave(ProductTypeList, a, "product type"));
            methods["Get_Sales_Location"] = Arg<Master_BO>(a => MasterList(SalesLocationList, a));
            methods["Set_Sales_Location"] = Arg<Master_BO>(a => MasterSave(SalesLocationList, a, "sales location"));
            methods["Get_Warehouse"] = Arg<Master_BO>(a => MasterList(WarehouseList, a));
            methods["Set_Warehouse"] = Arg<Master_BO>(a => MasterSave(WarehouseList, a, "warehouse"));
        }

        /// <summary>The name of a master code of the company, else the global one; "" when unknown.</summary>
        string MasterName(int type, string code, string cc)
        {
            code = T(code);
            if (code == "") return "";
            var rows = db.Table<MasterItem>().Where(m => m.Type == type && m.Code == code && (m.CompanyCode == cc || m.CompanyCode == "")).ToList();
            return (rows.FirstOrDefault(m => m.CompanyCode == cc) ?? rows.FirstOrDefault())?.Name ?? "";
        }

        object MasterList(int type, Master_BO a)
        {
            var cc = T(a._c_code);
            return db.Table<MasterItem>().Where(m => m.Type == type && m.CompanyCode == cc).ToList()
                .OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase)
                .Select(m => Master(type, m.Code, m.Name, m.Status, m.Parent)).ToList();
        }

        object MasterSave(int type, Master_BO a, string what)
        {
            var cc = T(a._c_code);
            if (db.Find<Company>(cc) == null) return Fail("Company not found.");
            var name = T(a._Name);
            if (name == "") return Fail("Please enter the " + what + " name.");
            var status = T(a._Status_Desc) == "" ? "A" : T(a._Status_Desc);
            var rows = db.Table<MasterItem>().Where(m => m.Type == type && m.CompanyCode == cc).ToList();
            var code = T(a._Code);
            if (rows.Any(m => m.Code != code && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)))
                return Fail("The " + what + " " + name + " already exists.");
            if (a._op == 1)
            {
                int next = rows.Select(m => int.TryParse(m.Code, NumberStyles.None, Inv, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                var row = new MasterItem { Type = type, Code = next.ToString(Inv), Name = name, Status = status, CompanyCode = cc };
                db.Insert(row);
                return Ok("Information saved.", row.Code);
            }
            if (a._op == 2)
            {
                var row = rows.FirstOrDefault(m => m.Code == code);
                if (row == null) return Fail("The " + what + " was not found.");
                row.Name = name;
                row.Status = status;
                db.Update(row);
                return Ok("Information saved.", row.Code);
            }
            return Fail("Unknown option.");
        }
    }
}

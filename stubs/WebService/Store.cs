// Part of the replacement of the app's web service (a stand-in, not the real service):
// opens {dataDir}/service.db and loads seed.json into it when the file is new.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SQLite;

namespace WebService
{
    static class Store
    {
        sealed class Seed
        {
            public List<Company> Companies = new List<Company>();
            public List<User> Users = new List<User>();
            public List<Country> Countries = new List<Country>();
            public List<MasterItem> Masters = new List<MasterItem>();
            public List<Tutorial> Tutorials = new List<Tutorial>();
            public List<Product> Products = new List<Product>();
            public List<CatalogueItem> Catalogue = new List<CatalogueItem>();
        }

        public static SQLiteConnection Open(string dataDir)
        {
            var path = Path.Combine(dataDir, "service.db");
            bool isNew = !File.Exists(path);
            var db = new SQLiteConnection(path);
            db.BusyTimeout = TimeSpan.FromSeconds(5);
            db.CreateTable<Company>();
            db.CreateTable<User>();
            db.CreateTable<Country>();
            db.CreateTable<MasterItem>();
            db.CreateTable<CompanySetting>();
            db.CreateTable<CompanyAssign>();
            db.CreateTable<LocationPoint>();
            db.CreateTable<Product>();
            db.CreateTable<Purchase>();
            db.CreateTable<Tutorial>();
            Service.CreateTables(db);
            if (!isNew) return db;
            try
            {
                LoadSeed(db);
            }
            catch
            {
                db.Close();
                File.Delete(path);
                throw;
            }
            return db;
        }

        static void LoadSeed(SQLiteConnection db)
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location) ?? "", "seed.json");
            if (!File.Exists(file)) file = Path.Combine(AppContext.BaseDirectory, "seed.json");
            var seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(file));
            db.RunInTransaction(() =>
            {
                foreach (var c in seed.Companies)
                {
                    Service.StartTrial(c);
                    db.Insert(c);
                }
                foreach (var u in seed.Users)
                {
                    if (u.JoiningDate == "") u.JoiningDate = Service.Today;
                    db.Insert(u);
                }
                db.InsertAll(seed.Countries, false);
                db.InsertAll(seed.Masters, false);
                db.InsertAll(seed.Tutorials, false);
                db.InsertAll(seed.Products, false);
                db.InsertAll(seed.Catalogue, false);
            });
        }
    }
}

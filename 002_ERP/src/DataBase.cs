/*
 * Stores each business-object type in its own SQLite file under the app's personal folder, using
 * the sqlite-net library. Every method opens a new SQLiteConnection to one file, runs a single
 * table call or SQL statement, and disposes the connection when its using block ends, so no
 * connection is shared between calls. For each file, CreateTable has to run before any Insert,
 * Select, Update or Delete; on a file without the table those calls raise SQLiteException and come
 * back as false or null. Only SQLiteException is caught; failures show up as false, a null list or
 * a default object, and some paths also log the message under the tag SQLiteEx.
 */
using Android.Util;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP
{
    public class DataBase
    {
        /// <summary>
        /// Root folder for every .db file below. Each method appends its own file name, so tables
        /// of different types never share a file, a connection or a transaction.
        /// </summary>
        string db_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);




        //=========Database_Update_BO==========
        public bool Database_Update_BO_CreateTable()
        {
            // sqlite-net's CreateTable builds the table from the BO class. If the table already
            // exists it keeps the rows and only adds missing columns, so calling this again is
            // harmless.
            try
            {
                // A new connection per call means the file is opened and closed every time. The
                // using block disposes the connection even when the return inside it runs, so
                // nothing stays open between calls.
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db")))
                {
                    coneection.CreateTable<BO.Database_Update_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                // Only SQLiteException lands here; any other exception type propagates to the
                // caller.
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }



        public bool Database_Update_BO_Insert(List<BO.Database_Update_BO> bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db")))
                {
                    // The second argument runs all inserts in one transaction. With three items
                    // where the third breaks a constraint, the first two are rolled back, false is
                    // returned and the table keeps its previous rows. An empty list inserts
                    // nothing and returns true.
                    coneection.InsertAll(bo, true);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                // false covers any SQLite failure, including the table not yet having been created
                // in this file.
                return false;
            }
        }
        public List<BO.Database_Update_BO> Database_Update_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db")))
                {
                    // An existing but empty table gives an empty list. null comes only from the
                    // catch, so callers can tell a read failure from having no rows.
                    return coneection.Table<BO.Database_Update_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        public bool Database_Update_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db")))
                {
                    // Removes every row but keeps the table, so Insert can follow without
                    // CreateTable. An already empty table still returns true.
                    coneection.DeleteAll<BO.Database_Update_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        //=========LT_User_Access_BO==========


        public bool LT_User_Access_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db")))
                {
                    coneection.CreateTable<BO.LT_User_Access_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        public bool LT_User_Access_BO_Insert(BO.LT_User_Access_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db")))
                {
                    // Adds one row per call and does not replace existing rows. Changing stored
                    // values goes through LT_User_Access_BO_Update instead.
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        public List<BO.LT_User_Access_BO> LT_User_Access_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db")))
                {
                    // No ORDER BY is applied, so the row order is whatever SQLite returns. Callers
                    // that need a sequence must sort the list themselves.
                    return coneection.Table<BO.LT_User_Access_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }


        public BO.LT_User_Access_BO LT_User_Own_Info_Select()
        {
            // Built first so the method never returns null. This object is what comes back when
            // the table is empty or the read raises SQLiteException.
            BO.LT_User_Access_BO obj_LT_User_Access_BO = new BO.LT_User_Access_BO();
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db")))
                {
                    // An empty table gives the default object built above. When several rows
                    // exist, the first one returned is used.
                    obj_LT_User_Access_BO = coneection.Table<BO.LT_User_Access_BO>().FirstOrDefault() ?? obj_LT_User_Access_BO;

                }

            }
            catch (SQLiteException ex)
            {
                // The exception is swallowed without logging and the default object is returned.
                // To a caller, a failed read therefore looks the same as an empty table.
                return obj_LT_User_Access_BO;
            }

            return obj_LT_User_Access_BO;


        }


        public bool LT_User_Access_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db")))
                {
                    coneection.DeleteAll<BO.LT_User_Access_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }




        public bool LT_User_Access_BO_Update(BO.LT_User_Access_BO bo)
        {

            try
            {

                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db")))
                {
                    // The statement has no WHERE clause, so every row in the table receives these
                    // four values; with two stored rows, both end up identical in these columns.
                    // Query is used only to execute the statement, and its result list typed as
                    // WebService_BO is discarded. An empty table still returns true.
                    coneection.Query<BO.WebService_BO>("Update LT_User_Access_BO set _uid=?, _pwd=?,_st=?,_isvalid_user=?", bo._uid,bo._pwd, bo._st, bo._isvalid_user);
                    return true;
                }

            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;

            }

        }




        //=========WebService_BO==========


        public bool WebService_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db")))
                {
                    coneection.CreateTable<BO.WebService_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        public bool WebService_BO_Insert(BO.WebService_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db")))
                {
                    // Adds one row. The Update below changes rows by _User_Id, so several rows
                    // sharing one _User_Id would all change together.
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        public List<BO.WebService_BO> WebService_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db")))
                {
                    return coneection.Table<BO.WebService_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                // A failed read gives null rather than an empty list, so callers must check for
                // null before iterating.
                return null;
            }
        }


        public bool WebService_BO_Update(BO.WebService_BO bo)
        {

            try
            {

                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db")))
                {
                    // Only rows whose _User_Id equals bo._User_Id get the new _URL_Name. If none
                    // match, nothing changes and true is still returned, so an absent user row is
                    // not reported.
                    coneection.Query<BO.WebService_BO>("Update WebService_BO set _URL_Name=? where _User_Id=?", bo._URL_Name, bo._User_Id);
                    return true;
                }

            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;

            }

        }

        public bool WebService_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db")))
                {
                    coneection.DeleteAll<BO.WebService_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        //=========FTP_Server_BO==========

        public bool FTP_Server_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db")))
                {
                    coneection.CreateTable<BO.FTP_Server_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        public bool FTP_Server_BO_Insert(BO.FTP_Server_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db")))
                {
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        public List<BO.FTP_Server_BO> FTP_Server_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db")))
                {
                    return coneection.Table<BO.FTP_Server_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }



        public bool FTP_Server_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db")))
                {
                    coneection.DeleteAll<BO.FTP_Server_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        //=========AD==========


        public bool AD_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db")))
                {
                    coneection.CreateTable<BO.AD_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                // The AD_BO methods catch SQLiteException without logging, so their false or null
                // results carry no message about the cause.
                return false;
            }
        }


        public bool AD_BO_Insert(BO.AD_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db")))
                {
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }
        public List<BO.AD_BO> AD_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db")))
                {
                    return coneection.Table<BO.AD_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {

                return null;
            }
        }


        public bool AD_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db")))
                {
                    coneection.DeleteAll<BO.AD_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }




        //=========LT_Location_BO==========

        public bool LT_Location_BO_DropTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db")))
                {
                    // DropTable deletes the table together with all its rows.
                    // LT_Location_BO_CreateTable must run afterwards before any insert or select
                    // on this file, which rebuilds the table from the current BO columns. Without
                    // that step, those calls fail and return false or null.
                    coneection.DropTable<BO.LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;

            }
        }



        public bool LT_Location_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db")))
                {
                    coneection.CreateTable<BO.LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }


        public bool LT_Location_BO_Insert(BO.LT_Location_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db")))
                {
                    // Each call inserts one location row. LT_Location_BO_Delete later removes rows
                    // by their coordinate and time values rather than by a key.
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }


        public List<BO.LT_Location_BO> LT_Location_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db")))
                {
                    return coneection.Table<BO.LT_Location_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {

                // Like the rest of the LT_Location_BO methods except Delete, this failure path
                // returns without logging.
                return null;
            }
        }



        public bool LT_Location_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db")))
                {
                    coneection.DeleteAll<BO.LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public bool LT_Location_BO_Delete(BO.LT_Location_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db")))
                {
                    // Rows match only when _longitude, _latitude and _loc_datetime all equal the
                    // values in bo exactly. Every stored duplicate with those three values is
                    // removed together, and zero matches still return true because Execute's
                    // affected-row count is ignored.
                    coneection.Execute("delete from LT_Location_BO where _longitude=? and _latitude=? and _loc_datetime=?", bo._longitude, bo._latitude, bo._loc_datetime);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        //=========LT_GPS_Info_BO==========

        public bool LT_GPS_Info_BO_DropTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db")))
                {
                    // Same drop-then-recreate pattern as LT_Location_BO: follow with
                    // LT_GPS_Info_BO_CreateTable before this file is used again.
                    coneection.DropTable<BO.LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }


        public bool LT_GPS_Info_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db")))
                {
                    // Also the second half of a reset after LT_GPS_Info_BO_DropTable. On an
                    // existing table it keeps the rows.
                    coneection.CreateTable<BO.LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }


        public bool LT_GPS_Info_BO_Insert(BO.LT_GPS_Info_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db")))
                {
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }


        public List<BO.LT_GPS_Info_BO> LT_GPS_Info_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db")))
                {
                    return coneection.Table<BO.LT_GPS_Info_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {

                return null;
            }
        }



        public bool LT_GPS_Info_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db")))
                {
                    // Clears the rows only. Unlike LT_GPS_Info_BO_DropTable, the table definition
                    // stays, so no CreateTable is needed before the next insert.
                    coneection.DeleteAll<BO.LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }


        public bool LT_GPS_Info_BO_Update(BO.LT_GPS_Info_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db")))
                {
                    // No WHERE clause, so _et is overwritten on every row in the table, not only
                    // on a row matching bo. No other field of bo is read.
                    coneection.Execute("update LT_GPS_Info_BO set _et=?", bo._et);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        //=========Location_Service_BO==========

        public bool Location_Service_BO_CreateTable()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db")))
                {
                    coneection.CreateTable<BO.Location_Service_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }


        public bool Location_Service_BO_Insert(BO.Location_Service_BO bo)
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db")))
                {
                    coneection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        public List<BO.Location_Service_BO> Location_Service_BO_Select()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db")))
                {
                    return coneection.Table<BO.Location_Service_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }

        public bool Location_Service_BO_Delete_All()
        {
            try
            {
                using (var coneection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db")))
                {
                    coneection.DeleteAll<BO.Location_Service_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }




        //=========Main_Master_BO==========

        public bool Main_Master_BO_CreateTable()
        {
            try
            {
                // This section names its file Main_Master_BO.db but stores the Master_BO class.
                // The raw queries further down refer to the table as Master_BO.
                using (var conn = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db")))
                {
                    conn.CreateTable<BO.Master_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }



        public bool Main_Master_BO_Insert(List<BO.Master_BO> bo)
        {
            try
            {
                using (var conn = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db")))
                {
                    // One transaction covers the whole list, as in Database_Update_BO_Insert. A
                    // failing row rolls back the whole batch, and the method returns false without
                    // logging.
                    conn.InsertAll(bo, true);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        public List<BO.Master_BO> Main_Master_BO_Select()
        {
            try
            {
                using (var conn = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db")))
                {
                    return conn.Table<BO.Master_BO>().ToList();

                }

            }
            catch (SQLiteException ex)
            {

                // Failure returns null without a log entry, as in every Main_Master_BO method.
                return null;
            }
        }

        public List<BO.Master_BO> Main_Master_BO_Select(int _master_type)
        {
            try
            {
                using (var conn = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db")))
                {
                    // The int is turned into text before binding, so 5 becomes the parameter "5".
                    // Rows with that _Unique_ID come back sorted by _Name; no match gives an empty
                    // list, and a failure gives null.
                    return conn.Query<BO.Master_BO>("select * from Master_BO where _Unique_ID=? order by _Name", _master_type.ToString());

                }
            }
            catch (SQLiteException ex)
            {

                return null;
            }
        }

        public List<BO.Master_BO> Main_Master_BO_Select_OrderBy_Code(int _master_type)
        {
            try
            {
                using (var conn = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db")))
                {
                    // Same filter as the overload above; only the sort column differs, _Code
                    // instead of _Name. Both methods return the same rows in a different order.
                    return conn.Query<BO.Master_BO>("select * from Master_BO where _Unique_ID=? order by _Code", _master_type.ToString());

                }
            }
            catch (SQLiteException ex)
            {

                return null;
            }
        }

        public bool Main_Master_BO_Delete_All()
        {
            try
            {
                using (var conn = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db")))
                {
                    // Clears all Master_BO rows in one call while the table stays.
                    // Main_Master_BO_Insert can refill it right after without recreating it.
                    conn.DeleteAll<BO.Master_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {

                return false;
            }
        }






    }
}

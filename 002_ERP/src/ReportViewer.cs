/*
 * Writes a report's bytes to a file under the download folder and opens it in whatever installed
 * app handles PDF or Excel, returning the outcome in a Result_BO. A report_format of "1" means PDF
 * and "2" means Excel. Any exception along the way, including the lack of a viewer app, becomes
 * _Result false with an explanatory message.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.IO;
using System.Linq;

namespace ERP
{
    public class ReportViewer : Activity
    {


        public Result_BO Show_Report(byte[] bytes, string file_name, string report_format)
        {
            Result_BO rbo = new Result_BO();
            try
            {

                try
                {
                    // Without write permission it asks for it and returns _Result true at once,
                    // with nothing written; an exception inside this check is swallowed and the
                    // file is written anyway.
                    if (ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.WriteExternalStorage }, 1);
                        rbo._Result = true;
                        return rbo;
                    }
                }
                catch (Exception) { }
                Intent intent = new Intent(Intent.ActionView);
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.NewDocument);

                // For file_name "Sales" and format "1" the file is Sales.PDF; any other format
                // gets .Xls, and an existing file of that name is overwritten.
                string path = MyStatic_Class._Report_Download_Path + "/" + file_name + "." + (report_format == "1" ? "PDF" : "Xls");
                File.WriteAllBytes(path, bytes);

                Java.IO.File newFile = new Java.IO.File(path);

                newFile.SetReadable(true);



                Android.Net.Uri androidUri = null;
                try
                {

                    androidUri = Android.Net.Uri.FromFile(newFile);
                }
                catch (Exception ) { }

                try
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                    {
                        androidUri = FileProvider.GetUriForFile(Application.Context, Application.Context.ApplicationContext.PackageName + ".provider", newFile);
                    }
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                }
                catch (Exception ) { }

                if (report_format == "1")
                    
                    intent.SetDataAndType(androidUri, "application/pdf");

                else if (report_format == "2")

                    intent.SetDataAndType(androidUri, "application/vnd.ms-excel");
                

                Application.Context.StartActivity(intent);
                rbo._Result = true;
            }
            catch (Exception ex)
            {
                rbo._Result = false;
                rbo._Message = "For report view please install another (WPS Office for excel and adobe reader for pdf) apps from google play store."+ex.Message;


            }
            return rbo;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Helpers shared by the screens: connection check, progress dialog, number and date parsing,
    /// image addresses and the lists read from the local master cache.
    /// </summary>
    public class MyCommon_BLL
    {
        /// <summary>
        /// Worker threads have no activity at hand, so this form asks through the application
        /// context.
        /// </summary>
        public bool isInternetAviable()
        {
            return isInternetAviable(Application.Context);
        }

        public bool isInternetAviable(Context ctx)
        {
            try
            {
                ConnectivityManager cm = (ConnectivityManager)ctx.GetSystemService(Context.ConnectivityService);
                NetworkInfo ni = cm.ActiveNetworkInfo;
                return ni != null && ni.IsConnected;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The dialog is returned without being shown; callers show it and dismiss it when their
        /// work ends.
        /// </summary>
        public ProgressDialog Get_ProgressDialog(Context ctx, string message)
        {
            ProgressDialog prodialog = new ProgressDialog(ctx);
            prodialog.Indeterminate = true;
            prodialog.SetMessage(message);
            prodialog.SetCancelable(false);
            return prodialog;
        }

        /// <summary>
        /// Shows the photo stored with the signed-in user; the layout's image stays when there is
        /// none.
        /// </summary>
        public void Set_Login_User_Image(ImageView iv)
        {
            try
            {
                LT_User_Access_BO _me = new DataBase().LT_User_Own_Info_Select();
                if (_me._user_image != null && _me._user_image.Length > 0)
                {
                    Bitmap bm = BitmapFactory.DecodeByteArray(_me._user_image, 0, _me._user_image.Length);
                    if (bm != null)
                    {
                        iv.SetImageBitmap(bm);
                    }
                }
            }
            catch (Exception ex) { }
        }

        public void ShowBannerAd(AdView av)
        {
            try
            {
                MobileAds.Initialize(Application.Context, MyStatic_Class._Ad_AppID);
                av.LoadAd(new AdRequest.Builder().Build());
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Sizes a list inside a scroll view to the sum of its rows and dividers, at most the given
        /// height in dp.
        /// </summary>
        public void setListViewHeightBasedOnChildren(ListView lv, int maxHeightDp)
        {
            try
            {
                IListAdapter adapter = lv.Adapter;
                if (adapter == null)
                {
                    return;
                }
                int totalHeight = 0;
                for (int i = 0; i < adapter.Count; i++)
                {
                    View item = adapter.GetView(i, null, lv);
                    item.Measure(0, 0);
                    totalHeight += item.MeasuredHeight;
                }
                totalHeight += lv.DividerHeight * Math.Max(adapter.Count - 1, 0);
                int maxHeight = (int)(maxHeightDp * lv.Context.Resources.DisplayMetrics.Density);
                ViewGroup.LayoutParams lp = lv.LayoutParameters;
                lp.Height = Math.Min(totalHeight, maxHeight);
                lv.LayoutParameters = lp;
                lv.RequestLayout();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Empty or invalid text gives 0. Thousands separators are accepted, e.g. "12,345.50".
        /// </summary>
        public decimal Convert_Decimal_Value(string s)
        {
            decimal value;
            if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out value)
                || decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        public int Convert_Integer_Value(string s)
        {
            decimal value = Convert_Decimal_Value(s);
            return value > int.MaxValue || value < int.MinValue ? 0 : (int)value;
        }

        /// <summary>
        /// Flags arrive as text: "1" or "true" in any case is true, anything else false.
        /// </summary>
        public bool Convert_Bool_Value(string s)
        {
            return s != null && (s.Trim() == "1" || s.Trim().ToLower() == "true");
        }

        /// <summary>
        /// One element per row under root, one child per column; an empty table gives
        /// MyStatic_Class.Default_Xml_String.
        /// </summary>
        public string Get_XmlString_From_DataTable(System.Data.DataTable dt)
        {
            System.Data.DataSet ds = new System.Data.DataSet("root");
            ds.Tables.Add(dt);
            return ds.GetXml();
        }

        public string Get_User_Image_URL(LT_User_Access_BO u)
        {
            return Get_User_Image_URL_UserId(u._uid, u._cc);
        }

        /// <summary>
        /// The file name is the company code and the user id, the same name the FTP upload writes.
        /// </summary>
        public string Get_User_Image_URL_UserId(string userId, string companyCode)
        {
            return MyStatic_Class._UserImage_URL + companyCode + "_" + userId + ".jpg";
        }

        public string Get_User_Image_FTP(string fileName, string companyCode)
        {
            return MyStatic_Class._UserImage_FTP + companyCode + "_" + fileName + ".jpg";
        }

        public string Get_Bill_Image_URL(string refNo)
        {
            return Get_Image_URL("bill_image", refNo);
        }

        public string Get_Vehicle_Image_URL(string refNo)
        {
            return Get_Image_URL("vehicle_image", refNo);
        }

        public string Get_Customer_Visit_Image_URL(string refNo)
        {
            return Get_Image_URL("visit_image", refNo);
        }

        public string Get_Customer_SHF_Visit_Image_URL(string refNo)
        {
            return Get_Image_URL("shf_visit_image", refNo);
        }

        /// <summary>
        /// Photos sent with a record sit beside the user photos, in a folder per kind, named by the
        /// record's reference.
        /// </summary>
        private string Get_Image_URL(string folder, string refNo)
        {
            return new System.Uri(new System.Uri(MyStatic_Class._UserImage_URL), "../" + folder + "/" + refNo + ".jpg").ToString();
        }

        /// <summary>
        /// Any failure, including the 1.2 second timeout or an error status, counts as "does not
        /// exist".
        /// </summary>
        public bool Is_URL_Exists(string url)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200;
                webRequest.Method = "HEAD";
                using (webRequest.GetResponse())
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public byte[] ResizeImageAndroid(Bitmap bmp, float width, float height)
        {
            Bitmap resized = Bitmap.CreateScaledBitmap(bmp, (int)width, (int)height, true);
            using (MemoryStream ms = new MemoryStream())
            {
                resized.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }

        public bool my_IsValid_EmailAddress(string email)
        {
            try
            {
                return new System.Net.Mail.MailAddress(email).Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The server's date in any readable form becomes yyyy-MM-dd; an unreadable one becomes
        /// today.
        /// </summary>
        public string Get_Valid_DateString(string s)
        {
            DateTime dt;
            if (DateTime.TryParse(s, out dt))
            {
                return dt.ToString("yyyy-MM-dd");
            }
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        public List<Master_BO> Get_Breed(string breedTypeCode)
        {
            return new TempDatabase_Update().Get_Customer_Breed_List().Where(x => x._Parent_Code == breedTypeCode).ToList();
        }

        public List<Master_BO> Get_Customer_Under_Location_Active(string locationCode)
        {
            return new TempDatabase_Update().Get_List(MyEnum.MasterType._customer).Where(x => x._Parent_Code == locationCode && x._Status_Desc == "A").ToList();
        }

        public List<Master_BO> LT_Get_Location(string departmentCode)
        {
            return new TempDatabase_Update().Get_List(MyEnum.MasterType._location).Where(x => x._Parent_Code == departmentCode).ToList();
        }
    }
}

/*
 * Shows one customer read-only. OnCreate sets the layout, and FindViews sets the header and the
 * signed-in user's image. Initial_View then deserializes the LT_Customer_BO extra and writes each
 * field into its labelled TextView. If the extra is missing or cannot be read, the screen stays
 * open and shows a message instead of the fields.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Read-only view of one customer: the fields the entry screen shows, from the
    /// LT_Customer_BO extra (JSON) that the customer list passes.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Detail_Activity : Activity
    {
        /// <summary>
        /// Replaced by the deserialized object in Initial_View; this first instance is only what
        /// the field holds if deserialization throws before the assignment.
        /// </summary>
        private BO.LT_Customer_BO _cbo = new BO.LT_Customer_BO();
        /// <summary>
        /// Passed by the customer list (1); there is only the one view.
        /// </summary>
        private int _option = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_Detail_Layout);
            _option = Intent.GetIntExtra("option", 1);
            FindViews();
            Initial_View();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.tv_header_text).Text = "CUSTOMER DETAIL";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgUser));
        }

        private void Initial_View()
        {
            try
            {
                // A missing or malformed extra throws here, and the JSON text null yields a null
                // object, so the next line throws; either way control goes to the catch before any
                // label is written.
                _cbo = JsonConvert.DeserializeObject<BO.LT_Customer_BO>(Intent.GetStringExtra("LT_Customer_BO"));
                // A field that is null still shows its label alone, because string concatenation
                // treats null as an empty string.
                FindViewById<TextView>(Resource.Id.tv_cid).Text = "Customer ID : " + _cbo._cid;
                FindViewById<TextView>(Resource.Id.tv_customer_name).Text = "Name : " + _cbo._cnm;
                FindViewById<TextView>(Resource.Id.tv_customer_address).Text = "Address : " + _cbo._cad;
                FindViewById<TextView>(Resource.Id.tv_email).Text = "Email : " + _cbo._cem;
                FindViewById<TextView>(Resource.Id.tv_mobile).Text = "Mobile : " + _cbo._cmo;
                FindViewById<TextView>(Resource.Id.tv_breed).Text = "Breed : " + _cbo._cbreed;
                FindViewById<TextView>(Resource.Id.tv_gps_latitude).Text = "Latitude : " + _cbo._lat;
                FindViewById<TextView>(Resource.Id.tv_gps_longitude).Text = "Longitude : " + _cbo._lng;
                FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _cbo._lnm;
                FindViewById<TextView>(Resource.Id.tv_officer).Text = "Assigned Officer : " + _cbo._onm;
                FindViewById<TextView>(Resource.Id.tv_flock_size).Text = "Flock Size : " + _cbo._fnm;
                FindViewById<TextView>(Resource.Id.tv_tpec).Text = "TPEC : " + _cbo._tnm;
                FindViewById<TextView>(Resource.Id.tv_cust_type).Text = "Type : " + _cbo._ctype_nm;
                FindViewById<TextView>(Resource.Id.tv_status).Text = "Status : " + _cbo._st_a;
            }
            catch (Exception ex)
            {
                // Shown for any failure in the block, so the screen stays open with whatever the
                // labels held from the layout.
                new MyMessageForm().Information_Message(this, "Customer information not found.");
            }
        }
    }
}

/*
 * Checks whether the device can report a position, and runs that check once as soon as the screen
 * opens. The location service must be on, and GoogleMap_Utility is then asked for the current
 * location. Its coordinates and place fields are shown in a text view. The device counts as
 * compatible when a location comes back whose longitude is not the string "0"; otherwise the user
 * is told to try elsewhere. Pressing the button repeats the check.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Graphics;
using Plugin.Geolocator;
using Android.Support.V7.App;
using Plugin.Geolocator.Abstractions;
using Android.Util;
using Android.Hardware;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Content.PM;
using Firebase.Messaging;
using Android.Views.InputMethods;
using Android.Media;

namespace ERP
   
{
    [Activity(Label = " ",ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Compability_Check_Activity : Activity
    {
        #region ========================== CLASS VARIALBLE AREA ======================
        Button btn_check;
       
        TextView tv_text;
      

        #endregion


        #region ========================== ACTIVITY EVENTS =========================
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // Reuses the location layout: its edit button and company-code text view serve as the
            // check button and the result area.
            SetContentView(Resource.Layout.LT_Get_Location_Layout);

            FindViews();
          
            HandleEvents();
        }

        private void FindViews()
        {
            this.FindViewById<TextView>(Resource.Id.title_text).Text = "COMPABILITY CHECK";
            new MyCommon_BLL().Set_Login_User_Image(this.FindViewById<ImageView>(Resource.Id.login_user_img));

            btn_check = FindViewById<Button>(Resource.Id.btn_py_edit);
            tv_text = FindViewById<TextView>(Resource.Id.tv_com_code);

            btn_check.Visibility = ViewStates.Visible;
        }

        private void HandleEvents()
        {
            btn_check.Click += btn_check_Click;
            // Fires the handler right after attaching it, so the check runs when the screen opens.
            btn_check.PerformClick();
        }
        #endregion
      

        #region ========================== BUTTON EVENTS =========================
      

      
        /// <summary>
        /// async void because it is an event handler. Any exception, including one from the
        /// location call, is swallowed by the catch below.
        /// </summary>
        private async void btn_check_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                    return;
                }
                BO.LT_Location_BO loc_bo = new BO.LT_Location_BO();
                loc_bo = await new GoogleMap_Utility().Get_Current_Location_Test(this);

                // The fields are shown before the result test, so the user sees what was found
                // even when it counts as a failure.
                tv_text.Text = "Latitude : " + loc_bo._latitude + "\nLongitude : " + loc_bo._longitude + "\nCountry : " + loc_bo._country + "\nDivision : " + loc_bo._division + "\nDistrict : " + loc_bo._district + "\nThana : " + loc_bo._thana + "\nArea : " + loc_bo._area + "\nSub Area : " + loc_bo._sub_area;

                // A longitude of "0" is treated as no fix.
                if (loc_bo != null && loc_bo._longitude != "0")
                {
                    new MyMessageForm().Succesfull_Message(this, "Your mobile is fully compatible.");
                    return;
                }
                else
                {
                    new MyMessageForm().Information_Message(this, "Location cannot found. Please check again for compability in different place.");
                    return;
                }
            }
            catch (Exception) { }
        }
       
      
      

        #endregion

    }
}

/*
 * Entry screen that makes sure the local user-access table exists and goes straight to login when
 * it already holds a row. Otherwise it waits for a choice: yes opens login, and no opens company
 * setup, but only after internet and location checks pass. A banner ad is loaded into the layout.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace ERP
{
    [Activity(Label = "Sales Team Tracker Plus Ordering", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Welcome_Activity : Activity
    {
        Button btn_no;
        Button btn_yes;
        AdView adView;
        DataBase db = new DataBase();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Welcome_LT_Activity);
            FindViews();
            HandleEvents();
            try
            {
                // The table is created before the select so a first run does not fail on a missing
                // table.
                db.LT_User_Access_BO_CreateTable();
                List<BO.LT_User_Access_BO> lst = new List<BO.LT_User_Access_BO>();
                lst = db.LT_User_Access_BO_Select();

                // With a stored user, login opens at once; this activity is not finished, so Back
                // returns here.
                if (lst.Count > 0)
                {
                    Intent intent = new Intent(this, typeof(UserLoging_Activity));
                    StartActivity(intent);
                }

            }catch (Exception) { }
        }
        void FindViews()
        {
            btn_no = FindViewById<Button>(Resource.Id.btn_ep_nothing);
            btn_yes = FindViewById<Button>(Resource.Id.btn_ep_ok);
            AdView av = FindViewById<AdView>(Resource.Id.adMobView);
            new MyCommon_BLL().ShowBannerAd(av);
        }
        void HandleEvents()
        {
            btn_no.Click += Btn_no_Click;
            btn_yes.Click += Btn_yes_Click;
        }

        void Btn_yes_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(UserLoging_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Company setup needs both a connection and location services; each check stops with its
        /// own message.
        /// </summary>
        void Btn_no_Click(object sender, EventArgs e)
        {
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                return;
            }           
            if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
            {
                new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                return;
            }
            Intent intent = new Intent(this, typeof(LT_Company_Setup_Activity));
            this.StartActivity(intent);
        }
    }
}

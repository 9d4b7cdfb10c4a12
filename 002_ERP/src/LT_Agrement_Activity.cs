/*
 * Shows an agreement screen whose single confirm button opens the company setup screen, but only
 * once an internet connection and an enabled location service are both detected.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;

namespace ERP
{
	[Activity(Label = "Tracker", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class LT_Agrement_Activity : Activity
	{
		Button btn_yes;
		DataBase db = new DataBase();
		Android.Gms.Ads.AdView adView;


		protected override void OnCreate(Bundle savedInstanceState)
		{
			this.ActionBar.Hide();
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.LT_Agreement_Info_View);
			FindViews();
			HandleEvents();
		}

		private void FindViews()
		{
			btn_yes = FindViewById<Button>(Resource.Id.btn_yes);
		}

		private void HandleEvents()
		{
			btn_yes.Click += Btn_yes_Click;
		}

		/// <summary>
		/// Checks run in a fixed order, internet first and then location. The first check that
		/// fails shows its own message and returns, so the setup screen opens only when both pass.
		/// </summary>
		private void Btn_yes_Click(object sender, EventArgs e)
		{

			if (new MyCommon_BLL().isInternetAviable(this) == false)
			{
				new MyMessageForm().Information_Message(this, "Please check your internet connection.");
				return;
			}

			if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
			{
				new MyMessageForm().Information_Message(this, "Please turn on your location service with high accuracy mode.");
				return;
			}

			Intent intent = new Intent(this, typeof(LT_Company_Setup_Activity));
			base.StartActivity(intent);
		}

	}
}

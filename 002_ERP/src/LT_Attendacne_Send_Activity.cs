/*
 * Captures the device's current location as an attendance record and sends it to the server for
 * the logged-in user read from the local database. Opening the screen starts a lookup at once,
 * which fills the text view with the resolved address. The send button fetches the location again
 * rather than reusing that display. Both paths run the lookup on a new background thread behind a
 * progress dialog, and every view change and message goes back through RunOnUiThread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ERP
{
	[Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class LT_Attendacne_Send_Activity : Activity
	{
		Button btn_edit;
		Button btn_send;
		Android.Gms.Ads.AdView adView;
		BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
		Button btn_help;
		TextView tv_text;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			this.ActionBar.Hide();
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.LT_Attendacne_Send);
			FindViews();
			HandleEvents();
		}

		private void FindViews()
		{
			// The user row loaded here supplies the user id that the send path attaches to the
			// record.
			_me = new DataBase().LT_User_Own_Info_Select();
			FindViewById<TextView>(Resource.Id.headertext).Text = "ATTENDANCE SEND";
			new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_product));
			btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
			btn_send = FindViewById<Button>(Resource.Id.btn_save);
			btn_help = FindViewById<Button>(Resource.Id.btn_help);
			tv_text = FindViewById<TextView>(Resource.Id.tv_text);
			btn_edit.Visibility = ViewStates.Visible;
			btn_send.Visibility = ViewStates.Visible;
		}

		private void HandleEvents()
		{
			btn_edit.Click += btn_search_Click;
			btn_send.Click += btn_send_Click;
			btn_help.Click += btn_help_Click;
			// Raising the edit button's click right after wiring it starts a location lookup as
			// soon as the screen is created.
			btn_edit.PerformClick();

		}

		private async void btn_search_Click(object sender, EventArgs e)
		{
			try
			{
				if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
				{
					new MyMessageForm().Information_Message(this, "Please turn on your location service.");
					return;
				}

				if (new MyCommon_BLL().isInternetAviable(this) == false)
				{
					new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
					return;
				}

				var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
				try
				{
					prodialog.Show();

					// The location await runs off the UI thread, so all writes to tv_text and all
					// messages are posted through RunOnUiThread.
					new Thread(new ThreadStart(async delegate
					{
						try
						{
							var bo_tmp = new BO.LT_Location_BO();
							var bo = new BO.LT_Location_BO();
							bo = await new GoogleMap_Utility().Get_Current_Location();
							bo_tmp = bo;

							RunOnUiThread(() =>
							{
								// A longitude of exactly "0" is treated the same as a null result,
								// meaning no usable fix.
								if (bo != null && bo._longitude != "0")
								{
									tv_text.Text = "Latitude : " + bo_tmp._latitude + "\nLongitude : " + bo_tmp._longitude + "\nCountry : " + bo_tmp._country + "\nDivision : " + bo_tmp._division + "\nDistrict : " + bo_tmp._district + "\nThana : " + bo_tmp._thana + "\nArea : " + bo_tmp._area + "\nSub Area : " + bo_tmp._sub_area + "\nAttendance Time : " + bo_tmp._loc_datetime + "\nShort Address : " + bo_tmp._remark;
									return;
								}
								new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
							});

						}
						catch (Exception)
						{
						}
						// Placed after the catch so the dialog is dismissed whether the lookup
						// succeeded or threw.
						prodialog.Dismiss();

					})).Start();
				}
				catch
				{

				}

			}
			catch (Exception)
			{

			}
		}

		private async void btn_send_Click(object sender, EventArgs e)
		{
			try
			{
				if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
				{
					new MyMessageForm().Information_Message(this, "Please turn on your location service.");
					return;
				}

				var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
				try
				{
					prodialog.Show();

					new Thread(new ThreadStart(async delegate
					{
						try
						{
							List<BO.LT_Location_BO> _list = new List<BO.LT_Location_BO>();
							var bo_tmp = new BO.LT_Location_BO();

							var bo = new BO.LT_Location_BO();
							bo = await new GoogleMap_Utility().Get_Current_Location();
							bo_tmp = bo;

							RunOnUiThread(() =>
							{
								tv_text.Text = "Latitude : " + bo_tmp._latitude + "\nLongitude : " + bo_tmp._longitude + "\nCountry : " + bo_tmp._country + "\nDivision : " + bo_tmp._division + "\nDistrict : " + bo_tmp._district + "\nThana : " + bo_tmp._thana + "\nArea : " + bo_tmp._area + "\nSub Area : " + bo_tmp._sub_area + "\nAttendance Time : " + bo_tmp._loc_datetime + "\nShort Address : " + bo_tmp._remark;

							});

							// Only a non-null result whose longitude is not "0" is sent. Otherwise
							// the dialog just closes with no message.
							if (bo != null && bo._longitude != "0")
							{
								bo._Proc_Option = 1;
								bo._user_id = this._me._uid;

								_list = new List<BO.LT_Location_BO>();
								_list.Add(bo);
								// The single-item list is turned into a new object for the web
								// service. That is why the user id and option are set again on the
								// returned object before sending.
								bo = new GoogleMap_Utility().Get_Location_Object_For_WebService(_list);
								bo._user_id = this._me._uid;
								bo._Proc_Option = 1;

								var rbo = new BO.Result_BO();
								rbo = await new LT_WebService_Access().Set_LT_User_Attendance_Ins_Upd_Del(bo);

								// The server's own message is shown either way: as a success
								// message when _Result is true, and as an information message
								// otherwise.
								if (rbo._Result == true)
								{
									RunOnUiThread(() =>
									{
										new MyMessageForm().Succesfull_Message(this, rbo._Message);
									});
								}
								else
								{
									RunOnUiThread(() =>
									{
										new MyMessageForm().Information_Message(this, rbo._Message);
									});
								}
							}

						}
						catch (Exception)
						{
						}
						prodialog.Dismiss();

					})).Start();
				}
				catch
				{

				}




			}
			catch (Exception)
			{

			}
		}

		private async void btn_help_Click(object sender, EventArgs e)
		{
			new MyMessageForm().Information_Message(this, "Loading... Problem Solution : GPS must be ON with high accuracy. Please ON GPS and wait for 30 seconds then send your attendance.");
		}

	}
}

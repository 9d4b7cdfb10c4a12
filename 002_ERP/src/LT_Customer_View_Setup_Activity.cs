/*
 * Lets the user view and change the company's customer view permission stored on the server. On
 * creation it loads the logged-in user from the local database, wires the send button, and asks
 * the server for the current setting to preselect a radio button. Sending first asks for
 * confirmation in a custom dialog. Only the yes button posts the chosen value, and the server's
 * message is shown as the result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;




namespace ERP
{
	[Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class LT_Customer_View_Setup_Activity : Activity
	{
		BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
		RadioButton radio_open, radio_close;
		Button btn_send;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			this.ActionBar.Hide();
			SetContentView(Resource.Layout.LT_Customer_View_Setup);
			FindViews();
			HandleEvents();
			Initial_View();
		}

		private void FindViews()
		{
			// The user id and company code read here are used by both the load request and the
			// save request.
			_me = new DataBase().LT_User_Own_Info_Select();
			FindViewById<TextView>(Resource.Id.headertext).Text = "Customer View Permission";
			new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_product));
			radio_open = (RadioButton)FindViewById(Resource.Id.radio_open);
			radio_close = (RadioButton)FindViewById(Resource.Id.radio_close);
			btn_send = FindViewById<Button>(Resource.Id.btn_save);
			btn_send.Visibility = ViewStates.Visible;
			RelativeLayout lin = FindViewById<RelativeLayout>(Resource.Id.lin_layout);
			lin.RequestFocus();


		}

		private void HandleEvents()
		{
			btn_send.Click += Btn_send_Click;
		}

		private void Initial_View()
		{
			// If loading fails, the radio buttons stay as the layout defines them.
			try
			{
				Populate_Info();
			}
			catch (Exception ex)
			{

			}
		}

		private void Btn_send_Click(object sender, EventArgs e)
		{
			try
			{
				Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
				View mView = LayoutInflater.Inflate(Resource.Layout.Agreement_Dialog_Custom_ControlBox, null);
				Button btnYes = (Button)mView.FindViewById(Resource.Id.btn_yes);
				Button btnNo = (Button)mView.FindViewById(Resource.Id.btn_no);

				TextView Headertext = (TextView)mView.FindViewById(Resource.Id.headertext);
				TextView etext = (TextView)mView.FindViewById(Resource.Id.tvtext);
				Headertext.Text = "Send Info";
				etext.Text = "Do you want to send ?";
				builder.SetView(mView);


				Android.App.AlertDialog alertDialog = builder.Create();
				alertDialog.Show();

				// The confirm dialog is dismissed before the save starts, so the result message
				// appears without it.
				btnYes.Click += (object s, EventArgs ss) =>
				{
					alertDialog.Dismiss();
					Set_Customer_View_Permission();
				};

				btnNo.Click += (object s, EventArgs ss) =>
				{
					alertDialog.Dismiss();
				};


			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Option 1 selects the customer view setting. A returned value of exactly "True" checks
		/// the close button; anything else, including null, checks the open button.
		/// </summary>
		private async void Populate_Info()
		{
			try
			{
				BO.Company_Setup_BO bo = new BO.Company_Setup_BO();
				bo._user_id = _me._uid;
				bo._c_code = _me._cc.ToString();
				bo._option = 1.ToString();
				bo = await new LT_WebService_Access().Get_Company_Setup(bo);
				if (bo._customer_view_permission == "True")
				{
					radio_close.Checked = true;
				}
				else
				{
					radio_open.Checked = true;
				}
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Sends "0" when open is checked and "1" when close is checked, using the same option 1 as
		/// Populate_Info.
		/// </summary>
		private async void Set_Customer_View_Permission()
		{
			try
			{

				BO.Company_Setup_BO bo = new BO.Company_Setup_BO();
				bo._user_id = _me._uid;
				bo._c_code = _me._cc.ToString();
				bo._value = radio_open.Checked ? "0" : "1";
				bo._option = 1.ToString();

				BO.Result_BO rbo = new BO.Result_BO();
				rbo = await new LT_WebService_Access().Set_Company_Setup(bo);

				if (rbo._Result == true)
				{
					new MyMessageForm().Succesfull_Message(this, rbo._Message);
				}
				else
				{
					new MyMessageForm().Information_Message(this, rbo._Message);
				}
			}
			catch (Exception ex)
			{

			}
		}
	}
}

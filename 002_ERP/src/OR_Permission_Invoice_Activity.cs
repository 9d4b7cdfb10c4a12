/*
 * Shows a list of users, each with an invoice-permission flag, and saves the flagged users in one
 * request. The list is fetched on a worker thread for the signed-in user's company code and bound
 * on the UI thread. The header check box overwrites every row's flag. After a confirmation dialog,
 * the send button packs the flagged users' ids into an XML table and saves it with an operation
 * code chosen from the "option" intent extra.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Data;
using BO;

namespace ERP
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
	public class OR_Permission_Invoice_Activity : Activity
	{
		#region Data Members 
		ListView lv_user;
		LT_Adapter_User_Permission adapter_listview;
		List<LT_User_Basic_BO> list_user;
		CheckBox chk_box_all;
		Button btn_send;
		LT_User_Access_BO _me = new LT_User_Access_BO();
		LinearLayout lout_location;
		/// <summary>
		/// Holds the "option" intent extra. Only "2" changes the save operation; any other value,
		/// or a missing extra (null), keeps operation 1.
		/// </summary>
		string _option = "1";
		#endregion

		#region Activity Oveerride
		protected override void OnCreate(Bundle savedInstanceState)
		{
			ActionBar.Hide();
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.LT_User_Location_Assign);
			// FindViews must run before HandleEvents, because the event wiring uses the view
			// fields it fills.
			FindViews();
			Initial_View();
			HandleEvents();
		}
		#endregion

		#region Class Method
		void FindViews()
		{
			try
			{
				// _me supplies the company code and user id used by both the load and the save.
				_me = new DataBase().LT_User_Own_Info_Select();
				TextView tv_header = FindViewById<TextView>(Resource.Id.tv_01);
				tv_header.Text = "Invoice Permission";
				new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.tv_dashboard_right));

				lout_location = FindViewById<LinearLayout>(Resource.Id.linearlay_action);
				chk_box_all = FindViewById<CheckBox>(Resource.Id.item_but);
				lv_user = FindViewById<ListView>(Resource.Id.lv_user_location);
				btn_send = FindViewById<Button>(Resource.Id.btn_sent);
				btn_send.Visibility = ViewStates.Visible;
				_option = Intent.GetStringExtra("option");

				FindViewById<RelativeLayout>(Resource.Id.reletiv01).RequestFocus();
			}
			catch (System.Exception ex)
			{
			}
		}
		void Initial_View()
		{
			try
			{
				// Not awaited, so OnCreate goes on to HandleEvents while the fetch may still be
				// running.
				Populate_ListView();
			}
			catch (System.Exception ex)
			{ }
		}
		private async System.Threading.Tasks.Task Populate_ListView()
		{
			try
			{
				Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
				try
				{
					prodialog.Show();
					// The fetch runs on a separate thread so the progress dialog stays responsive.
					// Binding goes back through RunOnUiThread because the list view may only be
					// changed on the UI thread.
					new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
					{
						try
						{
							LT_User_BO bo = new LT_User_BO();
							bo._cc = _me._cc.ToString();
							// The load always asks with operation 1, whatever _option holds.
							bo._op = 1;
							list_user = await new LT_WebService_Access().Get_Permission_Invoice(bo);
							RunOnUiThread(() => { Bind_User_List(); });
						}
						catch { }
						prodialog.Dismiss();
					})).Start();
				}
				catch { }
			}
			catch (System.Exception)
			{
			}
		}
		void Bind_User_List()
		{
			try
			{

				// A null result leaves the list view without an adapter, so nothing is shown.
				if (list_user != null)
				{
					adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.row_user_permission, list_user, 3);
					lv_user.Adapter = adapter_listview;
				}
			}
			catch { }
		}
		#endregion

		#region Events 
		void HandleEvents()
		{
			chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
			btn_send.Click += Btn_send_Click;
		}
		/// <summary>
		/// Sets every loaded row's _ha flag to match the header box, then builds a new adapter so
		/// all rows redraw with that state.
		/// </summary>
		void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			bool is_check = chk_box_all.Checked;
			foreach (var item in list_user)
			{
				item._ha = is_check;
			}
			adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.row_user_permission, list_user, 3);
			lv_user.Adapter = adapter_listview;
		}
		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
		}
		void Btn_send_Click(object sender, System.EventArgs e)
		{
			try
			{
				Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
				Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.LT_Alert_Dialog_1, null);
				Button btn_okay = view.FindViewById<Button>(Resource.Id.btn_ok);
				Button btn_cancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
				TextView tv_msg_head = view.FindViewById<TextView>(Resource.Id.textView_one);
				TextView tv_msg_body = view.FindViewById<TextView>(Resource.Id.textView_two);

				tv_msg_head.Text = "Save Info";
				tv_msg_body.Text = "Do you want to save ?";
				builder.SetView(view);
				Android.App.AlertDialog ad = builder.Create();
				ad.Show();

				// The save runs on the UI thread after the confirmation dialog is closed.
				btn_okay.Click += delegate
				{
					ad.Dismiss();
					BO.Result_BO result = new BO.Result_BO();
					LT_User_Location_BO bo = new LT_User_Location_BO();
					// Get_User_Object already sets _op to 1; the value is replaced here from
					// _option.
					bo = Get_User_Object();
					bo._op = 1;
					if (_option == "2")
					{
						bo._op = 2;
					}
					result = new LT_WebService_Access().Set_Permission_Invoice(bo);
					if (result._Result)
					{
						new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");

					}
					else
					{
						new MyMessageForm().Failure_Message(this, "Failure.");
					}
				};
				btn_cancel.Click += delegate
				{
					ad.Dismiss();
					return;
				};
			}
			catch (System.Exception)
			{
			}
		}
		#endregion

		#region Get User Information
		LT_User_Location_BO Get_User_Object()
		{
			LT_User_Location_BO bo = new LT_User_Location_BO();
			try
			{
				bo._c_code = _me._cc;
				bo._entry_by = _me._uid.ToString();
				bo._op = 1;
				bo._xml_str = Get_Xml_String();
			}
			catch (System.Exception e)
			{
			}
			return bo;
		}
		/// <summary>
		/// Builds a one-column table with one row per flagged user. For example, flags true, false,
		/// true give rows 0 and 1, holding the first and third users' ids. If no user is flagged,
		/// the table has no rows.
		/// </summary>
		string Get_Xml_String()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("uc"));
			int i = 0;
			foreach (var item in list_user)
			{
				if (item._ha)
				{
					// The row is added with a placeholder value, which the next line overwrites
					// with the id. That works because i counts only flagged users, so it always
					// equals the index of the row just added.
					dt.Rows.Add(1);
					dt.Rows[i]["uc"] = item._id;
					i++;
				}
			}
			return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
		}
		#endregion
	}
}

/*
 * Loads dashboard detail records from a web service for the dashboard item passed in the intent as
 * JSON, and shows them in a list with a search box and a select-all check box. It then sends the
 * typed notification to every record whose `_ha` flag is set. OnCreate reads the item, then runs
 * FindViews, HandleEvents and Initial_View in that order: the handlers need the views, and the
 * load needs the list view. `_list_db` holds the full loaded list and `_list_current` the list on
 * screen. Search builds `_list_current` from `_list_db`, select-all changes `_list_current`, and
 * sending reads `_list_db`. Both lists hold the same record objects, so flags set on filtered rows
 * are seen when the send list is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading;

namespace ERP
{
	[Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class OR_Dashboard_All_Detail_Activity : Activity
	{
		/// <summary>
		/// Replaced in FindViews by the locally stored user record; its `_uid` and `_cc` are copied
		/// into each notification.
		/// </summary>
		BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
		LT_Adapter_Listview_Dashboard_Ordering_Officer adapter_officer = null;
		BO.LT_Dashboard_Single_BO _dash_bo_single = new BO.LT_Dashboard_Single_BO();
		LinearLayout layout_notification;
		SearchView sv_user;
		TextView tv_selectall;
		TextView tv_total_task;
		EditText et_notification;
		CheckBox chk_box_all;
		Button btn_send;
		ListView lv_user;		
		List<BO.OR_Dashboard_Detail_BO> _list_db = new List<BO.OR_Dashboard_Detail_BO>();
		/// <summary>
		/// Starts as its own empty list, but after loading it is the same list object as `_list_db`
		/// until the first non-empty search.
		/// </summary>
		List<BO.OR_Dashboard_Detail_BO> _list_current = new List<BO.OR_Dashboard_Detail_BO>();

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			ActionBar.Hide();
			SetContentView(Resource.Layout.lt_dashboard_ordering_officer_gen_layout);
			// Create your application here
			_dash_bo_single = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));
			// The intent extra must be read before this call, because FindViews puts
			// `_dash_bo_single._title` into the toolbar.
			FindViews();
			HandleEvents();
			Initial_View();
		}

		void FindViews()
		{
			try
			{				
				_me = new DataBase().LT_User_Own_Info_Select();
				FindViewById<TextView>(Resource.Id.toolbar_title).Text = _dash_bo_single._title;
				layout_notification = FindViewById<LinearLayout>(Resource.Id.ln_notification);
				sv_user = FindViewById<SearchView>(Resource.Id.sv_dashboard_user_detail);
				tv_selectall = FindViewById<TextView>(Resource.Id.tv_selectall_ordering_officer);
				tv_total_task = FindViewById<TextView>(Resource.Id.tv_content_ordering_officer);
				lv_user = FindViewById<ListView>(Resource.Id.lv_dashboard_user_detail);
				et_notification = FindViewById<EditText>(Resource.Id.et_ordering_officer_for_notification);
				et_notification.Hint = "Write notification by english or your own language";
				chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_selectall_ordering_officer_user_detail);
				sv_user.SetQueryHint("Search by Officer name or user id");
				btn_send = FindViewById<Button>(Resource.Id.btn_send_ordering_officer);
				btn_send.Visibility = ViewStates.Visible;
				FindViewById<RelativeLayout>(Resource.Id.toolbar).RequestFocus();
			}
			catch (Exception ex)
			{
			}
		}

		void HandleEvents()
		{
			try
			{
				btn_send.Click += Btn_send_Click;
				sv_user.QueryTextChange += SearchView_QueryTextChange;
				chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
			}
			catch (Exception ex)
			{
			}
		}

		async void Initial_View()
		{
			try
			{
				// Populate_Listview is not awaited, so this returns as soon as the background load
				// thread starts.
				Populate_Listview();
			}
			catch (Exception ex)
			{
			}
		}

		void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
		{
			try
			{
				// A search typed before loading finishes leaves the adapter unchanged, but the
				// list height is still recalculated.
				if (_list_db.Count > 0)
				{
					_list_current = FindInsideList(e.NewText);
					adapter_officer = new LT_Adapter_Listview_Dashboard_Ordering_Officer(this, Resource.Layout.lt_dashboard_ordering_officer_gen_list_row_layout, _list_current, _dash_bo_single._op);
					lv_user.Adapter = adapter_officer;
				}
				// The available height is passed in dp, for example 1920 px at density 3 gives
				// 640.
				new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
				lv_user.NestedScrollingEnabled = true;
			}
			catch (Exception ex)
			{
			}
		}

		void Btn_send_Click(object sender, EventArgs e)
		{
			try
			{
				AlertDialog.Builder bldr = new AlertDialog.Builder(this);
				View view = LayoutInflater.Inflate(Resource.Layout.yes_no_confirmation_message, null);
				var btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
				var btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
				var tv_header = view.FindViewById<TextView>(Resource.Id.tv_h);
				var tv_msg = view.FindViewById<TextView>(Resource.Id.tv_msg);
				tv_header.Text = "Send Info";
				tv_msg.Text = "Do you want to send notification ?";
				bldr.SetView(view);
				AlertDialog ad = bldr.Create();
				ad.Show();
				btn_yes.Click += (sende, ex) =>
				{
					// Disabling Yes before sending stops a second tap from starting another send
					// while the dialog closes.
					btn_yes.Enabled = false;
					ad.Dismiss();
					int op = 1;
					Set_Notification(op);
				};
				btn_no.Click += (sende, ex) =>
				{
					ad.Dismiss();
				};
			}
			catch { }
		}

		public override void OnBackPressed()
		{
			try
			{
				// The confirmation appears only when the box holds non-whitespace text; otherwise,
				// or on any exception, the screen closes at once.
				if (et_notification.Text.Trim().Length > 0)
				{
					AlertDialog.Builder bldr = new AlertDialog.Builder(this);
					View view = LayoutInflater.Inflate(Resource.Layout.yes_no_confirmation_message, null);
					var btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
					var btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
					var tv_header = view.FindViewById<TextView>(Resource.Id.tv_h);
					var tv_msg = view.FindViewById<TextView>(Resource.Id.tv_msg);
					tv_header.Text = "Back Info";
					tv_msg.Text = "Your are in transaction mode. Do you want to back ?";
					bldr.SetView(view);
					AlertDialog ad = bldr.Create();
					ad.Show();
					btn_yes.Click += (sende, ex) =>
					{
						ad.Dismiss();
						base.OnBackPressed();
					};
					btn_no.Click += (sende, ex) =>
					{
						ad.Dismiss();
					};
				}
				else
				{
					base.OnBackPressed();
				}
			}
			catch (Exception ex)
			{
				base.OnBackPressed();
			}
		}

		void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			try
			{
				bool chk_sattus = chk_box_all.Checked == true ? true : false;
				// Only the rows shown now are changed. Rows hidden by the search keep their flag,
				// and because the objects are shared, the change reaches `_list_db` and so
				// Get_Xml_String.
				if (_list_current.Count > 0)
				{
					foreach (var bo in _list_current)
					{
						bo._ha = chk_sattus;
					}
					adapter_officer = new LT_Adapter_Listview_Dashboard_Ordering_Officer(this, Resource.Layout.lt_dashboard_ordering_officer_gen_list_row_layout, _list_current, _dash_bo_single._op);
					lv_user.Adapter = adapter_officer;
					tv_total_task.Text = "Total List : " + _list_current.Count.ToString();
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Case-insensitive substring match against the name, a space and the id. For example, "ab"
		/// matches a record with `_nm` "Abc" and `_id` "12", because "abc 12" contains it. A query
		/// that spans the space, such as "c 1", matches too.
		/// </summary>
		List<BO.OR_Dashboard_Detail_BO> FindInsideList(string text)
		{
			List<BO.OR_Dashboard_Detail_BO> officers = new List<BO.OR_Dashboard_Detail_BO>();
			try
			{
				officers = _list_db;
				List<BO.OR_Dashboard_Detail_BO> foundOfficers = new List<BO.OR_Dashboard_Detail_BO>();
				if (text != null && text.Length > 0)
				{
					foreach (BO.OR_Dashboard_Detail_BO officer in officers)
					{
						if (officer != null)
						{
							text = text.ToLower();
							if ((officer._nm + " " + officer._id).ToLower().Contains(text))
							{
								foundOfficers.Add(officer);
							}
						}
					}
					return foundOfficers;
				}
			}
			catch
			{

			}
			// Reached on a null or empty query or after an exception; it returns `_list_db`
			// itself, not a copy.
			return officers;
		}

		/// <summary>
		/// Builds a one-column "uc" table holding the `_id` of each record in `_list_db` whose
		/// `_ha` is true, then converts it to XML. Set_Notification rejects the result when it
		/// equals MyStatic_Class.Default_Xml_String.
		/// </summary>
		string Get_Xml_String()
		{
			var _TableColumn = new DataTable();
			_TableColumn.Columns.Add(new DataColumn("uc"));
			int k = 0;
			try
			{
				if (_list_db.Count > 0)
				{
					foreach (var bo in _list_db)
					{
						if (bo._ha)
						{
							_TableColumn.Rows.Add(1);
							// `k` counts only the rows added, so `Rows[k]` is always the row added
							// just above.
							_TableColumn.Rows[k]["uc"] = bo._id;
							k++;
						}
					}
				}
			}
			catch (Exception EX)
			{
			}
			return new MyCommon_BLL().Get_XmlString_From_DataTable(_TableColumn);
		}

		async void Populate_Listview()
		{
			try
			{
				ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
				try
				{
					prodialog.Show();
					// The web call runs on a new thread, and the adapter and views are set back on
					// the UI thread. The progress dialog is dismissed after this, even when the
					// call throws, because the exception is swallowed.
					new Thread(async delegate ()
					{
						try
						{
							_list_db = await new LT_WebService_Access().Get_OR_Dashboard_All_Detail(_dash_bo_single);
							_list_current = _list_db;
							RunOnUiThread(() =>
							{
								try
								{
									// A null result leaves the list, adapter and count text as
									// they were; only the height is recalculated.
									if (_list_db != null)
									{
										adapter_officer = new LT_Adapter_Listview_Dashboard_Ordering_Officer(this, Resource.Layout.lt_dashboard_ordering_officer_gen_list_row_layout, _list_db, _dash_bo_single._op);
										lv_user.Adapter = adapter_officer;
										tv_total_task.Text = "Total List : " + _list_db.Count.ToString();
									}
									new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_user, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
									lv_user.NestedScrollingEnabled = true;
								}
								catch
								{
								}
							});
						}
						catch { }
						prodialog.Dismiss();
					}).Start();
				}
				catch { }
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Requires at least 4 characters after trimming: "  hi " trims to "hi" and is rejected. It
		/// also requires at least one flagged record. It then sends the user, the company value,
		/// the XML, the text and the option, and shows the returned message as a success or as
		/// information.
		/// </summary>
		async void Set_Notification(int Option)
		{
			try
			{
				if (et_notification.Text.Trim().Length < 4)
				{
					new MyMessageForm().Information_Message(this, "Please enter notification. Length minimum 4 character.");
					return;
				}
				BO.LT_Notification_BO nbo = new BO.LT_Notification_BO();
				nbo._uid = _me._uid.ToString();
				nbo._cc = _me._cc.ToString();
				nbo._xml = Get_Xml_String();
				nbo._mes = et_notification.Text.Trim();
				// `_fr` is always "4" on this screen.
				nbo._fr = "4";
				nbo._op = Option.ToString();
				if (nbo._xml == MyStatic_Class.Default_Xml_String)
				{
					new MyMessageForm().Information_Message(this, "Please assign offier for notification.");
					return;
				}
				BO.Result_BO rbo = new BO.Result_BO();
				rbo = await new LT_WebService_Access().Set_Lt_Notification_Info(nbo);
				if (rbo._Result)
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

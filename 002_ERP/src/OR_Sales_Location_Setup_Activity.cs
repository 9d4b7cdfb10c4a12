/*
 * Maintains a list of sales locations fetched from the web service, with a form for adding a
 * location or editing an existing one. The buttons' visibility doubles as the screen's mode: while
 * btn_new is visible the user is browsing; while it is hidden, the form holds either a new entry
 * (empty code) or a loaded row. Saving goes through a confirmation dialog and then refreshes the
 * list. A successful save also marks the screen modified, so the next back press reloads shared
 * static data instead of leaving.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using System.Collections.Generic;
using BO;
using System;

namespace ERP
{
	[Activity(Label = "Product Type Setup", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
	#region Activity class
	public class OR_Sales_Location_Setup_Activity : Activity
	{
		#region Data Memebers
		/// <summary>
		/// Set after a successful save and cleared by OnBackPressed when it starts the reload.
		/// </summary>
		bool _is_modified;
		LT_User_Access_BO _me = new LT_User_Access_BO();
		List<Master_BO> _list = new List<Master_BO>();
		OR_Adapter_Listview_ProductType adapter_listview;
		ListView lv_location;
		Spinner spinner_status;
		SpinnerAdapterCommon adapter;
		List<Master_BO> list_status;
		TextView tv_unique_code;
		EditText et_name;
		TextView tv_total_items;
		Button btn_new;
		Button btn_send;
		Button btn_undo;
		AdView adView;
		#endregion

		#region Page Events

		protected override void OnCreate(Bundle savedInstanceState)
		{
			ActionBar.Hide();
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.OR_Sales_Location_Field_User);
			FindViews();
			Initial_View();
			HandleEvents();
		}
		
		#endregion

		#region Find Views
		void FindViews()
		{
			try
			{
				_me = new DataBase().LT_User_Own_Info_Select();
				TextView tv_header = FindViewById<TextView>(Resource.Id.tv_01);
				tv_header.Text = "Location Setup";
				new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.tv_dashboard_right));
				tv_unique_code = FindViewById<TextView>(Resource.Id.tv_defaultvalue_1);
				et_name = FindViewById<EditText>(Resource.Id.txt_name);
				spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
				tv_total_items = FindViewById<TextView>(Resource.Id.total_count);
				lv_location = FindViewById<ListView>(Resource.Id.listview);
				btn_new = FindViewById<Button>(Resource.Id.btn_new);
				btn_send = FindViewById<Button>(Resource.Id.btn_sent);
				btn_undo = FindViewById<Button>(Resource.Id.btn_deselect);

				FindViewById<RelativeLayout>(Resource.Id.reletiv01).RequestFocus();
			}
			catch (Exception ex)
			{
			}
		}
		#endregion

		#region Load Data Initial
		private void Initial_View()
		{
			try
			{
				new LT_Load_Spinner().Load_Status(this, spinner_status);
				list_status = new TempDatabase_Update().Get_Status_List();
				btn_new.Visibility = ViewStates.Visible;
				btn_undo.Visibility = ViewStates.Gone;
				btn_send.Visibility = ViewStates.Gone;
				Populate_ListView();
			}
			catch (Exception ex)
			{
			}
		}
		#endregion

		#region Evetns Handler
		void HandleEvents()
		{
			btn_new.Click += Button_btn_new_Click;
			btn_undo.Click += Btn_undo_Click;
			btn_send.Click += Btn_send_Click;
			lv_location.ItemClick += Lv_location_ItemClick;
		}
		void Lv_location_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				// The form is in new-entry mode when btn_new is hidden and the code field is
				// empty. Tapping a row is then refused, but while a loaded row is being edited,
				// tapping another row replaces it.
				if (btn_new.Visibility == ViewStates.Gone && tv_unique_code.Text.Trim() == "")
				{
					new MyMessageForm().Information_Message(this, "Already you are new entry mode. So, you cannot view before click on undo button.");
					return;
				}
				else
				{
					Clear_View();
					Master_BO bo = new Master_BO();
					bo = _list[e.Position];
					et_name.Text = bo._Name;
					tv_unique_code.Text = bo._Code.ToString();
					et_name.Text = bo._Name;
					// Selects the spinner position whose index in list_status has a _Code equal to
					// the row's _Status_Desc. If nothing matches, the spinner keeps its previous
					// selection.
					for (int i = 0; i < list_status.Count; i++)
					{
						if (bo._Status_Desc.Equals(list_status[i]._Code))
						{
							spinner_status.SetSelection(i);
							break;
						}
					}
					// Enters edit mode: btn_new is hidden, while undo and send are shown.
					btn_new.Visibility = ViewStates.Gone;
					btn_undo.Visibility = ViewStates.Visible;
					btn_send.Visibility = ViewStates.Visible;
				}
			}
			catch { }
		}
		private void Btn_undo_Click(object sender, EventArgs e)
		{
			try
			{
				// Clear_View empties only the name and code fields; the status spinner keeps its
				// last selection.
				Clear_View();
				btn_new.Visibility = ViewStates.Visible;
				btn_undo.Visibility = ViewStates.Gone;
				btn_send.Visibility = ViewStates.Gone;
			}
			catch { }
		}
		private void Btn_send_Click(object sender, EventArgs e)
		{
			Sales_Location_Set();
		}
		private void Button_btn_new_Click(object sender, EventArgs e)
		{
			try
			{
				Clear_View();
				btn_new.Visibility = ViewStates.Gone;
				btn_undo.Visibility = ViewStates.Visible;
				btn_send.Visibility = ViewStates.Visible;
			}
			catch { }
		}
		public override void OnBackPressed()
		{
			try
			{
				// When something was saved, this back press does not close the screen. It clears
				// the flag and reloads the static data on a worker thread, so the following back
				// press leaves normally.
				if (_is_modified)
				{
					Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
					try
					{
						prodialog.Show();
						new System.Threading.Thread(new System.Threading.ThreadStart(delegate
						{
							try
							{
								_is_modified = false;
								// The argument passed to Load_Initial_Static_Variable is chosen by
								// _has_access_mm: "1" gives 2, and any other value gives 1.
								if (_me._has_access_mm == "1")
								{
									new TempDatabase_Update().Load_Initial_Static_Variable(2);
								}
								else
								{
									new TempDatabase_Update().Load_Initial_Static_Variable(1);
								}
							}
							catch (Exception e)
							{ }
							prodialog.Dismiss();
						})).Start();
					}
					catch { }
				}
				else
				{
					base.OnBackPressed();
				}
			}
			catch (Exception e)
			{
				// If anything above throws, the screen still closes.
				base.OnBackPressed();
			}
		}
		#endregion

		#region User Methods
		private async System.Threading.Tasks.Task Sales_Location_Set()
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

				btn_okay.Click += delegate
				{
					ad.Dismiss();
					bool is_sent = true;
					Result_BO res = new Result_BO();
					Master_BO sm = new Master_BO();
					sm = Get_Sales_Location_Object();
					// An empty name stops the request and shows a toast instead. The trimmed name
					// comes from Get_Sales_Location_Object.
					if (sm._Name == "")
					{
						res._Message = "Please enter name.";
						is_sent = false;
					}
					if (is_sent)
					{
						res = new LT_WebService_Access().Set_Sales_Location(sm);
						if (res._Result)
						{
							_is_modified = true;
							new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
							// Clicking undo returns the form to browse mode and clears it after a
							// successful save.
							btn_undo.PerformClick();
						}
						else
						{
							new MyMessageForm().Failure_Message(this, "Failure.");
						}
					}
					else
					{
						Toast.MakeText(this, res._Message, ToastLength.Long).Show();
					}
					// The list is refetched after every confirmed attempt, whether it succeeded,
					// failed or was blocked by validation.
					Populate_ListView();
				};
				btn_cancel.Click += delegate
				{
					ad.Dismiss();
				};
			}
			catch (Exception ex)
			{
			}
		}

		void Clear_View()
		{
			et_name.Text = "";
			tv_unique_code.Text = "";
		}

		Master_BO Get_Sales_Location_Object()
		{
			Master_BO bo = new Master_BO();
			try
			{
				bo._Code = tv_unique_code.Text.Trim();
				bo._Name = et_name.Text.Trim();
				// Maps the spinner position back to a status code by index in a freshly loaded
				// status list. The mapping relies on that list having the same order as the
				// spinner's items.
				bo._Status_Desc = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
				bo._entry_by = _me._uid;
				bo._c_code = _me._cc;
				// An empty code means a new entry, so _op is 1 (for example, code "" gives 1); a
				// loaded row's code, such as "5", gives 2.
				bo._op = tv_unique_code.Text.Trim() == "" ? 1 : 2;
			}
			catch (Exception ex)
			{
			}
			return bo;
		}
		private async System.Threading.Tasks.Task Populate_ListView()
		{
			try
			{
				_list = await new LT_WebService_Access().Get_Sales_Location();
				if (_list != null)
				{
					adapter_listview = new OR_Adapter_Listview_ProductType(this, Resource.Layout.OR_Sales_Location_Field_User_ListView, _list, 2);
					lv_location.Adapter = adapter_listview;
					// For a list of three locations, this shows "List of Location, Total [3]". A
					// null result leaves the previous adapter and count in place.
					tv_total_items.Text = "List of Location" + ", " + "Total" + " [" + _list.Count.ToString() + "]";
				}
			}
			catch (Exception ex)
			{ }
		}
		#endregion
	}
	#endregion
}

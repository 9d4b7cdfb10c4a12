/*
 * Loads dashboard detail records for the item passed in the intent and shows them in one list
 * using one of two adapters, chosen by the item's `_op`. When `_op` is the decimal text of
 * `_order_detail_element_wise`, each record is copied into a product object and shown with the
 * product adapter. Otherwise the raw records go to the customer dashboard adapter. Loading runs on
 * a background thread behind a progress dialog, and binding happens on the UI thread.
 */
using System;
using System.Collections.Generic;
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
	public class OR_Dashboard_All_Detail_Gen_Activity : Activity
	{
		OR_Adapter_Listview_Product adapter_product = null;
		LT_Adapter_Listview_Customer_Dashboard adapter_customer = null;
		BO.LT_Dashboard_Single_BO _dash_bo_single = new BO.LT_Dashboard_Single_BO();
		ListView listView_product;
		List<BO.OR_Dashboard_Detail_BO> _list_db = new List<BO.OR_Dashboard_Detail_BO>();
		List<BO.OR_Dashboard_Detail_BO> _list_current = new List<BO.OR_Dashboard_Detail_BO>();

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			ActionBar.Hide();
			SetContentView(Resource.Layout.or_dashboard_all_detail_layout);
			// Create your application here
			_dash_bo_single = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));
			FindViews();
			HandleEvents();
			Initial_View();
		}

		void FindViews()
		{
			try
			{
				FindViewById<TextView>(Resource.Id.toolbar_title).Text = _dash_bo_single._title;
				listView_product = FindViewById<ListView>(Resource.Id.lv_dts);
				FindViewById<RelativeLayout>(Resource.Id.toolbar).RequestFocus();
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// No handlers are attached; the list is display only.
		/// </summary>
		void HandleEvents()
		{
			try
			{
			}
			catch (Exception ex)
			{
			}
		}

		async void Initial_View()
		{
			try
			{
				Populate_Listview();
			}
			catch (Exception ex)
			{
			}
		}

		async void Populate_Listview()
		{
			try
			{
				ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
				try
				{
					prodialog.Show();
					new Thread(async delegate ()
					{
						try
						{
							_list_db = await new LT_WebService_Access().Get_OR_Dashboard_All_Detail(_dash_bo_single);
							_list_current = _list_db;
							List<BO.OR_Product_BO> _pbo = new List<BO.OR_Product_BO>();
							BO.OR_Product_BO pbo = new BO.OR_Product_BO();
							// A string comparison, so `_op` must be exactly the plain decimal text
							// of the enum's integer value; for example, a leading zero would fail
							// the test.
							if (_dash_bo_single._op == ((int)MyStatic_Class._dashboard_order_group._order_detail_element_wise).ToString())
							{
								// Copying runs on the background thread, so the UI thread only
								// binds the prepared list.
								foreach (var item in _list_db)
								{
									pbo = new BO.OR_Product_BO();
									pbo._tnm = item._id;
									pbo._pnm = item._nm;
									pbo._unm = item._dg;
									// `_sal` becomes the quantity and `_col` the rate, both turned
									// into decimals by Convert_Decimal_Value.
									pbo._qty = new MyCommon_BLL().Convert_Decimal_Value(item._sal);
									pbo._rate = new MyCommon_BLL().Convert_Decimal_Value(item._col);
									_pbo.Add(pbo);
								}
							}
							RunOnUiThread(() =>
							{
								try
								{
									// Uses the same test as the mapping step. When it is false,
									// `_pbo` stays empty and is not used.
									if (_dash_bo_single._op == ((int)MyStatic_Class._dashboard_order_group._order_detail_element_wise).ToString())
									{						
										adapter_product = new OR_Adapter_Listview_Product(this, Resource.Layout.or_dashboard_all_detail_list_row_layout, _pbo, 3);
										listView_product.Adapter = adapter_product;
									}
									else
									{
										
										adapter_customer = new LT_Adapter_Listview_Customer_Dashboard(this, Resource.Layout.lt_dashboard_all_sub_with_tsp_list_row_layout, _list_db, 1);
										listView_product.Adapter = adapter_customer;
									}
									// The height is limited by the screen height in dp, the same
									// way as the other dashboard lists.
									new MyCommon_BLL().setListViewHeightBasedOnChildren(listView_product, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
									listView_product.NestedScrollingEnabled = true;
								}
								catch
								{

								}
							});
						}
						catch { }
						// Called on this background thread after the UI work is posted, whether or
						// not the load threw.
						prodialog.Dismiss();
					}).Start();
				}
				catch { }
			}
			catch (Exception ex)
			{
			}
		}
	}
}

/*
 * Edits one product line of the in-memory sales order held in
 * MyStatic_Class._sales_order._product_list. The product id and an option come from the intent.
 * The line is loaded from the order list if present, otherwise from the catalog list
 * _list_product_pbo. All five input fields share one handler that recomputes the totals. The order
 * button replaces or appends the line and the cancel button removes it, both working by rebuilding
 * the shared list. Option 4 hides the button row.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Handling orientation and screen size changes here keeps typed values and totals from being
    /// rebuilt on rotation.
    /// </summary>
    [Activity(Label = "Product Details", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_ProductDetails_Activity : Activity
    {
        TextView tv_product_name;
        TextView tv_type_name;
        TextView tv_unit_name;
        EditText et_sale_qty;
        EditText et_vat;
        EditText et_rate;
        EditText et_bns_qty;
        EditText et_discount;
        TextView tv_total_sales_amount;
        TextView tv_total_discount_amount;
        TextView tv_sales_after_discount;
        TextView tv_total_vat_amt;
        TextView tv_net_sales_amount;
        Button btn_cancel;
        Button btn_order;
        string _prd_id;
        /// <summary>
        /// Read from the "option" extra with default 1; the value 4 hides the button row in
        /// FindViews.
        /// </summary>
        int Option;
        decimal bonus_percentage;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_ProductOrder_Screen);
            _prd_id = Intent.GetStringExtra("prdid");
            Option = Intent.GetIntExtra("option", 1);
            FindViews();
            HandleEvents();
            Populate_Product_Details((_prd_id).ToString());
        }
        LinearLayout lout_button;
        void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.tv_action_bar_title).Text = "Product Details";
                tv_product_name = FindViewById<TextView>(Resource.Id.tv_op_prd_name);
                tv_type_name = FindViewById<TextView>(Resource.Id.tv_op_type);
                tv_unit_name = FindViewById<TextView>(Resource.Id.tv_op_unit);
                et_sale_qty = FindViewById<EditText>(Resource.Id.et_op_qty);
                et_vat = FindViewById<EditText>(Resource.Id.et_op_vat);
                et_rate = FindViewById<EditText>(Resource.Id.et_op_rate);
                et_bns_qty = FindViewById<EditText>(Resource.Id.et_op_bns);
                et_discount = FindViewById<EditText>(Resource.Id.et_op_dis);
                tv_total_sales_amount = FindViewById<TextView>(Resource.Id.tv_op_gross);
                tv_total_discount_amount = FindViewById<TextView>(Resource.Id.tv_op_tdis);
                tv_sales_after_discount = FindViewById<TextView>(Resource.Id.tv_op_net);
                tv_total_vat_amt = FindViewById<TextView>(Resource.Id.tv_op_tvat);
                tv_net_sales_amount = FindViewById<TextView>(Resource.Id.tv_op_total);
                btn_cancel = FindViewById<Button>(2131559013);
                btn_order = FindViewById<Button>(Resource.Id.btn_op_addtoList);

                // The row is hidden when Option is 4, so no order or cancel button is shown there.
                lout_button = FindViewById<LinearLayout>(Resource.Id.lt_hd_blank);
                if (Option == 4)
                {
                    lout_button.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    lout_button.Visibility = Android.Views.ViewStates.Visible;
                }
                FindViewById<ScrollView>(Resource.Id.sv_order).RequestFocus();
            }catch (Exception) { }
        }
        void HandleEvents()
        {
            // All five inputs share one handler, so any edit recomputes every total; setting the
            // fields in Populate_Product_Details fires it too.
            et_sale_qty.TextChanged += Et_sale_qty_TextChanged;
            et_rate.TextChanged += Et_sale_qty_TextChanged;
            et_vat.TextChanged += Et_sale_qty_TextChanged;
            et_bns_qty.TextChanged += Et_sale_qty_TextChanged;
            et_discount.TextChanged += Et_sale_qty_TextChanged;
            btn_order.Click += Btn_order_Click;
            btn_cancel.Click += Btn_cancel_Click;
        }
        void Btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                List<BO.OR_Product_BO> lstnew = new List<BO.OR_Product_BO>();
                // The list is rebuilt without every entry whose _pid matches this product; a null
                // list becomes an empty one.
                if (MyStatic_Class._sales_order._product_list != null)
                {
                    foreach (BO.OR_Product_BO r in MyStatic_Class._sales_order._product_list)
                    {
                        if (r._pid != _prd_id)
                        {
                            lstnew.Add(r);
                        }
                    }
                }
                MyStatic_Class._sales_order._product_list = lstnew;
                Toast.MakeText(this, "Successfully remove from your order list.", ToastLength.Short).Show();
                // Only removal reports Ok; Btn_order_Click finishes without SetResult, so the
                // caller sees Canceled for it.
                SetResult(Result.Ok);
                Finish();
            } catch (Exception) { }
        }

        void Btn_order_Click(object sender, EventArgs e)
        {
            try
            {
                // A quantity that converts to 0 is rejected before the list is touched.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim()) == 0)
                {
                    Toast.MakeText(this, "Please enter valid sales quantity.", ToastLength.Long).Show();
                    return;
                }

                List<BO.OR_Product_BO> lstnew = new List<BO.OR_Product_BO>();
                BO.OR_Product_BO bo = new BO.OR_Product_BO();
                bool _isSave = false;
                if (MyStatic_Class._sales_order._product_list != null)
                {
                    // A matching line is replaced by a new object built from the form, keeping
                    // product and type name from the old line. Other lines are copied in order, so
                    // editing B in [A, B] gives [A, B'].
                    foreach (BO.OR_Product_BO r in MyStatic_Class._sales_order._product_list)
                    {
                        if (r._pid == _prd_id)
                        {
                            _isSave = true;
                            bo._pid = _prd_id;
                            bo._rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                            bo._vat = new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim());
                            bo._qty = new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                            bo._dis = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim());
                            bo._bns = new MyCommon_BLL().Convert_Decimal_Value(et_bns_qty.Text.Trim());
                            bo._pnm = r._pnm;
                            bo._unm = tv_unit_name.Text;
                            bo._tnm = r._tnm;
                            lstnew.Add(bo);
                        }
                        else
                        {
                            lstnew.Add(r);
                        }
                    }
                }
                // When the product was not yet in the order, it is appended with names taken from
                // the views: [A, B] plus C gives [A, B, C].
                if (!_isSave)
                {
                    bo._pid = _prd_id;
                    bo._rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                    bo._vat = new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim());
                    bo._qty = new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                    bo._dis = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim());
                    bo._bns = new MyCommon_BLL().Convert_Decimal_Value(et_bns_qty.Text.Trim());
                    bo._pnm = tv_product_name.Text.Trim();
                    bo._unm = tv_unit_name.Text;
                    bo._tnm = tv_type_name.Text;
                    lstnew.Add(bo);
                }
                // The rebuilt list replaces the shared one in a single assignment.
                MyStatic_Class._sales_order._product_list = lstnew;
                Toast.MakeText(this, "Product added succesfully.", ToastLength.Short).Show();
                Finish();
            } catch (Exception) { }
        }

        void Et_sale_qty_TextChanged(object sender, TextChangedEventArgs e)
        {
            Populate_Total();
        }
        void Populate_Total()
        {
            try
            {
                // Discount is per unit and multiplied by quantity, and VAT is charged on the
                // amount after discount. With rate 50, quantity 4, discount 2 and VAT 15, this
                // gives gross 200, discount 8, after discount 192, VAT 28.80 and net 220.80. Bonus
                // quantity does not enter the totals.
                decimal _total_sales_amount = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                decimal _total_discount_amount = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                decimal _sales_after_discount = _total_sales_amount - _total_discount_amount;
                decimal _total_vat_amt = System.Math.Round(_sales_after_discount * (new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim()) / new decimal(100)), 2);

                // "N2" formats with two decimals and the current culture's group separator, for
                // example 1234.5 as "1,234.50" under en-US.
                tv_total_sales_amount.Text = System.Math.Round(_total_sales_amount, 2).ToString("N2");
                tv_total_discount_amount.Text = System.Math.Round(_total_discount_amount, 2).ToString("N2");
                tv_sales_after_discount.Text = System.Math.Round(_sales_after_discount, 2).ToString("N2");
                tv_total_vat_amt.Text = System.Math.Round(_total_vat_amt, 2).ToString("N2");
                tv_net_sales_amount.Text = System.Math.Round(_sales_after_discount +_total_vat_amt,2).ToString("N2");
            }
            catch (Exception) { }
        }
        void Populate_Product_Details(string _prd_id)
        {
            try
            {
                BO.OR_Product_BO bo = new BO.OR_Product_BO();
                bool _isSave = false;
                // The order list is searched first, so a line already ordered shows its edited
                // values instead of catalog defaults. If the order list is null this loop throws
                // and the fields stay empty.
                foreach (BO.OR_Product_BO r in MyStatic_Class._sales_order._product_list)
                {
                    if ((_prd_id).ToString() == r._pid)
                    {
                        _isSave = true;
                        bo = r;
                        break;
                    }
                }
                // If neither list has the product, bo stays the blank object created above, so the
                // fields show its default values.
                if (!_isSave)
                {
                    foreach (BO.OR_Product_BO r in MyStatic_Class._list_product_pbo)
                    {
                        if ((_prd_id).ToString() == r._pid)
                        {
                            bo = r;
                            break;
                        }
                    }
                }

                if (bo != null)
                {
                    tv_product_name.Text = bo._pnm;
                    tv_unit_name.Text = bo._unm;
                    tv_type_name.Text = bo._tnm;
                    // A stored quantity of 0, as on a catalog entry, is shown as 1.
                    et_sale_qty.Text = bo._qty == 0 ? "1" : bo._qty.ToString();
                    et_rate.Text = bo._rate.ToString();
                    et_vat.Text = bo._vat.ToString();
                    et_bns_qty.Text = bo._bns.ToString();
                    et_discount.Text = bo._dis.ToString();
                    Populate_Total();
                }
            }
            catch (Exception) { }
        }
    }
}

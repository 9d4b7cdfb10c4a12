/*
 * Binds product rows for a list, numbering them by position and showing quantity and rate to two
 * decimals. The Option value given at construction decides whether each row's quantity line is
 * shown. Rows are recycled, and every field is written again on each bind.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Adapter for product rows: type, name, unit and rate. Option 3 is the element-wise dashboard,
    /// whose rows also show the quantity sold; the order screen's catalogue rows do not.
    /// </summary>
    public class OR_Adapter_Listview_Product : ArrayAdapter
    {
        Context c;
        List<OR_Product_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public OR_Adapter_Listview_Product(Context context, int resource, List<OR_Product_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _lists.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            var _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // The serial is the one-based position, so the first row reads SN-1 whatever the
            // product's own id is.
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "SN-" + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_product_name).Text = _data._pnm;
            _view.FindViewById<TextView>(Resource.Id.tv_type).Text = "Type : " + _data._tnm;
            _view.FindViewById<TextView>(Resource.Id.tv_unit).Text = "Unit : " + _data._unm;
            TextView tv_qty = _view.FindViewById<TextView>(Resource.Id.tv_qty);
            // N2 gives two decimals with the current culture's group separator, e.g. 1234.5
            // becomes 1,234.50 under an English culture.
            tv_qty.Text = "Sales Qty : " + _data._qty.ToString("N2");
            // Visibility is set in both cases on every bind, since a recycled row would otherwise
            // keep its last state; only Option 3 shows the quantity.
            tv_qty.Visibility = Option == 3 ? ViewStates.Visible : ViewStates.Gone;
            _view.FindViewById<TextView>(Resource.Id.tv_rate).Text = "Rate : " + _data._rate.ToString("N2");

            return _view;
        }
    }
}

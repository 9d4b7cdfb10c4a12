/*
 * Turns each short customer record into a row showing name with id, address and sales location,
 * and reuses the view the list hands back. Option only affects the serial line, which Option 2
 * hides.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using System;
using Android.App;
using BO;

namespace ERP
{
    /// <summary>
    /// Adapter for short customer rows (name and id, address, sales location). When Option is 2
    /// (the one customer chosen on a visit form), the serial number is hidden.
    /// </summary>
    public class LT_Adapter_Listview_Customer_Short : ArrayAdapter
    {
        Context c;
        List<LT_Customer_View_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Customer_Short(Context context, int resource, List<LT_Customer_View_BO> _lists, int Option) : base(context, resource, _lists)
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
            // The item is read by position without a range check; the list asks only for positions
            // below Count.
            LT_Customer_View_BO _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            // The serial counts from one, so position 0 shows SN-1.
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "SN-" + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_customer_name).Text = "Customer : " + _data._cnm + " | " + _data._cid;
            _view.FindViewById<TextView>(Resource.Id.tv_customer_address).Text = "Address : " + _data._cad;
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _data._lnm;
            // Option is fixed when the adapter is built. With 2, every row hides its serial; with
            // any other value, no row's serial visibility is touched.
            if (Option == 2)
            {
                _view.FindViewById<TextView>(Resource.Id.tv_serial).Visibility = ViewStates.Gone;
            }

            return _view;
        }
    }
}

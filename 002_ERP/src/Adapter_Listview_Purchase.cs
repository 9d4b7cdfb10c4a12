/*
 * Binds each licence package in the list to one row, filling its name, description and an
 * officer-count line. A row view handed back by the list is reused rather than inflated again.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// One row per licence package offered for purchase: name, description and number of officers.
    /// </summary>
    public class Adapter_Listview_Purchase : ArrayAdapter
    {
        Context c;
        List<BO.Billing_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public Adapter_Listview_Purchase(Context context, int resource, List<BO.Billing_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this.c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The row id is just the position, so an item's id changes whenever the list is reordered
        /// or items are inserted before it.
        /// </summary>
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
            var item = _lists[position];
            // The inflater is fetched from the context on the first row and kept for every later
            // row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = item._name;
            _view.FindViewById<TextView>(Resource.Id.tv_desc).Text = item._desc;
            // Concatenation prints the count as given, so 5 shows "No. of Officer : 5"; a null
            // count leaves only the label.
            _view.FindViewById<TextView>(Resource.Id.tv_no_officer).Text = "No. of Officer : " + item._no_officer;
            return _view;
        }

        public event EventHandler ItemButtonClick;
    }
}

/*
 * Binds one collection record to each row of a list, showing nine labelled fields of a
 * Collection_View_BO. Rows that scroll off screen are reused and filled again. The caller keeps
 * the same list it passed in, so a tapped position indexes straight into its own list.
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
    /// Adapter for collection rows of the collection search and verify screens: reference, date,
    /// branch, customer, mode, amount, receipt, entered by and status.
    /// </summary>
    public class OR_Adapter_Listview_Collection : ArrayAdapter
    {
        Context c;
        List<Collection_View_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        /// <summary>
        /// The list is held by reference in _lists, which Count and GetView read, and the same list
        /// is also handed to the base adapter.
        /// </summary>
        public OR_Adapter_Listview_Collection(Context context, int resource, List<Collection_View_BO> _lists, int Option) : base(context, resource, _lists)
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

            // The inflater is looked up once, on the first row bound, and reused for every later
            // row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                // A row is inflated only when the list offers no recycled one; false leaves
                // attaching the row to the list itself.
                _view = inflater.Inflate(resource, parent, false);
            }

            // Every text is set on each call, so a recycled row never keeps the previous record's
            // values; values are shown as they arrive, with no formatting.
            _view.FindViewById<TextView>(Resource.Id.tv_reference).Text = "Ref No : " + _data._ref;
            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Date : " + _data._dt;
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Branch : " + _data._loc;
            _view.FindViewById<TextView>(Resource.Id.tv_customer_name).Text = "Customer : " + _data._nm;
            _view.FindViewById<TextView>(Resource.Id.tv_mode).Text = "Mode : " + _data._pnm;
            _view.FindViewById<TextView>(Resource.Id.tv_amount).Text = "Amount : " + _data._amt;
            _view.FindViewById<TextView>(Resource.Id.tv_receipt).Text = "Receipt : " + _data._rpt;
            _view.FindViewById<TextView>(Resource.Id.tv_entry_by).Text = "Entry By : " + _data._unm;
            _view.FindViewById<TextView>(Resource.Id.tv_status).Text = "Status : " + _data._st;

            return _view;
        }
    }
}

/*
 * Renders bill records as list rows with reference, date, amount, type, description and submitter.
 * Count follows the list passed to the constructor. GetView recycles the given row when there is
 * one, or inflates the layout otherwise, and then sets every text view from the record at that
 * position.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using System;
using Android.App;
using BO;
using Plugin.CurrentActivity;

namespace ERP
{
    public class LT_Adapter_Listview_Bill : ArrayAdapter
    {
        Context c;
        List<LT_Bill_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Bill(Context context, int resource, List<LT_Bill_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The row position is returned as the item id, so ids follow display order.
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
            LT_Bill_BO _data = _lists[position];

            // The layout inflater is fetched lazily and reused for every row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // A non-null view is a recycled row whose six fields are all overwritten below.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            // The reference is shown without a label; the other fields get a prefix.
            _view.FindViewById<TextView>(Resource.Id.tv_reference).Text = _data._ref;
            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Date : " + _data._bdt;
            // The amount is concatenated as stored, with no number formatting applied.
            _view.FindViewById<TextView>(Resource.Id.tv_amount).Text = "Amount : " + _data._bamt;
            _view.FindViewById<TextView>(Resource.Id.tv_type).Text = "Type : " + _data._btpn;
            _view.FindViewById<TextView>(Resource.Id.tv_description).Text = "Description : " + _data._bdesc;
            _view.FindViewById<TextView>(Resource.Id.tv_submitted_by).Text = "Submitted By : " + _data._eby;


            return _view;
        }
    }
}

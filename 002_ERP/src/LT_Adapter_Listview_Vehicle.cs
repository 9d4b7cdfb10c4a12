/*
 * Renders vehicle trip records as list rows with reference, date, start and end meter readings,
 * and distance. Count follows the list passed to the constructor. GetView reuses a recycled row or
 * inflates one, then overwrites its five text views from the record at that position.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using System;
using Android.App;
using BO;
using Plugin.CurrentActivity;
using Android.Graphics;

namespace ERP
{
    public class LT_Adapter_Listview_Vehicle : ArrayAdapter
    {
        Context c;
        List<LT_Vehicle_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Vehicle(Context context, int resource, List<LT_Vehicle_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The row position is returned as the item id.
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
            LT_Vehicle_BO _data = _lists[position];

            // The layout inflater is obtained once from the context and reused for every row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // Only a null view is inflated; recycled rows have all five fields rewritten below.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_reference).Text = _data._ref;
            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Date : " + _data._bdt;
            _view.FindViewById<TextView>(Resource.Id.tv_start_meter).Text = "Start Meter No. : " + _data._bst;
            _view.FindViewById<TextView>(Resource.Id.tv_end_meter).Text = "End Meter No. : " + _data._bend;
            // The distance comes from the record's _dist field and is not computed from the two
            // meter readings here; "KM" is appended with no space.
            _view.FindViewById<TextView>(Resource.Id.tv_distance).Text = "Distance : " + _data._dist + "KM";
            return _view;
        }
    }
}

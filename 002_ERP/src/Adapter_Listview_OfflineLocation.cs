/*
 * Lists stored location fixes as rows, each showing a serial number, the fix time, latitude and
 * longitude. Count follows the list passed to the constructor. GetView reuses a recycled row when
 * given one, or inflates the layout otherwise, and then overwrites all four text views for the
 * record at that position.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.App;
using BO;
using System;
using Plugin.CurrentActivity;
using System.Collections.Generic;

namespace ERP
{
    public class Adapter_Listview_OfflineLocation : ArrayAdapter
    {
        Context c;
        List<LT_Location_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_OfflineLocation(Context context, int resource, List<LT_Location_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The item id is the row position, not anything stored in the location record.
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
            var _data = _lists[position];

            // The inflater is obtained lazily from the context and then reused for every row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // Only a null view is inflated; a recycled one has all four fields rewritten below.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // The serial is the one-based row position, so the first row shows "SN-1". It follows
            // display order, not any field of the record.
            _view.FindViewById<TextView>(Resource.Id.tv_sn).Text = "SN-" + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Time : " + _data._loc_datetime;
            _view.FindViewById<TextView>(Resource.Id.tv_latitude).Text = "Latitude : " + _data._latitude;
            _view.FindViewById<TextView>(Resource.Id.tv_longitude).Text = "Longitude : " + _data._longitude;

            return _view;
        }
    }
}

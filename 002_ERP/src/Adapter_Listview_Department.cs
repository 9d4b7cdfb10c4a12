/*
 * Binds department records to an Android list view, one row per record, through the ArrayAdapter
 * overrides. The list view calls Count to size itself and GetView for each row it shows. GetView
 * reuses a recycled row when it is given one. It fills the row's text views with the record's
 * name, tracking window, interval and status.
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
    public class Adapter_Listview_Department : ArrayAdapter
    {
        Context c;
        List<LT_Department_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public Adapter_Listview_Department(Context context, int resource, List<LT_Department_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The item id is just the row position, so an id names a slot in the list rather than a
        /// department and changes if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Count reads the list passed to the constructor directly, so it follows that list's
        /// current size.
        /// </summary>
        public override int Count
        {
            get { return _lists.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            var _data = _lists[position];

            // The inflater is looked up on the first GetView call and cached in the field for
            // every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // A non-null view is a recycled row from the list view, and only a null one is
            // inflated. attachToRoot is false because the list view adds the row to itself.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = _data._name;
            _view.FindViewById<TextView>(Resource.Id.tv_tracking_time).Text = "Tracking Time : " + _data._from + " To " + _data._to;
            _view.FindViewById<TextView>(Resource.Id.tv_interval).Text = "Interval : " + _data._interval + " (min)";
            // Only the status code "A" shows Active; any other value, null included, shows
            // Inactive.
            _view.FindViewById<TextView>(Resource.Id.tv_new).Text = "Status : " + (_data._status == "A" ? "Active" : "Inactive");
            _view.FindViewById<TextView>(Resource.Id.tv_uni_id).Text = _data._uni_id;

            return _view;
        }
    }
}

/*
 * Shows tour records as list rows with reference, serial, location, purpose, feedback, date and
 * the person who toured. Count follows the list passed to the constructor. GetView recycles or
 * inflates a row and writes each field of the record at that position. When the adapter is built
 * with Option 2, the serial line is hidden on every row.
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
    public class LT_Adapter_Listview_Tour : ArrayAdapter
    {
        Context c;
        List<LT_Tour_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Tour(Context context, int resource, List<LT_Tour_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The item id equals the row position.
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
            LT_Tour_BO _data = _lists[position];

            // The inflater is fetched lazily from the context and then cached in the field.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // A null view means nothing is available to recycle, so the layout is inflated without
            // attaching it to the parent.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            // The reference is shown without a label.
            _view.FindViewById<TextView>(Resource.Id.tv_reference).Text = _data._ref;
            // The serial is one-based from the row position, so row 0 shows "S.N : 1".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position+1);
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _data._tloc;
            _view.FindViewById<TextView>(Resource.Id.tv_tour_purpose).Text = "Purpose : " + _data._desc;
            _view.FindViewById<TextView>(Resource.Id.tv_tour_feedback).Text = "Feedback : " + _data._fed;
            _view.FindViewById<TextView>(Resource.Id.tv_tour_date).Text = "Date : " + _data._tdt;
            _view.FindViewById<TextView>(Resource.Id.tv_tourby).Text = "Tour By : " + _data._eby ;
            // Option never changes after construction, so every row of an adapter created with 2
            // hides its serial line.
            if (Option == 2)
            {
                _view.FindViewById<TextView>(Resource.Id.tv_serial).Visibility = ViewStates.Gone;
            }


            return _view;
        }
    }
}

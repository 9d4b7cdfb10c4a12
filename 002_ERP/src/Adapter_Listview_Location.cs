/*
 * Shows user-location records as list rows through the ArrayAdapter overrides. Count follows the
 * list handed to the constructor. GetView reuses or inflates a row, then writes the location name,
 * active status and unique id into it. The layout must contain the three text views it looks up,
 * or FindViewById returns null and the assignment fails.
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
    public class Adapter_Listview_Location : ArrayAdapter
    {
        Context c;
        List<LT_User_Location_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Location(Context context, int resource, List<LT_User_Location_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The row position serves as the item id, so ids shift if records are inserted or removed.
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

            // The layout inflater comes from the stored context on the first call and is cached in
            // the field.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // Rows are inflated only when the list view has none to recycle, and are not attached
            // to the parent.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_loc_name).Text = _data._name;
            // Exactly "A" maps to Active; any other status, null included, maps to Inactive.
            _view.FindViewById<TextView>(Resource.Id.tv_new).Text = "Status : " + (_data._status == "A" ? "Active" : "Inactive");
            _view.FindViewById<TextView>(Resource.Id.tv_uni_id).Text = _data._uni_id;


            return _view;
        }
    }
}

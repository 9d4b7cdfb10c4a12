/*
 * Shows daily attendance records as list rows with the date, day name, in and out times, duration,
 * and in and out addresses. Count follows the list given to the constructor. GetView reuses a
 * recycled row or inflates a new one, then overwrites each of the seven text views from the record
 * at that position.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using BO;
using Plugin.CurrentActivity;
using Android.Graphics;

namespace ERP
{
    public class LT_Adapter_Listview_Attendance : ArrayAdapter
    {
        Context _context;
        List<LT_User_Attendance_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Attendance(Context _context, int resource, List<LT_User_Attendance_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }

        /// <summary>
        /// The item id is simply the row position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            var _data = _list[position];

            // The inflater is looked up once from the context and then cached in the field.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // Only a null view is inflated; a recycled one gets all seven fields rewritten below.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Date : " + _data._dt;
            // The day name is shown bare, without a label, unlike the other fields.
            _view.FindViewById<TextView>(Resource.Id.tv_day).Text = _data._dnm;
            _view.FindViewById<TextView>(Resource.Id.tv_in_time).Text = "IN : " + _data._i;
            _view.FindViewById<TextView>(Resource.Id.tv_out_time).Text = "OUT : " + _data._o;
            // The duration is shown as the record holds it; nothing is derived from the in and out
            // times here.
            _view.FindViewById<TextView>(Resource.Id.tv_duration).Text = "Duration : " + _data._dur;
            _view.FindViewById<TextView>(Resource.Id.tv_in_address).Text = "In Address : " + _data._ia;
            _view.FindViewById<TextView>(Resource.Id.tv_out_address).Text = "Out Address : " + _data._oa;
      
            return _view;
        }
    }
}

/*
 * Lists a user's tracked location entries as rows showing address, battery level, speed, tracking
 * time, a serial number and the data type. Count follows the list passed to the constructor.
 * GetView recycles or inflates a row, then writes each field of the record at that position into
 * it. The data-type label is recoloured depending on whether the entry is offline data.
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
    public class LT_Adapter_Listview_Address : ArrayAdapter
    {
        Context _context;
        List<LT_User_Location_Basic_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Address(Context _context, int resource, List<LT_User_Location_Basic_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }

        /// <summary>
        /// The row position is used as the item id.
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

            // The inflater is obtained from the context on first use and reused for every later
            // row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_address).Text = "Address : " + _data._add;            
            // Battery and speed values are appended as stored, with only fixed unit text added: a
            // _bat of 80 shows "Battery : 80%".
            _view.FindViewById<TextView>(Resource.Id.tv_battery).Text = "Battery : " + _data._bat + "%";
            _view.FindViewById<TextView>(Resource.Id.tv_speed).Text = "Speed : " + _data._spd + " (Km)";
            _view.FindViewById<TextView>(Resource.Id.tv_time).Text = "Tracking Time : " + _data._time;
            // The serial is one-based from the row position, so row 0 shows "SN- 1".
            _view.FindViewById<TextView>(Resource.Id.tv_sn).Text = "SN- " + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_data_type).Text = "Data : " + _data._dtype;
            // One colour is used when _dtype contains "Offline" and another otherwise. Contains is
            // case-sensitive, so "offline" takes the second colour, and _dtype must not be null.
            // Both branches set a colour, so a recycled row never keeps the last record's colour.
            _view.FindViewById<TextView>(Resource.Id.tv_data_type).SetTextColor(_data._dtype.Contains("Offline") ? Color.ParseColor("#cc00ff") : Color.ParseColor("#0066ff"));

            return _view;
        }
    }
}

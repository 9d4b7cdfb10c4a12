/*
 * Renders notification records as list rows with a serial, the date, a new-marker text, the
 * subject and the message body. Count follows the list given to the constructor. GetView reuses a
 * recycled row or inflates one, then rewrites all five text views from the record at that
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
    public class LT_Adapter_Listview_Notification : ArrayAdapter
    {
        Context c;
        List<LT_Notification_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Notification(Context context, int resource, List<LT_Notification_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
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
            get { return _lists.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Notification_BO _data = _lists[position];

            // The inflater is looked up once from the context and reused for every later row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // Only a null view is inflated; a recycled row has every field overwritten below.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            
            // The serial is one-based, so position 0 shows "S.N : 1".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position+1);
            _view.FindViewById<TextView>(Resource.Id.tv_date).Text = "Date : " + _data._dt;
            // The _new text is shown as stored, with no label, so whatever marker the record
            // carries appears verbatim.
            _view.FindViewById<TextView>(Resource.Id.tv_new).Text = _data._new;
            _view.FindViewById<TextView>(Resource.Id.tv_subject).Text = "Subject : " + _data._sub;
            // The message body is shown without a prefix.
            _view.FindViewById<TextView>(Resource.Id.tv_message).Text = _data._mes;


            return _view;
        }
    }
}

/*
 * Builds one row per support message with a one-based serial, the date and the message text. The
 * reply line is filled in for every item but made visible only when reply text exists. Because
 * visibility is set on every call in both directions, a reused row never keeps an earlier
 * message's reply on screen.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using BO;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Adapter for the user's support messages: date, message and, once answered, the reply with
    /// its date.
    /// </summary>
    public class LT_Adapter_Listview_Support_Search : ArrayAdapter
    {
        Context c;
        List<LT_Support_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Support_Search(Context context, int resource, List<LT_Support_BO> _lists, int Option) : base(context, resource, _lists)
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
            LT_Support_BO _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // Position 2 shows "S.N : 3".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_support_date).Text = "Date : " + _data._sd;
            _view.FindViewById<TextView>(Resource.Id.tv_support_message).Text = _data._sm;

            TextView tv_reply = _view.FindViewById<TextView>(Resource.Id.tv_reply);
            // The reply date and text are combined, e.g. "Reply (date) : text", before deciding
            // whether the line is shown.
            tv_reply.Text = "Reply (" + _data._fd + ") : " + _data._fm;
            // A reply of only spaces counts as none, because "  ".Trim() is empty, so the line is
            // gone. Trim is called on _fm here, so it is expected not to be null.
            tv_reply.Visibility = _data._fm.Trim() != "" ? ViewStates.Visible : ViewStates.Gone;

            return _view;
        }
    }
}

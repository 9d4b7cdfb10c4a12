/*
 * Binds designation records to list-view rows through the ArrayAdapter overrides. Count reports
 * the size of the list given to the constructor. GetView inflates a row only when the list view
 * passes no recycled one, then writes the record's name, status and unique id into the row's text
 * views.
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
    public class Adapter_Listview_Designation : ArrayAdapter
    {
        Context c;
        List<LT_Designation_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Designation(Context context, int resource, List<LT_Designation_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The position doubles as the item id, so ids follow list order and not the designation
        /// itself.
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

            // The inflater is fetched from the context once and reused for all later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // A recycled row keeps its old text until the assignments below overwrite every field.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = _data._name;
            // The status reads Active only for the exact code "A"; every other value reads
            // Inactive.
            _view.FindViewById<TextView>(Resource.Id.tv_new).Text = "Status : " + (_data._status == "A" ? "Active" : "Inactive");
            _view.FindViewById<TextView>(Resource.Id.tv_uni_id).Text = _data._uni_id;
             

            return _view;
        }
    }
}

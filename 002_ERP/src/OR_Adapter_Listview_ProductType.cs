using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Adapter for the master rows of the product type, warehouse and sales location setup
    /// screens: serial, code, name and status. The three row layouts it is given share the ids.
    /// </summary>
    public class OR_Adapter_Listview_ProductType : ArrayAdapter
    {
        Context c;
        List<Master_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public OR_Adapter_Listview_ProductType(Context context, int resource, List<Master_BO> _lists, int Option) : base(context, resource, _lists)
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
            Master_BO _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_code).Text = "Code : " + _data._Code;
            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = "Name : " + _data._Name;
            // _Status_Desc holds the status code: "A" is Active, anything else Inactive.
            _view.FindViewById<TextView>(Resource.Id.tv_status).Text = "Status : " + (_data._Status_Desc == "A" ? "Active" : "Inactive");

            return _view;
        }
    }
}

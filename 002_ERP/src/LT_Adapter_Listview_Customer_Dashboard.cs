/*
 * Fills one row of a customer breakdown per list item, numbering rows from their position. The
 * three money figures are turned into two-decimal text by a shared decimal converter before they
 * are shown. A view passed back by the list is reused when present, and every text field is
 * rewritten on each call, so nothing from an earlier item stays on the row.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Adapter for the generic rows of an ordering dashboard breakdown (customers): serial, name,
    /// location and mobile with sales, target, collection and achievement.
    /// </summary>
    public class LT_Adapter_Listview_Customer_Dashboard : ArrayAdapter
    {
        Context c;
        List<OR_Dashboard_Detail_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public LT_Adapter_Listview_Customer_Dashboard(Context context, int resource, List<OR_Dashboard_Detail_BO> _lists, int Option) : base(context, resource, _lists)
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
            var _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // Serial numbers are one-based, so position 0 shows SN-1.
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "SN-" + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = _data._nm + " (" + _data._id + ")";
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _data._loc;
            _view.FindViewById<TextView>(Resource.Id.tv_mobile).Text = "Mobile : " + _data._mob;
            // Sales, target and collection go through Amount, while achievement is shown as its
            // raw string followed by a percent sign.
            _view.FindViewById<TextView>(Resource.Id.tv_sales).Text = "Sales : " + Amount(_data._sal);
            _view.FindViewById<TextView>(Resource.Id.tv_target).Text = "Target : " + Amount(_data._tar);
            _view.FindViewById<TextView>(Resource.Id.tv_collection).Text = "Collection : " + Amount(_data._col);
            _view.FindViewById<TextView>(Resource.Id.tv_percent).Text = "Achievement : " + _data._per + " %";

            return _view;
        }

        /// <summary>
        /// Converts the text with MyCommon_BLL's Convert_Decimal_Value and formats it with N2,
        /// which uses the current culture's group separator and two decimals. For example, 12345.6
        /// shows as 12,345.60 under an English culture.
        /// </summary>
        string Amount(string value)
        {
            return new MyCommon_BLL().Convert_Decimal_Value(value).ToString("N2");
        }
    }
}

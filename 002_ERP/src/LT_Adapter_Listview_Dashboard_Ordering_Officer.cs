using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Adapter for the officer rows of an ordering dashboard figure. The figure (_op of
    /// MyEnum.Dashboard_OR) decides which amounts a row shows; the checkbox writes straight back
    /// into the row's _ha flag, which marks the officer as a notification recipient.
    /// </summary>
    public class LT_Adapter_Listview_Dashboard_Ordering_Officer : ArrayAdapter
    {
        Context c;
        List<OR_Dashboard_Detail_BO> _lists;
        int resource;
        LayoutInflater inflater;
        string Option;

        public event EventHandler ItemButtonClick;

        public LT_Adapter_Listview_Dashboard_Ordering_Officer(Context context, int resource, List<OR_Dashboard_Detail_BO> _lists, string Option) : base(context, resource, _lists)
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
            var _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // Collection figures show the collection only; target figures compare sales, target and
            // collection; the other figures are sales figures.
            bool is_collection = Is_Figure(MyEnum.Dashboard_OR.collection, MyEnum.Dashboard_OR.coll_qty, MyEnum.Dashboard_OR.coll_verify, MyEnum.Dashboard_OR.coll_decline,
                MyEnum.Dashboard_OR.od_top_collector, MyEnum.Dashboard_OR.mon_top_collector, MyEnum.Dashboard_OR.mon_coll);
            bool is_target = Is_Figure(MyEnum.Dashboard_OR.target_sales, MyEnum.Dashboard_OR.mon_coll_target, MyEnum.Dashboard_OR.mon_target_vs_col);

            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = _data._nm + " (" + _data._id + ")";
            _view.FindViewById<TextView>(Resource.Id.tv_designation).Text = "Designation : " + _data._dg;
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _data._loc;
            _view.FindViewById<TextView>(Resource.Id.tv_mobile).Text = "Mobile : " + _data._mob;
            Set_Figure(_view.FindViewById<TextView>(Resource.Id.tv_sales), "Sales : " + Amount(_data._sal), !is_collection);
            Set_Figure(_view.FindViewById<TextView>(Resource.Id.tv_target), "Target : " + Amount(_data._tar), is_target);
            Set_Figure(_view.FindViewById<TextView>(Resource.Id.tv_collection), "Collection : " + Amount(_data._col), is_collection || is_target);
            Set_Figure(_view.FindViewById<TextView>(Resource.Id.tv_percent), "Achievement : " + _data._per + " %", is_target);

            // The handler is detached while the tag and Checked are set, so a recycled row does
            // not write this row's value into the item it showed before.
            CheckBox checkbox = _view.FindViewById<CheckBox>(Resource.Id.checkbox);
            checkbox.CheckedChange -= checkbox_CheckedChange;
            checkbox.Tag = position;
            checkbox.Checked = _data._ha;
            checkbox.CheckedChange += checkbox_CheckedChange;

            return _view;
        }

        bool Is_Figure(params MyEnum.Dashboard_OR[] figures)
        {
            foreach (var f in figures)
            {
                if (Option == ((int)f).ToString())
                {
                    return true;
                }
            }
            return false;
        }

        void Set_Figure(TextView tv, string text, bool visible)
        {
            tv.Text = text;
            tv.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        string Amount(string value)
        {
            return new MyCommon_BLL().Convert_Decimal_Value(value).ToString("N2");
        }

        /// <summary>
        /// Stores the user's choice on the item at the tagged position.
        /// </summary>
        private void checkbox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            int position = (int)(sender as CheckBox).Tag;
            _lists[position]._ha = (sender as CheckBox).Checked;
        }
    }
}

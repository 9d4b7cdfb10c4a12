using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Adapter for user permission rows. Each row has a checkbox that writes its state straight
    /// back into the list item's _ha flag; the screen sends the ids of the ticked users.
    /// </summary>
    public class LT_Adapter_User_Permission : ArrayAdapter
    {
        Context c;
        List<LT_User_Basic_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public LT_Adapter_User_Permission(Context context, int resource, List<LT_User_Basic_BO> _lists, int Option) : base(context, resource, _lists)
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

            _view.FindViewById<TextView>(Resource.Id.tv_name).Text = _data._nm + " (" + _data._id + ")";
            _view.FindViewById<TextView>(Resource.Id.tv_designation).Text = "Designation : " + _data._dgn;
            _view.FindViewById<TextView>(Resource.Id.tv_department).Text = "Department : " + _data._dtn;
            _view.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _data._ln;
            // The handler is detached while the tag and Checked are set, so a recycled row does
            // not write this row's value into the item it showed before.
            CheckBox checkbox = _view.FindViewById<CheckBox>(Resource.Id.checkbox);
            checkbox.CheckedChange -= checkbox_CheckedChange;
            checkbox.Tag = position;
            checkbox.Checked = _data._ha;
            checkbox.CheckedChange += checkbox_CheckedChange;

            return _view;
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

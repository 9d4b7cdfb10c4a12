/*
 * Shows per-department access flags as checkable rows and writes each toggle back into the record
 * list. After the user edits, the list itself holds the changed permissions. GetView fills a row's
 * unique id and department name, then binds its checkbox to the row position. The CheckedChange
 * handler reads that position from the checkbox tag and stores the new state in the matching
 * record's _has_access.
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
    public class LT_Adapter_Dept_Permission : ArrayAdapter
    {
        Context c;
        List<LT_User_Location_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public LT_Adapter_Dept_Permission(Context context, int resource, List<LT_User_Location_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The item id equals the row position.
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

            // The inflater is fetched once from the context and then cached.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_uni_id).Text = _data._uni_id;
            _view.FindViewById<TextView>(Resource.Id.tv_dept_name).Text = _data._dept_name;
            CheckBox checkbox = _view.FindViewById<CheckBox>(Resource.Id.checkbox);
            // The handler is detached before Checked is set, so restoring a recycled checkbox for
            // another record does not fire it and overwrite that record's flag. Removing before
            // adding also keeps one subscription per checkbox across rebinds.
            checkbox.CheckedChange -= checkbox_CheckedChange;
            // The tag must be refreshed on every bind, because a recycled checkbox may have
            // belonged to a different position.
            checkbox.Tag = position;
            checkbox.Checked = _data._has_access;
            checkbox.CheckedChange += checkbox_CheckedChange;


            return _view;
        }

        private void checkbox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The tag set in GetView holds the boxed row position, which is unboxed here to find
            // the record to update.
            int position = (int)(sender as CheckBox).Tag;
            _lists[position]._has_access = (sender as CheckBox).Checked;
        }
    }
}

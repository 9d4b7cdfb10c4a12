using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using BO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP
{
    /// <summary>
    /// Adapter for the officer rows of the user assign screen. Each row has a checkbox that writes
    /// its state straight back into the officer's _ha flag, which the task screen reads.
    /// </summary>
    public class LT_Adapter_User_Search_Assign : ArrayAdapter
    {
        Context c;
        List<LT_User_Basic_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_User_Search_Assign(Context context, int resource, List<LT_User_Basic_BO> _lists, int Option) : base(context, resource, _lists)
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
            LT_User_Basic_BO _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_user_id).Text = "ID : " + _data._id;
            _view.FindViewById<TextView>(Resource.Id.tv_user_info).Text = string.Join(", ", new string[] { _data._dgn, _data._dtn, _data._ln }.Where(x => !string.IsNullOrEmpty(x)));

            // The handler is detached while the row is bound, so setting Checked does not write
            // into the officer the recycled row showed before.
            CheckBox checkbox = _view.FindViewById<CheckBox>(Resource.Id.chk_assign);
            checkbox.CheckedChange -= checkbox_CheckedChange;
            checkbox.Text = _data._nm;
            checkbox.Tag = position;
            checkbox.Checked = _data._ha;
            checkbox.CheckedChange += checkbox_CheckedChange;

            return _view;
        }

        private void checkbox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            int position = (int)(sender as CheckBox).Tag;
            _lists[position]._ha = (sender as CheckBox).Checked;
        }
    }
}

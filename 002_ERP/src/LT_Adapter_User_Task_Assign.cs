/*
 * Shows the officers of a task, each with name, id, a comma-separated line of designation,
 * department and location, and a remove button. A button press is passed on through
 * ItemButtonClick with the button itself as sender, so a handler reads the officer id from the
 * button's tag rather than from a position.
 */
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
    /// Adapter for the officers of a task. The remove button raises ItemButtonClick with the button
    /// as sender and the officer's _id as its tag; the caller removes the officer from the same list
    /// and refreshes.
    /// </summary>
    public class LT_Adapter_User_Task_Assign : ArrayAdapter
    {
        Context c;
        List<LT_User_Basic_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;

        public LT_Adapter_User_Task_Assign(Context context, int resource, List<LT_User_Basic_BO> _lists, int Option) : base(context, resource, _lists)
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

            _view.FindViewById<TextView>(Resource.Id.tv_user_name).Text = _data._nm;
            _view.FindViewById<TextView>(Resource.Id.tv_user_id).Text = "ID : " + _data._id;
            // Null or empty parts are dropped before joining. Designation "Officer", an empty
            // department and location "North" give "Officer, North"; if all three are empty, the
            // line is blank.
            _view.FindViewById<TextView>(Resource.Id.tv_user_info).Text = string.Join(", ", new string[] { _data._dgn, _data._dtn, _data._ln }.Where(x => !string.IsNullOrEmpty(x)));

            Button btn_remove = _view.FindViewById<Button>(Resource.Id.btn_remove);
            // The tag holds the officer id rather than the position, so it still names the right
            // officer after earlier rows are removed.
            btn_remove.Tag = _data._id;
            // Removing before adding leaves exactly one subscription on a reused button. Without
            // the removal, each rebinding would add another handler, and one press would raise
            // ItemButtonClick several times.
            btn_remove.Click -= btn_remove_Click;
            btn_remove.Click += btn_remove_Click;

            return _view;
        }

        private void btn_remove_Click(object sender, EventArgs e)
        {
            // The null-conditional call skips raising the event when nothing has subscribed.
            ItemButtonClick?.Invoke(sender, e);
        }
    }
}

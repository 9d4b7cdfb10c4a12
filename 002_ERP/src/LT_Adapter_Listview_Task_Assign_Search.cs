/*
 * Fills one row per task with serial, date, reference and task text, then uses Option to decide
 * whether the assigner and feedback lines appear. Both lines are given text for every item, and
 * only their visibility depends on Option. Option is fixed when the adapter is built, so every row
 * in one list has the same layout.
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
    /// Adapter for the task search rows. Option 1 shows the tasks the user assigned; option 2 the
    /// user's own tasks, with who assigned each and the user's feedback.
    /// </summary>
    public class LT_Adapter_Listview_Task_Assign_Search : ArrayAdapter
    {
        Context c;
        List<LT_Task_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Task_Assign_Search(Context context, int resource, List<LT_Task_BO> _lists, int Option) : base(context, resource, _lists)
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
            LT_Task_BO _data = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // The serial counts from one, so position 4 shows "S.N : 5".
            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_task_date).Text = "Date : " + _data._td;
            _view.FindViewById<TextView>(Resource.Id.tv_task_ref).Text = "Ref : " + _data._rfn;
            _view.FindViewById<TextView>(Resource.Id.tv_task_text).Text = "Task : " + _data._tm;

            TextView tv_task_by = _view.FindViewById<TextView>(Resource.Id.tv_task_by);
            TextView tv_task_feedback = _view.FindViewById<TextView>(Resource.Id.tv_task_feedback);
            tv_task_by.Text = "Assigned By : " + _data._tb;
            tv_task_feedback.Text = "Feedback : " + _data._fm;
            // Both branches set visibility explicitly, so a reused row ends in the right state
            // whatever it showed before. Any Option other than 2, including 1, hides the two
            // lines.
            if (Option == 2)
            {
                tv_task_by.Visibility = ViewStates.Visible;
                tv_task_feedback.Visibility = ViewStates.Visible;
            }
            else
            {
                tv_task_by.Visibility = ViewStates.Gone;
                tv_task_feedback.Visibility = ViewStates.Gone;
            }

            return _view;
        }
    }
}

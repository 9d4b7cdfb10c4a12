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
    /// Adapter for the tasks given to the user on the task feedback search: date, reference, task,
    /// who assigned it and the feedback given so far.
    /// </summary>
    public class LT_Adapter_Listview_Task_Feedback_Search : ArrayAdapter
    {
        Context c;
        List<LT_Task_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Task_Feedback_Search(Context context, int resource, List<LT_Task_BO> _lists, int Option) : base(context, resource, _lists)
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

            _view.FindViewById<TextView>(Resource.Id.tv_serial).Text = "S.N : " + (position + 1);
            _view.FindViewById<TextView>(Resource.Id.tv_task_date).Text = "Date : " + _data._td;
            _view.FindViewById<TextView>(Resource.Id.tv_task_ref).Text = "Ref : " + _data._rfn;
            _view.FindViewById<TextView>(Resource.Id.tv_task_text).Text = "Task : " + _data._tm;
            _view.FindViewById<TextView>(Resource.Id.tv_task_by).Text = "Assigned By : " + _data._tb;
            // A task without feedback says so, so the officer sees what is still to answer.
            _view.FindViewById<TextView>(Resource.Id.tv_task_feedback).Text = _data._fm == "" ? "Feedback : Pending" : "Feedback : " + _data._fm;

            return _view;
        }
    }
}

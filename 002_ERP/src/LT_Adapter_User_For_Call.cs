/*
 * Maps each basic officer record to a row with name, designation, department, location and the
 * mobile number taken from _lc. The view the list hands back is reused, and all five text fields
 * are rewritten on every call, so no earlier officer's data is left on a row.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using BO;

namespace ERP
{
    /// <summary>
    /// Adapter for the officers that may be called. Each row shows the name, the designation,
    /// department and location, and the mobile number (_lc) that a tap dials.
    /// </summary>
    public class LT_Adapter_User_For_Call : ArrayAdapter
    {
        Context _context;
        List<LT_User_Basic_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_User_For_Call(Context _context, int resource, List<LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var _data = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (convertView == null)
            {
                convertView = inflater.Inflate(resource, parent, false);
            }

            // The name is shown on its own, without the id that other user rows append.
            convertView.FindViewById<TextView>(Resource.Id.tv_user_name).Text = _data._nm;
            convertView.FindViewById<TextView>(Resource.Id.tv_designation).Text = "Designation : " + _data._dgn;
            convertView.FindViewById<TextView>(Resource.Id.tv_department).Text = "Department : " + _data._dtn;
            convertView.FindViewById<TextView>(Resource.Id.tv_location).Text = "Location : " + _data._ln;
            // Only the number's text is set here; this adapter attaches no click handler to the
            // row or the number.
            convertView.FindViewById<TextView>(Resource.Id.tv_mobile).Text = "Mobile : " + _data._lc;

            return convertView;
        }

    }
}

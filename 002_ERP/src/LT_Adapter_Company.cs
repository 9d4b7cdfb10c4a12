/*
 * Renders company records as list rows: a serial, the company name and address, the contact
 * person, their mobile number and the count of active officers. Count follows the list given to
 * the constructor. GetView recycles the passed-in row when there is one, or inflates a new one,
 * and then sets every text view from the record at that position.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using BO;
using Plugin.CurrentActivity;

namespace ERP
{
    public class LT_Adapter_Company : ArrayAdapter
    {
        Context _context;
        List<LT_Company_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Company(Context _context, int resource, List<LT_Company_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }

        /// <summary>
        /// The row position is returned as the item id, so ids follow list order.
        /// </summary>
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

            // The layout inflater is looked up once and cached in the field for later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            // convertView is a row the list view is recycling; a new row is inflated only when it
            // is null.
            if (convertView == null)
            {
                convertView = inflater.Inflate(resource, parent, false);
            }

            // The serial is one-based, so position 0 shows "Serial : 1".
            convertView.FindViewById<TextView>(Resource.Id.tv_sn).Text = "Serial : " + (position + 1);
            convertView.FindViewById<TextView>(Resource.Id.tv_c_name).Text = _data._c_name;
            // The address comes from the record's _adress field.
            convertView.FindViewById<TextView>(Resource.Id.tv_address).Text = _data._adress;
            convertView.FindViewById<TextView>(Resource.Id.tv_person_name).Text = "Person : " + _data._name;
            convertView.FindViewById<TextView>(Resource.Id.tv_person_mobile).Text = "Mobile : " + _data._mobile;
            // The officer count is shown as the record holds it; nothing is counted here.
            convertView.FindViewById<TextView>(Resource.Id.tv_total_active_officer).Text = "Total Active Officer : " + _data._no_of_officer;

            return convertView;
        }

    }
}

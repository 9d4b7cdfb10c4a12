/*
 * Feeds a spinner with master items, one plain TextView per row showing the item's name.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Spinner adapter over master items: one text row per item showing its _Name.
    /// </summary>
    public class SpinnerAdapterCommon : BaseAdapter
    {
        Context _context;
        List<Master_BO> _list;

        public SpinnerAdapterCommon(Context _context, List<Master_BO> _list)
        {
            this._context = _context;
            this._list = _list;
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // No item object is returned, so callers read the selection by position from their own
            // list.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view is reused only if it is a TextView; otherwise a new one is made.
            TextView tv = convertView as TextView;
            if (tv == null)
            {
                tv = new TextView(_context);
            }
            tv.Text = _list[position]._Name;
            return tv;
        }
    }
}

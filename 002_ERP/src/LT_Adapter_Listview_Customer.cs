/*
 * Binds customer records to list rows and caches each row's text views in a ViewHolder, so
 * FindViewById runs once per inflated row instead of on every bind. GetView inflates a row and
 * builds its holder only when no recycled view is passed in, and stores the holder on the row as a
 * keyed tag. It then reads the holder back for new and recycled rows alike and writes the record's
 * fields into the cached views. The lock-status line is recoloured on each bind from the record's
 * _st value.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using System;
using Android.App;
using BO;
using Plugin.CurrentActivity;
using Android.Graphics;

namespace ERP
{
    public class LT_Adapter_Listview_Customer : ArrayAdapter
    {
        Context _context;
        List<LT_Customer_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Customer(Context context, int resource, List<LT_Customer_BO> _lists, int Option) : base(context, resource, _lists)
        {
            _context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The item id is the row position, not the customer id.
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
            // Starting at null is harmless, because the holder is always read back from the row's
            // tag after the inflate branch.
            ViewHolder holder = null;

            // The inflater is looked up once from the context and then cached.
            if(inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if(_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();

                holder._cid = _view.FindViewById<TextView>(Resource.Id.tv_cust_id);
                holder._serial = _view.FindViewById<TextView>(Resource.Id.tv_serial);
                holder._name = _view.FindViewById<TextView>(Resource.Id.tv_customer_name);
                holder._address = _view.FindViewById<TextView>(Resource.Id.tv_customer_address);
                holder._email = _view.FindViewById<TextView>(Resource.Id.tv_email);
                holder._mobile = _view.FindViewById<TextView>(Resource.Id.tv_mobile);
                holder._breed = _view.FindViewById<TextView>(Resource.Id.tv_breed);
                holder._cust_type = _view.FindViewById<TextView>(Resource.Id.tv_cust_type);
                holder._flock_size = _view.FindViewById<TextView>(Resource.Id.tv_flock_size);
                holder._tpec = _view.FindViewById<TextView>(Resource.Id.tv_tpec);
                holder._status = _view.FindViewById<TextView>(Resource.Id.tv_new);
                holder._lock_status = _view.FindViewById<TextView>(Resource.Id.tv_lock_status);
                holder._location = _view.FindViewById<TextView>(Resource.Id.tv_location);
                holder._officer = _view.FindViewById<TextView>(Resource.Id.tv_officer);
                // The holder is stored under the tv_cust_id resource id as its key. A keyed tag
                // needs an application resource id, and the read below must use the same key.
                _view.SetTag(Resource.Id.tv_cust_id, holder);
            }
            // This runs for both fresh and recycled rows. A recycled row was built by this
            // adapter, so its tag under this key holds a ViewHolder.
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_cust_id);

            var _data = _lists[position];

            holder._cid.Text = _data._cid;
            // The serial is one-based, so position 0 shows "SN-1".
            holder._serial.Text = "SN-" + (position + 1);
            // The name line joins the name and id with " | ", so name "Ali" with id "C7" shows
            // "Customer : Ali | C7".
            holder._name.Text = "Customer : " + _data._cnm + " | " + _data._cid;
            holder._address.Text = "Address : " + _data._cad;
            holder._email.Text = "Email : " + _data._cem;
            holder._mobile.Text = "Mobile : " + _data._cmo;
            holder._breed.Text = "Breed : " + _data._cbreed;
            holder._flock_size.Text = "Flock Size : " + _data._fnm;
            holder._tpec.Text = "TPEC : " + _data._tnm;
            holder._cust_type.Text = "Type : " + _data._ctype_nm;
            // _st_a fills the status line and _st fills the lock-status line; they are separate
            // fields of the record.
            holder._status.Text = "Status : " + _data._st_a;
            holder._lock_status.Text = "Lock Status : " + _data._st;
            holder._location.Text = "Location : " + _data._lnm;
            holder._officer.Text = "Assigned Officer : " + _data._onm;
            // _st is upper-cased before the comparison, so "Lock" and "lock" also turn dark red,
            // and any other value turns blue. _st must not be null.
            holder._lock_status.SetTextColor(_data._st.ToUpper() == "LOCK" ? Color.DarkRed : Color.Blue);
            // Visibility is set on every bind, so whatever an earlier bind or the layout left on
            // this view is replaced.
            holder._lock_status.Visibility = ViewStates.Visible;

            return _view;
        }

        /// <summary>
        /// The holder derives from Java.Lang.Object because View.SetTag takes a Java object, which
        /// a plain C# class is not.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView _cid { get; set; }
            public TextView _serial { get; set; }
            public TextView _name { get; set; }
            public TextView _address { get; set; }
            public TextView _email { get; set; }
            public TextView _mobile { get; set; }
            public TextView _breed { get; set; }
            public TextView _flock_size { get; set; }
            public TextView _tpec { get; set; }
            public TextView _cust_type { get; set; }
            public TextView _status { get; set; }
            public TextView _lock_status { get; set; }
            public TextView _location { get; set; }
            public TextView _officer { get; set; }
        }
    }
}

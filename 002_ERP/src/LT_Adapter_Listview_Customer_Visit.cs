/*
 * Binds customer-visit records to list rows through a cached ViewHolder and opens a detail screen
 * when a row's detail image is tapped. GetView inflates and caches views only for new rows, fills
 * them, hides the serial when Option is 2, and tags the detail image with its row position. The
 * click handler reads that tag and serializes the matching record to JSON. It then starts
 * LT_Customer_Visit_Activity with the JSON under "LT_Visit_BO" and with "option" set to 10.
 */
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using System;
using Android.App;
using BO;
using Plugin.CurrentActivity;

namespace ERP
{
    public class LT_Adapter_Listview_Customer_Visit : ArrayAdapter
    {
        Context c;
        List<LT_Visit_BO> _lists;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Customer_Visit(Context context, int resource, List<LT_Visit_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The row position serves as the item id.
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
            ViewHolder holder = null;

            // The inflater is fetched from the context on first use and cached for later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // Views are looked up only when a new row is inflated; recycled rows reuse the holder
            // stored on them.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);

                holder = new ViewHolder();

                holder.tv_ref = _view.FindViewById<TextView>(Resource.Id.tv_reference);
                holder.tv_serial = _view.FindViewById<TextView>(Resource.Id.tv_serial);
                holder.tv_customer_name = _view.FindViewById<TextView>(Resource.Id.tv_customer_name);
                holder.tv_customer_address = _view.FindViewById<TextView>(Resource.Id.tv_customer_address);
                holder.tv_visit_date = _view.FindViewById<TextView>(Resource.Id.tv_visit_date);
                holder.tv_visit_desc = _view.FindViewById<TextView>(Resource.Id.tv_visit_desc);
                holder.tv_visit_fed = _view.FindViewById<TextView>(Resource.Id.tv_feedback);
                holder.tv_collection = _view.FindViewById<TextView>(Resource.Id.tv_collection);
                holder.tv_distance = _view.FindViewById<TextView>(Resource.Id.tv_distance);
                holder.tv_visit_by = _view.FindViewById<TextView>(Resource.Id.tv_visitby);
                holder.img_map = _view.FindViewById<ImageView>(Resource.Id.img_map);
                holder.img_detail = _view.FindViewById<ImageView>(Resource.Id.img_detail);
               
                // The holder is kept under the tv_reference resource id, and the read below must
                // use the same key.
                _view.SetTag(Resource.Id.tv_reference, holder);
            }

            // This read covers both new and recycled rows, since each row this adapter builds
            // carries its holder under this key.
            holder = (ViewHolder)_view.GetTag(Resource.Id.tv_reference);

            LT_Visit_BO _data = _lists[position];

            holder.tv_ref.Text = _data._ref;
            // The serial is the bare one-based position, so row 0 shows "1".
            holder.tv_serial.Text = (position + 1).ToString();
            holder.tv_customer_name.Text = "Customer : " + _data._cnm;
            holder.tv_customer_address.Text = "Address : " + _data._cad;
            holder.tv_visit_date.Text = "Date : " + _data._endt;
            holder.tv_visit_desc.Text = "Purpose : " + _data._desc;
            holder.tv_visit_fed.Text = "Feedback : " + _data._fed;
            // The amount goes through Convert_Decimal_Value and then "N2", which gives two
            // decimals and group separators for the current culture. Under an English culture,
            // 1234.5 shows "1,234.50".
            holder.tv_collection.Text = "Collection : " + new MyCommon_BLL().Convert_Decimal_Value(_data._amt).ToString("N2");
            holder.tv_distance.Text = "Distance : " + _data._dist;
            holder.tv_visit_by.Text = "Visited By : " + _data._eby;
            // Option is fixed for the adapter's lifetime, so every row of an adapter built with 2
            // hides its serial.
            if (Option == 2)
            {
                holder.tv_serial.Visibility = ViewStates.Gone;
            }

            // The tag is rewritten on every bind, because a recycled image may have belonged to
            // another position.
            holder.img_detail.Tag = position;
            // Removing before adding keeps exactly one click handler per image, even though
            // GetView runs many times on the same recycled row. Removing a handler that is not
            // attached does nothing.
            holder.img_detail.Click -= img_detail_Clicked;
            holder.img_detail.Click += img_detail_Clicked;

            return _view;
        }

        private void img_detail_Clicked(object sender, EventArgs e)
        {
            // The position comes from the tag set the last time GetView bound this image.
            int position = (int)(sender as ImageView).Tag;
            try
            {
                LT_Visit_BO _data = new LT_Visit_BO();
                _data = _lists[position];

                // The context starts the activity, with the record passed as a JSON string so the
                // receiving screen can rebuild it.
                Intent intent = new Intent(c, typeof(LT_Customer_Visit_Activity));
                intent.PutExtra("LT_Visit_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_data));
                intent.PutExtra("option", 10);
                c.StartActivity(intent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The holder derives from Java.Lang.Object so it can be stored with View.SetTag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView tv_ref { get; set; }
            public TextView tv_serial { get; set; }
            public TextView tv_customer_name { get; set; }
            public TextView tv_customer_address { get; set; }
            public TextView tv_visit_date { get; set; }
            public TextView tv_visit_desc { get; set; }
            public TextView tv_visit_fed { get; set; }
            public TextView tv_collection { get; set; }
            public TextView tv_distance { get; set; }
            public TextView tv_visit_by { get; set; }
            public ImageView img_map { get; set; }
            public ImageView img_detail { get; set; }
        }
    }
}

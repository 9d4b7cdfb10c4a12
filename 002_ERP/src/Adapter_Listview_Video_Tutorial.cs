/*
 * Binds a list of tutorial records to rows of a list view. Each row gets a two-digit sequence
 * number, the module name, and labelled title and description text. The caller supplies the row
 * layout and the list. Count and GetView both read that same list, so its length must not change
 * while the view is showing it.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

namespace ERP
{
	public class Adapter_Listview_Video_Tutorial : ArrayAdapter
	{
		Context c;
		List<BO.App_Tutorial_BO> _lists;
		int resource;
		LayoutInflater inflater;
		int Option;

		public Adapter_Listview_Video_Tutorial(Context context, int resource, List<BO.App_Tutorial_BO> _lists, int Option) : base(context, resource, _lists)
		{
			this.c = context;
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
			get
			{
				return _lists.Count;
			}
		}

		/// <summary>
		/// Reuses the recycled row when one is passed in, so every field is overwritten on each
		/// call. The inflater is fetched on the first call and then kept.
		/// </summary>
		public override View GetView(int position, View _view, ViewGroup parent)
		{
			var item = _lists[position];

			if (inflater == null)
			{
				inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
			}

			if (_view == null)
			{
				_view = inflater.Inflate(resource, parent, false);
			}


			// Pads single-digit numbers with a leading zero. Position 0 shows "01", position 8
			// shows "09", and position 9 shows "10".
			if ((position + 1) > 9)
			{
				_view.FindViewById<TextView>(Resource.Id.gv_Number).Text = (position + 1).ToString();
			}
			else
			{
				_view.FindViewById<TextView>(Resource.Id.gv_Number).Text = "0" + (position + 1).ToString();
			}


			_view.FindViewById<TextView>(Resource.Id.txt_module_name).Text = item._module_name;
			_view.FindViewById<TextView>(Resource.Id.gv_title).Text = "Title : " + item._title;
			_view.FindViewById<TextView>(Resource.Id.gv_desc).Text = "Description : " + item._desc;
			
			return _view;
		}
		public event EventHandler ItemButtonClick;
	}
}

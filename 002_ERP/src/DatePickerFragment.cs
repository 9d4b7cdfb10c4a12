using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace ERP
{
    /// <summary>
    /// Shows a date picker starting at the given date; the chosen date goes to the listener, whose
    /// month is zero-based as Android gives it.
    /// </summary>
    public class DatePickerFragment : DialogFragment
    {
        Context _context;
        DateTime _initial;
        DatePickerDialog.IOnDateSetListener _listener;

        public DatePickerFragment(Context _context, DateTime _initial, DatePickerDialog.IOnDateSetListener _listener)
        {
            this._context = _context;
            this._initial = _initial;
            this._listener = _listener;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new DatePickerDialog(_context, _listener, _initial.Year, _initial.Month - 1, _initial.Day);
        }
    }
}

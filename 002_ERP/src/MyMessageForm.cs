/*
 * Shows a one-message alert dialog in three styles (success, failure and information), each
 * inflated from its own layout. All three methods follow the same path: inflate the layout, put
 * the message into its lbl_message label, wrap the view in an AlertDialog and show it at once. The
 * dialog and view are kept in fields, so each call replaces the references left by the previous
 * one.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AlertDialog = Android.App.AlertDialog;

namespace ERP
{
    public class MyMessageForm
    {
        /// <summary>
        /// Last dialog shown by any of the three methods; a later call overwrites it without
        /// dismissing the earlier one.
        /// </summary>
        AlertDialog al;

        View mView;
        public void Succesfull_Message(Context con, string message)
        {
            var builder = new AlertDialog.Builder(con);
            // The inflater comes from the application context rather than from con, and with a
            // null root the layout's own root layout parameters are not applied.
            mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as
                Android.Views.LayoutInflater).Inflate(Resource.Layout.Message_Successful, null);

            var _lbl_title = mView.FindViewById<TextView>(Resource.Id.lbl_title);
            var _lbl_message = mView.FindViewById<TextView>(Resource.Id.lbl_message);

            _lbl_message.Text = message;
            builder.SetView(mView);
            // con should be an Activity context, since an AlertDialog shown from the application
            // context has no window token to attach to.
            this.al = builder.Create();
            this.al.Show();
        }
        public void Failure_Message(Context con, string message)
        {
            var builder = new AlertDialog.Builder(con);
            mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as
                Android.Views.LayoutInflater).Inflate(Resource.Layout.Message_failure, null);

            var _lbl_title = mView.FindViewById<TextView>(Resource.Id.lbl_title);
            var _lbl_message = mView.FindViewById<TextView>(Resource.Id.lbl_message);

            _lbl_message.Text = message;
            builder.SetView(mView);
            this.al = builder.Create();
            this.al.Show();
        }
        public void Information_Message(Context con, string message)
        {
            var builder = new AlertDialog.Builder(con);
            mView = (Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as
                Android.Views.LayoutInflater).Inflate(Resource.Layout.Message_Info, null);

            var _lbl_title = mView.FindViewById<TextView>(Resource.Id.lbl_title);
            var _lbl_message = mView.FindViewById<TextView>(Resource.Id.lbl_message);

            _lbl_message.Text = message;
            builder.SetView(mView);
            this.al = builder.Create();
            this.al.Show();
        }
    }
}

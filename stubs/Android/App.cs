// Stand-in for Android.App (not a rebuild of Android): activities, services, dialogs and
// fragments as the app calls them, run by StandIn on the one UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { None = 0, Redelivery = 1, Retry = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public string Theme { get; set; }
        public int Icon { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    public class Application : ContextWrapper
    {
        static readonly Application instance = new Application();
        public static Context Context => instance;
    }

    public class ActionBar
    {
        public bool IsShowing { get; private set; } = true;
        public void Hide() { IsShowing = false; }
        public void Show() { IsShowing = true; }
        public string Title { get; set; }
    }

    public class Activity : ContextWrapper
    {
        View content;
        internal readonly List<Dialog> dialogs = new List<Dialog>();
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        public ActionBar ActionBar { get; } = new ActionBar();
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public string Title { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public FragmentManager FragmentManager { get; }
        /// <summary>The content view of the screen (null before SetContentView).</summary>
        public View ContentView => content;
        /// <summary>The dialogs of this window that are showing, oldest first.</summary>
        public IReadOnlyList<Dialog> Dialogs { get { lock (dialogs) return dialogs.Where(d => d.IsShowing).ToList(); } }

        public Activity() { FragmentManager = new FragmentManager(this); }

        internal void Start(Intent intent, Activity resultTo, int requestCode)
        {
            Intent = intent; ResultTo = resultTo; RequestCode = requestCode;
            var label = GetType().GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().FirstOrDefault();
            Title = label?.Label;
        }

        internal void Create() { OnCreate(null); if (!IsFinishing) { OnStart(); OnResume(); } }
        internal void Pause() { OnPause(); }
        internal void Resume() { OnRestart(); OnStart(); OnResume(); }
        internal void Destroy() { OnStop(); OnDestroy(); }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() { Finish(); }

        public void SetContentView(int layoutResID) { content = LayoutInflater.Inflate(layoutResID, null); }
        public void SetContentView(View view) { content = view; }
        public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }
        public View FindViewById(int id) { return content?.FindViewById(id); }

        public override void StartActivity(Intent intent) { Apps.StartActivity(intent, this, -1); }
        public void StartActivityForResult(Intent intent, int requestCode) { Apps.StartActivity(intent, this, requestCode); }
        public void SetResult(Result resultCode) { ResultCode = resultCode; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Apps.Finished(this);
        }

        /// <summary>Finishes this activity and every one below it: the app is closed.</summary>
        public void FinishAffinity()
        {
            List<Activity> all;
            lock (Apps.Stack) all = Apps.Stack.ToList();
            foreach (var a in all) a.Finish();
        }

        public void RunOnUiThread(Action action) { Ui.Post(action); }
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every requested permission comes back Granted with no prompt, where Android asks the
            // user and may answer Denied.
            Ui.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray()));
        }

        internal void AddDialog(Dialog d) { lock (dialogs) { dialogs.Remove(d); dialogs.Add(d); } }
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
        public virtual void OnDestroy() { }
        /// <summary>
        /// Android declares OnBind abstract; here a service that does not override it returns null.
        /// </summary>
        public virtual IBinder OnBind(Intent intent) { return null; }
    }

    /// <summary>A window over the activity that owns it; visible state of the phone's top window.</summary>
    public class Dialog : Java.Lang.Object
    {
        protected readonly Context context;
        View view;
        public bool Cancelable { get; private set; } = true;
        public string TitleText { get; protected set; }
        public string MessageText { get; protected set; }
        public bool IsShowing { get; private set; }

        public Dialog(Context context) { this.context = context; }
        /// <summary>
        /// The theme id is ignored, unlike Android, which styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        public View ContentView => view;
        public void SetContentView(int layoutResID) { view = new LayoutInflater(context).Inflate(layoutResID, null); }
        public void SetContentView(View v) { view = v; }
        public T FindViewById<T>(int id) where T : View { return (T)view?.FindViewById(id); }
        public virtual void SetTitle(string title) { TitleText = title; }
        public void SetCancelable(bool flag) { Cancelable = flag; }
        /// <summary>
        /// Empty body: the choice is dropped, while Android uses it to decide whether a touch
        /// outside the window cancels the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }

        /// <summary>The buttons the dialog itself draws (alerts); positive, negative, neutral.</summary>
        public virtual IReadOnlyList<DialogButton> Buttons => new DialogButton[0];

        public virtual void Show()
        {
            var owner = context as Activity;
            Ui.Invoke(() =>
            {
                IsShowing = true;
                if (owner != null) owner.AddDialog(this);
                // Unlike Android, showing also queues two things into Apps.Shown: the title and
                // message as one trimmed line, then each non-empty text of the content view other
                // than edit fields and buttons.
                if (TitleText != null || MessageText != null) Apps.Shown.Enqueue(((TitleText ?? "") + " " + (MessageText ?? "")).Trim());
                foreach (var t in ViewTexts(view)) Apps.Shown.Enqueue(t);
            });
        }

        static IEnumerable<string> ViewTexts(View v)
        {
            if (v is TextView tv && !(v is EditText) && !(v is Button) && !string.IsNullOrEmpty(tv.Text)) yield return tv.Text;
            if (v is ViewGroup g) foreach (var c in g.Children) foreach (var t in ViewTexts(c)) yield return t;
        }

        public void Hide() { Ui.Post(() => IsShowing = false); }
        public void Dismiss()
        {
            Ui.Post(() =>
            {
                if (!IsShowing) return;
                IsShowing = false;
            });
        }
        public void Cancel() { Dismiss(); }
    }

    public class DialogButton
    {
        readonly Action press;
        internal DialogButton(string text, int which, Action press) { Text = text; Which = which; this.press = press; }
        public string Text { get; }
        /// <summary>-1 positive, -2 negative, -3 neutral.</summary>
        public int Which { get; }
        public void Press() { press(); }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class AlertDialog : Dialog
    {
        readonly List<DialogButton> buttons = new List<DialogButton>();
        protected AlertDialog(Context context) : base(context) { }

        public override IReadOnlyList<DialogButton> Buttons => buttons;
        public void SetMessage(string message) { MessageText = message; }

        internal void AddButton(string text, EventHandler<DialogClickEventArgs> handler, int which)
        {
            buttons.Add(new DialogButton(text, which, () => { handler?.Invoke(this, new DialogClickEventArgs(which)); Dismiss(); }));
        }

        public class Builder
        {
            readonly Context context;
            string title, message;
            View view;
            bool cancelable = true;
            readonly List<Tuple<string, EventHandler<DialogClickEventArgs>, int>> buttons = new List<Tuple<string, EventHandler<DialogClickEventArgs>, int>>();

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }
            public Builder SetTitle(string t) { title = t; return this; }
            public Builder SetMessage(string m) { message = m; return this; }
            public Builder SetView(View v) { view = v; return this; }
            public Builder SetCancelable(bool c) { cancelable = c; return this; }
            public Builder SetIcon(int iconId) { return this; }
            /// <summary>
            /// Each call adds another button, so setting one kind twice gives two buttons; Android
            /// keeps one slot per kind and the later call replaces the earlier.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add(Tuple.Create(text, handler, -1)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add(Tuple.Create(text, handler, -2)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add(Tuple.Create(text, handler, -3)); return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context);
                d.TitleText = title; d.MessageText = message;
                if (view != null) d.SetContentView(view);
                d.SetCancelable(cancelable);
                foreach (var b in buttons.OrderBy(b => b.Item3 == -1 ? 0 : b.Item3 == -2 ? 1 : 2)) d.AddButton(b.Item1, b.Item2, b.Item3);
                return d;
            }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
        /// <summary>
        /// Empty body: the style is ignored, unlike Android, which picks a spinner or a horizontal
        /// bar from it.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }
        public DatePicker DatePicker { get; }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, month, dayOfMonth);
            SetContentView(DatePicker);
            AddButton("OK", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth), -1);
            AddButton("Cancel", null, -2);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
    }

    public class DialogFragment : Fragment
    {
        Dialog dialog;
        public Dialog Dialog => dialog;
        /// <summary>
        /// Android's default builds a plain Dialog; here a fragment that does not override this
        /// shows nothing, because Show skips a null dialog.
        /// </summary>
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return null; }
        /// <summary>
        /// The tag is ignored and the fragment is never added to the manager, so Fragments and
        /// FindFragmentById do not list it, unlike Android.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Owner;
            Ui.Post(() => { dialog = OnCreateDialog(null); dialog?.Show(); });
        }
    }

    public class FragmentManager
    {
        internal readonly Activity Owner;
        readonly List<Tuple<int, Fragment>> added = new List<Tuple<int, Fragment>>();
        internal FragmentManager(Activity owner) { Owner = owner; }

        /// <summary>The fragments added to the activity's containers, oldest first.</summary>
        public IReadOnlyList<Fragment> Fragments => added.Select(a => a.Item2).ToList();

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }
        public T FindFragmentById<T>(int id) where T : Fragment { return added.LastOrDefault(a => a.Item1 == id)?.Item2 as T; }
        internal void Add(int containerViewId, Fragment fragment) { fragment.Activity = Owner; added.Add(Tuple.Create(containerViewId, fragment)); }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Tuple<int, Fragment>> pending = new List<Tuple<int, Fragment>>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { pending.Add(Tuple.Create(containerViewId, fragment)); return this; }
        /// <summary>
        /// Applies the adds at once and returns 0; Android runs the transaction later, returns a
        /// negative number without a back stack entry, and throws on a second Commit, which here
        /// adds the fragments again.
        /// </summary>
        public int Commit() { foreach (var p in pending) manager.Add(p.Item1, p.Item2); return 0; }
    }
}

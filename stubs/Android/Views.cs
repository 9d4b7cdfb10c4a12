// Stand-in for Android.Views, Android.Widget and Android.Text (not a rebuild of Android): views
// that keep their state and raise their events, adapters, and inflation of the app's layouts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using StandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = int.MinValue }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Focusable { get; set; }
        public bool Clickable { get; set; }
        public bool NestedScrollingEnabled { get; set; }
        public object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        /// <summary>
        /// Android leaves a view made in code with null layout params; here each view starts as
        /// match-parent by wrap-content.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        /// <summary>The drawable set as background, by name (e.g. "ic_lock_icon").</summary>
        public string Background { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int MeasuredWidth { get; private set; }
        /// <summary>
        /// Android takes Height and Width from the last layout pass; here they only echo the
        /// measured size.
        /// </summary>
        public int Height => MeasuredHeight;
        public int Width => MeasuredWidth;

        readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();

        public event EventHandler Click;

        public void SetTag(int key, Java.Lang.Object tag) { keyedTags[key] = tag; }
        public Java.Lang.Object GetTag(int key) { return keyedTags.TryGetValue(key, out var t) ? t : null; }

        public virtual bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        /// <summary>
        /// Always true here; Android returns false when the view cannot take focus.
        /// </summary>
        public bool RequestFocus() { return true; }
        /// <summary>
        /// Android schedules a new layout pass here; this stub does nothing.
        /// </summary>
        public void RequestLayout() { }
        public void SetBackgroundResource(int resid) { Background = Res.DrawableName(resid); }

        /// <summary>Rows are laid out at 48 dp (144 px at density 3).</summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { MeasuredHeight = 144; MeasuredWidth = 1080; }

        public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }
        /// <summary>
        /// Android returns null for the id -1; here a view with no id answers -1 with itself.
        /// </summary>
        public virtual View FindViewById(int id) { return Id == id ? this : null; }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return size | (int)mode; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }

        public IReadOnlyList<View> Children => children;
        public int ChildCount => children.Count;
        public View GetChildAt(int index) { return children[index]; }
        /// <summary>
        /// Android throws when the child already has a parent; here it is simply re-parented and
        /// may sit in two child lists.
        /// </summary>
        public void AddView(View child) { child.Parent = this; children.Add(child); }
        public void RemoveView(View child) { children.Remove(child); child.Parent = null; }
        public void RemoveAllViews() { foreach (var c in children) c.Parent = null; children.Clear(); }

        public override View FindViewById(int id)
        {
            if (Id == id) return this;
            foreach (var c in children)
            {
                var found = c.FindViewById(id);
                if (found != null) return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    /// <summary>Inflates the app's layouts (Resources/layout/*.axml embedded in the app assembly).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> viewTypes;
        readonly Context context;

        public LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        /// <summary>
        /// Android lets a given but unattached root build the view's layout params from the
        /// layout's attributes; here root is then ignored.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(XElement.Parse(Res.LayoutXml(resource)));
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Create(XElement e)
        {
            if (viewTypes == null)
                viewTypes = typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
                    .ToDictionary(t => t.Name, t => t);
            string name = e.Name.LocalName;
            // Android instantiates the fragment class a fragment tag names; here the tag only
            // yields an empty FrameLayout.
            name = name == "fragment" ? "FrameLayout" : name.Substring(name.LastIndexOf('.') + 1);
            // Android reports this as an InflateException; here it is InvalidOperationException.
            if (!viewTypes.TryGetValue(name, out var type)) throw new InvalidOperationException("Binary XML file: Error inflating class " + e.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context);
            string Attr(string a) { return (string)e.Attribute(android + a); }

            var id = Attr("id");
            if (id != null) view.Id = Res.Id(id.Substring(id.IndexOf('/') + 1));
            var visibility = Attr("visibility");
            if (visibility == "gone") view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
            if (Attr("enabled") == "false") view.Enabled = false;
            if (view is Android.Widget.TextView tv)
            {
                // Android resolves references such as @string/name; here the attribute text is
                // used literally.
                if (Attr("text") != null) tv.Text = Attr("text");
                if (Attr("hint") != null) tv.Hint = Attr("hint");
                var input = Attr("inputType");
                if (input != null) tv.InputType = input.Split('|').Aggregate((InputTypes)0, (t, s) => t | InputTypeOf(s));
            }
            if (view is Android.Widget.CompoundButton cb && Attr("checked") == "true") cb.Checked = true;
            var src = Attr("src");
            if (src != null && view is Android.Widget.ImageView iv) iv.Image = src;
            if (view is ViewGroup g) foreach (var child in e.Elements()) g.AddView(Create(child));
            return view;
        }

        static InputTypes InputTypeOf(string s)
        {
            switch (s)
            {
                case "textPassword": return InputTypes.ClassText | InputTypes.TextVariationPassword;
                case "textVisiblePassword": return InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
                case "numberPassword": return InputTypes.ClassNumber | InputTypes.NumberVariationPassword;
                case "number": return InputTypes.ClassNumber;
                case "numberDecimal": return InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                case "phone": return InputTypes.ClassPhone;
                case "textEmailAddress": return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                case "textMultiLine": return InputTypes.ClassText | InputTypes.TextFlagMultiLine;
                // Android's date adds the date variation 0x10 to class 4, which is dropped here,
                // as are the flags of names not listed, such as textCapWords.
                case "date": return InputTypes.ClassDatetime;
                default: return InputTypes.ClassText;
            }
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object { }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextVariationEmailAddress = 0x20, TextVariationPassword = 0x80, TextVariationVisiblePassword = 0x90,
        TextFlagMultiLine = 0x20000, NumberFlagDecimal = 0x2000, NumberVariationPassword = 0x10
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }
        /// <summary>
        /// Xamarin's event args also carry the start and the before and after counts; here only the
        /// new text.
        /// </summary>
        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Text.Style
{
    public class StyleSpan : Java.Lang.Object { }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup { public LinearLayout(Context c) : base(c) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context c) : base(c) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context c) : base(c) { } }
    public class ScrollView : FrameLayout { public ScrollView(Context c) : base(c) { } }

    public class TextView : View
    {
        string text = "";
        public TextView(Context c) : base(c) { }
        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public Color TextColor { get; private set; }
        public float TextSize { get; private set; } = 14;
        public void SetTextColor(Color color) { TextColor = color; }
        /// <summary>
        /// The unit is ignored and the size stored as given, whereas Android converts it to pixels,
        /// which TextSize then returns.
        /// </summary>
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) { TextSize = size; }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class EditText : TextView
    {
        public EditText(Context c) : base(c) { }
        public int SelectionStart { get; private set; }
        public void SetSelection(int index) { SelectionStart = index; }
    }
    public class Button : TextView { public Button(Context c) : base(c) { } }

    public class CompoundButton : Button
    {
        bool isChecked;
        public CompoundButton(Context c) : base(c) { }
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && this is RadioButton && Parent is RadioGroup group)
                    foreach (var other in group.Children.OfType<RadioButton>().Where(r => r != this)) other.Checked = false;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public virtual void Toggle() { Checked = !Checked; }
        public override bool PerformClick() { Toggle(); return base.PerformClick(); }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton { public CheckBox(Context c) : base(c) { } }
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context c) : base(c) { }
        public override void Toggle() { Checked = true; }
    }
    public class RadioGroup : LinearLayout { public RadioGroup(Context c) : base(c) { } }

    public class ImageView : View
    {
        public ImageView(Context c) : base(c) { }
        /// <summary>What the view shows: "@drawable/name", "bitmap WxH" or a loaded URL.</summary>
        public string Image { get; set; }
        public Bitmap Bitmap { get; private set; }
        public void SetImageResource(int resId) { Image = "@drawable/" + Res.DrawableName(resId); Bitmap = null; }
        public void SetImageBitmap(Bitmap bm) { Bitmap = bm; Image = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height; }
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
            if (drawable is Android.Graphics.Drawables.BitmapDrawable bd) SetImageBitmap(bd.Bitmap);
            else { Bitmap = null; Image = null; }
        }
        /// <summary>Shows the image file the URI names (file:// or a plain path).</summary>
        public void SetImageURI(Android.Net.Uri uri) { SetImageBitmap(uri == null ? null : BitmapFactory.DecodeFile(uri.Path)); }
        /// <summary>What the view shows as a drawable: its bitmap, or the drawable resource decoded.</summary>
        public Android.Graphics.Drawables.Drawable Drawable
        {
            get
            {
                if (Bitmap != null) return new Android.Graphics.Drawables.BitmapDrawable(Bitmap);
                if (Image != null && Image.StartsWith("@drawable/")) return new Android.Graphics.Drawables.BitmapDrawable(Res.DrawableBitmap(Image.Substring(10)));
                return null;
            }
        }
        public void DestroyDrawingCache() { }
    }

    public class ImageButton : ImageView { public ImageButton(Context c) : base(c) { } }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context c) : base(c) { }
        /// <summary>
        /// A new Android DatePicker shows today's date; here year, month and day start at zero
        /// until UpdateDate.
        /// </summary>
        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>As on a phone, a toast needs a looper: only the UI thread has one here.</summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            if (!Ui.IsUiThread) throw new Java.Lang.RuntimeException("Can't toast on a thread that has not called Looper.prepare()");
            return new Toast(text);
        }
        /// <summary>
        /// Nothing is drawn and the duration is ignored; the text is only queued for the host to
        /// read.
        /// </summary>
        public void Show() { Apps.Toasts.Enqueue(text); Apps.Shown.Enqueue(text); }
    }

    public interface IAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal readonly List<AdapterView> Observers = new List<AdapterView>();
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }
        public void NotifyDataSetChanged()
        {
            foreach (var v in Observers.ToList()) if (Ui.IsUiThread) v.Rebuild(); else Ui.Post(v.Rebuild);
        }
    }

    /// <summary>A list adapter over a list; its default row is a TextView with the item's text.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        protected readonly IList items;

        public ArrayAdapter(Context context, int resource, IList objects) { this.context = context; this.resource = resource; items = objects; }
        public Context Context => context;
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) { return items[position] as Java.Lang.Object; }
        public override long GetItemId(int position) { return position; }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Android inflates the layout named by resource for each row; here resource is ignored
            // and a bare TextView is used.
            var tv = convertView as TextView ?? new TextView(context);
            tv.Text = items[position]?.ToString();
            return tv;
        }
    }

    /// <summary>Asks its adapter for Count and GetView for each row, as Android does when it lays the list out.</summary>
    public abstract class AdapterView : ViewGroup
    {
        BaseAdapter adapter;
        readonly List<View> rows = new List<View>();
        protected AdapterView(Context c) : base(c) { }

        public IReadOnlyList<View> Rows => rows;
        protected BaseAdapter AdapterCore
        {
            get { return adapter; }
            set
            {
                adapter?.Observers.Remove(this);
                adapter = value;
                adapter?.Observers.Add(this);
                Rebuild();
            }
        }

        /// <summary>Views shown after the adapter's rows (a list's footers).</summary>
        protected readonly List<View> Footers = new List<View>();

        internal virtual void Rebuild()
        {
            rows.Clear();
            if (adapter != null)
                for (int i = 0; i < adapter.Count; i++)
                {
                    // Android builds only the rows on screen and passes recycled views; here every
                    // row is built at once with no view to reuse.
                    var row = adapter.GetView(i, null, this);
                    row.Parent = this;
                    rows.Add(row);
                }
            foreach (var f in Footers) { f.Parent = this; rows.Add(f); }
        }

        /// <summary>True for a footer row, which takes its own taps.</summary>
        public bool IsFooter(View row) { return Footers.Contains(row); }

        /// <summary>
        /// Android also searches the list's children, its visible rows; here rows and footers are
        /// never searched.
        /// </summary>
        public override View FindViewById(int id) { return Id == id ? this : null; }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }
        protected void RaiseItemSelected(int position)
        {
            // Android passes the adapter's GetItemId as the id; here the position is passed.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, position < rows.Count ? rows[position] : null, position, position));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context c) : base(c) { }
        public IListAdapter Adapter { get { return (IListAdapter)AdapterCore; } set { AdapterCore = (BaseAdapter)value; } }
        public int DividerHeight { get; set; } = 3;
        public bool TextFilterEnabled { get; set; }
        public void AddFooterView(View v) { Footers.Add(v); Rebuild(); }
    }

    public class Spinner : AdapterView
    {
        int selected = -1;
        public Spinner(Context c) : base(c) { }
        public ISpinnerAdapter Adapter { get { return (ISpinnerAdapter)AdapterCore; } set { selected = -1; AdapterCore = (BaseAdapter)value; } }
        public int SelectedItemPosition => selected;
        public long SelectedItemId => selected;
        public Java.Lang.Object SelectedItem => selected < 0 ? null : AdapterCore.GetItem(selected);
        public View SelectedView => selected < 0 || selected >= Rows.Count ? null : Rows[selected];

        internal override void Rebuild()
        {
            base.Rebuild();
            int count = AdapterCore?.Count ?? 0;
            if (count == 0) { selected = -1; return; }
            if (selected < 0 || selected >= count) { selected = 0; int at = 0; Ui.Post(() => { if (selected == at) RaiseItemSelected(at); }); }
        }

        public void SetSelection(int position)
        {
            if (position == selected || position < 0 || position >= (AdapterCore?.Count ?? 0)) return;
            selected = position;
            Ui.Post(() => { if (selected == position) RaiseItemSelected(position); });
        }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context c) : base(c) { }
        public string Query { get; private set; } = "";
        public string QueryHint { get; private set; }
        public void SetQueryHint(string hint) { QueryHint = hint; }
        /// <summary>
        /// The submit flag is ignored, whereas Android raises the query submit event when it is
        /// true.
        /// </summary>
        public void SetQuery(string query, bool submit)
        {
            Query = query ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(Query));
        }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText) { NewText = newText; }
            public string NewText { get; }
            public bool Handled { get; set; }
        }
    }
}

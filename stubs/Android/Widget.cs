// Stands in for Mono.Android's Android.Widget: text views keep their text, colour and font; compound buttons their
// check; lists ask their adapters for one view per item (as children, so FindViewById and GetChildAt reach them);
// item clicks, editor actions, search submits and seek-bar moves are raised through PerformXxx calls a host makes;
// toasts are recorded by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        internal override bool StacksVertically => Orientation == Orientation.Vertical;

        internal override void ApplyAttributes(XmlAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            if (attrs.Get("orientation") == "vertical") Orientation = Orientation.Vertical;
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Vertical ? new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        internal override ViewGroup.LayoutParams GenerateLayoutParams(XmlAttributeSet attrs) =>
            new LayoutParams(attrs.Size("layout_width"), attrs.Size("layout_height")) { Weight = attrs.Has("layout_weight") ? float.Parse(attrs.Get("layout_weight"), System.Globalization.CultureInfo.InvariantCulture) : 0 };

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, int x, int y) : base(width, height) { X = x; Y = y; }
            public int X { get; set; }
            public int Y { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Jumps at once to the position and raises no animation frames, unlike Android, which
        /// scrolls there smoothly over time.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TextView : View
    {
        private string text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public virtual string Text { get => text; set => text = value ?? ""; }
        public string Hint { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Typeface Typeface { get; set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        public PaintFlags PaintFlags { get; set; }
        public InputTypes InputType { get; set; }

        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; TypefaceStyle = style; }

        /// <summary>The keyboard's action key: raises EditorAction; returns whether the app handled it.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(false, actionCode);
            if (EditorAction == null) return false;
            AndroidHost.RunOnMain(() => EditorAction(this, args));
            return args.Handled;
        }

        /// <summary>
        /// A fixed height and 16 per character stand in for measuring the text with its font and
        /// padding, as Android does.
        /// </summary>
        internal override int WrapHeight() => 48;
        internal override int WrapWidth() => Text.Length * 16;

        internal override void ApplyAttributes(XmlAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            if (attrs.Has("text")) Text = attrs.Text("text");
            if (attrs.Has("hint")) Hint = attrs.Text("hint");
            // Only a literal #colour is read here; a @color resource or theme reference is
            // ignored, where Android resolves it.
            if (attrs.Has("textColor") && attrs.Text("textColor").StartsWith("#", StringComparison.Ordinal)) CurrentTextColor = Color.Parse(attrs.Text("textColor"));
        }

        public override string ToString() => base.ToString() + " \"" + Text + "\"";

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId) { Handled = handled; ActionId = actionId; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked { get; set; }

        /// <summary>A tap toggles the check (a radio button only checks), then raises Click.</summary>
        public override bool PerformClick()
        {
            Checked = this is RadioButton || !Checked;
            base.PerformClick();
            // This stub always returns true; Android returns whether a click listener ran.
            return true;
        }

        internal override void ApplyAttributes(XmlAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            if (attrs.Has("checked")) Checked = attrs.Get("checked") == "true";
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }
        public ScaleType ImageScaleType { get; private set; }

        public void SetImageResource(int resId) => Drawable = Context.Resources.GetDrawable(resId);
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);

        /// <summary>Shows the image file a file:// URI names (a missing file leaves the view empty, as the platform logs and goes on).</summary>
        public void SetImageURI(Android.Net.Uri uri)
        {
            var path = uri?.Path;
            Drawable = path != null && System.IO.File.Exists(path) ? new BitmapDrawable(Bitmap.OfFile(path)) : null;
        }

        public void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;

        internal override void ApplyAttributes(XmlAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            var src = attrs.Get("src");
            if (src != null && (src.StartsWith("@drawable/", StringComparison.Ordinal) || src.StartsWith("@mipmap/", StringComparison.Ordinal)))
                Drawable = new BitmapDrawable(Bitmap.OfResource(LayoutXml.IdName(src)));
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            private readonly string name;
            private ScaleType(string name) { this.name = name; }
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public override string ToString() => name;
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        private int progress;
        public int Max { get; set; } = 100;
        public virtual int Progress { get => progress; set => progress = Math.Max(0, Math.Min(value, Max)); }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public override int Progress
        {
            get => base.Progress;
            set { var old = base.Progress; base.Progress = value; if (old != base.Progress) ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, base.Progress, false)); }
        }

        /// <summary>A drag by the user to the value and release: ProgressChanged (from the user), then StopTrackingTouch.</summary>
        public void PerformUserSeek(int progress)
        {
            AndroidHost.RunOnMain(() =>
            {
                base.Progress = progress;
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, base.Progress, true));
                StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
            });
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }
    }

    public class SearchView : LinearLayout
    {
        /// <summary>The framework's android:id/search_close_btn: the clear button inside every SearchView.</summary>
        internal const int CloseButtonId = 0x01020410;

        public SearchView(Context context) : base(context) { AddView(new ImageView(context) { Id = CloseButtonId }); }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { AddView(new ImageView(context) { Id = CloseButtonId }); }

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        public string Query { get; private set; } = "";

        /// <summary>Sets the query; with submit, raises QueryTextSubmit as the keyboard's search key does (not for a blank query).</summary>
        public void SetQuery(string query, bool submit)
        {
            Query = query ?? "";
            if (submit && Query.Trim().Length > 0 && QueryTextSubmit != null) AndroidHost.RunOnMain(() => QueryTextSubmit(this, new QueryTextSubmitEventArgs(false, Query)));
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; }
        }
    }

    // ---- adapters ----

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface IFilterable { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>Lists showing this adapter ask it again for their views.</summary>
        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => new Java.Lang.Object(this[position]);
    }

    public abstract class ArrayAdapter : BaseAdapter, IFilterable
    {
        protected ArrayAdapter(Context context) { Context = context; }
        public Context Context { get; }
        public override Java.Lang.Object GetItem(int position) => ItemObject(position);
        internal abstract Java.Lang.Object ItemObject(int position);
    }

    /// <summary>An adapter over a list; its default view is the text of the item in the resource's layout.</summary>
    public class ArrayAdapter<T> : ArrayAdapter
    {
        private readonly List<T> items;
        private readonly int resource;

        public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, new List<T>()) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context)
        {
            resource = textViewResourceId;
            items = objects as List<T> ?? new List<T>(objects);
        }
        /// <summary>
        /// The array is copied into a growable list here, so AddAll works; Android wraps an array
        /// in a fixed-size list, on which adding throws.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects.ToList()) { }

        public override int Count => items.Count;
        public new T GetItem(int position) => items[position];
        public override long GetItemId(int position) => position;
        public void AddAll(ICollection<T> collection) { items.AddRange(collection); NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(resource, parent, false);
            var text = view as TextView ?? throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = items[position]?.ToString();
            return view;
        }

        internal override Java.Lang.Object ItemObject(int position) => new Java.Lang.Object(items[position]);
    }

    // ---- lists ----

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public int FirstVisiblePosition { get; protected set; }

        internal abstract IAdapter RawAdapter { get; }

        /// <summary>A tap on an item: raises ItemClick with the item's view, position and id.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            AndroidHost.RunOnMain(() => ItemClick(this, new ItemClickEventArgs(this, view, position, id)));
            return true;
        }

        /// <summary>A tap on the item at the position (its view as shown, its adapter id).</summary>
        public bool PerformItemClick(int position) => PerformItemClick(GetChildAt(position - FirstVisiblePosition), position, RawAdapter?.GetItemId(position) ?? position);

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        private T adapter;
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override IAdapter RawAdapter => adapter;

        /// <summary>Setting an adapter shows its items: one view per item, asked of the adapter, as children.</summary>
        public virtual T Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.DataSetChanged -= Refill;
                adapter = value;
                if (adapter is BaseAdapter now) now.DataSetChanged += Refill;
                Refill();
            }
        }

        internal virtual void Refill()
        {
            RemoveAllViews();
            if (adapter == null) return;
            // Every item gets its view at once, always with a null convertView to reuse; Android's
            // lists make views only for the rows on screen and recycle them as they scroll.
            for (var i = 0; i < adapter.Count; i++)
            {
                var child = adapter.GetView(i, null, this);
                if (child == null) throw new InvalidOperationException("Adapter " + adapter + " returned a null view for position " + i);
                if (child.Parent is ViewGroup p) p.RemoveView(child);
                AddView(child);
            }
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ScrollEventArgs> Scroll;
        internal override bool StacksVertically => true;

        /// <summary>Scrolls so the item is first (as far as the list allows) and raises Scroll.</summary>
        public void SmoothScrollToPosition(int position)
        {
            FirstVisiblePosition = Math.Max(0, Math.Min(position, (Adapter?.Count ?? 1) - 1));
            Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, ChildCount - FirstVisiblePosition, Adapter?.Count ?? 0));
        }

        /// <summary>Once the items are laid out (after the work queued now), Scroll is raised, as Android's layout does.</summary>
        internal override void Refill()
        {
            base.Refill();
            AndroidHost.Loop.Post(_ => Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, ChildCount - FirstVisiblePosition, Adapter?.Count ?? 0)), null);
        }

        public IParcelable OnSaveInstanceState() => new ListState(FirstVisiblePosition);
        public void OnRestoreInstanceState(IParcelable state) { if (state is ListState s) FirstVisiblePosition = Math.Min(s.First, Math.Max(0, (Adapter?.Count ?? 1) - 1)); }

        private sealed class ListState : Java.Lang.Object, IParcelable
        {
            internal ListState(int first) { First = first; }
            internal int First { get; }
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount;
            }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int DividerHeight { get; set; } = 1;
        public void SetAdapter(IListAdapter adapter) => Adapter = adapter;

        internal override void ApplyAttributes(XmlAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            if (attrs.Has("dividerHeight")) DividerHeight = (int)ResourceStore.Dimension(attrs.Get("dividerHeight"));
        }
    }

    /// <summary>An edit box with a drop-down of its adapter's items that match the typed text.</summary>
    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public IListAdapter Adapter { get; set; }
        private string completed;

        /// <summary>
        /// The positions of the adapter's items whose text starts with what was typed (or has a word that does); none
        /// once an entry is picked, until the text changes.
        /// </summary>
        public IReadOnlyList<int> DropDownPositions
        {
            get
            {
                var typed = Text.Trim();
                // One typed character is enough to show matches here; Android's default threshold
                // is two characters.
                if (Adapter == null || typed.Length == 0 || Text == completed) return new int[0];
                return Enumerable.Range(0, Adapter.Count).Where(i =>
                {
                    var item = Adapter.GetItem(i)?.ToString() ?? "";
                    return item.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase)
                        || item.Split(' ').Any(w => w.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase));
                }).ToList();
            }
        }

        /// <summary>A tap on a drop-down entry: the item's text replaces the typed text, then ItemClick is raised.</summary>
        public void PerformCompletion(int position)
        {
            AndroidHost.RunOnMain(() =>
            {
                Text = completed = Adapter.GetItem(position)?.ToString();
                // Parent is null and the row view is made afresh with no parent; Android passes
                // the drop-down's list and the row it showed.
                ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, Adapter.GetView(position, null, null), position, Adapter.GetItemId(position)));
            });
        }
    }

    // ---- toasts ----

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        private readonly string text;
        private Toast(string text) { this.text = text; }

        /// <summary>
        /// The context and the duration are ignored; only the text is kept.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>Shows the toast: recorded in AndroidHost.Toasts.</summary>
        public void Show() { lock (AndroidHost.Toasts) AndroidHost.Toasts.Add(text); }
    }
}

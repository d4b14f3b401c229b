// Stands in for Mono.Android's Android.Views and Android.Views.InputMethods: the view tree (id, tag, visibility,
// layout parameters, children, click and touch handlers), LayoutInflater over the app's layout XML, gestures,
// action modes and the input method manager. Nothing is measured or drawn beyond the sizes a caller reads.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4 }

    public enum DrawingCacheQuality { Auto = 0, Low = 0x80000, High = 0x100000 }

    [Flags]
    public enum SoftInput { AdjustPan = 0x20, AdjustResize = 0x10 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public enum ActionModeType { Primary = 0, Floating = 1 }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public interface IMenu { }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public class MenuInflater : Java.Lang.Object { }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message) { }
    }

    internal sealed class WindowToken : Java.Lang.Object, IBinder { }

    /// <summary>A view: keeps its state and handlers; PerformClick raises Click (or the listener set in its place).</summary>
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        private ViewGroup.LayoutParams layoutParameters;
        private IOnTouchListener touchListener;
        internal Action<View> ClickListener;
        private ViewTreeObserver observer;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; } = true;
        public float Alpha { get; set; } = 1f;
        public Drawable Background { get; set; }
        /// <summary>The colour given to SetBackgroundColor, for a host to show.</summary>
        public Color? BackgroundColor { get; private set; }
        public bool DrawingCacheEnabled { get; set; }
        public DrawingCacheQuality DrawingCacheQuality { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public int MinimumHeight { get; private set; }
        public float TranslationY { get; set; }
        public IViewParent Parent { get; internal set; }
        public IBinder WindowToken { get; } = new WindowToken();
        public ViewTreeObserver ViewTreeObserver => observer ??= new ViewTreeObserver();

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set => layoutParameters = value;
        }

        public event EventHandler Click
        {
            add { ClickHandlers += value; Clickable = true; }
            remove { ClickHandlers -= value; }
        }
        private EventHandler ClickHandlers;

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        // ---- sizes: from the layout parameters (match_parent takes the parent's, then the screen's) ----

        public int Width => Size(true);
        public int Height => Size(false);
        public int MeasuredHeight => Height;
        /// <summary>
        /// Left is always 0 here, while Android gives the offset from the parent that layout set.
        /// Top is summed from the heights of earlier visible siblings in a vertically stacking
        /// group.
        /// </summary>
        public int Left => 0;
        public int Top => (Parent as ViewGroup)?.TopOf(this) ?? 0;

        private int? Spec(bool width) => width ? layoutParameters?.Width : layoutParameters?.Height;

        private int Size(bool width)
        {
            var spec = Spec(width);
            if (spec >= 0) return spec.Value;
            if (spec == ViewGroup.LayoutParams.MatchParent || Parent == null) return Available(width);
            return width ? WrapWidth() : System.Math.Max(WrapHeight(), MinimumHeight);
        }

        /// <summary>What a match_parent child of this view gets: its fixed size, its parent's, the screen's; 0 inside wrap_content.</summary>
        private int Available(bool width)
        {
            var spec = Spec(width);
            if (spec >= 0 && Parent != null) return spec.Value;
            if (spec == ViewGroup.LayoutParams.MatchParent || Parent == null)
                return Parent is View p ? p.Available(width) : width ? Resources0.DisplayMetrics.WidthPixels : Resources0.DisplayMetrics.HeightPixels;
            return 0;
        }

        private static Android.Content.Res.Resources Resources0 => Android.Content.Res.Resources.App;
        internal virtual int WrapHeight() => 0;
        internal virtual int WrapWidth() => 0;

        public float GetY() => Top + TranslationY;

        // ---- tree ----

        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);

        /// <summary>The view with the id, cast to T (a view of another class throws, as the binding's cast does); null when absent.</summary>
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        internal virtual IEnumerable<View> SelfAndDescendants() { yield return this; }

        /// <summary>The clickable views in this view's subtree.</summary>
        public IList<View> Touchables => SelfAndDescendants().Where(v => v.Clickable && v.Visibility == ViewStates.Visible).ToList();

        // ---- actions ----

        /// <summary>A tap: raises Click (or runs the listener that stands in its place) on the main thread.</summary>
        public virtual bool PerformClick()
        {
            if (ClickHandlers == null && ClickListener == null) return false;
            AndroidHost.RunOnMain(() =>
            {
                if (ClickHandlers != null) ClickHandlers(this, EventArgs.Empty);
                else ClickListener(this);
            });
            return true;
        }

        /// <summary>Raises Touch through the listener (SetOnTouchListener), as a finger on the view does.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            var handled = false;
            AndroidHost.RunOnMain(() => handled = touchListener?.OnTouch(this, e) == true || OnTouchEvent(e));
            return handled;
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;

        public void SetBackgroundColor(Color color) { BackgroundColor = color; Background = new ColorDrawable(color); }
        public void SetBackgroundDrawable(Drawable drawable) { Background = drawable; }
        public void SetMinimumHeight(int minHeight) { MinimumHeight = minHeight; }

        public void ScrollTo(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            ScrollX = x; ScrollY = y;
            if (oldX != x || oldY != y) ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, x, y, oldX, oldY));
            if (oldX != x || oldY != y) observer?.RaiseScrollChanged();
        }

        /// <summary>
        /// Always returns true and ignores Focusable, whereas Android returns false for a view that
        /// cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            if (Context is Android.App.Activity a) a.CurrentFocus = this;
            return true;
        }

        /// <summary>
        /// Empty in this stub. Android's Measure sets the measured size, but here MeasuredHeight
        /// just reads Height.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public void RequestLayout() { }
        public void Invalidate() { }
        public void PostInvalidateDelayed(long delayMilliseconds) { }
        public void BringToFront() { }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnDraw(Canvas canvas) { }

        /// <summary>Reads the layout attributes this class knows: id, tag, visibility, enabled, clickable, minHeight, background.</summary>
        internal virtual void ApplyAttributes(XmlAttributeSet attrs)
        {
            if (attrs.Has("id")) Id = ResourceStore.ViewId(LayoutXml.IdName(attrs.Get("id")));
            if (attrs.Has("tag")) Tag = attrs.Text("tag");
            switch (attrs.Get("visibility"))
            {
                case "gone": Visibility = ViewStates.Gone; break;
                case "invisible": Visibility = ViewStates.Invisible; break;
                case "visible": Visibility = ViewStates.Visible; break;
            }
            if (attrs.Has("enabled")) Enabled = attrs.Get("enabled") == "true";
            if (attrs.Has("clickable")) Clickable = attrs.Get("clickable") == "true";
            if (attrs.Has("minHeight")) MinimumHeight = (int)ResourceStore.Dimension(attrs.Get("minHeight"));
            if (attrs.Has("alpha")) Alpha = float.Parse(attrs.Get("alpha"), System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            var name = Id != NoId ? ResourceStore.NameOf("Id", Id) : null;
            return GetType().FullName + (name != null ? "{app:id/" + name + "}" : "");
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v; ScrollX = scrollX; ScrollY = scrollY; OldScrollX = oldScrollX; OldScrollY = oldScrollY;
            }
            public View V { get; }
            public int ScrollX { get; }
            public int ScrollY { get; }
            public int OldScrollX { get; }
            public int OldScrollY { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        IViewParent IViewParent.Parent => Parent;
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params;
            child.Parent = this;
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view)) view.Parent = null;
        }

        public void RemoveViewAt(int index) => RemoveView(children[index]);

        public virtual void RemoveAllViews()
        {
            foreach (var c in children) c.Parent = null;
            children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        /// <summary>The layout parameters this kind of group gives a child inflated into it.</summary>
        internal virtual LayoutParams GenerateLayoutParams(XmlAttributeSet attrs) => new MarginLayoutParams(attrs.Size("layout_width"), attrs.Size("layout_height"));

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        internal override IEnumerable<View> SelfAndDescendants() => new[] { (View)this }.Concat(children.SelectMany(c => c.SelfAndDescendants()));

        internal IReadOnlyList<View> Children => children;

        internal virtual bool StacksVertically => false;
        internal override int WrapHeight() => StacksVertically ? children.Where(c => c.Visibility != ViewStates.Gone).Sum(c => c.Height) : children.Select(c => c.Height).DefaultIfEmpty(0).Max();
        internal override int WrapWidth() => children.Select(c => c.Width).DefaultIfEmpty(0).Max();
        internal int TopOf(View child) => Top + (StacksVertically ? children.TakeWhile(c => c != child).Where(c => c.Visibility != ViewStates.Gone).Sum(c => c.Height) : 0);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnScrollChangedListener> scrollListeners = new List<IOnScrollChangedListener>();
        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => scrollListeners.Add(listener);
        internal void RaiseScrollChanged() { foreach (var l in scrollListeners.ToList()) l.OnScrollChanged(); }

        public interface IOnScrollChangedListener
        {
            void OnScrollChanged();
        }
    }

    /// <summary>An animation that ends at once: the end state is applied and the end action posted.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View view;
        private Java.Lang.Runnable endAction;
        internal ViewPropertyAnimator(View view) { this.view = view; }

        public ViewPropertyAnimator Alpha(float value) { view.Alpha = value; return this; }
        public ViewPropertyAnimator TranslationYBy(float value) { view.TranslationY += value; return this; }
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator WithEndAction(Java.Lang.Runnable runnable) { endAction = runnable; return this; }

        public void Start()
        {
            var action = endAction;
            endAction = null;
            if (action != null) AndroidHost.Loop.Post(_ => action.Run(), null);
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private MotionEvent(MotionEventActions action, float x, float y, long eventTime) { Action = action; RawX = x; RawY = y; EventTime = eventTime; }

        /// <summary>
        /// downTime and metaState are dropped, and GetX/GetY return the raw screen coordinates.
        /// Android's GetX/GetY give coordinates relative to the view.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y, eventTime);

        public MotionEventActions Action { get; }
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() => RawX;
        public float GetY() => RawY;
        public long EventTime { get; }
    }

    /// <summary>Turns a down/up pair into a tap (OnDown, OnSingleTapUp, OnSingleTapConfirmed) or a fling.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener listener;
        private MotionEvent down;

        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        /// <summary>
        /// This differs from Android's detector in four ways. A fixed 20-pixel slop stands in for
        /// the scaled touch slop. Move is ignored, so OnScroll, OnShowPress and OnLongPress never
        /// fire. OnSingleTapConfirmed comes at once rather than after the double-tap timeout. Any
        /// larger move is a fling, with no minimum velocity. Example: down at (0,0) at t=0 and up
        /// at (100,0) at t=200 gives seconds 0.2 and velocityX 500.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = e;
                    return listener.OnDown(e);
                case MotionEventActions.Up when down != null:
                    var start = down;
                    down = null;
                    float dx = e.RawX - start.RawX, dy = e.RawY - start.RawY;
                    if (System.Math.Abs(dx) < 20 && System.Math.Abs(dy) < 20)
                    {
                        var handled = listener.OnSingleTapUp(e);
                        return (listener as IOnDoubleTapListener)?.OnSingleTapConfirmed(e) == true || handled;
                    }
                    var seconds = System.Math.Max(1, e.EventTime - start.EventTime) / 1000f;
                    return listener.OnFling(start, e, dx / seconds, dy / seconds);
                default:
                    return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }
    }

    public abstract class ActionMode : Java.Lang.Object
    {
        public abstract View CustomView { get; set; }
        public abstract IMenu Menu { get; }
        public abstract MenuInflater MenuInflater { get; }
        public abstract Java.Lang.ICharSequence SubtitleFormatted { get; set; }
        public abstract Java.Lang.ICharSequence TitleFormatted { get; set; }
        public abstract void Finish();
        public abstract void Invalidate();
        public abstract void SetSubtitle(int resId);
        public abstract void SetTitle(int resId);

        public interface ICallback { }
    }

    /// <summary>Builds views from the app's layout XML (see Host.cs): element names to view classes, @+id/NAME to Resource.Id.NAME.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => LayoutXml.Inflate(context, resource, root, attachToRoot);
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public enum ImeAction { ImeNull = 0, Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    /// <summary>There is no soft keyboard: hiding it succeeds when a window is named.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

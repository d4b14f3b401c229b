// Stands in for the Android Support libraries as bound for Xamarin (Android.Support.V4.App/Content/View/Widget,
// Android.Support.V7.App/Widget, Android.Support.Design.Widget): support fragments run by the same fragment
// machinery as android.app's, ViewPager asking its adapter for the current page and its neighbours, RecyclerView
// asking its adapter for one holder per item, the drawer, the app bar, tabs, and runtime permissions (granted when
// asked, as a user who accepts).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        private FragmentManager supportFragmentManager;
        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentStore Store;
        internal FragmentManager(Activity activity) { Store = new FragmentStore(activity); }
    }

    /// <summary>A support-library fragment; its lifecycle follows its activity's through the FragmentManager.</summary>
    public class Fragment : Java.Lang.Object, IHostedFragment, IResultReceiver
    {
        private FragmentActivity activity;
        private readonly HostedState hosted = new HostedState();

        public FragmentActivity Activity => activity;
        public Context Context => activity;
        public Android.Views.View View { get; private set; }
        public string Tag { get; private set; }
        public bool IsAdded => activity != null;
        public Android.Content.Res.Resources Resources => activity?.Resources ?? throw new InvalidOperationException("Fragment " + this + " not attached to a context.");

        public void StartActivity(Intent intent) => (activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity")).StartActivity(intent);
        /// <summary>
        /// Unlike the support library, which throws when the fragment is not attached, this goes to
        /// the host launcher whether or not the fragment has an activity.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.Launch(intent, this, requestCode);

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data) { }

        HostedState IHostedFragment.Hosted => hosted;
        void IHostedFragment.Attach(Activity a, int containerId, string tag)
        {
            activity = a as FragmentActivity ?? throw new InvalidOperationException("A support fragment needs a FragmentActivity, not " + a);
            Tag ??= tag;
        }
        void IHostedFragment.Detach() { activity = null; }
        /// <summary>
        /// Saved state is always null here, for OnCreate and OnCreateView alike, where the real
        /// fragment gets its saved bundle back after re-creation.
        /// </summary>
        void IHostedFragment.Create() => OnCreate(null);
        Android.Views.View IHostedFragment.CreateView(LayoutInflater inflater, ViewGroup container) => View = OnCreateView(inflater, container, null);
        void IHostedFragment.Resume() => OnResume();
        void IHostedFragment.Pause() => OnPause();
        void IHostedFragment.DestroyView() { View = null; }
        void IHostedFragment.Destroy() => OnDestroy();
        void IResultReceiver.DeliverResult(int requestCode, Android.App.Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    /// <summary>Pages that are fragments: each page's fragment is added to the manager with the pager as its container.</summary>
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager fragmentManager;

        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) { }
        protected FragmentStatePagerAdapter(FragmentManager fm) { fragmentManager = fm; }

        public abstract Fragment GetItem(int position);

        /// <summary>
        /// The fragment is added at once; the support adapter batches it in a transaction committed
        /// in FinishUpdate and restores the page's saved state, which this stub does not keep.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            if (fragment != null) fragmentManager.Store.AddToContainer(fragment, container);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // No state is saved before removal, so a page instantiated again starts fresh, unlike
            // the real adapter.
            if (@object is Fragment f) fragmentManager.Store.RemoveFragment(f);
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
    }

    public static class ActivityCompat
    {
        /// <summary>The user accepts: the permissions are granted and OnRequestPermissionsResult follows on the main thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            lock (AndroidHost.GrantedPermissions) foreach (var p in permissions) AndroidHost.GrantedPermissions.Add(p);
            AndroidHost.Loop.Post(_ => activity.PerformRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()), null);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            // Only permissions added by RequestPermissions count; on Android, permissions granted
            // at install read as Granted without asking, but here they read as Denied until
            // requested.
            lock (AndroidHost.GrantedPermissions) return AndroidHost.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }
    }

    public static class FileProvider
    {
        /// <summary>
        /// Every file maps to a files/ path by its name alone; the real FileProvider maps the file
        /// through the paths configured for the authority and throws when it lies outside them.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/files/" + Uri.EscapeDataString(file.Name));
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method destroyItem was not overridden");
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        /// <summary>The pager asks again for its pages (dropping those whose GetItemPosition is PositionNone).</summary>
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    /// <summary>Shows one page at a time: the adapter is asked for the current page and its neighbours (offscreen limit 1).</summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter adapter;
        private int current;
        private readonly SortedDictionary<int, Java.Lang.Object> pages = new SortedDictionary<int, Java.Lang.Object>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        /// <summary>
        /// The limit is fixed at 1, the real default, with no way to change it here.
        /// </summary>
        private const int OffscreenPageLimit = 1;
        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= DataChanged;
                    foreach (var p in pages.ToList()) adapter.DestroyItem(this, p.Key, p.Value);
                    pages.Clear();
                    RemoveAllViews();
                }
                adapter = value;
                current = 0;
                if (adapter != null) { adapter.Changed += DataChanged; Populate(); }
            }
        }

        /// <summary>The view of the current page.</summary>
        public Android.Views.View CurrentView => Children.FirstOrDefault(c => pages.TryGetValue(current, out var o) && adapter.IsViewFromObject(c, o));

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) { current = 0; return; }
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            var changed = item != current;
            current = item;
            Populate();
            if (changed) PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        private void Populate()
        {
            var count = adapter.Count;
            foreach (var p in pages.Where(p => Math.Abs(p.Key - current) > OffscreenPageLimit || p.Key >= count).ToList())
            {
                adapter.DestroyItem(this, p.Key, p.Value);
                pages.Remove(p.Key);
            }
            for (var i = Math.Max(0, current - OffscreenPageLimit); i <= Math.Min(count - 1, current + OffscreenPageLimit); i++)
                if (!pages.ContainsKey(i)) pages[i] = adapter.InstantiateItem(this, i);
        }

        private void DataChanged()
        {
            foreach (var p in pages.ToList())
                if (adapter.GetItemPosition(p.Value) == PagerAdapter.PositionNone)
                {
                    adapter.DestroyItem(this, p.Key, p.Value);
                    pages.Remove(p.Key);
                }
            if (current >= adapter.Count) current = Math.Max(0, adapter.Count - 1);
            Populate();
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        private IDrawerListener listener;

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>Whether a drawer is open.</summary>
        public bool IsOpen { get; private set; }

        public void SetDrawerListener(IDrawerListener listener) => this.listener = listener;

        /// <summary>
        /// One flag covers every drawer and the view argument is not checked; the listener is told
        /// at once, while the real layout animates and tracks each drawer by its view.
        /// </summary>
        public void OpenDrawer(Android.Views.View drawerView)
        {
            if (IsOpen) return;
            IsOpen = true;
            listener?.OnDrawerOpened(drawerView);
        }

        public void CloseDrawer(Android.Views.View drawerView)
        {
            if (!IsOpen) return;
            IsOpen = false;
            listener?.OnDrawerClosed(drawerView);
        }

        public interface IDrawerListener
        {
            void OnDrawerOpened(Android.Views.View drawerView);
            void OnDrawerClosed(Android.Views.View drawerView);
        }
    }
}

namespace Android.Support.V4.Graphics { public static class NamespaceMarker { } }

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }
        /// <summary>
        /// The toolbar is ignored and a fresh ActionBar replaces any earlier one, unlike AppCompat,
        /// which builds the bar around the toolbar.
        /// </summary>
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar();
    }

    public class ActionBar : Java.Lang.Object
    {
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
    }

    /// <summary>The app bar's drawer button: Home (up) opens or closes the drawer.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
    {
        private readonly Android.Support.V4.Widget.DrawerLayout drawer;

        public ActionBarDrawerToggle(Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            drawer = drawerLayout;
        }

        /// <summary>
        /// This does nothing; the real toggle updates the drawer indicator to match the drawer's
        /// state.
        /// </summary>
        public void SyncState() { }
        public void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item?.ItemId != Android.Resource.Id.Home) return false;
            if (drawer.IsOpen) drawer.CloseDrawer(null); else drawer.OpenDrawer(null);
            return true;
        }

        public void OnDrawerOpened(Android.Views.View drawerView) { }
        public void OnDrawerClosed(Android.Views.View drawerView) { }
    }

    /// <summary>The support library's alert dialog: the same parts and buttons as android.app's.</summary>
    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public new class Builder : Java.Lang.Object
        {
            private readonly Android.App.AlertDialog.Builder inner;
            private readonly Context context;

            public Builder(Context context) { this.context = context; inner = new Android.App.AlertDialog.Builder(context); }
            public Builder(Context context, int themeResId) : this(context) { }

            public Builder SetTitle(string title) { inner.SetTitle(title); return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { inner.SetTitle(title); return this; }
            public Builder SetMessage(string message) { inner.SetMessage(message); return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { inner.SetMessage(message); return this; }
            public Builder SetView(Android.Views.View view) { inner.SetView(view); return this; }
            public Builder SetCancelable(bool cancelable) { inner.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { inner.SetPositiveButton(text, handler); return this; }
            public Builder SetPositiveButton(Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) { inner.SetPositiveButton(text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { inner.SetNegativeButton(text, handler); return this; }
            public Builder SetNegativeButton(Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) { inner.SetNegativeButton(text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { inner.SetNeutralButton(text, handler); return this; }
            public Builder SetNeutralButton(Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) { inner.SetNeutralButton(text, handler); return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                inner.CopyTo(dialog.Parts);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int NavigationIcon { get; private set; }
        public void SetNavigationIcon(int resId) => NavigationIcon = resId;
    }

    /// <summary>A list of holders: the adapter is asked for one holder per item, bound, and its view added as a child.</summary>
    public class RecyclerView : ViewGroup
    {
        private Adapter adapter;
        private LayoutManager layoutManager;
        private readonly List<ViewHolder> holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null) this.adapter.Changed -= Refill;
            this.adapter = adapter;
            if (adapter != null) adapter.Changed += Refill;
            Refill();
        }

        public Adapter GetAdapter() => adapter;
        public void SetLayoutManager(LayoutManager layout) { layoutManager = layout; Refill(); }
        public LayoutManager GetLayoutManager() => layoutManager;
        public void SetItemViewCacheSize(int size) { }

        /// <summary>
        /// Every item gets its own holder, all at once, with view type 0 and no recycling; the real
        /// RecyclerView creates holders only for visible items, reuses them, and leaves rebuilding
        /// after NotifyDataSetChanged to its next layout. For example, an adapter with 3 items
        /// yields 3 holders bound to positions 0, 1 and 2.
        /// </summary>
        private void Refill()
        {
            RemoveAllViews();
            holders.Clear();
            if (adapter == null || layoutManager == null) return;
            for (var i = 0; i < adapter.ItemCount; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, 0);
                holder.Bind(i);
                adapter.OnBindViewHolder(holder, i);
                holders.Add(holder);
                if (holder.ItemView.Parent is ViewGroup p) p.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
            }
        }

        internal override bool StacksVertically => (layoutManager as LinearLayoutManager)?.Orientation != LinearLayoutManager.Horizontal;

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual long GetItemId(int position) => -1;
            public void NotifyDataSetChanged() => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView) { ItemView = itemView ?? throw new ArgumentException("itemView may not be null"); }
            public Android.Views.View ItemView { get; }
            public int AdapterPosition { get; private set; } = -1;
            public int LayoutPosition => AdapterPosition;
            public int Position => AdapterPosition;
            internal void Bind(int position) => AdapterPosition = position;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            public int ScrolledTo { get; private set; }
            /// <summary>
            /// Only the position is recorded; nothing moves.
            /// </summary>
            public virtual void ScrollToPosition(int position) => ScrolledTo = position;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        /// <summary>
        /// reverseLayout is ignored, so items always run in adapter order.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
        public int Orientation { get; }
    }
}

namespace Android.Support.V7.Widget.Helper { public static class NamespaceMarker { } }

namespace Android.Support.Design.Widget
{
    /// <summary>Tabs for a pager: a strip (child 0) of tab views, each with the page's title; a tap selects the page.</summary>
    public class TabLayout : HorizontalScrollView
    {
        public const int GravityFill = 0;
        private Android.Support.V4.View.ViewPager pager;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabGravity { get; set; }
        public int SelectedTabPosition => pager?.Adapter == null ? -1 : pager.CurrentItem;

        /// <summary>
        /// Tabs are built once, from the adapter as it is at this call; later adapter changes do
        /// not rebuild them, whereas the real TabLayout observes the adapter and repopulates.
        /// </summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            pager = viewPager;
            RemoveAllViews();
            var strip = new LinearLayout(Context);
            AddView(strip);
            if (pager?.Adapter == null) return;
            for (var i = 0; i < pager.Adapter.Count; i++)
            {
                var position = i;
                var tab = new LinearLayout(Context) { Clickable = true };
                tab.AddView(new TextView(Context) { Text = pager.Adapter.GetPageTitleFormatted(i)?.ToString() ?? "" });
                tab.Click += (s, e) => pager.SetCurrentItem(position, true);
                strip.AddView(tab);
            }
        }
    }

    public class Snackbar : Java.Lang.Object { }
}

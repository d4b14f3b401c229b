// Stands in for Mono.Android's Android.App: Activity (lifecycle run by the host over its activity stack), Application,
// fragments (a fragment manager that runs their lifecycle with the activity's and keeps a back stack), dialogs and
// toasts (recorded by the host so it can show them), DownloadManager, ActivityManager and the manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    /// <summary>The application's context.</summary>
    public class Application : ContextWrapper
    {
        public static Context Context { get; } = new Application();
        public override Context BaseContext => this;
    }

    /// <summary>An activity. The host creates it from the Intent's class and runs its lifecycle; see AndroidHost.</summary>
    public class Activity : ContextWrapper, IResultReceiver
    {
        internal ActivityState State;
        internal IResultReceiver ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<FragmentStore> FragmentStores = new List<FragmentStore>();
        private FrameLayout content;
        private FragmentManager fragmentManager;

        public virtual Intent Intent { get; set; }
        public string Title { get; set; }
        public View CurrentFocus { get; internal set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed => State == ActivityState.Destroyed;
        /// <summary>Whether this is the bottom activity of the host's one task.</summary>
        public bool IsTaskRoot => AndroidHost.Stack.FirstOrDefault() == this;
        public Application Application => (Application)Application.Context;
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);

        /// <summary>The window's content (android.R.id.content) holding what SetContentView set.</summary>
        public ViewGroup ContentView => content ??= new FrameLayout(this) { Id = Android.Resource.Id.Content };

        public View FindViewById(int id) => ContentView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void SetContentView(int layoutResID)
        {
            ContentView.RemoveAllViews();
            LayoutXml.Inflate(this, layoutResID, ContentView, true);
        }

        public virtual void SetContentView(View view)
        {
            ContentView.RemoveAllViews();
            ContentView.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        /// <summary>Runs the action now on the main thread, or queues it there from another thread.</summary>
        public void RunOnUiThread(Action action) => AndroidHost.Loop.RunOrPost(action);

        public override void StartActivity(Intent intent) => AndroidHost.Launch(intent, null, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.Launch(intent, this, requestCode);
        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            AndroidHost.Finish(this);
        }

        /// <summary>Pops the fragment back stack, else finishes.</summary>
        public virtual void OnBackPressed()
        {
            if (FragmentStores.Any(s => s.PopBackStack())) return;
            Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        internal void PerformCreate(Bundle state) { State = ActivityState.Created; OnCreate(state); }
        internal void PerformPostCreate() => OnPostCreate(null);

        internal void PerformStart()
        {
            foreach (var s in FragmentStores.ToList()) s.ExecutePending();
            State = ActivityState.Started;
            OnStart();
            foreach (var s in FragmentStores.ToList()) s.Dispatch(ActivityState.Started);
        }

        internal void PerformResume()
        {
            State = ActivityState.Resumed;
            OnResume();
            foreach (var s in FragmentStores.ToList()) { s.Dispatch(ActivityState.Resumed); s.ExecutePending(); }
        }

        internal void PerformPause()
        {
            foreach (var s in FragmentStores.ToList()) s.Dispatch(ActivityState.Started);
            State = ActivityState.Started;
            OnPause();
        }

        internal void PerformStop()
        {
            foreach (var s in FragmentStores.ToList()) s.Dispatch(ActivityState.Created);
            State = ActivityState.Created;
            OnStop();
        }

        internal void PerformDestroy()
        {
            foreach (var s in FragmentStores.ToList()) s.Dispatch(ActivityState.Destroyed);
            State = ActivityState.Destroyed;
            OnDestroy();
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformRequestPermissionsResult(int requestCode, string[] permissions, Permission[] results) => OnRequestPermissionsResult(requestCode, permissions, results);

        void IResultReceiver.DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public override string ToString() => GetType().FullName;
    }

    /// <summary>An android.app.Fragment; its lifecycle follows its activity's through the FragmentManager.</summary>
    public class Fragment : Java.Lang.Object, IHostedFragment, IResultReceiver
    {
        private Activity activity;

        public Activity Activity => activity;
        public Context Context => activity;
        public View View { get; private set; }
        public string Tag { get; private set; }
        public bool IsAdded => activity != null;
        public FragmentManager FragmentManager => activity?.FragmentManager;
        public Bundle Arguments { get; set; }
        public Android.Content.Res.Resources Resources => activity?.Resources ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity");

        public void StartActivity(Intent intent) => (activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity")).StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.Launch(intent, this, requestCode);

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        /// <summary>The id of the container the fragment was added to.</summary>
        public int Id => ((IHostedFragment)this).Hosted.ContainerId;

        HostedState IHostedFragment.Hosted { get; } = new HostedState();
        void IHostedFragment.Attach(Activity a, int containerId, string tag) { activity = a; Tag ??= tag; }
        void IHostedFragment.Detach() { activity = null; }
        /// <summary>
        /// OnCreate, and OnCreateView below, always get a null bundle here, unlike Android, which
        /// passes the saved state when a fragment is restored.
        /// </summary>
        void IHostedFragment.Create() => OnCreate(null);
        View IHostedFragment.CreateView(LayoutInflater inflater, ViewGroup container) => View = OnCreateView(inflater, container, null);
        void IHostedFragment.Resume() => OnResume();
        void IHostedFragment.Pause() => OnPause();
        void IHostedFragment.DestroyView() { OnDestroyView(); View = null; }
        void IHostedFragment.Destroy() => OnDestroy();
        void IResultReceiver.DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentStore Store;
        internal FragmentManager(Activity activity) { Store = new FragmentStore(activity); }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(Store);
        /// <summary>
        /// The stub runs pending transactions before searching, so a fragment from a commit that
        /// has not run yet is found. Android's findFragmentById does not run them, and misses such
        /// a fragment until executePendingTransactions or the posted run.
        /// </summary>
        public Fragment FindFragmentById(int id) => Store.FindById(id) as Fragment;
        /// <summary>The fragments added to the activity, in the order they were added.</summary>
        public IList<Fragment> Fragments => Store.Added.OfType<Fragment>().ToList();
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentTransactionCore core;
        internal FragmentTransaction(FragmentStore store) { core = new FragmentTransactionCore(store); }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { core.Add(FragmentOpKind.Add, containerViewId, fragment, tag); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { core.Add(FragmentOpKind.Replace, containerViewId, fragment, tag); return this; }
        public FragmentTransaction Attach(Fragment fragment) { core.Add(FragmentOpKind.Attach, 0, fragment, null); return this; }
        public FragmentTransaction Detach(Fragment fragment) { core.Add(FragmentOpKind.Detach, 0, fragment, null); return this; }
        public FragmentTransaction Remove(Fragment fragment) { core.Add(FragmentOpKind.Remove, 0, fragment, null); return this; }
        /// <summary>
        /// The name is dropped here, unlike Android, which keeps it with the back stack entry so
        /// that popBackStack can find the entry by name.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) { core.AddToBackStack = true; return this; }
        public int Commit() => core.Commit();
    }

    // ---- the fragment machinery shared by android.app and the support library's fragments ----

    internal sealed class HostedState
    {
        internal ActivityState State = ActivityState.Initialized;
        internal bool Detached;
        internal int ContainerId;
        internal ViewGroup Container;
    }

    internal interface IHostedFragment
    {
        HostedState Hosted { get; }
        View View { get; }
        string Tag { get; }
        void Attach(Activity activity, int containerId, string tag);
        void Detach();
        void Create();
        View CreateView(LayoutInflater inflater, ViewGroup container);
        void Resume();
        void Pause();
        void DestroyView();
        void Destroy();
    }

    internal enum FragmentOpKind { Add, Replace, Remove, Attach, Detach }

    internal sealed class FragmentOp
    {
        internal FragmentOpKind Kind;
        internal int ContainerId;
        internal IHostedFragment Fragment;
        internal string Tag;
        internal List<IHostedFragment> Replaced = new List<IHostedFragment>();
    }

    internal sealed class FragmentTransactionCore
    {
        private readonly FragmentStore store;
        private readonly List<FragmentOp> ops = new List<FragmentOp>();
        private bool committed;
        internal bool AddToBackStack;

        internal FragmentTransactionCore(FragmentStore store) { this.store = store; }

        internal void Add(FragmentOpKind kind, int containerId, IHostedFragment fragment, string tag)
        {
            if (fragment == null) throw new ArgumentNullException(nameof(fragment));
            ops.Add(new FragmentOp { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag });
        }

        internal int Commit()
        {
            if (committed) throw new InvalidOperationException("commit already called");
            committed = true;
            store.Enqueue(ops, AddToBackStack);
            return AddToBackStack ? store.BackStackCount : -1;
        }
    }

    /// <summary>The fragments of one activity: runs transactions (posted, as commit() is), moves each fragment with the activity's state, keeps the back stack.</summary>
    internal sealed class FragmentStore
    {
        private readonly Activity activity;
        private readonly List<IHostedFragment> added = new List<IHostedFragment>();
        private readonly List<List<FragmentOp>> backStack = new List<List<FragmentOp>>();
        private readonly List<(List<FragmentOp> Ops, bool BackStack)> pending = new List<(List<FragmentOp>, bool)>();

        internal FragmentStore(Activity activity)
        {
            this.activity = activity;
            activity.FragmentStores.Add(this);
        }

        internal int BackStackCount => backStack.Count;
        internal IReadOnlyList<IHostedFragment> Added => added;
        internal IHostedFragment FindById(int id) { ExecutePending(); return added.LastOrDefault(f => f.Hosted.ContainerId == id); }

        internal void Enqueue(List<FragmentOp> ops, bool addToBackStack)
        {
            pending.Add((ops, addToBackStack));
            AndroidHost.Loop.Post(_ => ExecutePending(), null);
        }

        internal bool ExecutePending()
        {
            var any = false;
            while (pending.Count > 0)
            {
                var (ops, toBackStack) = pending[0];
                pending.RemoveAt(0);
                foreach (var op in ops) Run(op);
                if (toBackStack) backStack.Add(ops);
                any = true;
            }
            return any;
        }

        private void Run(FragmentOp op)
        {
            var f = op.Fragment;
            switch (op.Kind)
            {
                case FragmentOpKind.Add: AddFragment(f, op.ContainerId, op.Tag); break;
                case FragmentOpKind.Replace:
                    op.Replaced = added.Where(x => x.Hosted.ContainerId == op.ContainerId && x != f).ToList();
                    foreach (var old in op.Replaced) RemoveFragment(old);
                    AddFragment(f, op.ContainerId, op.Tag);
                    break;
                case FragmentOpKind.Remove: RemoveFragment(f); break;
                case FragmentOpKind.Detach: f.Hosted.Detached = true; MoveTo(f, activity.State); break;
                case FragmentOpKind.Attach: f.Hosted.Detached = false; MoveTo(f, activity.State); break;
            }
        }

        internal bool PopBackStack()
        {
            ExecutePending();
            if (backStack.Count == 0) return false;
            var ops = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            foreach (var op in Enumerable.Reverse(ops))
            {
                var f = op.Fragment;
                switch (op.Kind)
                {
                    case FragmentOpKind.Add: RemoveFragment(f); break;
                    case FragmentOpKind.Replace:
                        RemoveFragment(f);
                        foreach (var old in op.Replaced) AddFragment(old, op.ContainerId, old.Tag);
                        break;
                    case FragmentOpKind.Remove: AddFragment(f, op.ContainerId == 0 ? f.Hosted.ContainerId : op.ContainerId, f.Tag); break;
                    case FragmentOpKind.Detach: f.Hosted.Detached = false; MoveTo(f, activity.State); break;
                    case FragmentOpKind.Attach: f.Hosted.Detached = true; MoveTo(f, activity.State); break;
                }
            }
            return true;
        }

        /// <summary>Adds a fragment whose view goes into the given container (a pager's page).</summary>
        internal void AddToContainer(IHostedFragment f, ViewGroup container)
        {
            f.Hosted.Container = container;
            AddFragment(f, container.Id, null);
        }

        private void AddFragment(IHostedFragment f, int containerId, string tag)
        {
            if (added.Contains(f)) return;
            f.Hosted.ContainerId = containerId;
            f.Attach(activity, containerId, tag);
            added.Add(f);
            MoveTo(f, activity.State);
        }

        internal void RemoveFragment(IHostedFragment f)
        {
            if (!added.Remove(f)) return;
            MoveTo(f, ActivityState.Destroyed);
            f.Hosted.Container = null;
        }

        internal void Dispatch(ActivityState state)
        {
            foreach (var f in added.ToList()) MoveTo(f, state);
        }

        private void MoveTo(IHostedFragment f, ActivityState target)
        {
            var h = f.Hosted;
            if (h.State < ActivityState.Created && target >= ActivityState.Created)
            {
                f.Create();
                h.State = ActivityState.Created;
            }
            var wantsView = target >= ActivityState.Created && !h.Detached;
            if (h.State >= ActivityState.Created && wantsView && f.View == null)
            {
                var container = h.Container ?? (h.ContainerId != 0 ? activity.FindViewById(h.ContainerId) as ViewGroup : null);
                if (h.ContainerId != 0 && container == null)
                    throw new ArgumentException("No view found for id 0x" + h.ContainerId.ToString("x") + " (" + ResourceStore.NameOf("Id", h.ContainerId) + ") for fragment " + f);
                var view = f.CreateView(new LayoutInflater(activity), container);
                if (view != null && container != null && view.Parent == null) container.AddView(view);
            }
            if (h.Detached && target > ActivityState.Created) target = ActivityState.Created;
            // Reaching or leaving Started calls nothing on the fragment here, whereas Android
            // calls onStart and onStop; this Fragment has no such methods.
            if (h.State < ActivityState.Started && target >= ActivityState.Started) h.State = ActivityState.Started;
            if (h.State < ActivityState.Resumed && target >= ActivityState.Resumed) { f.Resume(); h.State = ActivityState.Resumed; }
            if (h.State == ActivityState.Resumed && target < ActivityState.Resumed) { f.Pause(); h.State = ActivityState.Started; }
            if (h.State == ActivityState.Started && target < ActivityState.Started) h.State = ActivityState.Created;
            if (f.View != null && (!wantsView || target < ActivityState.Created))
            {
                (f.View.Parent as ViewGroup)?.RemoveView(f.View);
                f.DestroyView();
            }
            if (h.State == ActivityState.Created && target < ActivityState.Created)
            {
                f.Destroy();
                f.Detach();
                h.State = ActivityState.Initialized;
            }
        }
    }

    // ---- dialogs ----

    /// <summary>A dialog window: its own view tree; shown dialogs are recorded in AndroidHost.Dialogs.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private FrameLayout content;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored here, and so in every AlertDialog, ProgressDialog and Builder
        /// constructor that takes one; Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string TitleText { get; protected set; }

        internal ViewGroup Content => content ??= new FrameLayout(Context);
        /// <summary>The dialog's view tree (what SetContentView set), for a host that shows it.</summary>
        public ViewGroup ContentView => Content;

        public void SetContentView(int layoutResID) { Content.RemoveAllViews(); LayoutXml.Inflate(Context, layoutResID, Content, true); }
        public void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }
        public View FindViewById(int id) => Content.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public void SetTitle(string title) => TitleText = title;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing) return;
            OnShowing();
            IsShowing = true;
            lock (AndroidHost.Dialogs) { AndroidHost.Dialogs.Remove(this); AndroidHost.Dialogs.Add(this); }
        }

        internal virtual void OnShowing() { }

        /// <summary>
        /// Dismiss and Hide both only clear IsShowing, and the dialog stays in AndroidHost.Dialogs.
        /// In Android, dismiss removes the window and calls the dismiss listener, while hide keeps
        /// the dialog for a later show. Cancel here does nothing on a dialog that is not
        /// cancelable, whereas Android's cancel always cancels; there the flag only governs back
        /// and touches outside.
        /// </summary>
        public void Dismiss() { IsShowing = false; }
        public void Hide() { IsShowing = false; }

        /// <summary>Back or a touch outside: dismisses a cancelable dialog.</summary>
        public void Cancel() { if (Cancelable) Dismiss(); }
    }

    /// <summary>Title, message, custom view and the three buttons of an alert dialog (both AlertDialog classes).</summary>
    internal sealed class AlertParts
    {
        internal string Title;
        internal string Message;
        internal View View;
        internal bool Cancelable = true;
        internal readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        /// <summary>Makes the button views: a tap runs the builder's handler and dismisses, unless the app set its own Click.</summary>
        internal Dictionary<DialogButtonType, Button> MakeButtons(Dialog dialog)
        {
            var result = new Dictionary<DialogButtonType, Button>();
            foreach (DialogButtonType which in Enum.GetValues(typeof(DialogButtonType)))
            {
                var button = new Button(dialog.Context) { Id = (int)which };
                if (Buttons.TryGetValue(which, out var b))
                {
                    button.Text = b.Text;
                    button.ClickListener = _ => { b.Handler?.Invoke(dialog, new DialogClickEventArgs((int)which)); dialog.Dismiss(); };
                }
                else button.Visibility = ViewStates.Gone;
                result[which] = button;
            }
            return result;
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly AlertParts Parts = new AlertParts();
        private Dictionary<DialogButtonType, Button> buttons;

        protected AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public string Message => Parts.Message;
        public View View => Parts.View;
        public void SetMessage(string message) => Parts.Message = message;

        /// <summary>The button for DialogButtonType (Positive -1, Negative -2, Neutral -3); null until shown.</summary>
        public Button GetButton(int whichButton) => buttons != null && buttons.TryGetValue((DialogButtonType)whichButton, out var b) ? b : null;

        internal override void OnShowing()
        {
            TitleText = Parts.Title;
            SetCancelable(Parts.Cancelable);
            if (Parts.View != null && Parts.View.Parent == null) SetContentView(Parts.View);
            buttons ??= Parts.MakeButtons(this);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly AlertParts parts = new AlertParts();

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }

            public Builder SetTitle(string title) { parts.Title = title; return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { parts.Title = title?.ToString(); return this; }
            public Builder SetMessage(string message) { parts.Message = message; return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { parts.Message = message?.ToString(); return this; }
            public Builder SetView(View view) { parts.View = view; return this; }
            public Builder SetCancelable(bool cancelable) { parts.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetPositiveButton(Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text?.ToString(), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
            public Builder SetNegativeButton(Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text?.ToString(), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);
            public Builder SetNeutralButton(Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text?.ToString(), handler);

            private Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                parts.Buttons[which] = (text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                CopyTo(dialog.Parts);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            internal void CopyTo(AlertParts target)
            {
                target.Title = parts.Title; target.Message = parts.Message; target.View = parts.View; target.Cancelable = parts.Cancelable;
                foreach (var b in parts.Buttons) target.Buttons[b.Key] = b.Value;
            }
        }
    }

    /// <summary>
    /// Here a ProgressDialog is only an AlertDialog with its message: no spinner or progress bar is
    /// built, unlike Android's, which shows an indeterminate spinner beside the message by default.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }
    }

    public class ActionBar : Java.Lang.Object { }

    // ---- system services ----

    public enum DownloadVisibility { Visible = 0, VisibleNotifyCompleted = 1 }

    /// <summary>Takes download requests and records them (AndroidHost.Downloads); nothing is fetched.</summary>
    public class DownloadManager : Java.Lang.Object
    {
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";

        /// <summary>
        /// Records the request and, as the system does, fetches its URL to its destination in the background, then
        /// broadcasts ACTION_DOWNLOAD_COMPLETE (on failure too, with no file written).
        /// </summary>
        public long Enqueue(Request request)
        {
            long id;
            // The id is the count of recorded requests, so the first request gets 1; Android's ids
            // come from its download provider.
            lock (AndroidHost.Downloads) { AndroidHost.Downloads.Add(request); id = AndroidHost.Downloads.Count; }
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        var bytes = await client.GetByteArrayAsync(request.Uri.ToString());
                        var path = request.Destination?.Path ?? System.IO.Path.Combine(AndroidHost.ExternalStorageDir, "Download", System.IO.Path.GetFileName(request.Uri.Path));
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                        System.IO.File.WriteAllBytes(path, bytes);
                    }
                }
                catch (Exception) { }
                // The broadcast carries no extras, unlike Android's, which holds the finished
                // download's id in EXTRA_DOWNLOAD_ID, so a receiver reading that extra gets its
                // default here.
                AndroidHost.Deliver(new Intent(ActionDownloadComplete));
            });
            return id;
        }

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri) { Uri = uri; }
            public Android.Net.Uri Uri { get; }
            public Android.Net.Uri Destination { get; private set; }
            public string Title { get; private set; }
            public Request SetDestinationUri(Android.Net.Uri uri) { Destination = uri; return this; }
            public Request SetTitle(string title) { Title = title; return this; }
            /// <summary>
            /// The visibility is ignored and AllowScanningByMediaScanner does nothing, and the
            /// title is only stored; Android uses all three for the download's notification and
            /// media scanning.
            /// </summary>
            public Request SetNotificationVisibility(DownloadVisibility visibility) => this;
            public void AllowScanningByMediaScanner() { }
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>The host's one task: its top activity is the current activity.</summary>
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum)
        {
            var top = AndroidHost.CurrentActivity;
            return top == null ? new List<RunningTaskInfo>() : new List<RunningTaskInfo> { new RunningTaskInfo(new ComponentName(top, top.GetType())) }.Take(maxNum).ToList();
        }

        public class RunningTaskInfo : Java.Lang.Object
        {
            internal RunningTaskInfo(ComponentName top) { TopActivity = top; }
            public ComponentName TopActivity { get; }
        }
    }
}

// The host's side of the Android stand-in: what a device does around the app. It keeps the activity stack and runs
// the lifecycle, runs posted work and await continuations on one main thread (a single-threaded
// SynchronizationContext that the host pumps), records dialogs, toasts, outside intents and SDK calls so a host can
// show them, and reads the app's resources (layout XML, values/*.xml, the manifest and Assets/) from its folder.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;

namespace Android.Host
{
    /// <summary>
    /// The device around the app. A test or console: <c>AndroidHost.UseApp(typeof(Resource), appDir)</c>, optionally
    /// <c>FilesDir = ...</c>, then <c>Start&lt;T&gt;()</c> or <c>StartMainLauncher(assembly)</c>, act on views, and
    /// <c>RunUntilIdle()</c> to let posted work and await continuations run on the main thread.
    /// </summary>
    public static class AndroidHost
    {
        internal static readonly MainLoop Loop = new MainLoop();
        internal static readonly List<Activity> Stack = new List<Activity>();
        private static string filesDir;

        /// <summary>The app's generated Resource class (with nested Layout, Id, String, Color ... classes).</summary>
        public static Type ResourceClass { get; set; }
        /// <summary>The app's Resources folder (layout/, values/).</summary>
        public static string ResourcesDir { get; set; }
        /// <summary>The app's Assets folder.</summary>
        public static string AssetsDir { get; set; }
        /// <summary>The app's AndroidManifest.xml.</summary>
        public static string ManifestPath { get; set; }

        /// <summary>The app's private files folder (Context.FilesDir). Default: a folder under the temp folder.</summary>
        public static string FilesDir
        {
            get { Directory.CreateDirectory(filesDir ??= Path.Combine(Path.GetTempPath(), "android-host-" + Environment.ProcessId, "files")); return filesDir; }
            set { filesDir = value; }
        }

        /// <summary>Shared storage (Environment.ExternalStorageDirectory): a folder beside FilesDir.</summary>
        public static string ExternalStorageDir
        {
            get { var d = Path.Combine(Path.GetDirectoryName(FilesDir.TrimEnd(Path.DirectorySeparatorChar)), "external"); Directory.CreateDirectory(d); return d; }
        }

        /// <summary>What ConnectivityManager reports.</summary>
        public static bool NetworkUp { get; set; } = true;

        /// <summary>Receives exceptions thrown by work run on the main thread; when null they are rethrown to the pumping caller.</summary>
        public static Action<Exception> UnhandledException { get; set; }

        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        public static IEnumerable<Dialog> ShowingDialogs => Dialogs.Where(d => d.IsShowing);
        public static List<string> Toasts { get; } = new List<string>();
        /// <summary>Intents no activity of the app handles (a browser, the installer ...).</summary>
        public static List<Intent> ExternalIntents { get; } = new List<Intent>();
        /// <summary>Calls recorded by the analytics, crash, messaging and link SDK stand-ins, as "Sdk.Method: details".</summary>
        public static List<string> SdkCalls { get; } = new List<string>();
        /// <summary>Showcase overlays shown (ShowCaseViewLib GuideView); Dismiss() on one runs the app's listener.</summary>
        public static List<SmartDevelop.Ir.Eram.ShowCaseViewLib.GuideView> Guides { get; } = new List<SmartDevelop.Ir.Eram.ShowCaseViewLib.GuideView>();
        /// <summary>Downloads handed to DownloadManager.</summary>
        public static List<DownloadManager.Request> Downloads { get; } = new List<DownloadManager.Request>();
        internal static readonly Dictionary<string, Dictionary<string, object>> Preferences = new Dictionary<string, Dictionary<string, object>>();
        internal static readonly HashSet<string> GrantedPermissions = new HashSet<string>();
        internal static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();

        /// <summary>The activities, bottom to top.</summary>
        public static IReadOnlyList<Activity> Activities => Stack.ToList();
        public static Activity CurrentActivity => Stack.LastOrDefault();

        /// <summary>Points the host at the app: its Resource class and its folder (Resources/, Assets/, Properties/AndroidManifest.xml).</summary>
        public static void UseApp(Type resourceClass, string appDir)
        {
            ResourceClass = resourceClass;
            ResourcesDir = Path.Combine(appDir, "Resources");
            AssetsDir = Path.Combine(appDir, "Assets");
            ManifestPath = Path.Combine(appDir, "Properties", "AndroidManifest.xml");
            ResourceStore.Clear();
        }

        /// <summary>Forgets the activities, queued work and records; the calling thread becomes the main thread.</summary>
        public static void Reset()
        {
            Loop.Clear();
            Loop.Owner = Thread.CurrentThread;
            Stack.Clear();
            Dialogs.Clear(); Toasts.Clear(); ExternalIntents.Clear(); SdkCalls.Clear(); Guides.Clear(); Downloads.Clear();
            Preferences.Clear(); GrantedPermissions.Clear(); Receivers.Clear();
            NetworkUp = true;
            ResourceStore.Clear();
            ResourceStore.Locale = null;
            Resources.App.UpdateConfiguration(new Configuration(), null);
        }

        /// <summary>Starts an activity as the launcher does and runs the queued work; returns the new activity (even if it has finished since).</summary>
        public static T Start<T>(Intent intent = null) where T : Activity => (T)StartActivity(typeof(T), intent);

        public static Activity StartActivity(Type activityType, Intent intent = null)
        {
            intent ??= new Intent();
            intent.ComponentType = activityType;
            intent.AddFlags(ActivityFlags.NewTask);
            Launch(intent, null, -1);
            Pump();
            return intent.Launched;
        }

        /// <summary>Starts the activity marked [Activity(MainLauncher = true)] in the app assembly (with the intent, say a link's ACTION_VIEW).</summary>
        public static Activity StartMainLauncher(Assembly app, Intent intent = null)
        {
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return StartActivity(type, intent);
        }

        /// <summary>Presses Back: a showing dialog is cancelled (if it is cancelable), else the current activity hears OnBackPressed.</summary>
        public static void Back()
        {
            var dialog = ShowingDialogs.LastOrDefault();
            if (dialog != null) RunOnMain(dialog.Cancel);
            else RunOnMain(() => CurrentActivity?.OnBackPressed());
            Pump();
        }

        /// <summary>Sends a broadcast (say DownloadManager.ActionDownloadComplete) to the receivers registered for its action, on the main thread.</summary>
        public static void Broadcast(Intent intent)
        {
            Deliver(intent);
            Pump();
        }

        /// <summary>Queues a broadcast for the main thread (from any thread, as the system sends one); the receivers are matched there.</summary>
        internal static void Deliver(Intent intent)
        {
            Loop.Post(_ =>
            {
                foreach (var (receiver, filter) in Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList())
                    Loop.Post(__ => receiver.OnReceive(Application.Context, intent), null);
            }, null);
        }

        /// <summary>Taps an app bar item of the current activity (Android.Resource.Id.Home: the up or drawer button); returns whether it was handled.</summary>
        public static bool SelectOptionsItem(int itemId)
        {
            var handled = false;
            RunOnMain(() => handled = CurrentActivity?.OnOptionsItemSelected(new MenuItem(itemId)) == true);
            Pump();
            return handled;
        }

        private sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int itemId) { ItemId = itemId; }
            public int ItemId { get; }
        }

        /// <summary>Runs an action on the main thread now (as a tap or key does), with the main thread's context current.</summary>
        public static void RunOnMain(Action action)
        {
            using (Loop.Enter()) Loop.Run(_ => action(), null);
        }

        /// <summary>Runs the work queued on the main thread (and what it queues) until the queue is empty; returns the count run.</summary>
        public static int Pump()
        {
            var n = 0;
            using (Loop.Enter())
                while (Loop.TryDequeue(out var item)) { n++; Loop.Run(item.Callback, item.State); }
            return n;
        }

        /// <summary>
        /// Pumps until no work is queued and no async void method started on the main thread is still running
        /// (awaiting), waiting for background work to post back. Returns false when the timeout passes first.
        /// </summary>
        public static bool RunUntilIdle(int timeoutMs = 10000) => RunUntil(() => false, timeoutMs, true);

        /// <summary>Pumps until the condition holds (checked between work items); returns false on timeout.</summary>
        public static bool RunUntil(Func<bool> condition, int timeoutMs = 10000) => RunUntil(condition, timeoutMs, false);

        private static bool RunUntil(Func<bool> condition, int timeoutMs, bool untilIdle)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                Pump();
                if (condition()) return true;
                if (untilIdle && Loop.Operations <= 0 && !Loop.Signal.WaitOne(30) && Loop.IsEmpty) return true;
                var left = timeoutMs - clock.ElapsedMilliseconds;
                if (left <= 0) return false;
                Loop.Signal.WaitOne((int)Math.Min(left, 20));
            }
        }

        // ---- activity stack (work is posted to the main thread, as the system delivers it) ----

        internal static void Launch(Intent intent, IResultReceiver caller, int requestCode)
        {
            Loop.Post(_ => DoLaunch(intent, caller, requestCode), null);
        }

        private static void DoLaunch(Intent intent, IResultReceiver caller, int requestCode)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                ExternalIntents.Add(intent);
                return;
            }
            var below = Stack.LastOrDefault();
            if (below != null && below.State == ActivityState.Resumed) below.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            intent.Launched = activity;
            activity.Intent = intent;
            activity.ResultTo = requestCode >= 0 ? caller : null;
            activity.RequestCode = requestCode;
            Stack.Add(activity);
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformPostCreate();
                activity.PerformResume();
            }
            if (below != null)
            {
                below.PerformStop();
                if (below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) below.Finish();
            }
        }

        internal static void Finish(Activity activity)
        {
            Loop.Post(_ => DoFinish(activity), null);
        }

        private static void DoFinish(Activity activity)
        {
            var index = Stack.IndexOf(activity);
            if (index < 0) return;
            var wasTop = index == Stack.Count - 1;
            if (activity.State == ActivityState.Resumed) activity.PerformPause();
            Stack.RemoveAt(index);
            if (activity.ResultTo != null && (!(activity.ResultTo is Activity a) || Stack.Contains(a)))
                activity.ResultTo.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            if (wasTop && Stack.Count > 0)
            {
                var top = Stack[Stack.Count - 1];
                if (top.State < ActivityState.Started) top.PerformStart();
                top.PerformResume();
            }
            if (activity.State >= ActivityState.Started) activity.PerformStop();
            activity.PerformDestroy();
        }

        internal static void Record(string sdkCall) { lock (SdkCalls) SdkCalls.Add(sdkCall); }
    }

    internal interface IResultReceiver
    {
        void DeliverResult(int requestCode, Result resultCode, Intent data);
    }

    internal enum ActivityState { Destroyed = -1, Initialized = 0, Created = 1, Started = 2, Resumed = 3 }

    /// <summary>The main thread: a queue run by whoever pumps it; async void methods started on it are counted.</summary>
    internal sealed class MainLoop : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback Callback, object State)> queue = new Queue<(SendOrPostCallback, object)>();
        internal readonly AutoResetEvent Signal = new AutoResetEvent(false);
        private int operations;
        internal Thread Owner;

        internal int Operations => Volatile.Read(ref operations);
        internal bool IsEmpty { get { lock (queue) return queue.Count == 0; } }
        internal bool OnMainThread => Owner == Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) queue.Enqueue((d, state));
            Signal.Set();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnMainThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
                done.Wait();
                if (error != null) throw new TargetInvocationException(error);
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() { Interlocked.Decrement(ref operations); Signal.Set(); }
        public override SynchronizationContext CreateCopy() => this;

        internal bool TryDequeue(out (SendOrPostCallback Callback, object State) item)
        {
            lock (queue) return queue.TryDequeue(out item);
        }

        internal void Clear()
        {
            lock (queue) queue.Clear();
            Volatile.Write(ref operations, 0);
        }

        internal void Run(SendOrPostCallback callback, object state)
        {
            try { callback(state); }
            catch (Exception e) when (AndroidHost.UnhandledException != null) { AndroidHost.UnhandledException(e); }
        }

        /// <summary>Makes the calling thread the main thread with this context current until disposed.</summary>
        internal IDisposable Enter()
        {
            var previous = Current;
            Owner = Thread.CurrentThread;
            SetSynchronizationContext(this);
            return new Scope(() => SetSynchronizationContext(previous));
        }

        /// <summary>Runs the action now when on the main thread, else queues it (Activity.RunOnUiThread).</summary>
        internal void RunOrPost(Action action)
        {
            if (OnMainThread && Current == this) action();
            else Post(_ => action(), null);
        }

        private sealed class Scope : IDisposable
        {
            private Action onDispose;
            public Scope(Action onDispose) { this.onDispose = onDispose; }
            public void Dispose() { onDispose?.Invoke(); onDispose = null; }
        }
    }

    /// <summary>Reads the app's resources: names from its Resource class, values/*.xml, layout/*.xml, the manifest, Assets/.</summary>
    internal static class ResourceStore
    {
        private static Dictionary<string, Dictionary<int, string>> names;
        private static Dictionary<string, Dictionary<string, int>> ids;
        private static Dictionary<string, string> values;
        private static string valuesLocale;
        private static XElement manifest;
        private static readonly object gate = new object();
        private static readonly Dictionary<string, int> generatedIds = new Dictionary<string, int>();
        private static int nextGeneratedId = 0x7e000001;
        internal static string Locale;

        internal static void Clear()
        {
            lock (gate) { names = null; ids = null; values = null; manifest = null; }
            lock (generatedIds) generatedIds.Clear();
        }

        private static void LoadNames()
        {
            lock (gate) LoadNamesLocked();
        }

        private static void LoadNamesLocked()
        {
            if (names != null) return;
            var byKind = new Dictionary<string, Dictionary<int, string>>();
            var byName = new Dictionary<string, Dictionary<string, int>>();
            if (AndroidHost.ResourceClass == null) throw new InvalidOperationException("AndroidHost.UseApp(resourceClass, appDir) has not been called");
            foreach (var kind in AndroidHost.ResourceClass.GetNestedTypes())
            {
                var n = byKind[kind.Name] = new Dictionary<int, string>();
                var i = byName[kind.Name] = new Dictionary<string, int>();
                foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var value = (int)f.GetValue(null);
                    n.TryAdd(value, f.Name);
                    i[f.Name] = value;
                }
            }
            ids = byName;
            names = byKind;
        }

        /// <summary>The name of a resource id in a kind of the Resource class ("Layout", "String", "Id" ...), or null.</summary>
        internal static string NameOf(string kind, int id)
        {
            LoadNames();
            return names.TryGetValue(kind, out var map) && map.TryGetValue(id, out var name) ? name : null;
        }

        internal static int IdOf(string kind, string name)
        {
            LoadNames();
            return ids.TryGetValue(kind, out var map) && map.TryGetValue(name, out var id) ? id : 0;
        }

        /// <summary>The value of @+id/NAME: Resource.Id.NAME, or an id of the host's for a name the Resource class lacks.</summary>
        internal static int ViewId(string name)
        {
            var id = IdOf("Id", name);
            if (id != 0) return id;
            lock (generatedIds)
            {
                if (!generatedIds.TryGetValue(name, out id)) generatedIds[name] = id = nextGeneratedId++;
                return id;
            }
        }

        private static Dictionary<string, string> LoadValues()
        {
            lock (gate) return LoadValuesLocked();
        }

        private static Dictionary<string, string> LoadValuesLocked()
        {
            if (values != null && valuesLocale == Locale) return values;
            var map = new Dictionary<string, string>();
            void Read(string dir)
            {
                if (!Directory.Exists(dir)) return;
                foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        if (name == null) continue;
                        var type = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                        map[type + "/" + name] = type == "style" ? "" : Unescape(e);
                    }
            }
            Read(Path.Combine(AndroidHost.ResourcesDir ?? "", "values"));
            if (!string.IsNullOrEmpty(Locale)) Read(Path.Combine(AndroidHost.ResourcesDir ?? "", "values-" + Locale));
            values = map;
            valuesLocale = Locale;
            return map;
        }

        private static string Unescape(XElement e)
        {
            var text = string.Concat(e.Nodes().Select(n => n is XText t ? t.Value : n.ToString()));
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return text.Substring(1, text.Length - 2);
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\t", "\t");
        }

        /// <summary>The raw value of values/*.xml &lt;type name="name"&gt;, following @type/name references; null when absent.</summary>
        internal static string Value(string type, string name)
        {
            var values = LoadValues();
            for (var hops = 0; hops < 10; hops++)
            {
                if (!values.TryGetValue(type + "/" + name, out var v)) return null;
                if (!v.StartsWith("@", StringComparison.Ordinal) || !v.Contains('/')) return v;
                var slash = v.IndexOf('/');
                type = v.Substring(1, slash - 1);
                name = v.Substring(slash + 1);
            }
            return null;
        }

        /// <summary>Resolves an XML attribute value: "@string/x", "@color/x", "@dimen/x" to its value, anything else as given.</summary>
        internal static string Resolve(string raw)
        {
            if (raw == null || !raw.StartsWith("@", StringComparison.Ordinal) || raw.StartsWith("@+", StringComparison.Ordinal) || !raw.Contains('/')) return raw;
            var slash = raw.IndexOf('/');
            var type = raw.Substring(1, slash - 1);
            return Value(type, raw.Substring(slash + 1)) ?? raw;
        }

        internal static float Dimension(string raw)
        {
            raw = Resolve(raw)?.Trim() ?? throw new Resources.NotFoundException("dimension");
            var number = new string(raw.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.Parse(number, CultureInfo.InvariantCulture) * (raw.EndsWith("dp") || raw.EndsWith("dip") || raw.EndsWith("sp") ? DisplayMetrics.DeviceDensity : 1f);
        }

        internal static XElement Layout(int layoutId)
        {
            var name = NameOf("Layout", layoutId) ?? throw new Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x"));
            return LayoutByName(name);
        }

        internal static XElement LayoutByName(string name)
        {
            var dir = Path.Combine(AndroidHost.ResourcesDir ?? "", "layout");
            var file = Path.Combine(dir, name + ".xml");
            if (!File.Exists(file) && Directory.Exists(dir))
                file = Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) ?? file;
            if (!File.Exists(file)) throw new Resources.NotFoundException("File res/layout/" + name + ".xml from xml type layout resource");
            return XDocument.Load(file).Root;
        }

        /// <summary>A file under Assets/; a missing file throws as AssetManager.open does.</summary>
        internal static string AssetPath(string path)
        {
            var full = Path.Combine(AndroidHost.AssetsDir ?? "", path.TrimStart('/'));
            if (!File.Exists(full)) throw new FileNotFoundException(path, path);
            return full;
        }

        internal static XElement Manifest()
        {
            lock (gate)
            {
                if (manifest != null) return manifest;
                if (AndroidHost.ManifestPath == null || !File.Exists(AndroidHost.ManifestPath)) throw new FileNotFoundException("AndroidManifest.xml", AndroidHost.ManifestPath);
                return manifest = XDocument.Load(AndroidHost.ManifestPath).Root;
            }
        }

        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
    }

    /// <summary>Builds a view tree from layout XML: element name to stand-in (or app) view class, attributes to view state.</summary>
    internal static class LayoutXml
    {
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        internal static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            return Inflate(context, ResourceStore.Layout(layoutId), root, attachToRoot);
        }

        private static View Inflate(Context context, XElement element, ViewGroup root, bool attachToRoot)
        {
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, element, root);
                return root;
            }
            var view = Create(context, element, root);
            if (root != null && attachToRoot) root.AddView(view);
            return attachToRoot && root != null ? root : view;
        }

        private static View Create(Context context, XElement element, ViewGroup parent)
        {
            if (element.Name.LocalName == "include")
            {
                var layout = (string)element.Attribute("layout") ?? throw new InflateException("<include /> without layout");
                var included = LayoutByReference(layout);
                var view = Create(context, included, parent);
                var attrs = new XmlAttributeSet(element);
                if (attrs.Has("id")) view.Id = ResourceStore.ViewId(IdName(attrs.Get("id")));
                if (attrs.Has("visibility")) view.ApplyAttributes(attrs);
                return view;
            }
            var type = ViewType(element.Name.LocalName);
            var set = new XmlAttributeSet(element);
            var v = Construct(type, context, set);
            if (parent != null) v.LayoutParameters = parent.GenerateLayoutParams(set);
            v.ApplyAttributes(set);
            if (v is ViewGroup group) AddChildren(context, element, group);
            else if (element.Elements().Any()) throw new InflateException(element.Name.LocalName + " cannot have children");
            return v;
        }

        private static void AddChildren(Context context, XElement element, ViewGroup group)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "requestFocus") continue;
                if (child.Name.LocalName == "merge") throw new InflateException("<merge /> must be the root element");
                group.AddView(Create(context, child, group));
            }
        }

        private static XElement LayoutByReference(string reference)
        {
            var name = reference.Substring(reference.IndexOf('/') + 1);
            return ResourceStore.LayoutByName(name);
        }

        internal static string IdName(string value) => value.Substring(value.IndexOf('/') + 1);

        private static View Construct(Type type, Context context, IAttributeSet attrs)
        {
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null) return (View)withAttrs.Invoke(new object[] { context, attrs });
            var plain = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException("Error inflating class " + type.FullName + ": no (Context) constructor");
            return (View)plain.Invoke(new object[] { context });
        }

        /// <summary>"TextView" is found in Android.Widget, Android.Views or Android.Webkit; a dotted name by full name, ignoring case.</summary>
        internal static Type ViewType(string elementName)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(elementName, out var cached)) return cached;
                var candidates = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(View).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(View).Assembly.GetName().Name))
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
                    .ToList();
                var names = elementName.Contains('.')
                    ? new[] { elementName }
                    : new[] { "Android.Widget." + elementName, "Android.Views." + elementName, "Android.Webkit." + elementName };
                var type = names.Select(n => candidates.FirstOrDefault(t => string.Equals(t.FullName?.Replace('+', '.'), n, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(t => t != null)
                    ?? throw new InflateException("Binary XML file: Error inflating class " + elementName);
                typeCache[elementName] = type;
                return type;
            }
        }
    }

    /// <summary>The android:* attributes of one layout element.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly Dictionary<string, string> attributes;

        internal XmlAttributeSet(XElement element)
        {
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration)
                .GroupBy(a => a.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value);
        }

        public int AttributeCount => attributes.Count;
        public string GetAttributeValue(string ns, string name) => Get(name);
        internal bool Has(string name) => attributes.ContainsKey(name);
        internal string Get(string name) => attributes.TryGetValue(name, out var v) ? v : null;
        internal string Text(string name) => ResourceStore.Resolve(Get(name));

        /// <summary>match_parent/fill_parent, wrap_content, or a dimension.</summary>
        internal int Size(string name)
        {
            var v = Get(name);
            if (v == null || v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            if (v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            return (int)ResourceStore.Dimension(v);
        }
    }
}

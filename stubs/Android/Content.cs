// Stands in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: Context, Intent (extras
// in a Bundle), shared preferences kept per name by the host, broadcast receivers, the package manager (reads the
// app's AndroidManifest.xml) and Resources (reads values/*.xml by the name the app's Resource class gives an id).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Context gives out the host's shared Resources, AssetManager and ContentResolver and a new
    /// PackageManager on each read, and it keeps registered broadcast receivers in the host's list.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string TelephonyService = "phone";
        public const string ActivityService = "activity";
        public const string DownloadService = "download";
        public const string ConnectivityService = "connectivity";

        public virtual Resources Resources => Resources.App;
        public virtual AssetManager Assets => AssetManager.App;
        public virtual string PackageName => PackageManager.ManifestPackage();
        public virtual PackageManager PackageManager => new PackageManager();
        public virtual ContentResolver ContentResolver => ContentResolver.App;
        public virtual Java.IO.File FilesDir => new Java.IO.File(AndroidHost.FilesDir);

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                case ActivityService: return new ActivityManager();
                case DownloadService: return new DownloadManager();
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => AndroidHost.Launch(intent, null, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>
        /// This always returns null, whereas Android returns the first sticky broadcast that
        /// matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            AndroidHost.Receivers.Add((receiver, filter));
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (AndroidHost.Receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                throw new ArgumentException("Receiver not registered: " + receiver);
        }
    }

    public class ContextWrapper : Context
    {
        /// <summary>
        /// This always gives the application context, unlike Android, where a wrapper returns the
        /// context it was built around.
        /// </summary>
        public virtual Context BaseContext => Application.Context;
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver App = new ContentResolver();
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context context, Type cls) : this(context.PackageName, cls.FullName) { }
        public string PackageName { get; }
        public string ClassName { get; }
        public override string ToString() => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        GrantPersistableUriPermission = 0x40,
        GrantPrefixUriPermission = 0x80,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    public enum IntentUriType { None = 0, Scheme = 1 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        private Bundle extras;
        private readonly List<string> categories = new List<string>();
        internal Type ComponentType;
        internal Android.App.Activity Launched;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// The package context is ignored. The component's package is taken from the manifest, not
        /// from the context as Android does.
        /// </summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public string Type { get; private set; }
        public ActivityFlags Flags { get; set; }
        public ICollection<string> Categories => categories;
        public Bundle Extras => extras;
        public Intent Selector { get; private set; }
        public ComponentName Component => ComponentType == null ? component : new ComponentName(PackageManager.ManifestPackage(), ComponentType.FullName);
        private ComponentName component;

        private Bundle Bag => extras ??= new Bundle();
        public Intent PutExtra(string name, string value) { Bag.Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Bag.Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Bag.Put(name, value); return this; }

        public string GetStringExtra(string name) => extras?.Get(name) as string;
        public int GetIntExtra(string name, int defaultValue) => extras?.Get(name) is int v ? v : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => extras?.Get(name) is bool v ? v : defaultValue;

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public void RemoveFlags(ActivityFlags flags) { Flags &= ~flags; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public void SetSelector(Intent selector) { Selector = selector; }

        /// <summary>Points the intent at a class; a class of the app becomes the activity to start.</summary>
        public Intent SetComponent(ComponentName component)
        {
            this.component = component;
            ComponentType = component == null ? null : AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(component.ClassName, false)).FirstOrDefault(t => t != null);
            return this;
        }

        /// <summary>Parses an intent: URI ("intent:...#Intent;...;end") or a plain URI, which becomes an ACTION_VIEW of it.</summary>
        public static Intent ParseUri(string uri, IntentUriType flags)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            var intent = new Intent(ActionView);
            var marker = uri.IndexOf("#Intent;", StringComparison.Ordinal);
            if (marker < 0)
            {
                intent.Data = Android.Net.Uri.Parse(uri);
                return intent;
            }
            var data = uri.Substring(0, marker);
            // Only the scheme, action, category, S. and i. keys are read and any other key is
            // dropped. Android also reads keys such as package, component and B. extras.
            foreach (var part in uri.Substring(marker + 8).Split(';').Where(p => p.Length > 0 && p != "end"))
            {
                var eq = part.IndexOf('=');
                if (eq < 0) continue;
                var key = part.Substring(0, eq);
                var value = Uri.UnescapeDataString(part.Substring(eq + 1));
                if (key == "scheme") data = value + ":" + data.Substring(data.IndexOf(':') + 1);
                else if (key == "action") intent.Action = value;
                else if (key == "category") intent.AddCategory(value);
                else if (key.StartsWith("S.", StringComparison.Ordinal)) intent.PutExtra(key.Substring(2), value);
                else if (key.StartsWith("i.", StringComparison.Ordinal)) intent.PutExtra(key.Substring(2), int.Parse(value, CultureInfo.InvariantCulture));
            }
            if (data.StartsWith("intent:", StringComparison.Ordinal)) data = "https:" + data.Substring(7);
            intent.Data = Android.Net.Uri.Parse(data);
            return intent;
        }

        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " cmp=" + Component + " }";
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();
        public IntentFilter(string action) { actions.Add(action); }
        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface
    {
        void Dismiss();
        void Cancel();
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }

    /// <summary>
    /// A preferences file, shared_prefs/NAME.xml under the app's files folder (so a restart on the same folder keeps
    /// it), read once and kept by the host; an editor's changes land on Commit and are written back.
    /// </summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private readonly string name;
        internal SharedPreferences(string name) { this.name = name; }

        private string FilePath => System.IO.Path.Combine(AndroidHost.FilesDir, "shared_prefs", name + ".xml");

        private Dictionary<string, object> Values
        {
            get
            {
                lock (AndroidHost.Preferences)
                {
                    var path = FilePath;
                    if (AndroidHost.Preferences.TryGetValue(path, out var v)) return v;
                    v = AndroidHost.Preferences[path] = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (var e in XDocument.Load(path).Root.Elements("boolean")) v[(string)e.Attribute("name")] = (bool)e.Attribute("value");
                    return v;
                }
            }
        }

        private T Get<T>(string key, T defValue)
        {
            lock (AndroidHost.Preferences)
            {
                if (!Values.TryGetValue(key, out var v)) return defValue;
                if (v is T t) return t;
                throw new InvalidCastException(key + " is a " + v.GetType().Name + ", not a " + typeof(T).Name);
            }
        }

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences owner) { this.owner = owner; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }

            /// <summary>
            /// This returns true or throws. Android's Commit returns false when the write fails,
            /// but here a failed directory creation or save raises its exception to the caller.
            /// </summary>
            public bool Commit()
            {
                lock (AndroidHost.Preferences)
                {
                    var values = owner.Values;
                    foreach (var c in changes) values[c.Key] = c.Value;
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(owner.FilePath));
                    new XElement("map", values.Select(v => new XElement("boolean", new XAttribute("name", v.Key), new XAttribute("value", v.Value)))).Save(owner.FilePath);
                }
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags { Activities = 0x1, MetaData = 0x80 }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Locale = 0x4, Orientation = 0x80, ScreenSize = 0x400, FontScale = 0x40000000 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, SensorPortrait = 7 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public int VersionCode { get; internal set; }
        public string VersionName { get; internal set; }
    }

    /// <summary>Answers from the app's AndroidManifest.xml: its package, versionCode and versionName.</summary>
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The flags are ignored, so no activities or metadata are ever filled in. Only the app's
        /// own package is known here: any other name throws NameNotFoundException, even if Android
        /// has that package installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var manifest = ResourceStore.Manifest();
            if ((string)manifest.Attribute("package") != packageName) throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = int.Parse((string)manifest.Attribute(ResourceStore.AndroidNs + "versionCode") ?? "0", CultureInfo.InvariantCulture),
                VersionName = (string)manifest.Attribute(ResourceStore.AndroidNs + "versionName"),
            };
        }

        internal static string ManifestPackage() => (string)ResourceStore.Manifest().Attribute("package");

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    /// <summary>The app's assets: files under its Assets/ folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager App = new AssetManager();
        public Stream Open(string fileName) => File.OpenRead(ResourceStore.AssetPath(fileName));
    }

    /// <summary>
    /// The app's resources. An id is turned into its name through the app's Resource class (Resource.String.x,
    /// Resource.Color.x ...) and the value read from values/*.xml; a name the files lack throws, as on a device.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();
        private Configuration configuration = new Configuration();

        public Configuration Configuration => configuration;
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        private static string Name(string kind, int id) =>
            ResourceStore.NameOf(kind, id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x", CultureInfo.InvariantCulture));

        public string GetString(int id)
        {
            var name = Name("String", id);
            return ResourceStore.Value("string", name) ?? throw new NotFoundException("String resource " + name + " is not in values/");
        }

        public Color GetColor(int id) => Color.Parse(ColorValue(Name("Color", id)));

        internal static string ColorValue(string name)
        {
            var value = ResourceStore.Value("color", name);
            if (value != null) return value;
            // A color state list (res/color/NAME.xml): its default, the item without a state.
            var file = System.IO.Path.Combine(AndroidHost.ResourcesDir ?? "", "color", name + ".xml");
            if (!File.Exists(file)) throw new NotFoundException("Color resource " + name + " is not in values/ or color/");
            var items = System.Xml.Linq.XDocument.Load(file).Root.Elements().ToList();
            var item = items.LastOrDefault(i => !i.Attributes().Any(a => a.Name.LocalName.StartsWith("state_", StringComparison.Ordinal))) ?? items.Last();
            return ResourceStore.Resolve((string)item.Attribute(ResourceStore.AndroidNs + "color"));
        }

        /// <summary>A drawable (or mipmap) as a bitmap named after the resource, so two of the same resource are SameAs.</summary>
        public Drawable GetDrawable(int id)
        {
            var name = ResourceStore.NameOf("Drawable", id) ?? ResourceStore.NameOf("Mipmap", id);
            if (name != null) return new BitmapDrawable(Bitmap.OfResource(name));
            return new ColorDrawable(GetColor(id));
        }

        public float GetDimension(int id)
        {
            var name = Name("Dimension", id);
            return ResourceStore.Dimension(ResourceStore.Value("dimen", name) ?? throw new NotFoundException("Dimension resource " + name + " is not in values/"));
        }

        /// <summary>The id of a resource by name; a numeric name is taken as the id itself (views whose Id was set to a number).</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)) return number;
            var colon = name.IndexOf(':');
            if (colon >= 0) { defPackage = name.Substring(0, colon); name = name.Substring(colon + 1); }
            var slash = name.IndexOf('/');
            if (slash >= 0) { defType = name.Substring(0, slash); name = name.Substring(slash + 1); }
            // The framework's own ids (package "android"): only those of the views the stand-in builds itself.
            if (defPackage == "android") return defType == "id" && name == "search_close_btn" ? Android.Widget.SearchView.CloseButtonId : 0;
            var kinds = new Dictionary<string, string> { ["id"] = "Id", ["string"] = "String", ["layout"] = "Layout", ["drawable"] = "Drawable", ["color"] = "Color", ["dimen"] = "Dimension", ["style"] = "Style", ["mipmap"] = "Mipmap", ["anim"] = "Animation" };
            return kinds.TryGetValue(defType ?? "", out var kind) ? ResourceStore.IdOf(kind, name) : 0;
        }

        /// <summary>Takes the new locale: strings are then read from values-LANG/ over values/.</summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
        {
            configuration = config;
            ResourceStore.Locale = config?.Locale?.Language;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

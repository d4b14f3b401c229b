// Stands in for the smaller parts of Mono.Android: Android (Manifest, Resource), Android.OS (Bundle, Handler and
// Looper over the host's main thread, Build, Environment, ParcelFileDescriptor, StrictMode), Android.Net (Uri,
// ConnectivityManager reporting the host's network), Android.Util, Android.Provider, Android.Telephony,
// Android.Preferences and Android.Runtime, plus namespaces the app imports but takes nothing from.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    /// <summary>The platform's own resources (android.R).</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
            public const int Content = 16908290;
        }
    }
}

namespace Android.OS
{
    /// <summary>A key/value bag (extras, saved state, analytics parameters).</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        internal void Put(string key, object value) => values[key] = value;
        internal object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
        public override string ToString() => "Bundle[{" + string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value)) + "}]";
    }

    public enum BuildVersionCodes { Lollipop = 21, Nougat = 24, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(AndroidHost.ExternalStorageDir);
    }

    public interface IBinder { }

    public interface IParcelable { }

    /// <summary>The main thread's looper: the host's single-threaded queue.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private Looper() { }
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }

        /// <summary>Queues the action on the main thread.</summary>
        public bool Post(Action action)
        {
            AndroidHost.Loop.Post(_ => action(), null);
            return true;
        }

        public bool Post(Java.Lang.Runnable runnable) => Post(runnable.Run);
    }

    public enum ParcelFileMode { ReadOnly = 0x10000000 }

    /// <summary>An open file handed to PdfRenderer.</summary>
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        private ParcelFileDescriptor(string path) { Path = path; }
        internal string Path { get; }

        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (!System.IO.File.Exists(file.Path)) throw new System.IO.FileNotFoundException(file.Path + ": open failed: ENOENT (No such file or directory)", file.Path);
            return new ParcelFileDescriptor(file.Path);
        }

        public void Close() { }
    }

    public static class StrictMode
    {
        public static void SetThreadPolicy(ThreadPolicy policy) { }

        public sealed class ThreadPolicy : Java.Lang.Object
        {
            private ThreadPolicy() { }

            public sealed class Builder : Java.Lang.Object
            {
                public Builder PermitAll() => this;
                public ThreadPolicy Build() => new ThreadPolicy();
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;
        private Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        private System.Uri Parsed => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u : null;
        public string Scheme => Parsed?.Scheme;
        public string Host => Parsed?.Host;
        public string Path => Parsed != null ? System.Uri.UnescapeDataString(Parsed.AbsolutePath) : text;
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text?.GetHashCode() ?? 0;
    }

    /// <summary>Reports the host's network (AndroidHost.NetworkUp).</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => AndroidHost.NetworkUp ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => AndroidHost.NetworkUp;
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeValue(string namespace_, string name);
    }

    /// <summary>A phone-sized screen at density 1 (1dp = 1px).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        internal const float DeviceDensity = 1f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = DeviceDensity;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's settings; android_id is a fixed id of this host.</summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? "00000000000a0d01" : null;
        }
    }
}

namespace Android.Telephony
{
    public enum PhoneType { None = 0, Gsm = 1 }

    /// <summary>A phone: a GSM radio with a fixed device id of this host.</summary>
    public class TelephonyManager : Java.Lang.Object
    {
        public PhoneType PhoneType => PhoneType.Gsm;
        public string DeviceId => "358240051111110";
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => new SharedPreferences(context.PackageName + "_preferences");
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    /// <summary>The generated Resource class calls this from its static constructors; the ids are final here.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

// Namespaces the app imports but takes nothing from: a marker type keeps each in existence.
namespace Android.Animation { public static class NamespaceMarker { } }
namespace Android.Locations { public static class NamespaceMarker { } }
namespace Android.Media { public static class NamespaceMarker { } }
namespace Android.Database.Sqlite { public static class NamespaceMarker { } }
namespace Android.Print { public static class NamespaceMarker { } }
namespace Android.Renderscripts { public static class NamespaceMarker { } }
namespace Android.Views.Animations { public static class NamespaceMarker { } }
namespace Android.Text.Method { public static class NamespaceMarker { } }

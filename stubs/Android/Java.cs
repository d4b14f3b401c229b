// Stands in for the Java runtime as bound by Mono.Android: Java.Lang, Java.IO, Java.Net, Java.Util, Java.Math,
// Java.Interop, Java.Security and Javax.Crypto. Only what the app calls; values live in plain .NET objects.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
        char CharAt(int index);
    }

    /// <summary>java.lang.Object. Wraps a boxed .NET value for the binding's conversions (Tag = 5; (int)view.Tag).</summary>
    public class Object : IDisposable
    {
        internal object Boxed;

        public Object() { }
        /// <summary>
        /// The handle and ownership arguments are ignored here, unlike Mono.Android, where this
        /// constructor takes over the given JNI reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        internal Object(object boxed) { Boxed = boxed; }

        /// <summary>
        /// Always zero in this stub, unlike Mono.Android, where a live peer has a non-zero JNI
        /// handle.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => Boxed != null ? Convert.ToString(Boxed, CultureInfo.InvariantCulture) : base.ToString();
        public override bool Equals(object obj) => Boxed != null && obj is Object o ? Equals(Boxed, o.Boxed) : ReferenceEquals(this, obj);
        public override int GetHashCode() => Boxed?.GetHashCode() ?? base.GetHashCode();

        public static implicit operator Object(int value) => new Integer(value);
        /// <summary>
        /// Doubles and bools are boxed in a plain Object here, whereas Mono.Android wraps them in
        /// Java.Lang.Double and Java.Lang.Boolean.
        /// </summary>
        public static implicit operator Object(double value) => new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static explicit operator int(Object value) => Convert.ToInt32(value.Boxed, CultureInfo.InvariantCulture);
        public static explicit operator double(Object value) => Convert.ToDouble(value.Boxed, CultureInfo.InvariantCulture);
        public static explicit operator string(Object value) => value?.ToString();
    }

    /// <summary>java.lang.Integer, what an int becomes as an Object; like the binding's, it converts with System.Convert.</summary>
    public sealed class Integer : Object, IConvertible
    {
        public Integer(int value) : base(value) { }
        public int IntValue() => (int)Boxed;

        private IConvertible Value => (int)Boxed;
        TypeCode IConvertible.GetTypeCode() => TypeCode.Int32;
        bool IConvertible.ToBoolean(IFormatProvider provider) => Value.ToBoolean(provider);
        byte IConvertible.ToByte(IFormatProvider provider) => Value.ToByte(provider);
        char IConvertible.ToChar(IFormatProvider provider) => Value.ToChar(provider);
        DateTime IConvertible.ToDateTime(IFormatProvider provider) => Value.ToDateTime(provider);
        decimal IConvertible.ToDecimal(IFormatProvider provider) => Value.ToDecimal(provider);
        double IConvertible.ToDouble(IFormatProvider provider) => Value.ToDouble(provider);
        short IConvertible.ToInt16(IFormatProvider provider) => Value.ToInt16(provider);
        int IConvertible.ToInt32(IFormatProvider provider) => Value.ToInt32(provider);
        long IConvertible.ToInt64(IFormatProvider provider) => Value.ToInt64(provider);
        sbyte IConvertible.ToSByte(IFormatProvider provider) => Value.ToSByte(provider);
        float IConvertible.ToSingle(IFormatProvider provider) => Value.ToSingle(provider);
        string IConvertible.ToString(IFormatProvider provider) => Value.ToString(provider);
        object IConvertible.ToType(Type conversionType, IFormatProvider provider) => Value.ToType(conversionType, provider);
        ushort IConvertible.ToUInt16(IFormatProvider provider) => Value.ToUInt16(provider);
        uint IConvertible.ToUInt32(IFormatProvider provider) => Value.ToUInt32(provider);
        ulong IConvertible.ToUInt64(IFormatProvider provider) => Value.ToUInt64(provider);
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(value ?? "") { }
        public int Length() => ((string)Boxed).Length;
        public char CharAt(int index) => ((string)Boxed)[index];
    }

    public class Runnable : Object
    {
        private readonly Action action;
        public Runnable(Action handler) { action = handler; }
        public void Run() => action?.Invoke();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static class Math
    {
        public static float Abs(float a) => System.Math.Abs(a);
    }

    public class NumberFormatException : System.Exception
    {
        public NumberFormatException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    /// <summary>java.io.File over a path on the host's disk.</summary>
    public class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname; }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child)) { }
        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            if (System.IO.Directory.Exists(Path) && !System.IO.Directory.EnumerateFileSystemEntries(Path).Any()) { System.IO.Directory.Delete(Path); return true; }
            return false;
        }

        public bool RenameTo(File dest)
        {
            try { System.IO.File.Move(Path, dest.Path, true); return true; }
            catch (System.IO.IOException) { return false; }
        }

        public override string ToString() => Path;
    }

    public class IOException : System.Exception
    {
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Net
{
    public class MalformedURLException : System.Exception
    {
        public MalformedURLException(string message) : base(message) { }
    }

    public class URL : Java.Lang.Object
    {
        internal readonly Uri Uri;
        public URL(string spec)
        {
            if (!Uri.TryCreate(spec, UriKind.Absolute, out Uri)) throw new MalformedURLException("no protocol: " + spec);
        }
        public URLConnection OpenConnection() => new URLConnection(this);
        public override string ToString() => Uri.OriginalString;
    }

    /// <summary>Connects on the first header read (following redirects), as java.net.URLConnection does.</summary>
    public class URLConnection : Java.Lang.Object
    {
        private HttpResponseMessage response;
        internal URLConnection(URL url) { URL = url; }

        public URL URL { get; private set; }

        /// <summary>
        /// Index 0 is the first response header here, unlike HttpURLConnection, where index 0 gives
        /// the status line.
        /// </summary>
        public string GetHeaderField(int n)
        {
            Connect();
            var headers = response.Headers.Concat(response.Content.Headers).ToList();
            return n >= 0 && n < headers.Count ? string.Join(",", headers[n].Value) : null;
        }

        public string GetHeaderField(string name)
        {
            Connect();
            return response.Headers.TryGetValues(name, out var values) || response.Content.Headers.TryGetValues(name, out values) ? string.Join(",", values) : null;
        }

        private void Connect()
        {
            if (response != null) return;
            // A failed request surfaces as System.IO.IOException, not as the Java.IO.IOException
            // that the binding throws.
            try
            {
                using (var client = new HttpClient())
                    response = client.GetAsync(URL.Uri, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult();
            }
            catch (HttpRequestException e) { throw new System.IO.IOException(e.Message, e); }
            URL = new URL(response.RequestMessage.RequestUri.ToString());
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }
        public string Language { get; }
        public override string ToString() => Language;
    }

    public class Currency : Java.Lang.Object
    {
        private Currency(string code) { CurrencyCode = code; }
        public string CurrencyCode { get; }
        /// <summary>
        /// Any string is accepted and a new instance is made each call, unlike Java, which throws
        /// IllegalArgumentException for an unknown ISO 4217 code.
        /// </summary>
        public static Currency GetInstance(string currencyCode) => new Currency(currencyCode);
        public override string ToString() => CurrencyCode;
    }
}

namespace Java.Math
{
    public class BigDecimal : Java.Lang.Object
    {
        /// <summary>
        /// Backed by System.Decimal, so precision and range are limited, unlike Java's
        /// arbitrary-precision BigDecimal.
        /// </summary>
        public BigDecimal(string val)
        {
            if (!decimal.TryParse(val, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out var d))
                throw new Java.Lang.NumberFormatException("Character array is missing \"exponent\" mark 'e' or 'E': " + val);
            Value = d;
        }
        public decimal Value { get; }
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

// Namespaces the app imports but takes nothing from: a marker type keeps each in existence.
namespace Java.Security { public static class NamespaceMarker { } }
namespace Javax.Crypto { public static class NamespaceMarker { } }
namespace Javax.Crypto.Spec { public static class NamespaceMarker { } }

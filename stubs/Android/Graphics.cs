// Stands in for Mono.Android's Android.Graphics (+ .Drawables, .Pdf), Android.Text and Android.Text.Style. Nothing is
// drawn: a bitmap is blank (written out as a blank PNG of its size) and knows where it came from, so two of the same
// resource or file are SameAs; PdfRenderer reads the page count and page size from the PDF file; fonts are checked
// to exist under Assets/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Graphics
{
    /// <summary>An ARGB colour; converts to its int.</summary>
    public struct Color : IEquatable<Color>
    {
        private readonly uint argb;
        public Color(int argb) { this.argb = unchecked((uint)argb); }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { argb = (uint)((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)); }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public int ToArgb() => unchecked((int)argb);

        public static Color White => new Color(255, 255, 255);
        internal static Color Black => new Color(0, 0, 0);
        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

        /// <summary>#RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
        internal static Color Parse(string value)
        {
            var hex = value?.Trim().TrimStart('#') ?? throw new ArgumentException("Unknown color");
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6) hex = "FF" + hex;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) throw new ArgumentException("Unknown color: " + value);
            return new Color(unchecked((int)v));
        }

        public static implicit operator int(Color color) => color.ToArgb();
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public bool Equals(Color other) => argb == other.argb;
        public override bool Equals(object obj) => obj is Color c && c.argb == argb;
        public override int GetHashCode() => (int)argb;
        public override string ToString() => "#" + argb.ToString("X8", CultureInfo.InvariantCulture);
    }

    /// <summary>A blank bitmap of a size; Source tells what it shows (a resource, a file, a PDF page) for SameAs.</summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        private Bitmap(int width, int height, string source) { Width = width; Height = height; Source = source; }

        public int Width { get; }
        public int Height { get; }
        public string Source { get; internal set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("width and height must be > 0");
            return new Bitmap(width, height, null);
        }

        /// <summary>
        /// Every resource gives a blank 48 by 48 bitmap in this stub, whereas Android decodes the
        /// resource and gives its real pixel size.
        /// </summary>
        internal static Bitmap OfResource(string name) => new Bitmap(48, 48, "res:" + name);

        internal static Bitmap OfFile(string path)
        {
            var (w, h) = PngSize(path);
            return new Bitmap(w, h, "file:" + Convert.ToBase64String(System.Security.Cryptography.SHA256.HashData(File.ReadAllBytes(path))));
        }

        private static (int, int) PngSize(string path)
        {
            var head = new byte[24];
            using (var f = File.OpenRead(path)) f.ReadExactly(head, 0, Math.Min(24, (int)f.Length));
            // Width and height come from the PNG header, and any other file gives 1 by 1 here,
            // whereas Android decodes JPEG and other formats at their real size.
            return head[1] == 'P' && head[2] == 'N' && head[3] == 'G'
                ? (head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19], head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23])
                : (1, 1);
        }

        /// <summary>
        /// Compares only size and Source, never pixels, whereas Android's sameAs compares
        /// dimensions, config and pixel data.
        /// </summary>
        public bool SameAs(Bitmap other) => other != null && other.Width == Width && other.Height == Height && other.Source == Source;

        /// <summary>Writes the bitmap as a PNG (blank: white where a page was rendered, else transparent).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored and a PNG is always written, whereas Android encodes
            // in the format asked for.
            Png.Write(stream, Width, Height, Source != null && Source.StartsWith("pdf:", StringComparison.Ordinal));
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            private Config() { }
            public static Config Argb8888 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat() { }
            public static CompressFormat Png { get; } = new CompressFormat();
        }

        private static class Png
        {
            internal static void Write(Stream stream, int width, int height, bool white)
            {
                stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                var header = new byte[13];
                BigEndian(header, 0, width); BigEndian(header, 4, height);
                header[8] = 8; header[9] = 6; // 8-bit RGBA
                Chunk(stream, "IHDR", header);
                var raw = new MemoryStream();
                using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                {
                    var row = new byte[1 + width * 4];
                    if (white) for (var i = 1; i < row.Length; i++) row[i] = 255;
                    for (var y = 0; y < height; y++) z.Write(row);
                }
                Chunk(stream, "IDAT", raw.ToArray());
                Chunk(stream, "IEND", new byte[0]);
            }

            private static void Chunk(Stream s, string type, byte[] data)
            {
                var len = new byte[4];
                BigEndian(len, 0, data.Length);
                s.Write(len);
                var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                s.Write(body);
                var crc = new byte[4];
                BigEndian(crc, 0, unchecked((int)Crc(body)));
                s.Write(crc);
            }

            private static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

            private static uint Crc(byte[] data)
            {
                var c = 0xFFFFFFFFu;
                foreach (var b in data)
                {
                    c ^= b;
                    for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                return c ^ 0xFFFFFFFFu;
            }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        /// <summary>
        /// Clipping does nothing and always reports true, whereas Android returns whether the
        /// resulting clip is non-empty.
        /// </summary>
        public bool ClipPath(Path path) => true;
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 0x1, SubpixelText = 0x80, StrikeThruText = 0x10 }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public Color Color { get; set; }
        public PaintFlags Flags { get; set; }
        public Typeface Typeface { get; private set; }
        public Style PaintStyle { get; private set; }
        public void SetStyle(Style style) => PaintStyle = style;
        public Typeface SetTypeface(Typeface typeface) { Typeface = typeface; return typeface; }

        public sealed class Style : Java.Lang.Object
        {
            private Style() { }
            public static Style Fill { get; } = new Style();
        }
    }

    public class Path : Java.Lang.Object
    {
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
    }

    public class Rect : Java.Lang.Object { }

    public class Matrix : Java.Lang.Object { }

    /// <summary>A font from the app's Assets/; a missing file throws as the platform does.</summary>
    public class Typeface : Java.Lang.Object
    {
        private Typeface(string assetPath) { AssetPath = assetPath; }
        public string AssetPath { get; }

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            // The asset manager argument is ignored and the file is only checked to exist, not
            // read as a font, unlike Android, which loads the font.
            try { ResourceStore.AssetPath(path); }
            catch (FileNotFoundException) { throw new InvalidOperationException("Font asset not found " + path); }
            return new Typeface(path);
        }

        public override string ToString() => "Typeface(" + AssetPath + ")";
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override string ToString() => "BitmapDrawable(" + Bitmap?.Source + ")";
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class StateListDrawable : Drawable { }
}

namespace Android.Graphics.Pdf
{
    public enum PdfRenderMode { ForDisplay = 1, ForPrint = 2 }

    /// <summary>Opens a PDF file: the page count is the number of "/Type /Page" objects; pages render blank.</summary>
    public sealed class PdfRenderer : Java.Lang.Object
    {
        private readonly string path;
        private readonly List<(int Width, int Height)> pages;
        private Page open;
        private bool closed;

        public PdfRenderer(ParcelFileDescriptor input)
        {
            path = input.Path;
            var text = Encoding.Latin1.GetString(File.ReadAllBytes(path));
            if (!text.StartsWith("%PDF", StringComparison.Ordinal)) throw new IOException("file not in PDF format or corrupted");
            var mediaBoxes = Regex.Matches(text, @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]")
                .Select(m => ((int)(F(m, 3) - F(m, 1)), (int)(F(m, 4) - F(m, 2)))).ToList();
            // Every page takes the size of the first MediaBox found, or 612 by 792 when there is
            // none, whereas Android's PdfRenderer gives each page its own size.
            var size = mediaBoxes.Count > 0 ? mediaBoxes[0] : (612, 792);
            pages = Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Select(_ => size).ToList();
        }

        private static double F(Match m, int group) => double.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);

        public int PageCount { get { Check(); return pages.Count; } }

        public Page OpenPage(int index)
        {
            Check();
            if (open != null) throw new InvalidOperationException("Current page not closed");
            if (index < 0 || index >= pages.Count) throw new ArgumentException("Invalid page index");
            return open = new Page(this, index, pages[index].Width, pages[index].Height);
        }

        public void Close()
        {
            Check();
            if (open != null) throw new InvalidOperationException("Current page not closed");
            closed = true;
        }

        private void Check() { if (closed) throw new InvalidOperationException("Already closed"); }

        public sealed class Page : Java.Lang.Object
        {
            private readonly PdfRenderer renderer;
            private readonly int index;
            internal Page(PdfRenderer renderer, int index, int width, int height) { this.renderer = renderer; this.index = index; Width = width; Height = height; }

            public int Width { get; }
            public int Height { get; }
            public int Index => index;

            /// <summary>Marks the bitmap as showing this page (white).</summary>
            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
                if (renderer.open != this) throw new InvalidOperationException("Already closed");
                // Nothing is drawn and the clip, transform and mode are ignored; only Source is
                // set, whereas Android renders the page content into the bitmap.
                destination.Source = "pdf:" + renderer.path + "#" + index;
            }

            public void Close()
            {
                if (renderer.open != this) throw new InvalidOperationException("Already closed");
                renderer.open = null;
            }
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 0x1, ClassNumber = 0x2 }

    public enum SpanTypes { ExclusiveExclusive = 33 }

    public class TextPaint : Android.Graphics.Paint { }

    /// <summary>Text with spans (a font span, in the app's use).</summary>
    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly string text;
        private readonly List<(Java.Lang.Object What, int Start, int End)> spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string source) { text = source ?? ""; }
        public SpannableString(Java.Lang.ICharSequence source) : this(source?.ToString()) { }

        public int Length() => text.Length;
        public char CharAt(int index) => text[index];

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end) throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            // The flags are ignored and a span that is already attached is added a second time,
            // whereas Android moves an attached span to the new range.
            spans.Add((what, start, end));
        }

        public IReadOnlyList<Java.Lang.Object> Spans => spans.Select(s => s.What).ToList();
        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(Android.Text.TextPaint tp);
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateMeasureState(Android.Text.TextPaint textPaint);
    }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) { Family = family; }
        public string Family { get; }
        /// <summary>
        /// Both methods do nothing here, whereas Android's TypefaceSpan applies its family to the
        /// paint.
        /// </summary>
        public override void UpdateDrawState(Android.Text.TextPaint ds) { }
        public override void UpdateMeasureState(Android.Text.TextPaint paint) { }
    }
}

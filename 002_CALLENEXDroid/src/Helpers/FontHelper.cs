/*
 * Applies bundled font assets to Android text views and buttons, and pulls one language's text out
 * of strings that carry bracketed language markers. Each font method loads a typeface from the
 * activity's assets and sets it, with a style flag, on every non-null view in the list. The text
 * methods slice between an opening and a closing marker. GetLocaleString reads the shared static
 * langStartsWith and langEndsWith, and GetFontForPromotions picks its markers from the shared
 * selectedLanguage, so those properties must be set before either method is used.
 * GetOnlyEnglishText uses fixed markers of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid.Helpers
{
    public static class FontHelper
    {
        /// <summary>
        /// Opening and closing markers that GetLocaleString uses to cut one language's text out of
        /// a tagged string. If a marker is still null, IndexOf throws and the call returns "Invalid
        /// Translation".
        /// </summary>
        public static string langStartsWith { get; set; }
        public static string langEndsWith { get; set; }

        /// <summary>
        /// Read only by GetFontForPromotions, where just "Burmese" and "English" select markers; a
        /// null value throws inside its try and yields "Invalid Translation".
        /// </summary>
        public static string selectedLanguage { get; set; }

        /// <summary>
        /// Loads the bold DIN face from the app assets on every call and applies it with the bold
        /// style to each non-null view. A null activity leaves the views unchanged; the list itself
        /// must not be null, because foreach would throw on it.
        /// </summary>
        public static void ChangeFontToBold(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/DIN Bold.otf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Passes the bold style flag together with the regular DIN asset; null handling matches
        /// the other font methods.
        /// </summary>
        public static void ChangeFontToRegularBold(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Bold);
                }
            }
        }

        public static void ChangeFontToRegular(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Applies the italic DIN face with the italic style flag, with the same null handling as
        /// the other font methods.
        /// </summary>
        public static void ChangeFontToItalic(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/D-DINExp-Italic.otf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Button counterpart of the bold change: it takes a Button list and applies the bold DIN
        /// face with the bold style.
        /// </summary>
        public static void ChangeButtonFontToRegularBold(Activity context, List<Button> btnView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/DIN Bold.otf");
            foreach (var item in btnView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Extension method that returns the text between langStartsWith and langEndsWith, the
        /// whole text when neither marker occurs, or a slice ending at "[:]" when only one does.
        /// Blank or null input gives an empty string. Any exception, such as a Substring index out
        /// of range, is reported to App Center Crashes and becomes "Invalid Translation".
        /// </summary>
        public static string GetLocaleString(this string text)
        {
            try
            {                
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // This is computed before the branch checks. When the start marker is absent,
                    // IndexOf gives -1, so startIndex equals the marker length minus one; the
                    // one-marker branch below relies on that value.
                    var startIndex = text.IndexOf(langStartsWith) + langStartsWith.Length;

                    if (text.Contains(langStartsWith) && text.Contains(langEndsWith))
                    {
                        // Example: with langStartsWith "[:en]", langEndsWith "[:my]" and text
                        // "[:en]Hello[:my]Hi[:]", startIndex is 0 + 5 = 5 and stopIndex is 10, so
                        // Substring(5, 5) returns "Hello".
                        var stopIndex = text.IndexOf(langEndsWith);
                        return text.Substring(startIndex, stopIndex - startIndex);
                    }
                    else if (!text.Contains(langStartsWith) && !text.Contains(langEndsWith))
                    {
                        return text;
                    }
                    else if (text.Contains(langStartsWith) && text.Contains("[:]"))
                    {
                        // The start marker is present but the closing marker is missing, so the
                        // slice runs from just after the start marker up to the first "[:]". If
                        // that "[:]" comes before startIndex, Substring throws and the catch takes
                        // over.
                        var stopIndex = text.IndexOf("[:]");
                        return text.Substring(startIndex, stopIndex - startIndex);
                    }
                    else if (!text.Contains(langStartsWith) || !text.Contains(langEndsWith))
                    {
                        // Exactly one marker is present here. When it is the closing one,
                        // startIndex + 1 equals the start marker's length, so that many leading
                        // characters are skipped and the slice runs up to "[:]". If no "[:]"
                        // exists, stopIndex is -1 and Substring throws into the catch.
                        var stopIndex = text.IndexOf("[:]");
                        return text.Substring(startIndex + 1, stopIndex - startIndex - 1);
                    }
                    else if (text.Contains("[:]"))
                    {
                        return "Invalid Translation";
                    }
                    else
                    {
                        return text;
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return "Invalid Translation";
            }
        }

        /// <summary>
        /// Follows the same slicing rules as GetLocaleString, but with fixed markers "[:en]" and
        /// "[:]" that shadow the static properties. It has no catch, so a failing Substring
        /// propagates to the caller.
        /// </summary>
        public static string GetOnlyEnglishText(this string text)
        {
            var langStartsWith = "[:en]";
            var langEndsWith = "[:]";
            if (!string.IsNullOrWhiteSpace(text))
            {
                var startIndex = text.IndexOf(langStartsWith) + langStartsWith.Length;

                if (text.Contains(langStartsWith) && text.Contains(langEndsWith))
                {
                    // Stops at the next "[:" after the English text, so any other language tag
                    // ends the slice. For example, "[:en]Hello[:my]Hi[:]" gives startIndex 5 and
                    // stopIndex 10, which returns "Hello".
                    var stopIndex = text.IndexOf("[:", startIndex, StringComparison.Ordinal);
                    return text.Substring(startIndex, stopIndex - startIndex);
                }
                else if (!text.Contains(langStartsWith) && !text.Contains(langEndsWith))
                {
                    return text;
                }
                else if (text.Contains(langStartsWith) && text.Contains("[:]"))
                {
                    var stopIndex = text.IndexOf("[:]");
                    return text.Substring(startIndex, stopIndex - startIndex);
                }
                else if (!text.Contains(langStartsWith) || !text.Contains(langEndsWith))
                {
                    var stopIndex = text.IndexOf("[:]");
                    return text.Substring(startIndex + 1, stopIndex - startIndex - 1);
                }
                else if (text.Contains("[:]"))
                {
                    return "Invalid Translation";
                }
                else
                {
                    return text;
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Chooses markers of the form "[en]"…"[:en]" or "[my]"…"[:my]" from selectedLanguage, then
        /// slices with the same branches as GetLocaleString. Errors, including a null
        /// selectedLanguage, are reported to App Center Crashes and give "Invalid Translation".
        /// </summary>
        public static string GetFontForPromotions(string text)
        {
            try
            {
                string langStartsWith = "";
                string langEndsWith = "";

                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Burmese prefers the "[my]" block but falls back to the English block when
                    // the text has no "[my]" tag; English does the reverse.
                    if (selectedLanguage.Equals("Burmese"))
                    {
                        if (!text.Contains("[my]"))
                        {
                            langStartsWith = "[en]";
                            langEndsWith = "[:en]";
                        }
                        else
                        {
                            langStartsWith = "[my]";
                            langEndsWith = "[:my]";
                        }
                    }
                    else if (selectedLanguage.Equals("English"))
                    {
                        if (!text.Contains("[en]"))
                        {
                            langStartsWith = "[my]";
                            langEndsWith = "[:my]";
                        }
                        else
                        {
                            langStartsWith = "[en]";
                            langEndsWith = "[:en]";
                        }
                    }

                    // For any language other than these two, both markers stay empty. IndexOf("")
                    // is 0 and Contains("") is true, so the first branch returns an empty string.
                    var startIndex = text.IndexOf(langStartsWith) + langStartsWith.Length;

                    if (text.Contains(langStartsWith) && text.Contains(langEndsWith))
                    {
                        var stopIndex = text.IndexOf(langEndsWith);
                        // Example: selectedLanguage "English" and text "[en]Sale[:en][my]X[:my]"
                        // give startIndex 4 and stopIndex 8, so Substring(4, 4) returns "Sale".
                        return text.Substring(startIndex, stopIndex - startIndex);
                    }
                    else if (!text.Contains(langStartsWith) && !text.Contains(langEndsWith))
                    {
                        return text;
                    }
                    else if (text.Contains(langStartsWith) && text.Contains("[:]"))
                    {
                        var stopIndex = text.IndexOf("[:]");
                        return text.Substring(startIndex, stopIndex - startIndex);
                    }
                    else if (!text.Contains(langStartsWith) || !text.Contains(langEndsWith))
                    {
                        var stopIndex = text.IndexOf("[:]");
                        return text.Substring(startIndex + 1, stopIndex - startIndex - 1);
                    }
                    else if (text.Contains("[:]"))
                    {
                        return "Invalid Translation";
                    }
                    else
                    {
                        return text;
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return "Invalid Translation";
            }
        }

        /// <summary>
        /// All four Zawgyi-named methods load the same Pyidaungsu regular asset and differ only in
        /// their style flag and view type. Where the face lacks the requested style, TextView
        /// synthesizes it with fake bold or text skew.
        /// </summary>
        public static void ChangeFontToZawgyiBold(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Bold);
                }
            }
        }

        public static void ChangeFontToZawgyiRegular(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Normal);
                }
            }
        }

        public static void ChangeFontToZawgyiItalic(Activity context, List<TextView> txtView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            foreach (var item in txtView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Italic);
                }
            }
        }

        public static void ChangeButtonFontToZawgyiRegularBold(Activity context, List<Button> btnView)
        {
            if (context == null)
            {
                return;
            }
            Typeface face = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            foreach (var item in btnView)
            {
                if (item != null)
                {
                    item.SetTypeface(face, TypefaceStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Wraps the whole string in a single TypefaceSpanTest span built from the given typeface.
        /// The ExclusiveExclusive flag keeps text inserted at either end from taking on the span.
        /// </summary>
        public static Android.Text.SpannableString TypefaceMethod(Typeface typeface, string str)
        {
            Android.Text.SpannableString spannableStr = new Android.Text.SpannableString(str);
            spannableStr.SetSpan(new TypefaceSpanTest(typeface), 0, spannableStr.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
            return spannableStr;
        }

        /// <summary>
        /// Builds a new dictionary on every read, so changes a caller makes to the returned
        /// instance are not seen by later reads. The keys are numeric strings.
        /// </summary>
        public static Dictionary<string, string> categories
        {
            get
            {
                Dictionary<string, string> categories = new Dictionary<string, string>();
                categories.Add("152", "Books");
                categories.Add("119", "Journals");
                categories.Add("117", "Magazine");
                categories.Add("118", "Newspapers");
                return categories;
            }
        }
    }
}

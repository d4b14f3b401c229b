/*
 * A text span that puts the given Typeface on the paint for both measuring and drawing, so
 * measured widths match the drawn glyphs. The family name is only passed to the base constructor.
 */
using System;
using Android.Graphics;
using Android.Text.Style;

namespace CALLENEX.Droid.Helpers {
    public class CustomTypefaceSpan : TypefaceSpan {
    	private Typeface newType;
    	public CustomTypefaceSpan(String family, Typeface tf) : base(family) {
    		newType = tf;
    	}
    	public override void UpdateDrawState(Android.Text.TextPaint ds) {
    		ApplyCustomTypeFace(ds, newType);
    	}

    	public override void UpdateMeasureState(Android.Text.TextPaint paint) {
    		ApplyCustomTypeFace(paint, newType);
    	}

    	private static void ApplyCustomTypeFace(Paint paint, Typeface tf) {
    		paint.SetTypeface(tf);
    	}
    }
}

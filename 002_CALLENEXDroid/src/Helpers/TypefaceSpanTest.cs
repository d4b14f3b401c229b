/*
 * Span that applies one stored typeface to the paint during both measuring and drawing, so layout
 * and rendering use the same font.
 */
using System;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace CALLENEX.Droid.Helpers
{
    public class TypefaceSpanTest : MetricAffectingSpan
    {
        Typeface typeface;
        public TypefaceSpanTest(Typeface typeface)
        {
            this.typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint tp)
        {
            tp.SetTypeface(typeface);
            // Plain assignment leaves SubpixelText as the only paint flag set.
            tp.Flags = PaintFlags.SubpixelText;
        }

        public override void UpdateMeasureState(TextPaint textPaint)
        {
            textPaint.SetTypeface(typeface);
            textPaint.Flags = PaintFlags.SubpixelText;
        }
    }
}

/*
 * Static text helpers: equality for jagged point arrays, a points-to-millimeters size conversion,
 * a color blend, and text placement that follows the alignment flags. GetTextOrigin joins
 * ComputeAlignedX, which shifts x by the measured width, with ComputeTextX, which shifts y by the
 * font ascent and height, and both read the same alignment flags.
 */
using System;
using System.Linq;

using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed partial class TextLayout2
{
    /// <summary>
    /// The alignment bits overlap: center (6) includes the right bit (2) and baseline (24) includes
    /// the bottom bit (8), so the wider masks must be tested first, as the helpers below do.
    /// </summary>
    private const ushort TextAlignRight = 2;
    private const ushort TextAlignCenter = 6;
    private const ushort TextAlignBottom = 8;
    private const ushort TextAlignBaseline = 24;

    internal static bool ArraysEqual(IntegerPoint[][] first, IntegerPoint[][] second)
    {
        // The same reference, including both null, counts as equal; one null or a length mismatch
        // does not; otherwise each row is compared with the one-dimensional overload.
        if (object.ReferenceEquals(first, second))
            return true;
        if (first == null || second == null)
            return false;
        if (first.Length != second.Length)
            return false;
        for (int index = 0; index < first.Length; index++)
        {
            if (!ArraysEqual(first[index], second[index]))
                return false;
        }

        return true;
    }

    internal static bool ArraysEqual(ShortPoint[][] first, ShortPoint[][] second)
    {
        if (ReferenceEquals(first, second))
            return true;
        if (first == null || second == null)
            return false;
        if (first.Length != second.Length)
            return false;
        for (var i = 0; i < first.Length; i++)
        {
            if (!ArraysEqual(first[i], second[i]))
                return false;
        }

        return true;
    }

    internal static PairSize PointsToMillimeters(PairSize size)
    {
        const float pointsPerInch = 72f;
        // The size uses 72 points and 25.4 mm per inch: 144 x 72 points is 2 x 1 inches, which
        // rounds to 51 x 25 mm.
        return new PairSize(
            (uint)Math.Round(size.GetWidth() / pointsPerInch * 25.4f),
            (uint)Math.Round(size.GetHeight() / pointsPerInch * 25.4f));
    }

    public static float ComputeTextX(Offset2D origin, string text, TextFont font, ushort alignment, float scaleFactor)
    {
        float y = origin.GetY();

        var face = font.GetFamily();
        var style = font.GetStyle();

        int emHeight = face.GetAdvanceFor(style);
        int ascent = face.GetDescentFor(style);
        int descent = face.GetLineGapFor(style);

        // The scale converts font units to output units: a rounded height of 12 over an emHeight
        // of 2048 moves a baseline origin up by about 11.1 for an ascent of 1900.
        float scale = (float)font.GetRoundedHeight() / emHeight;
        var glyphFont = CachedFontResolver.GetInstance().CreateFromName(font.GetFamilyName(), font.GetStyle());
        if (glyphFont == null)
            glyphFont = StyleResolver2.GetInstance().FindStyle(font.GetFamilyName(), font.GetStyle());
        // When a glyph font is found, its ascender and descender replace the face values, and y
        // first moves by the ascender difference so that placement follows that font's metrics.
        if (glyphFont != null)
        {
            y += (float)(glyphFont.GetAscender() - ascent) * (float)font.GetRoundedHeight() / emHeight;
            ascent = glyphFont.GetAscender();
            descent = glyphFont.GetDescender();
        }

        int height = ascent + descent;
        // Baseline alignment moves the origin up by the ascent, and bottom alignment by ascent
        // plus descent; with neither bit set, the origin is the top and y stays as it is.
        if ((alignment & TextAlignBaseline) == TextAlignBaseline)
        {
            y -= ascent * scale;
        }
        else if ((alignment & TextAlignBottom) == TextAlignBottom)
        {
            y -= height * scale;
        }

        return y;
    }

    public static float ComputeAlignedX(Offset2D origin, string text, TextFont font, RenderBridge bridge, ushort alignment, float scaleFactor)
    {
        float x = origin.GetX();
        // The width is measured unscaled and then multiplied by scaleFactor: 40 units at 0.5 gives
        // 20, so a centered origin at x 100 starts at 90 and a right-aligned one at 80.
        float width = MeasureTextWidth(text, bridge, font) * scaleFactor;
        if ((alignment & TextAlignCenter) == TextAlignCenter)
        {
            x -= width / 2.0f;
        }
        else if ((alignment & TextAlignRight) == TextAlignRight)
        {
            x -= width;
        }

        return x;
    }

    public static Offset2D GetTextOrigin(Offset2D origin, string text, TextFont font, RenderBridge bridge, ushort alignment, float scaleFactor)
    {
        var x = ComputeAlignedX(origin, text, font, bridge, alignment, scaleFactor);
        var y = ComputeTextX(origin, text, font, alignment, scaleFactor);
        return new Offset2D(x, y);
    }

    private static float MeasureTextWidth(string text, RenderBridge bridge, TextFont font)
    {
        if (string.IsNullOrEmpty(text))
            return 0;
        // Text made only of zero-width spaces (U+200B) measures 0 without a call to the bridge.
        bool onlyZeroWidth = true;
        foreach (char character in text)
        {
            if (character != '\u200B')
            {
                onlyZeroWidth = false;
                break;
            }
        }

        if (onlyZeroWidth)
            return 0;
        RenderState3 state = new RenderState3(RenderState3.GetReadOnlyDefault());
        // MeasureTrailingSpaces keeps trailing spaces in the width, and the single range spans the
        // whole string.
        state.SetHandle(state.GetHandle() | TextFlags.MeasureTrailingSpaces);
        GridCell[] ranges = { new GridCell(0, text.Length), };
        state.SetTextures(ranges);
        StoreHandle[] regions = bridge.Find(text, font, (FloatRect)IntRectangle.Empty, state);
        if (regions.Length > 0)
        {
            FloatRect bounds = regions[0].Find(bridge);
            // A first region of zero size falls back to the bridge's Query, and its X becomes the
            // width.
            if (bounds.GetSize().IsZero())
            {
                FloatPoint measured = bridge.Query(text, font, default(Offset2D), state);
                bounds.SetWidth(measured.GetX());
            }

            return bounds.GetWidth();
        }

        return 0;
    }

    internal static uint BlendColors(uint first, uint second, byte amount)
    {
        // Each of the low three bytes is interpolated from second toward first by amount/255, and
        // alpha is forced to 0xFF whatever the input alphas are: channels 200 and 100 with amount
        // 128 give 100 + 100*128/255 = 150.
        const int opaqueAlpha = -16777216;
        int from = (int)(first & 0x00FF), to = (int)(second & 0x00FF);
        var blended = opaqueAlpha | ((to + (from - to) * amount / 0xFF) & 0x00FF);
        from = (int)(first & 0xFF00);
        to = (int)(second & 0xFF00);
        blended = blended | ((to + (from - to) * amount / 0xFF) & 0xFF00);
        from = (int)(first & 0xFF0000) >> 16;
        to = (int)(second & 0xFF0000) >> 16;
        var result = blended | ((to + (from - to) * amount / 0xFF) << 16);
        return (uint)result;
    }
}

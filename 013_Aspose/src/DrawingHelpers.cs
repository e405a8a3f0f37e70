/// <summary>
/// Static drawing helpers: null-aware equality for arrays and jagged arrays, a point-to-millimetre
/// conversion, text anchoring, and a per-channel colour blend. MeasureTextOffset shifts a drawing
/// origin using the measured width from MeasureTextWidth and font metrics, according to alignment
/// bits.
/// </summary>
internal sealed class DrawingHelpers
{
    public DrawingHelpers() { }

    /// <summary>
    /// Arrays with the same reference, including both null, are equal. Exactly one null makes them
    /// unequal. Otherwise the lengths must match and then every pair of elements must agree under
    /// Equals.
    /// </summary>
    internal static bool ArrayEquals<T>(T[] first, T[] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int index = 0; index < first.Length; index++)
        {
            if (!first[index].Equals(second[index]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Compares rows with ArrayEquals after applying the same reference, null and length rules to
    /// the outer arrays.
    /// </summary>
    internal static bool JaggedEqualsIU5(SegmentRange[][] first, SegmentRange[][] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int index = 0; index < first.Length; index++)
        {
            if (!DrawingHelpers.ArrayEquals(first[index], second[index]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same row-wise comparison as the method above, for ExtraRecord rows.
    /// </summary>
    internal static bool JaggedEqualsVU5(ExtraRecord[][] first, ExtraRecord[][] second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int index = 0; index < first.Length; index++)
        {
            if (!DrawingHelpers.ArrayEquals(first[index], second[index]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Each of the two values is divided by 72 points per inch, multiplied by 25.4 and rounded: 144
    /// gives 50.8, which becomes 51.
    /// </summary>
    internal static PairRecord ToMillimeters(PairRecord value)
    {
        const float pointsPerInch = 72f;
        return new PairRecord((uint)System.Math.Round(((float)value.d() / pointsPerInch) * 25.4f),
            (uint)System.Math.Round(((float)value.v() / pointsPerInch) * 25.4f));
    }

    public static float GetVerticalTextOffset(Aspose.Drawing.PointF origin, string text, Aspose.Drawing.Font font, ushort alignment, float scale)
    {
        float y = origin.Y;
        Aspose.Drawing.FontFamily family = font.FontFamily;
        int lineSpacing = family.GetLineSpacing(font.Style);
        // Font height per design unit of line spacing, used to scale the metrics below.
        float unitScale = (float)font.Height / (float)lineSpacing;
        int ascent = family.GetCellAscent(font.Style);
        int descent = family.GetCellDescent(font.Style);
        FontDescriptor3 descriptor = null;
        // The strict lookup runs first, and the fallback resolver is used only when it finds
        // nothing.
        descriptor = FontResolver.Instance().FindFontStrict(font.Name, font.Style);
        if (descriptor == null)
        {
            descriptor = FontFallbackResolver.Instance()
                .FindFont(font.Name, font.Style);
        }
        // A found descriptor moves y by the difference between its ohd() value and the family's
        // cell ascent, scaled the same way. Its ohd() and ohg() values then replace ascent and
        // descent.
        if (descriptor != null)
        {
            y += (float)(descriptor.ohd() - ascent) * (float)font.Height / lineSpacing;
            ascent = descriptor.ohd();
            descent = descriptor.ohg();
        }
        int cellHeight = ascent + descent;
        // 24 is tested before 8 because 24 also contains bit 8. A value of 24 moves y up by the
        // ascent, 8 alone moves it up by ascent plus descent, and neither leaves y unchanged.
        if ((alignment & 24) == 24)
        {
            y -= ascent * unitScale;
        }
        else if ((alignment & 8) == 8)
        {
            y -= cellHeight * unitScale;
        }

        return y;
    }

    public static float GetHorizontalTextOffset(Aspose.Drawing.PointF origin, string text, Aspose.Drawing.Font font, Aspose.Drawing.Graphics graphics, ushort alignment, float scale)
    {
        float x = origin.X;
        float width = DrawingHelpers.MeasureTextWidth(text, graphics, font) * scale;
        // Same ordering here: 6 contains bit 2, so 6 centres by half the width while 2 alone
        // subtracts the full width. The width already includes scale.
        if ((alignment & 6) == 6)
        {
            x -= width / 2f;
        }
        else if ((alignment & 2) == 2)
        {
            x -= width;
        }

        return x;
    }

    public static Aspose.Drawing.PointF MeasureTextOffset(Aspose.Drawing.PointF origin, string text, Aspose.Drawing.Font font, Aspose.Drawing.Graphics graphics, ushort alignment, float scale)
    {
        float x = DrawingHelpers.GetHorizontalTextOffset(origin, text, font, graphics, alignment, scale);
        float y = DrawingHelpers.GetVerticalTextOffset(origin, text, font, alignment, scale);

        return new Aspose.Drawing.PointF(x, y);
    }

    private static float MeasureTextWidth(string text, Aspose.Drawing.Graphics graphics, Aspose.Drawing.Font font)
    {
        if (string.IsNullOrEmpty(text))
        {
            return 0f;
        }
        // Text made only of U+200B zero-width spaces measures 0 without calling Graphics.
        bool onlyZeroWidthSpaces = true;
        string characters = text;
        for (int index = 0; index < characters.Length; index++)
        {
            if (characters[index] != 8203)
            {
                onlyZeroWidthSpaces = false;
                break;
            }
        }
        if (onlyZeroWidthSpaces)
        {
            return 0f;
        }
        // The typographic format with MeasureTrailingSpaces makes trailing spaces count, and one
        // range covers the whole string.
        Aspose.Drawing.StringFormat format = new Aspose.Drawing.StringFormat(Aspose.Drawing.StringFormat.GenericTypographic);
        format.FormatFlags = format.FormatFlags | Aspose.Drawing.StringFormatFlags.MeasureTrailingSpaces;
        Aspose.Drawing.CharacterRange[] ranges = { new Aspose.Drawing.CharacterRange(0, text.Length) };
        format.SetMeasurableCharacterRanges(ranges);
        Aspose.Drawing.Region[] regions = graphics.MeasureCharacterRanges(text, font, Aspose.Drawing.Rectangle.Empty, format);
        if (regions.Length != 0)
        {
            Aspose.Drawing.RectangleF bounds = regions[0].GetBounds(graphics);
            // When the region bounds come back empty, MeasureString supplies the width instead.
            if (bounds.Size.IsEmpty)
            {
                Aspose.Drawing.SizeF size = graphics.MeasureString(text, font, new Aspose.Drawing.PointF(0f, 0f), format);
                bounds.Width = size.Width;
            }

            return bounds.Width;
        }

        return 0f;
    }

    /// <summary>
    /// Blends each of the three low bytes as background + (foreground - background) * alpha / 255,
    /// truncating toward zero, and sets the top byte to 0xFF. For example, channel 200 over 100 at
    /// alpha 128 gives 100 + 12800/255 = 150.
    /// </summary>
    internal static uint BlendColor(uint foreground, uint background, byte alpha)
    {
        const int opaqueAlpha = -16777216;
        int foregroundChannel = (int)foreground & 255;
        int backgroundChannel = (int)background & 255;
        int blended = opaqueAlpha | (backgroundChannel + ((foregroundChannel - backgroundChannel) * alpha) / 255);
        // The middle byte is blended in place without shifting it down, and mask 65280 drops the
        // bits the division leaves below it.
        foregroundChannel = (int)foreground & 65280;
        backgroundChannel = (int)background & 65280;
        int withMiddle = blended | (65280 & (backgroundChannel + ((foregroundChannel - backgroundChannel) * alpha) / 255));
        foregroundChannel = ((int)foreground >> 16) & 255;
        backgroundChannel = ((int)background >> 16) & 255;

        return (uint)(withMiddle | ((backgroundChannel + ((foregroundChannel - backgroundChannel) * alpha) / 255) << 16));
    }
}

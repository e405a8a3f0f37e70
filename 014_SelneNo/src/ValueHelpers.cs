using System;
using System.IO.Compression;

/// <summary>
/// Helper class
/// </summary>
internal static class ValueHelpers
{
    /// <summary>
    /// Signed from unsigned.
    /// </summary>
    /// <param name="number">The number.</param>
    /// <param name="from">The start.</param>
    /// <param name="length">The count.</param>
    /// <returns></returns>
    public static sbyte ReadBits(ushort number, int from, int length)
    {
        // Bits are counted from the most significant end, so from 0 is bit 15. The field occupies
        // bits [from, from + length).
        var end = from + length;
        // Mask of length ones, for example length 4 gives 15.
        var numeric = (int)Math.Pow(2, length) - 1;

        // The field must end within the 16-bit value.
        if (end > 16)
            throw new ArgumentException(string.Format(StringDecoder.DecodeString(312503990), from, length));

        sbyte buffer = 0;
        // When end is 16 the field already sits in the low bits, so no shift is needed.
        if (end < 16)
        {
            buffer = (sbyte)(number >> (16 - end));
            buffer = (sbyte)(buffer & numeric);
        }
        else
            buffer = (sbyte)(number & numeric);

        //check negative.
        int negative = (int)Math.Pow(2, length - 1);
        // The top bit of the field is its sign bit. Positive fields are returned as they are.
        if ((buffer & negative) == 0)
            return buffer;
        else
        {
            // Two's complement magnitude, then negated. For example, the 4-bit field 1111 gives a
            // magnitude of 1 and a result of -1.
            buffer = (sbyte)(~buffer + 1);
            buffer = (sbyte)(buffer & numeric);
            buffer = (sbyte)(-buffer);

            return buffer;
        }
    }

    /// <summary>
    /// Scales a point by the specified divisor and zoom.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="value">The value of mapping.</param>
    /// <param name="zoom">The zoom levels applied to the X-axis and Y-axis.</param>
    public static void ComputeScaled(double x, double y, uint value, double zoom, out double newX, out double newY)
    {
        // Double division: a value of 0 yields infinity or NaN rather than an exception. For
        // example, x 96 with value 96 and zoom 2 gives 2.
        newX = (double)x / value * zoom;
        newY = (double)y / value * zoom;
    }

    /// <summary>
    /// Computes the zoomed value for the specified set of parameters.
    /// </summary>
    /// <param name="value">The original value.</param>
    /// <param name="dpi">The image resolution given in DPI.</param>
    /// <param name="zoom">The scale factor for the value to zoom in or out.</param>
    /// <returns>The zoomed value of the specified value.</returns>
    public static double ScaleValue(double value, uint dpi, double zoom)
    {
        // For example, 300 at 150 DPI with zoom 1 gives 2. A dpi of 0 yields infinity or NaN.
        return (double)value / dpi * zoom;
    }

    /// <summary>
    /// Determines whether the specified glyph matches the layer and flags.
    /// </summary>
    /// <param name="glyph">The glyph.</param>
    /// <param name="layer">The layer.</param>
    /// <param name="context">The build context.</param>
    /// <param name="flags">The flags.</param>
    /// <returns></returns>
    public static bool IsMatch(GlyphBase glyph, ImageLayer layer, BuildContext context,
        PackedFlags flags)
    {
        // Checks run in order and the first that applies decides. Glyphs that are not Mapped never
        // match, even when bit eight is set.
        if (ImageLayer.ParseMode(layer.GetFirstBound().GetValue(glyph)) != ImageLayer.ilb.Mapped)
            return false;

        if (flags.HasBitEight())
            return true;

        if (flags.HasBitSixteen())
        {
            // The index may be at most Length - 1. Beyond that, ArgumentError is thrown instead of
            // returning false.
            if (context.bffn() > layer.GetStyle().crpm().Length - 1)
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312503923), context.bffn(), context.bffl()));
            return layer.GetStyle().crpm()[(int)context.bffn()].HasEntry(glyph);
        }

        if (flags.GetHighByte() != 0)
        {
            // A missing second bound is an error, not a non-match.
            if (layer.GetSecondBound() == null)
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312504801), flags.GetHighByte(), context.bffl()));
            return layer.GetSecondBound().GetValue(glyph) != flags.GetHighByte();
        }
        
        return false;
    }

    public static void AdjustOffsets(ItemSource descriptor, GlyphRun2 mapping, out int width, out int height)
    {
        // Only Bitmap3Bit descriptors adjust the size. A zero ascender or descender skips the
        // table lookup for that side.
        width = descriptor.apxl();
        height = descriptor.apxm();
        switch (descriptor.apxk())
        {
            case dmi.Bitmap3Bit:
                if (mapping.GetAscender() != 0)
                    width = width + descriptor.apxo().GetEntry(mapping.GetAscender());

                if (mapping.GetDescender() != 0)
                    height = height + descriptor.apxo().GetEntry(mapping.GetDescender());

                break;
        }
    }

    /// <summary>
    /// Processes the delta.
    /// </summary>
    /// <param name="attributes">The attributes.</param>
    /// <param name="location">The location.</param>
    /// <param name="mapping"></param>
    public static void ApplyRecordFlags(ShapeModifierRecord attributes, EdgeInsets location, GlyphRun2 mapping)
    {
        // Bits 0–3 add fixed deltas and bits 4–7 add table entries. Top feeds spacing, right feeds
        // gap and bottom feeds offset. Set bits add up: flags 0x11 with left 3 and a table entry
        // of 2 grow left by 5.
        if ((attributes.GetFlags() & 0x01) != 0)
            location.SetLeft(location.GetLeft() + attributes.GetLeft());
        
        if ((attributes.GetFlags() & 0x02) != 0)
            location.SetSpacing(location.GetSpacing() + attributes.GetTop());

        if ((attributes.GetFlags() & 0x04) != 0)
            location.SetGap(location.GetGap() + attributes.GetRight());

        if ((attributes.GetFlags() & 0x08) != 0)
            location.SetOffset(location.GetOffset() + attributes.GetBottom());

        // Table entries for left and right are indexed by the ascender, and for top and bottom by
        // the descender. A zero index skips the entry.
        if ((attributes.GetFlags() & 0x10) != 0 && mapping.GetAscender() != 0)
            location.SetLeft(location.GetLeft() + attributes.GetLeftAdjust().GetEntry(mapping.GetAscender()));

        if ((attributes.GetFlags() & 0x20) != 0 && mapping.GetDescender() != 0)
            location.SetSpacing(location.GetSpacing() + attributes.GetTopAdjust().GetEntry(mapping.GetDescender()));

        if ((attributes.GetFlags() & 0x40) != 0 && mapping.GetAscender() != 0)
            location.SetGap(location.GetGap() + attributes.GetRightAdjust().GetEntry(mapping.GetAscender()));

        if ((attributes.GetFlags() & 0x80) != 0 && mapping.GetDescender() != 0)
            location.SetOffset(location.GetOffset() + attributes.GetBottomAdjust().GetEntry(mapping.GetDescender()));
    }
}

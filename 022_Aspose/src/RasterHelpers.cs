/*
 * Static helpers used during raster decoding. They extract a signed bit field from a 16-bit value
 * and scale coordinates by a divisor and multiplier. They also test a rule against a colour space,
 * record and pixel format, and add table-driven deltas to offsets and codec state. The state
 * changes depend on flag bits and on the run's minimum and maximum widths.
 */
using System;

/// <summary>
///  Helper routines for reading, scaling and adjusting raster values.
/// </summary>
internal static class RasterHelpers
{
    /// <summary>
    ///  Reads bits (up to 16) with the sign taken into account.
    /// </summary>
    /// <param name="value">The source value.</param>
    /// <param name="offset">The bit offset within the value.</param>
    /// <param name="count">The number of bits.</param>
    /// <returns>System.SByte.</returns>
    /// <exception cref="System.ArgumentException"></exception>
    public static sbyte ReadBitField(ushort value, int offset, int count)
    {
        // Bits are counted from the most significant end: offset 0 is the top bit. A field ending
        // past bit 16 throws.
        int end = offset + count;

        int mask = (int)Math.Pow(2, count) - 1;
        if (end > 16) throw new System.ArgumentException(String.Format(StringTable.DecodeString(2109601025), offset, count));

        sbyte result = 0;
        if (end < 16)
        {
            // Shifts the field down to the low bits and masks it: for 0xF000 with offset 0 and
            // count 4, this gives 15.
            result = (sbyte)(value >> (16 - end));
            result = (sbyte)(result & mask);
        }
        else
        {
            result = (sbyte)(value & mask);
        }

        int signBit = (int)Math.Pow(2, count - 1);
        if ((result & signBit) == 0) return result;

        // Takes the two's complement within the field width and negates it. For 15 in 4 bits: ~15
        // + 1 = -15, -15 & 15 = 1, and the result is -1.
        result = (sbyte)(~result + 1);
        result = (sbyte)(result & mask);
        result = (sbyte)(-result);

        return result;
    }

    public static void ScalePoint(double x, double y, uint divisor, double multiplier, out double scaledX, out double scaledY)
    {
        // Divides before multiplying: x = 512, divisor 1024 and multiplier 12 give 6. The divisor
        // is converted to double, so 0 yields infinity or NaN instead of an exception.
        scaledX = x / divisor * multiplier;
        scaledY = y / divisor * multiplier;
    }

    public static double ScaleValue(double value, uint divisor, double multiplier)
    {
        return value / divisor * multiplier;
    }

    public static bool IsMatchingRule(EquatableKey key, ColorSpace3 space, RecordBase2 record, PixelFormat2 format)
    {
        // Any evaluation outcome other than 3 rejects the rule before the format flags are looked
        // at.
        if (ColorSpace3.gqj(space.aoys().aury(key)) != (ColorSpace3.EvaluationOutcome)3)
        {
            return false;
        }

        if (format.ahqx())
        {
            return true;
        }

        if (format.ahqy())
        {
            // The record's optional value indexes the aphe() array, and an index past its end
            // throws DecodeException.
            if (record.GetOptionalValue() > space.aoyt().aphe().Length - 1)
            {
                throw new DecodeException(string.Format(StringTable.DecodeString(2109601098), record.GetOptionalValue(), record.GetKind()));
            }

            return space.aoyt().aphe()[(int)record.GetOptionalValue()].gwa(key);
        }

        if (format.auhw() != 0)
        {
            // A nonzero auhw() needs gqk() to exist, otherwise DecodeException is thrown.
            if (space.gqk() == null)
            {
                throw new DecodeException(string.Format(StringTable.DecodeString(2109600984), format.auhw(), record.GetKind()));
            }

            return space.gqk().aury(key) != format.auhw();
        }

        return false;
    }

    public static void ComputeOffsets(ImageHeaderInfo header, GlyphRun run, out int channelOffset, out int bitsOffset)
    {
        channelOffset = header.GetChannelCount();
        bitsOffset = header.GetBitsPerChannel();
        // The table lookups are added only when GetImageHeight() returns 3; otherwise the base
        // count and bit depth are returned as is.
        if (header.GetImageHeight() != 3)
        {
            return;
        }

        if (run.GetMinWidth() != 0)
        {
            channelOffset += header.GetLowTable().aaeq((int)run.GetMinWidth());
        }

        if (run.GetMaxWidth() != 0)
        {
            bitsOffset += header.GetLowTable().aaeq((int)run.GetMaxWidth());
        }
    }

    public static void ApplyAdjustments(ModifierSpec spec, CodecState state, GlyphRun run)
    {
        // Bits 1, 2, 4 and 8 of zuj() add fixed deltas to Alpha, Depth, Index and Offset. Bits 16
        // to 128 then add table lookups keyed by the run's min or max width, so a mask of 0x11
        // with min width 5 adds zuf() and asqh().aaeq(5) to Alpha.
        if ((spec.zuj() & 1) != 0)
        {
            state.Alpha(state.Alpha() + spec.zuf());
        }

        if ((spec.zuj() & 2) != 0)
        {
            state.Depth(state.Depth() + spec.zug());
        }

        if ((spec.zuj() & 4) != 0)
        {
            state.Index(state.Index() + spec.zuh());
        }

        if ((spec.zuj() & 8) != 0)
        {
            state.Offset(state.Offset() + spec.zui());
        }

        // A width of 0 skips its table lookup even when the bit is set.
        if ((spec.zuj() & 16) != 0 && run.GetMinWidth() != 0)
        {
            state.Alpha(state.Alpha() + spec.asqh().aaeq((int)run.GetMinWidth()));
        }

        if ((spec.zuj() & 32) != 0 && run.GetMaxWidth() != 0)
        {
            state.Depth(state.Depth() + spec.asqi().aaeq((int)run.GetMaxWidth()));
        }

        if ((spec.zuj() & 64) != 0 && run.GetMinWidth() != 0)
        {
            state.Index(state.Index() + spec.asqj().aaeq((int)run.GetMinWidth()));
        }

        if ((spec.zuj() & 128) != 0 && run.GetMaxWidth() != 0)
        {
            state.Offset(state.Offset() + spec.asqk().aaeq((int)run.GetMaxWidth()));
        }
    }
}

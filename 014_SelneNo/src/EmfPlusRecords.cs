/*
 * Copies fill settings from the fill interfaces onto color, gradient overlay and pattern records,
 * and wraps sub-block reading and writing of stream data with null checks. The mappers only copy
 * values, except that the gradient mapper fixes the interval at 4096 and the pattern mapper pads
 * its strings and adds the fill to the pattern set.
 */
using System;
using SelneNo;

/// <summary>
/// Copies fill properties between layer fill settings and their records
/// </summary>
[Tag]
internal sealed class FillPropertyMapper
{
    public static void ApplyFillColor(IColoredElement element, ColorDescriptor descriptor)
    {
        descriptor.Color = element.Color;
    }

    public static void ApplyGradientFill(IGradientFill fill, GradientOverlayEffect effect)
    {
        effect.SetAngle(fill.Angle);
        effect.Color = fill.Color;
        effect.SetColorPoints(fill.ColorPoints);
        effect.SetTransparencyPoints(fill.TransparencyPoints);
        effect.Reverse = fill.Reverse;
        effect.Dither = fill.Dither;
        effect.AlignWithLayer = fill.AlignWithLayer;
        effect.SetGradientInterval(4096d);
        effect.SetScale(fill.Scale);
        // Offsets are copied only when the effect already has an offset object; none is created
        // here.
        if (effect.GetOffset() != null)
        {
            effect.GetOffset().Horizontal = fill.HorizontalOffset;
            effect.GetOffset().Vertical = fill.VerticalOffset;
        }
    }

    public static void ApplyPatternFill(IPatternFill fill, PatternFillRecord record, PatternSet patterns)
    {
        record.SetScale(fill.Scale);
        record.SetOffset(new SelneNo.Point(fill.HorizontalOffset, fill.VerticalOffset));
        record.SetPatternId(TerminateString(fill.PatternId));
        record.SetPatternName(TerminateString(fill.PatternName));
        record.SetIsLinkedWithLayer(fill.Linked);
        // The fill is added to the pattern set only after the record is filled in.
        patterns.AddOrReplacePattern(fill);
    }

    /// <summary>
    /// Returns the StringDecoder string alone for an empty value, and appends it when the last
    /// character is not NUL. A value already ending in NUL comes back unchanged, and a null value
    /// throws on Length.
    /// </summary>
    private static string TerminateString(string value)
    {
        if (value.Length <= 0)
        {
            return StringDecoder.DecodeString(312671224);
        }
        int last = value.Length - 1;
        if (value[last] != 0)
        {
            value += StringDecoder.DecodeString(312671224);
        }
        return value;
    }
}

internal sealed class ByteStreamHelper : DataBlockCodecBase
{
    public byte[] ReadAllBytes(StreamContainer a)
    {
        StreamContainer streamContainer = a;
        // A null container fails with ArgumentNullException before the helper is called.
        if (streamContainer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987185));
        }
        byte[] data = GifHelpers.ReadSubBlocks(a);
        return data;
    }

    public void WriteAllBytes(byte[] a, System.IO.Stream b)
    {
        // Both arguments are checked before any data is written to the stream.
        if (a == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312988100));
        }
        if (b == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312988123));
        }
        GifHelpers.WriteSubBlocks(a, b);
    }
}

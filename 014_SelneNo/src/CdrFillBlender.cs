/*
 * Combines two fills of the same kind into a new fill. Two gradients give a gradient shaped like
 * the first, whose stop alphas are sampled from the second at the same offsets. Two solids give
 * the first fill's colour with an alpha derived from percent. Any other pairing returns the first
 * fill unchanged.
 */
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using System.Collections.Generic;

internal static class CdrFillBlender
{
    public static CdrFill BlendFills(CdrFill first, CdrFill second, double percent)
    {
        if (first.FillType == CdrFillType.Gradient && second.FillType == CdrFillType.Gradient)
        {
            return new CdrFill
            {
                FillType = first.FillType,
                Gradient = BlendGradients(first.Gradient, second.Gradient)
            };
        }

        if (first.FillType == CdrFillType.Solid && second.FillType == CdrFillType.Solid)
        {
            // The low 24 bits of the first colour are kept, and the top byte becomes 255 minus
            // percent times about 2.55. Percent 0 gives 255, percent 40 gives 153, and percent 100
            // gives 0.
            return new CdrFill
            {
                FillType = first.FillType,
                Color1 = new CdrColor
                {
                    RgbColorValue = ((int)(first.Color1.RgbColorValue & 16777215) | (((byte)(255.0 - percent * 2.549999952316284)) << 24))
                }
            };
        }

        // Mixed or other fill types return the same first instance, not a new fill.
        return first;
    }

    /// <summary>
    /// Scans the stops in list order. An exact offset match returns that stop's value as a byte.
    /// Otherwise the first later stop past index 0 returns the mean of its value and its
    /// predecessor's. For example, stops at 0 with value 10 and at 1 with value 30 give 20 at
    /// offset 0.5.
    /// </summary>
    private static byte GetAlphaAt(CdrGradient gradient, double offset)
    {
        for (int i = 0; i < gradient.Stops.Count; i++)
        {
            CdrGradientStop cdrGradientStop = gradient.Stops[i];
            if (offset == cdrGradientStop.Offset)
            {
                return (byte)cdrGradientStop.Color.ColorValue;
            }

            if (offset < cdrGradientStop.Offset && i > 0)
            {
                return (byte)((cdrGradientStop.Color.ColorValue + gradient.Stops[i - 1].Color.ColorValue) / 2f);
            }
        }

        // This is reached when no stop matched, including offsets beyond the last stop, and it
        // needs at least one stop to exist.
        return (byte)gradient.Stops[0].Color.ColorValue;
    }

    private static CdrGradient BlendGradients(CdrGradient first, CdrGradient second)
    {
        List<CdrGradientStop> list = new List<CdrGradientStop>();
        foreach (CdrGradientStop stop in first.Stops)
        {
            CdrGradientStop blendedStop = new CdrGradientStop
            {
                Offset = stop.Offset,
                Color = stop.Color
            };
            byte alpha = GetAlphaAt(second, blendedStop.Offset);
            // The sampled alpha replaces the top byte, while the stop's low 24 colour bits are
            // kept.
            blendedStop.Color.RgbColorValue = ((int)(blendedStop.Color.RgbColorValue & 16777215) | (alpha << 24));
            list.Add(blendedStop);
        }

        return new CdrGradient
        {
            Stops = list,
            Angle = first.Angle,
            CenterXOffset = first.CenterXOffset,
            CenterYOffset = first.CenterYOffset,
            EdgeOffset = first.EdgeOffset,
            MidPoint = first.MidPoint,
            Mode = first.Mode,
            Type = first.Type
        };
    }
}

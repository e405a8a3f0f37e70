/*
 * Combines two fills. When both are gradients, the bottom gradient keeps its stops and geometry
 * but takes each stop's alpha from the top gradient at that offset. When both are solid, the
 * bottom color gets an alpha derived from the given opacity. Any other pairing returns the bottom
 * fill unchanged.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Provides methods to combine colors.
/// </summary>
internal static class FillBlender
{
    /// <summary>
    /// Combines colors from two fills.
    /// </summary>
    /// <param name="buttom">The first fill.</param>
    /// <param name="top">The second fill.</param>
    /// <param name="alpha">The opacity.</param>
    /// <returns>A new fill with the combined colors.</returns>
    public static CdrFill BlendFills(CdrFill buttom, CdrFill top, double alpha)
    {
        if (buttom.FillType == CdrFillType.Gradient && top.FillType == CdrFillType.Gradient)
        {
            return new CdrFill
            {
                FillType = buttom.FillType,
                Gradient = CombineGradientsColors(buttom.Gradient, top.Gradient)
            };
        }

        if (buttom.FillType == CdrFillType.Solid && top.FillType == CdrFillType.Solid)
        {
            var fill = new CdrFill();
            // The opacity is inverted into an alpha byte: 0 gives 255, 40 gives 153 and 100 gives
            // 0. Only the bottom color's RGB is kept.
            uint alphaByte = (byte)(255 - alpha * 2.55f);
            fill.FillType = buttom.FillType;
            fill.Color1 = new CdrColor();
            fill.Color1.RgbColorValue = (buttom.Color1.RgbColorValue & 0x00ffffff) | (alphaByte << 24);
            return fill;
        }

        return buttom;
    }

    /// <summary>
    /// Returns the low byte of the color at an exact offset match, otherwise the average of the
    /// first later stop (other than the first) and the stop before it. With stops at 0 and 100
    /// valued 200 and 100, offset 50 yields 150; when no stop is reached, the first stop's value is
    /// used.
    /// </summary>
    private static byte GetStopHolesColor(CdrGradient gradient, double offset)
    {
        for (var i = 0; i < gradient.Stops.Count; i++)
        {
            var stop = gradient.Stops[i];
            if (offset == stop.Offset)
            {
                return (byte)stop.Color.ColorValue;
            }

            if (offset < stop.Offset && i > 0)
            {
                return (byte)((stop.Color.ColorValue + gradient.Stops[i - 1].Color.ColorValue) / 2f);
            }
        }

        return (byte)gradient.Stops[0].Color.ColorValue;
    }

    private static CdrGradient CombineGradientsColors(CdrGradient gradient0, CdrGradient gradient1)
    {
        var stops = new List<CdrGradientStop>();
        foreach (var stop in gradient0.Stops)
        {
            var gradientStop = new CdrGradientStop();
            gradientStop.Offset = stop.Offset;
            gradientStop.Color = stop.Color;
            var alpha = GetStopHolesColor(gradient1, gradientStop.Offset);
            // Keeps the bottom stop's RGB and replaces its top byte with the alpha taken from the
            // top gradient.
            gradientStop.Color.RgbColorValue = (uint)((gradientStop.Color.RgbColorValue & 0x00ffffff) | (alpha << 24));
            stops.Add(gradientStop);
        }

        return new CdrGradient()
        {
            Stops = stops,
            Angle = gradient0.Angle,
            CenterXOffset = gradient0.CenterXOffset,
            CenterYOffset = gradient0.CenterYOffset,
            EdgeOffset = gradient0.EdgeOffset,
            MidPoint = gradient0.MidPoint,
            Mode = gradient0.Mode,
            Type = gradient0.Type,
        };
    }
}

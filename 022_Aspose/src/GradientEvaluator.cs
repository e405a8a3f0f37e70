/*
 * Maps an (x, y) point in a width × height area to an ARGB integer for a gradient map. For a
 * SolidGradient, the constructor keeps the colour and transparency stops and loads four curve
 * interpolators: three for colour and one for transparency. ComputeIndex flips the coordinates
 * according to the direction's signs, turns the point into a gradient position, and colours it by
 * the settings' interpolation method. Smooth and Perceptual blend stops in Oklab, Linear uses a
 * squared-gamma blend, and Stripes takes the nearer stop unblended. Any other method reads the
 * curves.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;

/// <summary>
/// Evaluates the colour of a gradient map at a point.
/// </summary>
internal sealed class GradientEvaluator
{
    private readonly int width;

    private readonly int height;

    private readonly GradientMapSettings settings;

    private readonly IGradientColorPoint[] colorPoints;

    private readonly IGradientTransparencyPoint[] transparencyPoints;

    private readonly PointF direction;

    /// <summary>
    /// This is never assigned in the shown code, so it stays 0 and the direction's Y component is
    /// 0.
    /// </summary>
    private readonly double angle;

    /// <summary>
    /// Slots 0 to 2 hold the colour curves and slot 3 the transparency curve.
    /// </summary>
    private readonly CurveInterpolator[] curves = new CurveInterpolator[]
    {
        new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator()
    };

    public GradientEvaluator(GradientMapSettings settings, int width, int height)
    {
        this.width = width;
        this.height = height;
        this.settings = settings;
        SolidGradient gradient = this.settings.Gradient as SolidGradient;
        if (gradient != null)
        {
            this.colorPoints = gradient.ColorPoints;
            this.transparencyPoints = gradient.TransparencyPoints;
            PointF[][] colorCurves = GradientPointConverter.BuildColorPointsFromInts(gradient.ColorPoints);
            PointF[] transparencyCurve = GradientPointConverter.BuildTransparencyPoints(gradient.TransparencyPoints);
            this.SetCurves(colorCurves, transparencyCurve);
        }

        // Scales 4096 by the inverse size along the angle, converted from degrees to radians. With
        // the angle at 0 and width 512, this gives (8, 0).
        this.direction = new PointF(
            (float)(1f / this.width * 4096d * Math.Cos(this.angle * 0.017453292519943295)),
            (float)(1f / this.height * 4096d * Math.Sin(this.angle * 0.017453292519943295)));
    }

    /// <summary>
    /// Computes the ARGB colour at the given point.
    /// </summary>
    public int ComputeIndex(double x, double y)
    {
        return this.EvaluateAt(x, y);
    }

    private void SetCurves(PointF[][] colorCurves, PointF[] transparencyCurve)
    {
        // Only three colour slots exist before the transparency slot, so at most three colour
        // curves can be set.
        for (int i = 0; i < colorCurves.Length; i++)
        {
            this.curves[i].SetPoints(colorCurves[i]);
        }

        this.curves[3].SetPoints(transparencyCurve);
    }

    private int EvaluateAt(double x, double y)
    {
        // Flips y so that it counts up from the bottom; each axis is flipped again when the
        // direction is negative along it.
        y = this.height - y;
        PointF currentDirection = this.direction;
        if (currentDirection.X < 0d)
        {
            x = this.width - x;
        }

        if (this.direction.Y < 0d)
        {
            y = this.height - y;
        }

        return this.EvaluatePosition(x, y);
    }

    private int EvaluatePosition(double x, double y)
    {
        // Computes the gradient position with a scale of 100 and 4096 units, honouring the Reverse
        // setting.
        double position = GradientMath2.RadialGradientPosition(x, y, this.direction, this.width, this.height, 100d, this.settings.Reverse, 4096d);
        return this.GetColor(position);
    }

    private int GetColor(double position)
    {
        switch (this.settings.InterpolationMethod)
        {
            case InterpolationMethod.Smooth:
                return this.SmoothColor(position);
            case InterpolationMethod.Perceptual:
                return this.PerceptualColor(position);
            case InterpolationMethod.Linear:
                return this.LinearColor(position);
            case InterpolationMethod.Stripes:
                return this.StripesColor(position);
            default:
                // The curve path uses 2.55 to scale opacity from the 0–100 range to 0–255.
                return GradientColorConverter.ColorFromStops(this.curves, position, 2.55);
        }
    }

    private int SmoothColor(double position)
    {
        IGradientColorPoint left, right;
        double colorRatio;
        IGradientTransparencyPoint leftOpacity, rightOpacity;
        double opacityRatio;
        if (!GradientConverter.FindStops(this.colorPoints, this.transparencyPoints, position, out left, out right, out colorRatio, out leftOpacity, out rightOpacity, out opacityRatio))
        {
            // When no stops bracket the position, the result is 0, which is transparent black.
            return 0;
        }

        byte r1, g1, b1;
        GetRgb(left, out r1, out g1, out b1);
        byte r2, g2, b2;
        GetRgb(right, out r2, out g2, out b2);
        int red, green, blue;
        ColorSpaceConverter.BlendOklab(r1, g1, b1, r2, g2, b2, colorRatio, out red, out green, out blue);
        int alpha = GradientConverter.InterpolateOpacity(leftOpacity.Opacity, rightOpacity.Opacity, opacityRatio);
        return Color.FromArgb(alpha, red, green, blue).ToArgb();
    }

    private int PerceptualColor(double position)
    {
        return this.SmoothColor(position);
    }

    private int LinearColor(double position)
    {
        IGradientColorPoint left, right;
        double colorRatio;
        IGradientTransparencyPoint leftOpacity, rightOpacity;
        double opacityRatio;
        if (!GradientConverter.FindStops(this.colorPoints, this.transparencyPoints, position, out left, out right, out colorRatio, out leftOpacity, out rightOpacity, out opacityRatio))
        {
            return 0;
        }

        byte r1, g1, b1;
        GetRgb(left, out r1, out g1, out b1);
        byte r2, g2, b2;
        GetRgb(right, out r2, out g2, out b2);
        int red, green, blue;
        ColorSpaceConverter.BlendGammaSquared(r1, g1, b1, r2, g2, b2, colorRatio, out red, out green, out blue);
        int alpha = GradientConverter.InterpolateOpacity(leftOpacity.Opacity, rightOpacity.Opacity, opacityRatio);
        return Color.FromArgb(alpha, red, green, blue).ToArgb();
    }

    private int StripesColor(double position)
    {
        IGradientColorPoint left, right;
        double colorRatio;
        IGradientTransparencyPoint leftOpacity, rightOpacity;
        double opacityRatio;
        if (!GradientConverter.FindStops(this.colorPoints, this.transparencyPoints, position, out left, out right, out colorRatio, out leftOpacity, out rightOpacity, out opacityRatio))
        {
            return 0;
        }

        // Below halfway between the stops the left stop is used, otherwise the right. Opacity 50
        // gives 127.5 before clamping to a byte.
        IGradientColorPoint point = colorRatio < 0.5 ? left : right;
        byte red, green, blue;
        GetRgb(point, out red, out green, out blue);
        int alpha = ColorMath.ClampToByte((opacityRatio < 0.5 ? leftOpacity.Opacity : rightOpacity.Opacity) * 2.55);
        return Color.FromArgb(alpha, (int)red, (int)green, (int)blue).ToArgb();
    }

    private static void GetRgb(IGradientColorPoint point, out byte red, out byte green, out byte blue)
    {
        // With more than three raw components, components 1 to 3 are 16-bit channel values scaled
        // to bytes and component 0 is skipped. Otherwise a non-null point is unpacked from its
        // packed integer, and a null point yields black.
        if (point != null && point.RawColor != null && point.RawColor.Components != null && point.RawColor.Components.Length > 3)
        {
            red = GradientPointConverter.ScaleUShortToByte((ushort)point.RawColor.Components[1].Value);
            green = GradientPointConverter.ScaleUShortToByte((ushort)point.RawColor.Components[2].Value);
            blue = GradientPointConverter.ScaleUShortToByte((ushort)point.RawColor.Components[3].Value);
            return;
        }

        if (point != null)
        {
            ColorConverter2.UnpackRgb(point.RawColor.GetAsInt(), out red, out green, out blue);
            return;
        }

        red = 0;
        green = 0;
        blue = 0;
    }
}

/*
 * Produces packed ARGB ints for gradients. ColorFromStops samples four curves at a position,
 * scales alpha by opacity and clamps each channel before packing. ConvertGradientStops passes
 * color and transparency stops to GradientConverter.ConvertStops.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal static class GradientColorConverter
{
    internal static int ColorFromStops(CurveInterpolator[] curves, double position, double opacity)
    {
        // curves must hold no fewer than four entries in the order red, green, blue, alpha. Only
        // alpha is scaled: an alpha curve value of 200 at opacity 0.5 gives 100 before clamping.
        int alpha = ColorMath.ClampToByte(curves[3].Evaluate(position) * opacity);
        int red = ColorMath.ClampToByte(curves[0].Evaluate(position));
        int green = ColorMath.ClampToByte(curves[1].Evaluate(position));
        int blue = ColorMath.ClampToByte(curves[2].Evaluate(position));
        return Color.FromArgb(alpha, red, green, blue).ToArgb();
    }

    internal static int ConvertGradientStops(IGradientColorPoint[] colorPoints, IGradientTransparencyPoint[] transparencyPoints, double position)
    {
        return GradientConverter.ConvertStops(colorPoints, transparencyPoints, position);
    }
}

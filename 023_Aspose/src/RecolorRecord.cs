/*
 * Turns each color into a gray level that shows how strongly one chosen ink channel (cyan,
 * magenta, yellow or black) is present, keeping the alpha. Apply picks a path from the transform's
 * color space. A CMYK transform gives the channel value directly. An RGB transform converts the
 * color first and then uses the inverted-RGB arithmetic, which is also the path when there is no
 * transform or another space is set. Gray then maps the channel strength so that full ink gives
 * black and no ink gives white.
 */
using System;

/// <summary>
/// Converts RGB or CMYK colour model to a grayscale representation of a single channel.
/// </summary>
internal sealed class RecolorRecord : ColorFilterBase
{
    private ColorChannelKind channel;

    private ColorTransform transform;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecolorRecord"/> class.
    /// </summary>
    /// <param name="channel">Channel to view.</param>
    /// <param name="transform">Colour transform.</param>
    public RecolorRecord(ColorChannelKind channel, ColorTransform transform)
    {
        this.channel = channel;
        this.transform = transform;
    }

    /// <inheritdoc />
    protected override ArgbColor2 Apply(ArgbColor2 color)
    {
        if (this.transform != null)
        {
            if (this.transform.ColorSpace == ColorSpace2.CmykData)
            {
                return this.FromCmyk(color);
            }

            if (this.transform.ColorSpace == ColorSpace2.RgbData)
            {
                return this.FromRgb(color);
            }
        }

        return this.FromInvertedRgb(color);
    }

    private ArgbColor2 FromInvertedRgb(ArgbColor2 color)
    {
        byte cyan = (byte)(255 - color.GetRed());
        byte magenta = (byte)(255 - color.GetGreen());
        byte yellow = (byte)(255 - color.GetBlue());
        // The smallest inverted component acts as the black part. Each colored channel is measured
        // only above it, e.g. pure red (255,0,0) gives magenta (255-0)/255 = 1 and cyan 0.
        byte min = Math.Min(cyan, Math.Min(magenta, yellow));
        double op = 0;
        switch (this.channel)
        {
            case ColorChannelKind.Yellow:
                op = (yellow - min) / (double)(255 - min);
                break;
            case ColorChannelKind.Magenta:
                op = (magenta - min) / (double)(255 - min);
                break;
            case ColorChannelKind.Cyan:
                op = (cyan - min) / (double)(255 - min);
                break;
            case ColorChannelKind.Black:
                op = min / 255d;
                break;
        }

        // Pure black input makes min 255, so the colored channels divide 0 by 0.0 and get NaN.
        // Resetting it to 0 shows those channels as white.
        if (double.IsNaN(op))
        {
            op = 0;
        }

        return RecolorRecord.Gray(color, op);
    }

    private ArgbColor2 FromCmyk(ArgbColor2 color)
    {
        double[] cmyk = new double[4];
        // The input goes in as RGB scaled to 0..1, and the switch reads the output in cyan,
        // magenta, yellow, black order.
        this.transform.Transform(ToComponents(color), cmyk);
        double k = 0;
        switch (this.channel)
        {
            case ColorChannelKind.Yellow:
                k = cmyk[2];
                break;
            case ColorChannelKind.Magenta:
                k = cmyk[1];
                break;
            case ColorChannelKind.Cyan:
                k = cmyk[0];
                break;
            case ColorChannelKind.Black:
                k = cmyk[3];
                break;
        }

        return RecolorRecord.Gray(color, k);
    }

    private ArgbColor2 FromRgb(ArgbColor2 color)
    {
        double[] rgb = new double[3];
        this.transform.Transform(ToComponents(color), rgb);
        ArgbColor2 converted = new ArgbColor2(color.GetAlpha(), (byte)Math.Round(rgb[0] * 255d, MidpointRounding.AwayFromZero), (byte)Math.Round(rgb[1] * 255d, MidpointRounding.AwayFromZero), (byte)Math.Round(rgb[2] * 255d, MidpointRounding.AwayFromZero));
        return this.FromInvertedRgb(converted);
    }

    private static ArgbColor2 Gray(ArgbColor2 color, double k)
    {
        // Stronger channels give darker gray, e.g. k = 0.5 gives round(127.5) = 128, so 255 - 128
        // = 127.
        byte aH = (byte)(255d - Math.Round(k * 255d, MidpointRounding.AwayFromZero));
        return new ArgbColor2(color.GetAlpha(), aH, aH, aH);
    }

    private static double[] ToComponents(ArgbColor2 color)
    {
        return new double[] { color.GetRed() / 255d, color.GetGreen() / 255d, color.GetBlue() / 255d };
    }
}

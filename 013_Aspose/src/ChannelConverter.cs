/*
 * Turns each pixel into a gray level that shows how much of one ink channel (C, M, Y or K) it
 * holds, with more ink giving a darker gray. ConvertPixel picks the path from the pipeline's
 * output signature. A CMYK pipeline supplies the four ink amounts directly, and an RGB pipeline
 * remaps the color before the plain separation. With no pipeline, or any other signature, the
 * plain separation works on the pixel as given. Every path ends in ToGray.
 */
using System;

internal sealed class ChannelConverter : ImageAttributeRecord
{
    private ColorChannelKind channel;

    private ColorPipeline pipeline;

    public ChannelConverter(ColorChannelKind channel, ColorPipeline pipeline)
    {
        this.channel = channel;
        this.pipeline = pipeline;
    }

    protected override ColorRecord3 ConvertPixel(ColorRecord3 color)
    {
        if (pipeline != null)
        {
            if (pipeline.O == ColorSpaceSignature.CmykData)
            {
                return this.SeparateCmyk(color);
            }

            if (pipeline.O == ColorSpaceSignature.RgbData)
            {
                return this.SeparateRgb(color);
            }
        }

        return this.SeparateChannel(color);
    }

    /// <summary>
    /// Derives CMYK by inverting the components from v(), c() and t() and taking black as their
    /// minimum. Each color ink is what is left after black, divided by 255 - black. That division
    /// is skipped when black is 255 to avoid dividing by zero. Example: components 51, 102, 255
    /// give C 204, M 153, Y 0 and K 0, so cyan is 204/255 = 0.8 and ToGray returns 51. Any other
    /// channel value leaves the amount at 0, which gives white.
    /// </summary>
    private ColorRecord3 SeparateChannel(ColorRecord3 color)
    {
        byte cyan = (byte)(255 - color.v());
        byte magenta = (byte)(255 - color.c());
        byte yellow = (byte)(255 - color.t());
        byte black = Math.Min(cyan, Math.Min(magenta, yellow));
        double amount = 0.0;
        switch (channel)
        {
            case ColorChannelKind.Y:
                amount = black == 255 ? 0.0 : (yellow - black) / (double)(255 - black);
                break;
            case ColorChannelKind.M:
                amount = black == 255 ? 0.0 : (magenta - black) / (double)(255 - black);
                break;
            case ColorChannelKind.C:
                amount = black == 255 ? 0.0 : (cyan - black) / (double)(255 - black);
                break;
            case ColorChannelKind.K:
                amount = black / 255.0;
                break;
        }

        return ToGray(color, amount);
    }

    private ColorRecord3 SeparateCmyk(ColorRecord3 color)
    {
        // The pipeline fills four values, read by index as C, M, Y and K, from the pixel scaled to
        // 0..1.
        double[] array = new double[4];
        pipeline.d(ToUnitRgb(color), array);
        double amount = 0.0;
        switch (channel)
        {
            case ColorChannelKind.Y:
                amount = array[2];
                break;
            case ColorChannelKind.M:
                amount = array[1];
                break;
            case ColorChannelKind.C:
                amount = array[0];
                break;
            case ColorChannelKind.K:
                amount = array[3];
                break;
        }

        return ToGray(color, amount);
    }

    private ColorRecord3 SeparateRgb(ColorRecord3 color)
    {
        double[] array = new double[3];
        pipeline.d(ToUnitRgb(color), array);
        // The pipeline output is scaled back to 0..255, rounding halves away from zero, so the
        // plain separation can run on it.
        ColorRecord3 converted = new ColorRecord3(color.d(), (byte)Math.Round(array[0] * 255.0, MidpointRounding.AwayFromZero), (byte)Math.Round(array[1] * 255.0, MidpointRounding.AwayFromZero), (byte)Math.Round(array[2] * 255.0, MidpointRounding.AwayFromZero));
        return this.SeparateChannel(converted);
    }

    private static ColorRecord3 ToGray(ColorRecord3 color, double amount)
    {
        // Amount 0 maps to 255 and amount 1 maps to 0. For example, 0.5 gives 127.5, which rounds
        // away from zero to 128, so the result is 127. The d() value is carried over unchanged.
        var byteValue = (byte)(255.0 - Math.Round(amount * 255.0, MidpointRounding.AwayFromZero));
        return new ColorRecord3(color.d(), byteValue, byteValue, byteValue);
    }

    private static double[] ToUnitRgb(ColorRecord3 color)
    {
        return new double[] { color.v() / 255.0, color.c() / 255.0, color.t() / 255.0 };
    }
}

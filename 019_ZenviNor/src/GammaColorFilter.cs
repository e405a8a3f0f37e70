/*
 * Applies a gamma power curve to the red, green and blue channels, and keeps alpha as it is.
 */
using System;

internal sealed class GammaColorFilter : BufferTransform
{
    private float gamma;

    public GammaColorFilter(float gamma)
    {
        this.gamma = gamma;
    }

    protected override Color3 TransformColor(Color3 color)
    {
        Color3 source = color;
        return new Color3(source.GetAlpha(), ApplyGamma(color.GetRed()), ApplyGamma(color.GetGreen()), ApplyGamma(color.GetBlue()));
    }

    /// <summary>
    /// The channel is scaled to 0..1, raised to gamma, scaled back and rounded. For example, gamma
    /// 2 on 128 gives (128/255)^2*255 ≈ 64.25, which rounds to 64.
    /// </summary>
    private byte ApplyGamma(byte value)
    {
        double maxValue = 255.0;
        double normalized = ((double)value) / maxValue;
        return (byte)Math.Round(maxValue * Math.Pow(normalized, gamma));
    }
}

/// <summary>
/// Blends one packed 32-bit ARGB pixel onto another at a given opacity, with alpha in the top byte
/// and blue in the low byte. BlendPixel unpacks both pixels and combines the alpha itself. It hands
/// each colour channel to the subclass's BlendChannel, along with the opacity and both alphas. The
/// protected helpers give subclasses the weighting arithmetic.
/// </summary>
internal abstract class AlphaBlender
{
    private BlendMode blendMode;

    public abstract byte BlendChannel(byte p0, byte p1, byte p2, byte p3, byte p4);

    public AlphaBlender(BlendMode mode)
    {
        blendMode = mode;
    }

    public BlendMode GetFormat()
    {
        return blendMode;
    }

    public virtual int BlendPixel(int source, int destination, byte opacity)
    {
        byte sourceAlpha = (byte)(source >> 24);
        byte sourceRed = (byte)(source >> 16);
        byte sourceGreen = (byte)(source >> 8);
        byte sourceBlue = (byte)source;
        byte destinationAlpha = (byte)(destination >> 24);
        byte destinationRed = (byte)(destination >> 16);
        byte destinationGreen = (byte)(destination >> 8);
        byte destinationBlue = (byte)destination;
        byte alpha;
        byte red;
        byte green;
        byte blue;

        // A fully transparent source keeps the destination colour and only scales its alpha. For
        // example, alpha 200 at opacity 128 gives 200*128/255, about 100.
        if (sourceAlpha > 0) {
            alpha = AddWeighted(sourceAlpha, destinationAlpha, opacity);
            red = BlendChannel(sourceRed, destinationRed, opacity, sourceAlpha, destinationAlpha);
            green = BlendChannel(sourceGreen, destinationGreen, opacity, sourceAlpha, destinationAlpha);
            blue = BlendChannel(sourceBlue, destinationBlue, opacity, sourceAlpha, destinationAlpha);
        } else {
            alpha = (byte)(destinationAlpha * opacity / 255d);
            red = destinationRed;
            green = destinationGreen;
            blue = destinationBlue;
        }

        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    protected byte ComposeAlpha(int first, int second, int firstAlpha, int secondAlpha, int opacity)
    {
        double combined = secondAlpha / 255d * (opacity / 255d);
        double weight = firstAlpha / 255d;
        return (byte)System.Math.Round((second * combined + first * weight * (1d - combined)) / (combined + weight * (1d - combined)));
    }

    /// <summary>
    /// Fixed-point interpolation in 1/256 steps: from 100 to 200 with amount 128 gives (25600 +
    /// 12800) &gt;&gt; 8 = 150.
    /// </summary>
    protected byte LerpChannel(int from, int to, int amount)
    {
        return (byte)((from << 8) + (to - from) * amount >> 8);
    }

    /// <summary>
    /// Adds the second alpha, scaled by the part the first leaves uncovered and by the opacity,
    /// capped at 255. For example, 128 over 255 at full opacity gives 128 + 127 = 255.
    /// </summary>
    protected byte AddWeighted(int first, int second, int opacity)
    {
        return (byte)System.Math.Min(255d, first + second * (1d - first / 255d) * (opacity / 255d));
    }
}

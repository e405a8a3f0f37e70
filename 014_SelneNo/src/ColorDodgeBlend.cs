internal sealed class ColorDodgeBlend : PixelBlender3
{
    /// <summary>
    /// Blends the specified alpha.
    /// </summary>
    /// <param name="alpha">The alpha.</param>
    /// <param name="src">The SRC.</param>
    /// <param name="dest">The dest.</param>
    /// <returns>
    /// Blended color
    /// </returns>
    public override byte BlendChannel(byte alpha, byte src, byte dest, byte sourceAlpha, byte destAlpha)
    {
        if (src == 0)
        {
            src++;
        }

        var newAlpha = System.Math.Min((float)alpha / (float)src * (float)byte.MaxValue, (float)byte.MaxValue);
        
        return this.MixChannels(alpha, (byte)newAlpha, dest);
    }
}

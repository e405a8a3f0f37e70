/// <summary>
/// Channel blending function.
/// </summary>
internal sealed class ByteMedianFilter : PixelBlender3
{
    /// <summary>
    /// Blends one channel value.
    /// </summary>
    /// <param name="srcBackColor">The source background color value.</param>
    /// <param name="dstBackColor">The destination background color value.</param>
    /// <param name="srcColor">The source color value.</param>
    /// <param name="dstColor">The destination color value.</param>
    /// <param name="fO">The fo.</param>
    /// <returns>The blended value.</returns>
    public override byte BlendChannel(byte srcBackColor, byte dstBackColor, byte srcColor, byte dstColor, byte fO)
    {
        // When the destination background is larger, the source background is returned and nothing
        // is mixed.
        if (dstBackColor > srcBackColor)
        {
            return srcBackColor;
        }

        // MixChannels receives srcColor last, not in the parameter order of this method.
        return MixChannels(srcBackColor, dstBackColor, dstColor, fO, srcColor);
    }
}

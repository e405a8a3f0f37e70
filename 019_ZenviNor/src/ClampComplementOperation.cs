/// <summary>
/// Performs IIf blend operation.
/// </summary>
internal sealed class ClampComplementOperation : ColorBlenderBase2
{
    /// <summary>
    /// Mixes the specified source color.
    /// </summary>
    /// <param name="srcColor">The source color.</param>
    /// <param name="dstColor">The destination color.</param>
    /// <param name="srcAlpha">The source alpha.</param>
    /// <param name="dstAlpha">The destination alpha.</param>
    /// <param name="ratio">The ratio.</param>
    /// <returns>The result of operation.</returns>
    public override byte BlendChannel(byte srcColor, byte dstColor, byte srcAlpha, byte dstAlpha, byte ratio)
    {
        // Equals max(dst + src - 255, 0), for example src 200 and dst 100 give 45; the branch
        // avoids a negative value before the byte cast.
        byte iiff = (byte)(dstColor < 255 - srcColor ? 0 : dstColor - (255 - srcColor));
        return BlendWithAlpha(srcColor, iiff, srcAlpha);
    }
}

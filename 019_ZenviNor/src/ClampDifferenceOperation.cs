using System;

/// <summary>
/// Performs subtract blend operation.
/// </summary>
internal sealed class ClampDifferenceOperation : ColorBlenderBase2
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
        // Clamps srcColor - dstColor at 0, so 50 - 80 yields 0 and not a wrapped byte.
        int subtract = Math.Max(srcColor - dstColor, 0);

        return BlendWithAlpha(srcColor, (byte)subtract, srcAlpha);
    }
}

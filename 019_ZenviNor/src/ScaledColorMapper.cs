using System;

/// <summary>
/// Maps a channel value scaled by a divisor channel.
/// </summary>
/// <seealso cref="ColorBlenderBase2" />
internal sealed class ScaledColorMapper : ColorBlenderBase2
{
    /// <summary>
    /// Blends a channel value scaled by the divisor channel.
    /// </summary>
    /// <param name="c">The channel value.</param>
    /// <param name="k">The divisor channel value.</param>
    /// <param name="y">The second channel value.</param>
    /// <param name="m">The unused channel value.</param>
    /// <param name="pixelScaling">The pixel scaling.</param>
    /// <returns>The blended channel value.</returns>
    public override byte BlendChannel(byte c, byte k, byte y, byte m, byte pixelScaling)
    {
        // Avoid division by zero
        if (k == 0)
        {
            // A zero divisor is treated as one, so the channel value itself is scaled by 255 and
            // then clamped.
            k++;
        }

        // Example: c = 64, k = 128 gives 64 / 128 * 255 = 127.5, cast to 127; any c above k clamps
        // to 255.
        var component = Math.Min(c / (float)k * 255, 255);
        return dpsn(c, (byte)component, y);
    }
}

using System;

/// <summary>
/// Blends a color channel: a burn for dark fore values and a dodge for light ones,
/// mixed with the back value by alpha.
/// </summary>
/// <seealso cref="PixelBlender3" />
internal sealed class OverlayBlender2 : PixelBlender3
{
    /// <summary>
    /// Blends the specified channel value.
    /// </summary>
    /// <param name="back">The back color component value.</param>
    /// <param name="fore">The fore color component value.</param>
    /// <param name="alpha">The alpha.</param>
    /// <returns>The blended color component value</returns>
    public override byte BlendChannel(byte back, byte fore, byte alpha, byte actual, byte normal)
    {
        int tmp;
        byte result;
        // Burn half. Fore 0 gives 0 without dividing, just as fore 255 gives 255 in the dodge
        // half.
        if (fore < 128)
        {
            tmp = fore * 2;
            result = (byte) (tmp == 0 ? 0 : Math.Max(1d - (255d - back) / tmp, 0) * 255);
        }
        else
        {
            tmp = 2 * (fore - 128);
            // Fore 255 gives 255 even when back is 0. Example: fore 200 and back 100 give 100 /
            // 111 * 255, which is 229.
            if (tmp == 254)
            {
                result = 255;
            }
            else
            {
                result = (byte) (Math.Min(back / (255d - tmp), 1d) * 255);
            }
        }

        // Alpha 255 keeps the blended value, and alpha 0 keeps back.
        double alphaFactor = alpha / 255.0;
        return (byte)(result * alphaFactor + back * (1 - alphaFactor));
    }
}

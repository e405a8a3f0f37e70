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
        // Burn half. With fore 0 this divides by zero, and for back below 255 the infinity clamps
        // the result to 0.
        if (fore < 128)
        {
            tmp = fore * 2;
            result = (byte) (Math.Max(1d - (255d - back) / tmp, 0) * 255);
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

/*
 * Flattens 64-bit ARGB pixels onto the solid background colour held by the base class, so every
 * blended pixel comes out opaque. It then hands the same array to the wrapped loader. A 64-bit
 * inner loader receives the array directly; any other inner loader is fed 32-bit rows through a
 * helper.
 */
using SelneNo;

internal sealed class BackgroundBlendingLoader : BackgroundBlendLoader, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    public void Process64(Rectangle rectangle, long[] doublewordPixels, Point imageSizeIfInterlacingIsUsed, Point areaOffset)
    {
        // Blending runs only when both the base fields argb and alpha are nonzero. Otherwise
        // pixels pass through unchanged. Opaque pixels are always left as they are.
        if (this.argb != 0 && this.alpha != 0)
        {
            for (int i = 0; i < doublewordPixels.Length; i++)
            {
                var argb = doublewordPixels[i];

                // Each channel is 16 bits wide: alpha sits in bits 48–63, red in 32–47, green in
                // 16–31 and blue in 0–15.
                var alpha = (ushort)(argb >> 48);
                if (alpha == ushort.MaxValue)
                    continue;

                var r = (argb >> 32) & 0xffff;
                var g = (argb >> 16) & 0xffff;
                var b = (argb >> 00) & 0xffff;
                // A fully transparent pixel takes the background colour outright.
                if (alpha == 0)
                {
                    r = this.red;
                    g = this.green;
                    b = this.blue;
                }
                else
                {
                    // The pixel channel is weighted by alpha and the background channel by its
                    // complement, and each term is truncated separately. Example: red 65535, alpha
                    // 32768 and background red 0 give 32768 + 0 = 32768.
                    r = ((r * (long)alpha) / ushort.MaxValue) +
                        ((this.red * ((ushort.MaxValue) - (long)alpha)) / ushort.MaxValue);
                    g = ((g * (long)alpha) / ushort.MaxValue) +
                        ((this.green * ((ushort.MaxValue) - (long)alpha)) / ushort.MaxValue);
                    b = ((b * (long)alpha) / ushort.MaxValue) +
                        ((this.blue * ((ushort.MaxValue) - (long)alpha)) / ushort.MaxValue);
                }

                // Alpha is forced to 0xffff so that downstream loaders see an opaque pixel.
                doublewordPixels[i] = unchecked((long)0xffff000000000000) | (r << 32) | (g << 16) | b;
            }
        }

        if (this.GetInnerLoader() is IPartialArgb64PixelLoader argb64PixelLoader)
        {
            argb64PixelLoader.Process64(rectangle, doublewordPixels, imageSizeIfInterlacingIsUsed, areaOffset);
        }
        else
        {
            PixelLoaderHelper.ProcessRowsArgb32(this, rectangle, doublewordPixels, imageSizeIfInterlacingIsUsed, areaOffset);
        }
    }
}

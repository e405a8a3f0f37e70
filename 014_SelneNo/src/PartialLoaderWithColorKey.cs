/*
 * Wraps a 64-bit partial pixel loader and swaps colour-keyed pixels for a replacement colour
 * before the wrapped loader sees them. 32-bit input is handed to an Argb32ColorKeyLoader built
 * with the same settings.
 */
using SelneNo;
internal sealed class PartialLoaderWithColorKey : SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader, IScaler2 {
    private readonly int replacementColor;
    private readonly SelneNo.IPartialArgb64PixelLoader innerLoader;
    private readonly int colorKey;

    internal PartialLoaderWithColorKey(int colorKey, int replacementColor, SelneNo.IPartialArgb64PixelLoader innerLoader) {
        this.colorKey = colorKey;
        this.replacementColor = replacementColor;
        this.innerLoader = innerLoader;
    }

    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        // A new wrapper is built on each call; the settings are read-only, so nothing carries over
        // between calls.
        Argb32ColorKeyLoader loader = new Argb32ColorKeyLoader(colorKey, replacementColor, innerLoader);
        loader.Process(pixelsRectangle, pixels, start, end);
    }

    public void Process64(SelneNo.Rectangle pixelsRectangle, long[] pixels, SelneNo.Point start,
        SelneNo.Point end) {
        // When key and replacement are both 0, the buffer passes through unchanged. Otherwise,
        // pixels equal to the key or to 0 become the replacement, changed in place before
        // forwarding.
        if (colorKey != 0 || replacementColor != 0) {
            long colorKey64 = ColorConversion4.ToArgb64(colorKey);
            long replacementColor64 = ColorConversion4.ToArgb64(replacementColor);
            for (int i = 0; i < pixels.Length; i++) {
                if (pixels[i] == colorKey64 || pixels[i] == 0L) {
                    pixels[i] = replacementColor64;
                }
            }
        }

        innerLoader.Process64(pixelsRectangle, pixels, start, end);
    }

    public long Scale(long value) {
        long num = 0L;
        // Returns the inner loader's scaled value, or 0 when the inner loader does not implement
        // IScaler2.
        if (innerLoader is IScaler2 scaler) {
            num += scaler.Scale(value);
        }

        return num;
    }
}

using System;
using SelneNo;

/// <summary>
/// 4bpp indexed to 32-bit RGBx pixel handler
/// </summary>
internal sealed class FourBitPixelSource : BmpImageLoaderBase
{
    /// <summary>
    /// Gets a value indicating whether this <see cref="FourBitPixelSource"/> is raw data available.
    /// </summary>
    public override bool IsRawDataAvailable
    {
        get
        {
            // Raw bytes are never exposed, so callers must decode through FillArgb32Pixels.
            return false;
        }
    }

    /// <summary>
    /// Decodes data into the specified pixels array
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="data">The raw data.</param>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="step">The step.</param>
    /// <exception cref="NotSupportedException"></exception>
    public override void FillArgb32Pixels(int[] pixels, byte[] data, Rectangle rectangle, int step)
    {
        if (this.GetPalette() == null)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312541166));
        }
        IColorPalette palette = this.GetPalette();
        for (int y = 0; y < rectangle.Height; y++)
        {
            int pixelOffset = (rectangle.Width * y);
            // step is the byte length of one source row. Each output row is rectangle.Width pixels
            // long.
            int start = step * y;
            int j = 0, sh;
            // The parity of the left edge decides which nibble of the first byte is read first.
            int x0 = rectangle.X % 2;
            for (int x = 0; x < rectangle.Width; x++)
            {
                // With an even left edge the shifts run 4, 0, 4, 0, so the high nibble comes
                // first. With an odd edge they run 0, 4, 0, 4. The byte index is (j + x0) / 2.
                sh = ((1 - ((j % 2) + x0)) * 4);
                if (sh < 0)
                {
                    sh += 8;
                }
                int i = (j + x0) / 2;
                int i1 = (data[start + i] >> sh) & 0x0f;
                pixels[pixelOffset + x] = palette.GetArgb32Color(i1);
                j++;
            }
        }
    }
}

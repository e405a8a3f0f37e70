/// <summary>
/// Writes 32-bit pixels as four little-endian bytes each.
/// </summary>
internal sealed class PixelBytesWriter : PackedBitmapBase
{
    /// <summary>
    /// Writes area.Width times area.Height pixels, taken from the start of pixels, into buffer from
    /// index 0, low byte first. For example, 0x11223344 becomes 44 33 22 11, so buffer needs four
    /// bytes per pixel.
    /// </summary>
    protected override void DecodeRows(byte[] buffer, int[] pixels, ZenviNor.Rectangle area, BitmapDecoderBase.ScanlineInfo info)
    {
        int pixelCount = area.Width * area.Height;
        int position = 0;
        for (int i = 0; i < pixelCount; i++)
        {
            int pixel = pixels[i];
            buffer[position++] = (byte)pixel;
            buffer[position++] = (byte)(pixel >> 8);
            buffer[position++] = (byte)(pixel >> 16);
            buffer[position++] = (byte)(pixel >> 24);
        }
    }
}

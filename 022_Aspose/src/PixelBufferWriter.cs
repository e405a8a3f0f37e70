/*
 * Packs int pixels into a byte buffer, four little-endian bytes each, for its ColorPaletteImage
 * base.
 */
using Aspose.PSD;

internal sealed class PixelBufferWriter : ColorPaletteImage
{
    public PixelBufferWriter(BmpFile file, StreamContainer stream) : base(file, stream, null)
    {
    }

    protected override void WritePixels(byte[] buffer, int[] pixels, Rectangle area, ScanlineReaderBase.ScanlineBounds bounds)
    {
        var pixelCount = area.Width * area.Height;
        var offset = 0;
        // Covers area.Width times area.Height pixels from offset 0, so the buffer needs four bytes
        // per pixel; 0x11223344 becomes 44 33 22 11.
        for (var i = 0; i < pixelCount; i++)
        {
            var pixel = pixels[i];
            buffer[offset++] = (byte)pixel;
            buffer[offset++] = (byte)(pixel >> 8);
            buffer[offset++] = (byte)(pixel >> 16);
            buffer[offset++] = (byte)(pixel >> 24);
        }
    }
}

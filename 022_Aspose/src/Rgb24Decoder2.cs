/*
 * Packs 24-bit pixels into a row buffer, three bytes per pixel, writing the low, middle and high
 * bytes of each int in that order; for example 0x112233 is written as 0x33, 0x22, 0x11.
 */
using Aspose.PSD;

internal sealed class Rgb24Decoder2 : ColorPaletteImage
{
    public Rgb24Decoder2(BmpFile opt, StreamContainer container)
        : base(opt, container, null)
    {
    }

    protected override void PackRow(byte[] buff, int[] dataRow, Rectangle r, ScanlineReaderBase.ScanlineBounds bounds)
    {
        int offset, row, column, pixel, index;
        int height = r.Height;
        int length = r.Width;
        index = 0;
        for (row = 0; row < height; row++)
        {
            // Rows start at multiples of bounds.EndByte, which thus acts as the row stride; bytes
            // past width * 3 in a row are left untouched.
            offset = bounds.EndByte * row;  // start of line
            for (column = 0; column < length; column++)
            {
                pixel = dataRow[index++];
                buff[offset++] = (byte)pixel;
                buff[offset++] = (byte)(pixel >> 8);
                buff[offset++] = (byte)(pixel >> 16);
            }
        }
    }
}

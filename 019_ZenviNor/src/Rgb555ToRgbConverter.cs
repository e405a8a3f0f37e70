/// <summary>
/// Expands 2-byte little-endian pixels into 3 bytes R, G, B, taking the 5-bit fields from bits
/// 10–14, 5–9 and 0–4; bit 15 is ignored. Source rows are DestStride apart and destination rows
/// fullStride apart.
/// </summary>
internal sealed class Rgb555ToRgbConverter : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int sourceXIdx, sourceYIdx, value, x, y, r, g, b, dest;
        for (y = 0; y < rectHeight; y++)
        {
            sourceYIdx = sourceIdx + this.DestStride * y;
            dest = y * fullStride + destinationRow;
            sourceXIdx = 0;
            for (x = 0; x < rectWidth; x++)
            {
                value = source[sourceYIdx + sourceXIdx] | source[sourceYIdx + sourceXIdx + 1] << 8;
                // The scale plus 0.5 rounds: field 31 gives 255 and field 16 gives 132. Source
                // bytes 0x00, 0x7C therefore give 255, 0, 0.
                r = (byte)((8.225806451612904 * ((value & 0x7C00) >> 10)) + 0.5);
                g = (byte)((8.225806451612904 * ((value & 0x3E0) >> 5)) + 0.5);
                b = (byte)((8.225806451612904 * (value & 0x1F)) + 0.5);
                destination[dest++] = (byte)r;
                destination[dest++] = (byte)g;
                destination[dest++] = (byte)b;
                sourceXIdx += 2;
            }
        }
    }
}

/// <summary>
/// Reads 2-byte little-endian pixels with 5-bit red, green and blue in bits 10–14, 5–9 and 0–4.
/// Each field is scaled to a byte, and one weighted grey byte is written per pixel.
/// </summary>
internal sealed class Rgb555ToGrayConverter : PixelRowWriter
{
    protected override void ConvertPixels(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationRow, int fullStride)
    {
        int sourceXIdx, sourceYIdx, value, x, y, r, g, b, dest;
        for (y = 0; y < rectHeight; y++)
        {
            sourceYIdx = sourceIdx + this.TargetStride * y;
            dest = y * fullStride + destinationRow;
            sourceXIdx = 0;
            for (x = 0; x < rectWidth; x++)
            {
                value = source[sourceYIdx + sourceXIdx] | source[sourceYIdx + sourceXIdx + 1] << 8;
                // The scale plus 0.5 rounds: field 31 gives 255 and field 16 gives 132. A pure
                // green 0x03E0 pixel gives grey 182.
                r = (byte)((8.225806451612904 * ((value & 0x7C00) >> 10)) + 0.5);
                g = (byte)((8.225806451612904 * ((value & 0x3E0) >> 5)) + 0.5);
                b = (byte)((8.225806451612904 * (value & 0x1F)) + 0.5);
                destination[dest++] = (byte)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
                sourceXIdx += 2;
            }
        }
    }
}

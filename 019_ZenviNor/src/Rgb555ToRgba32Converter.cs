/// <summary>
/// Reads each pixel as a little-endian 16-bit value and takes 5-bit fields: red from bits 10–14,
/// green from bits 5–9 and blue from bits 0–4. Bit 15 is ignored. Each field is scaled by 255/31
/// with rounding, so 31 becomes 255 and 16 becomes 132. Output is R, G, B and opaque alpha 255.
/// Source rows start at sourceOffset + row·RowStride.
/// </summary>
internal sealed class Rgb555ToRgba32Converter : FloatConverterBase
{
    public Rgb555ToRgba32Converter() { }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (var row = 0; row < height; row++)
        {
            var rowStart = (sourceOffset + row * RowStride);
            var target = row * destinationStride + destinationOffset;
            for (int byteOffset = 0, column = 0; column < width; column++)
            {
                var value = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
                var r = (byte)((255d / 31) * ((value & 31744) >> 10) + 0.5);
                var g = (byte)((255d / 31) * ((value & 992) >> 5) + 0.5);
                var bb = (byte)((255d / 31) * (value & 31) + 0.5);
                destination[target++] = r;
                destination[target++] = g;
                destination[target++] = bb;
                destination[target++] = 255;
                byteOffset += 2;
            }
        }
    }
}

/// <summary>
/// Turns packed pixels into ARGB values through a lookup table. The first two bytes of each pixel
/// form a key in the configured byte order, and the key selects a table entry whose first int is
/// the colour. In wide mode each 8-bit channel is stretched to 16 bits and stored in a long.
/// Otherwise an int is written, and a trailing alpha byte in the sample can override the table's
/// alpha.
/// </summary>
internal sealed class LookupPixelConverter : PixelDecoderBase
{
    public LookupPixelConverter(int packedSampleSize, int bitsPerSample, int xSampleStride, int[][] multiTables, IntRect scanLinePad, ByteOrder bitOrder,
        bool is16Bit) : base(packedSampleSize, bitsPerSample, xSampleStride, scanLinePad)
    {
        // Each key indexes this array directly, so it must hold an entry for every 16-bit key the
        // data can contain.
        tables = multiTables;
        littleEndian = bitOrder == ByteOrder.LittleEndian;
        wideOutput = is16Bit;
    }

    protected override void ConvertPixels(object destination, ref int index, byte[] source, int offset, int length, int count)
    {
        var lookup = tables;
        var isLittleEndian = littleEndian;
        if (wideOutput)
        {
            var widePixels = (long[])destination;
            for (var j = 0; j < count; j++)
            {
                ushort key;
                if (isLittleEndian)
                {
                    // For bytes 0x34 then 0x12, this gives key 0x1234, while the big-endian branch
                    // gives 0x3412.
                    key = (ushort)(source[offset] | (source[offset + 1] << 8));
                }
                else
                {
                    key = (ushort)((source[offset] << 8) | source[offset + 1]);
                }

                var entry = lookup[key];
                var alpha = (entry[0] >> 24) & byte.MaxValue;
                var red = (entry[0] >> 16) & byte.MaxValue;
                var green = (entry[0] >> 8) & byte.MaxValue;
                var blue = entry[0] & byte.MaxValue;
                // Repeating the byte maps 0..255 exactly onto 0..65535, so 0xFF becomes 0xFFFF and
                // 0x80 becomes 0x8080.
                long alpha16 = ((alpha << 8) | alpha);
                long red16 = ((red << 8) | red);
                long green16 = ((green << 8) | green);
                long blue16 = ((blue << 8) | blue);
                widePixels[index++] = (alpha16 << 48) | (red16 << 32) | (green16 << 16) | blue16;
                // Wide mode always advances two bytes per pixel, whatever d() reports.
                offset += 2;
            }

            return;
        }

        var pixels = (int[])destination;
        // With d() at 24, each sample is 3 bytes long and the alpha byte sits at offset + 2. With
        // 16 or fewer bits there is no alpha byte.
        var bytesPerSample = d() / 8;
        var hasAlpha = bytesPerSample > 2;
        for (var k = 0; k < count; k++)
        {
            ushort key;
            if (isLittleEndian)
            {
                key = (ushort)(source[offset] | (source[offset + 1] << 8));
            }
            else
            {
                key = (ushort)((source[offset] << 8) | source[offset + 1]);
            }

            var pixel = lookup[key][0];
            if (hasAlpha)
            {
                var alpha = source[offset + (bytesPerSample - 1)];
                // An alpha of 255 keeps the table's own alpha unchanged. Any lower value replaces
                // the top byte.
                if (alpha < byte.MaxValue)
                {
                    var red = (pixel >> 16) & byte.MaxValue;
                    var green = (pixel >> 8) & byte.MaxValue;
                    var blue = pixel & byte.MaxValue;
                    pixel = (alpha << 24) | (red << 16) | (green << 8) | blue;
                }
            }

            pixels[index++] = pixel;
            offset += bytesPerSample;
        }
    }

    private readonly int[][] tables;

    private readonly bool littleEndian;

    private readonly bool wideOutput;
}

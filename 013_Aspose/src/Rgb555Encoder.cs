/// <summary>
/// Packs each int pixel into two little-endian bytes as 5-bit fields: bits 0–7 go to bits 0–4, bits
/// 8–15 go to bits 5–9, and bits 16–23 go to bits 10–14, with the top bit left zero. Each channel
/// is divided by 255/31 and rounded, so 255 becomes 31 and 128 becomes 16. Pixels are consumed in
/// order, row by row, and each row starts at range.length times the row index in the buffer.
/// </summary>
sealed class Rgb555Encoder : PixelConverter2
{
    public Rgb555Encoder(Layout layout, DataSource source) : base(layout, source, null) { }

    protected override void EncodePixels(byte[] buffer, int[] pixels, BlockRegion region, PixelReaderBase.ByteRange range)
    {
        int row, position, column, pixelIndex, packed;
        int rows = region.t();
        int columns = region.c();

        pixelIndex = 0;
        for (row = 0; row < rows; row++)
        {
            position = range.length * row;
            for (column = 0; column < columns; column++)
            {
                int pixel = pixels[pixelIndex++];
                double rf = (pixel) & 0xFF;
                double gf = ((pixel) >> 8) & 0xFF;
                double bf = ((pixel) >> 16) & 0xFF;
                packed = (31 & (int)((rf / 8.225806451612904) + 0.5)) | ((31 & (int)((gf / 8.225806451612904) + 0.5)) << 5) |
                    ((31 & (int)((bf / 8.225806451612904) + 0.5)) << 10);
                buffer[position++] = (byte)packed;
                buffer[position++] = ((byte)((packed & 0xFF00) >> 8));
            }
        }
    }
}

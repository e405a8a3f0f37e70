/// <summary>
/// Packs 32-bit pixels into 16-bit 5-5-5 values in a row buffer. FillRow reads pixels in row-major
/// order, scales each 8-bit channel to 0..31 with rounding, and stores each value low byte first
/// from the row's start offset.
/// </summary>
internal sealed class Rgb555Converter : PackedPixelLoader
{
    public Rgb555Converter(BmpImageHeader header, SelneNo.StreamContainer stream) : base(header, stream, null)
    {
    }

    protected override void FillRow(System.Byte[] destination, System.Int32[] pixels, SelneNo.Rectangle area, RasterDataReader.RowLayout layout)
    {
        int row;
        int offset;
        int column;
        int pixelIndex = 0;
        int packed;
        int height = area.Height;
        int width = area.Width;
        pixelIndex = 0;
        for (row = 0; row < height; row++)
        {
            // Each row starts at layout.adap times the row index, however many bytes the previous
            // row wrote.
            offset = layout.adap * row;
            for (column = 0; column < width; column++)
            {
                int pixel = pixels[pixelIndex++];
                double blue = pixel & 255;
                double green = (pixel >> 8) & 255;
                double red = (pixel >> 16) & 255;
                // 8.2258... equals 255/31, so 255 maps to 31 and 128 maps to 16 after adding 0.5
                // and truncating. Blue fills bits 0-4, green bits 5-9 and red bits 10-14, and bit
                // 15 stays 0.
                packed = 31 & (int)((blue / (double)8.225806451612904d) + 0.5f) | ((31 & (int)((green / (double)8.225806451612904d) + 0.5f)) << 5) | ((31 & (int)((red / (double)8.225806451612904d) + 0.5f)) << 10);
                destination[offset++] = (System.Byte)packed;
                destination[offset++] = (System.Byte)((packed & 65280) >> 8);
            }
        }
    }
}

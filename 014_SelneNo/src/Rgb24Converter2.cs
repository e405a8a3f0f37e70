/// <summary>
/// Writes 24-bit rows from packed integer pixels into a destination buffer.
/// </summary>
internal sealed class Rgb24Converter2 : PackedPixelLoader {
    public Rgb24Converter2(BmpImageHeader header, SelneNo.StreamContainer stream) : base(header, stream, null) {
    }

    protected override void FillRow(byte[] destination, int[] pixels, SelneNo.Rectangle area, RasterDataReader.RowLayout layout) {
        int offset, row, column, pixel, index;
        int height = area.Height;
        int width = area.Width;
        index = 0;
        for (row = 0; row < height; row++) {
            // Each row starts at Stride times row, so bytes past three per pixel are left
            // untouched, while pixels are read contiguously.
            offset = layout.Stride * row;
            for (column = 0; column < width; column++) {
                pixel = pixels[index++];
                // Low byte first: 0x00112233 writes 33, 22, 11.
                destination[offset++] = (byte)pixel;
                destination[offset++] = (byte)(pixel >> 8);
                destination[offset++] = (byte)(pixel >> 16);
            }
        }
    }
}

/// <summary>
/// Converts pixels stored as red, green, blue, alpha bytes into ints packed as 0xAARRGGBB, stepping
/// depth/8 bytes per pixel. For example, bytes 10 20 30 FF become 0xFF102030, a negative int
/// because alpha fills the sign bit, and count advances by length for the caller.
/// </summary>
internal class Rgba32Decoder : PackedPixelReader {
    #region Fields

    protected readonly int bytesPerPixel;
    #endregion
    public Rgba32Decoder(int depth, int width, int height, SelneNo.Rectangle bounds)
        : base(depth, width, height, bounds)
    {
        this.bytesPerPixel = depth / 8;
    }

    protected override void CopyPixels(object state, ref int count, byte[] buffer, int offset, int bufferOffset, int length)
    {
        int word;
        int i;
        int[] dest = (int[])state;

        for (i = 0; i < length; i++)
        {
            int alpha = buffer[offset + 3] << 24;
            int red = buffer[offset] << 16;
            int green = buffer[offset + 1] << 8;
            int blue = buffer[offset + 2];
            word = alpha | red | green | blue;
            dest[count++] = word;
            offset += bytesPerPixel;
        }
    }
}

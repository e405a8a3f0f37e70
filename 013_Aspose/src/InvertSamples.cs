/// <summary>
/// Inverts pixel samples in place by replacing each byte b with 255 - b for count pixels of
/// bitsPerPixel / 8 bytes each, then advances position by the pixel count. Example: a 24-bit pixel
/// 10, 200, 255 becomes 245, 55, 0.
/// </summary>
internal sealed class InvertSamples : OffsetBase
{
    private readonly int bytesPerPixel;
    
    public InvertSamples(int bitsPerPixel, int width, int height, BlockRegion region) : base(bitsPerPixel, width, height, region)
    {
        // Integer division, so bit depths below 8 give 0 bytes per pixel and no bytes change,
        // though position still advances.
        this.bytesPerPixel = bitsPerPixel / 8;
    }
    
    protected override void InvertPixels(ref int position, byte[] buffer, int offset, int length, int count)
    {
        for (int pixel = 0; pixel < count; pixel++)
        {
            for (int index = 0; index < this.bytesPerPixel; index++)
                buffer[offset + index] = (byte)(255 - buffer[offset + index]);
            offset += this.bytesPerPixel;
        }
        position += count;
    }
}

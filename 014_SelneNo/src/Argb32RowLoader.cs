/// <summary>
/// Turns packed pixel bytes into opaque ARGB ints: each pixel takes red, green and blue from three
/// consecutive bytes, gets alpha 0xFF and is stored at index. The source then steps by bitsPerPixel
/// / 8 bytes, so at 32 bits per pixel the fourth byte is skipped.
/// </summary>
internal sealed class Argb32RowLoader : BitPackedPixelWriter
{ private readonly int bytesPerPixel; 
    public Argb32RowLoader(int bitsPerPixel, int width, int height, SelneNo.Rectangle area) : base(bitsPerPixel, width, height, area)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
    }
    protected override void WritePixels(object destination, ref int index, byte[] data, int offset, int length, int count)
    {
        var pixels = (int[])destination;
        for (var i = 0; i < count; i++)
        {
            var red = data[offset] << 16;
            var green = data[offset + 1] << 8;
            var blue = data[offset + 2];
            var argb = unchecked((int)0xff000000) | red | green | blue;
            pixels[index++] = argb;
            offset += this.bytesPerPixel;
        }
    } }

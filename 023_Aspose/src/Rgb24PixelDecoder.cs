/// <summary>
/// Packs 24-bit colour into 32-bit pixels: for each of count pixels, DecodePixels gets three bytes
/// from the source's stiFd and stores them at index in the int array with alpha 0xFF, so bytes 12
/// 34 56 become 0xFF123456. Reset and FeedBytes forward to the source's other stiFd overloads.
/// </summary>
internal sealed class Rgb24PixelDecoder : PixelDecoderBase
{
    private readonly ByteSource3 source;

    public Rgb24PixelDecoder(int width, int height, int bitsPerPixel, IntRect bounds, ByteSource3 source) : base(width, height, bitsPerPixel, bounds)
    {
        this.source = source;
    }

    protected override void DecodePixels(object target, ref int index, byte[] data, int offset, int length, int count)
    {
        int[] pixels = (int[])target;
        for (int i = 0; i < count; i++)
        {
            byte[] rgb = this.source.stiFd(data, ref offset);
            pixels[index++] = -16777216 | (rgb[0] << 16) | (rgb[1] << 8) | rgb[2];
        }
    }

    protected override void Reset()
    {
        this.source.stiFd();
    }

    protected override void FeedBytes(byte[] data, int offset, int length, int count)
    {
        this.source.stiFd(data, offset, length, count);
    }
}

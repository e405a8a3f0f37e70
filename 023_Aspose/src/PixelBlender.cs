/// <summary>
/// Undoes a horizontal difference predictor on four-byte pixels: each channel byte is added to the
/// previous pixel's value with byte wraparound, so 250 plus 10 gives 4. The four running values
/// live in fields, so each call continues where the last stopped until ResetAccumulators zeroes
/// them, and AccumulateBytes advances them without writing pixels. BlendIntoBuffer packs the four
/// channels into one int, first channel highest, when a stream was passed in; otherwise it writes
/// opaque RGB with red = (255 − cyan)(255 − black)/255, so cyan 0 and black 51 give red 204. The
/// source offset steps by eqr per pixel.
/// </summary>
internal sealed class PixelBlender : PixelBlendBase
{
    private byte cyan;
    private byte magenta;
    private byte yellow;
    private byte black;
    private System.IO.MemoryStream profileStream;
    public PixelBlender(System.IO.MemoryStream stream, int width, int height, int bitsPerPixel, IntRect bounds) : base(stream, width, height, bitsPerPixel, bounds)
    {
        this.profileStream = stream;
    }
    protected override void BlendIntoBuffer(object buffer, ref int index, byte[] source, int offset, int row, int count)
    {
        int[] pixels = (int[])buffer;
        int cyanValue = this.cyan;
        int magentaValue = this.magenta;
        int yellowValue = this.yellow;
        int blackValue = this.black;
        if (this.profileStream != null)
        {
            for (int i = 0; i < count; i++)
            {
                cyanValue = (byte)(source[offset] + cyanValue);
                magentaValue = (byte)(source[offset + 1] + magentaValue);
                yellowValue = (byte)(source[offset + 2] + yellowValue);
                blackValue = (byte)(source[offset + 3] + blackValue);
                pixels[index++] = cyanValue << 24 | magentaValue << 16 | yellowValue << 8 | blackValue;
                offset += eqr;
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                cyanValue = (byte)(source[offset] + cyanValue);
                magentaValue = (byte)(source[offset + 1] + magentaValue);
                yellowValue = (byte)(source[offset + 2] + yellowValue);
                blackValue = (byte)(source[offset + 3] + blackValue);
                int red = (255 - cyanValue) * (255 - blackValue) / 255;
                int green = (255 - magentaValue) * (255 - blackValue) / 255;
                int blue = (255 - yellowValue) * (255 - blackValue) / 255;
                pixels[index++] = -16777216 | red << 16 | green << 8 | blue;
                offset += eqr;
            }
        }
        this.cyan = (byte)cyanValue;
        this.magenta = (byte)magentaValue;
        this.yellow = (byte)yellowValue;
        this.black = (byte)blackValue;
    }
    protected override void ResetAccumulators()
    {
        this.cyan = 0;
        this.magenta = 0;
        this.yellow = 0;
        this.black = 0;
    }
    protected override void AccumulateBytes(byte[] data, int offset, int row, int count)
    {
        int cyanValue = this.cyan;
        int magentaValue = this.magenta;
        int yellowValue = this.yellow;
        int blackValue = this.black;
        for (int i = 0; i < count; i++)
        {
            cyanValue = (byte)(data[offset] + cyanValue);
            magentaValue = (byte)(data[offset + 1] + magentaValue);
            yellowValue = (byte)(data[offset + 2] + yellowValue);
            blackValue = (byte)(data[offset + 3] + blackValue);
            offset += eqr;
        }
        this.cyan = (byte)cyanValue;
        this.magenta = (byte)magentaValue;
        this.yellow = (byte)yellowValue;
        this.black = (byte)blackValue;
    }
}

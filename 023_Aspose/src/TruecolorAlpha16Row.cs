/// <summary>
/// Row codec with eight-byte elements; Transform and EncodeBlock forward to a new ByteArrayEncoder
/// over dsi on every call, keeping no encoder between calls.
/// </summary>
internal sealed class TruecolorAlpha16Row : CodecBase
{
    public TruecolorAlpha16Row(ByteSink sink) : base(sink)
    {
    }

    public override int ElementSize()
    {
        return 8;
    }

    public override void Transform(IntRect rect, int[] pixels, PackedPoint start, PackedPoint step)
    {
        new ByteArrayEncoder(dsi).Transform(rect, pixels, start, step);
    }

    public override void EncodeBlock(int[] pixels, int offset, byte[] output, int outputOffset, int count)
    {
        new ByteArrayEncoder(dsi).EncodeBlock(pixels, offset, output, outputOffset, count);
    }

    protected override byte[] ToBytes(long[] values)
    {
        int count = values.Length;
        // Eight bytes per value, matching ElementSize: three values give a 24-byte buffer, handed
        // to jjiFd and returned.
        byte[] result = this.c.c(count * 4 * 2);
        jjiFd(values, 0, result, 0, count);
        return result;
    }
}

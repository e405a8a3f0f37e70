internal sealed partial class RgbSampleEncoder : ScanlineDecoder
{
    public RgbSampleEncoder(ByteSink sink)
        : base(sink)
    {
    }

    public override int GetSamplesPerPixel()
    {
        return 3;
    }

    /// <summary>
    /// Asks rowBuffer for count * 3 bytes, three per int in samples, so 10 ints need 30, and
    /// PackSamples fills them from index 0.
    /// </summary>
    protected override byte[] ConvertToBytes(int[] samples)
    {
        int count = samples.Length;
        byte[] bytes = this.rowBuffer.GetBuffer(count * 3);
        PackSamples(samples,
                    0,
                    bytes,
                    0,
                    count);
        return bytes;
    }
}

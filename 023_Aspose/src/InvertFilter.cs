/// <summary>
/// Inverts samples in place by replacing each byte with 255 minus its value. A sample spans
/// bitsPerSample/8 bytes, so 16-bit samples invert two bytes. Depths below 8 give zero bytes per
/// sample and leave the data unchanged. The method advances position by count.
/// </summary>
internal sealed class InvertFilter : ArrayTransformBase
{
    private readonly int bytesPerSample;

    public InvertFilter(int bitsPerSample, int samplesPerPixel, int rowLength, IntRect bounds)
        : base(bitsPerSample, samplesPerPixel, rowLength, bounds)
    {
        this.bytesPerSample = bitsPerSample / 8;
    }

    protected override void InvertSamples(ref int position, byte[] buffer, int offset, int stride, int count)
    {
        for (int sample = 0; sample < count; sample++)
        {
            for (int index = 0; index < this.bytesPerSample; index++)
                buffer[offset + index] = (byte)(255 - buffer[offset + index]);

            offset += this.bytesPerSample;
        }

        position += count;
    }
}

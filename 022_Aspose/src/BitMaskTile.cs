/// <summary>
/// Row packer that precomputes a mask covering one sample's low bits.
/// </summary>
internal sealed class BitMaskTile : BitmapRowPacker
{
    private readonly byte mask;
    private byte currentByte;
    public BitMaskTile(int bitsPerSample, int samplesPerPixel, int rowStride, Aspose.PSD.Rectangle bounds) : base(bitsPerSample, samplesPerPixel, rowStride, bounds)
    {
        // Example: 4 bits per sample gives (1 << 4) - 1 = 15.
        this.mask = (byte)((1 << bitsPerSample) - 1);
    }
}

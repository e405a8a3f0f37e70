/// <summary>
/// Computes byte sizes for subsampled TIFF data from inherited subsampling, extra-sample and
/// block-count fields.
/// </summary>
internal sealed class TiffPageLayout : YCbCrSubsampledImage, IByteFilter
{
    public TiffPageLayout(Aspose.PSD.ImageOptions.TiffOptions options) : base(options)
    {
    }

    public TiffPageLayout(Aspose.PSD.ImageOptions.TiffOptions options, int channelsOutputCount, int channelsInputCount) : base(options, channelsOutputCount, channelsInputCount)
    {
    }

    public int GetBytesPerBlock()
    {
        // Example: 2 by 2 subsampling with no extra samples gives 2 * 2 * 1 + 2 = 6 bytes. One
        // extra sample makes it 10.
        return this.horizontalSubsampling * this.verticalSubsampling * (1 + this.extraSampleCount) + 2;
    }

    public long GetBytesPerPlane()
    {
        // The multiplication is done in long, so very large planes do not
        // overflow.
        return (long)this.blocksPerRow * this.blockRows * this.GetBytesPerBlock();
    }
}

/// <summary>
/// The common base of the scanline readers: the sample depth, the two extents and the bounds their constructors hand on.
/// </summary>
internal abstract class ScanlineBase
{
    private readonly int bitsPerSample;
    private readonly int width;
    private readonly int height;
    private readonly Aspose.PSD.Rectangle bounds;

    protected ScanlineBase(int bitsPerSample, int width, int height, Aspose.PSD.Rectangle bounds)
    {
        this.bitsPerSample = bitsPerSample;
        this.width = width;
        this.height = height;
        this.bounds = bounds;
    }
}

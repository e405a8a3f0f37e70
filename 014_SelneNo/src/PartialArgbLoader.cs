/*
 * Resamples 64-bit ARGB pixel data from a source size to a target size through a PixelResampler
 * that also receives the next loader. Only the 64-bit Process64 path works; the 32-bit Process
 * override always throws. GetBuffer and SetBuffer expose the resampler's state through
 * ICacheHolder so callers can save and restore it.
 */
using SelneNo;

internal sealed class PartialArgbLoader : ResizeLoaderBase, ICacheHolder, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    private readonly IPartialArgb64PixelLoader nextLoader;
    private readonly int targetHeight;
    private readonly int targetWidth;
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private PixelResampler<long> resampler;

    public PartialArgbLoader(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IPartialArgb64PixelLoader nextLoader, BufferPool2 pool)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, nextLoader, pool)
    {
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        this.targetWidth = targetWidth;
        this.targetHeight = targetHeight;
        this.nextLoader = nextLoader;
        // The base constructor has already run, so GetInverseScaleX and GetInverseScaleY can
        // supply the resampler's scale factors.
        this.resampler = new PixelResampler<long>(sourceWidth, sourceHeight, targetWidth, this.targetHeight, GetInverseScaleX(), GetInverseScaleY(), nextLoader);
    }

    public object GetBuffer()
    {
        return this.resampler.GetState();
    }

    public void SetBuffer(object state)
    {
        this.resampler.SetState(state);
    }

    public override void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Each call resamples the given rectangle and then asks the context to trigger a collection.
    /// </summary>
    public void Process64(Rectangle pixelsRectangle, long[] pixels, Point start, Point end)
    {
        this.resampler.Resample(pixelsRectangle, pixels);
        GetContext().TriggerCollection();
    }
}

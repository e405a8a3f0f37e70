/*
 * Passes pixel blocks to a loader: 32-bit blocks go to a PartialPixelLoaderWrapper built from the
 * same arguments, and 64-bit blocks go through the inherited ProcessRegion. That base processing
 * allocates long buffers here and hands finished regions to the stored loader via WriteRegion.
 * Setup and release are both delegated to the shared script engine's nzs call, which receives this
 * instance.
 */
using SelneNo;

internal sealed class PartialPixelLoader5 : RasterRegionProcessor<long[]>, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader, IScaler2
{
    #region Fields

    private readonly PartialPixelLoaderWrapper wrapper;

    private IPartialArgb64PixelLoader loader;

    #endregion

    public PartialPixelLoader5(RasterImage image, Rectangle sourceRectangle, IPartialArgb64PixelLoader loader, ImageOptionsBase options, bool processData) : base(image, sourceRectangle, options, processData, 0)
    {
        // The wrapper is created before Initialize so it exists once setup has run.
        this.wrapper = new PartialPixelLoaderWrapper(image, sourceRectangle, loader, options, processData, 0);
        this.Initialize(image, sourceRectangle, loader, options);
    }

    public void Process(Rectangle r, int[] pixels, Point pos, Point offsets)
    {
        wrapper.Process(r, pixels, pos, offsets);
    }

    public void Process64(Rectangle rectangle, long[] pixels, Point position, Point offsets)
    {
        // position and offsets are not used; the base class works on the rectangle alone.
        ProcessRegion(rectangle, pixels);
    }

    public long Scale(long a)
    {
        // Returns 0 unless the loader also implements IScaler2, in which case its result is
        // returned.
        long b = 0;
        IScaler2 b1 = (object)loader as IScaler2;
        if (b1 != null)
        {
            b += b1.Scale(a);
        }

        return b;
    }

    #region Methods

    protected override void ReleaseManagedResources()
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "dD<];`5Tam", new object[] { this });
    }

    private void Initialize(RasterImage image, Rectangle sourceRectangle, IPartialArgb64PixelLoader loader, ImageOptionsBase options)
    {
        // Hands this instance and all constructor arguments to the shared engine's nzs call for
        // setup.
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "^qmn*`5T`M", new object[] { this, image, sourceRectangle, loader, options });
    }

    protected override long[] AllocateBuffer(Rectangle rectangle)
    {
        // One long per pixel; a 4 by 3 rectangle gets 12 entries.
        return new long[rectangle.Width * rectangle.Height];
    }

    protected override void WriteRegion(Rectangle rectangle, long[] pixels)
    {
        // The rectangle's own location and end point are passed as position and offsets.
        loader.Process64(rectangle, pixels, rectangle.Location, rectangle.GetEndPoint());
    }

    #endregion
}

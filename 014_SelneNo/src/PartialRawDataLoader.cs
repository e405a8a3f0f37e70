/// <summary>
/// Copies raw pixel rows of a raster image region into buffers laid out by a RawDataSettings pixel
/// format, and hands each filled region to another IPartialRawDataLoader. The overrides work
/// together: AllocateBuffer sizes rows to the full Bounds width, CopyRegion fills them bit by bit,
/// and WriteRegion passes them on. Both Process overloads only forward to ProcessRegion, and the
/// extra point and load-option arguments are not used.
/// </summary>
internal class PartialRawDataLoader : RasterRegionProcessor<byte[]>, SelneNo.IPartialRawDataLoader
{
    private readonly SelneNo.RawDataSettings settings;
    private SelneNo.IPartialRawDataLoader loader;

    public PartialRawDataLoader(
        SelneNo.RasterImage image,
        SelneNo.RawDataSettings settings,
        SelneNo.Rectangle region,
        SelneNo.IPartialRawDataLoader loader,
        bool flag = false,
        int mode = 0)
        : base(image, region, (SelneNo.IPartialArgb32PixelLoader) null, flag, mode)
    {
        // settings is stored only after Initialize runs. Initialize passes image, region, loader
        // and settings, together with this instance, to the shared script engine.
        this.Initialize(image, region, loader, settings);
        this.settings = settings;
    }

    public void Process(
        SelneNo.Rectangle rowRegion,
        byte[] rowBuffer,
        SelneNo.Point dstRowLocation,
        SelneNo.Point srcPixelCoords)
    {
        this.ProcessRegion(rowRegion, rowBuffer);
    }

    public void Process(
        SelneNo.Rectangle rowRegion,
        byte[] rowBuffer,
        SelneNo.Point dstRowLocation,
        SelneNo.Point srcPixelCoords,
        SelneNo.LoadOptions loadOptions)
    {
        this.Process(rowRegion, rowBuffer, dstRowLocation, srcPixelCoords);
    }

    protected override void ReleaseManagedResources()
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", (object) this);
    }

    protected override void CopyRegion(
        SelneNo.Rectangle sourceRegion,
        byte[] sourceBuffer,
        SelneNo.Rectangle targetRegion,
        byte[] targetBuffer)
    {
        // Chunks must arrive in row order, so the top row of the source has to equal the number of
        // rows already processed.
        if (this.GetProcessedRows() != sourceRegion.Y)
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522787720));
        SelneNo.Rectangle bounds = this.Bounds;
        long bitsPerPixel = (long) this.settings.PixelDataFormat.BitsPerPixel;
        // Strides are byte counts per row scaled by 8, because every offset below is a bit
        // position. This lets formats with fewer than 8 bits per pixel start in the middle of a
        // byte.
        long targetStride = LineSizeCalculator.BitsToBytes(bounds.Width * bitsPerPixel) * 8L;
        LineSizeCalculator reader = new LineSizeCalculator(sourceBuffer);
        long sourceStride = LineSizeCalculator.BitsToBytes(sourceRegion.Width * bitsPerPixel) * 8L;
        SelneNo.Rectangle rectangle = SelneNo.Rectangle.Intersect(sourceRegion, targetRegion);
        for (int y = rectangle.Y; y < rectangle.Bottom; ++y)
        {
            // For example, at 4 bits per pixel an intersection X of 12 with a source X of 10
            // starts 8 bits into the row, and each row copies Width * 4 bits.
            long sourceOffset = (long) (y - sourceRegion.Y) * sourceStride + (long) (rectangle.X - sourceRegion.X) * bitsPerPixel;
            reader.Position = sourceOffset;
            long targetOffset = (long) (y - targetRegion.Y) * targetStride + (long) (rectangle.X - targetRegion.X) * bitsPerPixel;
            reader.BY10s4RgKHGjb(targetBuffer, targetOffset, rectangle.Width * bitsPerPixel);
        }
    }

    protected override void WriteRegion(SelneNo.Rectangle region, byte[] buffer)
    {
        this.loader.Process(region, buffer, region.Location, region.GetEndPoint());
    }

    protected override byte[] AllocateBuffer(SelneNo.Rectangle region)
    {
        // Each row is sized to the full Bounds width, matching targetStride in CopyRegion, and the
        // buffer holds as many rows as the region's height.
        return new byte[LineSizeCalculator.BitsToBytes(this.Bounds.Width * this.settings.PixelDataFormat.BitsPerPixel) * region.Height];
    }

    private void Initialize(
        SelneNo.RasterImage image,
        SelneNo.Rectangle region,
        SelneNo.IPartialRawDataLoader loader,
        SelneNo.RawDataSettings settings)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", this, (object) image, (object) region, (object) loader, (object) settings);
    }
}

using SelneNo;

internal sealed class Argb64RasterImage : RasterImageWrapper<long>, IRasterHost, IImageLoader2, IPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IRasterFiller, IRasterImageArgb64PixelLoader
{
    /// <summary>
    /// The cast goes through object. Any other buffer type throws InvalidCastException.
    /// </summary>
    private PixelBuffer64 ImageData
    {
        get
        {
            return (PixelBuffer64)(object)this.pixelSource;
        }
    }

    #region Implementation of IRasterImageArgb64PixelLoader

    public void LoadPartialArgb64Pixels(Rectangle rectangle, IPartialArgb64PixelLoader partialLoader)
    {
        var loader = new Argb64RowLoader(true, ImageData);
        var adaptor = new PartialArgb64Loader(loader.CreateArgb64Loader(), partialLoader);
        // The referenced image must implement IProgressSource2, or the cast throws.
        TileProcessor.Process(rectangle, adaptor, (IProgressSource2)this.GetImageReference().Target);
    }
    #endregion

    #region Implementation of IRasterFiller
    public void Fill(Rectangle rectangle, long[] pixels)
    {
        // Always builds the loader with notify true. CreatePixelAccessor takes it from the caller
        // instead.
        var loader = new Argb64RowLoader(true, ImageData);
        loader.LoadPixelRows(rectangle, pixels);
    }
    #endregion

    protected override ChunkedRasterLoader<long> CreatePixelAccessor(bool notify, PixelBuffer3<long> pixels)
    {
        return new Argb64RowLoader(notify, (PixelBuffer64)(object)pixels);
    }
}

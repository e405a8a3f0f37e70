/// <summary>
/// Loads DICOM frames that hold JPEG 2000 data. Each frame's byte range is cut out of the source
/// stream and decoded by the first registered JPEG 2000 loader, and the resulting raster replaces
/// the frame's payload. Partial ARGB loading is handed to a shared script engine, and partial raw
/// loading is not supported.
/// </summary>
internal sealed class DicomImageLoader : DicomFrameBase
{
    public DicomImageLoader(SelneNo.FileFormats.Dicom.DicomImageInfo info) : base(info)
    {
    }

    protected override void LoadPartialArgb32(SelneNo.Rectangle rectangle, int frameIndex, SelneNo.IPartialArgb32PixelLoader loader)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522871772), new object[]
        {
            this,
            rectangle,
            frameIndex,
            loader
        });
    }

    protected override void LoadPartialRaw(SelneNo.Rectangle rectangle, int frameIndex, SelneNo.IPartialRawDataLoader loader)
    {
        throw new System.NotSupportedException();
    }

    protected override void LoadCore(SelneNo.Image image, System.IO.Stream stream, int frameIndex, SelneNo.LoadOptions options)
    {
        FrameEntry frame = aknt[frameIndex];
        SelneNo.StreamContainer streamContainer = new SelneNo.StreamContainer(new RangeStream(stream, frame.StartOffset, frame.EndOffset));
        SelneNo.IImageLoader imageLoader = SelneNo.ImageLoadersRegistry.GetFirstSupportedDescriptorByFileFormat(SelneNo.FileFormat.Jpeg2000).CreateInstance();
        if (imageLoader as IDisposableRaster != null)
        {
            ((IDisposableRaster)imageLoader).xsv(image.dobu());
        }
        // A new LoadOptions is used here, so the options passed to LoadCore never reach the
        // decoder.
        SelneNo.RasterImage rasterImage = (SelneNo.RasterImage)imageLoader.Load(streamContainer, new SelneNo.LoadOptions());
        rasterImage.djxr(streamContainer);
        (frame.Payload as System.IDisposable)?.Dispose();
        frame.Payload = rasterImage;
    }
}

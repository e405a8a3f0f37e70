/*
 * Wraps a raster image loaded from a path, a stream or an existing image. It reports raw data as
 * available only when the base reports it and the inner image has at least 8 bits per pixel. The
 * bit depth is read once, at construction, and not checked again.
 */
using SelneNo;

internal sealed class RawAvailabilityImage : RasterImageWrapper2
{
    private bool rawDataSupported;
    public RawAvailabilityImage(string path) : base(path)
    {
        this.rawDataSupported = this.GetInnerImage().BitsPerPixel >= 8;
    }
    public RawAvailabilityImage(System.IO.Stream stream) : base(stream)
    {
        this.rawDataSupported = this.GetInnerImage().BitsPerPixel >= 8;
    }
    public RawAvailabilityImage(RasterImage image) : base(image)
    {
        this.rawDataSupported = this.GetInnerImage().BitsPerPixel >= 8;
    }
    public override bool IsRawDataAvailable
    {
        get
        {
            return this.rawDataSupported && base.IsRawDataAvailable;
        }
    }
}

/// <summary>
/// Base for image descriptors that keeps raw data settings, a pixel format and a frame header;
/// subclasses use the protected fields directly, while callers go through get/set pairs that store
/// values unchecked, and unset values stay at their defaults.
/// </summary>
internal abstract class ImageDescriptorBase
{
    protected Aspose.PSD.RawDataSettings rawSettings;
    protected Aspose.PSD.PixelFormat pixelFormat;
    protected FrameHeader2 Descriptor;

    protected ImageDescriptorBase()
    {
    }

    public Aspose.PSD.RawDataSettings GetRawSettings()
    {
        return this.rawSettings;
    }

    public void SetRawSettings(Aspose.PSD.RawDataSettings value)
    {
        this.rawSettings = value;
    }

    public FrameHeader2 GetDescriptor()
    {
        return this.Descriptor;
    }

    public void SetDescriptor(FrameHeader2 value)
    {
        this.Descriptor = value;
    }

    public Aspose.PSD.PixelFormat GetFormat()
    {
        return this.pixelFormat;
    }

    public void SetFormat(Aspose.PSD.PixelFormat value)
    {
        this.pixelFormat = value;
    }
}

/*
 * Subclasses supply the format and the stream and byte-array tests; CanLoad tests only the
 * container's stream, ignoring the options, and CreateInstance asks the loader registry for the
 * loader of SupportedFormat.
 */
using System.IO;
internal abstract class ImageLoaderDescriptorBase : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    public abstract SelneNo.FileFormat SupportedFormat
    {
        get;
    }
    public abstract bool CanDecodeStream(System.IO.Stream stream);
    public abstract bool CanDecodeBytes(byte[] data);
    protected ImageLoaderDescriptorBase() : base()
    {
    }
    public bool CanLoad(SelneNo.StreamContainer container, SelneNo.LoadOptions options)
    {
        return CanDecodeStream(container.Stream);
    }
    public SelneNo.IImageLoader CreateInstance()
    {
        return SelneNo.ImageLoadersRegistry.dogq(SupportedFormat);
    }
    /// <summary>
    /// Makes one Read call for 12 bytes: a short read returns false with a null header, and the
    /// stream position stays advanced either way.
    /// </summary>
    protected static bool TryReadHeader(System.IO.Stream stream, out byte[] header)
    {
        int size = 12;
        byte[] buffer = new byte[size];
        bool success = stream.Read(buffer, 0, size) == size;
        header = success ? buffer : null;
        return success;
    }
}

/*
 * Creates a CmxImage from the given stream container and load options.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx;

internal sealed class CmxImageLoader : IImageLoader
{
    public SelneNo.Image Load(StreamContainer container, LoadOptions options)
    {
        return new CmxImage(container, options);
    }
}

/*
 * Describes the Psd loader: CanLoad accepts a stream when a strict header parse returns a header,
 * and CreateInstance returns a new PsdImageLoader on each call.
 */
using SelneNo;

[Tag]
internal sealed class PsdLoaderDescriptor : IImageLoaderDescriptor
{
    #region IImageDescriptor Members

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Psd; }
    }

    public IImageLoader CreateInstance()
    {
        return new PsdImageLoader();
    }

    #endregion

    #region IImageLoaderDescriptor Members

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        return PsdHeader.LoadStrict(stream) != null;
    }
    #endregion
}

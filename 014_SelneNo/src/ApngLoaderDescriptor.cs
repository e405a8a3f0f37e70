/*
 * Registers an APNG reader with the image-loading layer. SupportedFormat reports FileFormat.Apng,
 * and CanLoad passes only the stream to ApngImageLoader.IsApngStream, ignoring loadOptions.
 * CreateInstance builds a fresh ApngImageLoader on every call.
 */
using SelneNo.FileFormats.Png;
using SelneNo;

sealed class ApngLoaderDescriptor: SelneNo.IImageLoaderDescriptor
{
    #region Implementation of SelneNo.IImageDescriptor

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Apng;
        }
    }

    #endregion Implementation of SelneNo.IImageDescriptor

    #region Implementation of SelneNo.IImageLoaderDescriptor

    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        return ApngImageLoader.IsApngStream(stream);
    }

    public IImageLoader CreateInstance()
    {
        return new ApngImageLoader(); 
    }

	#endregion Implementation of SelneNo.IImageLoaderDescriptor
}

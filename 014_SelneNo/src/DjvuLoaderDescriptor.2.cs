/*
 * Answers DjVu detection by calling DjvuImage.IsValidStream and returns a new DjvuImageLoader on
 * each CreateInstance call.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;

internal sealed class DjvuLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Djvu;
        }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        // loadOptions plays no part in the decision.
        return DjvuImage.IsValidStream(stream, false);
    }

    public IImageLoader CreateInstance()
    {
        return new DjvuImageLoader();
    }
}

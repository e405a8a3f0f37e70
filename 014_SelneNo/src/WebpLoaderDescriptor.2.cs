/*
 * Advertises WebP, tests a stream by trying to enumerate its frames, and creates a new
 * WebpImageLoader when asked.
 */
using System;
using SelneNo;

internal sealed class WebpLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public WebpLoaderDescriptor()
    {
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Webp;
        }
    }

    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        WebPFrameEnumerator2 enumerator = new WebPFrameEnumerator2(streamContainer.Stream, loadOptions);
        try
        {
            // The enumerator is disposed in the finally block even when IsValid throws.
            return enumerator.IsValid();
        }
        finally
        {
            ((IDisposable)enumerator).Dispose();
        }
    }

    public IImageLoader CreateInstance()
    {
        return new WebpImageLoader();
    }
}

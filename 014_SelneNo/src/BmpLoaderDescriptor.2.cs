using SelneNo;

/// <summary>
/// Provides instance of BMP image loader.
/// </summary>
internal sealed class BmpLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public BmpLoaderDescriptor(){}

    /// <summary>
    /// Format, that image loader supports.
    /// </summary>
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Bmp;
        }
    }
    
    /// <summary>
    /// Determined can load this binary or not.
    /// </summary>
    /// <param name="streamContainer">Stream contains binary data.</param>
    /// <param name="loadOptions">Load options.</param>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        // Only the BMP header check decides whether the file is accepted.
        return BmpImageHeader.IsValidBmp(streamContainer);
    }

    /// <summary>
    /// An instance of image loader.
    /// </summary>
    public IImageLoader CreateInstance()
    {
        return new BmpImageLoader();
    }
}

using SelneNo;

/// <summary>
/// Provides instance of EPS image loader.
/// </summary>
internal sealed class EpsLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    public EpsLoaderDescriptor(){}

    /// <summary>
    /// Format, that image loader supports.
    /// </summary>
    public FileFormat SupportedFormat
    {
        get
        {
            
            return FileFormat.Eps;
        }
    }

    /// <summary>
    /// Determined can load this binary or not.
    /// </summary>
    /// <param name="streamContainer">Stream contains binary data.</param>
    /// <param name="loadOptions">Load options.</param>
    public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        return EpsImageLoader.HasEpsSignature(streamContainer);
    }

    /// <summary>
    /// An instance of image loader.
    /// </summary>
    public IImageLoader CreateInstance()
    {
        return new EpsImageLoader();
    }
}

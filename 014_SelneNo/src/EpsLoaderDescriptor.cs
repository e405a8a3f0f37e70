/// <summary>
/// Represents Eps image loader.
/// </summary>
internal sealed class EpsLoaderDescriptor : SelneNo.IImageLoaderDescriptor
{
    /// <summary>
    /// Gets the supported format.
    /// </summary>
    public SelneNo.FileFormat SupportedFormat { get { return SelneNo.FileFormat.Eps; } }
    /// <summary>
    /// Determines whether the image can be loaded.
    /// </summary>
    /// <param name="streamContainer">The image stream.</param>
    /// <param name="instruction">The load options.</param>
    /// <returns>Result</returns>
    public bool CanLoad(SelneNo.StreamContainer streamContainer, SelneNo.LoadOptions instruction)
    {
        // The decision rests only on the stream content; the load options are not consulted.
        bool result = EpsImageLoader2.IsEpsFile(streamContainer);
        return result;
    }

    /// <summary>
    /// Create image loader instance.
    /// </summary>
    /// <returns>Image loader instance</returns>
    public SelneNo.IImageLoader CreateInstance()
    {
        // A new loader is created for each call.
        return new EpsImageLoader2();
    }
}

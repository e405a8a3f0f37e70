using SelneNo;
using SelneNo.FileFormats.Dng;

/// <summary>
/// Descriptor for dng files.
/// </summary>
internal sealed class DngLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    /// <summary>
    /// Gets Supported format
    /// </summary>
    public FileFormat SupportedFormat { get { return FileFormat.Dng; } }

    /// <summary>
    /// Determines whether the file can be loaded using the specific load options.
    /// </summary>
    /// <param name="stream">The stream</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>
    /// <c>true</c> if this decoder can decode file the specified stream; otherwise, <c>false</c>.
    /// </returns>
    public bool CanLoad(StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        // Detection is left to DngImage and also receives the load options.
        return DngImage.IsValidStream(stream, loadOptions);
    }

    /// <summary>
    /// Create new image loader instance
    /// </summary>
    public IImageLoader CreateInstance()
    {
        // A new loader is created on every call.
        return new DngImageLoader();
    }
}

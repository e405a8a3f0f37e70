using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents APNG image creator
/// </summary>
internal sealed class ApngImageDescriptor : SelneNo.IImageCreatorDescriptor, SelneNo.IImageDescriptor
{
    /// <summary>
    /// Get file format that is supported by current codec
    /// </summary>
    public FileFormat SupportedFormat => FileFormat.Apng;
    /// <summary>
    /// Determines whether this instance can create image instance with the specified image options
    /// </summary>
    /// <param name="imageOptions">The image options</param>
    /// <returns>True if image creator can create image for the specified image options</returns>
    public bool CanCreate(ImageOptionsBase imageOptions)
    {
        // Only ApngOptions, or a type derived from it, qualifies. A null argument gives false.
        return (imageOptions is ApngOptions);
    }

    /// <summary>
    /// Creates the image creator instance
    /// </summary>
    /// <returns>The image creator instance</returns>
    public IImageCreator CreateInstance()
    {
        // A new creator is returned on each call. Nothing is cached or shared between callers.
        return new ApngImageCreator();
    }
}

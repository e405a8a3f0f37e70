using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents image descriptor for PSD image format.
/// </summary>
internal sealed class PsdImageCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Psd; }
    }

    /// <summary>
    /// The method to check creator of image from instance of image options
    /// </summary>
    /// <param name="options">Image options</param>
    /// <returns>True if can create from specified image options</returns>
    public bool CanCreate(ImageOptionsBase options)
    {
        // This is a type test, so subclasses of PsdOptions also match.
        return options is PsdOptions;
    }

    /// <summary>
    /// Create new instance of image object
    /// </summary>
    /// <returns>New instance of image creator for PSD</returns>
    public IImageCreator CreateInstance()
    {
        // A new creator is returned on every call.
        return new PsdImageCreator();
    }
}

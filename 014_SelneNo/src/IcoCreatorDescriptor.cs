using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents the method for creation <c>IcoImageCreator</c> instance.
/// </summary>
internal sealed class IcoCreatorDescriptor : IImageCreatorDescriptor
{
    /// <summary>
    /// Get the format that may be created.
    /// </summary>
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Ico; }
    }

    /// <summary>
    /// Determines the current creator can produce a image in the specific <see cref="SupportedFormat"/> using the <see cref="ImageOptionsBase"/>.
    /// </summary>
    /// <param name="options">The <see cref="ImageOptionsBase"/>.</param>
    /// <returns>Returns the value, that can be the image be produced.</returns>
    public bool CanCreate(ImageOptionsBase options)
    {
        // Only the options type decides. Any IcoOptions instance, including a subclass, is
        // accepted. A null options yields false, because the type test fails on null.
        return options is IcoOptions;
    }

    /// <summary>
    /// Creates new instance of <c>IcoImageCreator</c> class.
    /// </summary>
    /// <returns>Returns new image creator.</returns>
    public IImageCreator CreateInstance()
    {
        return new IcoImageCreator();
    }
}

using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Represents the <see cref="T:IImageCreatorDescriptor"/> implementation to create instance to work with JPEG 2000 images.
/// </summary>
internal sealed class Jpeg2000CreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    /// <summary>
    /// Gets the format supported by the current descriptor.
    /// </summary>
    /// <value>
    /// Instance of <see cref="T:FileFormat" />.
    /// </value>
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Jpeg2000;
        }
    }

    /// <summary>
    /// Determines whether instance can be created.
    /// </summary>
    /// <param name="options">Options through which instance should be created.</param>
    public bool CanCreate(ImageOptionsBase options)
    {
        // Only JPEG 2000 options are accepted.
        return options is Jpeg2000Options;
    }

    /// <summary>
    /// Creates an instance of <see cref="T:IImageCreator"/> implementation.
    /// </summary>
    /// <returns>
    /// <see cref="T:IImageCreator" /> implementation.
    /// </returns>
    public IImageCreator CreateInstance()
    {
        return new Jpeg2000ImageCreator();
    }
}

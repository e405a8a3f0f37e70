/*
 * Offers PNG as a creatable format: only options that are PngOptions, or derive from it, are
 * accepted, and each call to CreateInstance returns a new PngImageCreator.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Creates <see cref="PngImageCreator"/> instances.
/// </summary>
internal sealed class PngCreatorDescriptor : IImageCreatorDescriptor
{
    /// <inheritdoc />
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Png; }
    }

    /// <inheritdoc />
    public bool CanCreate(ImageOptionsBase options)
    {
        ImageOptionsBase imageOptions = options;
        return imageOptions is PngOptions;
    }

    /// <inheritdoc />
    public IImageCreator CreateInstance()
    {
        return new PngImageCreator();
    }
}

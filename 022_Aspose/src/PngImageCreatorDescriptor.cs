/*
 * Accepts only options that are PngOptions, subclasses included and null excluded, and returns a
 * new PngImageCreator on each call.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed class PngImageCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Png; }
    }

    public bool CanCreate(ImageOptionsBase options)
    {
        return options is PngOptions;
    }

    public IImageCreator CreateInstance()
    {
        return new PngImageCreator();
    }
}

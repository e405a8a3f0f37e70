using Aspose.PSD;

internal sealed class AiImageLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    /// <summary>
    /// Constructs descriptor.
    /// </summary>
    public AiImageLoaderDescriptor()
    {
    }

    /// <summary>
    /// Gets a file format supported by corresponding factory.
    /// </summary>
    /// <returns>File format is supported by the corresponding factory.</returns>
    public FileFormat SupportedFormat => FileFormat.Ai;

    /// <summary>
    /// Determines whether image can be loaded.
    /// </summary>
    /// <param name="source">Source to analyze.</param>
    /// <param name="loadOptions">Options using while loading.</param>
    /// <returns>True if image can be loaded; false in otherwise.</returns>
    public bool CanLoad(StreamContainer source, LoadOptions loadOptions)
    {
        // Detection rests on the stream content alone, through AiImageLoader.CanLoad.
        return AiImageLoader.CanLoad(source);
    }

    /// <summary>
    /// Creates new instance of the corresponding image loader.
    /// </summary>
    /// <returns>An image loader.</returns>
    public IImageLoader CreateInstance()
    {
        // Each call returns a new loader, so one loader is never shared between loads.
        return new AiImageLoader();
    }
}

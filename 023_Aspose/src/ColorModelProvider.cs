/// <summary>
///     Represents the GIF image format for <see cref="FrameInfo" /> images.
/// </summary>
internal sealed class ColorModelProvider : ColorModelBase, IImageFormat
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="ColorModelProvider" /> class.
    /// </summary>
    public ColorModelProvider()
    {
    }

    public ImageFormat2 Kind()
    {
        return ImageFormat2.Gif;
    }

    /// <summary>
    /// Only FrameInfo images are accepted; every other image is refused.
    /// </summary>
    public bool Accepts(IImageData image)
    {
        return image is FrameInfo;
    }

    public ChunkFactory2 CreateHandler()
    {
        // Every call creates a new handler.
        return new GlyphSetFactory();
    }
}

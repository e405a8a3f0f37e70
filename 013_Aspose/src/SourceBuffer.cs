/// <summary>
/// Options that hold an image source.
/// </summary>
internal sealed class SourceBuffer : ImageBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SourceBuffer"/> class from an image.
    /// </summary>
    /// <param name="image">The image.</param>
    public SourceBuffer(RasterImage2 image) : base(image)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SourceBuffer"/> class.
    /// </summary>
    public SourceBuffer()
    {
    }
}

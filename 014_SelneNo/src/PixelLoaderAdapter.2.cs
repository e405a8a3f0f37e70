using SelneNo;

/// <summary>
/// Attempt part.
/// </summary>
internal sealed class PixelLoaderAdapter : IPixelSource
{
    /// <summary>
    /// The attempt loader.
    /// </summary>
    private readonly IRasterImageArgb64PixelLoader attemptLoader;

    /// <summary>
    /// The loader part.
    /// </summary>
    private readonly IPartialArgb64PixelLoader loaderPart;

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelLoaderAdapter"/> class.
    /// </summary>
    /// <param name="attemptLoader">The attempt loader.</param>
    /// <param name="loaderPart">The loader part.</param>
    public PixelLoaderAdapter(IRasterImageArgb64PixelLoader attemptLoader, IPartialArgb64PixelLoader loaderPart)
    {
        this.attemptLoader = attemptLoader;
        this.loaderPart = loaderPart;
    }

    /// <summary>
    /// Loads the partial.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public void LoadPartialPixels(Rectangle rectangle)
    {
        // Each call hands the whole rectangle and the stored partial loader to the wrapped loader.
        this.attemptLoader.LoadPartialArgb64Pixels(rectangle, this.loaderPart);
    }
}

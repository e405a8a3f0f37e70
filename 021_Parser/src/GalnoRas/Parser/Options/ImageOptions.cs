using System;
namespace GalnoRas.Parser.Options;
/// <summary>
/// Specifies image beautify options.
/// </summary>
public sealed class ImageOptions
{
    private ImageFormat imf;

    /// <summary>
    /// Gets type of target image format.
    /// </summary>
    public ImageFormat ImageFormat => imf;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.ImageOptions" /> class.
    /// </summary>
    /// <param name="imageFormat">Type of target image format.</param>
    public ImageOptions(ImageFormat imageFormat)
    {
        // There is no setter, so the format is fixed for the life of the instance.
        imf = imageFormat;
    }
}

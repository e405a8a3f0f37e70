using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;

/// <summary>
/// Creates SVG images from SVG options. This class cannot be inherited.
/// </summary>
internal sealed class SvgImageCreator : IImageCreator
{
    /// <summary>
    /// Creates the specified stream container.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns>Image.</returns>
    public Image Create(StreamContainer streamContainer, ImageOptionsBase loadOptions, int width, int height)
    {
        var options = loadOptions as SvgOptions;
        Image image = null;
        // Returns null instead of throwing when the options are not SvgOptions, including null.
        // The stream container is unused.
        if (options != null)
        {
            image = new SvgImage(options, width, height);
        }

        return image;
    }
}

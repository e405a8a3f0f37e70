using SelneNo;
using SelneNo.FileFormats.Tga;
using SelneNo.ImageOptions;

/// <summary>
/// Creates TGA images from TGA options. This class cannot be inherited.
/// </summary>
internal sealed class TgaImageCreator : IImageCreator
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
        var options = loadOptions as TgaOptions;
        Image image = null;
        // Returns null instead of throwing when the options are not TgaOptions, including null.
        // The stream container is unused.
        if (options != null)
        {
            image = new TgaImage(options, width, height);
        }

        return image;
    }
}

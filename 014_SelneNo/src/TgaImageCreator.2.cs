using SelneNo;
using SelneNo.FileFormats.Tga;
using SelneNo.ImageOptions;

/// <summary>
/// Creates TGA images.
/// </summary>
internal sealed class TgaImageCreator : IImageCreator
{
    #region Public Methods

    /// <summary>
    /// Creates an image.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="options">The options.</param>
    /// <param name="width">The required image width.</param>
    /// <param name="height">The required image height.</param>
    /// <returns>Returns the created image, or null if the options are not TGA options.</returns>
    public Image Create(StreamContainer streamContainer, ImageOptionsBase options, int width, int height)
    {
        Image retVal = null;
        TgaOptions tgaOptions = options as TgaOptions;
        if (tgaOptions != null)
        {
            retVal = new TgaImage(tgaOptions, width, height);
        }

        return retVal;
    }
    #endregion
}

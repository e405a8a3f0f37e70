using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Represents RGB color mode class.
/// </summary>
internal sealed class Rgb32ImageBuilder : PsdColorModeImage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb32ImageBuilder" /> class.
    /// </summary>
    /// <param name="host">The host.</param>
    public Rgb32ImageBuilder(ICompressionWriter host)
        : base(ColorModes.Rgb, 32, host)
    {
    }

    /// <summary>
    /// Creates the color model.
    /// </summary>
    /// <param name="imagePaletteArgb">Image palette.</param>
    /// <returns>The created block reader.</returns>
    protected override IBlockReader CreateColorModel(IColorPalette imagePaletteArgb)
    {
        // The palette is not used; a new writer is returned on every call.
        return new ChannelPixelWriter();
    }
}

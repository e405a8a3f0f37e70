/// <summary>
/// Sets up a CMYK image with 16 passed to the base, and always supplies a new ChannelExpander,
/// ignoring the palette.
/// </summary>
internal sealed class CmykImageLoader : PsdColorModeImage
{
    public CmykImageLoader(ICompressionWriter writer)
        : base(Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk, 16, writer)
    {
    }

    protected override IBlockReader CreateColorModel(Aspose.PSD.IColorPalette palette)
    {
        return new ChannelExpander();
    }
}

/// <summary>
/// An 8-bit RGB PSD colour-mode image whose colour model is always a new DefaultPalette; the
/// palette argument is ignored.
/// </summary>
internal sealed class RgbImageHandler2 : PsdColorModeImage
{
    public RgbImageHandler2(ICompressionWriter writer) : base(Aspose.PSD.FileFormats.Psd.ColorModes.Rgb, 8, writer)
    {
    }

    protected override IBlockReader CreateColorModel(Aspose.PSD.IColorPalette palette)
    {
        return new DefaultPalette();
    }
}

/// <summary>
/// Represents Lab (CIELAB) color mode object with 8 bits per channel.
/// </summary>
[Label]
internal sealed class LabRasterLoader : PsdColorModelBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LabRasterLoader" /> class.
    /// </summary>
    /// <param name="codec">The compression codec.</param>
    public LabRasterLoader(ICompressionCodec codec) : base(SelneNo.FileFormats.Psd.ColorModes.Lab, 8, codec)
    {
    }

    /// <summary>
    /// Builds the palette mapper for the color model.
    /// </summary>
    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette palette)
    {
        return new BitPackConverter();
    }
}

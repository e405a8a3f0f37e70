/*
 * Sets up the PSD color-model base for Lab with the value 16 and the given codec, and supplies a
 * NullChannelWriter as palette mapper without using the palette.
 */
using SelneNo;

[LabelAttribute]
internal sealed class LabColorHandler : PsdColorModelBase
{
    public LabColorHandler(ICompressionCodec codec) : base(SelneNo.FileFormats.Psd.ColorModes.Lab, 16, codec)
    {
    }

    protected override ColorPalette2 BuildPaletteMapper(IColorPalette palette)
    {
        return new NullChannelWriter();
    }
}

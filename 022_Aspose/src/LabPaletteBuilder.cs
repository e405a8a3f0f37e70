/*
 * Sets up an 8-bit Lab colour-mode image whose colour model is a BitShiftPacker, whatever palette
 * is passed.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class LabPaletteBuilder : PsdColorModeImage {
    public LabPaletteBuilder(ICompressionWriter writer) : base(ColorModes.Lab, 8, writer) {
    }

    protected override IBlockReader CreateColorModel(IColorPalette palette) {
        return new BitShiftPacker();
    }
}

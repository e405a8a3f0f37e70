/*
 * Configures a PSD layer loader with ColorModes.Lab and 8, and always creates an
 * EpsPaletteLuminanceChromaticity transform, ignoring the palette.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class LabColorModeHandler : PsdLayerLoaderBase
{
    public LabColorModeHandler(IBlockDecoder sourceDictionary) : base(ColorModes.Lab, 8, sourceDictionary)
    {

    }
    protected override IPixelTransform CreateDecoder(IColorPalette imagePalette)
    {
        return new EpsPaletteLuminanceChromaticity();
    }
}

/*
 * PSD layer loader for ColorModes.Rgb. It passes 8 and the decoder to its base, and always returns
 * a new BitPackedSampleReader, ignoring the palette.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class RgbColorModeHandler : PsdLayerLoaderBase
{
    public RgbColorModeHandler(IBlockDecoder decoder) : base(ColorModes.Rgb, 8, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new BitPackedSampleReader();
    }
}

/*
 * Sets up the PSD layer loader for 32-bit RGB and decodes with a new BitUnpacker, ignoring the
 * palette.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal sealed class RgbThirtyTwoBitConverter : PsdLayerLoaderBase
{
    public RgbThirtyTwoBitConverter(IBlockDecoder decoder)
        : base(ColorModes.Rgb, 32, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new BitUnpacker();
    }
}

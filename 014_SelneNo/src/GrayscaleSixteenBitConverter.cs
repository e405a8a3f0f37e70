/*
 * Sets up the PSD layer loader for 16-bit grayscale and decodes with a new
 * GrayscaleSixteenBitTransform, ignoring the palette.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal sealed class GrayscaleSixteenBitConverter : PsdLayerLoaderBase
{
    public GrayscaleSixteenBitConverter(IBlockDecoder decoder)
        : base(ColorModes.Grayscale, 16, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new GrayscaleSixteenBitTransform();
    }
}

/*
 * Loads 8-bit CMYK layer data through the given block decoder, and always unpacks samples with a
 * SampleUnpacker, ignoring the palette.
 */
using SelneNo.FileFormats.Psd;
[Label]
internal sealed class CmykImageData : PsdLayerLoaderBase
{
    public CmykImageData(IBlockDecoder decoder) : base(ColorModes.Cmyk, 8, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(SelneNo.IColorPalette palette)
    {
        return new SampleUnpacker();
    }
}

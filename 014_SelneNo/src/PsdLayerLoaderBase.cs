/*
 * A base for layer decoders keyed by color mode, the block decoder's method and bit depth. The key
 * is built once in the constructor and returned by GetStyle. Decode hands the stream to the block
 * decoder along with a pixel transform that each subclass creates from the palette, then calls tov
 * on the resulting image.
 */
using SelneNo.Sources;

[Label]
internal abstract class PsdLayerLoaderBase : IImageDecoder, IStyleSource
{
    private readonly CodecKey key;
    private readonly IBlockDecoder blockDecoder;
    protected PsdLayerLoaderBase(SelneNo.FileFormats.Psd.ColorModes colorMode, int depth, IBlockDecoder decoder) : base()
    {
        this.key = new CodecKey(colorMode, decoder.GetMethod(), depth);
        this.blockDecoder = decoder;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public CodecKey GetStyle()
    {
        return this.key;
    }
    public PsdImage Decode(SelneNo.StreamContainer stream, long offset, PsdHeader header, SelneNo.IColorPalette palette, SelneNo.Sources.StreamSource firstSource, SelneNo.Sources.StreamSource secondSource, SelneNo.LoadOptions loadOptions)
    {
        // A new transform is created on every Decode call.
        PsdImage image = this.blockDecoder.Decode(stream, offset, header, this.CreateDecoder(palette), firstSource, secondSource, loadOptions);
        image.tov();
        return image;
    }
    protected abstract IPixelTransform CreateDecoder(SelneNo.IColorPalette palette);
}

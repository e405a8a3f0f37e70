/*
 * Maps each codec key to the image decoder that handles it. The map is built once, in the static
 * constructor. Each of two block interpreters is combined with twelve color handlers, giving 24
 * decoders, and each decoder is keyed by its GetStyle value. Load looks up the decoder for the key
 * and passes all of its arguments on to that decoder's Decode.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.Sources;

[Label]
internal static class LoaderRegistry
{
    private static readonly Dictionary<CodecKey, IImageDecoder> factory;

    static LoaderRegistry()
    {
        factory = new Dictionary<CodecKey, IImageDecoder>();

        IBlockDecoder[] interpreters =
        {
            new PsdImageFactory(),
            new PsdRleImageFactory()
        };

        var colorDecoders = new List<IImageDecoder>();
        foreach (var interpreter in interpreters)
        {
            colorDecoders.Add(new BitmapPaletteHandler(interpreter));
            colorDecoders.Add(new GrayscaleHandler(interpreter));
            colorDecoders.Add(new GrayscaleSixteenBitConverter(interpreter));
            colorDecoders.Add(new GrayscaleImageHandler(interpreter));
            colorDecoders.Add(new IndexedColorModel(interpreter));
            colorDecoders.Add(new RgbColorModeHandler(interpreter));
            colorDecoders.Add(new ColorPaletteLayer(interpreter));
            colorDecoders.Add(new RgbThirtyTwoBitConverter(interpreter));
            colorDecoders.Add(new CmykImageData(interpreter));
            colorDecoders.Add(new bsy(interpreter));
            colorDecoders.Add(new LabColorModeHandler(interpreter));
            colorDecoders.Add(new LabColorModel(interpreter));
        }

        foreach (var decoder in colorDecoders)
        {
            // The indexer overwrites existing keys. If two decoders report the same style, the one
            // added later wins, and all decoders for the second interpreter come after those for
            // the first.
            factory[decoder.GetStyle()] = decoder;
        }
    }

    public static IImageDecoder Get(CodecKey key)
    {
        // A key with no registered decoder throws KeyNotFoundException.
        return factory[key];
    }

    public static PsdImage Load(CodecKey key, StreamContainer container, long offset, PsdHeader header, IColorPalette palette, StreamSource source, StreamSource secondarySource, LoadOptions loadOptions)
    {
        return Get(key).Decode(container, offset, header, palette, source, secondarySource, loadOptions);
    }
}

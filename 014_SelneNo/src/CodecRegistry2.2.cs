using System.Collections.Generic;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Maps codec keys to the decoders that load image data.
/// </summary>
[Label]
internal static class CodecRegistry2
{
    /// <summary>
    /// Holds the decoders by their keys.
    /// </summary>
    private static readonly Dictionary<CodecKey, IDecoderSource> handlers;

    /// <summary>
    /// Initializes static members of the <see cref="CodecRegistry2"/> class.
    /// </summary>
    static CodecRegistry2()
    {
        // Filled only here, once per type; the dictionary is not changed after the static
        // constructor.
        handlers = new Dictionary<CodecKey, IDecoderSource>();

        ICompressionCodec[] codecs = new ICompressionCodec[]
                              {
                                  new RawCompressionFactory(),
                                  new RleCodec(),
                              };

        // fill the list
        List<IDecoderSource> sources = new List<IDecoderSource>();

        // Each decoder type is created once per compression codec, giving 24 sources in all.
        foreach (ICompressionCodec codec in codecs)
        {
            sources.Add(new BitmapColorModeHandler(codec));
            sources.Add(new GrayscaleColorConverter(codec));
            sources.Add(new Grayscale16Options(codec));
            sources.Add(new GrayscaleLayerBuilder(codec));
            sources.Add(new IndexedColorModeHandler(codec));
            sources.Add(new RgbPsdImage(codec));
            sources.Add(new RgbChannelLoader(codec));
            sources.Add(new Rgb32Loader(codec));
            sources.Add(new CmykColorConverter2(codec));
            sources.Add(new PsdCmykRaster16(codec));
            sources.Add(new LabRasterLoader(codec));
            sources.Add(new LabColorHandler(codec));
        }

        foreach (IDecoderSource source in sources)
        {
            // Keyed by GetStyle. If two sources report the same key, the later one overwrites the
            // earlier, so the RLE variant would replace the raw one.
            handlers[source.GetStyle()] = source;
        }
    }

    /// <summary>
    /// Gets the decoder registered for the key.
    /// </summary>
    /// <param name="key">The codec key.</param>
    /// <returns>Suitable decoder.</returns>
    public static IDecoderSource GetHandler(CodecKey key)
    {
        // An unregistered key throws PsdImageException instead of returning null.
        if (handlers.ContainsKey(key))
        {
            return handlers[key];
        }

        throw new PsdImageException(StringTable.GetString(1522750396));
    }

    /// <summary>
    /// Loads image data with the decoder registered for the key.
    /// </summary>
    /// <param name="key">The codec key.</param>
    /// <param name="stream">The specified stream.</param>
    /// <param name="length">Length of the data block in stream</param>
    /// <param name="header">The image header</param>
    /// <param name="palette">Color Palette</param>
    /// <returns>The loaded channel data.</returns>
    public static ChannelLoader LoadImageData(CodecKey key, StreamContainer stream, long length, PsdHeader header, IColorPalette palette)
    {
        return GetHandler(key).Decode(stream, length, header, palette);
    }
}

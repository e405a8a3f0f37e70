using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Finds the handler registered for a key.
/// </summary>
[StringValue]
internal static class PsdHandlerRegistry
{
    private static readonly Dictionary<ColorKey, IBlockHandler> handlers;

    /// <summary>
    /// Builds the handler table once per AppDomain, the first time the class is used.
    /// </summary>
    static PsdHandlerRegistry()
    {
        handlers = new Dictionary<ColorKey, IBlockHandler>();
        // Each of the two factories is paired with the same twelve handler types, in this order.
        IBlockFactory[] types = new IBlockFactory[] { new ReaderFactory4(), new RleImageLoader() };
        List<IBlockHandler> decoders = new List<IBlockHandler>();
        foreach (IBlockFactory type in types)
        {
            decoders.Add(new PaletteFactory6(type));
            decoders.Add(new ColorPaletteFactory5(type));
            decoders.Add(new PaletteFactory(type));
            decoders.Add(new PaletteFactory4(type));
            decoders.Add(new PaletteAdapterFactory(type));
            decoders.Add(new DefaultPaletteFactory3(type));
            decoders.Add(new PaletteFactory2(type));
            decoders.Add(new PaletteProvider2(type));
            decoders.Add(new DefaultPaletteFactory2(type));
            decoders.Add(new PaletteFactory8(type));
            decoders.Add(new DefaultColorPaletteProvider(type));
            decoders.Add(new ColorPaletteFactory4(type));
        }

        // When two handlers report the same id, the one added later replaces the earlier one.
        // Handlers built on the second factory therefore win over those built on the first.
        foreach (IBlockHandler decoder in decoders)
        {
            handlers[decoder.GetDecoderId()] = decoder;
        }
    }

    /// <summary>
    /// Returns the <see cref="IBlockHandler"/> registered for the key.
    /// </summary>
    /// <param name="id"> <see cref="ColorKey"/></param>
    /// <returns><see cref="IBlockHandler"/></returns>
    public static IBlockHandler GetHandler(ColorKey id)
    {
        // An id with no registered handler throws PsdImageException. It never returns null.
        return handlers.ContainsKey(id) ? handlers[id] : throw new PsdImageException(ResourceStrings2.GetString(-923771278));
    }

    /// <summary>
    /// Reads a block with the handler registered for the key.
    /// </summary>
    /// <param name="id"><see cref="ColorKey"/></param>
    /// <param name="streamContainer">memory stream</param>
    /// <param name="length">Length of the block</param>
    /// <param name="header"><see cref="PsdHeader"/></param>
    /// <param name="palette"></param>
    /// <returns><see cref="BlockResult"/></returns>
    public static BlockResult ReadBlock(ColorKey id, StreamContainer streamContainer, long length, PsdHeader header, IColorPalette palette)
    {
        // Any error from an unknown id comes from GetHandler, before the stream is touched.
        return GetHandler(id).Load(streamContainer, length, header, palette);
    }
}

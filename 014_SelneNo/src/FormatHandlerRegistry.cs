using System.Collections.Generic;

/// <summary>
/// Registry of the chunk handlers by chunk type.
/// </summary>
internal static class FormatHandlerRegistry
{
    /// <summary>
    /// The handlers dictionary
    /// </summary>
    private static readonly Dictionary<ChunkType, PngChunkReader> handlers;
    
    /// <summary>
    /// Initializes static members of the <see cref="FormatHandlerRegistry" /> class.
    /// </summary>
    static FormatHandlerRegistry()
    {
        // Register uses Dictionary.Add, so two handlers for one chunk type throw here. That
        // failure surfaces as a TypeInitializationException on the first use of this class.
        handlers = new Dictionary<ChunkType, PngChunkReader>();
        Register(new PngChunkFactory());
        Register(new ZtxtChunkFactory());
        Register(new PngChunkWriter());
        Register(new AncillaryChunkLoader());
        Register(new PngFormatProvider());
        Register(new PngHeaderReader());
        Register(new PathRecordHandler2());
        Register(new HistogramDataBlock());
        Register(new PalettePngChunk());
        Register(new PhysicalDimensionsChunkHandler());
        Register(new FlagSourceProvider());
        Register(new TextChunkLoader());
        Register(new TimeChunkLoader());
        Register(new TransparencyChunkReader());
        Register(new InternationalTextChunkLoader());
        Register(new ExifBlockFactory());
    }

    /// <summary>
    /// Resolves the handler for the chunk at the current stream position.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>The handler, or null when none is registered.</returns>
    public static ImageLoaderBase ResolveHandler(PngStream stream)
    {
        // The position is restored after reading the type, so the handler reads the chunk from its
        // start.
        long position = stream.Position;
        ImageLoaderBase handler = FindHandler(stream.ReadHeaderLength());
        stream.Seek(position, SelneNo.SeekOrigin.Begin);
        return handler;
    }

    /// <summary>
    /// Finds the handler registered for a chunk type.
    /// </summary>
    /// <param name="chunkType">The chunk type.</param>
    /// <returns>The handler, or null when none is registered.</returns>
    public static ImageLoaderBase FindHandler(int chunkType)
    {
        PngChunkReader handler;
        // Any int is cast to ChunkType. An unregistered value leaves handler null.
        handlers.TryGetValue((ChunkType)chunkType, out handler);
        return handler;
    }

    private static void Register(PngChunkReader handler)
    {
        handlers.Add(handler.GetChunkType(), handler);
    }
}

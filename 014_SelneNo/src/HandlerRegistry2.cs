/// <summary>
/// A static table that maps PNG chunk type codes to handler instances. It is filled once in the
/// static constructor and is then only read.
/// </summary>
internal static class HandlerRegistry2
{
    private static readonly System.Collections.Generic.Dictionary<ChunkName, PngChunk> handlers;

    static HandlerRegistry2()
    {
        handlers = new System.Collections.Generic.Dictionary<ChunkName, PngChunk>();
        Register(new PngChunkReader());
        Register(new ZlibTextChunkHandler());
        Register(new ImageDataChunk());
        Register(new PngEndChunkHandler());
        Register(new GammaChunkFactory());
        Register(new HeaderChunkReader());
        Register(new ChromaticityChunkHandler());
        Register(new HistogramSection());
        Register(new PaletteChunk());
        Register(new PhysChunk());
        Register(new EmptyElementHandler());
        Register(new TextChunkReader());
        Register(new PngTimeChunkReader());
        Register(new PngTransparencyChunk());
        Register(new InternationalTextChunkReader());
        Register(new ExifReader());
    }

    /// <summary>
    /// Reads the chunk type and seeks back to where it started, so the caller can read the whole
    /// chunk again from the same position.
    /// </summary>
    public static ImageLoaderBase2 PeekHandler(BigEndianStream stream)
    {
        long position = stream.Position;
        ImageLoaderBase2 result = FindHandler(stream.ReadChunkHeaderInt());
        stream.Seek(position, SelneNo.SeekOrigin.Begin);
        return result;
    }

    public static ImageLoaderBase2 FindHandler(int chunkType)
    {
        // An unknown chunk type yields null instead of throwing.
        handlers.TryGetValue((ChunkName)chunkType, out var handler);
        return handler;
    }

    private static void Register(PngChunk handler)
    {
        // Dictionary.Add throws on a duplicate, so two handlers with the same chunk type would
        // make the static constructor fail.
        handlers.Add(handler.ChunkType(), handler);
    }
}

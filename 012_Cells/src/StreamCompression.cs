/// <summary>
/// Compresses and decompresses bytes and text with one shared ZlibCodec instance. The byte-array
/// methods write into a MemoryStream and return its contents, and they wrap an IOException in an
/// Exception whose message starts with a pooled prefix. The stream methods pass on the codec's int
/// result and do not wrap exceptions.
/// </summary>
internal sealed class StreamCompression
{
    /// <summary>
    /// This single static codec is used by every call.
    /// </summary>
    private static readonly IChunkWriter codec = new ZlibCodec();

    public static byte[] Compress(byte[] src)
    {
        try
        {
            var memoryStream = new System.IO.MemoryStream();
            codec.WriteChunk(src, 0, src.Length, memoryStream);
            return memoryStream.ToArray();
        }
        catch (System.IO.IOException ex)
        {
            // The original IOException is kept as the inner exception.
            throw new System.Exception(StringPool.Lookup(-188455474) + ex.Message, ex);
        }
    }

    public static int CompressTo(byte[] src, System.IO.Stream dst)
    {
        return codec.WriteChunk(src, 0, src.Length, dst);
    }

    public static byte[] Decompress(byte[] src)
    {
        try
        {
            var memoryStream = new System.IO.MemoryStream();
            // Decompression goes through WriteChunkRaw on the same codec that Compress uses with
            // WriteChunk.
            codec.WriteChunkRaw(src, 0, src.Length, memoryStream);
            return memoryStream.ToArray();
        }
        catch (System.IO.IOException ex)
        {
            throw new System.Exception(StringPool.Lookup(-188455496) + ex.Message, ex);
        }
    }

    public static int DecompressTo(byte[] src, System.IO.Stream dst)
    {
        return codec.WriteChunkRaw(src, 0, src.Length, dst);
    }

    public static byte[] CompressString(string src)
    {
        try
        {
            var memoryStream = new System.IO.MemoryStream();
            // Text is handed to the codec's WriteText as a string, not converted to bytes here.
            codec.WriteText(src, memoryStream);
            return memoryStream.ToArray();
        }
        catch (System.IO.IOException ex)
        {
            throw new System.Exception(StringPool.Lookup(-188455496) + ex.Message, ex);
        }
    }

    public static int CompressStringTo(string src, System.IO.Stream dst)
    {
        return codec.WriteText(src, dst);
    }
}

/// <summary>
/// Hands out and takes back char buffers through an IChunkReader. With a null reader, Rent and
/// Exchange allocate a fresh array of the requested size and Return does nothing.
/// </summary>
internal static class BufferPoolUtil
{
    public static char[] Rent(IChunkReader reader, int size)
    {
        if (reader == null)
            return new char[size];

        return reader.ReadChunk(size);
    }

    public static void Return(IChunkReader reader, char[] buffer)
    {
        if (reader == null)
            return;

        reader.WriteChunk(buffer);
    }

    public static char[] Exchange(IChunkReader reader, int size, char[] buffer)
    {
        if (reader == null)
            return new char[size];

        if (buffer != null)
            reader.WriteChunk(buffer);

        return reader.ReadChunk(size);
    }
}

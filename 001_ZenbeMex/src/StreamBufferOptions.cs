/*
 * Holds immutable buffering settings for streams: buffer size, chunk size, a byte pool, async mode
 * and whether to leave the stream open. A value of -1 selects the defaults of 4096 and 1024, and
 * any other non-positive size or chunk throws ArgumentOutOfRangeException. Default is an instance
 * built with every default.
 */
using System;

internal sealed class StreamBufferOptions {
    private readonly int bufferSize;
    /// <summary>
    /// Fixed at 2097152; no constructor can set it.
    /// </summary>
    private readonly int maxBufferBytes = 2097152;
    private readonly int chunkSize;
    private readonly ItemProvider<byte> bufferPool;
    private readonly bool asyncMode;
    private readonly bool leaveOpen;
    private readonly bool usesDefaultPool;
    /// <summary>
    /// The keep-open flag is always false through this overload.
    /// </summary>
    public StreamBufferOptions(ItemProvider<byte> pool, int size, int chunk, bool async) : this(pool, size, chunk, async, false)
    {
    }

    public StreamBufferOptions(ItemProvider<byte> pool = null, int size = -1, int chunk = -1, bool async = false, bool keepOpen = false)
    {
        // A null pool is replaced by the shared empty provider, so GetBufferPool never returns
        // null.
        bufferPool = pool ?? ItemProvider<byte>.GetEmpty();
        // This is also true when a caller passes that same empty provider explicitly.
        usesDefaultPool = GetBufferPool() == ItemProvider<byte>.GetEmpty();
        if (size != -1)
        {
            if (size > 0)
            {
                bufferSize = size;
            }
            else
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(1246194773));
            }
        }
        else
        {
            bufferSize = 4096;
        }

        if (chunk != -1)
        {
            if (chunk > 0)
            {
                chunkSize = chunk;
            }
            else
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(1246194754));
            }
        }
        else
        {
            chunkSize = 1024;
        }

        asyncMode = async;
        leaveOpen = keepOpen;
    }

    internal static readonly StreamBufferOptions Default = new StreamBufferOptions(null, -1, -1, false, false);
    public int GetBufferSize()
    {
        return bufferSize;
    }

    internal int GetMaxBufferBytes()
    {
        return maxBufferBytes;
    }

    public int GetChunkSize()
    {
        return chunkSize;
    }

    public ItemProvider<byte> GetBufferPool()
    {
        return bufferPool;
    }

    public bool GetAsyncMode()
    {
        return asyncMode;
    }

    public bool GetLeaveOpen()
    {
        return leaveOpen;
    }

    internal bool UsesDefaultPool()
    {
        return usesDefaultPool;
    }
}
